/*
 * Sets up the idle, run and jump animation clips after the base monster's setup, loops idle and
 * run, and starts idle; contact handling is passed straight to the base class.
 */
using UnityEngine;

public class BaolongMonster : SimpleMonster
{
	AnimationState animIdle;
	AnimationState animRun;
	AnimationState ainmAttack;
	
	
	// Use this for initialization
	void Start () {
		base.Start ();
		animIdle = animation["idle 1"];
		animRun = animation["run"];
		ainmAttack = animation["jump"];
		animIdle.wrapMode = WrapMode.Loop;
		animRun.wrapMode = WrapMode.Loop;
		ainmAttack.wrapMode = WrapMode.Once;
		
			// The clip lookups above already set a wrap mode on animIdle, so this null check only
			// matters if that lookup code changes.
			if (animIdle != null)
			{
				animation.Play(animIdle.name);
			}
	
		
	
		
		
	}
	
	void OnTriggerEnter(Collider other)
	{   
		base.OnTriggerEnter(other);
	}
}
