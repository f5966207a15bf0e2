/*
 * Monster that loops its run animation and, after StartMoving, moves at moveSpeed units per second
 * toward dest. Vector3.MoveTowards does not overshoot, so it stops at dest.
 */
using UnityEngine;

public class Roach : SimpleMonster {
	public float moveSpeed = 0;
	AnimationState run;
	bool isMoving = false;
	Vector3 dest;

	public void StartMoving(Vector3 dest, float moveSpeed) {
		this.isMoving = true;
		this.dest = dest;
		this.moveSpeed = moveSpeed;
	}

	// Use this for initialization
	void Start () {
		run = animation["run"];
		run.wrapMode = WrapMode.Loop;
		animation.Play(run.name);
	}
	
	// Update is called once per frame
	void Update () {
		if (isMoving) {
			// A speed of 2 at 60 frames per second moves about 0.033 units a frame.
			transform.position = Vector3.MoveTowards(transform.position, dest, moveSpeed * Time.deltaTime);
		}
	}

	void HandleDestroyBlock () {

	}
}
