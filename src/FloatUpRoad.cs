/*
 * At start, hides road deltaDist below its placed height. On runner entry, it shows the road and
 * eases it back up by deltaDist.
 */
using UnityEngine;

public class FloatUpRoad : MonoBehaviour
{
	public GameObject road;
	public float deltaDist = 1.0f;
	
	public float moveDuration = 0.5f;
	
	void Start () {
		if(road != null)
		{
			Vector3 pos = road.transform.position;
			pos.y -= deltaDist;
			road.transform.position = pos;
			road.SetActive(false);
		} else {
			// A road of this object itself is neither lowered nor hidden, so it rises deltaDist
			// above where it stands.
			road = gameObject;
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag(TagManager.Runner) && road != null)
		{
			road.SetActive(true);
			float height = road.transform.position.y + deltaDist;
			iTween.MoveTo(road, iTween.Hash("time", moveDuration, "y", height, "easetype", iTween.EaseType.easeOutSine)); 
		}
	}
}
