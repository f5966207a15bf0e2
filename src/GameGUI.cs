/*
 * Runs the in-run HUD. Awake caches NGUI widgets from the scene and lays out either the adventure
 * counters or the endless score and distance. Each frame, Update turns arrow and Escape keys into
 * calls on the runner's ActionCtrl and on GameLogic, then refreshes the labels and advances the
 * two skill-button cooldowns. The pause, reborn, countdown, QTE, boss, tutorial-hand and gift
 * panels are shown and hidden here, mostly in answer to GameEventManager events that Start
 * subscribes and OnDestroy removes. Purchases go through AnyPaySDK with callback strings that name
 * OnPaySuccess or OnPayFail plus a product code, and those two methods match the code back to the
 * right reward.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

/// <summary>
/// Awake must run before Start and Update. Every cached Transform and GameObject below is looked up
/// once, by name or path. If a widget is renamed in the scene or prefab, its lookup returns null
/// and the first use of that field throws.
/// </summary>
public class GameGUI : MonoBehaviour {
    public GameObject pausePanel;
    public GameObject rebornPanel;
    public GameObject redBlood;
    public GameObject scoreGo;
    public GameObject scoreGroup;
    public GameObject pauseBtn;

    /// <summary>
    /// Awake overwrites both public skill-button fields with path lookups under the jishi panel, so
    /// any value set in the Inspector is replaced.
    /// </summary>
    public GameObject bianshenJishiBtn;
    public GameObject xuepingJishiBtn;
    private GameObject jishiPowerPanel;
    /// <summary>
    /// For each skill button, the _h child is the lit face and the _g child is a gray overlay. The
    /// overlay's fillAmount drains during the cooldown. The _effect child spins while the skill is
    /// ready.
    /// </summary>
    private Transform bianshen_js_h;
    private Transform bianshen_js_g;
    private Transform bianshen_js_effect;
    private Transform bianshen_js_price_icon;
    private Transform bianshen_js_price_label;
    private Transform bianshen_js_count;
    private Transform xueping_js_h;
    private Transform xueping_js_g;
    private Transform xueping_js_effect;
    private Transform xueping_js_price_icon;
    private Transform xueping_js_price_label;
    private Transform xueping_js_count;

    private GameObject pausePanelBg;
    private GameObject continueBtn;
    private GameObject restartBtn;
    private GameObject mainMenuBtn;
    private GameObject soundBtn;
    private GameObject sfxBtn;

    private GameObject rebornPanelBg;
    private GameObject rebornBtn;
    private GameObject replayBtn;
    private GameObject rebornTitle;

    /// <summary>
    /// This rect is in screen pixels and is built once by InitPauseRect. ShouldProcessTouch reads
    /// it together with the two skill rects.
    /// </summary>
    private Rect rectPauseRect;
    private Rect rectBianshenRect;
    private Rect rectXuepingRect;

    private GameObject touxiang;

    private string s = string.Empty;
    private string distanceStr;

    private UILabel scoreUILabel;

    private Runner runner;
    private ActionCtrl actionCtrl;

    public UISprite attackBtn;
    public UISprite jumpBtn;
    public GameObject btnJump;
    public GameObject btnAttack;
    public GameObject lifeProgressBar;
    public GameObject distanceGo;
    private UILabel distanceLabel;

    private GameObject countdownPanel;
    private Transform countdownContent;
    private Transform countdownOutBorder;
    private Transform countdownInnerBorder;
    private Transform countdownNumber3;
    private Transform countdownNumber2;
    private Transform countdownNumber1;
    private Transform countdownSaoguang;

    public GameObject uiRoot;

    private GameObject btnPause;

    private Timer bianshenBtnTimer;
    private Timer xuepingBtnTimer;
    private int bianshenTimerId;
    private int xuepingTimerId;

    //---- Jishi Button --------
    private bool bEnableBianshen;
    /// <summary>
    /// The bEnable flags choose the lit or grayed look in UpdateJishiPanel. The bIn...CD flags mark
    /// a running cooldown, and the click handlers ignore taps while it runs.
    /// </summary>
    private bool bEnableXueping;
    private bool bInBianshenCD;
    private bool bInXuepingCD;
    private float bianshenTime;
    private float xuepingTime;
    /// <summary>
    /// Both cooldowns share this one field. Every writer sets it to 10, so giving the two skills
    /// different lengths needs separate fields.
    /// </summary>
    private float coolTime;
    private float bianshenTimeOffset;
    private float xuepingTimeOffset;
    private Vector3 posButton;

    //===  guide   tutorial
    private Transform shouzhiNode;
    private Transform shouzhi;
    private Transform shouZhiAttackIcon;
    private Transform shouZhiJumpIcon;
    private Transform shouZhiClearIcon;
    private Transform shouzhiXuepingIcon;
    private Transform shouzhiTip;

    private Transform guideTipContainer;
    private Transform guideTipLabel;

    private Transform guankaTipContainer;
    private Transform guankaTipGemLabel;
    private Transform guankaTipMonsterLabel;
    private Transform guankaTipContentLabel;
    private Transform guankaTipNormalGroup;

    private Transform tutorialTipWidget;

    private bool bshowTouxiang = false;

    /// <summary>
    /// The ids run from 1 to 7. SetShouzhi reads TipConfig.guide_tip at id - 1, so id 1 uses the
    /// first tip. SetFocus and Update compare against these same values.
    /// </summary>
    public static int GUIDE_ID_JUMP = 1;
    public static int GUIDE_ID_2JUMP_ONE = 2;
    public static int GUIDE_ID_2JUMP_TWO = 3;
    public static int GUIDE_ID_ATTACK = 4;
    public static int GUIDE_ID_JUMPATTACK_JUMP = 5;
    public static int GUIDE_ID_JUMPATTACK_ATTACK = 6;
    public static int GUIDE_ID_CLEARENEMY = 7;

    public bool bLibaoShowed = false;

    //--- gem / monster bar
    private Transform gemBar;
    private Transform monsterBar;
    private UILabel gemBarLabel;
    private UILabel monsterBarLabel;

    /// <summary>
    /// The level's target counts are cached as text in Awake, so Update only has to prepend the
    /// live count, giving for example "3/20".
    /// </summary>
    private string strGemLevelCount;
    private string strMonsterLevelCount;

    //--- QTE
    private GameObject qtePanel;
    private GameObject shapeShiftButton;
    
    //--- Boss
    private GameObject bossPanel;

    //--- Endless Level
    private Transform endlessAdventureLabelGroup;
    private Transform endlessAdventureLabel1;
    private Transform endlessAdventureLabel2;
    private Transform endlessAdventureLabel3;

    //--- Controller
    private Transform controllerParticles;
    private Transform leftKeyParticle;
    private Transform rightKeyParticle;
    private Transform upKeyParticle;
    private Transform downKeyParticle;
    private Transform centerKeyParticle;

    //--- Libao
    private Transform kaijuPanel;

    //--- Guide hand
    private Transform handFocus;
   
    /// <summary>
    /// These hold the time settings saved just before the purchase that freezes the game in
    /// OnShapeShiftBtnClick. The pay callbacks for code 123 put them back.
    /// </summary>
    private float oldTimeScale;
    private float oldFixedDeltaTime;

    //---- FingerGuesture
    private bool bClearEnemyClick = false;
    private bool bXuepingClick = false;

    //--- KeyBoard Input
    private int guideID = -1;

    private GameObject confirmPanel;

    //--- Shakehand tween
    private Tweener shouzhiTween;

    //--- ForceChangeState
    private bool bForceShapeShift = false;

    //---- shapeShift续命
    private bool bShapeShiftOnce = false;

    //---- qte
    private int qteCount = 4;

    private void Awake() {
        // All later FindChild paths are relative to this root. FindChild also reaches inactive
        // children, unlike GameObject.Find.
        uiRoot = GameObject.Find("UI Root");

        // GameObject.Find only returns active objects. These backgrounds are therefore looked up
        // before the pause and reborn panels are deactivated near the end of Awake. Moving those
        // SetActive calls earlier would make these lookups fail.
        pausePanelBg = GameObject.Find("PausePanelBg");
        continueBtn = GameObject.Find("Continue Button");

        restartBtn = uiRoot.transform.FindChild("PausePanel/Restart Button").gameObject;
        mainMenuBtn = uiRoot.transform.FindChild("PausePanel/MainMenu Button").gameObject;
        soundBtn = uiRoot.transform.FindChild("PausePanel/Sound Button").gameObject;
        sfxBtn = uiRoot.transform.FindChild("PausePanel/Sfx Button").gameObject;

        handFocus = uiRoot.transform.FindChild("Guide Panel/Guide hand");

        //--- Settings
        if (SoundManager.bEnableMusic) {
            soundBtn.GetComponent<UISprite>().spriteName = "gameui_btn_sound_on";
        } else {
            soundBtn.GetComponent<UISprite>().spriteName = "gameui_btn_sound_off";
        }
        if (SoundManager.bEnableSfx) {
            sfxBtn.GetComponent<UISprite>().spriteName = "gameui_btn_sfx_on";
        } else {
            sfxBtn.GetComponent<UISprite>().spriteName = "gameui_btn_sfx_off";
        }

        rebornPanelBg = GameObject.Find("RebornPanelBg");
        rebornTitle = GameObject.Find("RebornTitle");
        rebornBtn = rebornTitle.transform.FindChild("Reborn Button").gameObject;
        rebornBtn.GetComponent<UISprite>().spriteName = "reborn_pay_btn";

        //--- jishi powerup
        jishiPowerPanel = uiRoot.transform.FindChild("Jishi Powerup Panel").gameObject;

        //--- touxiang
        touxiang = GameObject.Find("Touxiang");

        //--- shouzhi
        shouzhiNode = GameObject.Find("ShouzhiWidget").transform;
        shouzhi = shouzhiNode.FindChild("shouzhi").transform;
        shouzhiNode.gameObject.SetActive(false);
        shouZhiAttackIcon = shouzhiNode.FindChild("attack icon").transform;
        shouZhiJumpIcon = shouzhiNode.FindChild("jump icon").transform;
        shouzhiTip = shouzhiNode.FindChild("tip").transform;
        shouZhiClearIcon = shouzhiNode.FindChild("clear icon").transform;
        shouzhiXuepingIcon = shouzhiNode.FindChild("xueping icon").transform;

        controllerParticles = shouzhiNode.FindChild("UI_TV_fx").transform;
        leftKeyParticle = controllerParticles.FindChild("trail_left");
        rightKeyParticle = controllerParticles.FindChild("trail_right");
        upKeyParticle = controllerParticles.FindChild("trail_up");
        downKeyParticle = controllerParticles.FindChild("trail_down");
        centerKeyParticle = controllerParticles.FindChild("trail_middle");

        // All controller trails start off. SetFocus lights the one matching the current guide
        // step.
        leftKeyParticle.gameObject.SetActive(false);
        rightKeyParticle.gameObject.SetActive(false);
        upKeyParticle.gameObject.SetActive(false);
        downKeyParticle.gameObject.SetActive(false);
        centerKeyParticle.gameObject.SetActive(false);

        //--- guide tip
        guankaTipContainer = GameObject.Find("Tip Container").transform;
        guankaTipGemLabel = guankaTipContainer.FindChild("NormalGroup/Gem/Label");
        guankaTipMonsterLabel = guankaTipContainer.FindChild("NormalGroup/Monster/Label");
        guankaTipContentLabel = guankaTipContainer.FindChild("Tip");
        guankaTipNormalGroup = guankaTipContainer.FindChild("NormalGroup");
        endlessAdventureLabelGroup = guankaTipContainer.FindChild("LabelGroup");
        endlessAdventureLabel1 = endlessAdventureLabelGroup.FindChild("Label1");
        endlessAdventureLabel2 = endlessAdventureLabelGroup.FindChild("Label2");
        endlessAdventureLabel3 = endlessAdventureLabelGroup.FindChild("Label3");

        // The three-line label group is hidden by default and is shown again only for an endless
        // run inside adventure mode.
        endlessAdventureLabelGroup.gameObject.SetActive(false);
               
        // There are three layouts. Endless-in-adventure shows the three goal lines. Normal
        // adventure shows the gem and monster goals with a pulsing tip. Any other mode hides the
        // tip container.
        if (GameState.isAdventureMode) {
            
            if (GameState.isEndlessInAdventrue) {
                guankaTipContainer.gameObject.SetActive(true);
                endlessAdventureLabelGroup.gameObject.SetActive(true);
                guankaTipNormalGroup.gameObject.SetActive(false);
                // info supplies the text before and after the number. Each label puts one of the
                // three required numbers between them in yellow NGUI colour markup ([ffff00] ...
                // [-]). The level data must therefore return at least three numbers.
                string[] info = AdventureLevelData.getLevelDesp(AdventureLevelData.iCurrentLevel);
                int[] reqNumArray = AdventureLevelData.getLevelReqNum(AdventureLevelData.iCurrentLevel);
                endlessAdventureLabel1.GetComponent<UILabel>().text = info[0] + "[ffff00]" + reqNumArray[0] + "[-]" + info[1];
                endlessAdventureLabel2.GetComponent<UILabel>().text = info[0] + "[ffff00]" + reqNumArray[1] + "[-]" + info[1];
                endlessAdventureLabel3.GetComponent<UILabel>().text = info[0] + "[ffff00]" + reqNumArray[2] + "[-]" + info[1];
            }
            else {
                guankaTipContainer.gameObject.SetActive(true);
                endlessAdventureLabelGroup.gameObject.SetActive(false);
                guankaTipNormalGroup.gameObject.SetActive(true);
                // Levels are 1-based here, so level 1 reads index 0 of the star and monster
                // requirement arrays.
                guankaTipGemLabel.GetComponent<UILabel>().text = "收集[ffff00]" + AdventureLevelData.levelStarReq[AdventureLevelData.iCurrentLevel - 1] + "个[-]宝石";
                guankaTipMonsterLabel.GetComponent<UILabel>().text = "击杀[ffff00]" + AdventureLevelData.levelMonsterReq[AdventureLevelData.iCurrentLevel - 1] + "只[-]怪物";
                guankaTipContentLabel.GetComponent<TweenScale>().enabled = true;
            }
        }
        else {
            guankaTipContainer.gameObject.SetActive(false);
            // The tip's scale tween is disabled along with the hidden container so it does not
            // keep animating.
            guankaTipContentLabel.GetComponent<TweenScale>().enabled = false;
        }

        bianshenJishiBtn = GameObject.Find("UI Root/Jishi Powerup Panel/bianshenNode");
        xuepingJishiBtn = GameObject.Find("UI Root/Jishi Powerup Panel/xuepingNode");

        bianshen_js_h = bianshenJishiBtn.transform.FindChild("highlight");
        bianshen_js_g = bianshenJishiBtn.transform.FindChild("gray");
        bianshen_js_effect = bianshenJishiBtn.transform.FindChild("effect");

        xueping_js_h = xuepingJishiBtn.transform.FindChild("highlight");
        xueping_js_g = xuepingJishiBtn.transform.FindChild("gray");
        xueping_js_effect = xuepingJishiBtn.transform.FindChild("effect");

        //--- Gem Bar/ Monster Bar
        gemBar = uiRoot.transform.FindChild("Gem Bar");
        monsterBar = uiRoot.transform.FindChild("Monster Bar");
        gemBarLabel = gemBar.FindChild("Score").GetComponent<UILabel>();
        monsterBarLabel = monsterBar.FindChild("Score").GetComponent<UILabel>();

        //--- Shapeshift button
        shapeShiftButton = uiRoot.transform.FindChild("Shapeshift Button").gameObject;

        // Character indexes 0 to 4 each pick a shape-shift sprite. Any other index keeps the
        // sprite set in the scene.
        if (GameState.iCurrentCharacter == 0) {
            shapeShiftButton.GetComponent<UISprite>().spriteName = "wuling_ui_zzx";
        }
        else if (GameState.iCurrentCharacter == 1) {
            shapeShiftButton.GetComponent<UISprite>().spriteName = "wuling_ui_feifei";
        }
        else if (GameState.iCurrentCharacter == 2) {
            shapeShiftButton.GetComponent<UISprite>().spriteName = "wuling_ui_bobi";
        }
        else if (GameState.iCurrentCharacter == 3) {
            shapeShiftButton.GetComponent<UISprite>().spriteName = "wuling_ui_xdd";
        }
        else if (GameState.iCurrentCharacter == 4) {
            shapeShiftButton.GetComponent<UISprite>().spriteName = "wuling_ui_crq";
        }

        //---Adventure mode
        if (GameState.isAdventureMode && !GameState.isEndlessInAdventrue) {
            lifeProgressBar.transform.localPosition = new Vector3(80, 232, 0);
            gemBar.gameObject.SetActive(true);
            monsterBar.gameObject.SetActive(true);
            // These strings are the denominators Update appends to the live counts.
            strGemLevelCount = AdventureLevelData.levelStarReq[AdventureLevelData.iCurrentLevel - 1].ToString();
            strMonsterLevelCount = AdventureLevelData.levelMonsterReq[AdventureLevelData.iCurrentLevel - 1].ToString();
            gemBarLabel.text = "0/" + strGemLevelCount;
            monsterBarLabel.text = "0/" + strMonsterLevelCount;
            distanceGo.SetActive(false);
            lifeProgressBar.SetActive(true);
            scoreGroup.SetActive(false);
            shapeShiftButton.SetActive(false);
        }
        else {
            lifeProgressBar.transform.localPosition = new Vector3(80, 232, 0);
            scoreGroup.transform.localPosition = new Vector3(-45, 228, 0);
            distanceGo.transform.localPosition = new Vector3(-240, 228, 0);
            gemBar.gameObject.SetActive(false);
            monsterBar.gameObject.SetActive(false);
            distanceGo.SetActive(true);
            lifeProgressBar.SetActive(true);
            scoreGroup.SetActive(true);
            // Both branches hide the shape-shift button. It is only hidden again elsewhere in this
            // code, never shown.
            if (GameState.isEndlessInAdventrue) {
                shapeShiftButton.SetActive(false);
            }
            else {
                shapeShiftButton.SetActive(false);
            }
        }
        scoreUILabel = scoreGo.GetComponent<UILabel>();
        distanceLabel = distanceGo.transform.FindChild("Score").GetComponent<UILabel>();

        // Every tween created afterwards without its own update type ignores Time.timeScale. This
        // lets the pause, reborn and countdown animations play while the game is frozen at time
        // scale 0.
        Holoville.HOTween.HOTween.defUpdateType = UpdateType.TimeScaleIndependentUpdate;

        // The panels are hidden only after their background objects have already been found by
        // name above.
        pausePanel.SetActive(false);
        rebornPanel.SetActive(false);

        // In tutorial mode the skill buttons stay hidden until SetShouzhi reaches the clear-enemy
        // step.
        if (GameState.isTutorialMode) {
            bianshenJishiBtn.SetActive(false);
            xuepingJishiBtn.SetActive(false);
        }

        // These per-game purchase and usage counters restart each time the scene loads. The click
        // handlers and pay callbacks increment them.
        GameData.clearUsePerGame = 0;
        GameData.xuepingUsePerGame = 0;
        GameData.rebornPurchasePerGame = 0;
        GameData.powerPackPurchasePerGame = 0;

        if (GameState.iCurrentCharacter == 0) {
            touxiang.GetComponent<UISprite>().spriteName = "tanchu_zzx";
        }
        else if (GameState.iCurrentCharacter == 1) {
            touxiang.GetComponent<UISprite>().spriteName = "tanchu_feifei";
        }
        else if (GameState.iCurrentCharacter == 2) {
            touxiang.GetComponent<UISprite>().spriteName = "tanchu_bobi";
        }
        else if (GameState.iCurrentCharacter == 3) {
            touxiang.GetComponent<UISprite>().spriteName = "tanchu_xdd";
        }
        else if (GameState.iCurrentCharacter == 4) {
            touxiang.GetComponent<UISprite>().spriteName = "tanchu_crq";
        }

        // IsKaijuPanelShow checks this cached transform, and Update blocks input while it is
        // active.
        kaijuPanel = uiRoot.transform.FindChild("Kaiju Shop Panel");
    }

    /// <summary>
    /// Each call instantiates a fresh CountDownPanel prefab under UI Root and caches its parts.
    /// ResumeGame destroys it when the countdown ends, so no instance is reused.
    /// </summary>
    private void InitCountdownPanel() {
        uiRoot = GameObject.Find("UI Root");
        countdownPanel = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Gamescene/CountDownPanel"));
        countdownContent = countdownPanel.transform.FindChild("Content");
        countdownOutBorder = countdownContent.FindChild("OutBorder");
        countdownInnerBorder = countdownContent.FindChild("InnerBorder");
        countdownNumber3 = countdownContent.FindChild("Num3");
        countdownNumber2 = countdownContent.FindChild("Num2");
        countdownNumber1 = countdownContent.FindChild("Num1");
        countdownSaoguang = countdownContent.FindChild("Saoguang");
    }

    /// <summary>
    /// Called once per rendered frame from Update. It first sets each button's look from its
    /// bEnable flag, then advances any running cooldown. A ready skill hides the gray overlay and
    /// spins its effect. A disabled skill shows the gray overlay on top of the lit face.
    /// </summary>
    private void UpdateJishiPanel() {
        if (bEnableBianshen) {
            bianshen_js_g.gameObject.SetActive(false);
            bianshen_js_h.gameObject.SetActive(true);
            bianshen_js_effect.gameObject.SetActive(true);
            bianshen_js_effect.GetComponent<TweenRotation>().Play();
        }
        else {
            bianshen_js_g.gameObject.SetActive(true);
            bianshen_js_h.gameObject.SetActive(true);
            bianshen_js_effect.gameObject.SetActive(false);
        }

        if (bEnableXueping) {
            xueping_js_g.gameObject.SetActive(false);
            xueping_js_h.gameObject.SetActive(true);
            xueping_js_effect.gameObject.SetActive(true);
            xueping_js_effect.GetComponent<TweenRotation>().Play();
        }
        else {
            xueping_js_g.gameObject.SetActive(true);
            xueping_js_h.gameObject.SetActive(true);
            xueping_js_effect.gameObject.SetActive(false);
        }

        if (bInBianshenCD) {
            // Each call adds fixedDeltaTime to the elapsed time and drains fixedDeltaTime / 10
            // from the overlay. With fixedDeltaTime = 0.02, both reach their ends after 500 calls
            // (0.02 × 500 = 10, and 0.002 × 500 = 1). The length is therefore counted in frames,
            // not wall-clock seconds.
            if (bianshenTime < coolTime) {
                bianshenTime += Time.fixedDeltaTime;
                bianshen_js_g.GetComponent<UISprite>().fillAmount -= Time.fixedDeltaTime / 10;
            }
            else {
                bInBianshenCD = false;
                // When the cooldown ends, the button lights again only if the player still owns at
                // least one clear-enemy powerup.
                PowerupItemAttribute item = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY);
                if (item.count > 0) {
                    bEnableBianshen = true;
                }
                else {
                    bEnableBianshen = false;
                }
                // The button also stays grayed while the runner is in any of the five animal
                // states.
                if (runner.IsStated(RunnerState.Tiger) ||
                    runner.IsStated(RunnerState.Bear) ||
                    runner.IsStated(RunnerState.Crane) ||
                    runner.IsStated(RunnerState.Monkey) ||
                    runner.IsStated(RunnerState.Deer))
                {
                    bEnableBianshen = false;
                }
            }
        }

        // The second skill counts down the same way, using the same shared coolTime.
        if (bInXuepingCD) {
            if (xuepingTime < coolTime) {
                xuepingTime += Time.fixedDeltaTime;
                xueping_js_g.GetComponent<UISprite>().fillAmount -= Time.fixedDeltaTime / 10;
            }
            else {
                bInXuepingCD = false;
                PowerupItemAttribute item = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_XUEPING);
                if (item.count > 0) {
                    bEnableXueping = true;
                }
                else {
                    bEnableXueping = true;
                }
            }
        }

    }

    /// <summary>
    /// Turns every controller trail off, then lights the one matching Update's key mapping. Jump
    /// steps light the right trail, attack steps the left trail and the clear-enemy step the up
    /// trail. Any other id leaves all trails off.
    /// </summary>
    public void SetFocus(int id) {
        leftKeyParticle.gameObject.SetActive(false);
        rightKeyParticle.gameObject.SetActive(false);
        upKeyParticle.gameObject.SetActive(false);
        downKeyParticle.gameObject.SetActive(false);
        centerKeyParticle.gameObject.SetActive(false);
        if (id == GUIDE_ID_2JUMP_ONE || id == GUIDE_ID_2JUMP_TWO || id == GUIDE_ID_JUMP || id == GUIDE_ID_JUMPATTACK_JUMP) {
            rightKeyParticle.gameObject.SetActive(true);
        }
        else if (id == GUIDE_ID_ATTACK || id == GUIDE_ID_JUMPATTACK_ATTACK) {
            leftKeyParticle.gameObject.SetActive(true);
        }
        else if (id == GUIDE_ID_CLEARENEMY) {
            upKeyParticle.gameObject.SetActive(true);
        }
    }

    private void Update() {

        // While the kaiju shop, pause, reborn or V2 gift panel is up, the guide hand shows and the
        // rest of the frame is skipped. That includes key handling, label refresh and the cooldown
        // step, so skill cooldowns stand still behind these panels.
        if (IsKaijuPanelShow() || pausePanel.activeSelf || rebornPanel.activeSelf || IsLibaoShow()) {
            handFocus.gameObject.SetActive(true);
            return;
        }
        else if(confirmPanel != null) {
            return;
        }
        else {
            handFocus.gameObject.SetActive(false);
        }

        // This is an else-if chain, so at most one of Up, Down, Left or Right key-downs is handled
        // per frame, in that priority order.
        if (Input.GetKeyDown(KeyCode.UpArrow)) {
            // During the tutorial, Up only works on the clear-enemy guide step. guideID is -1 when
            // there is no ActionCtrl yet.
            if (GameState.isTutorialMode) {
                guideID = -1;
                if (actionCtrl != null) {
                    guideID = actionCtrl.GetGuideId();
                }
                if (guideID == GUIDE_ID_CLEARENEMY) {
                    // The HUD handler runs first and starts the cooldown and clear event.
                    // ActionCtrl is told about the press afterwards.
                    OnBianshenBtnClick();
                    if (actionCtrl != null) {
                        actionCtrl.OnBianshengDown();
                    }
                }
            }
            else {
                OnBianshenBtnClick();
                if (actionCtrl != null) {
                    actionCtrl.OnBianshengDown();
                }
            }
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow)) {
            // Down is gated by the same clear-enemy step in the tutorial. No other guide id lets
            // it through.
            if (GameState.isTutorialMode) {
                guideID = -1;
                if (actionCtrl != null) {
                    guideID = actionCtrl.GetGuideId();
                }
                if (guideID == GUIDE_ID_CLEARENEMY) {
                    OnXuepingBtnClick();
                    if (actionCtrl != null) {
                        actionCtrl.OnXuepingDown();
                    }
                }
            }
            else {
                OnXuepingBtnClick();
                if (actionCtrl != null) {
                    actionCtrl.OnXuepingDown();
                }
            }
        }
        else if (Input.GetKeyDown(KeyCode.LeftArrow)) {
            if (actionCtrl != null) {
                actionCtrl.OnAttackDown();
            }
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow)) {
            if (actionCtrl != null) {
                actionCtrl.OnJumpDown();
            }
        }

        // Key releases are checked outside the chain, so a release is still seen on a frame where
        // another key went down.
        if (Input.GetKeyUp(KeyCode.LeftArrow)) {
            if (actionCtrl != null) {
                actionCtrl.OnAttackUp();
            }
        }

        if (Input.GetKeyUp(KeyCode.RightArrow)) {
            if (actionCtrl != null) {
                actionCtrl.OnJumpUp();
            }
        }

        // Escape pauses through GameLogic and returns, so labels and cooldowns are not updated
        // that frame.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            GameObject go = GameObject.Find("GameLogic");
            GameLogic gameLogic = go.GetComponent<GameLogic>();
            gameLogic.OnPauseButtonClick();
            return;
        }

        if (GameState.isAdventureMode && !GameState.isEndlessInAdventrue) {
            gemBarLabel.text = GameData.GemPerGame.ToString() + "/" + strGemLevelCount;
            monsterBarLabel.text = GameData.MonsterNum.ToString() + "/" + strMonsterLevelCount;
        }
        else {
            // The distance is rounded first and then multiplied by 10. For example, 4.6 becomes 5,
            // then 50, shown as "050 m". Values of 1000 m and more simply grow past three digits.
            int iDistance = Mathf.RoundToInt(GameData.distancePerGame) * 10;
            distanceLabel.text = iDistance.ToString().PadLeft(3, '0') + " m";
            // The gold total is truncated and padded to six digits. For example, 1234.7 shows as
            // "001234".
            scoreUILabel.text = ((int)GameData.GoldSum).ToString().PadLeft(6, '0');
        }

        UpdateJishiPanel();
    }

    /// <summary>
    /// The runner is found by tag on every physics step. actionCtrl is cached the first time it is
    /// found, while runner is reassigned each step. The click and shape-shift handlers read runner,
    /// so they need at least one FixedUpdate with a tagged runner before they are called.
    /// </summary>
    void FixedUpdate() {
        GameObject go = GameObject.FindWithTag(TagManager.Runner);

        if(actionCtrl == null && go != null) {
            actionCtrl = go.GetComponent<ActionCtrl>();
        }

        if (go != null) {
            runner = go.GetComponent<Runner>();

            if (runner != null) {
                // The life bar shows the runner's HP as a fraction of GameData.MaxLifeHP. For
                // example, 50 of 100 gives 0.5.
                lifeProgressBar.GetComponent<UISlider>().value = runner.lifeHP / GameData.MaxLifeHP;
            }
        }

    }

    void Start() {
        //---横竖屏设置
        AndroidPlugin.SetScreenRotation();

        // Every touch passes through ShouldProcessTouch before FingerGestures acts on it.
        FingerGestures.GlobalTouchFilter = new FingerGestures.GlobalTouchFilterDelegate(ShouldProcessTouch);

        // The pause rect is measured once from the screen size at Start. A later resolution or
        // orientation change keeps the old rect.
        InitPauseRect();

        if (!GameState.isTutorialMode) {
            pauseBtn.SetActive(true);
        }
        else {
            pauseBtn.SetActive(false);
        }

        // Both skills start ready, with no cooldown running.
        bEnableBianshen = true;
        bEnableXueping = true;
        bInBianshenCD = false;
        bInXuepingCD = false;

        // These are static events, so each subscription here has a matching removal in OnDestroy.
        // Without it, a destroyed GameGUI would still be called.
        GameEventManager.ShowTutorial += new GameEventManager.GameEventWithInt(HandleShowTutorial);
        GameEventManager.EnterQteMode += new GameEventManager.GameEvent(HandleEnterQteMode);
        GameEventManager.ExitQteMode += new GameEventManager.GameEvent(HandleExitQteMode);
        GameEventManager.EnterBossMode += new GameEventManager.GameEvent(HandleEnterBossMode);
        GameEventManager.ExitBossMode += new GameEventManager.GameEvent(HandleExitBossMode);
        GameEventManager.BuyGiftPack += new GameEventManager.GameEventWithInt(BuyLibao);
    }

    /// <summary>
    /// Fades the boss panel's white overlay, then waits 1.8 s before tearing the panel down. Invoke
    /// counts scaled time and finds the method by its string name, so renaming ExitBossPhase2
    /// breaks this without a compile error.
    /// </summary>
    private void HandleExitBossMode() {

        if (bossPanel != null) {
            bossPanel.GetComponent<BossPanel>().ShowHideWhite(0f);
        }

        base.Invoke("ExitBossPhase2", 1.8f);     
    }

    /// <summary>
    /// Restores the controls ShowBossPanel hid, destroys the boss panel and switches the attack
    /// state back to short range.
    /// </summary>
    private void ExitBossPhase2() {
        jishiPowerPanel.SetActive(true);
        jumpBtn.gameObject.SetActive(true);
        attackBtn.gameObject.SetActive(true);

        // The shape-shift button is hidden again only if it was never used and the run is not in
        // adventure mode.
        if (!bShapeShiftOnce && !GameState.isAdventureMode) {
            shapeShiftButton.SetActive(false);
        }

        Destroy(bossPanel);
        bossPanel = null;
        if (actionCtrl != null) {
            actionCtrl.SetAttackState(AttackState.ShortRange);
        }

        pauseBtn.SetActive(true);
    }

    private void HandleEnterBossMode() {
        ShowBossPanel();
    }

    /// <summary>
    /// Restores the controls ShowQtePanel hid and destroys the QTE panel.
    /// </summary>
    private void HandleExitQteMode() {
        jishiPowerPanel.SetActive(true);
        jumpBtn.gameObject.SetActive(true);
        attackBtn.gameObject.SetActive(true);

        if (!bShapeShiftOnce && !GameState.isAdventureMode) {
            shapeShiftButton.SetActive(false);
        }

        Destroy(qtePanel);
        qtePanel = null;
    }

    /// <summary>
    /// The level is capped before use and raised after it. Successive QTEs therefore get levels 4,
    /// 5, 6, 7, 8, 8, and so on.
    /// </summary>
    private void HandleEnterQteMode() {
        if (qteCount > 8) {
            qteCount = 8;
        }
        ShowQtePanel(qteCount);
        qteCount++;
    }

    /// <summary>
    /// Each new delegate matches the subscribed one by target and method, so these removals detach
    /// the handlers added in Start.
    /// </summary>
    void OnDestroy() {
        GameEventManager.ShowTutorial -= new GameEventManager.GameEventWithInt(HandleShowTutorial);
        GameEventManager.EnterQteMode -= new GameEventManager.GameEvent(HandleEnterQteMode);
        GameEventManager.ExitQteMode -= new GameEventManager.GameEvent(HandleExitQteMode);
        GameEventManager.EnterBossMode -= new GameEventManager.GameEvent(HandleEnterBossMode);
        GameEventManager.ExitBossMode -= new GameEventManager.GameEvent(HandleExitBossMode);
        GameEventManager.BuyGiftPack -= new GameEventManager.GameEventWithInt(BuyLibao);
    }

    private void HandleShowTutorial(int param) {
        ShowTutorialTip(param);
    }

    private void InitPauseRect() {
        btnPause = GameObject.Find("Pause Button");

        Camera nguiCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("NGUILayer"));

        // k converts NGUI virtual units to screen pixels. For example, a 1080 px screen with
        // activeHeight 720 gives k = 1.5, so an 80-unit button is 120 px wide.
        float k = (float)Screen.height / (float)btnPause.GetComponentInParent<UIRoot>().activeHeight;
        float w = btnPause.GetComponent<UISprite>().width * k;
        float h = btnPause.GetComponent<UISprite>().height * k;

        //--- Pause Rect
        Vector3 pauseBtnScreenPosition = nguiCamera.WorldToScreenPoint(btnPause.transform.position);
        // The rect starts half a width left of the button's centre and at the centre's height. It
        // is 1.5 widths wide and 1.5 heights tall, in screen coordinates with y pointing up. For
        // example, with w = h = 120 and the centre at (100, 600), the rect spans x from 40 to 220
        // and y from 600 to 780.
        float pauseBtnRectX = pauseBtnScreenPosition.x - 0.5f * w;
        float pauseBtnRectY = pauseBtnScreenPosition.y;
        rectPauseRect = new Rect(pauseBtnRectX, pauseBtnRectY, 1.5f * w, 1.5f * h);
    }

    /// <summary>
    /// The three negated tests are joined with OR. The touch is dropped only when it lies inside
    /// all three rects at once; every other position is processed.
    /// </summary>
    private bool ShouldProcessTouch(int fingerIdx, Vector2 position) {
        bool bShouldProcess = !(position.x >= rectPauseRect.xMin && position.x <= rectPauseRect.xMax && position.y <= rectPauseRect.yMax && position.y >= rectPauseRect.yMin) ||
            !(position.x >= rectBianshenRect.xMin && position.x <= rectBianshenRect.xMax && position.y <= rectBianshenRect.yMax && position.y >= rectBianshenRect.yMin) ||
            !(position.x >= rectXuepingRect.xMin && position.x <= rectXuepingRect.xMax && position.y <= rectXuepingRect.yMax && position.y >= rectXuepingRect.yMin);

        return bShouldProcess;
    }

    /// <summary>
    /// buttonType 0 means pause, 1 the bianshen button, 2 the xueping button and 3 shape-shift.
    /// Returns false if any of these objects or the event is missing. Any other type leaves the
    /// centre at the origin with zero size, so it only hits at exactly (0, 0).
    /// </summary>
    public bool IsInButtonRect(int buttonType, FingerDownEvent e) {
        Camera nguiCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("NGUILayer"));
        if(pauseBtn == null || pauseBtn.transform == null || 
            bianshenJishiBtn == null || bianshenJishiBtn.transform == null ||
            xuepingJishiBtn == null || xuepingJishiBtn.transform == null ||
            shapeShiftButton == null || shapeShiftButton.transform == null || e == null) {
            return false;
        }
        Vector3 position = Vector3.zero;
        int w = 0;
        int h = 0;
        if (buttonType == 0) {
            position = nguiCamera.WorldToScreenPoint(pauseBtn.transform.position);
            w = pauseBtn.GetComponent<UIWidget>().width;
            h = pauseBtn.GetComponent<UIWidget>().height;
        }
        else if (buttonType == 1) {
            // In adventure mode the skill and shape-shift buttons never report a hit.
            if (GameState.isAdventureMode) {
                return false;
            }
            position = nguiCamera.WorldToScreenPoint(bianshenJishiBtn.transform.position);
            w = bianshenJishiBtn.GetComponent<UIWidget>().width;
            h = bianshenJishiBtn.GetComponent<UIWidget>().height;
        }
        else if (buttonType == 2) {
            if (GameState.isAdventureMode) {
                return false;
            }
            position = nguiCamera.WorldToScreenPoint(xuepingJishiBtn.transform.position);
            w = xuepingJishiBtn.GetComponent<UIWidget>().width;
            h = xuepingJishiBtn.GetComponent<UIWidget>().height;
        } else if (buttonType == 3) {
            if (GameState.isAdventureMode) {
                return false;
            }
            position = nguiCamera.WorldToScreenPoint(shapeShiftButton.transform.position);
            w = shapeShiftButton.GetComponent<UIWidget>().width;
            h = shapeShiftButton.GetComponent<UIWidget>().height;
        }
        // The hit box is centred on the button, with half-extents of size / 2.8, so it covers
        // 1/1.4 of the widget in each direction. For example, a 145-unit width gives ±51.8 around
        // the centre's x.
        if (e.Position.x >= position.x - w / 2.8f) {
            if (e.Position.x <= position.x + w / 2.8f) {
                if (e.Position.y >= position.y - h / 2.8f) {
                    if (e.Position.y <= position.y + h / 2.8f) {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public bool IsQtePanelShow() {
        if (qtePanel != null && qtePanel.activeSelf == true) {
            return true;
        }
        return false;
    }

    public bool IsCountDownPanelShow() {
        if (countdownPanel != null && countdownPanel.activeSelf == true) {
            return true;
        }
        return false;
    }

    public bool IsKaijuPanelShow() {
        if (kaijuPanel != null && kaijuPanel.gameObject.activeSelf == true) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Checks for a direct child of UI Root with exactly this name. A gift panel with another name
    /// or parent is not seen, and Update then does not block input for it.
    /// </summary>
    public bool IsLibaoShow() {
        Transform t = uiRoot.transform.FindChild("Libao Panel V2(Clone)");
        if(t != null) {
            return true;
        }
        return false;
    }

    public void ShowRebornPanel() {
        rebornPanel.SetActive(true);
    }

    /// <summary>
    /// Slides the title back to its local origin and fades the background out. The panel itself
    /// stays active until DisableRebornPanel is called.
    /// </summary>
    public void DismissRebornPanel() {
        TweenParms tweenParms = new TweenParms();
        Debug.Log(MathUitl.getSceenWidthAndHeight());
        tweenParms.Prop("localPosition", new Vector3(0f, 0f, 0f))
            .Ease(EaseType.EaseOutBack)
            .UpdateType(UpdateType.TimeScaleIndependentUpdate);
        Holoville.HOTween.HOTween.To(rebornTitle.transform, 0.5f, tweenParms);

        rebornPanelBg.GetComponent<TweenAlpha>().PlayReverse();
    }

    public void DisableRebornPanel() {
        rebornPanel.SetActive(false);
    }

    public void ShowPausePanel() {
        pausePanel.SetActive(true);

        pausePanelBg.GetComponent<TweenAlpha>().delay = 0f;
        pausePanelBg.GetComponent<TweenAlpha>().PlayForward();

        // The five buttons pop to full scale one after another, starting 0.2 s apart at 0.2, 0.4,
        // 0.6, 0.8 and 1.0 s. Each tween takes 0.4 s, so the last finishes at 1.4 s.
        TweenParms tp1 = new TweenParms();
        tp1.Prop("localScale", new Vector3(1f, 1f, 1f))
            .Ease(EaseType.EaseOutElastic, 0.2f, 0.22f)
            .Delay(0.2f);
        Holoville.HOTween.HOTween.To(continueBtn.transform, 0.4f, tp1);

        TweenParms tp2 = new TweenParms();
        tp2.Prop("localScale", new Vector3(1f, 1f, 1f))
            .Ease(EaseType.EaseOutElastic, 0.2f, 0.24f)
            .Delay(0.4f);
        Holoville.HOTween.HOTween.To(restartBtn.transform, 0.4f, tp2);

        TweenParms tp3 = new TweenParms();
        tp3.Prop("localScale", new Vector3(1f, 1f, 1f))
            .Ease(EaseType.EaseOutElastic, 0.2f, 0.22f)
            .Delay(0.6f);
        Holoville.HOTween.HOTween.To(mainMenuBtn.transform, 0.4f, tp3);

        TweenParms tp4 = new TweenParms();
        tp4.Prop("localScale", new Vector3(1f, 1f, 1f))
            .Ease(EaseType.EaseOutElastic, 0.2f, 0.23f)
            .Delay(0.8f);
        Holoville.HOTween.HOTween.To(soundBtn.transform, 0.4f, tp4);

        TweenParms tp5 = new TweenParms();
        tp5.Prop("localScale", new Vector3(1f, 1f, 1f))
            .Ease(EaseType.EaseOutElastic, 0.2f, 0.23f)
            .Delay(1.0f);
        Holoville.HOTween.HOTween.To(sfxBtn.transform, 0.4f, tp5);
    }

    public void DismissPausePanel() {

        //--- 终止所有动画
        Holoville.HOTween.HOTween.Kill();
        Holoville.HOTween.HOTween.Restart();

        TweenParms tp = new TweenParms();
        tp.Prop("localScale", new Vector3(0, 0f, 0f))
            .Ease(EaseType.EaseInBack)
            .OnComplete(ShowCountDownPanel);
        Holoville.HOTween.HOTween.To(continueBtn.transform, 0.1f, tp);

        pausePanelBg.GetComponent<TweenAlpha>().delay = 0.1f;
        pausePanelBg.GetComponent<TweenAlpha>().PlayReverse();
        // The panel is deactivated at once, while the background fade-out is queued with a 0.1 s
        // delay.
        pausePanel.SetActive(false);
    }

    private void ButtonBreath() {
        TweenParms tp = new TweenParms();
        // This loops forever. With Incremental loops, each cycle adds the same change on top of
        // the last one.
        tp.Prop("localScale", new Vector3(1.05f, 1.02f, 1f))
            .Ease(EaseType.Linear)
            .Loops(-1, LoopType.Incremental);
        Holoville.HOTween.HOTween.To(continueBtn.transform, 0.6f, tp);
    }

    public void ShowHideCharactorPanel(bool bShow) {
    }

    public void ShowTouxiang() {
        // The flag blocks a second pop-out while one is playing, and CompleteShowTouxiang clears
        // it. The slide distance is the full sprite width, because width holds half of it and is
        // doubled.
        if (bshowTouxiang) {
            return;
        }
        bshowTouxiang = true;
        //把头像弹出屏幕左边
        float width = touxiang.GetComponent<UISprite>().GetAtlasSprite().width / 2f;
        TweenParms tp1 = new TweenParms();
        // Both moves are relative (true), so the portrait slides right in 0.8 s, holds 0.3 s,
        // waits the tween's own 1 s delay, then returns by the same amount in 0.4 s.
        tp1.Prop("localPosition", new Vector3(width * 2, 0, 0), true).Ease(EaseType.EaseInOutExpo);
        TweenParms tp2 = new TweenParms();
        tp2.Prop("localPosition", new Vector3(-width * 2, 0, 0), true)
            .Ease(EaseType.EaseInOutExpo)
            .Delay(1)
            .OnComplete(CompleteShowTouxiang);

        Sequence s = new Sequence();
        s.Append(HOTween.To(touxiang.transform, 0.8f, tp1));
        s.AppendInterval(0.3f);
        s.Append(HOTween.To(touxiang.transform, 0.4f, tp2));
        s.Play();
    }

    private void CompleteShowTouxiang() {
        bshowTouxiang = false;
    }

    public void ShowWarningTip() {
        
    }

    public void EnableRedBlood(bool enable) {
        if (redBlood != null) {
            redBlood.SetActive(enable);
        }
    }

    /// <summary>
    /// The pressed sprite is drawn at 136 units against the normal 145. The change is mirrored on
    /// the boss panel's own buttons while that panel is active.
    /// </summary>
    public void ChangeJumpBtnState(bool bPressed) {
        if (!bPressed) {
            jumpBtn.spriteName = "jump";
            jumpBtn.SetDimensions(145, 145);
        }
        else {
            jumpBtn.spriteName = "jump2";
            jumpBtn.SetDimensions(136, 136);
        }
        if (bossPanel != null && bossPanel.activeSelf) {
            bossPanel.GetComponent<BossPanel>().ChangeJumpBtnState(bPressed);
        }
    }

    public void ChangeAttackBtnState(bool bPressed) {
        if (!bPressed) {
            attackBtn.spriteName = "attack";
            attackBtn.SetDimensions(145, 145);
        }
        else {
            attackBtn.spriteName = "attack2";
            attackBtn.SetDimensions(136, 136);
        }
        if (bossPanel != null && bossPanel.activeSelf) {
            bossPanel.GetComponent<BossPanel>().ChangeAttackBtnState(bPressed);
        }
    }

    public void ChangeAttackBtnPos(Vector3 pos) {
        btnAttack.transform.position = pos;
    }

    public void ChangeJumpBtnPos(Vector3 pos) {
        btnJump.transform.position = pos;
    }

    /// <summary>
    /// Swaps the two buttons' world positions, so calling this twice restores the original layout.
    /// </summary>
    public void SwapAttackAndJumpBtns() {
        Vector3 jumpBtnPos = btnJump.transform.position;
        btnJump.transform.position = btnAttack.transform.position;
        btnAttack.transform.position = jumpBtnPos;
    }

    public void OnSuperUnlockBtnsClick() {
        SoundManager.PlaySfxClickButton();
        // If the super gift is not yet owned, that gift is offered. Once it is owned, the pet gift
        // is shown instead. Each click instantiates a new panel.
        if (!LibaoConfig.GetLibao(LibaoAttribute.LIBAO_SUPER).owned) {
            //--- 超级解锁礼包
            GameObject go = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Libao Panel"));
            LibaoPanel libaoPanel = go.GetComponent<LibaoPanel>();
            libaoPanel.SetGameUIScene(this);
            libaoPanel.SetContent(new int[] { LibaoConfig.GetSuperLibaoID() });
        }
        else {
            //--- 宝物礼包
            GameObject go = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Libao Panel"));
            LibaoPanel libaoPanel = go.GetComponent<LibaoPanel>();
            libaoPanel.SetGameUIScene(this);
            libaoPanel.SetContent(new int[] { LibaoConfig.GetPetLibaoID() });
        }
        
    }

    public void OnLibaoResBtnClick() {
        SoundManager.PlaySfxClickButton();
        //--- 资源礼包
        GameObject go = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Libao Panel"));
        LibaoPanel libaoPanel = go.GetComponent<LibaoPanel>();
        libaoPanel.SetGameUIScene(this);
        libaoPanel.SetContent(new int[] { LibaoConfig.GetResLibaoID() });
    }

    /// <summary>
    /// DismissPausePanel chains into the countdown. The game state is set to resumed and the resume
    /// event fires right away, before the countdown has finished.
    /// </summary>
    public void OnContinueBtnClick() {
        DismissPausePanel();
        GameState.iCurrentState = GameState.GAMESTATE_RESUMED;
        GameEventManager.TriggerGameResume();
        SoundManager.PlaySfxClickButton();
    }

    /// <summary>
    /// Timeline after the call: at 0.6 s the three ring parts start rotating for 3 s. Num3 fades
    /// from 1.4 s and activates Num2 when done. Num2 fades from 2.4 s and activates Num1. Num1 and
    /// the whole content fade from 3.4 s.
    /// </summary>
    private void ShowCountDownPanel() {
        Debug.Log("ShowCountDownPanel");
        SoundManager.PlaySfxCountdown();
        InitCountdownPanel();

        TweenParms tp2 = new TweenParms();
        // false makes the rotations absolute targets rather than offsets from the current
        // rotation.
        tp2.Prop("localRotation", new Vector3(0f,0f,-135f), false)
            .Ease(EaseType.Linear)
            .UpdateType(UpdateType.TimeScaleIndependentUpdate)
            .Delay(0.6f);
        Holoville.HOTween.HOTween.To(countdownOutBorder, 3f, tp2);

        tp2.Prop("localRotation", new Vector3(0f, 0f, 180f), false)
            .Ease(EaseType.Linear)
            .UpdateType(UpdateType.TimeScaleIndependentUpdate)
            .Delay(0.6f);
        Holoville.HOTween.HOTween.To(countdownInnerBorder, 3f, tp2);

        tp2.Prop("localRotation", new Vector3(0f, 0f, -1440f), false)
            .Ease(EaseType.Linear)
            .UpdateType(UpdateType.TimeScaleIndependentUpdate)
            .Delay(0.6f);
        Holoville.HOTween.HOTween.To(countdownSaoguang, 3f, tp2);

        TweenAlpha alphaNum3 = countdownNumber3.GetComponent<TweenAlpha>();
        alphaNum3.delay = 1.4f;
        alphaNum3.ResetToBeginning();
        alphaNum3.PlayForward();
        // The onFinished hooks are added to the freshly instantiated panel, so repeated countdowns
        // do not pile up callbacks.
        EventDelegate.Add(alphaNum3.onFinished, ShowNumber2);

        TweenAlpha alphaNum2 = countdownNumber2.GetComponent<TweenAlpha>();
        alphaNum2.delay = 2.4f;
        alphaNum2.ResetToBeginning();
        alphaNum2.PlayForward();
        EventDelegate.Add(alphaNum2.onFinished, ShowNumber1);

        countdownNumber1.GetComponent<TweenAlpha>().delay = 3.4f;
        countdownNumber1.GetComponent<TweenAlpha>().ResetToBeginning();
        countdownNumber1.GetComponent<TweenAlpha>().PlayForward();

        GameObject go = GameObject.Find("GameLogic");
        GameLogic gameLogic = go.GetComponent<GameLogic>();

        TweenAlpha alphaContent = countdownContent.GetComponent<TweenAlpha>();
        alphaContent.delay = 3.4f;
        alphaContent.ResetToBeginning();
        alphaContent.PlayForward();

        // When the content fade ends, GameLogic is told first, then ResumeGame destroys the panel.
        // NGUI runs the delegates in the order they were added.
        EventDelegate.Add(alphaContent.onFinished, gameLogic.OnPauseDismissFinished);
        EventDelegate.Add(alphaContent.onFinished, ResumeGame);
    }

    public void ShowNumber2() {
        countdownNumber2.gameObject.SetActive(true);
    }

    public void ShowNumber1() {
        countdownNumber1.gameObject.SetActive(true);
    }

    public void ResumeGame() {
        Debug.Log("Resume game");
        Destroy(countdownPanel);
    }

    /// <summary>
    /// id is matched with Contains, testing the codes in order, and the first match wins. These
    /// codes are the suffixes BuyLibao and OnShapeShiftBtnClick append to their callback strings.
    /// An id that contains none of them does nothing.
    /// </summary>
    private void OnPaySuccess(string id) {
        // Reborn payment: GameLogic revives the runner, and the reborn-count achievement is
        // increased by one and saved.
        if (id.Contains("107")) {
            GameObject go = GameObject.Find("GameLogic");
            GameLogic gameLogic = go.GetComponent<GameLogic>();
            gameLogic.OnRebornPaySucess();
            //--- 成就统计
            AchievementsAttribute attr = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_REBORN_TIMES);
            attr.currentCount++;
            attr.SaveAttribute();
        }
        else if (id.Contains("120")) {
            LibaoAttribute attr = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_POWERUPS);
            attr.OnLibaoRecieved();
            OnContinueBtnClick();
            GameData.powerPackPurchasePerGame++;
        }
        else if (id.Contains("116")) {
            LibaoAttribute attr = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_RES);
            attr.OnLibaoRecieved();
            KaijuShopPanel panel = uiRoot.transform.FindChild("Kaiju Shop Panel").GetComponent<KaijuShopPanel>();
            panel.UpdateButton();
        }
        else if (id.Contains("115")) {
            LibaoAttribute attr = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_SUPER);
            attr.OnLibaoRecieved();
        }
        else if (id.Contains("119")) {
            LibaoAttribute attr = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_PETS);
            attr.OnLibaoRecieved();
        }
        else if (id.Contains("123")) {
            Time.timeScale = oldTimeScale;
            Time.fixedDeltaTime = oldFixedDeltaTime;
            CharacterAttribute c = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
            c.isWulingUnLock = true;
            PlayerConfig.SaveCharactersConfig();
            GameEventManager.TriggerForceShapeShift();
        }
    }

    private void OnPayFail(string id) {
        // A failed powerup-pack payment resumes the game like closing the gift. A failed unlock
        // only unfreezes time. Other codes do nothing here.
        if (id.Contains("120")) {
            OnPowerLibaoClose();
        }
        else if (id.Contains("123")) {
            Time.timeScale = oldTimeScale;
            Time.fixedDeltaTime = oldFixedDeltaTime;
        }
    }

    /*------ ver2.0 add for bianshen : clear active enemy & Xueping : add hp by kill ------ */

    public void OnBianshenBtnClick() {

        // Taps are ignored while ActionCtrl refuses taps or the countdown panel is up. This reads
        // runner, which only FixedUpdate assigns.
        if (!runner.GetComponent<ActionCtrl>().CanTap || (countdownPanel != null && countdownPanel.activeSelf == true)) {
            return;
        }

        Debug.Log("OnBianshenBtnClick...... ");
        // Taps during the cooldown do nothing, so one use starts at most one cooldown.
        if (bInBianshenCD) {
            return;
        }
        // Starts a 10-unit cooldown. The gray overlay is refilled to 1 here and drained by
        // UpdateJishiPanel.
        bInBianshenCD = true;
        bEnableBianshen = false;
        bianshenTime = 0f;
        coolTime = 10f;
        bianshenTimeOffset = Time.fixedDeltaTime / 10;
        bianshen_js_g.GetComponent<UISprite>().fillAmount = 1f;

        SoundManager.PlaySfxClearFullEnemy();
        // The enemies are cleared by whatever listens to this event, not by this class.
        GameEventManager.TriggerClearFullScreenEnemy();

        // This counter is reset in Awake, so it counts uses within one game.
        GameData.clearUsePerGame++;

        if (!GameState.isTutorialMode) {
        }

    }

    /// <summary>
    /// Does the same cooldown start and clear event as OnBianshenBtnClick, but after 0.1 s and
    /// without the tap, countdown or cooldown checks or the usage counter.
    /// </summary>
    IEnumerator ClearEnemy() {
        yield return new WaitForSeconds(0.1f);
        bInBianshenCD = true;
        bEnableBianshen = false;
        bianshenTime = 0f;
        coolTime = 10f;
        bianshenTimeOffset = Time.fixedDeltaTime / 10;
        bianshen_js_g.GetComponent<UISprite>().fillAmount = 1f;

        SoundManager.PlaySfxClearFullEnemy();
        GameEventManager.TriggerClearFullScreenEnemy();
    }

    /// <summary>
    /// Does the same cooldown start and HP effect as OnXuepingBtnClick, but after 0.1 s and without
    /// the guards or the usage counter.
    /// </summary>
    IEnumerator Xueping() {
        yield return new WaitForSeconds(0.1f);
        bInXuepingCD = true;
        bEnableXueping = false;
        xuepingTime = 0f;
        coolTime = 10f;
        xuepingTimeOffset = Time.fixedDeltaTime / 10;
        xueping_js_g.GetComponent<UISprite>().fillAmount = 1f;
        if (runner != null) {
            runner.transform.GetComponent<ActionCtrl>().AddXuePing();
        }
    }

    public void OnXuepingBtnClick() {

        // This mirrors OnBianshenBtnClick: the same guards and cooldown start. The effect is
        // ActionCtrl.AddXuePing instead of an event.
        if (!runner.GetComponent<ActionCtrl>().CanTap || (countdownPanel != null && countdownPanel.activeSelf == true)) {
            return;
        }

        Debug.Log("OnXuepingBtnClick...... ");
        if (bInXuepingCD) {
            return;
        }

        bInXuepingCD = true;
        bEnableXueping = false;
        xuepingTime = 0f;
        coolTime = 10f;
        xuepingTimeOffset = Time.fixedDeltaTime / 10;
        xueping_js_g.GetComponent<UISprite>().fillAmount = 1f;

        if (runner != null) {
            runner.transform.GetComponent<ActionCtrl>().AddXuePing();
            // Uses are counted only inside the runner check.
            GameData.xuepingUsePerGame++;
        }
    }

    public void BuyLibao(int index) {
        SoundManager.PlaySfxClickButton();
        Debug.Log("Buy libao " + index);
        // The callback strings have the form class|method|code. OnPaySuccess and OnPayFail then
        // match the code. An index that matches no gift type starts no payment.
        string surcPower = "GameGUI|OnPaySuccess|";
        string failPower = "GameGUI|OnPayFail|";
        if (index == LibaoAttribute.LIBAO_POWERUPS) {
            AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.PowerBags,
                surcPower + "120",
                failPower + "120");
        }
        else if (index == LibaoAttribute.LIBAO_RES) {
            AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.ResourceBags,
                surcPower + "116",
                failPower + "116");
        }
        else if(index == LibaoAttribute.LIBAO_SUPER) {
            AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.SuperUnlockBags,
                surcPower + "115",
                failPower + "115");
        }
        else if(index == LibaoAttribute.LIBAO_PETS) {
            AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.PetsBags,
                surcPower + "119",
                failPower + "119");
        }
    }

    /// <summary>
    /// Closing the powerup gift resumes play the same way as the Continue button.
    /// </summary>
    public void OnPowerLibaoClose() {
        OnContinueBtnClick();
    }

    /// <summary>
    /// Opens the V2 resource gift, records the kaiju shop as the panel to return to, and hides the
    /// shop. While the gift is up, IsLibaoShow keeps Update from handling input.
    /// </summary>
    public void OnKaijuShopClick() {
        //--- 资源礼包
        GameObject go = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/MainsceneV2/Libao Panel V2"));
        GiftPanelV2 libaoPanel = go.GetComponent<GiftPanelV2>();
        libaoPanel.SetLibao(LibaoAttribute.LIBAO_RES);
        KaijuShopPanel kaijuPanel = uiRoot.transform.FindChild("Kaiju Shop Panel").GetComponent<KaijuShopPanel>();
        libaoPanel.SetPrePanel(kaijuPanel.gameObject);
        kaijuPanel.gameObject.SetActive(false);
    }

    public void ResetJishi() {
        //---- within 10s
        bInXuepingCD = false;
        // Clears both cooldowns. Each skill is then lit only if the player has enough resources:
        // at least 5 gold eggs for xueping and at least 500 lollipops for bianshen. For example, 4
        // eggs leaves xueping grayed.
        bEnableXueping = true;
        bInBianshenCD = false;
        bEnableBianshen = true;
        if(GameData.GoldEggNum < 5) {
            bEnableXueping = false;
        }
        if (GameData.LolipopNum < 500) {
            bEnableBianshen = false;
        }

        xuepingTime = 0f;
        coolTime = 10f;
        xuepingTimeOffset = Time.fixedDeltaTime / 10;
        // The overlays are refilled to 1 with no cooldown running. UpdateJishiPanel does not drain
        // them, because the CD flags are false.
        xueping_js_g.GetComponent<UISprite>().fillAmount = 1f;

        bianshenTime = 0f;
        coolTime = 10f;
        bianshenTimeOffset = Time.fixedDeltaTime / 10;
        bianshen_js_g.GetComponent<UISprite>().fillAmount = 1f;

    }

    //---- Guidance ----
    public void SetShouzhi(int guideId) {
        // All four jump-type steps point the hand at the jump button and show the jump icon.
        if (guideId == GUIDE_ID_JUMP || guideId == GUIDE_ID_2JUMP_ONE || guideId == GUIDE_ID_2JUMP_TWO || guideId == GUIDE_ID_JUMPATTACK_JUMP) {
            // The previous yoyo is killed first so the relative tweens do not add up.
            if (shouzhiTween != null) {
                shouzhiTween.Kill();
            }
            shouzhiTip.GetComponent<UILabel>().text = TipConfig.guide_tip[guideId - 1]; 
            // The hand starts 60 units right of and 60 below the button's local position, taking z
            // from the button's world position. It then swings by (-20, 20) and back every 0.3 s
            // forever.
            shouzhi.localPosition = new Vector3(btnJump.transform.localPosition.x + 60, btnJump.transform.localPosition.y - 60, btnJump.transform.position.z);
            TweenParms tp = new TweenParms();
            tp.Prop("localPosition", new Vector3(-20f, 20f, 0f), true)
                .Loops(-1, LoopType.Yoyo);
            shouzhiTween = Holoville.HOTween.HOTween.To(shouzhi.transform, 0.3f, tp);
            shouzhiTip.GetComponent<UILabel>().text = TipConfig.guide_tip[guideId - 1]; 
            shouzhiNode.gameObject.SetActive(true);
            shouZhiAttackIcon.gameObject.SetActive(false);
            shouZhiJumpIcon.gameObject.SetActive(true);
            shouZhiClearIcon.gameObject.SetActive(false);
            shouzhiXuepingIcon.gameObject.SetActive(false);
        }
        else if (guideId == GUIDE_ID_ATTACK || guideId == GUIDE_ID_JUMPATTACK_ATTACK) {
            if (shouzhiTween != null) {
                shouzhiTween.Kill();
            }
            shouzhiTip.GetComponent<UILabel>().text = TipConfig.guide_tip[guideId - 1]; 
            shouzhi.localPosition = new Vector3(btnAttack.transform.localPosition.x + 60, btnAttack.transform.localPosition.y - 60, btnAttack.transform.position.z);
            TweenParms tp = new TweenParms();
            tp.Prop("localPosition", new Vector3(-20f, 20f, 0f), true)
                .Loops(-1, LoopType.Yoyo);
            shouzhiTween = Holoville.HOTween.HOTween.To(shouzhi.transform, 0.3f, tp);
            shouzhiTip.GetComponent<UILabel>().text = TipConfig.guide_tip[guideId - 1]; 
            shouzhiNode.gameObject.SetActive(true);
            shouZhiAttackIcon.gameObject.SetActive(true);
            shouZhiJumpIcon.gameObject.SetActive(false);
            shouZhiClearIcon.gameObject.SetActive(false);
            shouzhiXuepingIcon.gameObject.SetActive(false);
        }
        else if (guideId == GUIDE_ID_CLEARENEMY) {
            if (shouzhiTween != null) {
                shouzhiTween.Kill();
            }
            shouzhiTip.GetComponent<UILabel>().text = TipConfig.guide_tip[guideId - 1];
            // The clear-enemy step points at the bianshen button, but takes its z from the attack
            // button.
            shouzhi.localPosition = new Vector3(bianshenJishiBtn.transform.localPosition.x + 60, bianshenJishiBtn.transform.localPosition.y - 60, btnAttack.transform.position.z);
            TweenParms tp = new TweenParms();
            tp.Prop("localPosition", new Vector3(-20f, 20f, 0f), true)
                .Loops(-1, LoopType.Yoyo);
            shouzhiTween = Holoville.HOTween.HOTween.To(shouzhi.transform, 0.3f, tp);
            shouzhiTip.GetComponent<UILabel>().text = TipConfig.guide_tip[guideId - 1]; 
            shouzhiNode.gameObject.SetActive(true);
            shouZhiAttackIcon.gameObject.SetActive(false);
            shouZhiJumpIcon.gameObject.SetActive(false);
            shouZhiClearIcon.gameObject.SetActive(true);
            shouzhiXuepingIcon.gameObject.SetActive(false);

            // This shows the two skill buttons that Awake hid in tutorial mode.
            bianshenJishiBtn.SetActive(true);
            xuepingJishiBtn.SetActive(true);
        }
    }

    public void HideShouZhi() {
        shouzhiNode.gameObject.SetActive(false);
    }

    public void ShowGuideTip(string s) {
        guideTipContainer.gameObject.SetActive(true);
        guideTipLabel.GetComponent<UILabel>().text = s;
    }

    public void HideGuideTip() {
        guideTipContainer.gameObject.SetActive(false);
    }

    public void HideGuankaTip() {
        guankaTipContainer.gameObject.SetActive(false);
        // The tip's scale tween is stopped together with the container, as in Awake's
        // non-adventure case.
        guankaTipContentLabel.GetComponent<TweenScale>().enabled = false;
    }

    public void ShowTutorialTip(int id) {  
        // Each call instantiates a new tip widget that this class does not keep track of.
        GameObject go = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Tutorial Tip Widget"));
        TutorialTipWidget widget = go.GetComponent<TutorialTipWidget>();
        widget.SetContent(TutorialConfig.GetTips(id), id);
    }

    public void ShowQtePanel(int level) {
        UnityEngine.Object prefab = Resources.Load("UI/Qte/Qte Panel");
        // The reference is overwritten, so calling this again before HandleExitQteMode would leave
        // the earlier panel untracked.
        qtePanel = NGUITools.AddChild(uiRoot, (GameObject)prefab);
        QtePanel panel = qtePanel.GetComponent<QtePanel>();
        panel.setQteLevel(level);
        prefab = null;
        panel.ShowTitleAnimation();
        //---- 隐藏技能按钮
        jishiPowerPanel.SetActive(false);
        jumpBtn.gameObject.SetActive(false);
        attackBtn.gameObject.SetActive(false);
        shapeShiftButton.SetActive(false);
    }

    public void ShowBossPanel() {
        UnityEngine.Object prefab = Resources.Load("UI/Gamescene/Boss Panel");
        bossPanel = NGUITools.AddChild(uiRoot, (GameObject)prefab);
        BossPanel panel = bossPanel.GetComponent<BossPanel>();
        prefab = null;
        panel.ShowTitleAnimation();
        //---- 隐藏技能按钮
        jishiPowerPanel.SetActive(false);
        jumpBtn.gameObject.SetActive(false);
        attackBtn.gameObject.SetActive(false);
        shapeShiftButton.SetActive(false);
        // Unlike the QTE, the boss phase also hides pause. 3.5 s later (scaled time, by method
        // name) the attack state switches to boss range, and ExitBossPhase2 undoes all of this.
        pauseBtn.SetActive(false);
        base.Invoke("ChangeAttackState", 3.5f);
    }

    void ChangeAttackState() {
        if (actionCtrl != null) {
            actionCtrl.SetAttackState(AttackState.BossRange);
        }
    }

    public void OnShapeShiftBtnClick() {
        // A shape shift is refused unless the runner's z lies between 0.8 and 1.3, no QTE or
        // countdown panel is showing, the runner is in the Normal state, and ActionCtrl reports
        // Run.
        if (!(runner.transform.position.z <= 1.3f && runner.transform.position.z >= 0.8f) ||
            (qtePanel != null && qtePanel.activeSelf) ||
            !runner.IsStated(RunnerState.Normal) ||
            (actionCtrl != null && actionCtrl.GetActionState() != ActionState.Run) ||
            (countdownPanel != null && countdownPanel.activeSelf)) {
            return;
        }
        CharacterAttribute character = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
        // The SDK's test_pay flag lets the shift proceed without the unlock.
        if (character.isWulingUnLock || AnyPaySDK.PayToolkit.GetInstance().test_pay) {
            // Camera tweens are stopped and all HOTween tweens are jumped to their end, so the
            // camera sits at a fixed angle and a 30° field of view before the shift starts.
            iTween.Stop(Camera.main.gameObject);
            HOTween.Complete();
            Camera.main.transform.localEulerAngles = new Vector3(.1f, 0, 0);
            Camera.main.fieldOfView = 30;
            GameEventManager.TriggerForceShapeShift();
            bForceShapeShift = true;
            // The platform-replace event follows 2 s later, invoked by method name.
            base.Invoke("ShapeShiftReplacePlatform", 2.0f);
            shapeShiftButton.SetActive(false);
            bShapeShiftOnce = true;
        }
        else {
            //--- 支付
            string powerConfirmSuccess = "GameGUI|OnPaySuccess|";
            string powerConfirmFail = "GameGUI|OnPayFail|";
            AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.WulingSuo,
                powerConfirmSuccess + "123",
                powerConfirmFail + "123");

            // The game freezes while the payment dialog is open. timeScale becomes 0, and
            // multiplying by it also sets fixedDeltaTime to 0. Only the code 123 branches of
            // OnPaySuccess and OnPayFail put the saved values back.
            oldTimeScale = Time.timeScale;
            oldFixedDeltaTime = Time.fixedDeltaTime;
            Time.timeScale = 0f;
            Time.fixedDeltaTime *= Time.timeScale;
        }

    }

    public bool IsForceShapeShift() {
        return bForceShapeShift;
    }

    private void ShapeShiftReplacePlatform() {
        GameEventManager.TriggerForceShapeShiftReplacePlatform();
    }
}
