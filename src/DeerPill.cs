/*
 * Spinning pickup that destroys its parent object when the runner touches it.
 */
using UnityEngine;

public class DeerPill : MonoBehaviour
{		
	void Start ()
	{
		// Runner ids other than these two hide this object and its parent.
		if(Runner.id != "Slowpoke" && Runner.id != "Panda_super") {
			gameObject.SetActive(false);
			transform.parent.gameObject.SetActive(false);
		}
	}
	
	void Update ()
	{
		transform.Rotate(0, Time.deltaTime*50, 0);
	}
	
	void OnTriggerEnter (Collider other)
	{
		if ( other.CompareTag(TagManager.Runner) )
		{
			Destroy(transform.parent.gameObject);
		}
	}
}
