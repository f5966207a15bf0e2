/*
 * A slide-out panel for the current character. Awake caches child transforms by path, wires click
 * listeners, and sets the skill icon. The container tweens over 0.3 s between x = -2 when expanded
 * and x = -268 when collapsed. UpdateCharacterInfo reads PlayerConfig.players at
 * GameState.iCurrentCharacter into three sliders and labels, then refreshes the icon. bExpand is
 * the only state the handlers share, and it flips the moment a click arrives.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class ChararcterInfoWidget : MonoBehaviour {

    private Transform container;
    private Transform tab;
    private Transform arrow;

    private Transform hpProgress;
    private Transform hpDesp;
    private Transform lolipopProgress;
    private Transform lolipopDesp;
    private Transform scoreProgress;
    private Transform scoreDesp;

    private Transform specialDesp;
    private Transform specialIcon;

    private Transform particle;

    /// <summary>
    /// Changes at click time rather than when the tween ends, so two quick clicks reverse a tween
    /// that is still running.
    /// </summary>
    private bool bExpand;

	private void Awake () {
        container = this.transform.FindChild("Bg");
        tab = container.FindChild("Tab");
        arrow = container.FindChild("Arrow");

        hpProgress = container.FindChild("HP Info/Progress Bar");
        hpDesp = container.FindChild("HP Info/Buf");
        lolipopProgress = container.FindChild("Lolipop Info/Progress Bar");
        lolipopDesp = container.FindChild("Lolipop Info/Buf");
        scoreProgress = container.FindChild("Score Info/Progress Bar");
        scoreDesp = container.FindChild("Score Info/Buf");

        specialDesp = container.FindChild("Special Info/Title");
        specialIcon = container.FindChild("Special Info/Sprite");

        particle = tab.FindChild("dengji_fx/dengji_liuguang");
        // Writing the sharedMaterial changes the render queue for every renderer that shares this
        // material, not just this particle.
        particle.GetComponent<ParticleSystem>().renderer.sharedMaterial.renderQueue = 3200;

        // Clicks on the tab and clicks on the whole widget are separate listeners. The tab
        // toggles bExpand; the widget only collapses.
        UIEventListener.Get(tab.gameObject).onClick = OnTabClick;

        bExpand = false;

        // Sets the icon for whichever character is current at load, so it is correct before the
        // first UpdateCharacterInfo call.
        UpdateSpecialIcon();

        UIEventListener.Get(gameObject).onClick = OnWidgetClick;
	}

    private void OnWidgetClick(GameObject button) {
        Debug.Log("OnWidgetClick bExpand " + bExpand);
        // This handler can only collapse; a click while collapsed changes nothing.
        if (bExpand) {
            bExpand = false;
            tab.GetComponent<UISprite>().spriteName = "main_btn_level";
            arrow.gameObject.SetActive(true);
            // Same target and ease as the collapse branch of OnTabClick; change both together or
            // the two ways of collapsing will stop at different places.
            HOTween.To(container, 0.3f, new TweenParms().
                Prop("localPosition", new Vector3(-268, 0, 0)).
                Ease(EaseType.EaseOutExpo));
        } 
    }

    public void OnTabClick(GameObject button) {
        SoundManager.PlaySfxClickButton();
        bExpand = !bExpand;
        if(bExpand) {
            tab.GetComponent<UISprite>().spriteName = "main_btn_level_back";
            arrow.gameObject.SetActive(false);
            HOTween.To(container, 0.3f, new TweenParms().
                Prop("localPosition", new Vector3(-2, 0, 0)).
                Ease(EaseType.EaseOutExpo));
        } else {
            tab.GetComponent<UISprite>().spriteName = "main_btn_level";
            arrow.gameObject.SetActive(true);
            HOTween.To(container, 0.3f, new TweenParms().
                Prop("localPosition", new Vector3(-268, 0, 0)).
                Ease(EaseType.EaseOutExpo));
        }
    }

    /// <summary>
    /// Reports the flag, not the tween position. It can be true during a tween.
    /// </summary>
    public bool isExpand() {
        return bExpand;
    }

    private void Start () {
	
	}

    public void UpdateCharacterInfo() {
        // The float casts force real division: curHP 30 and maxHP 120 give 0.25, where integer
        // division would give 0. A maxHP of 0 yields infinity or NaN rather than throwing.
        hpProgress.GetComponent<UISlider>().value = 
            (float)PlayerConfig.players[GameState.iCurrentCharacter].curHP/(float)PlayerConfig.players[GameState.iCurrentCharacter].maxHP;
        hpDesp.GetComponent<UILabel>().text =  
            PlayerConfig.players[GameState.iCurrentCharacter].curHP.ToString() + "/" + PlayerConfig.players[GameState.iCurrentCharacter].maxHP.ToString();

        lolipopProgress.GetComponent<UISlider>().value =
            PlayerConfig.players[GameState.iCurrentCharacter].curLolipopBuf / PlayerConfig.players[GameState.iCurrentCharacter].maxLolipopoBuf;
        // The label scales both values by 100, so 0.15 and 0.5 display as "15%/50%"; the slider
        // above gets the plain ratio.
        lolipopDesp.GetComponent<UILabel>().text = 
            (PlayerConfig.players[GameState.iCurrentCharacter].curLolipopBuf*100).ToString() + "%/" + 
            (PlayerConfig.players[GameState.iCurrentCharacter].maxLolipopoBuf*100).ToString() + "%";
        
        scoreProgress.GetComponent<UISlider>().value =
            PlayerConfig.players[GameState.iCurrentCharacter].curScoreBuf/PlayerConfig.players[GameState.iCurrentCharacter].maxScoreBuf;
        scoreDesp.GetComponent<UILabel>().text =
            (PlayerConfig.players[GameState.iCurrentCharacter].curScoreBuf * 100).ToString() + "%/" + 
            (PlayerConfig.players[GameState.iCurrentCharacter].maxScoreBuf * 100).ToString() + "%";

        // A fixed prefix is put before the character's skill description.
        specialDesp.GetComponent<UILabel>().text =
            "技能：" + PlayerConfig.players[GameState.iCurrentCharacter].skillDesp;

        UpdateSpecialIcon();
        
    }

    /// <summary>
    /// Indices 0 to 4 each select a sprite; any other index keeps the default, which is the same
    /// sprite as index 0.
    /// </summary>
    private void UpdateSpecialIcon() {
        string pic = "main_charInfo_skill_zzx";
        if (GameState.iCurrentCharacter == 0) {
            pic = "main_charInfo_skill_zzx";
        } else if(GameState.iCurrentCharacter == 1) {
            pic = "main_charInfo_skill_feifei";
        } else if(GameState.iCurrentCharacter == 2) {
            pic = "main_charInfo_skill_bobi";
        } else if(GameState.iCurrentCharacter == 3) {
            pic = "main_charInfo_skill_xdd";
        } else if(GameState.iCurrentCharacter == 4) {
            pic = "main_charInfo_skill_crq";
        }

        specialIcon.GetComponent<UISprite>().spriteName = pic;
    }
}
