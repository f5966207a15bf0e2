/*
 * On runner entry, loops the optional shake animation and eases this object down to world y -2
 * after delay.
 */
using UnityEngine;

public class DropPlatform : MonoBehaviour
{
	public float moveDuration = 1.0f;
	public float delay = 0.25f;
	
	void OnTriggerEnter(Collider other) {
		if(other.CompareTag(TagManager.Runner)) {
			OnTriggerStart();
			iTween.MoveTo(gameObject, iTween.Hash("time", moveDuration, "delay", delay, "y", -2, "easetype", iTween.EaseType.easeInSine));
		}
	}
	
	void OnTriggerStart() {
		// The shake clip is optional; without it the platform just drops.
		if(animation != null && animation["shake"] != null) {
			AnimationState aninState = animation["shake"];
			aninState.wrapMode = WrapMode.Loop;
			animation.Play(aninState.name);
		}
	}
}	
