/*
 * Keeps a character cycling through randomly chosen idle clips. Start marks "idle A01" as current
 * without playing it, so the first Update sees it stopped and calls PlayIdle. PlayIdle sets each
 * chosen clip to play once, so every finished clip leads to a new random pick. ShowPlayer, when
 * run as a coroutine, waits one second, activates every object in bodies and plays "idle A01".
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// Demo Script
/// </summary>
public class IdleController : MonoBehaviour {

	private string lastAnim;
    private AnimationState idled;
    private AnimationState drop;

    public GameObject[] bodies;

    private bool bShowed = false;
	
	// Use this for initialization
	void Start () {
		lastAnim = "idle A01";
        drop = animation[lastAnim];
	}

    IEnumerator ShowPlayer()
    {
        yield return new WaitForSeconds(1.0f);
        lastAnim = drop.name;
        foreach (GameObject p in bodies)
        {
            p.SetActive(true);
        }
        animation.Play(drop.name);
    }
	
	// Update is called once per frame
	void Update () {
		// Only clips whose name contains "idle" restart the cycle, so a non-idle clip set in
		// lastAnim is left to play.
		if (lastAnim != null && lastAnim.Contains("idle") && !animation.IsPlaying(lastAnim))
        {
			PlayIdle();
        }
	}
	
	protected void PlayIdle()
	{
        string[] idles = null;

        if (GameState.iCurrentCharacter == 0)
            idles = new string[] { "idle A01", "idle C03", "idle D04" };
        else
        {
            if (GameState.iCurrentState == GameState.GAMESTATE_PAUSED)
                idles = new string[] { "idle A01", "idle C03", "idle D04" };
            else
                idles = new string[] { "idle A01", "idle C03", "idle D04" };
        }

        // The int overload of Random.Range excludes its upper bound, so c is 0, 1 or 2 here.
        int c = Random.Range(0, idles.Length);
        lastAnim = idles[c];

		animation.CrossFade(lastAnim);		
        idled = animation[lastAnim];
        idled.wrapMode = WrapMode.Once;
	}
}
