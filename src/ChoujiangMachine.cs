/*
 * Drives a gacha machine model. PlayCacha picks a random prize ball, plays the shake animation
 * twice and then the ball-out animation. Update keeps only the chosen ball visible while ball-out
 * plays and hides them all otherwise. IsGachaRunning reports whether the shake clip is playing, as
 * Update refreshes it each frame.
 */
using UnityEngine;


public class ChoujiangMachine : MonoBehaviour {

    private AnimationState idle;
    private AnimationState choujiang;
    private AnimationState ballout;

    private bool isInGacha = false;

    public GameObject[] resultBall;

    private bool bStartPlay;

    private int ballId;

    // Use this for initialization
    void Start()
    {
        // Each clip name must exist in the attached Animation component; a missing one leaves its
        // state null, and the later .name lookups throw.
        choujiang = animation["shake"];
        idle = animation["idle"];
        ballout = animation["showball"];
        bStartPlay = false;
    }
    public void PlayCacha()
    {
        // Integer Random.Range excludes its upper bound, so the index is 0 to 7, and only the ball
        // at that index is shown.
        ballId = Random.Range(0, 8);
        for (int i = 0; i < resultBall.Length; i++)
        {
            if (ballId == i)
            {
                resultBall[i].SetActive(true);
            }
            else
            {
                resultBall[i].SetActive(false);
            }
        }
        animation.Play(choujiang.name);
        // Play starts the shake, and PlayQueued adds a second shake and then the ball reveal, each
        // starting when the clip before it ends.
        animation.PlayQueued(choujiang.name);
        animation.PlayQueued(ballout.name);
        bStartPlay = true;

    }

    public bool IsGachaRunning()
    {
        return isInGacha;
    }

    // Update is called once per frame
    void Update()
    {
        if (animation.IsPlaying(choujiang.name))
        {
            isInGacha = true;
        }
        else
        {
            isInGacha = false;
        }

        if (animation.IsPlaying(ballout.name))
        {
            for (int i = 0; i < resultBall.Length; i++)
            {
                if (ballId == i)
                {
                    resultBall[i].SetActive(true);
                }
                else
                {
                    resultBall[i].SetActive(false);
                }
            }
        }
        else
        {
            // Outside the reveal every ball is hidden, including the chosen one.
            for (int i = 0; i < resultBall.Length; i++)
            {
                if (ballId == i)
                {
                    resultBall[i].SetActive(false);
                }
                else
                {
                    resultBall[i].SetActive(false);
                }
            }
        }
    }
}
