/*
 * Runs the boss-fight intro and HUD: it picks one of two bosses, plays a sliding "VS" title, swaps
 * the runner onto the boss platform, shows the health bar and buttons, then spawns the boss.
 * ShowTitleAnimation starts the whole sequence on fixed delays, and from then on Update copies the
 * spawned boss's HP into the bar each frame. ShowHideWhite later fades in a white mask, and the
 * intro graphics and the boss are removed while it covers the screen. The boss object is not
 * parented to the panel, so OnDestroy and the mask coroutine destroy it themselves.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class BossPanel : MonoBehaviour 
{
    private Transform progressGroup;
    private Transform progressFore;
    private Transform progressIndicator;
    private UISprite foreSprite;

    private Transform leftButton;
    private Transform rightButton;

    private Transform entrygroup;
    private Transform bossKuang;
    private Transform monsterSprite;

    private Transform leftPart;
    private Transform rightPart;
    private Transform vsPart;

    private Transform vsEffectPart;


    private Transform mask;
    private TweenAlpha alphaTween;

    private GameObject enemy;
    /// <summary>
    /// At most one of bossLong and bossfireLong is set by each ShowBoss call, and Update reads
    /// whichever one is non-null.
    /// </summary>
    private BossLong bossLong;
    private BossFireLong bossfireLong;

    private TweenScale vsTweenScale;
    private TweenScale vsEffectTweenScale;
    private TweenAlpha vsEffectTweenAlpha;

    /// <summary>
    /// A value of 1 selects the boss_long prefab in ShowBoss and any other value the fire dragon
    /// prefab, while Awake loads a right-hand texture only for 1 or 2.
    /// </summary>
    private int bossType;

    private bool bProgressStart = false;

	// Use this for initialization
	void Awake () 
    {
        
        // Every lookup below assumes this exact child hierarchy; a missing child gives a null
        // Transform, and the next call on it throws a NullReferenceException.
        progressGroup = transform.FindChild("Progress Group");
        progressFore = progressGroup.FindChild("back/Fore");
        progressIndicator = progressGroup.FindChild("Indicator");
        foreSprite = progressFore.GetComponent<UISprite>();

        leftButton = transform.FindChild("Left Button");
        rightButton = transform.FindChild("Right Button");
        UIEventListener.Get(leftButton.gameObject).onClick = OnLeftArrowClick;
        UIEventListener.Get(rightButton.gameObject).onClick = OnRightArrowClick;

        mask = transform.FindChild("Mask");
        alphaTween = mask.GetComponent<TweenAlpha>();
        // The tweens start disabled so they do not play by themselves when the panel appears; each
        // one is enabled just before it is played.
        alphaTween.enabled = false;

        entrygroup = transform.FindChild("Entry Group");
        leftPart = entrygroup.FindChild("LeftPart");
        rightPart = entrygroup.FindChild("RightPart");
        vsPart = entrygroup.FindChild("VsPart");
        vsEffectPart = entrygroup.FindChild("VsEffectPart");

        vsTweenScale = vsPart.GetComponent<TweenScale>();
        vsTweenScale.enabled = false;

        vsEffectTweenScale = vsEffectPart.GetComponent<TweenScale>();
        vsEffectTweenScale.enabled = false;
        vsEffectTweenAlpha = vsEffectPart.GetComponent<TweenAlpha>();
        vsEffectTweenAlpha.enabled = false;

        // The health bar and both buttons stay hidden until ShowProgress runs, 3 seconds into the
        // intro.
        progressGroup.gameObject.SetActive(false);
        leftButton.gameObject.SetActive(false);
        rightButton.gameObject.SetActive(false);

        bossType = 1;
        // Adventure mode picks the boss from progress: a stage index of 8 or above gives the fire
        // dragon (2), and 7 or below gives the plain dragon (1).
        if (GameState.isAdventureMode)
        {
            if (GameData.iCurrentMaxGuanka > 7)
            {
                bossType = 2;
            }
            else
            {
                bossType = 1;
            }
        }
        else
        {
            // Integer Random.Range excludes its upper bound, so this gives 1 or 2 with equal odds.
            bossType = Random.Range(1, 3);
        }

        // The right half of the title gets art that matches the chosen boss; leftPart is not
        // changed here.
        if (bossType == 1)
        {
            if (rightPart != null)
            {
                rightPart.GetComponent<UITexture>().mainTexture = (Texture2D)Resources.Load("boss_mask_right", typeof(Texture2D));
            }
        }
        else if (bossType == 2)
        {
            if (rightPart != null)
            {
                rightPart.GetComponent<UITexture>().mainTexture = (Texture2D)Resources.Load("boss_mask_right_firedragon", typeof(Texture2D));
            }
        }

	}

	// Use this for initialization
	void Start()
    {


	}

    void Update()
    {
        if (bossLong != null)
        {
            // The bar assumes a full HP of 120, so 90 HP gives a fillAmount of 0.75. If both boss
            // references were set, the fire dragon's value, written second, would win.
            foreSprite.fillAmount = bossLong.GetBossHP() / 120f;
        }

        if (bossfireLong != null)
        {
            foreSprite.fillAmount = bossfireLong.GetBossHP() / 120f;
        }
    }

    public void ShowTitleAnimation()
    {
        // Timeline from this call: at 0 s the title slides in, at 2.5 s the runner is frozen and
        // the platform swapped, at 3.0 s the HUD appears, and at 4.0 s the boss spawns. Invoke
        // finds these methods by their name strings, so renaming a method breaks the schedule.
        StartCoroutine(ShowEntry());

        Invoke("ReplacePlatform", 2.5f);
        Invoke("ShowProgress", 3.0f);
        Invoke("ShowBoss", 4.0f);
    }

    IEnumerator ShowEntry()
    {
        SoundManager.PlayBossBgMusic(bossType);
        SoundManager.PlaySfxBossSlidein();

        // Both halves bounce to x = ±202 over 0.7 s.
        HOTween.To(leftPart, 0.7f, new TweenParms().Prop("localPosition", new Vector3(-202, 0, 0)).Ease(EaseType.EaseOutBounce));
        HOTween.To(rightPart, 0.7f, new TweenParms().Prop("localPosition", new Vector3(202, 0, 0)).Ease(EaseType.EaseOutBounce));

        // At 1 s the VS badge scales in, and its effect scales and fades through its own tweens.
        yield return new WaitForSeconds(1.0f);
        vsTweenScale.enabled = true;
        vsTweenScale.PlayForward();


        vsEffectTweenAlpha.enabled = true;
        vsEffectTweenScale.enabled = true;
        vsEffectTweenAlpha.PlayForward();
        vsEffectTweenScale.PlayForward();


        yield return new WaitForSeconds(1.0f);
        // At 2 s the badge shrinks back, and the effect tweens are left to finish on their own.
        vsTweenScale.PlayReverse();

        yield return new WaitForSeconds(0.4f);
        // At 2.4 s both halves slide out to ±760 and finish at 2.7 s, just after ReplacePlatform
        // runs at 2.5 s.
        HOTween.To(leftPart, 0.3f, new TweenParms().Prop("localPosition", new Vector3(-760, 0, 0)).Ease(EaseType.EaseInOutQuad));
        HOTween.To(rightPart, 0.3f, new TweenParms().Prop("localPosition", new Vector3(760, 0, 0)).Ease(EaseType.EaseInOutQuad));
    }

    private void ReplacePlatform()
    {
        Runner play = GameObject.FindGameObjectWithTag(TagManager.Runner).GetComponent<Runner>();
        // A kinematic body is no longer moved by physics, so the runner stays in place while the
        // platform is replaced through the event.
        play.rigidbody.isKinematic = true;

        GameEventManager.TriggerReplaceBossPlatform();
    }

    private void ShowProgress()
    {
        progressGroup.gameObject.SetActive(true);
        leftButton.gameObject.SetActive(true);
        rightButton.gameObject.SetActive(true);
    }

    private void ShowBoss()
    {
        if (bossType == 1)
        {
            // Instantiate without a parent puts the boss at the scene root, so it outlives this
            // panel unless OnDestroy or ShowHideMask destroys it.
            Object model = Resources.Load("Enemies/boss_long");
            enemy = Instantiate(model) as GameObject;
            bossLong = enemy.GetComponent<BossLong>();
        }
        else
        {
            Object model = Resources.Load("Enemies/boss_firelong");
            enemy = Instantiate(model) as GameObject;
            bossfireLong =  enemy.GetComponent<BossFireLong>();
        }
    }


    private void OnLeftArrowClick(GameObject button)
    {
    }

    private void OnRightArrowClick(GameObject button)
    {
    }

    private void OnDestroy()
    {
        if (enemy != null)
        {
            Destroy(enemy);
        }
    }

    /// <summary>
    /// Fades the white mask in and out and also hides the health bar; the delay defaults to 0 here,
    /// unlike the coroutine's own default of 0.8.
    /// </summary>
    public void ShowHideWhite(float delay = 0)
    {
        StartCoroutine(ShowHideMask(delay, true));
    }

    /// <summary>
    /// Waits for the delay, fades the mask in, and 1 s later, while the screen is white, removes
    /// the intro group and the boss, then fades the mask back out. Unity's overloaded null check
    /// treats destroyed objects as null, so a second run skips the entry group that is already
    /// gone.
    /// </summary>
    IEnumerator ShowHideMask(float delay = 0.8f, bool exit = false)
    {
        yield return new WaitForSeconds(delay);
        alphaTween.enabled = true;
        alphaTween.PlayForward();
        yield return new WaitForSeconds(1f);


        if (entrygroup != null)
        {
            DestroyImmediate(entrygroup.gameObject);
        }

        if (enemy != null)
        {
            Destroy(enemy);
        }

        if (exit)
        {
            progressGroup.gameObject.SetActive(false);
        }

        alphaTween.PlayReverse();
        yield return new WaitForSeconds(0.05f);

    }

    public void ChangeJumpBtnState(bool bPressed)
    {
        if (bPressed == false)
        {
            // The released state uses the 145-pixel sprite and the pressed state the 136-pixel
            // one, so a press shrinks the button by 9 pixels in each dimension.
            rightButton.GetComponent<UISprite>().spriteName = "jump";
            rightButton.GetComponent<UISprite>().SetDimensions(145, 145);
        }
        else
        {
            rightButton.GetComponent<UISprite>().spriteName = "jump2";
            rightButton.GetComponent<UISprite>().SetDimensions(136, 136);
        }
    }

    /// <summary>
    /// Uses the same pressed and released scheme as ChangeJumpBtnState, applied to the left button
    /// with the attack sprites.
    /// </summary>
    public void ChangeAttackBtnState(bool bPressed)
    {
        if (bPressed == false)
        {
            leftButton.GetComponent<UISprite>().spriteName = "attack";
            leftButton.GetComponent<UISprite>().SetDimensions(145, 145);
        }
        else
        {
            leftButton.GetComponent<UISprite>().spriteName = "attack2";
            leftButton.GetComponent<UISprite>().SetDimensions(136, 136);
        }
    }
}
