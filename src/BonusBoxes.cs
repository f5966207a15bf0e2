/*
 * Pulses each box with endless HOTween yoyo tweens. Even-indexed boxes grow and rise while
 * odd-indexed ones shrink and sink, so neighbouring boxes move in opposite phase.
 */
using UnityEngine;
using Holoville.HOTween;

public class BonusBoxes : MonoBehaviour
{
	public float duration = 0.5f;
	/// <summary>
	/// how scale to change
	/// </summary>
	public float scaleDelta = 0.05f;
	/// <summary>
	/// how distance to change
	/// </summary>
	public float distOffset = 0.01f;

	public Transform[] boxes;

	Tweener tweener1, tweener2;
	void Start ()
	{
		for(int i=0; i<boxes.Length; i++)
		{	
			if(i%2 == 0) {
				// The true flag makes the position change relative, so the box moves distOffset
				// (for example 0.01) from where it sits, and a loop count of -1 repeats without
				// end.
				tweener1 = HOTween.To(boxes[i].transform, duration, new TweenParms().Prop("localScale", new Vector3(1f+scaleDelta, 1f+scaleDelta, 1f+scaleDelta)).Prop("position", new Vector3(0, distOffset, 0), true).Ease(EaseType.Linear).Loops(-1, LoopType.Yoyo));
			}else {
				tweener2 = HOTween.To(boxes[i].transform, duration, new TweenParms().Prop("localScale", new Vector3(1f-scaleDelta, 1f-scaleDelta, 1f-scaleDelta)).Prop("position", new Vector3(0, -distOffset, 0), true).Ease(EaseType.Linear).Loops(-1, LoopType.Yoyo));
			}
		}
	}
	
	/// <summary>
	/// Completing a held tween ends it at its target values when this object goes away.
	/// </summary>
	void OnDestroy() {
		if(tweener1 != null)
			HOTween.Complete(tweener1);
		if(tweener2 != null)
			HOTween.Complete(tweener2);
	}
}
