/*
 * A seven-day login award board. UpdateDailyPanel(day) must run first. It looks up the Item1 to
 * Item7 children and the button, wires the click, and styles each item: today highlighted, earlier
 * collected days stamped, the rest plain. A claim, by click or centre key, marks the day collected
 * in GameData and grants the reward whose type is in dailyAwardBonus[day, 1]. It then animates the
 * stamp and bumps the login-days achievement. After 0.25 s the main panel is shown and this one
 * destroyed.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class DailyawardPanel : UIBasePanel {

    private Transform dailyAwardBtn;

    /// <summary>
    /// A zero-based index into both dailyAwardItems and dailyAwardBonus, so 0 means the Item1
    /// child.
    /// </summary>
    private int currentday;

    /// <summary>
    /// The length of 7 fixes how many ItemN children InitDailyItems looks up.
    /// </summary>
    private GameObject[] dailyAwardItems = new GameObject[7];

	private void Awake () {
        base.Awake();
	}

    private void Start() {
    }

    private void Update() {
        // Any of the three centre-key codes claims the award for currentday; a second press during
        // the 0.25 s before the panel is destroyed finds it collected and grants nothing.
        if(Input.GetKeyDown(GameState.DPAD_CENTER) 
            || Input.GetKeyDown(GameState.DPAD_CENTER1) ||
            Input.GetKeyDown(GameState.DPAD_CENTER2)) {
            OnDailyAwardButtonClick(dailyAwardBtn.gameObject);
			handFocus.transform.position = dailyAwardBtn.position;
        }
		// dailyAwardBtn is assigned only in InitDailyItems, so UpdateDailyPanel has to run before
		// the first Update.
		handFocus.transform.position = dailyAwardBtn.position;
    }

    private void InitDailyItems() {
        for (int i = 0; i < dailyAwardItems.Length; i++) {
            // The child names are one-based: i = 0 finds Board/Item1 and i = 6 finds Board/Item7.
            dailyAwardItems[i] = this.transform.FindChild("Board/Item" + (i + 1)).gameObject;
        }

        dailyAwardBtn = this.transform.FindChild("Board/Button");
        // Plain assignment, so calling UpdateDailyPanel again replaces the handler instead of
        // adding a second one.
        UIEventListener.Get(dailyAwardBtn.gameObject).onClick = OnDailyAwardButtonClick;
    }

    public void UpdateDailyPanel(int day) {
        currentday = day;
        InitDailyItems();
        Color defaultColor = new Color(0.07f, 0.384f, 0.827f);
        Color currentDayColor = new Color(0.552f, 0.074f, 0.019f);
        for (int i = 0; i < dailyAwardItems.Length; i++) {
            // A day outside 0 to 6 matches no item, so nothing is highlighted and every item is
            // styled by its collected state.
            if(day == i) {
                dailyAwardItems[i].transform.FindChild("DangTian").gameObject.SetActive(true);
                dailyAwardItems[i].transform.FindChild("Not Get Bg").gameObject.SetActive(false);
                dailyAwardItems[i].transform.FindChild("Get Bg").gameObject.SetActive(false);
                dailyAwardItems[i].transform.FindChild("Info Container").gameObject.SetActive(true);
                dailyAwardItems[i].transform.FindChild("Stamp").gameObject.SetActive(false);
                dailyAwardItems[i].transform.FindChild("UI_denglu_fx").gameObject.SetActive(true); 

                // Today's labels get white text with a dark red effect colour; the other days use
                // the blue defaultColor.
                dailyAwardItems[i].transform.FindChild("Info Container/Day").GetComponent<UILabel>().color =
                    Color.white;
                dailyAwardItems[i].transform.FindChild("Info Container/Day").GetComponent<UILabel>().effectColor =
                    currentDayColor;
                dailyAwardItems[i].transform.FindChild("Info Container/Count").GetComponent<UILabel>().color =
                    Color.white;
                dailyAwardItems[i].transform.FindChild("Info Container/Count").GetComponent<UILabel>().effectColor =
                    currentDayColor;
            } else {
                // Only for days other than today, collected days show the Get background, Stamp
                // and effect, and uncollected days show the Not Get background.
                if(GameData.IsDailyAwardCollected(i)) {
                    dailyAwardItems[i].transform.FindChild("DangTian").gameObject.SetActive(false);
                    dailyAwardItems[i].transform.FindChild("Not Get Bg").gameObject.SetActive(false);
                    dailyAwardItems[i].transform.FindChild("Get Bg").gameObject.SetActive(true);
                    dailyAwardItems[i].transform.FindChild("Info Container").gameObject.SetActive(true);
                    dailyAwardItems[i].transform.FindChild("Stamp").gameObject.SetActive(true);
                    dailyAwardItems[i].transform.FindChild("UI_denglu_fx").gameObject.SetActive(true);
                } else {
                    dailyAwardItems[i].transform.FindChild("DangTian").gameObject.SetActive(false);
                    dailyAwardItems[i].transform.FindChild("Not Get Bg").gameObject.SetActive(true);
                    dailyAwardItems[i].transform.FindChild("Get Bg").gameObject.SetActive(false);
                    dailyAwardItems[i].transform.FindChild("Info Container").gameObject.SetActive(true);
                    dailyAwardItems[i].transform.FindChild("Stamp").gameObject.SetActive(false);
                    dailyAwardItems[i].transform.FindChild("UI_denglu_fx").gameObject.SetActive(false); 
                }
                dailyAwardItems[i].transform.FindChild("Info Container/Day").GetComponent<UILabel>().color =
                    Color.white;
                dailyAwardItems[i].transform.FindChild("Info Container/Day").GetComponent<UILabel>().effectColor =
                    defaultColor;
                dailyAwardItems[i].transform.FindChild("Info Container/Count").GetComponent<UILabel>().color =
                    Color.white; ;
                dailyAwardItems[i].transform.FindChild("Info Container/Count").GetComponent<UILabel>().effectColor =
                    defaultColor;
            }
        }
    }
    public void ShowPanel() {
        TweenParms tp = new TweenParms();
        // TimeScaleIndependentUpdate keeps the slide-in running even if Time.timeScale is 0; the
        // false argument makes the target an absolute position.
        tp.Prop("localPosition", new Vector3(0, 0, 0), false).Ease(EaseType.EaseOutBack).UpdateType(UpdateType.TimeScaleIndependentUpdate);
        HOTween.To(transform, 0.25f, tp);
    }

    private void OnDailyAwardButtonClick(GameObject button) {
        // Makes claiming idempotent: once currentday is collected, later clicks and key presses
        // return with no sound and no reward.
        if (GameData.IsDailyAwardCollected(currentday)) {
            return;
        }
        SoundManager.PlaySfxClickButton();
        // The day is marked collected before any reward is applied.
        GameData.CollectDailyAward(currentday);

        // Column 1 of the row is the reward type and column 0 its amount or character id. Gold
        // adds the amount and reports it to analytics under "login".
        if(GameData.dailyAwardBonus[currentday, 1] == RewardItemAttribute.DT_REWARD_GOLD) {
            int num = GameData.dailyAwardBonus[currentday, 0];
            GameData.GoldEggNum += num;
            TDGAUtils.GetInstance().OnPurchase("login", 1, num);
            TDGAUtils.GetInstance().OnReward(num, "login");
        } else if(GameData.dailyAwardBonus[currentday, 1] == RewardItemAttribute.DT_REWARD_CHARACTER) {
            int id = GameData.dailyAwardBonus[currentday, 0];
            // Unlocks the character at level 1 only if it is not owned yet; an owned character
            // grants nothing in its place.
            if (!PlayerConfig.bPlayerOwned[id]) {
                PlayerConfig.bPlayerOwned[id] = true;
                CharacterAttribute ca = PlayerConfig.GetCharacter(id);
                ca.isLocked = false;
                ca.curLevel = 1;
                PlayerConfig.SaveCharactersConfig();
            }
        } else if(GameData.dailyAwardBonus[currentday, 1] == PowerupItemAttribute.POWERUP_KAIJUCHONGCI) {
            // Each power-up branch adds exactly one item, whatever column 0 holds.
            PowerupItemAttribute pa = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_KAIJUCHONGCI);
            int count = pa.count + 1;
            PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_KAIJUCHONGCI, count);
        } else if (GameData.dailyAwardBonus[currentday, 1] == PowerupItemAttribute.POWERUP_CLEARENEMY) {
            PowerupItemAttribute pa = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY);
            int count = pa.count + 1;
            PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY, count);
        } else if (GameData.dailyAwardBonus[currentday, 1] == PowerupItemAttribute.POWERUP_XUEPING) {
            PowerupItemAttribute pa = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_XUEPING);
            int count = pa.count + 1;
            PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_XUEPING, count);
        }

        GameObject stamp = dailyAwardItems[currentday].transform.FindChild("Stamp").gameObject;
        stamp.SetActive(true);
        // The stamp starts four times larger and 200 units above its slot, then drops to (0, 0, 0)
        // at scale 1 over 0.25 s.
        stamp.transform.localScale = new Vector3(4, 4, 4);
        stamp.transform.localPosition = new Vector3(0, 200, 0);
        HOTween.To(stamp.transform, 0.25f, new TweenParms().
            Prop("localPosition", new Vector3(0, 0, 0)).
            Prop("localScale", new Vector3(1, 1, 1)).
            Ease(EaseType.EaseOutBack, HOTween.defEaseOvershootOrAmplitude));
        Debug.Log("GameData.LolipopNum" + GameData.LolipopNum);
        // Counts one login day per successful claim, because the collected guard stops repeats.
        AchievementsAttribute aa = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_LOGIN_DAYS);
        aa.currentCount += 1;
        aa.SaveAttribute();
        // The 0.25 s wait matches the stamp tween, so the stamp lands before the panel closes.
        StartCoroutine(DismissPanel());
    }

    // 关闭面板
    IEnumerator DismissPanel() {
        yield return new WaitForSeconds(0.25f);
        // Without a mainscene reference, the panel is destroyed and no other panel is shown.
        if (mainscene != null) {
            mainscene.ShowPanel(MainSceneUIV2.UI_MAINPANEL, 1);
        }
        Destroy(gameObject);
    }
}
