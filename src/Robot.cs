/*
 * Fires one bullet each time a Runner-tagged collider enters its trigger, spawning it just beyond
 * the collider's bounds along negative x.
 */
using UnityEngine;

public class Robot : SimpleMonster {

    void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag(TagManager.Runner))
		{
            OnFire();
        }
    }

    private void OnFire()
    {
        Object prefab = Resources.Load("Enemies/RobotBullet");
        GameObject bullet = (GameObject)Instantiate(prefab); 
        bullet.transform.position = collider.bounds.center + new Vector3(-(collider.bounds.size.z+0.1f), 0, 0);
    }
}
