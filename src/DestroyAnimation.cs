/*
 * Destroys this object once targetAnim has been seen playing and then stops.
 */
using UnityEngine;

public class DestroyAnimation : MonoBehaviour
{
	public AnimationClip targetAnim;
	bool isPlayed=false; 
	void Update ()
	{
		// Waits until the clip starts before watching for its end.
		if(targetAnim != null && isPlayed == false) {
			isPlayed = animation.IsPlaying(targetAnim.name);
		} else if (isPlayed && !animation.IsPlaying(targetAnim.name)){
			Destroy(gameObject);
		}
	}
}
