/*
 * Spinning pickup that destroys its parent object when the runner touches it.
 */
using UnityEngine;

public class CranePill : MonoBehaviour
{
	void Start ()
	{
		// Runner ids other than these three hide this object and its parent at start.
		if(Runner.id != "Feifei" && Runner.id != "Panda_iron" && Runner.id != "Panda_maonv") {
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
		if ( other.CompareTag(TagManager.Runner))
		{
			Destroy(transform.parent.gameObject);
		}
	}
}
