/*
 * Shows a loop-tutorial tip whose text pages are typed out by a typewriter effect and advanced by
 * clicks on the widget or by the D-pad centre keys. After the last page it raises the end-loop
 * event with the tip id, once. It then fades a mask in, hides the tip parts under it, fades the
 * mask out and destroys itself. The Skip button leaves for the main scene by way of the Loading
 * scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class TutorialTipWidget : MonoBehaviour {

    private string[] tipContent;
    private string[] tipIconName;
    
    private Transform tipLabelTransform;
    private Transform tipIconTransform;
    private Transform tipBgTransform;
    private Transform tipArrowTransform;

    private Transform mask;
    private TweenAlpha alphaTween;

    private Transform skipButton;

    private TypewriterEffect effect;

    private int totalCount;
    private int count;
    private int tipid;

    private bool bMaskShowed = false;

	// Use this for initialization
	void Awake () 
    {
        tipLabelTransform = transform.Find("Bg/Label");
        tipIconTransform = transform.Find("Bg/Icon");
        tipBgTransform = transform.FindChild("Bg");
        tipArrowTransform = transform.FindChild("Bg/Arrow");

        mask = transform.FindChild("Mask");
        skipButton = transform.FindChild("Skip");

        UIEventListener.Get(skipButton.gameObject).onClick = OnSkipClick;

        alphaTween = mask.GetComponent<TweenAlpha>();
        alphaTween.enabled = false;

        effect = tipLabelTransform.GetComponent<TypewriterEffect>();
        effect.enabled = false;
        tipLabelTransform.gameObject.SetActive(false);

        UIEventListener.Get(gameObject).onClick = OnWidgetClick;
        // The flag is set as soon as the widget exists and is cleared by the click on the last
        // page.
        TipConfig.bShowTipDialog = true;
        tipLabelTransform.gameObject.SetActive(false);
	}

    void Start()
    {

    }

    /// <summary>
    /// After a 0.1 s pause, slides the background and the icon to their target positions over 0.4
    /// s, then shows the label.
    /// </summary>
    IEnumerator ShowEnterAnimation()
    {
        yield return new WaitForSeconds(0.1f);
        HOTween.To(tipBgTransform, 0.4f, new TweenParms().Prop("localPosition", new Vector3(0, -197, 0)).Ease(EaseType.EaseInOutBack));
        HOTween.To(tipIconTransform, 0.4f, new TweenParms().Prop("localPosition", new Vector3(340, -34, 0)).Ease(EaseType.EaseInOutBack));
        yield return new WaitForSeconds(0.4f);
        tipLabelTransform.gameObject.SetActive(true);
    }

    /// <summary>
    /// There are no per-page icons here, and id is kept only to be passed to the end-loop event. An
    /// empty content array makes the index 0 below throw.
    /// </summary>
    public void SetContent(string[] content, int id)
    {
        tipContent = content;

        totalCount = tipContent.Length;
        tipid = id;

        tipLabelTransform.GetComponent<UILabel>().text = tipContent[0];

        count = 0;

        tipLabelTransform.gameObject.SetActive(true);
        effect.enabled = true;
    }

    public void OnWidgetClick(GameObject button)
    {
        if (count < totalCount - 1)
        {
            count++;
            effect.enabled = false;
            tipLabelTransform.GetComponent<UILabel>().text = tipContent[count];
            effect.enabled = true;
            effect.ResetToBeginning();
        }
        else
        {
            TipConfig.bShowTipDialog = false;
            // bMaskShowed lets the last-page action run only once, so more clicks or key presses
            // after the final page neither raise the event nor restart the mask.
            if (!bMaskShowed)
            {
                bMaskShowed = true;
                GameEventManager.TriggerEndLoopTutorial(tipid);
                StartCoroutine(ShowHideMask());
            }
        }
    }

    public void OnSkipClick(GameObject button)
    {
        // Unity performs the scene load after the current frame, so setting the preload target
        // after LoadLevel still takes effect before the Loading scene starts.
        Application.LoadLevel("Loading");
        GameState.preloadLevelName = "MainScene";
    }

    IEnumerator ShowHideMask()
    {
        yield return new WaitForSeconds(0.1f);
        alphaTween.enabled = true;
        alphaTween.PlayForward();
        yield return new WaitForSeconds(1f);

        // The tip parts are hidden while the mask is fully faded in, so the mask covers the
        // change.
        tipLabelTransform.gameObject.SetActive(false);
        tipIconTransform.gameObject.SetActive(false);
        tipBgTransform.gameObject.SetActive(false);
        tipArrowTransform.gameObject.SetActive(false);


        alphaTween.PlayReverse();

        yield return new WaitForSeconds(0.8f);
        // The 0.8 s wait gives the reverse fade time to run before the widget, mask included, is
        // destroyed.
        DestroyImmediate(gameObject);

    }


    void Update()
    {

        if (Input.GetKeyDown(GameState.DPAD_CENTER) || Input.GetKeyDown(GameState.DPAD_CENTER1) || Input.GetKeyDown(GameState.DPAD_CENTER2))
        {
            // A null button is passed because OnWidgetClick does not use its argument.
            OnWidgetClick(null);
        }
    }
}
