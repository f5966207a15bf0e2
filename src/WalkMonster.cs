/*
 * Plays a walk loop in place until the runner enters its trigger, then moves along negative x
 * toward a point walkingDist units away, fixed at Start. It destroys itself one second after the
 * runner leaves the trigger.
 */
using UnityEngine;

public class WalkMonster : SimpleMonster {

    public float walkingDist = 5.0f;
    public float speed = 0.1f;
    private Vector3 dest;
    private AnimationState animWalk;

    private bool bWalked;

	// Use this for initialization
	void Start () {
        animWalk = animation["walk"];
        animWalk.wrapMode = WrapMode.Loop;
        animation.Play(animWalk.name);

        dest = transform.position + new Vector3(-walkingDist,0,0);

        bWalked = false;
	}
	
	// Update is called once per frame
	void Update () {
        if (bWalked)
        {
            float step = speed * Time.deltaTime;

            // MoveTowards stops exactly at dest without overshooting. For example, a speed of 0.1
            // covers the default 5 units in 50 seconds.
            transform.position = Vector3.MoveTowards(transform.position, dest, step);
        }
	}

    void OnTriggerEnter(Collider other)
    {
        if (!bWalked && other.CompareTag(TagManager.Runner))
        {
            bWalked = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (bWalked && other.CompareTag(TagManager.Runner))
        {
            Destroy(gameObject, 1.0f);
        }
    }
}
