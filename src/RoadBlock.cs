/*
 * On HandleDestroyBlock, removes this block, spawns an explosion at the front of its collider and
 * plays the explosion sound.
 */
using UnityEngine;

public class RoadBlock : MonoBehaviour {
	void HandleDestroyBlock () {
		// Destroy takes effect at the end of the frame, so the collider is still readable below.
		Destroy (gameObject);
		Object boomPrefab = Resources.Load("Obstacles/baozha");
		GameObject boom = (GameObject)Instantiate(boomPrefab);
		boom.transform.position = collider.bounds.center + new Vector3(0, 0.1f, - collider.bounds.size.x * 0.5f);
		collider.enabled = false;
		boomPrefab = null;
		SoundManager.PlayExposionSound();
	}
}
