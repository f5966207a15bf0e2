/*
 * Loops an idle clip and switches to a looping attack clip when the runner enters its trigger,
 * after the base SimpleMonster trigger handling runs.
 */
using UnityEngine;

public class ThreeEyeMonster : SimpleMonster {

    private AnimationState animIdle;
    private AnimationState animAttack;

	// Use this for initialization
	void Start () {
        base.Start();
        animIdle = animation["idle"];
        animAttack = animation["attack"];
        animIdle.wrapMode = WrapMode.Loop;
        // The attack clip loops, so once the monster crossfades into it, it keeps attacking and
        // nothing here returns it to idle.
        animAttack.wrapMode = WrapMode.Loop;

        if (animIdle != null)
        {
            animation.Play(animIdle.name);
        }
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);

        if (other.CompareTag(TagManager.Runner) && animAttack != null)
        {
            animation.CrossFade(animAttack.name);
        }
    }
}
