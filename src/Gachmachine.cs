/*
 * Drives a gacha machine's legacy Animation. Start caches the "idle" and "choujiang" states,
 * PlayIdle and PlayGacha switch between them, and Update refreshes the flag that IsGachaRunning
 * returns.
 */
using UnityEngine;

public class Gachmachine : MonoBehaviour {

    private AnimationState idle;
    private AnimationState chongji;

    private bool isInGacha = false;

    // Use this for initialization
    void Start()
    {
        idle = animation["idle"];
        // Calls made before Start runs would find these cached states still null.
        chongji = animation["choujiang"];
    }

    public void PlayIdle()
    {
        animation.Play(idle.name);
    }

    public void PlayGacha()
    {
        animation.Play(chongji.name);
    }

    public bool IsGachaRunning()
    {
        return isInGacha;
    }

    // Update is called once per frame
    void Update()
    {
        if (animation.IsPlaying(chongji.name))
            isInGacha = true;
        else
            isInGacha = false;
    }
}
