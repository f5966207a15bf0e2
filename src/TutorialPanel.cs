/*
 * Shows one tutorial card, chosen by id from matching arrays of content and tip sprite names, over
 * a fading background. The card slides in on tweens that run on unscaled time. Taps on the
 * background are ignored for 2 real seconds, and a later tap slides the card away and fades the
 * background. When the slide ends the game resumes through GameLogic, and then the panel is
 * destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween.Core;
using Holoville.HOTween;


public class TutorialPanel : MonoBehaviour {

    /// <summary>
    /// Both arrays are indexed by tutorialId, so valid ids are 0 to 6, and tipImgName must keep the
    /// same order and length.
    /// </summary>
    private string[] contentImgName = new string[]
    { 
        "tutorial_1",
        "tutorial_2",
        "tutorial_3",
        "tutorial_4",
        "tutorial_5",
        "tutorial_6",
        "tutorial_7"
    };

    private string[] tipImgName = new string[]
    {
        "tutorial_tip1",
        "tutorial_tip2",
        "tutorial_tip3",
        "tutorial_tip4",
        "tutorial_tip5",
        "tutorial_tip6",
        "tutorial_tip7"
    };

    private Transform panelBg;
    private Transform contentContainer;
    private Transform content;
    private Transform tip;

    private bool bTest = false;

    private float pauseTimePoint = 0;

    private GameLogic logic;

	// Use this for initialization
	void Start () 
    {
        InitPanel();
	}

    private void InitPanel()
    {
        panelBg = transform.FindChild("bg");
        UIEventListener.Get(panelBg.gameObject).onClick = OnDisimssClick;
        contentContainer = transform.FindChild("Content");
        content = transform.FindChild("Content/Desp Sprite");
        tip = transform.FindChild("Content/Tip");
        logic = GameObject.FindWithTag(TagManager.GameLogic).transform.GetComponent<GameLogic>();
    }

    public void ShowTutorialPanel(int tutorialId)
    {
        bTest = true;
        // InitPanel runs again here because this method can be called before Start, for example
        // right after the panel is instantiated.
        InitPanel();

        // Real time keeps counting while Time.timeScale is 0, unlike Time.time.
        pauseTimePoint = Time.realtimeSinceStartup;

        panelBg.GetComponent<TweenAlpha>().Play();
        content.GetComponent<UISprite>().spriteName = contentImgName[tutorialId];
        content.GetComponent<UISprite>().Invalidate(true);

        tip.GetComponent<UISprite>().spriteName = tipImgName[tutorialId];
        tip.GetComponent<UISprite>().Invalidate(true);

        TweenParms parm = new TweenParms();
        // Moves the card to y = -75 over 0.3 s after a 0.2 s delay, on unscaled time like the
        // timestamp above.
        parm.Prop("localPosition", new Vector3(0, -75, 0), false).Ease(EaseType.EaseOutQuad, 2).Delay(0.2f).UpdateType(UpdateType.TimeScaleIndependentUpdate);
        HOTween.To(contentContainer, 0.3f, parm);
    }

    public void DismissPanel()
    {
        TweenParms parm = new TweenParms();
        // The resume call is tied to the end of the slide-out, so the game continues only once the
        // card has left.
        parm.Prop("localPosition", new Vector3(0, -1000, 0), false).Ease(EaseType.EaseOutQuad, 1).OnComplete(OnResumeGame).UpdateType(UpdateType.TimeScaleIndependentUpdate);
        HOTween.To(contentContainer, 0.4f, parm);

        panelBg.GetComponent<TweenAlpha>().delay = 0.1f;
        panelBg.GetComponent<TweenAlpha>().PlayReverse();

        StartCoroutine(DismissEx());
    }

    IEnumerator DismissEx()
    {
        // Waits 0.5 s of scaled time before destroying the panel.
        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject);
    }

	// Update is called once per frame
	void Update () 
    {
	
	}

    public void OnDisimssClick(GameObject go)
    {
        // Taps within 2 s are ignored: for a card shown at 10.0 s, only taps after 12.0 s count.
        if (Time.realtimeSinceStartup > pauseTimePoint + 2)
        {
            // The card is going: a second tap must not dismiss it, and resume the game, again.
            UIEventListener.Get(panelBg.gameObject).onClick = null;
            DismissPanel();
        }
    }

    private void OnResumeGame()
    {
        logic.OnTutorialResume();
    }
}
