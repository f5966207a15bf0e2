using UnityEngine;

/// <summary>
/// Spawns one randomly chosen obstacle under this object and lowers some choices slightly.
/// </summary>
public class ObstacleProducer : MonoBehaviour
{
	public GameObject[] objects;
	void Start ()
	{
		// The upper bound is exclusive, so any index of objects can come up.
		int randomPosition = Random.Range(0, objects.Length);
		Transform prefab = ((GameObject)Instantiate(objects[randomPosition])).transform;
		prefab.position = Vector3.zero;
		prefab.parent = transform;
		
		// Choices 1 and 6 sit 0.1 below the parent origin; every other choice sits exactly on it.
		if(randomPosition == 1) {
			prefab.localPosition = new Vector3(0, -0.1f, 0);
		} else if (randomPosition == 0) {
			prefab.localPosition = Vector3.zero;
		} else if (randomPosition == 6) {
			prefab.localPosition = new Vector3 (0, -0.1f, 0);
		} else {
			prefab.localPosition = Vector3.zero;
		}
	}
}
