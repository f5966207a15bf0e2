/*
 * Flies left at a constant velocity, then destroys itself after duration seconds or on hitting the
 * runner, whichever comes first.
 */
using UnityEngine;

public class GhostBullet : MonoBehaviour
{
	private float elapsedTime;
	public float speed = 0.5f;
	public float duration = 5;
	// Use this for initialization
	void Start ()
	{
		elapsedTime = 0.0f;
		// Sets velocity only once, here; after that the rigidbody keeps the motion.
		rigidbody.velocity = new Vector3(-speed, 0, 0);
	}
	
	// Update is called once per frame
	void Update()
	{
		
		elapsedTime += Time.deltaTime;
		if (duration < elapsedTime)
		{
			// The collider is turned off at once because Destroy is deferred, so nothing can be
			// hit in the rest of this frame.
			collider.enabled = false;
	    	Destroy(gameObject);
			this.enabled = false;
		}
	}
	
	void OnCollisionEnter(Collision other)
	{
		if (other.collider.CompareTag(TagManager.Runner))
		{
			collider.enabled = false;
			Destroy(gameObject);
		}
	}
}
