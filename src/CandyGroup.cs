/*
 * Tallies coins from this group's children through the shared CollectCoin event. Once the tally
 * reaches coincount, it fires the lively-run event, attaches a bonus effect to the runner and
 * plays the bonus sound.
 */
using UnityEngine;

public class CandyGroup : MonoBehaviour
{
	public int coincount;
	int	currentcount = 0;
	void Start ()
	{
		GameEventManager.CollectCoin += HandleCollectCoin;
	}

	void HandleCollectCoin (int type, GameObject obj, int i)
	{
		// Every coin raises the same event, so only coins parented under this group count.
		if(obj.transform.IsChildOf(transform)) {
			currentcount += i;
			if(currentcount >= coincount) {
				GameEventManager.TriggerInsertLivelyRun();

				GameObject runner = GameObject.FindWithTag(TagManager.Runner);
				if(runner != null)
				{
					Object coin = Resources.Load("Bonus/bao");
					GameObject coinFly = (GameObject)Instantiate(coin);
					coinFly.transform.parent = runner.transform;
					coinFly.transform.localPosition = Vector3.zero;
					coin = null;
				}
				SoundManager.PlayCoinBonusSound();
			}
		}
	}

	/// <summary>
	/// Unsubscribing keeps the static event from calling into a destroyed group.
	/// </summary>
	void OnDestroy ()
	{
		GameEventManager.CollectCoin -= HandleCollectCoin;
	}
}
