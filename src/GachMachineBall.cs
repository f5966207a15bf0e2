/*
 * Drives the ball's legacy Animation. Start caches the "choujiang" and "idle" states, and
 * PlayCacha starts "choujiang". Update then records each frame whether that clip is still playing,
 * and IsGachaRunning returns this flag.
 */
using UnityEngine;

public class GachMachineBall : MonoBehaviour {

    private AnimationState choujiang;
    private AnimationState idle;

    private bool isInGacha = false;

	// Use this for initialization
	void Start () {
        choujiang = animation["choujiang"];
        idle = animation["idle"];
	}

    public void PlayCacha()
    {
        animation.Play(choujiang.name);
    }

    public bool IsGachaRunning()
    {
        return isInGacha;
    }
	
	// Update is called once per frame
	void Update () {
        if (animation.IsPlaying(choujiang.name))
            isInGacha = true;
        else
            isInGacha = false;
	}
}
