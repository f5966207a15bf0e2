/*
 * Spinning pickup that destroys its parent object when the runner touches it.
 */
using UnityEngine;

public class BearPill : MonoBehaviour
{	
	void Start ()
	{
		// Any runner id other than these four hides both this object and its parent at start.
		if(Runner.id != "StrongPig" && Runner.id != "Panda_bfx" && Runner.id != "Panda_zzx" && Runner.id != "Panda_ldx") {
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
