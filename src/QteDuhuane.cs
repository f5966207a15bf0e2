/*
 * Drives a flying creature that appears ahead of the runner, closes in and then hovers beside it.
 * Start finds the Runner-tagged object, caches its transform, places this object 30 units ahead on
 * x and 2 units up, and starts the first fly loop. Update eases toward the runner until it is
 * within 0.5 on x, then pins itself just ahead of the runner and bobs on a sine wave. Hurt and Die
 * set flags that stop all movement from then on.
 */
using UnityEngine;

public class QteDuhuane : MonoBehaviour {

    public static int ENTER_SCENE = 0;

    private AnimationState animFly1;
    private AnimationState animFly2;
    private AnimationState animFly3;
    private AnimationState animHurt;
    private AnimationState animDie;

    private Runner runner;
    private Transform runnerTrans;

    private Vector3 ownpos;
    private Vector3 runnerPos;
    private Vector3 eulerangel;

    private float yoffsetRadian;

    private bool bHurt;
    private bool bDie;

	// Use this for initialization
	void Start () {
        animFly1 = animation["fly1"];
        animFly2 = animation["fly2"];
        animFly3 = animation["fly3"];
        animHurt = animation["hurt"];
        animDie = animation["die"];

        animFly1.wrapMode = WrapMode.Loop;
        animFly2.wrapMode = WrapMode.Loop;
        animFly3.wrapMode = WrapMode.Loop;
        animHurt.wrapMode = WrapMode.ClampForever;
        animDie.wrapMode = WrapMode.ClampForever;

        GameObject runnerGo = GameObject.FindGameObjectWithTag(TagManager.Runner);
        runner = runnerGo.GetComponent<Runner>();
        runnerTrans = runner.transform;

        Vector3 runnerPos = runner.transform.position;
        transform.position = new Vector3(runnerPos.x + 30.0f, runnerPos.y + 2.0f, runnerPos.z);
        eulerangel = new Vector3(0,90,0);
        animation.Play(animFly1.name);

        yoffsetRadian = 0.0f;

        bHurt = false;
        bDie = false;
	}
	
    public void Hurt()
    {
        Debug.Log("dhe hurt");
        animation.Play(animHurt.name);
        bHurt = true;
    }

    public void Die()
    {
        animation.CrossFade(animDie.name);
        bDie = true;
    }

	// Update is called once per frame
	void Update () {
        if (bHurt || bDie)
        {
            return;
        }

        if (transform.position.x - runnerTrans.position.x > 0.5f)
        {
            // A lerp factor of 2·deltaTime closes roughly that fraction of the remaining gap each
            // frame, so at 60 fps it covers about 3% per frame and slows as it nears.
            transform.position = Vector3.Lerp(transform.position, runnerTrans.position, 2.0f * Time.deltaTime);
        }
        else
        {
            ownpos.x = runnerTrans.position.x + 0.5f;
            yoffsetRadian += 0.1f;
            // y is absolute rather than relative to the runner. It swings between 0.35 and 0.65,
            // advancing 0.1 radian per frame, so the bob rate depends on frame rate.
            ownpos.y = 0.5f + Mathf.Sin(yoffsetRadian) * 0.15f;
            ownpos.z = runnerTrans.position.z;
            transform.position = ownpos;
            transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, eulerangel, 3.0f * Time.deltaTime);
        }
    }
}
