/*
 * Walks a crab back and forth between its start position minus and plus patrolRadius while patrol
 * is set. It starts toward the left end and reverses on reaching each end.
 */
using UnityEngine;

public class Crab : SimpleMonster
{
	private Vector3 leftDest;
	private Vector3 rightDest;
	public bool patrol = true;
	public float patrolRadius = 0.1f;
	private int direct;
	private float speed;
	private AnimationState animWalk;
	
	void Start () {
		animWalk = animation["walk"];
		animWalk.wrapMode = WrapMode.Loop;
		
		if (patrol)
		{
			leftDest = this.transform.position + new Vector3(-patrolRadius, 0, 0);
			rightDest = this.transform.position + new Vector3(patrolRadius, 0, 0);
			// 1 means heading to leftDest, 0 to rightDest. At speed 0.1 and radius 0.1, the first
			// leg takes 1 s and each full end-to-end leg takes 2 s.
			direct = 1;
			speed = 0.1f;
			
			animation.Play(animWalk.name);
		}
	}

	// Update is called once per frame
	void Update () {
		if (patrol)
		{
			if (direct == 1)
			{
				// MoveTowards stops exactly on the target, so this comparison eventually fails and
				// the direction flips.
				if (transform.position != leftDest)
				{
					transform.position = Vector3.MoveTowards(transform.position, leftDest, speed * Time.deltaTime);
				}
				else
				{
					direct = 0;
				}
			}
			else
			{
				if (transform.position != rightDest)
				{
					transform.position = Vector3.MoveTowards(transform.position, rightDest, speed * Time.deltaTime);
				}
				else
				{
					direct = 1;
				}
			}
		}
	}
}
