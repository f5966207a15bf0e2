/*
 * Destroys this object at start only when prefabs is empty, because Random.Range's int maximum is
 * exclusive.
 */
using UnityEngine;

public class DiamondChooser : MonoBehaviour
{
	public Transform[] prefabs;
	private Vector3 position;
	
	// Use this for initialization
	void Start ()
	{
		int randPos = 0;
		randPos = Random.Range(0, prefabs.Length);
		if(randPos > prefabs.Length-1) {
			Destroy(gameObject);
			return;
		}
	}
}
