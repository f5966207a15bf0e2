using UnityEngine;

public class OilTank : MonoBehaviour
{
	AnimationState bomb;
	void Start ()
	{
		bomb = animation["bomb"];
		bomb.wrapMode = WrapMode.Once;
	}
	
	/// <summary>
	/// Only contact with the runner sets off the tank.
	/// </summary>
	void OnCollisionEnter (Collision other)
	{
		if(other.collider.CompareTag(TagManager.Runner))
		{
			DestroyItself();
		}
	}
	
	public GameObject boomPrefab;
	/// <summary>
	/// Turning the collider off keeps further contacts from setting off a second explosion; it goes off once
	/// its bounds have placed the explosion, since a disabled collider's bounds are empty.
	/// </summary>
	void DestroyItself ()
	{
		Object boomPrefab = Resources.Load("Obstacles/baozha");
		GameObject boom = (GameObject)Instantiate(boomPrefab);
		// The explosion goes at the collider centre, pushed back along z by half the collider's x
		// size.
		boom.transform.position = collider.bounds.center + new Vector3(0, 0, - collider.bounds.size.x * 0.5f);
		collider.enabled = false;
		boomPrefab = null;
		animation.Play (bomb.name); 
		SoundManager.PlayExposionSound();
		// The 0.8 s delay leaves time for the bomb animation before the tank is removed.
		Destroy(gameObject, 0.8f);
	}
	}
