/*
 * A monster that, when the runner enters its trigger, plays its attack clip at double speed and
 * then fires a GhostBullet to its left before returning to idle.
 */
using UnityEngine;
using System.Collections;

public class Ghost : SimpleMonster
{
	AnimationState animAttack;
	AnimationState animIdle;
	// Use this for initialization
	void Start ()
	{
		animIdle = animation["idle"];
		animAttack = animation["attack"];
		animIdle.wrapMode = WrapMode.Loop;
		animAttack.wrapMode = WrapMode.Once;
		
		animAttack.speed = 2.0f;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag(TagManager.Runner))
		{
			StartCoroutine(OnFire());
		}
	}
	
	IEnumerator OnFire()
	{
		animation.CrossFade(animAttack.name);
		// Waits for the clip's real play time plus 0.2 s. At speed 2, a 1 s clip gives 1/2 + 0.2 =
		// 0.7 s.
		yield return new WaitForSeconds(animAttack.length / animAttack.speed + 0.2f);
		
	   	Object prefab = Resources.Load("Enemies/GhostBullet");
		GameObject bullet = (GameObject)Instantiate(prefab);
		// Spawns the bullet at the collider's centre, moved left along x by the collider's z size.
		bullet.transform.position = collider.bounds.center + new Vector3(-collider.bounds.size.z, 0, 0);
		animation.CrossFade(animIdle.name);
	}
}
