/*
 * On the runner's first entry, tweens moveUp up and moveDown down by moveDistance after delay,
 * relative to their current positions.
 */
using UnityEngine;
using Holoville.HOTween;

public class DeathGate : MonoBehaviour
{
	public Transform moveDown;
	public Transform moveUp;
	public float moveDistance = 1f;
	public float moveDuration = 0f;
	public float delay = 0.5f;

	/// <summary>
	/// This flag keeps later entries from starting the tweens again.
	/// </summary>
	bool _launched = false;
	
	void OnTriggerEnter (Collider other) {
		if(!_launched && other.CompareTag(TagManager.Runner) && moveDown != null && moveUp != null) {
			_launched = true;
			HOTween.To(moveUp, moveDuration, new TweenParms().Prop("position", new Vector3(0, moveDistance, 0), true).Delay(delay));
			HOTween.To(moveDown, moveDuration, new TweenParms().Prop("position", new Vector3(0, -moveDistance, 0), true).Delay(delay));
		}
	}
}
