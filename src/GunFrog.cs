using UnityEngine;
using System.Collections;

/// <summary>
/// Fires once per runner trigger entry: plays the attack clip, returns to idle, then spawns a
/// bullet.
/// </summary>
public class GunFrog : SimpleMonster {

	// Use this for initialization
    private AnimationState animIdle;
    private AnimationState animAttack;
	void Start () {
        animIdle = animation["idle"];
        animAttack = animation["gongji"];

        animIdle.wrapMode = WrapMode.Loop;
        animAttack.wrapMode = WrapMode.ClampForever;

        animation.Play(animIdle.name);
	}
	
    void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag(TagManager.Runner))
		{
            StartCoroutine(OnFire());
        }
    }

    IEnumerator OnFire() 
	{
        animation.CrossFade(animAttack.name);

        // Waits out the attack clip's length scaled by its speed, so the bullet appears only after
        // the attack pose finishes.
        yield return new WaitForSeconds(animAttack.length / animAttack.speed);

        animation.CrossFade(animIdle.name);

        Object prefab = Resources.Load("Enemies/RobotBullet");
        GameObject bullet = (GameObject)Instantiate(prefab); 
        // Offset along -x by the collider's z size puts the bullet ahead of the frog on the
        // runner's side.
        bullet.transform.position = collider.bounds.center + new Vector3(-collider.bounds.size.z, 0, 0);
    }
}
