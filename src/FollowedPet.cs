/*
 * Adds idle animation to the follower: after each playIdleInterval seconds of physics time, it
 * cross-fades to a random clip from animaOnceTimeIdle and queues animaSimpleIdle to play after it.
 */
using UnityEngine;

public class FollowedPet : FollowedSprite 
{
	public AnimationClip animaSimpleIdle;	//默认待机动画
	public AnimationClip[] animaOnceTimeIdle;	// 隔一定时间播放一次的待机动作

	private float countdown;
	public float playIdleInterval = 4.0f;	//最少间隔4秒
	
	protected virtual void Start () 
	{
		base.Start();
		countdown = 0;	
	}

    protected virtual void FixedUpdate()
    {
		countdown += Time.fixedDeltaTime;

		if(countdown > playIdleInterval)
		{
			countdown = 0 ;
            int n = animaOnceTimeIdle.Length;
			
			// The int Random.Range gives a valid index from 0 to n-1; an empty array would make
			// this index throw.
			animation.CrossFade(animaOnceTimeIdle[Random.Range(0,n)].name);
			animation.CrossFadeQueued(animaSimpleIdle.name);
		}
    }
    protected virtual void LateUpdate()
    {
		base.LateUpdate();
        
    }
}
