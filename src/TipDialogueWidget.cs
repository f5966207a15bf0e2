/*
 * Shows a click-through dialogue of tips, one text and one icon per page, with the text typed out
 * by a typewriter effect. SetContent shows the first page, and each click on the widget moves one
 * page forward. A click on the last page clears TipConfig.bShowTipDialog, raises the dismiss event
 * and destroys the widget.
 */
using UnityEngine;

public class TipDialogueWidget : MonoBehaviour {

    private string[] tipContent;
    private string[] tipIconName;
    
    private Transform tipLabelTransform;
    private Transform tipIconTransform;

    private TypewriterEffect effect;

    private int totalCount;
    private int count;


	// Use this for initialization
	void Awake () 
    {
        tipLabelTransform = transform.FindChild("Label");
        tipIconTransform = transform.FindChild("Icon");

        effect = tipLabelTransform.GetComponent<TypewriterEffect>();
        // The label stays hidden and the typing stays off until SetContent supplies text, so
        // nothing is typed before there is content.
        effect.enabled = false;
        tipLabelTransform.gameObject.SetActive(false);

        UIEventListener.Get(gameObject).onClick = OnWidgetClick;

        TipConfig.bShowTipDialog = true;
	}

    /// <summary>
    /// content and iconName are parallel arrays: iconName needs at least as many entries, and an
    /// empty content array makes the index 0 below throw.
    /// </summary>
    public void SetContent(string[] content, string[] iconName)
    {
        tipContent = content;
        tipIconName = iconName;

        totalCount = tipContent.Length;

        tipLabelTransform.GetComponent<UILabel>().text = tipContent[0];
        Texture2D iconTexture = (Texture2D)Resources.Load(tipIconName[0]);
        Vector2 iconSize = TipConfig.GetTipIconSize(tipIconName[0]);
        int iconWidth = (int)iconSize.x;
        int iconHeight = (int)iconSize.y;
        tipIconTransform.GetComponent<UITexture>().mainTexture = iconTexture;
        tipIconTransform.GetComponent<UITexture>().SetDimensions(iconWidth, iconHeight);

        count = 0;

        tipLabelTransform.gameObject.SetActive(true);
        effect.enabled = true;

    }

    public void OnWidgetClick(GameObject button)
    {
        // count runs from 0 to totalCount - 1. With 3 pages, clicks move count from 0 to 1 and
        // then 1 to 2, and the third click, at count 2, closes the dialogue.
        if (count < totalCount - 1)
        {
            count++;
            // Turning the effect off before the text changes and resetting it afterwards makes
            // each new page type out from its first character.
            effect.enabled = false;
            tipLabelTransform.GetComponent<UILabel>().text = tipContent[count];
            Texture2D iconTexture = (Texture2D)Resources.Load(tipIconName[count]);
            Vector2 iconSize = TipConfig.GetTipIconSize(tipIconName[ count]);
            int iconWidth = (int)iconSize.x;
            int iconHeight = (int)iconSize.y;
            tipIconTransform.GetComponent<UITexture>().mainTexture = iconTexture;
            tipIconTransform.GetComponent<UITexture>().SetDimensions(iconWidth, iconHeight);
            effect.enabled = true;
            effect.ResetToBeginning();
        }
        else
        {
            //remove tipDialog
            TipConfig.bShowTipDialog = false;
            GameEventManager.TriggerDismissTipDialogue();
            DestroyImmediate(gameObject);
        }
        
    }

	// Use this for initialization
	void Start () {
	
	}
	
}
