/*
 * Plays a sped-up attack clip when the runner collides with the ball. An animation event then
 * calls HandleDestroyBlock, which removes the ball, spawns a pooled explosion and plays a sound.
 */
using UnityEngine;

using PathologicalGames;

public class ThornBall : MonoBehaviour {

    private AnimationState animAttack;

	// Use this for initialization
	void Start () {
        animAttack = animation["thornball attackB"];
        animAttack.speed = 3.0f;
	}

    void OnCollisionEnter(Collision other)
	{
        if (other.collider.CompareTag(TagManager.Runner))
        {
            animation.Play(animAttack.name);
        }
    }

	// send to the animation event
    void HandleDestroyBlock()
	{
		Destroy (gameObject);
		
		//create explosion effect
		Transform trans = PoolManager.Pools["ParticlePool"].Spawn("baozha");
		// collider is still readable after the Destroy call because the object persists until the
		// end of the frame.
		trans.position = collider.bounds.center + new Vector3(0,0.1f,-collider.bounds.size.x*0.5f);
        collider.enabled = false;
		SoundManager.PlayExposionSound ();
	}
}
