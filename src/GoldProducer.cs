/*
 * Spawns one random prefab at this object's origin, or destroys this object instead.
 */
using UnityEngine;

public class GoldProducer : MonoBehaviour
{
	public Transform[] prefabs;
	Transform goldpoint;
   	private Vector3 position;

	void Start ()
	{
		int choice = 0;
		// There are four extra values to draw. With 3 prefabs, choices 3 to 6 (four in seven)
		// destroy the object.
		choice = Random.Range(0, prefabs.Length+4);
		if(choice > prefabs.Length-1) {
			Destroy(gameObject);
			return;
		}
		Transform gold = (Transform)Instantiate(prefabs[choice]);
		gold.position = Vector3.zero;
		gold.parent = transform;
		gold.localPosition = Vector3.zero;
	}
}
