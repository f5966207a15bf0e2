/*
 * A gacha screen with a Back button and two paid draws, one for 2000 lolipops and one for 50 gold
 * eggs, usable by click or by keys. A draw checks the balance, starts the machine animation and
 * sounds, and computes the result with GachaConfig.Gacha straight away. A coroutine then waits 2.5
 * s, deducts the cost, logs it, and updates achievements and daily tasks. It then hides this panel
 * and opens a Reward Panel holding the result. bInGachaProcess blocks further draws during that
 * wait, and an open tipPopup blocks navigation until dismissed.
 */
using UnityEngine;
using System.Collections;

public class GachaPanelV2 : UIBasePanel {

    private Transform lolipopBtn;
    private Transform goldBtn;
    private GameObject gachaMachineBall;
    private Transform backBtn;
    
    bool bInGachaProcess = false;
    int iGachaClickCount = 0;
    int iPrePanelID;
    /// <summary>
    /// 2 means a lolipop draw and 1 a gold draw. It is set when the draw starts and read when the
    /// coroutine finishes, to pick which currency to charge.
    /// </summary>
    int iGachaRequestType = 2;

    private static int BTN_BACK = 1;
    private static int BTN_GOLD = 2;
    private static int BTN_LOLIPOP = 3;
    /// <summary>
    /// Static, so the focus is shared by all instances; Start resets it to the lolipop button.
    /// </summary>
    private static int iCurrentFocus = BTN_BACK;

    private static int LEFT_DIR = 1;
    private static int RIGHT_DIR = 2;
    private static int UP_DIR = 3;
    private static int DOWN_DIR = 4;

	private void Awake () {
        base.Awake();
	}
    
    private void Start() {
        lolipopBtn = this.transform.FindChild("Lolipop Button");
        goldBtn = this.transform.FindChild("Gold Button");
        gachaMachineBall = this.transform.FindChild("ChoujiangJI/choujiang").gameObject;
        backBtn = this.transform.FindChild("Back Button");


        UIEventListener.Get(lolipopBtn.gameObject).onClick = OnButtonClick;
        UIEventListener.Get(goldBtn.gameObject).onClick = OnButtonClick;
        UIEventListener.Get(backBtn.gameObject).onClick = OnButtonClick;

        iPrePanelID = MainSceneUIV2.UI_MAINPANEL;
        iCurrentFocus = BTN_LOLIPOP;
    }

    public void SetPrePanel(int id) {
        iPrePanelID = id;
    }

    private void Update() {
        // While a tip popup exists, a centre key or Escape closes it, and all other input that
        // frame is ignored.
        if (tipPopup != null) {
            if(Input.GetKeyDown(GameState.DPAD_CENTER) || 
                Input.GetKeyDown(GameState.DPAD_CENTER1) || 
                Input.GetKeyDown(GameState.DPAD_CENTER2) || 
                Input.GetKeyDown(KeyCode.Escape)) {
                Destroy(tipPopup);
            }
            return;
        }
        // Places the marker before any key is handled; the arrow branches call it again after
        // focus changes.
        UpdatePos();
        if (Input.GetKeyDown(KeyCode.LeftArrow)) {
            SetFocus(LEFT_DIR);
            UpdatePos();
        } else if (Input.GetKeyDown(KeyCode.RightArrow)) {
            SetFocus(RIGHT_DIR);
            UpdatePos();
        } else if (Input.GetKeyDown(KeyCode.UpArrow)) {
            SetFocus(UP_DIR);
            UpdatePos();
        } else if(Input.GetKeyDown(KeyCode.DownArrow)) {
            SetFocus(DOWN_DIR);
            UpdatePos();
        } else if (Input.GetKeyDown(GameState.DPAD_CENTER) || 
            Input.GetKeyDown(GameState.DPAD_CENTER1) ||
            Input.GetKeyDown(GameState.DPAD_CENTER2)) {
            OnConfirmClick();
        } else if(Input.GetKeyDown(KeyCode.Escape)) {
            OnButtonClick(backBtn.gameObject);
        }
    }

    /// <summary>
    /// Left and Right cycle through Back, Lolipop, Gold and wrap in both directions. Up and Down
    /// match no branch and leave focus unchanged.
    /// </summary>
    private void SetFocus(int type) {
        if (iCurrentFocus == BTN_BACK) {
            if (type == LEFT_DIR) {
                iCurrentFocus = BTN_GOLD;
            } else if (type == RIGHT_DIR) {
                iCurrentFocus = BTN_LOLIPOP;
            }
        } else if (iCurrentFocus == BTN_LOLIPOP) {
            if (type == LEFT_DIR) {
                iCurrentFocus = BTN_BACK;
            } else if (type == RIGHT_DIR) {
                iCurrentFocus = BTN_GOLD;
            }
        } else if (iCurrentFocus == BTN_GOLD) {
            if (type == LEFT_DIR) {
                iCurrentFocus = BTN_LOLIPOP;
            } else if (type == RIGHT_DIR) {
                iCurrentFocus = BTN_BACK;
            }
        }
    }

    private void UpdatePos() {
        if (iCurrentFocus == BTN_BACK) {
            handFocus.transform.position = backBtn.position;
        } else if (iCurrentFocus == BTN_LOLIPOP) {
            handFocus.transform.position = lolipopBtn.position;
        } else if(iCurrentFocus == BTN_GOLD) {
            handFocus.transform.position = goldBtn.position;
        }
    }

    private void OnConfirmClick() {
        if (iCurrentFocus == BTN_BACK) {
            OnButtonClick(backBtn.gameObject);
        } else if (iCurrentFocus == BTN_LOLIPOP) {
            OnButtonClick(lolipopBtn.gameObject);
        } else if (iCurrentFocus == BTN_GOLD) {
            OnButtonClick(goldBtn.gameObject);
        }
    }

    /// <summary>
    /// Buttons are told apart by GameObject name, so the three buttons need distinct names.
    /// </summary>
    private void OnButtonClick(GameObject button) {
        if (button.name.Equals(lolipopBtn.name)) {
            OnLolipopBtnClick(button);
        } else if(button.name.Equals(goldBtn.name)) {
            OnGoldBtnClick(button);
        } else if(button.name.Equals(backBtn.name)) {
            // Returns to iPrePanelID, which is the main panel unless SetPrePanel changed it.
            mainscene.ShowPanel(iPrePanelID, 1);
        }
    }

    private void OnLolipopBtnClick(GameObject button) {
        if (bInGachaProcess)
            return;
        //要在这里触发MC
        ChoujiangMachine cjc = gachaMachineBall.GetComponent<ChoujiangMachine>();

        // The balance is only checked here; the 2000 is deducted when the coroutine finishes, 2.5
        // s later.
        if(GameData.LolipopNum >= 2000) {
            StartCoroutine(PlayMachine());
            SoundManager.PlaySfxSlotInsert();
            bInGachaProcess = true;
            cjc.PlayCacha();
            iGachaRequestType = 2;
            // The result is drawn now, before the delay, with type 2 and the ids of owned pets.
            Gacha_Return gr = GachaConfig.Gacha(2, PlayerConfig.GetOwnedPetId());
            StartCoroutine(Corotine_UpdateGachaPanel(gr));
            iGachaClickCount++;
        } else {
            // A short balance shows a tip popup, and no draw starts.
            ShowTipPopup("您的棒棒糖不足，请到商店购买。", 0);
        }
    }

    private void OnGoldBtnClick(GameObject go) {
        if (bInGachaProcess)
            return;

        ChoujiangMachine cjc = gachaMachineBall.GetComponent<ChoujiangMachine>();

        if(GameData.GoldEggNum >= 50) {
            StartCoroutine(PlayMachine());
            SoundManager.PlaySfxSlotInsert();
            bInGachaProcess = true;
            cjc.PlayCacha();
            iGachaRequestType = 1;
            // 获得抽奖结果
            Gacha_Return gret = GachaConfig.Gacha(1, PlayerConfig.GetOwnedPetId());
            StartCoroutine(Corotine_UpdateGachaPanel(gret));
            iGachaClickCount++;
        } else {
            ShowTipPopup("您的金蛋不足，请到商店购买。", 0);
        }
    }

    IEnumerator PlayMachine() {
        yield return new WaitForSeconds(0.30f);
        SoundManager.PlaySfxSlotMachine();
    }

    IEnumerator Corotine_UpdateGachaPanel(Gacha_Return o) {
        yield return new WaitForSeconds(2.5f);// 控制当前Gacha流程的时间
        Debug.Log("Corotine_UpdateGachaPanel" + iGachaRequestType);
        // The deduction follows iGachaRequestType. A lolipop draw subtracts 2000 and adds 2000 to
        // the consume achievement, and to the daily task if it exists; a gold draw subtracts 50.
        if (iGachaRequestType == 2) {
            GameData.LolipopNum -= 2000;
            TDGAUtils.GetInstance().OnPurchase("gacha", 1, 40);
            LogClientConnect.GetInstance().LogBuy(6, 2000);
            AchievementsAttribute acha = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_CONSUME_LOLIPOP);
            acha.currentCount += 2000;
            acha.SaveAttribute();
            DailyTaskAttribute dta = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_CONSUME_1000_LOLIPOP);
            // 做判空检查，这样代码写起来比较繁琐，写起来类似java的builder模式好一些
            if (dta != null) {
                dta.currentCount += 2000;
                dta.SaveAttribute();
            }
        } else if (iGachaRequestType == 1) {
            GameData.GoldEggNum -= 50;
            TDGAUtils.GetInstance().OnPurchase("gacha", 1, 50);
            LogClientConnect.GetInstance().LogBuy(6, 50);
        }

        // The draw-pet daily task gains one for either currency, but only if the task exists.
        DailyTaskAttribute dta1 = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_CHOUJIANG_PET);
        if (dta1 != null) {
            dta1.currentCount++;
            dta1.SaveAttribute();
        }
        UpdateTopbar();
        // The panel is hidden before the Reward Panel is added under jf. UI_GACHAPANEL is passed
        // to it as the panel to return to.
        gameObject.SetActive(false);
        GameObject go = NGUITools.AddChild(jf, (GameObject)Resources.Load("UI/MainsceneV2/Reward Panel V2"));
        RewardPanelV2 panel = go.GetComponent<RewardPanelV2>();
        panel.AddData(o);
        panel.UpdatePanel(MainSceneUIV2.UI_GACHAPANEL);
        // Cleared last, so no second draw can start until the reward panel has been created.
        bInGachaProcess = false;
    }
}
