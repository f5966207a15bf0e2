/*
 * Plays a collision clip when the runner physically hits this object. HandleDestroyBlock removes
 * the object with an explosion effect and sound.
 */
using UnityEngine;

public class DiChi : MonoBehaviour
{
	AnimationState animAttack;
	// Use this for initialization
	void Start ()
	{
		animAttack = animation["collision"];
	}
	
	void OnCollisionEnter(Collision other)
	{
		if (other.collider.CompareTag(TagManager.Runner))
		{
			animation.Play(animAttack.name);
		}
	}
	
	void HandleDestroyBlock()
	{
	    // Destroy is deferred to the end of the frame, so the collider reads below still work.
	    Destroy(gameObject);
	    Transform obj = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("baozha");
	   	// Places the explosion at the collider's centre, 0.1 up and offset in -z by half the
	   	// collider's x size.
	   	obj.position = collider.bounds.center + new Vector3(0, 0.1f, -collider.bounds.size.x * 0.5f);
		collider.enabled = false;
	    SoundManager.PlayExposionSound();
	}
}
