/*
 * Spawns one random entry of objects as a child. Choices 1 and 6 sit 0.1 below the local origin,
 * and all others sit at it.
 */
using UnityEngine;

public class ObstacleProducer : MonoBehaviour
{
	public GameObject[] objects;
	void Start ()
	{
		int choice = Random.Range(0, objects.Length);
		Transform obstacle = ((GameObject)Instantiate(objects[choice])).transform;
		// Zeroing the world position before parenting leaves no stray offset before the local
		// position is set.
		obstacle.position = Vector3.zero;
		obstacle.parent = transform;
		
		if(choice == 1) {
			obstacle.localPosition = new Vector3(0, -0.1f, 0);
		} else if (choice == 0) {
			obstacle.localPosition = Vector3.zero;
		} else if (choice == 6) {
			obstacle.localPosition = new Vector3 (0, -0.1f, 0);
		} else {
			obstacle.localPosition = Vector3.zero;
		}
	}
}
