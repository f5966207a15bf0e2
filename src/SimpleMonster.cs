/*
 * Monster that, once the runner enters its trigger with moveForward set, plays a run loop and
 * slides toward negative x each physics step. When a deer, bear, tiger or monkey enters, it shows
 * an optional amazed mark, turns to 90 degrees, cross-fades to run and flees toward positive x.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class SimpleMonster : MonoBehaviour
{
	public float moveSpeed = 1f;
	public bool moveForward = false;
	public GameObject amazedMark;

	AnimationState animRun;

	bool bEscape = false;

	bool enterRange = false;

	protected void Start ()
	{
		animRun = animation["run"];
		if(animRun!=null)
		{
			animRun.wrapMode = WrapMode.Loop;
		}
		// The inspector value is overwritten here. A speed of 0.5 with a 0.02 fixed step moves
		// 0.01 units per step.
		moveSpeed = 0.5f;
	}

	protected void FixedUpdate ()
	{
		if(bEscape)
		{
			// Escape motion starts only once the run clip is actually playing.
			if(animRun != null && animation.IsPlaying(animRun.name))
			{		
				transform.position += new Vector3(Time.fixedDeltaTime*moveSpeed,0,0);
			}
		}
		else
		{
			if(moveForward && enterRange)
			{	
				transform.position -= new Vector3(Time.fixedDeltaTime*moveSpeed,0,0);
			}
		}
	}
	
	protected void OnTriggerEnter (Collider other)
	{
		if(other.CompareTag(TagManager.Runner))
		{
			enterRange = true;
			if(animRun!=null && moveForward)
				animation.Play(animRun.name);
		}
		if(other.CompareTag(TagManager.Deer) || other.CompareTag(TagManager.Bear) || other.CompareTag(TagManager.Tiger) || other.CompareTag(TagManager.Monkey))
		{
			if(animation["run"] != null)
				StartCoroutine(Escape());
		}
	}

	public void HandleDestroyBlock () {
		Destroy (gameObject);
		// The explosion comes from the ParticlePool pool. It is placed half the collider width in
		// front of the collider's centre, 0.1 higher.
		Transform obj = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("baozha");
		obj.position = collider.bounds.center + new Vector3(0, 0.1f, - collider.bounds.size.x * 0.5f);
		collider.enabled = false;
		SoundManager.PlayExposionSound();
	}
	
	/// <summary>
	/// An amazed mark without an AmazedMark component stops this coroutine at the lookup.
	/// </summary>
	IEnumerator Escape() {
		if(amazedMark != null) {
			amazedMark.SetActive(true);
			float amazedMakeDuration = amazedMark.GetComponent<AmazedMark>().timer;
			yield return new WaitForSeconds(amazedMakeDuration);
		}
		float turnbackDuration = 0.3f;
		HOTween.To(transform, turnbackDuration, new TweenParms().Prop("localEulerAngles", new Vector3(0f, 90f, 0f)));
		// Waiting out the 0.3 second turn makes the run start only after the monster has faced
		// round.
		yield return new WaitForSeconds(turnbackDuration);
		if(animation["run"] != null) {
			animRun = animation["run"];
			animRun.wrapMode = WrapMode.Loop;
			animation.CrossFade(animRun.name);
		}
		bEscape = true;
		yield return null;
	}
}
