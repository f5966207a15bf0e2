/*
 * Runs the main menu screen. It looks up its child widgets, wires click handlers, and keeps a
 * character carousel in step with ownership and upgrade state. Mouse clicks go through
 * OnButtonClick. Arrow keys go through Update, which moves a focus id with SetFocus, places a hand
 * cursor with SetFocusPos and runs the focused action through OnConfirmKeyClick.
 * GameState.iCurrentCharacter is set when the grid centers a character, and the button refresh,
 * dialogue timer, unlock, upgrade and payment handlers all read it. Purchases either spend in-game
 * currency at once or start a store payment whose code comes back through OnPaySuccess.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainPanel : UIBasePanel
{
    /// <summary>
    /// Focus ids for arrow-key and D-pad navigation. iCurrentFocusId holds one of them, SetFocus
    /// moves between them, and SetFocusPos and OnConfirmKeyClick map each to a widget and an
    /// action. The values are only compared for equality, so their order means nothing: BTN_LIBAO
    /// is 10 while the arrows are 11 and 12.
    /// </summary>
    private static int BTN_STARTGAME = 1;
    private static int BTN_ACHIEVE = 2;
    private static int BTN_SHOP = 3;
    private static int BTN_PET = 4;
    private static int BTN_SECOND_MENU = 5;
    private static int BTN_ADVENTER = 6;
    private static int BTN_MAXUPGRDE = 7;
    private static int BTN_UPGRADE = 8;
    private static int BTN_UNLOCK = 9;
    private static int BTN_LEFTARROW = 11;
    private static int BTN_RIGHTARROW = 12;
    private static int BTN_HUODONG = 13;
    private static int BTN_LIBAO = 10;
    private static int BTN_LEVEL_TAB = 14;
    private static int BTN_CHOUJIANG = 15;
    private static int BTN_ENERGY_PLUS = 16;
    private static int BTN_GOLDEGG_PLUS = 17;
    private static int BTN_LOLIPOP_PLUS = 18;

    /// <summary>
    /// Direction codes passed from Update to SetFocus, one for each arrow key.
    /// </summary>
    private static int LEFT_DIR = 1;
    private static int RIGHT_DIR = 2;
    private static int UP_DIR = 3;
    private static int DOWN_DIR = 4;

    private Transform bottomMenuBar;

    private Transform secondMenuBtn;

    private Transform petBtn;

    private Transform shopBtn;

    private Transform taskBtn;

    private MainSecondMenu bottomSecondMenu;

    /// <summary>
    /// True while the bottom second menu is open. OnSecondMenuBtnClick flips it. The other
    /// navigation handlers call that toggle only when this is true, so the menu is closed before
    /// another panel opens.
    /// </summary>
    private bool bShowSecondMenu;

    private Transform adventureButton;

    private Transform endlessButton;

    /// <summary>
    /// Display names indexed by character id, not by carousel position. UpdateCharacterUIGroup
    /// reads jueseName[GameState.iCurrentCharacter], so this order must follow the
    /// CharacterAttribute id values.
    /// </summary>
    private string[] jueseName = new string[]{
         "猪猪侠",
         "菲菲",
         "波比",
         "小呆呆",
         "超人强"
    };

    /// <summary>
    /// Pool for the nickname label. Start picks one entry at random each time the panel starts.
    /// </summary>
    private string[] nickNameStr = new string[]{
        "小飞机",
        "小苹果",
        "龙龙",
        "贝贝",
        "黑米"
    };

    private Transform mCharacterScrollView;

    private Transform mCharacterGrid;

    private Transform zzxTrans;

    private Transform feifeiTrans;

    private Transform bobiTrans;

    private Transform xddTrans;

    private Transform crqTrans;

    /// <summary>
    /// Carousel order used by the left and right arrows, indexed by icurrentPosid. Position 2 holds
    /// ID_ZZX, which is why Start sets icurrentPosid to 2 while centering the grid on zzxTrans.
    /// </summary>
    private int[] characterids = new int[]{
        CharacterAttribute.ID_XDD,
        CharacterAttribute.ID_FEIFEI,
        CharacterAttribute.ID_ZZX,
        CharacterAttribute.ID_BOBI,
         CharacterAttribute.ID_CRQ
    };

    private Transform upgradeBtn;

    private Transform maxUpgradeBtn;

    private Transform unlockBtn;

    private Transform maxStamp;

    private Transform lockIcon;

    private Transform unlockFeifeiBtn;

    /// <summary>
    /// Id returned by the SoundManager dialogue call. PlayDialogue keeps it so it can stop the
    /// previous line before starting the next one.
    /// </summary>
    private string dialogueAudioId;

    /// <summary>
    /// Looping timer created once by InitDialogue. Later character changes restart it rather than
    /// create a new one.
    /// </summary>
    private Timer playDialogureTimer;

    private Transform mMidCharacterName;

    /// <summary>
    /// Info panel for the shown character. UpdateCharacterUIGroup refreshes it, and its "Bg/Tab"
    /// child is the level tab that keyboard focus can reach.
    /// </summary>
    private ChararcterInfoWidget charInfo;

    private Transform userInfoWidget;

    private Transform userName;

    private Transform userLevelLabel;

    private Transform userLevelProgress;

    private Transform choujiangBtn;

    private Transform wulingBtn;

    private Transform pkBtn;

    private Transform libaoBtn;

    private Transform huodongBtn;

    private Transform levelupParticle;

    /// <summary>
    /// Five highlight effects, filled in Start in a fixed order. OnCharacterCenter turns on the one
    /// whose index equals the current character id and turns off the rest.
    /// </summary>
    private Transform[] focusParticle;

    private Transform historyNode;

    /// <summary>
    /// Sprite on the task button that UpdateTaskBtnState switches between the complete and
    /// attention icons.
    /// </summary>
    private Transform achieveBtnStateIcon;

    private Transform leftArrow;

    private Transform rightArrow;

    /// <summary>
    /// Index into characterids of the character in the middle. OnCharacterCenter keeps it in step
    /// with GameState.iCurrentCharacter, and the arrow actions move it with wrap-around.
    /// </summary>
    private int icurrentPosid;

    /// <summary>
    /// Row and column into focusGrid. Start reads focusGrid[0][0], which is BTN_STARTGAME, as the
    /// first focus. Moving between buttons is done by the explicit cases in SetFocus, not by
    /// stepping through this grid.
    /// </summary>
    int iRow;
    int iCol;
    int[][] focusGrid = new int[][] {
        new int[]{BTN_STARTGAME, BTN_ACHIEVE, BTN_SHOP, BTN_PET, BTN_SECOND_MENU},
        new int[]{BTN_ADVENTER, BTN_MAXUPGRDE, BTN_UNLOCK, BTN_UPGRADE},
        new int[]{BTN_RIGHTARROW, BTN_LEFTARROW},
        new int[]{BTN_LIBAO, BTN_LEVEL_TAB },
        new int[]{ BTN_CHOUJIANG, BTN_ENERGY_PLUS, BTN_GOLDEGG_PLUS, BTN_LOLIPOP_PLUS }
    };
    /// <summary>
    /// Currently focused button id. It is 0, which matches no button, until Start assigns it.
    /// </summary>
    int iCurrentFocusId;

    private Transform levelTabBtn;

    private Transform scrollingTicker;

    private Transform scrollingTextPanel;

    private int direction;

    /// <summary>
    /// This class declares its own Awake, so Unity calls this one. The base call is what keeps the
    /// base panel's setup.
    /// </summary>
    private void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// Looks up every child widget by name or path, hooks click and game events, sets the first
    /// character and focus, and may schedule the starter gift offer. Transform.FindChild returns
    /// null for a missing path, so renaming a child in the prefab makes the lines that use it
    /// throw.
    /// </summary>
    private void Start()
    {

        bottomMenuBar = base.transform.FindChild("BottomBar");
        secondMenuBtn = bottomMenuBar.FindChild("Menu Button");
        petBtn = bottomMenuBar.FindChild("Pet Button");
        shopBtn = bottomMenuBar.FindChild("Shop Button");
        taskBtn = bottomMenuBar.FindChild("Task Button");
        adventureButton = base.transform.FindChild("Adventure Button");
        endlessButton = base.transform.FindChild("Startgame Button");
        // The bottom bar and the two play buttons share the single OnButtonClick dispatcher, which
        // tells them apart by object name.
        UIEventListener.Get(secondMenuBtn.gameObject).onClick = OnButtonClick;
        UIEventListener.Get(petBtn.gameObject).onClick = OnButtonClick;
        UIEventListener.Get(shopBtn.gameObject).onClick = OnButtonClick;
        UIEventListener.Get(taskBtn.gameObject).onClick = OnButtonClick;
        UIEventListener.Get(adventureButton.gameObject).onClick = OnButtonClick;
        UIEventListener.Get(endlessButton.gameObject).onClick = OnButtonClick;
        // The second menu starts hidden, and bShowSecondMenu must match that because
        // OnSecondMenuBtnClick only flips the flag.
        bottomSecondMenu = base.transform.FindChild("Bottom Second Menu Widget").GetComponent<MainSecondMenu>();
        bottomSecondMenu.gameObject.SetActive(false);
        bShowSecondMenu = false;

        // The level-up effect starts off. OnUpgradeButtonClick turns it on, and
        // IsLeveupParticlePlay turns it off once its particles have died out.
        levelupParticle = base.transform.FindChild("leave_up_fx");
        levelupParticle.gameObject.SetActive(false);
        // The order of these five lookups decides which effect belongs to which character id when
        // OnCharacterCenter compares index to id.
        focusParticle = new Transform[5];
        focusParticle[0] = base.transform.FindChild("zzx_fx");
        focusParticle[1] = base.transform.FindChild("ff_fx");
        focusParticle[2] = base.transform.FindChild("bobi_fx");
        focusParticle[3] = base.transform.FindChild("xdd_fx");
        focusParticle[4] = base.transform.FindChild("crq_fx");
       
        for (int i = 0; i < 5; ++i)
        {
            focusParticle[i].gameObject.SetActive(false);
        }

        mCharacterScrollView = base.transform.FindChild("Scroll View");
        mCharacterGrid = mCharacterScrollView.FindChild("Grid");
        zzxTrans = mCharacterGrid.FindChild("Zzx Container");
        feifeiTrans = mCharacterGrid.FindChild("Feifei Container");
        bobiTrans = mCharacterGrid.FindChild("Bobi Container");
        xddTrans = mCharacterGrid.FindChild("Xdd Container");
        crqTrans = mCharacterGrid.FindChild("Crq Container");

        upgradeBtn = base.transform.FindChild("Upgrade Button");
        maxUpgradeBtn = base.transform.FindChild("Upgrade Max Button");
        unlockBtn = base.transform.FindChild("Unlock Button");
        maxStamp = base.transform.FindChild("Max Stamp");
        lockIcon = base.transform.FindChild("Lock");
        // A separate unlock button with its own cost rule. UpdateCharacterUIGroup shows it instead
        // of unlockBtn for ID_FEIFEI.
        unlockFeifeiBtn = base.transform.FindChild("Unlock Fifei Button");

        historyNode = base.transform.FindChild("History Score");
        // The best score is written even when the node is hidden. The node shows only for a score
        // above zero, so a save with 0 keeps it off.
        historyNode.FindChild("Label").GetComponent<UILabel>().text = GameData.historyScore.ToString();
        if (GameData.historyScore > 0)
        {
            historyNode.gameObject.SetActive(true);
        }
        else
        {
            historyNode.gameObject.SetActive(false);
        }
       
        mMidCharacterName = base.transform.FindChild("Character Name");
        charInfo = base.transform.FindChild("CharacterInfo Widget").GetComponent<ChararcterInfoWidget>();
        // The handler is registered before the first CenterOn. Centering on zzxTrans therefore
        // goes through OnCharacterCenter, which sets the current character and the button group.
        mCharacterGrid.GetComponent<UICenterOnChild>().onCenter += OnCharacterCenter;
        mCharacterGrid.GetComponent<UICenterOnChild>().CenterOn(zzxTrans);

        userInfoWidget = base.transform.FindChild("UserInfo Widget");
        userName = userInfoWidget.FindChild("NickName");
        // Random.Range with int arguments leaves out the upper bound, so index runs from 0 to 4
        // for the five names.
        int index = UnityEngine.Random.Range(0, nickNameStr.Length);
        userName.GetComponent<UILabel>().text = "昵称: " + nickNameStr[index];
        userLevelProgress = userInfoWidget.FindChild("Progress Bar");
        userLevelLabel = userInfoWidget.FindChild("Level");

        // Progress is current experience divided by the requirement for the current level. The
        // table is zero-based, so level 1 reads index 0. Both sides are cast to float: for
        // example, 30 of 120 gives 0.25 rather than the integer result 0.
        userLevelProgress.GetComponent<UISlider>().value = (float)GameData.ExpNum / (float)GameData.userlevelExpNeed[PlayerConfig.iUserLevel-1];
        userLevelLabel.GetComponent<UILabel>().text = "[b]Lv " + PlayerConfig.iUserLevel + "/60[/b]";

        choujiangBtn = base.transform.FindChild("RightMenu Widget/Choujiang");
        wulingBtn = base.transform.FindChild("RightMenu Widget/Wuling");
        pkBtn = base.transform.FindChild("RightMenu Widget/PK");
        libaoBtn = base.transform.FindChild("RightMenu Widget/Libao");
        huodongBtn = base.transform.FindChild("RightMenu Widget/Huodong");

        // The task button's state icon, switched later by UpdateTaskBtnState.
        achieveBtnStateIcon = taskBtn.FindChild("state");

        leftArrow = base.transform.FindChild("LeftArrow");
        rightArrow = base.transform.FindChild("RightArrow");

        UIEventListener.Get(choujiangBtn.gameObject).onClick = OnButtonClick;
        UIEventListener.Get(wulingBtn.gameObject).onClick = OnButtonClick;
        UIEventListener.Get(pkBtn.gameObject).onClick = OnButtonClick;
        UIEventListener.Get(libaoBtn.gameObject).onClick = OnButtonClick;
        UIEventListener.Get(upgradeBtn.gameObject).onClick = OnButtonClick;
        UIEventListener.Get(maxUpgradeBtn.gameObject).onClick = OnButtonClick;
        UIEventListener.Get(unlockBtn.gameObject).onClick = OnButtonClick;
        UIEventListener.Get(unlockFeifeiBtn.gameObject).onClick = OnButtonClick;
        // The arrows get their own handlers, which reuse the keyboard confirm path, instead of the
        // name-based dispatcher.
        UIEventListener.Get(leftArrow.gameObject).onClick = OnLeftArrowClick;
        UIEventListener.Get(rightArrow.gameObject).onClick = OnRightArrowClick;

        // These are static events. The matching removals in OnDestroy stop them from calling a
        // destroyed panel.
        GameEventManager.ShowGameCodeGift += HandleShowGameCodeGift;
        GameEventManager.ShowGameCodeError += HandleShowGameCodeError;
        GameEventManager.BuyGiftPack += BuyLibao;

        maxUpgradeBtn.FindChild("Label").GetComponent<UILabel>().text = "[b]4元 满级[/b]";

        // 2 is the ID_ZZX slot in characterids, matching the CenterOn(zzxTrans) above, so the
        // first arrow press steps from the right place.
        icurrentPosid = 2;

        // keys
          iRow = 0;
          iCol = 0;
         // The first focus is the start-game button, and the hand cursor is moved there at once.
         iCurrentFocusId = focusGrid[iRow][iCol];
        SetFocusPos(iCurrentFocusId);

        // The level tab sits inside charInfo, so it can only be found after charInfo is assigned
        // above.
        levelTabBtn = charInfo.transform.FindChild("Bg/Tab");

        scrollingTextPanel = base.transform.FindChild("Scrolling Tick Panel");
        scrollingTicker = base.transform.FindChild("Scrolling Tick Panel/Label");

        // The starter gift offer opens on every third visit to the main screen, but not while the
        // daily panel is current. A count of 3 or 6 gives remainder 0 and passes. A count of 4
        // gives remainder 1 and does not. A count of 0 also has remainder 0 but fails the
        // greater-than-1 test.
        int currentMainCount = MainSceneUIV2.iEnterMainCount % 3;
        if (MainSceneUIV2.iEnterMainCount > 1 && currentMainCount ==0 && mainscene.GetCurrentPanelID() != MainSceneUIV2.UI_DAILYPANEL)
        {
            StartCoroutine(ShowLibao(0.8f));
        }
    }

    /// <summary>
    /// After the delay, opens the gift panel for the starter pack as a child of jf, gives it this
    /// panel's object, and hides this panel while the gift panel is up.
    /// </summary>
    IEnumerator ShowLibao(float delay )
    {
        yield return new WaitForSeconds(delay);
        GameObject libaoGO = NGUITools.AddChild(jf, Resources.Load("UI/MainsceneV2/Libao Panel V2") as GameObject);
        GiftPanelV2 panel = libaoGO.GetComponent<GiftPanelV2>();
        panel.SetLibao(LibaoAttribute.LIBAO_XINSHOU);
        panel.SetPrePanel(this.gameObject);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs on every activation, including when a panel that hid this one closes. On the first
    /// activation it runs before Start, while iCurrentFocusId is still 0. No case in SetFocusPos
    /// matches 0, so the hand is left in place.
    /// </summary>
    private void OnEnable()
    {
        UpdateTopbar();
        SetFocusPos(iCurrentFocusId);
    }

    /// <summary>
    /// Input is handled in order of priority. An open tip popup takes all input and is closed by
    /// confirm or Escape. An open quit panel blocks everything. Only after those are arrow keys,
    /// confirm and Escape handled. The else-if chain acts on at most one key per frame.
    /// </summary>
    void Update()
    {
        if (tipPopup != null)
        {
            if (Input.GetKeyDown(GameState.DPAD_CENTER) || Input.GetKeyDown(GameState.DPAD_CENTER1) || Input.GetKeyDown(GameState.DPAD_CENTER2)
                || Input.GetKeyDown(KeyCode.Escape))
            {
                Destroy(tipPopup);
            }
            return;
        }

        if (quitPanel != null)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            SetFocus(UP_DIR);
            SetFocusPos(iCurrentFocusId);
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            SetFocus(DOWN_DIR);
            SetFocusPos(iCurrentFocusId);
        }
        else if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            SetFocus(LEFT_DIR);
            SetFocusPos(iCurrentFocusId);
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            SetFocus(RIGHT_DIR);
            SetFocusPos(iCurrentFocusId);
        }
        else if (Input.GetKeyDown(GameState.DPAD_CENTER) || Input.GetKeyDown(GameState.DPAD_CENTER1) || Input.GetKeyDown(GameState.DPAD_CENTER2))
        {
            OnConfirmKeyClick();
        }
        else if (Input.GetKeyDown(KeyCode.Escape))
        {
            ShowQuitPanel();
        }
        // The cursor is placed again every frame, so it follows widgets that move, such as the
        // level tab inside the info widget.
        if (iCurrentFocusId == BTN_LEVEL_TAB)
        {
            handFocus.transform.position = levelTabBtn.position;
        }
        SetFocusPos(iCurrentFocusId);
    }

    /// <summary>
    /// Moves the focus id one step in the given direction, using a hand-written neighbour table for
    /// each button. A direction with no case leaves the focus unchanged, for example LEFT from
    /// BTN_PET or DOWN from BTN_STARTGAME. Which character buttons are shown depends on the
    /// character's state. Moves toward them therefore try the candidates in a fixed order and take
    /// the first whose object is active. If none is active, the focus stays.
    /// </summary>
    void SetFocus( int type )
    {
        if (iCurrentFocusId == BTN_STARTGAME)
        {
            if (type == LEFT_DIR)
            {
                iCurrentFocusId = BTN_ACHIEVE;
            }
           else if (type == UP_DIR)
            {
                iCurrentFocusId = BTN_ADVENTER;
            }
        }
        else if (iCurrentFocusId == BTN_ACHIEVE)
        {
            if (type == LEFT_DIR)
            {
                iCurrentFocusId = BTN_SHOP;
            }
            else if (type == RIGHT_DIR)
            {
                iCurrentFocusId = BTN_STARTGAME;
            }
            else if (type == UP_DIR)
            {
                    // Upgrade is tried first, then max-upgrade, then unlock. An owned character at
                    // max level hides all three, and UP from here then does nothing.
                    if (upgradeBtn.gameObject.activeSelf)
                    {
                        iCurrentFocusId = BTN_UPGRADE;
                        return;
                    }
                    if (maxUpgradeBtn.gameObject.activeSelf)
                    {
                        iCurrentFocusId = BTN_MAXUPGRDE;
                        return;
                    }
                    // Either unlock button maps to the single BTN_UNLOCK id. OnConfirmKeyClick
                    // decides which unlock handler to run.
                    if (unlockBtn.gameObject.activeSelf || unlockFeifeiBtn.gameObject.activeSelf)
                    {
                        iCurrentFocusId = BTN_UNLOCK;
                        return;
                    }
            }
        }
        else if (iCurrentFocusId == BTN_SHOP)
        {
            if (type == LEFT_DIR)
            {
                iCurrentFocusId = BTN_PET;
            }
            else if (type == RIGHT_DIR)
            {
                iCurrentFocusId = BTN_ACHIEVE;
            }
            else if (type == UP_DIR)
            {
                if (upgradeBtn.gameObject.activeSelf)
                {
                    iCurrentFocusId = BTN_UPGRADE;
                    return;
                }
                if (maxUpgradeBtn.gameObject.activeSelf)
                {
                    iCurrentFocusId = BTN_MAXUPGRDE;
                    return;
                }
                if (unlockBtn.gameObject.activeSelf || unlockFeifeiBtn.gameObject.activeSelf)
                {
                    iCurrentFocusId = BTN_UNLOCK;
                    return;
                }
            }
        }
        else if (iCurrentFocusId == BTN_PET)
        {
            // LEFT from the pet button has no target, so the focus stays on it.
            if (type == LEFT_DIR)
            {
            }
            else if (type == RIGHT_DIR)
            {
                iCurrentFocusId = BTN_SHOP;
            }
            else if(type == UP_DIR)
            {
                iCurrentFocusId = BTN_LEVEL_TAB;
            }

        }
        else if (iCurrentFocusId == BTN_SECOND_MENU)
        {
            if (type == RIGHT_DIR)
            {
                iCurrentFocusId = BTN_PET;
            }
            else if(type == UP_DIR)
            {
                iCurrentFocusId = BTN_LEVEL_TAB;
            }
        }
        else if (iCurrentFocusId == BTN_ADVENTER)
        {
            // Going left from the adventure button, the nearest candidate is tried first:
            // max-upgrade, then unlock, then upgrade.
            if (type == LEFT_DIR)
            {
                if (maxUpgradeBtn.gameObject.activeSelf)
                {
                    iCurrentFocusId = BTN_MAXUPGRDE;
                    return;
                }
                if (unlockBtn.gameObject.activeSelf || unlockFeifeiBtn.gameObject.activeSelf)
                {
                    iCurrentFocusId = BTN_UNLOCK;
                    return;
                }
                if (upgradeBtn.gameObject.activeSelf)
                {
                    iCurrentFocusId = BTN_UPGRADE;
                    return;
                }
            }
            else if(type == UP_DIR || type == RIGHT_DIR)
            {
                iCurrentFocusId = BTN_LIBAO;
            }
            else if(type == DOWN_DIR)
            {
                iCurrentFocusId = BTN_STARTGAME;
            }
        }
        else if (iCurrentFocusId == BTN_MAXUPGRDE)
        {
            // From max-upgrade, left reaches unlock or upgrade, whichever is active. If neither
            // is, the focus stays.
            if (type == LEFT_DIR)
            {
                if (unlockBtn.gameObject.activeSelf || unlockFeifeiBtn.gameObject.activeSelf)
                {
                    iCurrentFocusId = BTN_UNLOCK;
                    return;
                }
                if (upgradeBtn.gameObject.activeSelf)
                {
                    iCurrentFocusId = BTN_UPGRADE;
                    return;
                }
            }
            else if (type == RIGHT_DIR)
            {
                iCurrentFocusId = BTN_ADVENTER;
            }
            else if (type == UP_DIR)
            {
                iCurrentFocusId = BTN_RIGHTARROW;
            }
            else if (type == DOWN_DIR)
            {
                iCurrentFocusId = BTN_ACHIEVE;
            }
        }
        else if (iCurrentFocusId == BTN_UNLOCK)
        {
            if (type == LEFT_DIR)
            {
                iCurrentFocusId = BTN_LEVEL_TAB;
            }
            else if (type == RIGHT_DIR)
            {
                iCurrentFocusId = BTN_ADVENTER;
            }
            else if (type == UP_DIR)
            {
                iCurrentFocusId = BTN_LEFTARROW;
            }
            else if (type == DOWN_DIR)
            {
                iCurrentFocusId = BTN_SHOP;
            }
        }
        else if (iCurrentFocusId == BTN_UPGRADE)
        {
            if (type == LEFT_DIR)
            {
                iCurrentFocusId = BTN_LEVEL_TAB;
            }
            else if (type == RIGHT_DIR)
            {
                // From upgrade, right goes to an active unlock button first, and otherwise to
                // max-upgrade.
                if (unlockBtn.gameObject.activeSelf || unlockFeifeiBtn.gameObject.activeSelf)
                {
                    iCurrentFocusId = BTN_UNLOCK;
                    return;
                }
                if (maxUpgradeBtn.gameObject.activeSelf)
                {
                    iCurrentFocusId = BTN_MAXUPGRDE;
                    return;
                }
            }
            else if (type == UP_DIR)
            {
                iCurrentFocusId = BTN_LEFTARROW;
            }
            else if (type == DOWN_DIR)
            {
                iCurrentFocusId = BTN_ACHIEVE;
            }
        }
        else if (iCurrentFocusId == BTN_LIBAO)
        {
            // The gift button has no RIGHT neighbour. Up and down move through the right-hand
            // column, and left goes to the carousel's right arrow.
            if(type == UP_DIR)
            {
                iCurrentFocusId = BTN_HUODONG;
            }
            else if(type == DOWN_DIR)
            {
                iCurrentFocusId = BTN_ADVENTER;
            }
        else if (type == LEFT_DIR)
        {
            iCurrentFocusId = BTN_RIGHTARROW;
        }
        }
        else if (iCurrentFocusId == BTN_HUODONG)
        {
            if(type == UP_DIR)
            {
                iCurrentFocusId = BTN_CHOUJIANG;
            }
            else if(type == DOWN_DIR)
            {
                iCurrentFocusId = BTN_LIBAO;
            }
            else if (type == LEFT_DIR)
            {
                iCurrentFocusId = BTN_RIGHTARROW;
            }
        }
        else if (iCurrentFocusId == BTN_LEFTARROW)
        {
            if (type == LEFT_DIR)
            {
                iCurrentFocusId = BTN_LEVEL_TAB;
            }
            else if (type == RIGHT_DIR)
            {
                iCurrentFocusId = BTN_RIGHTARROW;
            }
            else if (type == UP_DIR)
            {
                iCurrentFocusId = BTN_LOLIPOP_PLUS;
            }
            else if (type == DOWN_DIR)
            {
                // Moving down from the left arrow prefers upgrade, then unlock, then max-upgrade.
                // The right arrow tries them in the reverse order, matching which side each button
                // is nearer to.
                if (upgradeBtn.gameObject.activeSelf)
                {
                    iCurrentFocusId = BTN_UPGRADE;
                    return;
                }
                if (unlockBtn.gameObject.activeSelf || unlockFeifeiBtn.gameObject.activeSelf)
                {
                    iCurrentFocusId = BTN_UNLOCK;
                    return;
                }
                if (maxUpgradeBtn.gameObject.activeSelf)
                {
                    iCurrentFocusId = BTN_MAXUPGRDE;
                    return;
                }
            }
        }
        else if (iCurrentFocusId == BTN_RIGHTARROW)
        {
            if (type == LEFT_DIR)
            {
                iCurrentFocusId = BTN_LEFTARROW;
            }
            else if (type == RIGHT_DIR)
            {
                iCurrentFocusId = BTN_LIBAO;
            }
            else if (type == UP_DIR)
            {
                iCurrentFocusId = BTN_ENERGY_PLUS;
            }
            else if (type == DOWN_DIR)
            {
                if (maxUpgradeBtn.gameObject.activeSelf)
                {
                    iCurrentFocusId = BTN_MAXUPGRDE;
                    return;
                }
                if (unlockBtn.gameObject.activeSelf || unlockFeifeiBtn.gameObject.activeSelf)
                {
                    iCurrentFocusId = BTN_UNLOCK;
                    return;
                }
                if (upgradeBtn.gameObject.activeSelf)
                {
                    iCurrentFocusId = BTN_UPGRADE;
                    return;
                }
            }
        }
        else if (iCurrentFocusId == BTN_LEVEL_TAB)
        {
            // The level tab's left neighbour is the gift button, so left from here wraps to the
            // far side of the screen.
            if (type == RIGHT_DIR)
            {
                iCurrentFocusId = BTN_LEFTARROW;
            }
            else if (type == UP_DIR)
            {
                iCurrentFocusId = BTN_LOLIPOP_PLUS;
            }
            else if (type == DOWN_DIR)
            {
                iCurrentFocusId = BTN_PET;
            }
            else if(type == LEFT_DIR)
            {
                iCurrentFocusId = BTN_LIBAO;
            }
        }
        else if (iCurrentFocusId == BTN_CHOUJIANG)
        {
            if (type == LEFT_DIR)
            {
                iCurrentFocusId = BTN_ENERGY_PLUS;
            }
            else if (type == DOWN_DIR)
            {
                iCurrentFocusId = BTN_HUODONG;
            }
        }
        else if (iCurrentFocusId == BTN_ENERGY_PLUS)
        {
            if (type == LEFT_DIR)
            {
                iCurrentFocusId = BTN_GOLDEGG_PLUS;
            }
            else if (type == RIGHT_DIR)
            {
                iCurrentFocusId = BTN_CHOUJIANG;
            }
            else if (type == DOWN_DIR)
            {
                iCurrentFocusId = BTN_RIGHTARROW;
            }
        }
        else if (iCurrentFocusId == BTN_GOLDEGG_PLUS)
        {
            if (type == LEFT_DIR)
            {
                iCurrentFocusId = BTN_LOLIPOP_PLUS;
            }
            else if (type == RIGHT_DIR)
            {
                iCurrentFocusId = BTN_ENERGY_PLUS;
            }
            else if (type == DOWN_DIR)
            {
                iCurrentFocusId = BTN_RIGHTARROW;
            }
        }
        else if (iCurrentFocusId == BTN_LOLIPOP_PLUS)
        {
            if (type == LEFT_DIR)
            {
                iCurrentFocusId = BTN_LEVEL_TAB;
            }
            else if (type == RIGHT_DIR)
            {
                iCurrentFocusId = BTN_GOLDEGG_PLUS;
            }
            else if (type == DOWN_DIR)
            {
                iCurrentFocusId = BTN_LEFTARROW;
            }
        }
    }

    /// <summary>
    /// Moves the shared hand cursor onto the widget for a focus id. An unknown id, including 0,
    /// leaves it where it is.
    /// </summary>
    void SetFocusPos(int iFocus)
    {
        if( iFocus == BTN_STARTGAME)
        {
            handFocus.transform.position = endlessButton.position;
        }
        else if(iFocus == BTN_ACHIEVE)
        {
            handFocus.transform.position = taskBtn.position;
        }
        else if(iFocus == BTN_SHOP)
        {
            handFocus.transform.position = shopBtn.position;
        }
        else if (iFocus == BTN_PET)
        {
            handFocus.transform.position = petBtn.position;
        }
        else if (iFocus == BTN_SECOND_MENU)
        {
            handFocus.transform.position = secondMenuBtn.position;
        }
        else if (iFocus == BTN_ADVENTER)
        {
            handFocus.transform.position = adventureButton.position;
        }
        else if (iFocus == BTN_MAXUPGRDE)
        {
            handFocus.transform.position = maxUpgradeBtn.position;
        }
        else if (iFocus == BTN_UNLOCK)
        {
            // Both unlock buttons share one focus id, but the cursor always goes to unlockBtn's
            // position.
            handFocus.transform.position = unlockBtn.position;
        }
        else if (iFocus == BTN_UPGRADE)
        {
            handFocus.transform.position = upgradeBtn.position;
        }
        else if (iFocus == BTN_RIGHTARROW)
        {
            handFocus.transform.position = rightArrow.position;
        }
        else if (iFocus == BTN_LEFTARROW)
        {
            handFocus.transform.position = leftArrow.position;
        }
        else if (iFocus == BTN_HUODONG)
        {
            handFocus.transform.position = huodongBtn.position;
        }
        else if (iFocus == BTN_LIBAO)
        {
            handFocus.transform.position = libaoBtn.position;
        }
        else if (iFocus == BTN_LEVEL_TAB)
        {
            handFocus.transform.position = levelTabBtn.position;
        }
        else if (iFocus == BTN_CHOUJIANG)
        {
            handFocus.transform.position = choujiangBtn.position;
        }
        else if (iFocus == BTN_ENERGY_PLUS)
        {
            handFocus.transform.position = topEnergyPlus.position;
        }
        else if (iFocus == BTN_LOLIPOP_PLUS)
        {
            handFocus.transform.position = topLolipopPlus.position;
        }
        else if (iFocus == BTN_GOLDEGG_PLUS)
        {
            handFocus.transform.position = topGoldeggPlus.position;
        }
    }

    /// <summary>
    /// Called when the ticker has finished scrolling. Hides the panel and schedules
    /// ShowScorllingTicker after 15 seconds. Invoke finds the method by name, so the string must
    /// keep the method's exact spelling.
    /// </summary>
    public void OnScrollingTextFinished()
    {
        scrollingTextPanel.gameObject.SetActive(false);
        Invoke("ShowScorllingTicker", 15.0f);
    }

    /// <summary>
    /// Shows the panel again and restarts the ticker tween from its start position, so each pass
    /// scrolls the full length.
    /// </summary>
    private void ShowScorllingTicker()
    {
        scrollingTextPanel.gameObject.SetActive(true);
        TweenPosition tw = scrollingTicker.GetComponent<TweenPosition>();
        tw.ResetToBeginning();
        tw.Play();
    }

    /// <summary>
    /// Runs the action of the focused button, so keyboard confirm and mouse clicks reach the same
    /// handlers. The arrow click handlers also come here, after setting the focus id.
    /// </summary>
    private void OnConfirmKeyClick()
    {
        if (iCurrentFocusId == BTN_STARTGAME)
        {
            OnEndlessBtnClick();
        }
        else if (iCurrentFocusId == BTN_ACHIEVE)
        {
            OnTaskBtnClick();
        }
        else if (iCurrentFocusId == BTN_SHOP)
        {
            OnShopBtnClick();
        }
       else  if (iCurrentFocusId == BTN_PET)
        {
            OnPetBtnClick();
        }
       else  if (iCurrentFocusId == BTN_SECOND_MENU)
        {
            OnSecondMenuBtnClick();
        }
       else  if (iCurrentFocusId == BTN_ADVENTER)
        {
            OnAdventureBtnClick();
        }
       else  if (iCurrentFocusId == BTN_MAXUPGRDE)
        {
            // The success callback string holds this panel's scene path, the OnPaySuccess method
            // name and the code 111. OnPaySuccess branches on that code. An empty string is given
            // for failure.
            string successCall = "UI Root/Main Panel|OnPaySuccess|";
			AnyPaySDK.PayToolkit.GetInstance ().Pay (AnyPaySDK.ProductName.MaxUpgrade, successCall + "111", "");
        }
        else if (iCurrentFocusId == BTN_UNLOCK)
        {
            // Both checks run, but UpdateCharacterUIGroup turns one of the two buttons off
            // whenever it turns the other on.
            if (unlockBtn.gameObject.activeSelf)
            {
                OnUnlockBtnClick();
            }
            if(unlockFeifeiBtn.gameObject.activeSelf)
            {
                OnFeifeiUnlockBtnClick();
            }
        }
        else if (iCurrentFocusId == BTN_UPGRADE)
        {
            OnUpgradeButtonClick();
        }
        else if (iCurrentFocusId == BTN_RIGHTARROW)
        {
            // Wrap-around step: from position 4 the next is 0. The new id is written to GameState
            // before centering because GetCurrentCharacter reads it to find the Transform.
            icurrentPosid++;
            if (icurrentPosid > 4)
            {
                icurrentPosid = 0;
            }
            GameState.iCurrentCharacter = characterids[icurrentPosid];
            mCharacterGrid.GetComponent<UICenterOnChild>().CenterOn(GetCurrentCharacter());
        }
        else if (iCurrentFocusId == BTN_LEFTARROW)
        {
            // Stepping left from position 0 wraps to 4, the last entry in characterids.
            icurrentPosid--;
            if (icurrentPosid < 0)
            {
                icurrentPosid = 4;
            }
            GameState.iCurrentCharacter = characterids[icurrentPosid];
            mCharacterGrid.GetComponent<UICenterOnChild>().CenterOn(GetCurrentCharacter());
        }
        else if (iCurrentFocusId == BTN_CHOUJIANG)
        {
            OnChoujiangBtnClick();
        }
        else if (iCurrentFocusId == BTN_ENERGY_PLUS)
        {
            // The top-bar plus buttons are handled by the base panel's click handler, given the
            // matching object.
            base.OnButtonClick(topEnergyPlus.gameObject);
        }
        else if (iCurrentFocusId == BTN_LOLIPOP_PLUS)
        {
            base.OnButtonClick(topLolipopPlus.gameObject);
        }
        else if (iCurrentFocusId == BTN_GOLDEGG_PLUS)
        {
            base.OnButtonClick(topGoldeggPlus.gameObject);
        }
        else if (iCurrentFocusId == BTN_LEVEL_TAB)
        {
            // A key press has no clicked object, so null is passed to the tab handler.
            charInfo.OnTabClick(null);
        }
        else if (iCurrentFocusId == BTN_LIBAO )
        {
            // Same gift panel flow as the mouse click path. The pack shown is chosen by
            // LibaoConfig.
            GameObject go = NGUITools.AddChild(jf, Resources.Load("UI/MainsceneV2/Libao Panel V2") as GameObject);
            GiftPanelV2 panel = go.GetComponent<GiftPanelV2>();
            panel.SetLibao(LibaoConfig.GetLibaoIDForMainPanel());
            panel.SetPrePanel(this.gameObject);
            gameObject.SetActive(false);
        }
        else if (iCurrentFocusId == BTN_HUODONG )
        {
            GameObject go = NGUITools.AddChild(jf, Resources.Load("UI/MainsceneV2/Huodong Panel V2") as GameObject);
            go.GetComponent<HuodongPanelV2>().SetDotNumber(2);
            gameObject.SetActive(false);
        }
    }
   
    /// <summary>
    /// Plays the current character's line at once, then repeats it on a looping 8-second timer. The
    /// timer is built only on the first call. Later calls restart it, so the 8-second wait counts
    /// from the latest character change.
    /// </summary>
    private void InitDialogue()
    {
        PlayDialogue();
        if (playDialogureTimer != null)
        {
            playDialogureTimer.Restart();
            return;
        }
        
        playDialogureTimer = TimerManager.GetInstance().CreateTimer(8f, TimerType.Loop, -1);
        playDialogureTimer.Tick += PlayDialogue;
        playDialogureTimer.Start();
    }

    /// <summary>
    /// Stops the previous line first so lines never overlap. An id that matches none of the five
    /// plays nothing, and the old stored id is kept.
    /// </summary>
    private void PlayDialogue()
    {
        if (dialogueAudioId != null && dialogueAudioId != string.Empty)
        {
            AudioController.Stop(dialogueAudioId);
        }
        if (GameState.iCurrentCharacter == CharacterAttribute.ID_ZZX)
        {
            dialogueAudioId = SoundManager.PlaySfxDialogueZZX();
        }
        else if (GameState.iCurrentCharacter == CharacterAttribute.ID_FEIFEI)
        {
            dialogueAudioId = SoundManager.PlaySfxDialogueFeifei();
        }
        else if (GameState.iCurrentCharacter == CharacterAttribute.ID_BOBI)
        {
            dialogueAudioId = SoundManager.PlaySfxDialogueBobe();
        }
        else if (GameState.iCurrentCharacter == CharacterAttribute.ID_XDD)
        {
            dialogueAudioId = SoundManager.PlaySfxDialogueXDD();
        }
        else if (GameState.iCurrentCharacter == CharacterAttribute.ID_CRQ)
        {
            dialogueAudioId = SoundManager.PlaySfxDialogueCRQ();
        }
    }

    /// <summary>
    /// Maps the current id to its carousel Transform. Returns null for an id that matches none of
    /// the five.
    /// </summary>
    private Transform GetCurrentCharacter()
    {
        if (GameState.iCurrentCharacter == CharacterAttribute.ID_ZZX)
        {
            return zzxTrans;
        }
        else if (GameState.iCurrentCharacter == CharacterAttribute.ID_FEIFEI)
        {
            return feifeiTrans;
        }
        else if (GameState.iCurrentCharacter == CharacterAttribute.ID_BOBI)
        {
            return bobiTrans;
        }
        else if (GameState.iCurrentCharacter == CharacterAttribute.ID_XDD)
        {
            return xddTrans;
        }
        else if (GameState.iCurrentCharacter == CharacterAttribute.ID_CRQ)
        {
            return crqTrans;
        }
        return null;
    }

    /// <summary>
    /// Finds the centered object by comparing its name with the five containers, so the container
    /// names must stay distinct. An object that matches none leaves the current id unchanged.
    /// </summary>
    private void UpdateCharacterID( GameObject go)
    {
        if (go.name.Equals(zzxTrans.name))
        {
            GameState.iCurrentCharacter = CharacterAttribute.ID_ZZX;
        }
        else if (go.name.Equals(feifeiTrans.name))
        {
            GameState.iCurrentCharacter = CharacterAttribute.ID_FEIFEI;
        }
        else if (go.name.Equals(bobiTrans.name))
        {
            GameState.iCurrentCharacter = CharacterAttribute.ID_BOBI;
        }
        else if (go.name.Equals(xddTrans.name))
        {
            GameState.iCurrentCharacter = CharacterAttribute.ID_XDD;
        }
        else if (go.name.Equals(crqTrans.name))
        {
            GameState.iCurrentCharacter = CharacterAttribute.ID_CRQ;
        }
    }

    /// <summary>
    /// Reports whether any particle system under the level-up effect is still alive. If none is, it
    /// also turns the effect off. The upgrade click checks this, so a new upgrade cannot start
    /// while the last effect still plays.
    /// </summary>
    private bool IsLeveupParticlePlay()
    {
        bool isPlaying = false;
        ParticleSystem[] playSystems = levelupParticle.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem p in playSystems)
        {
            if (p.IsAlive())
            {
                isPlaying = true;
            }
        }
        if (!isPlaying)
        {
            levelupParticle.gameObject.SetActive(false);
        }
        return isPlaying;
    }

    /// <summary>
    /// Handles the grid's centering event. Syncs GameState and icurrentPosid to the centered
    /// character, refreshes the buttons, switches the highlight and restarts the dialogue.
    /// Array.IndexOf returns -1 if the id is not in characterids.
    /// </summary>
    private void OnCharacterCenter(GameObject go)
    {
        Debug.Log("OnCharacterCenter " + go.name);
        UpdateCharacterID(go);
        icurrentPosid = Array.IndexOf(characterids, GameState.iCurrentCharacter);
        UpdateCharacterUIGroup();

        // The effect index is compared directly with the character id, so focusParticle's order
        // must match the id values.
        for (int i = 0; i < 5; ++i)
        {
            if (i == GameState.iCurrentCharacter)
            {
                focusParticle[i].gameObject.SetActive(true);
            }
            else
            {
                focusParticle[i].gameObject.SetActive(false);
            }
        }
        InitDialogue();
    }

    /// <summary>
    /// Rebuilds the unlock and upgrade controls and the name label from ownership and level. An
    /// unowned character gets the lock icon and an unlock button whose face depends on its price
    /// type, with a separate button for ID_FEIFEI. An owned character gets upgrade and max-upgrade
    /// buttons, or only the max stamp once curLevel equals maxLevel. The info widget is refreshed
    /// last.
    /// </summary>
    private void UpdateCharacterUIGroup()
    {
        CharacterAttribute character = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
        // bPlayerOwned is indexed by character id, as jueseName is below.
        if (!PlayerConfig.bPlayerOwned[GameState.iCurrentCharacter])
        {
            // the guy doesn't owned
            unlockBtn.gameObject.SetActive(true);
            upgradeBtn.gameObject.SetActive(false);
            maxUpgradeBtn.gameObject.SetActive(false);
            lockIcon.gameObject.SetActive(true);
            maxStamp.gameObject.SetActive(false);

            // An unowned character always shows level 1 in the name label.
            mMidCharacterName.GetComponent<UILabel>().text = "[b]Lv 1 " + jueseName[GameState.iCurrentCharacter] + "[/b]";
            if (GameState.iCurrentCharacter == CharacterAttribute.ID_FEIFEI)
            {
                unlockBtn.gameObject.SetActive(false);
                unlockFeifeiBtn.gameObject.SetActive(true);
            }
            else
            {
                unlockFeifeiBtn.gameObject.SetActive(false);
                unlockBtn.gameObject.SetActive(true);
                // Lolipop and gold-egg prices share one layout, a unit icon and a number. Only the
                // icon sprite differs.
                if (character.ownPriceType == ConsumeType.LOLIPOP)
                {
                    unlockBtn.GetComponent<UISprite>().spriteName = "main_btn_unlock";
                    unlockBtn.FindChild("Unit").gameObject.SetActive(true);
                    unlockBtn.FindChild("Price").gameObject.SetActive(true);
                    unlockBtn.FindChild("RMBPrice").gameObject.SetActive(false);
                    unlockBtn.FindChild("Unit").GetComponent<UISprite>().spriteName = "main_common_lolipop";
                    unlockBtn.FindChild("Price").GetComponent<UILabel>().text = "[b]" + character.ownPrice.ToString() + "[/b]";
                }
                else if (character.ownPriceType == ConsumeType.GOLDEGG)
                {
                    unlockBtn.GetComponent<UISprite>().spriteName = "main_btn_unlock";
                    unlockBtn.FindChild("Unit").gameObject.SetActive(true);
                    unlockBtn.FindChild("Price").gameObject.SetActive(true);
                    unlockBtn.FindChild("RMBPrice").gameObject.SetActive(false);
                    unlockBtn.FindChild("Unit").GetComponent<UISprite>().spriteName = "main_common_goldegg";
                    unlockBtn.FindChild("Price").GetComponent<UILabel>().text = "[b]" + character.ownPrice.ToString() + "[/b]";
                }
                else if (character.ownPriceType == ConsumeType.RMB)
                {
                    // A paid unlock hides the currency icon and shows a text price instead. ID_CRQ
                    // gets a fixed label rather than one built from its ownPrice.
                    unlockBtn.GetComponent<UISprite>().spriteName = "main_btn_unlock";
                    unlockBtn.FindChild("Unit").gameObject.SetActive(false);
                    unlockBtn.FindChild("Price").gameObject.SetActive(false);
                    unlockBtn.FindChild("RMBPrice").gameObject.SetActive(true);
                    if (GameState.iCurrentCharacter == CharacterAttribute.ID_CRQ)
                    {
                        unlockBtn.FindChild("RMBPrice").GetComponent<UILabel>().text = "[b]4元[/b]";
                    }
                    else
                    {
                        unlockBtn.FindChild("RMBPrice").GetComponent<UILabel>().text = "[b]" + character.ownPrice.ToString() + "元[/b]";
                    }
                }
            }
        }
        else
        {
            //the guy is ours
            lockIcon.gameObject.SetActive(false);
            unlockBtn.gameObject.SetActive(false);
            unlockFeifeiBtn.gameObject.SetActive(false);
            upgradeBtn.gameObject.SetActive(true);
            // At max level all three action buttons are hidden. This is the state in which
            // SetFocus finds no active target among them.
            if (character.curLevel == character.maxLevel)
            {
                maxStamp.gameObject.SetActive(true);
                upgradeBtn.gameObject.SetActive(false);
                maxUpgradeBtn.gameObject.SetActive(false);
            }
            else
            {
                // Below max level, the upgrade button (turned on above) and the paid max-upgrade
                // button are both shown.
                maxUpgradeBtn.gameObject.SetActive(true);
                maxStamp.gameObject.SetActive(false);
                int type = character.upgradePriceType;
                int price = character.upgradPrice;
                // Only lolipop and gold egg have sprites here. Any other type keeps whatever
                // sprite was last set on the button.
                if (type == ConsumeType.LOLIPOP)
                {
                    upgradeBtn.GetComponent<UISprite>().spriteName = "main_btn_upgrade_cha_lolipop";
                }
                else if (type == ConsumeType.GOLDEGG)
                {
                    upgradeBtn.GetComponent<UISprite>().spriteName = "main_btn_upgrade_cha_egg";
                }
                upgradeBtn.FindChild("Price").GetComponent<UILabel>().text = "[b]" + price.ToString() + "[/b]";
            }
            mMidCharacterName.GetComponent<UILabel>().text = "[b]Lv " + character.curLevel.ToString() + " " + jueseName[GameState.iCurrentCharacter] + "[/b]";
        }
        // Guarded so a missing info widget does not stop the rest of the refresh.
        if (charInfo != null)
        {
            charInfo.UpdateCharacterInfo();
        }

    }

    /// <summary>
    /// Switches the task button icon between the complete and attention sprites. It is public so
    /// other classes can report task state.
    /// </summary>
    public void UpdateTaskBtnState(bool bComplete)
    {
        if (bComplete)
        {
            achieveBtnStateIcon.GetComponent<UISprite>().spriteName = "main_achieve_icon_complete";
        }
        else
        {
            achieveBtnStateIcon.GetComponent<UISprite>().spriteName = "main_achieve_icon_gantanhao";
        }
    }

    public void UpdateUserInfo()
    {
    }

    /// <summary>
    /// Removes the three static event handlers added in Start.
    /// </summary>
    void OnDestroy()
    {
        GameEventManager.ShowGameCodeGift -= HandleShowGameCodeGift;
        GameEventManager.ShowGameCodeError -= HandleShowGameCodeError;
        GameEventManager.BuyGiftPack -= BuyLibao;
    }

    /// <summary>
    /// Shows an error tip when a gift code is reported as invalid.
    /// </summary>
    void HandleShowGameCodeError()
    {
        ShowTipPopup( "请输入正确的兑换码！");
    }

    /// <summary>
    /// Builds two reward entries, 3888 lolipops and 68 gold, and shows them in a new reward panel
    /// that receives the main panel id.
    /// </summary>
    void HandleShowGameCodeGift()
    {
        Gacha_Return item1 = new Gacha_Return();
        item1.gacha_type = RewardItemAttribute.DT_REWARD_LOLIPOP;
        item1.gacha_value = 3888;

        Gacha_Return item2 = new Gacha_Return();
        item2.gacha_type = RewardItemAttribute.DT_REWARD_GOLD;
        item2.gacha_value = 68;

        GameObject go = NGUITools.AddChild(jf, Resources.Load("UI/MainsceneV2/Reward Panel V2") as GameObject);
        RewardPanelV2 panel = go.GetComponent<RewardPanelV2>();
        panel.AddData(item1);
        panel.AddData(item2);
        panel.UpdatePanel(MainSceneUIV2.UI_MAINPANEL);
    }

    /// <summary>
    /// Mouse click dispatcher for every button wired in Start. It plays the click sound and runs
    /// the base handler first. It then picks the action by comparing the clicked object's name with
    /// each field's name, so two buttons with the same object name both resolve to the first match.
    /// </summary>
    private void OnButtonClick(GameObject button)
    {
        SoundManager.PlaySfxClickButton();
        base.OnButtonClick(button);
        if (button.name.Equals(secondMenuBtn.name))
        {
            OnSecondMenuBtnClick();
        }
        else if (button.name.Equals(petBtn.name))
        {
            OnPetBtnClick();
        }
        else if (button.name.Equals(shopBtn.name))
        {
            OnShopBtnClick();
        }
        else if (button.name.Equals(taskBtn.name))
        {
            OnTaskBtnClick();
        }
        else if (button.name.Equals(adventureButton.name))
        {
            OnAdventureBtnClick();
        }
        else if (button.name.Equals(endlessButton.name))
        {
            OnEndlessBtnClick();
        }
        else if (button.name.Equals(choujiangBtn.name))
        {
            OnChoujiangBtnClick();
        }
        else if (button.name.Equals(wulingBtn.name))
        {
            OnWulingBtnClick();
        }
        else if (button.name.Equals(libaoBtn.name))
        {
            GameObject go = NGUITools.AddChild(jf, Resources.Load("UI/MainsceneV2/Libao Panel V2") as GameObject);
            GiftPanelV2 panel = go.GetComponent<GiftPanelV2>();
            panel.SetLibao(LibaoConfig.GetLibaoIDForMainPanel());
            panel.SetPrePanel(this.gameObject);
            gameObject.SetActive(false);
        }
        else if (button.name.Equals(upgradeBtn.name))
        {
            // An upgrade click is ignored while the previous level-up effect is still alive.
            if (!IsLeveupParticlePlay())
            {
                OnUpgradeButtonClick();
            }
        }
        else if (button.name.Equals(maxUpgradeBtn.name))
        {
             string successCall = "UI Root/Main Panel|OnPaySuccess|";
			 AnyPaySDK.PayToolkit.GetInstance ().Pay (AnyPaySDK.ProductName.MaxUpgrade, successCall + "111", "");
        }
        else if (button.name.Equals(unlockBtn.name))
        {
            OnUnlockBtnClick();
        }
        else if (button.name.Equals(unlockFeifeiBtn.name))
        {
            OnFeifeiUnlockBtnClick();
        }
        else if( button.name.Equals(pkBtn.name) )
        {
            OnPkRTBtnClick();
        }

    }

    /// <summary>
    /// Starts the store payment for a gift pack index. Each pack gets its own code from 115 to 122,
    /// put in both the success and failure callback strings so the callbacks can tell the packs
    /// apart. An index not listed does nothing beyond the click sound and the log line.
    /// </summary>
    public void BuyLibao( int index)
    {
        SoundManager.PlaySfxClickButton();
        Debug.Log("Buy libao " + index);
        string successCall = "UI Root/Main Panel|OnPaySuccess|";
		string failCall = "UI Root/Main Panel|OnPayFail|";

        if (index == LibaoAttribute.LIBAO_SUPER)
        {
            AnyPaySDK.PayToolkit.GetInstance ().Pay (AnyPaySDK.ProductName.SuperUnlockBags, successCall + "115", failCall + "115");
        }
        else if (index == LibaoAttribute.LIBAO_RES)
        {
            AnyPaySDK.PayToolkit.GetInstance ().Pay (AnyPaySDK.ProductName.ResourceBags, successCall + "116", failCall + "116");
        }
        else if (index == LibaoAttribute.LIBAO_XINSHOU )
        {
            AnyPaySDK.PayToolkit.GetInstance ().Pay (AnyPaySDK.ProductName.XinShouBags, successCall + "117", failCall + "117");
        }
        else if (index == LibaoAttribute.LIBAO_PETS)
        {
            AnyPaySDK.PayToolkit.GetInstance ().Pay (AnyPaySDK.ProductName.PetsBags, successCall + "119", failCall + "119");
        }
        else if (index == LibaoAttribute.LIBAO_POWERUPS)
        {
            AnyPaySDK.PayToolkit.GetInstance ().Pay (AnyPaySDK.ProductName.PowerBags, successCall + "120", failCall + "120");
        }
        else if (index == LibaoAttribute.LIBAO_DAIMENG)
        {
            AnyPaySDK.PayToolkit.GetInstance ().Pay (AnyPaySDK.ProductName.DaimengBags, successCall + "121", failCall + "121");
        }
        else if (index == LibaoAttribute.LIBAO_ZHUANGB)
        {
            AnyPaySDK.PayToolkit.GetInstance ().Pay (AnyPaySDK.ProductName.ZhuangbBags, successCall + "122", failCall + "122");
        }
    }


    /// <summary>
    /// Receives the argument set up by the Pay calls and branches on the code it contains. Code 111
    /// maxes the current character, 107 unlocks ID_CRQ, and the others mark a gift pack as
    /// received, some also granting characters. Matching uses Contains, so the first listed code
    /// found in the string decides the branch.
    /// </summary>
    private void OnPaySuccess( string id)
    {
        Debug.Log( " pay success id " + id );
        if(id.Contains("111"))
        {
            // Sets the current character to its maximum level, refreshes and saves it, and counts
            // one toward the collect-character achievement.
            CharacterAttribute attr = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
            attr.isLocked = false;
            attr.curLevel = attr.maxLevel;
            PlayerConfig.GetCharacterAttribute(GameState.iCurrentCharacter, attr.maxLevel);
            UpdateCharacterUIGroup();
            PlayerConfig.SaveCharactersConfig();
            AchievementsAttribute ach2 = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_COLLECT_CHARACTER);
            ach2.currentCount++;
            ach2.SaveAttribute();
            SoundManager.PlaySfxCharacterUpgrade();
        }
        else if(id.Contains("107"))
        {
            // Marks ID_CRQ as owned at level 1. If it is on screen its unlock button and lock are
            // hidden at once, then the whole group is redrawn for the current character.
            PlayerConfig.bPlayerOwned[CharacterAttribute.ID_CRQ] = true;
            CharacterAttribute attri = PlayerConfig.GetCharacter(CharacterAttribute.ID_CRQ);
            attri.isLocked = false;
            attri.curLevel = 1;
            if (GameState.iCurrentCharacter == CharacterAttribute.ID_CRQ)
            {
                unlockBtn.gameObject.SetActive(false);
                lockIcon.gameObject.SetActive(false);
            }
            PlayerConfig.SaveCharactersConfig();
            UpdateCharacterUIGroup();
            SoundManager.PlaySfxCharacterUnlock();
        }
        else if (id.Contains("116"))
        {
            LibaoAttribute libaoAttri = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_RES);
            libaoAttri.OnLibaoRecieved();
            UpdateTopbar();
        }
        else if(id.Contains("117"))
        {
            LibaoAttribute libaoAttri = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_XINSHOU);
            libaoAttri.OnLibaoRecieved();
        }
        else if (id.Contains("118"))
        {
            LibaoAttribute libaoAttri = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_SHOUCHONG);
            libaoAttri.OnLibaoRecieved();
        }
        else if (id.Contains("119"))
        {
            LibaoAttribute libaoAttri = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_PETS);
            libaoAttri.OnLibaoRecieved();
        }
        else if (id.Contains("121"))
        {
            LibaoAttribute libaoAttri = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_DAIMENG);
            libaoAttri.OnLibaoRecieved();
            // This pack also grants ownership of two characters, so the button group is redrawn,
            // the character config saved and the top bar refreshed.
            PlayerConfig.bPlayerOwned[CharacterAttribute.ID_XDD] = true;
            PlayerConfig.bPlayerOwned[CharacterAttribute.ID_FEIFEI] = true;
            UpdateCharacterUIGroup();
            PlayerConfig.SaveCharactersConfig();
            UpdateTopbar();
        }
        else if (id.Contains("122"))
        {
            LibaoAttribute libaoAttri = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_ZHUANGB);
            libaoAttri.OnLibaoRecieved();
            PlayerConfig.bPlayerOwned[CharacterAttribute.ID_BOBI] = true;
            PlayerConfig.bPlayerOwned[CharacterAttribute.ID_CRQ] = true;
            UpdateCharacterUIGroup();
            PlayerConfig.SaveCharactersConfig();
            UpdateTopbar();
        }
    }

    /// <summary>
    /// Upgrades the current character by one level if the player can pay. The price comes from the
    /// level table entry for the current level, read through GetCharacterAttribute. On success the
    /// currency is taken and analytics and task counters are updated. The level is then raised and
    /// saved, the level-up effect starts, and the top bar and buttons are refreshed.
    /// </summary>
    private void OnUpgradeButtonClick()
    {
        CharacterAttribute curCharacter = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
        CharacterAttribute nextLevelAttri = PlayerConfig.GetCharacterAttribute(curCharacter.id, curCharacter.curLevel);
        bool bPriceEnough = true;
        // Only lolipop and gold-egg prices are checked. Any other price type leaves bPriceEnough
        // true.
        if (nextLevelAttri.upgradePriceType == ConsumeType.LOLIPOP)
        {
            if (nextLevelAttri.upgradPrice > GameData.LolipopNum)
            {
                bPriceEnough = false;
            }
        }
        else if (nextLevelAttri.upgradePriceType == ConsumeType.GOLDEGG)
        {
            if (nextLevelAttri.upgradPrice > GameData.GoldEggNum)
            {
                bPriceEnough = false;
            }
        }
        if (bPriceEnough)
        {
            if (nextLevelAttri.upgradePriceType == ConsumeType.LOLIPOP)
            {
                GameData.LolipopNum -= nextLevelAttri.upgradPrice;
                // Lolipop spending is reported divided by 50 as a double, so 500 lolipops reports
                // 10.0. Gold eggs are reported at face value below.
                TDGAUtils.GetInstance().OnPurchase("character upgrade", 1 , nextLevelAttri.upgradPrice/50d);
                LogClientConnect.GetInstance().LogBuy(2, nextLevelAttri.id);
                // Lolipop upgrades count toward both the consume achievement and the daily tasks.
                // Gold-egg upgrades update neither.
                AchievementsAttribute ach = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_CONSUME_LOLIPOP);
                ach.currentCount += nextLevelAttri.upgradPrice;
                ach.SaveAttribute();
                DailyTaskAttribute dtask = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_CONSUME_1000_LOLIPOP);
                // GetDailyTask can return null, so each task is checked before it is counted.
                if (dtask != null)
                {
                    dtask.currentCount += nextLevelAttri.upgradPrice;
                    dtask.SaveAttribute();
                }
                DailyTaskAttribute dt2 = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_UPGRADE_CHA );
                if (dt2 != null)
                {
                    dt2.currentCount++;
                    dt2.SaveAttribute();
                }
            }
            else if (nextLevelAttri.upgradePriceType == ConsumeType.GOLDEGG)
            {
                GameData.GoldEggNum -= nextLevelAttri.upgradPrice;
                TDGAUtils.GetInstance().OnPurchase("character upgrade", 1, nextLevelAttri.upgradPrice);
                LogClientConnect.GetInstance().LogBuy(2, nextLevelAttri.id);
            }
            // The new level is the table entry's curLevel plus 1, so a level-3 character becomes
            // level 4.
            PlayerConfig.UpgradeCharacter(nextLevelAttri.id, nextLevelAttri.curLevel + 1);
            PlayerConfig.SavePlayerConfig();
            levelupParticle.gameObject.SetActive(true);
            UpdateTopbar();
            UpdateCharacterUIGroup();
        }
        else
        {
            ShowTipPopup("您的棒棒糖/金蛋不足，请到商店购买。");
        }
    }

    /// <summary>
    /// Unlocks the current character at its own price. Currency is taken as soon as it is found to
    /// be enough, inside the check. An RMB price instead starts a store payment and returns at
    /// once. For ID_CRQ ownership then comes from OnPaySuccess with code 107. Too little currency
    /// shows a tip and changes nothing.
    /// </summary>
    private void OnUnlockBtnClick()
    {
        CharacterAttribute character = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
        bool bCharacterEnough = true;
        if (character.ownPriceType == ConsumeType.GOLDEGG)
        {
            if (character.ownPrice > GameData.GoldEggNum)
            {
                bCharacterEnough = false;
            }
            else
            {
                GameData.GoldEggNum -= character.ownPrice;
            }
        }
        else if (character.ownPriceType == ConsumeType.LOLIPOP)
        {
            if (character.ownPrice > GameData.LolipopNum)
            {
                bCharacterEnough = false;
            }
            else
            {
                GameData.LolipopNum -= character.ownPrice;
                // Lolipops spent on an unlock count toward the lolipop daily task but, unlike
                // upgrades, not toward the achievement.
                DailyTaskAttribute  unlocktask = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_CONSUME_1000_LOLIPOP);
                if (unlocktask != null)
                {
                    unlocktask.currentCount += character.ownPrice;
                    unlocktask.SaveAttribute();
                }
            }
        }
        else if (character.ownPriceType == ConsumeType.RMB)
        {

            string successCall = "UI Root/Main Panel|OnPaySuccess|";
            
            if (GameState.iCurrentCharacter == CharacterAttribute.ID_FEIFEI)
            {
               AnyPaySDK.PayToolkit.GetInstance ().Pay (AnyPaySDK.ProductName.FeiFei, successCall + "106", "");
            }
            else if (GameState.iCurrentCharacter == CharacterAttribute.ID_CRQ)
            {
                AnyPaySDK.PayToolkit.GetInstance ().Pay (AnyPaySDK.ProductName.CRQ, successCall + "107", "");
            }
            return;
        }

        if (bCharacterEnough)
        {
            // The ownership flag and the character's own unlock are both set before
            // UpdateCharacterUIGroup reads them, so the refresh shows the owned layout.
            PlayerConfig.bPlayerOwned[GameState.iCurrentCharacter] = true;
            PlayerConfig.UnlockCharacter(GameState.iCurrentCharacter);
            UpdateCharacterUIGroup();
            PlayerConfig.SavePlayerConfig();
        }
        else
        {
            ShowTipPopup("您的棒棒糖/金蛋不足，请到商店购买。");
        }
    }

    /// <summary>
    /// Unlocks the current character for 100 HudiejieNum, whatever its ownPrice is. For example,
    /// 130 leaves 30, and 99 is refused with a tip.
    /// </summary>
    private void OnFeifeiUnlockBtnClick()
    {
        if (GameData.HudiejieNum >= 100)
        {
            GameData.HudiejieNum -= 100;
            PlayerConfig.bPlayerOwned[GameState.iCurrentCharacter] = true;
            PlayerConfig.UnlockCharacter(GameState.iCurrentCharacter);
            UpdateCharacterUIGroup();
            PlayerConfig.SavePlayerConfig();
        }
        else
        {
            ShowTipPopup("您的蝴蝶结不足，快去抽奖获取");
        }
    }

    /// <summary>
    /// Opens the gacha panel, closing the second menu first if it is open.
    /// </summary>
    private void OnChoujiangBtnClick()
    {
        if (bShowSecondMenu)
        {
            OnSecondMenuBtnClick();
        }
        mainscene.ShowPanel(MainSceneUIV2.UI_GACHAPANEL, 1);
    }

    /// <summary>
    /// Shows a coming-soon tip, closing the second menu first if it is open.
    /// </summary>
    private void OnWulingBtnClick()
    {
        if (bShowSecondMenu)
        {
            OnSecondMenuBtnClick();
        }
        ShowTipPopup("敬请期待炫酷五灵锁");
    }

    /// <summary>
    /// The only place the second menu's visibility changes. The flag and the widget are switched
    /// together.
    /// </summary>
    private void OnSecondMenuBtnClick()
    {
        bShowSecondMenu = !bShowSecondMenu;
        bottomSecondMenu.ShowHideMenu(bShowSecondMenu);
    }

    private void OnPetBtnClick()
    {
        if (bShowSecondMenu)
        {
            OnSecondMenuBtnClick();
        }
        mainscene.ShowPanel(MainSceneUIV2.UI_PETPANEL, 1);
    }

    private void OnShopBtnClick()
    {
        if (bShowSecondMenu)
        {
            OnSecondMenuBtnClick();
        }
        mainscene.ShowPanel(MainSceneUIV2.UI_SHOPPANEL, 2);
    }

    private void OnTaskBtnClick()
    {
        if (bShowSecondMenu)
        {
            OnSecondMenuBtnClick();
        }
        mainscene.ShowPanel(MainSceneUIV2.UI_AHIEVEPANEL, 1);
    }

    /// <summary>
    /// Entry to adventure mode. The character must be owned and at least one energy point
    /// available. One point is spent at once, and the scene switch follows after 0.1 s. The click
    /// sound plays only after the ownership check passes.
    /// </summary>
    private void OnAdventureBtnClick()
    {
        if (!PlayerConfig.bPlayerOwned[GameState.iCurrentCharacter])
        {
            ShowTipPopup("当前角色未解锁，请先购买！");
            return;
        }
       SoundManager.PlaySfxClickButton();
        if (GameData.EnergyNum < 1)
        {
            ShowTipPopup("体力不足，请到商店购买体力，或者休息一下等体力恢复！！");
            return;
        }
        GameData.EnergyNum--;
        StartCoroutine(AdventureBtnClickEx(0.1f));
    }
    /// <summary>
    /// After the delay, records the energy use and the adventure daily task, sets the GameState
    /// mode flags and requests the Loading scene. preloadLevelName is set right after that request.
    /// </summary>
    private IEnumerator AdventureBtnClickEx(float delay = 0.1f)
    {
        yield return new WaitForSeconds(delay);

        AchievementsAttribute acha = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_CONSUM_ENERGY);
        acha.currentCount++;
        acha.SaveAttribute();
        DailyTaskAttribute dta = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_PLAY_ADVENTURE);
        if (dta != null )
        {
            dta.currentCount++;
            dta.SaveAttribute();
        }
        GameState.iCurrentScreenId = GameState.GAMESCREEN_LEVEL;
        GameState.isAdventureMode = true;
        GameState.isPKMode = false;
        Application.LoadLevel("Loading");
        GameState.preloadLevelName = "NewGuanka";
    }
      

    /// <summary>
    /// Starts endless mode. The analytics event is sent before the ownership and energy checks, and
    /// only when the last mode was not adventure. If the checks pass, one energy point is spent and
    /// the per-game RMB counter is reset.
    /// </summary>
    private void OnEndlessBtnClick()
    {
        if (!GameState.isAdventureMode)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("character", (GameState.iCurrentCharacter) + "");
            dic.Add("pet", (PlayerConfig.iCurUsedPet) + "");
            TalkingDataGA.OnEvent("endless_mode_start", dic);
        }

        if (!PlayerConfig.bPlayerOwned[GameState.iCurrentCharacter])
        {
            ShowTipPopup("当前角色未解锁，请先购买！");
            return;
        }
        if (GameData.EnergyNum < 1)
        {
            ShowTipPopup("体力不足，请到商店购买体力，或者休息一下等体力恢复！！");
            return;
        }
        GameData.EnergyNum--;
       SoundManager.PlaySfxClickButton();
        GameData.iRMBPayedPerGame = 0;
        StartCoroutine(EndlessBtnClickEx());
    }

    /// <summary>
    /// Shows the start effect and waits 1.4 s before switching scenes. The mode flags select
    /// endless with PK off.
    /// </summary>
    private IEnumerator EndlessBtnClickEx()
    {
        ShowStartgameParticle();
        yield return new WaitForSeconds(1.4f);
        AchievementsAttribute acha = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_CONSUM_ENERGY);
        acha.currentCount++;
        acha.SaveAttribute();
        GameState.iCurrentScreenId = GameState.GAMESCREEN_GAME;
        GameState.isAdventureMode = false;
        GameState.isPKMode = false;
        Application.LoadLevel("Loading");
        GameState.preloadLevelName = "EndlessScene";
    }

    /// <summary>
    /// Public entry for the PK button. It opens the platform PK screen.
    /// </summary>
    public void OnPkRTBtnClick()
    {
        ShowPKUI();
    }

    /// <summary>
    /// On Android, asks the current activity through the Unity player class to run its ShowPKUI
    /// method. On other platforms nothing happens. The using blocks release the Java references.
    /// </summary>
    private void ShowPKUI()
    {
       if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("ShowPKUI");
                }
            }
        }
       
       
    }

    /// <summary>
    /// Runs the same ownership and energy checks and the same energy cost as endless mode, then
    /// starts PKBtnClickEx. It is public so it can be reached from outside this class.
    /// </summary>
    public void OnPkModeBtnclick( string s )
    {
        if (!PlayerConfig.bPlayerOwned[GameState.iCurrentCharacter])
        {
            ShowTipPopup("当前角色未解锁，请先购买！");
            return;
        }
        if (GameData.EnergyNum < 1)
        {
            ShowTipPopup("体力不足，请到商店购买体力，或者休息一下等体力恢复！");
            return;
        }
        GameData.EnergyNum--;
       SoundManager.PlaySfxClickButton();
        GameData.iRMBPayedPerGame = 0;
        StartCoroutine(PKBtnClickEx());
    }

    /// <summary>
    /// Shorthand for the two-argument ShowTipPopup with 0 as the second argument.
    /// </summary>
    public void ShowTipPopup(string s)
    {
        ShowTipPopup(s, 0);
    }

    /// <summary>
    /// After a short delay, logs the PK start event, then requests the same scene as endless mode
    /// with isPKMode set and adventure mode off.
    /// </summary>
    private IEnumerator PKBtnClickEx()
    {
        yield return new WaitForSeconds(0.2f);

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("character", (GameState.iCurrentCharacter) + "");
        dic.Add("pet", (PlayerConfig.iCurUsedPet) + "");
        TalkingDataGA.OnEvent("pk_mode_start", dic);

        GameState.iCurrentScreenId = GameState.GAMESCREEN_GAME;
        GameState.isAdventureMode = false;
        GameState.isPKMode = true;
        Application.LoadLevel("Loading");
        GameState.preloadLevelName = "EndlessScene";
    }

    /// <summary>
    /// A mouse click on an arrow reuses the keyboard path: it makes the arrow the focus and
    /// confirms. This also leaves the hand cursor on that arrow.
    /// </summary>
    private void OnLeftArrowClick(GameObject button)
    {
        iCurrentFocusId = BTN_LEFTARROW;
        OnConfirmKeyClick();
    }
    
    private void OnRightArrowClick(GameObject button)
    {
        iCurrentFocusId = BTN_RIGHTARROW;
        OnConfirmKeyClick();
    }
}
