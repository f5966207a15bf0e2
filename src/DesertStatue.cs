/*
 * Jitters along z each frame and jumps 10000 units up when it touches ground.
 */
using UnityEngine;

public class DesertStatue : MonoBehaviour
{
	int dirct = -1;
	void OnCollisionEnter(Collision other)
	{
		if(other.collider.CompareTag(TagManager.Ground))
		{
			transform.position += new Vector3(0, 10000f, 0);
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag(TagManager.Ground))
		{
			transform.position += new Vector3(0, 10000f, 0);
		}
	}

	void Update() {
		transform.position += new Vector3(0, 0, dirct*0.001f);
		// Flipping the sign alternates -0.001 and +0.001, so the z drift cancels every two frames.
		dirct *= -1;
	}
}
