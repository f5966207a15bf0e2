using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Projectile that curves toward the object tagged BossLong and removes itself when no such object
/// exists.
/// </summary>
public class BulletLolipop : MonoBehaviour {
	
	private GameObject target = null;
	private float firingAngle = 45.0f;
	private float gravity = 9.8f;
	private float distanceToTarget = 0.0f;
	private bool move = true;
	private float t = 0f;
	
	private float speed = 10f;
	
	// Use this for initialization
	void Start () {
		
		target = GameObject.FindGameObjectWithTag(TagManager.BossLong);
		
		if(target != null)
		{
			distanceToTarget = Vector3.Distance(transform.position, target.transform.position);			
		}
				
		// Without a target the bullet destroys itself, because FixedUpdate reads the target every
		// step.
		if(target == null)
		{
			GameObject.Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	void FixedUpdate ()
	{
		// Start's destroy only takes effect at the end of the frame, and the boss can go while the bullet flies.
		if(target == null)
		{
			GameObject.Destroy(gameObject);
			return;
		}
		//1.approximation way to target
		float tRate = Time.deltaTime * 7;		
		// t reaches 1 after 0.125 seconds, so the sine lift rises and falls once and then stays at
		// zero.
		t += Time.deltaTime * 8;
		// Moves 7 × deltaTime of the remaining gap each step, slowing as it nears the target.
		Vector3 nextPosition = Vector3.Lerp(transform.position, target.transform.position, tRate);
		nextPosition.y += 0.2f * Mathf.Sin(Mathf.Clamp01(t) * Mathf.PI);
		transform.position = nextPosition;
	}
	
	private IEnumerator Shoot()
	{
		while(move) 
		{
			Vector3 targetPos = target.transform.position;
			transform.LookAt(targetPos);
			// Divides by the start distance, which is zero if spawned on the target.
			float angle = Mathf.Min(1, Vector3.Distance(transform.position, targetPos) / distanceToTarget) * 45;
			float currentDist = Vector3.Distance(transform.position, target.transform.position);
			print("currentDist" + currentDist);			
			transform.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, currentDist));				
			yield return null;
		}
	}
	
	private IEnumerator SimulateProjectile()
	{
		yield return new WaitForSeconds(1.5f);
		
		float target_Distance = Vector3.Distance(transform.position, target.transform.position);
		
		// Calculate the velocity necessary to throw the object at the target at given angle
		float projectile_Velocity = target_Distance / (Mathf.Sin(2 * firingAngle * Mathf.Deg2Rad) / gravity);
	    
	    // Extract the X  Y componenent of the velocity
	    float Vx = Mathf.Sqrt(projectile_Velocity) * Mathf.Cos(firingAngle * Mathf.Deg2Rad);
	    float Vy = Mathf.Sqrt(projectile_Velocity) * Mathf.Sin(firingAngle * Mathf.Deg2Rad);
	    
	    // Calculate flight time.
	    float flightDuration = target_Distance / Vx;
	    
	    // Rotate gun barrel towards target
	    transform.rotation = Quaternion.LookRotation(target.transform.position - transform.position);
	    
	    float elapse_time = 0;
	
	    while (elapse_time < flightDuration)
	    {
	        target.transform.Translate(0, (Vy - (gravity * elapse_time)) * Time.deltaTime, Vx * Time.deltaTime);
	        
	        elapse_time += Time.deltaTime;
	        
	        yield return null;
	    }
	}
	
}
