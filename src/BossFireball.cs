/*
 * Moves a boss fireball toward the runner and explodes it on the ground. Start stores the runner
 * as its target. Each FixedUpdate eases the ball toward a point just below and behind the runner
 * and adds a short upward arc. On touching ground it spawns an impact effect, shakes the camera
 * and destroys itself half a second later. MoveToPosition is another coroutine-based path over
 * timeToTravel seconds.
 */
using UnityEngine;
using System.Collections;

public class BossFireball : MonoBehaviour {
	
	private GameObject target;
	private float distanceToTarget;
	private Vector3 targetPos;
	private Vector3 aimPos ;
	
	
	float speed = 10f;
	bool move = true;
	float firingAngle = 45.0f;
	float gravity = 9.8f;
	
	private Vector3 startPosition;
	private Vector3 endPosition;
	/// <summary>
	/// Time of the last explosion; it starts at 0, so no ground hit counts until 2 s of game time
	/// have passed.
	/// </summary>
	float timestamp;
	/// <summary>
	/// Arc progress, growing by 2 per second; the arc in FixedUpdate finishes when it reaches 1,
	/// about 0.5 s in.
	/// </summary>
	float t = 0;
	Vector3 bending = Vector3.up;
	float timeToTravel = 1.5f;

	void Start () {
		
		target = GameObject.FindGameObjectWithTag(TagManager.Runner);
		if (target != null) {
			distanceToTarget = Vector3.Distance(transform.position, target.transform.position);
		}else{
			Destroy(gameObject);
		}
		
		startPosition = transform.position;

		endPosition = target.transform.position;
		
		
	}
	
	void FixedUpdate(){
		
		// Inside FixedUpdate, Time.deltaTime returns the fixed step, so each step covers twice the
		// fixed step's share of the remaining distance.
		float lerpRate = Time.deltaTime * 2;
		t = t + Time.deltaTime * 2;
		
		targetPos = target.transform.position;
		// Aims 0.2 units behind and 0.3 units below the runner, and refreshes the aim every step
		// so the ball tracks a moving runner.
		aimPos.x = targetPos.x  - 0.2f;
		aimPos.y = targetPos.y - 0.3f;
		aimPos.z = targetPos.z;	
		
		Vector3 currentPos = Vector3.Lerp(transform.position, aimPos, lerpRate);
			// Adds 0.08 × sin(t·π) of lift. For example, at t = 0.25 this is 0.08 × 0.707 ≈ 0.057.
			// Once t reaches 1 the clamp holds sin(π) = 0 and the lift stops.
			currentPos.y = currentPos.y + 0.08f * Mathf.Sin(Mathf.Clamp01(t) * Mathf.PI);
		transform.position = currentPos;
		
	}

	/// <summary>
	/// Moves toward the last targetPos over timeToTravel seconds. It restarts each frame's lerp
	/// from the current position and adds a sine bend along the bending vector. The bend peaks
	/// halfway, and its y part is scaled by 0.3.
	/// </summary>
	IEnumerator MoveToPosition() {
		
		float timeStamp = Time.time;
		
		while (Time.time < (timeStamp + timeToTravel)) {
			startPosition = transform.position;
			// Uses targetPos, which only FixedUpdate writes, so the goal reflects the runner's
			// position at the most recent fixed step.
			endPosition.x = targetPos.x - 0.3f;
			endPosition.y = targetPos.y - 0.3f;
			endPosition.z = targetPos.z;
			 
			var currentPos = Vector3.Lerp(startPosition, endPosition, (Time.time - timeStamp) / timeToTravel);
			// Add a value to the y position of our Vector3 variable currentPos to add a parabola when aproaching the target.
			currentPos.x += bending.x * Mathf.Sin(Mathf.Clamp01((Time.time - timeStamp) / timeToTravel) * Mathf.PI);
			currentPos.y += bending.y * 0.3f * Mathf.Sin(Mathf.Clamp01((Time.time - timeStamp) / timeToTravel) * Mathf.PI);
			currentPos.z += bending.z * Mathf.Sin(Mathf.Clamp01((Time.time - timeStamp) / timeToTravel) * Mathf.PI);
			transform.position = currentPos;
			yield return null;
		}
	}
	
	void OnTriggerEnter(Collider other){
		Debug.Log("BossFireball OnTriggerEnter "+other.tag);
		if (other.CompareTag(TagManager.Ground))
		{
			// The 2 s cooldown stops a second ground contact from spawning a second explosion.
			if (Time.time > (timestamp + 2.0f)) {
				Debug.Log("BossFireball OnTriggerEnter explosion ");
				var bossUlti = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("huolong_attact_01_shouji_fx");
				Vector3 pos = transform.position;
				pos.x = transform.position.x - 0.4f;
				pos.y = transform.position.y - 0.35f;
				bossUlti.gameObject.transform.position = pos;
				timestamp = Time.time;
				Camera.main.GetComponent<PeriodicShake>().duration = 0.2f;
				Camera.main.GetComponent<PeriodicShake>().magnitude = 0.06f;
				Camera.main.GetComponent<PeriodicShake>().speed = 10.0f;
				Camera.main.GetComponent<PeriodicShake>().PlayShake (true, true, false); 
				SoundManager.PlayExposionSound();

				// The 0.5 s delay keeps the ball alive briefly after the impact effect appears.
				StartCoroutine(DisableBall());
		}
		}
	}
	
	IEnumerator DisableBall() {

		yield return new WaitForSeconds(0.5f);
		Destroy(gameObject);
	}
}
