/*
 * Pulses this object's local scale with HOTween between its starting scale and (scalex, scaley,
 * 1). It starts after delay, each leg takes duration seconds, and Time.timeScale has no effect on
 * it.
 */
using UnityEngine;

public class AnimButton : MonoBehaviour
{
	public float scalex 	= 1.05f;
	public float scaley 	= 1.07f;
	public float duration 	= 0.5f;
	public float delay		= 0.2f;

	// Use this for initialization
	void Start ()
	{
		AnimateButton();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void AnimateButton()
	{
		Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
		parms.Prop("localScale", new Vector3(scalex, scaley, 1))
			.Delay(delay)
			.UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate)
			.Ease(Holoville.HOTween.EaseType.Linear)
			.Loops(-1, Holoville.HOTween.LoopType.YoyoInverse);

		Holoville.HOTween.HOTween.To(transform, duration, parms);
	}

}
