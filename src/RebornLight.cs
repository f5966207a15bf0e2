using UnityEngine;

public class RebornLight : MonoBehaviour
{
	public Transform runner;
	void OnTriggerEnter(Collider other)
	{
		// On touching ground, spawns the landing effect and removes itself, so this fires once.
		if(other.CompareTag(TagManager.Ground))
		{
			Object clearScreenObj = Resources.Load("Animations/luodi_baozha");
			GameObject clearScreen = (GameObject)Instantiate(clearScreenObj);
			if(runner != null) {
				// Parented to the runner so the effect follows it, at a small offset.
				clearScreen.transform.parent = runner;
				clearScreen.transform.localPosition = new Vector3(0.1f, 0.1f, 0f);
			} else {
				clearScreen.transform.position = transform.position;
			}
			clearScreenObj = null;
			Destroy(gameObject);
		}
	}
}
