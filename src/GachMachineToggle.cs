/*
 * Caches the "rotate" and "idle" states of the attached legacy Animation in Start. PlayRotate
 * starts "rotate", and Update sets a private flag each frame to whether "rotate" is still playing.
 */
using UnityEngine;

public class GachMachineToggle : MonoBehaviour {

    private AnimationState rotate;
    private AnimationState idle;

    private bool isInGacha = false;

    // Use this for initialization
    void Start()
    {
        rotate = animation["rotate"];
        idle = animation["idle"];
    }

    public void PlayRotate()
    {
        animation.Play(rotate.name);
    }

    // Update is called once per frame
    void Update()
    {
		if (animation != null && animation.IsPlaying(rotate.name))
            isInGacha = true;
        else
            isInGacha = false;
    }
}
