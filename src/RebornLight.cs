/*
 * On touching ground, spawns a landing effect and then destroys this object. The effect is
 * parented to runner at a small offset if runner is set, or placed at this object's position
 * otherwise.
 */
using UnityEngine;

public class RebornLight : MonoBehaviour
{
	public Transform runner;
	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag(TagManager.Ground))
		{
			Object prefab = Resources.Load("Animations/luodi_baozha");
			GameObject landingEffect = (GameObject)Instantiate(prefab);
			if(runner != null) {
				landingEffect.transform.parent = runner;
				landingEffect.transform.localPosition = new Vector3(0.1f, 0.1f, 0f);
			} else {
				landingEffect.transform.position = transform.position;
			}
			prefab = null;
			Destroy(gameObject);
		}
	}
}
