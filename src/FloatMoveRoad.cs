/*
 * On runner entry, activates road and eases it by deltaDist from its current world position over
 * moveDuration.
 */
using UnityEngine;

public class FloatMoveRoad : MonoBehaviour
{
	public GameObject road;
	public Vector3 deltaDist = new Vector3 (0, 0, 0);
	
	public float moveDuration = 0.5f;
	
	void Start() {
		// With no road assigned, this object itself moves.
		if(road == null) {
			road = gameObject;
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.CompareTag(TagManager.Runner) && road != null) {
			road.SetActive(true);
			Vector3 pos = road.transform.position + deltaDist;
			iTween.MoveTo(road, iTween.Hash("time", moveDuration, "position", pos, "easetype", iTween.EaseType.easeOutSine));
		}
	}
}
