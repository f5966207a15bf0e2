/*
 * Runs the main menu scene. Awake caches panels found under "UI Root". Start then either shows the
 * daily-award panel, whose button later calls InitMainSceneUI, or calls InitMainSceneUI straight
 * away; that builds the character, pet, achievement and settings views and then offers a gift
 * pack. Spending lolipops, gold eggs and energy on unlocks, upgrades, shop items and gacha spins
 * changes GameData or PlayerConfig and then refreshes the top labels. Real-money buys go to a
 * payment toolkit with a result string whose numeric suffix OnPaySuccess matches to grant items.
 * Gift-pack panels report back through DismissLibaoPanel, which chains the next popup, and the
 * static event handlers added in Start are removed in OnDestroy.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;
using GANetworkWrapper;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// One MonoBehaviour holds all main-scene UI state. Public handlers that take no argument or a
/// GameObject fit NGUI button callbacks, and the GameObject ones for runtime-built items are
/// attached in code through UIEventListener.Get(...).onClick.
/// </summary>
public class MainSceneUI:MonoBehaviour {
	private GameObject uiRoot;
	private GameObject shopPanel, shop_lolipopPanel, shop_goldeggPanel, shop_energyPanel;
	private GameObject shop_lolipop_tab_button, shop_goldegg_tab_button, shop_energy_tab_button;
	private GameObject mainPanel, rankPanel, juesePanel, petPanel, achievementsPanel, settingPanel, petGalleryPanel, tousuPanel;
	private GameObject settingSideBar, mainSideBar;
	private GameObject sidebar_juese, sidebar_pet, sidebar_achievement, sidebar_shop, sidebar_setting;
	private Transform settingContent, helpContent, aboutContent;
	private Transform settingPanelTitle;
	private Transform soundEffectBtn, soundBtn, operationBtn;
	private Transform sideSettingBtn, sideHelpBtn, sideAboutBtn, sideBackBtn, sideQuitBtn;

	private GameObject gachaResultPanel;
	private Transform gachaPetContent, gachaLoliContent;
	private GameObject gachaResultConfirmBtn;
	private GameObject gachaResultPetUseBtn, gachaResultPetBeibaoBtn;
	private GachaResultPanel gachaResultDisplayPanel;
	private GameObject giftPanel;

	/// <summary>
	/// Indexed by the *_PANEL ids and filled in Start: slot 0 holds the main panel and slot 6 is
	/// left null. SwitchPanels returns early on a null slot, and OnCurrentPanelComplete skips
	/// nulls.
	/// </summary>
	private GameObject[] panelArray;
	/// <summary>
	/// Character models indexed by GameState.iCurrentCharacter. No code here fills this array, and
	/// every element is hidden in Start before only the selected one is shown.
	/// </summary>
	public GameObject[] characterArray;
	/// <summary>
	/// Pet models. A pet is shown by finding the entries whose object name contains the pet's
	/// imagename, so a name shared by several entries activates all of them.
	/// </summary>
	public GameObject[] petArray;

	/// <summary>
	/// Shop tab ids: 1 lolipop, 2 gold egg, 3 energy. UpdateTabButtons and the OnPlus...Click
	/// handlers use the same literal values.
	/// </summary>
	private static int LOLIPOP_TAB = 1;
	private static int ENERGY_TAB = 2;
	private static int GOLDEGG_TAB = 3;
	private int iCurrentTab = LOLIPOP_TAB;
	/// <summary>
	/// Display names indexed by character id 0 to 4. UpdateJuesePanel puts them into the level
	/// label, so an id outside that range throws.
	/// </summary>
	private string[] jueseName = {"猪猪侠", "菲菲", "波比", "小呆呆", "超人强"};

	/// <summary>
	/// iCurrentPanelId is the panel being flipped to. iLastPanelId is the one on screen;
	/// OnCurrentPanelComplete copies the current id into it when a flip ends.
	/// </summary>
	private int iCurrentPanelId, iLastPanelId;
	/// <summary>
	/// RANK_PANEL and PET_PANEL both equal 1, so either id selects the pet panel in panelArray and
	/// passes the same "already shown" test.
	/// </summary>
	private static int RANK_PANEL = 1, PET_PANEL = 1, JUESE_PANEL = 2, ACHIEVE_PANEL = 3, SETTING_PANEL = 4, TOUSU_PANEL = 5;
	private GameObject lastPanel, currentPanel;
	
	private GameObject mainPanelLolipop, mainPanelGoldegg, mainPanelEnergy;
	private GameObject shopPanelLolipop, shopPanelGoldegg, shopPanelEnergy;
	private GameObject achievementGrid, dailyTaskGrid, achieveTaskButton;
	
	private Transform rightTopArea;
	private Transform superLibaoBtn, resLibaoBtn, wulinBtn;
	private Transform characterLockIcon, unlockButton, upgradeButton, upgradeMaxButton, characterMaxButton, playButton, endlessButton;
	private Vector3 playBtnPos, endlessBtnPos;
	private Transform characterName, levelLabel, lolipopLowLabel, lolipopHighLabel, lolipopProgressBar, lifeLowLabel, lifeHighLabel;
	private Transform lifeProgressBar, scoreLowLabel, scoreHighLabel, scoreProgressBar, specialSkillLabel;
	private Vector3 originZZXLabelpos;
	
	/// <summary>
	/// Ticker label under "Scrolling Tick Panel". Update rewrites its text every frame from one of
	/// the two strings below.
	/// </summary>
	private Transform scrollingTicker;
	private UILabel scrollingLabel;
	/// <summary>
	/// Ticker text used while GameState.isPkEnabled is true. [ffff00] and [-] are NGUI colour tags
	/// that start yellow text and restore the previous colour.
	/// </summary>
	private string strScrollingInPK = "恭喜[ffff00]【玩家甲】[-]获得[ffff00]【ivvi手机一部】    " +
		"[-]恭喜[ffff00]【玩家乙】[-]获得[ffff00]【200元糯米卡】    [-]恭喜[ffff00]【玩家丙】[-]获得[ffff00]【100元百度外卖优惠券】     " +
			"[-]恭喜[ffff00]【玩家丁】【玩家戊】【玩家己】【玩家庚】[-]获得[ffff00]【50元话费】 ";
	/// <summary>
	/// Ticker text used when PK is disabled.
	/// </summary>
	private string strScrollingNormal = "[-]恭喜[ffff00]【玩家辛】[-]，获得[ffff00]猪猪侠争霸赛大奖[-]，" +
		"希望继续关注下期争霸赛活动，奖品持续升级，[ffff00]等你来赢！[-]";
	
	
	/// <summary>
	/// Created by UpdatePetUpgradePanel when bCreate is true and destroyed by the close and
	/// choujiang paths. Many handlers test it for null or active before use.
	/// </summary>
	public GameObject petUpgradePanel;
	private Transform petUpgradeName, petUpgradeClass;
	private Transform petUpgradeLowLevel, petUpgradeHighLevel, petUpgradeLevelProgressBar;
	private Transform petUpgradeLowSkill, petUpgradeHighSkill, petUpgradeSkillProgressBar;
	private Transform petUpgradeCost, petUpgradeSkillDesp, petUpgradeButton, petUpgradeMaxButton, petUpgradeCloseButton;
	private Transform petUpgradeMaxStamp, petUpgradeUseBtn, petUpgradeChoujiangBtn;
	private Transform petUpgradePanelBg;
	
	/// <summary>
	/// Shared popup for character unlock or upgrade costs and daoju costs. Its "Panelbg" child is
	/// the part that slides in and out.
	/// </summary>
	private GameObject upgradePopup, upgradePopupContent;
	private GameObject tipPopup, tipPopupContent, tipPopupConfirmBtn;
	/// <summary>
	/// Selects which branch OnUpgradeConfirmButtonClick and OnUpgradeCancelButtonClick take. No
	/// code here assigns it, so it keeps its default of 0 unless set elsewhere.
	/// </summary>
	private int iPopupId;
	/// <summary>
	/// Set true by OnCharacterUnlockBtnClick so that OnCharacterUpgradeConfirmClick unlocks the
	/// character instead of raising its level.
	/// </summary>
	private bool bPopupIsUnLock = false;
	private static int POPUP_CHARACTER = 1, POPUP_DAOJU = 2, POPOP_NOTENOUGH = 3;
	private int iCurrentDaojuId;
	/// <summary>
	/// Price remembered by the Update...Panel methods and charged later on confirm.
	/// iCurrentConsumeType holds either a CONSUMETYPE_* value (daoju and owned-count popups) or a
	/// ConsumeType value (character unlock and upgrade), depending on which method filled it.
	/// </summary>
	private int iCurrentConsume = 0;
	private int iCurrentConsumeType = CONSUMETYPE_LOLIPOP;
	private static int CONSUMETYPE_LOLIPOP = 1, CONSUMETYPE_EGG = 2, CONSUMETYPE_RMB = 3;
	
	private GameObject gachaPanel, gachaMachineBall, gachaMachineToggel;
	private GameObject gachaLolipopBtn, gachaEggBtn, gachaBackBtn, gachaGalleryBtn, gachaPetLibaoBtn;

	private GameObject dailyAwardPanel;
	private Transform dailyAwardBtn;
	/// <summary>
	/// Seven day slots, bound in InitDailyItems to the children Item1 through Item7.
	/// </summary>
	private GameObject[] dailyAwardItems = new GameObject[7];
	/// <summary>
	/// Day index from GameData.GetDay in Start. It selects the highlighted slot and the row of
	/// GameData.dailyAwardBonus that is paid out.
	/// </summary>
	private int currentday = 0;

	/// <summary>
	/// Static so that another scene can set it before this one loads. InitMainSceneUI then opens
	/// the lolipop shop and clears the flag.
	/// </summary>
	public static bool bShopFromJiesuan;
	private string dialogueAudioId;
	/// <summary>
	/// Looping timer that replays the character voice line every 8 seconds. It is created once in
	/// InitDialogue and stopped in OnDestroy.
	/// </summary>
	private Timer playDialogureTimer;
	private bool bQuitShow = false;
	/// <summary>
	/// Realtime timestamp of the last Escape press that was handled, used to ignore repeats within
	/// one second.
	/// </summary>
	private float escapetime;

	private const int REQUEST_GACHA_GOLDEGG = 1, REQUEST_GACHA_LOLIPOP = 2;
	private const int GACHA_TYPE_EGG = 1, GACHA_TYPE_LOLIPOP = 2;
	/// <summary>
	/// A pet-pack offer follows a result confirm when iGachaClickCount is a multiple of this value,
	/// e.g. after the 3rd and 6th spins since the gacha panel opened.
	/// </summary>
	private const int GACHA_CLICKED_TIME_TO_SHOW_PET_LIBAO = 3;
	private const int CHARACTER_ZHUZHUXIA = 0, CHARACTER_FEIFEI = 1, CHARACTER_BOBI = 2, CHARACTER_XIAODAIDAI = 3, CHARACTER_CRQ = 4;

	private int iGachaType;
	private int iGachaValue;
	private GameObject wulingPanel;
	/// <summary>
	/// True from the start of a spin until Corotine_UpdateGachaPanel finishes, so both spin buttons
	/// ignore clicks in the meantime.
	/// </summary>
	private bool bInGachaProcess;
	/// <summary>
	/// Set when arrow navigation lands on an unowned character 4 and offers a pack.
	/// DismissLibaoPanel clears it instead of switching to character 0.
	/// </summary>
	private bool bShowSuperFromCrq;
	/// <summary>
	/// Guards OnDailyAwardButtonClick against double taps until InitMainSceneEx has finished.
	/// </summary>
	private bool bDailyAwardBtnClicked;
	private float oldTimeScale;
	private float oldFixedDeltaTime;
	public static int iBlurState;
	/// <summary>
	/// Character index for the wuling purchase. BuyWulingSuo sets it and the "123" branch of
	/// OnPaySuccess reads it.
	/// </summary>
	private int iWulingIdx;
	/// <summary>
	/// Sprite names and the particle child name for the endless-mode button. Update applies them
	/// each frame, and InitMainSceneUI repeats the same literals.
	/// </summary>
	private string endlessBtn_enable_name = "wujing_btn_enable";
	private string endlessBtn_disable_name = "wujing_btn_disable";
	private string endlessBtn_particle_name = "Adventure Button-XP";
	/// <summary>
	/// Remembers which currency the last spin used, so the delayed Corotine_UpdateGachaPanel
	/// charges the right one. The network result path reuses whatever value the last local spin
	/// left here.
	/// </summary>
	private int iGachaRequestType = REQUEST_GACHA_LOLIPOP;
	/// <summary>
	/// Id of the gift-pack panel currently shown, or -1. DismissLibaoPanel branches on it and then
	/// resets it.
	/// </summary>
	private int iShowLibaoId = -1;
	/// <summary>
	/// Which list the achievement panel shows: true for achievements, false for daily tasks. Only
	/// OnAchievementSwitchBtnClick flips it.
	/// </summary>
	private bool bShowAchievement = true;
	
	/// <summary>
	/// Caches the fixed parts of the hierarchy before Start runs. Transform.FindChild returns null
	/// for a path that does not exist, and the following .gameObject then throws, so these names
	/// must match the scene exactly.
	/// </summary>
	private void Awake() {
		// GameObject.Find only finds active objects, so "UI Root" must be active when Awake runs.
		uiRoot = GameObject.Find("UI Root");
		
		mainPanel = uiRoot.transform.FindChild("Main Panel").gameObject;
		juesePanel = uiRoot.transform.FindChild("Juese Panel").gameObject;
		petPanel = uiRoot.transform.FindChild("Pet Panel").gameObject;
		achievementsPanel = uiRoot.transform.FindChild("Achievements Panel").gameObject;
		settingPanel = uiRoot.transform.FindChild("Setting Panel").gameObject;
		settingSideBar = uiRoot.transform.FindChild("Setting SideBar").gameObject;
		tousuPanel = uiRoot.transform.FindChild("Tousu Panel").gameObject;
		
		scrollingTicker = uiRoot.transform.FindChild("Scrolling Tick Panel");
		scrollingLabel = scrollingTicker.FindChild("Label").GetComponent<UILabel>();
		
		mainSideBar = mainPanel.transform.FindChild("Side Bar").gameObject;
		sidebar_juese = mainSideBar.transform.FindChild("Juese Button").gameObject;
		sidebar_pet = mainSideBar.transform.FindChild("Bianshen Button").gameObject;
		sidebar_achievement = mainSideBar.transform.FindChild("Achievement Button").gameObject;
		sidebar_shop = mainSideBar.transform.FindChild("Shop Button").gameObject;
		sidebar_setting = mainSideBar.transform.FindChild("Setting Button").gameObject;
		
		rightTopArea = mainPanel.transform.FindChild("Right Top Area");
		superLibaoBtn = rightTopArea.transform.FindChild("Libao Container/haohualibao");
		resLibaoBtn = rightTopArea.transform.FindChild("Libao Container/buji");
		wulinBtn = rightTopArea.transform.FindChild("Wuling Button");
		playButton = mainPanel.transform.FindChild("Play Button");
		endlessButton = mainPanel.transform.FindChild("Adventure Button");
		
		mainPanelLolipop = mainPanel.transform.FindChild("Lolipop").gameObject;
		mainPanelGoldegg = mainPanel.transform.FindChild("Goldegg").gameObject;
		mainPanelEnergy = mainPanel.transform.FindChild("Energy").gameObject;
		
		upgradePopup = uiRoot.transform.FindChild("Upgrade Popup Panel").gameObject;
		upgradePopupContent = upgradePopup.transform.FindChild("Panelbg").gameObject;
	}
	
	// Use this for initialization
	private void Start() {
		// Restores normal time, fills panelArray and hides every model. The day index then picks
		// between the daily-award flow and a direct InitMainSceneUI call. Last, it adds the static
		// event handlers and loads rank info.
		Debug.Log("MainSceneUI start");
		AndroidPlugin.SetScreenRotation();
		// Time scale 1 and a 0.02 s physics step (50 updates per second) apply whatever state an
		// earlier scene left behind.
		Time.timeScale = 1.0f;
		Time.fixedDeltaTime = 0.02f;

		// Seven slots are allocated even though ids only go up to TOUSU_PANEL (5), so slot 6 stays
		// null.
		panelArray = new GameObject[7];
		panelArray[0] = mainPanel;
		panelArray[PET_PANEL] = petPanel;
		panelArray[JUESE_PANEL] = juesePanel;
		panelArray[ACHIEVE_PANEL] = achievementsPanel;
		panelArray[SETTING_PANEL] = settingPanel;
		panelArray[TOUSU_PANEL] = tousuPanel;

		// init panel;
		for(int i=0; i<characterArray.Length; i++) {
			// Every character and pet model starts hidden. InitMainSceneUI turns on the selected
			// character and the pet whose name matches PlayerConfig.iCurUsedPet.
			characterArray[i].SetActive(false);
		}
		for(int i=0; i<petArray.Length; i++) {
			petArray[i].SetActive(false);
		}

		currentday = GameData.GetDay();
		
		// On day 0 the collected flags for all seven slots are cleared before the panel is built,
		// so a new cycle shows every slot as not collected.
		if(currentday == 0) {
			for(int i=0; i<7; i++) {
				GameData.ResetDailyAwardCollected(i);
			}
		}
		
		// Any day of 0 or more shows the award panel: it is built off screen by UpdateDailyPanel
		// and slid in by the coroutine. InitMainSceneUI waits until the award button is pressed
		// (see InitMainSceneEx).
		if(currentday >= 0) {
			DailyTaskConfig.ResetDailyTasks();
			UpdateDailyPanel(currentday);
			StartCoroutine(ShowDailyAwardPanel());
			SoundManager.PlayMainSceneMusic();
		}
		else {
			// A negative day skips the award panel. Saved daily tasks are loaded instead of reset,
			// and the main UI is built at once.
			DailyTaskConfig.LoadDailyTasks();
			InitMainSceneUI();
			SoundManager.PlayMainSceneMusic();
		}
		
		// These are static events, so OnDestroy must remove the same handlers; otherwise they
		// would still fire on a destroyed component after the scene unloads.
		GameEventManager.NetworkResult += NetworkResult;
		GameEventManager.NetworkGachaResult += NetworkGachaResult;
		GameEventManager.UpdateEnergy += UpdateEnergy;
		GameEventManager.ShowGameCodeGift += HandleShowGameCodeGift;
		GameEventManager.ShowGameCodeError += HandleShowGameCodeError;
		
		// Its return value is not used here.
		GameData.IsFirstLogin();
		
		// The flag passed to LoadRankInfo is true only when rank info has not been updated.
		if(GameData.IsRankInfoUpdated()) {
			Debug.Log("update rank no default");
			GameData.LoadRankInfo(false);
		}
		else {
			Debug.Log("update rank default");
			GameData.LoadRankInfo(true);
		}
		// Starts the Escape debounce window from scene start.
		escapetime = Time.realtimeSinceStartup;
	}
	
	/// <summary>
	/// Shown when a redeem code is rejected.
	/// </summary>
	private void HandleShowGameCodeError() {
		ShowTipPopup("请输入正确的兑换码！");
	}
	
	/// <summary>
	/// Shows the first-charge pack for a valid redeem code. Recording iShowLibaoId lets
	/// DismissLibaoPanel know which pack closed.
	/// </summary>
	private void HandleShowGameCodeGift() {
		giftPanel = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Libao Panel"));
		LibaoPanel panel = giftPanel.GetComponent<LibaoPanel>();
		panel.SetMainScene(this);
		panel.SetContent(LibaoAttribute.LIBAO_SHOUCHONG);
		iShowLibaoId = LibaoAttribute.LIBAO_SHOUCHONG;
	}
	
	/// <summary>
	/// Caches the label and bar transforms of the character panel. InitMainSceneUI calls it before
	/// UpdateJuesePanel, which dereferences all of them.
	/// </summary>
	private void InitJuesePanel() {
		characterName = juesePanel.transform.FindChild("Juese Name");
		levelLabel = juesePanel.transform.FindChild("Level Label");
		lifeLowLabel = juesePanel.transform.FindChild("Heart Low Text");
		lifeHighLabel = juesePanel.transform.FindChild("Heart High Text");
		lifeProgressBar = juesePanel.transform.FindChild("Life Progress Bar");
		lolipopLowLabel = juesePanel.transform.FindChild("Lolipop Low Text");
		lolipopHighLabel = juesePanel.transform.FindChild("Lolipop High Text");
		lolipopProgressBar = juesePanel.transform.FindChild("Lolipop Progress Bar");
		scoreLowLabel = juesePanel.transform.FindChild("Score Low Text");
		scoreHighLabel = juesePanel.transform.FindChild("Score High Text");
		scoreProgressBar = juesePanel.transform.FindChild("Score Progress Bar");
		specialSkillLabel = juesePanel.transform.FindChild("Special Buf Label");
	}
	
	/// <summary>
	/// Static fields are initialised before any instance exists, so this starts at 1 (settings tab)
	/// even though the constant is declared below it.
	/// </summary>
	private int iCurrentSettingTab = SETTING_TAB_SETTING;
	private static int SETTING_TAB_SETTING = 1;
	private static int SETTING_TAB_HELP = 2;
	private static int SETTING_TAB_ABOUT = 3;
	
	/// <summary>
	/// Caches the settings content roots and side-bar buttons and resets to the settings tab.
	/// UpdateSettingPanel needs these references.
	/// </summary>
	private void InitSettingAndSidePanel() {
		settingContent = settingPanel.transform.FindChild("Setting Content");
		aboutContent = settingPanel.transform.FindChild("About Content");
		helpContent = settingPanel.transform.FindChild("Help Content");
		settingPanelTitle = settingPanel.transform.FindChild("title");
		soundBtn = settingPanel.transform.FindChild("Setting Content/Sound Button");
		soundEffectBtn = settingPanel.transform.FindChild("Setting Content/Sound Effect Button");
		operationBtn = settingPanel.transform.FindChild("Setting Content/Operation Button");
		sideSettingBtn = settingSideBar.transform.FindChild("Setting Button");
		sideHelpBtn = settingSideBar.transform.FindChild("Help Button");
		sideAboutBtn = settingSideBar.transform.FindChild("About Button");
		sideBackBtn = settingSideBar.transform.FindChild("Back Button");
		sideQuitBtn = settingSideBar.transform.FindChild("Quit Button");
		iCurrentSettingTab = SETTING_TAB_SETTING;
	}
	
	/// <summary>
	/// In the side bar, the button of the selected tab is disabled and shows its "_p" sprite, while
	/// the others stay clickable with "_n" sprites. The matching content root is then shown and the
	/// title sprite set.
	/// </summary>
	private void UpdateSettingPanel() {
		if(iCurrentSettingTab == SETTING_TAB_SETTING) {
			sideSettingBtn.GetComponent<UIButton>().enabled = false;
			sideSettingBtn.GetComponent<UISprite>().spriteName = "setting_side_setting_p";
			sideHelpBtn.GetComponent<UIButton>().enabled = true;
			sideHelpBtn.GetComponent<UISprite>().spriteName = "setting_side_help_n";
			sideAboutBtn.GetComponent<UIButton>().enabled = true;
			sideAboutBtn.GetComponent<UISprite>().spriteName = "setting_side_about_n";
			sideBackBtn.GetComponent<UIButton>().enabled = true;
			sideBackBtn.GetComponent<UISprite>().spriteName = "setting_side_back_n";
		}
		else if(iCurrentSettingTab == SETTING_TAB_HELP) {
			sideSettingBtn.GetComponent<UIButton>().enabled = true;
			sideSettingBtn.GetComponent<UISprite>().spriteName = "setting_side_setting_n";
			sideHelpBtn.GetComponent<UIButton>().enabled = false;
			sideHelpBtn.GetComponent<UISprite>().spriteName = "setting_side_help_p";
			sideAboutBtn.GetComponent<UIButton>().enabled = true;
			sideAboutBtn.GetComponent<UISprite>().spriteName = "setting_side_about_n";
			sideBackBtn.GetComponent<UIButton>().enabled = true;
			sideBackBtn.GetComponent<UISprite>().spriteName = "setting_side_back_n";
		}
		else if(iCurrentSettingTab == SETTING_TAB_ABOUT) {
			sideSettingBtn.GetComponent<UIButton>().enabled = true;
			sideSettingBtn.GetComponent<UISprite>().spriteName = "setting_side_setting_n";
			sideHelpBtn.GetComponent<UIButton>().enabled = true;
			sideHelpBtn.GetComponent<UISprite>().spriteName = "setting_side_help_n";
			sideAboutBtn.GetComponent<UIButton>().enabled = false;
			sideAboutBtn.GetComponent<UISprite>().spriteName = "setting_side_about_p";
			sideBackBtn.GetComponent<UIButton>().enabled = true;
			sideBackBtn.GetComponent<UISprite>().spriteName = "setting_side_back_n";
		}
		// Invalidate(true) makes NGUI rebuild the sprites at once so the new names show this
		// frame.
		sideSettingBtn.GetComponent<UISprite>().Invalidate(true);
		sideHelpBtn.GetComponent<UISprite>().Invalidate(true);
		sideAboutBtn.GetComponent<UISprite>().Invalidate(true);
		sideBackBtn.GetComponent<UISprite>().Invalidate(true);
		
		if(iCurrentSettingTab == SETTING_TAB_SETTING) {
			settingContent.gameObject.SetActive(true);
			helpContent.gameObject.SetActive(false);
			aboutContent.gameObject.SetActive(false);
			settingPanelTitle.GetComponent<UISprite>().spriteName = "setting_title_setting";
			// Setting both normalSprite and spriteName keeps the toggle image right after hover or
			// press, because UIButton restores normalSprite when it returns to its normal state.
			if(GameData.bLeftAttackOp) {
				operationBtn.GetComponent<UIButton>().normalSprite = "setting_operation2";
				operationBtn.GetComponent<UISprite>().spriteName = "setting_operation2";
			}
			else {
				operationBtn.GetComponent<UIButton>().normalSprite = "setting_operation";
				operationBtn.GetComponent<UISprite>().spriteName = "setting_operation";
			}
			if(SoundManager.bEnableMusic) {
				soundBtn.GetComponent<UIButton>().normalSprite = "setting_sound_on";
				soundBtn.GetComponent<UISprite>().spriteName = "setting_sound_on";
			}
			else {
				soundBtn.GetComponent<UIButton>().normalSprite = "setting_sound";
				soundBtn.GetComponent<UISprite>().spriteName = "setting_sound";
			}
			if(SoundManager.bEnableSfx) {
				soundEffectBtn.GetComponent<UIButton>().normalSprite = "setting_soundeffect";
				soundEffectBtn.GetComponent<UISprite>().spriteName = "setting_soundeffect";
			}
			else {
				soundEffectBtn.GetComponent<UIButton>().normalSprite = "setting_soundeffect_off";
				soundEffectBtn.GetComponent<UISprite>().spriteName = "setting_soundeffect_off";
			}
		}
		else if(iCurrentSettingTab == SETTING_TAB_HELP) {
			settingContent.gameObject.SetActive(false);
			helpContent.gameObject.SetActive(true);
			aboutContent.gameObject.SetActive(false);
			settingPanelTitle.GetComponent<UISprite>().spriteName = "setting_title_help";
		}
		else if(iCurrentSettingTab == SETTING_TAB_ABOUT) {
			settingContent.gameObject.SetActive(false);
			helpContent.gameObject.SetActive(false);
			aboutContent.gameObject.SetActive(true);
			settingPanelTitle.GetComponent<UISprite>().spriteName = "setting_title_about";
		}
	}
	
	/// <summary>
	/// Handles Escape with a one-second realtime debounce, then restyles the endless button and
	/// ticker every frame.
	/// </summary>
	private void Update() {
		// Time.realtimeSinceStartup ignores timeScale, so the debounce works while the game is
		// paused. E.g. presses at 10.2 s and 10.9 s: only the first is handled.
		if(Input.GetKey(KeyCode.Escape) && Time.realtimeSinceStartup - escapetime > 1.0f) {
			escapetime = Time.realtimeSinceStartup;
			Debug.Log("Escape called ");
			SoundManager.PlaySfxClickButton();
			// Each payment channel with test_pay off has its own exit path. The first two act only
			// on Android, and any other channel calls Application.Quit.
			if(AnyPaySDK.PayToolkit.GetInstance().ChannelID == AnyPaySDK.ChannelID.BasePay && !AnyPaySDK.PayToolkit.GetInstance().test_pay) {
				if(Application.platform == RuntimePlatform.Android) {
					CmBillingAndroid.Instance.ExitWithUI();
				}
			}
			else if(AnyPaySDK.PayToolkit.GetInstance().ChannelID == AnyPaySDK.ChannelID.BaiduPay && !AnyPaySDK.PayToolkit.GetInstance().test_pay) {
				if(Application.platform == RuntimePlatform.Android) {
					using(AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
						using(AndroidJavaObject jo = cls.GetStatic<AndroidJavaObject>("currentActivity")) {
							jo.Call("exitGame");
						}
					}
				}
			}
			else if(AnyPaySDK.PayToolkit.GetInstance().ChannelID == AnyPaySDK.ChannelID.BaseThree && !AnyPaySDK.PayToolkit.GetInstance().test_pay) {
				if(GameState.isPlatformBuild) {
					if(Application.platform == RuntimePlatform.Android) {
						using(AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
							using(AndroidJavaObject jo = cls.GetStatic<AndroidJavaObject>("currentActivity")) {
								jo.Call("exitGame");
							}
						}
					}
				}
				else {
					Application.Quit();
				}
			}
			else {
				Application.Quit();
			}
		}
		
		// Fewer than 4 cleared levels shows the disabled sprite and hides the particles. The
		// button stays enabled in both cases, so clicks still reach OnEndlessBtnClick, which shows
		// the unlock tip.
		if(GameData.iCurrentMaxGuanka < 4) {
			endlessButton.GetComponent<UIButton>().enabled = true;
			endlessButton.GetComponent<UISprite>().spriteName = endlessBtn_disable_name;
			endlessButton.FindChild(endlessBtn_particle_name).gameObject.SetActive(false);
		}
		else {
			endlessButton.GetComponent<UIButton>().enabled = true;
			endlessButton.GetComponent<UISprite>().spriteName = endlessBtn_enable_name;
			endlessButton.FindChild(endlessBtn_particle_name).gameObject.SetActive(true);
		}

		if(GameState.isPkEnabled) {
			scrollingLabel.text = strScrollingInPK;
		}
		else {
			scrollingLabel.text = strScrollingNormal;
		}
	}
	
	
	/// <summary>
	/// Stops the dialogue timer so its Tick cannot call PlayDialogue after this object is gone. It
	/// then removes the static handlers and destroys UI Root before unloading assets and running a
	/// GC.
	/// </summary>
	void OnDestroy() {
		if(playDialogureTimer != null) {
			playDialogureTimer.Stop();
		}
		GameEventManager.NetworkResult -= NetworkResult;
		GameEventManager.NetworkGachaResult -= NetworkGachaResult;
		GameEventManager.UpdateEnergy -= UpdateEnergy;
		GameEventManager.ShowGameCodeGift -= HandleShowGameCodeGift;
		GameEventManager.ShowGameCodeError -= HandleShowGameCodeError;
		UnityEngine.Object.Destroy(uiRoot);
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	
	/// <summary>
	///	buy energy by gold egg. text only.
	/// </summary>
	public void BuyEnergy(UILabel energyNum, UILabel eggNum) {
		// Prices are read from label text, e.g. energy "5" and eggs "10" with 12 eggs leave 2 eggs
		// and add 5 energy. Convert.ToInt32 throws a FormatException on non-numeric text, and a
		// short balance opens the resource pack instead.
		SoundManager.PlaySfxClickButton();
		int energy = Convert.ToInt32(energyNum.text);
		int gold = Convert.ToInt32(eggNum.text);
		if(GameData.GoldEggNum >= gold) {
			GameData.EnergyNum += energy;
			GameData.GoldEggNum -= gold;
			GameData.SavePropsInfo();
			mainPanelEnergy.transform.FindChild("Energy Number").GetComponent<UILabel>().text = GameData.EnergyNum.ToString();
			mainPanelGoldegg.transform.FindChild("Goldegg Number").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
			TDGAUtils.GetInstance().OnPurchase("energy", energy, gold);
			LogClientConnect.GetInstance().LogBuy(7, energy);
		}
		else {
			StartCoroutine(ShowResLibao(0.1f));
		}
	}
	
	/// <summary>
	/// Buy egg by rmb
	/// </summary>
	public void BuyEgg(UILabel count) {
		// The balance labels are refreshed before payment. The eggs themselves are added later in
		// OnPaySuccess, on ids 101 to 104.
		SoundManager.PlaySfxClickButton();
		shopPanelGoldegg.transform.FindChild("Label").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
		mainPanelGoldegg.transform.FindChild("Goldegg Number").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
		print("BuyEgg");
		string paySuccessEvent = "GameGUI|OnPaySuccess|";
		// Only the exact texts 68, 158, 268 and 468 start a payment; any other text does nothing.
		// These calls pass no failure event.
		if(count.text.Equals("68")) {
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.GoldEggs01, paySuccessEvent + "101", "");
		}
		else if(count.text.Equals("158")) {
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.GoldEggs02, paySuccessEvent + "102", "");
		}
		else if(count.text.Equals("268")) {
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.GoldEggs03, paySuccessEvent + "103", "");
		}
		else if(count.text.Equals("468")) {
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.GoldEggs04, paySuccessEvent + "104", "");
		}
	}
	
	/// <summary>
	/// buy libao by real money
	/// </summary>
	/// <param name="index">libao index.</param>
	public void BuyLibao(int index) {
		// Maps a pack id to a product and a result suffix from 115 to 122. An index matching none
		// of the branches does nothing.
		SoundManager.PlaySfxClickButton();
		Debug.Log("Buy libao " + index);
		string paySuccessEvent = "GameGUI|OnPaySuccess|";
		string payFailedEvent = "GameGUI|OnPayFail|";
		if(index == LibaoAttribute.LIBAO_SUPER) {
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.SuperUnlockBags, paySuccessEvent + "115", payFailedEvent + "115");
		}
		else if(index == LibaoAttribute.LIBAO_RES) {
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.ResourceBags, paySuccessEvent + "116", payFailedEvent + "116");
		}
		else if(index == LibaoAttribute.LIBAO_XINSHOU) {
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.XinShouBags, paySuccessEvent + "117", payFailedEvent + "117");
		}
		else if(index == LibaoAttribute.LIBAO_SHOUCHONG) {
			// The first-charge pack is granted here with no payment call, and the top labels are
			// refreshed at once.
			LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_SHOUCHONG);
			libao.OnLibaoRecieved();
			UpdateTopPropLabel();
		}
		else if(index == LibaoAttribute.LIBAO_PETS) {
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.PetsBags, paySuccessEvent + "119", payFailedEvent + "119");
		}
		else if(index == LibaoAttribute.LIBAO_POWERUPS) {
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.PowerBags, paySuccessEvent + "120", payFailedEvent + "120");
		}
		else if(index == LibaoAttribute.LIBAO_DAIMENG) {
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.DaimengBags, paySuccessEvent + "121", payFailedEvent + "121");
		}
		else if(index == LibaoAttribute.LIBAO_ZHUANGB) {
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.ZhuangbBags, paySuccessEvent + "122", payFailedEvent + "122");
		}
	}
	
	/// <summary>
	/// Any failed payment except the one whose id contains "117" moves on to the wuling guide or PK
	/// UI.
	/// </summary>
	private void OnPayFail(string id) {
		if(!id.Contains("117")) {
			StartCoroutine(ShowWulingGuide());
		}
	}
	
	/// <summary>
	/// The id is the suffix passed with the success event, matched by substring. The guide is
	/// skipped for the 117 pack and the four egg bundles 101 to 104, and the chain below grants the
	/// first branch that matches. The three top labels and the shop bar are refreshed at the end
	/// whatever matched.
	/// </summary>
	private void OnPaySuccess(string id) {
		if(!id.Contains("117")
		   && !id.Contains("101")
		   && !id.Contains("102")
		   && !id.Contains("103")
		   && !id.Contains("104")) {
			// do not show again if recharge success
			StartCoroutine(ShowWulingGuide());
		}
		Debug.Log("OnPaySuccess " + id);
		// Egg bundles: 101 to 104 add 68, 158, 268 or 468 eggs, the same amounts BuyEgg matched
		// on.
		if(id.Contains("101")) {
			GameData.GoldEggNum += 68;
		}
		else if(id.Contains("102")) {
			GameData.GoldEggNum += 158;
		}
		else if(id.Contains("103")) {
			GameData.GoldEggNum += 268;
		}
		else if(id.Contains("104")) {
			GameData.GoldEggNum += 468;
		}
		else if(id.Contains("106")) {
			// Character 1 bought with money: it is owned and unlocked at level 1, and the lock
			// widgets are hidden only if it is the one on screen.
			PlayerConfig.bPlayerOwned[1] = true;
			CharacterAttribute p1 = PlayerConfig.GetCharacter(1);
			p1.isLocked = false;
			p1.curLevel = 1;
			UpdateJuesePanel();
			if(GameState.iCurrentCharacter == 1) {
				unlockButton.gameObject.SetActive(false);
				characterLockIcon.gameObject.SetActive(false);
			}
			PlayerConfig.SaveCharactersConfig();
		}
		else if(id.Contains("107")) {
			PlayerConfig.bPlayerOwned[4] = true;
			CharacterAttribute p1 = PlayerConfig.GetCharacter(4);
			p1.isLocked = false;
			p1.curLevel = 1;
			UpdateJuesePanel();
			if(GameState.iCurrentCharacter == 4) {
				unlockButton.gameObject.SetActive(false);
				characterLockIcon.gameObject.SetActive(false);
			}
			PlayerConfig.SaveCharactersConfig();
		}
		else if(id.Contains("111")) {
			// Max-upgrade purchase for the character on screen: curLevel jumps to maxLevel, and
			// the attributes for that level are looked up before saving.
			CharacterAttribute player = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
			player.isLocked = false;
			player.curLevel = player.maxLevel;
			PlayerConfig.GetCharacterAttribute(GameState.iCurrentCharacter, player.maxLevel);
			UpdateJuesePanel();
			PlayerConfig.SaveCharactersConfig();
		}
		else if(id.Contains("112")) {
			// Max-upgrade for a pet uses iCurrentUpgradePetId, the pet last chosen in
			// OnPetItemButtonClick or UpdatePetUpgradePanel.
			PetAttribute pet = PlayerConfig.GetPet(iCurrentUpgradePetId);
			pet.level = pet.maxLevel;
			PlayerConfig.GetPetAttribute(pet.id, pet.level);
			UpdatePetPanel();
		}
		else if(id.Contains("115")) {
			// super libao
			LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_SUPER);
			libao.OnLibaoRecieved();

			// The super pack owns all five characters, so the lock widgets are hidden whatever
			// character is on screen.
			PlayerConfig.bPlayerOwned[0] = true;
			PlayerConfig.bPlayerOwned[1] = true;
			PlayerConfig.bPlayerOwned[2] = true;
			PlayerConfig.bPlayerOwned[3] = true;
			PlayerConfig.bPlayerOwned[4] = true;
			UpdateJuesePanel();
			
			unlockButton.gameObject.SetActive(false);
			characterLockIcon.gameObject.SetActive(false);
			InitPetPanel();
			UpdatePetPanel();
			PlayerConfig.SaveCharactersConfig();
		}
		else if(id.Contains("116")) {
			// res libao
			LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_RES);
			libao.OnLibaoRecieved();
			// After the resource pack the UI goes back to the character panel.
			OnShopBackBtnClick();
		}
		else if(id.Contains("117")) {
			// new fast libao
			LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_XINSHOU);
			libao.OnLibaoRecieved();
		}
		else if(id.Contains("118")) {
			LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_SHOUCHONG);
			libao.OnLibaoRecieved();
		}
		else if(id.Contains("119")) {
			// pets libao
			LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_PETS);
			libao.OnLibaoRecieved();
			// The pet pack can unlock new pets, so the grid is rebuilt from PlayerConfig before it
			// is refreshed.
			InitPetPanel();
			UpdatePetPanel();
		}
		else if(id.Contains("120")) {
			// powerups libao
			LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_POWERUPS);
			libao.OnLibaoRecieved();
		}
		else if(id.Contains("121")) {
			LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_DAIMENG);
			libao.OnLibaoRecieved();
			UpdateJuesePanel();
			// This pack owns characters 4 and 2. The lock widgets are hidden only when one of them
			// is on screen.
			PlayerConfig.bPlayerOwned[4] = true;
			PlayerConfig.bPlayerOwned[2] = true;
			if(GameState.iCurrentCharacter == 4 || GameState.iCurrentCharacter == 2) {
				unlockButton.gameObject.SetActive(false);
				characterLockIcon.gameObject.SetActive(false);
			}
			PlayerConfig.SaveCharactersConfig();
		}
		else if(id.Contains("122")) {
			LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_ZHUANGB);
			libao.OnLibaoRecieved();
			UpdateJuesePanel();
			PlayerConfig.bPlayerOwned[1] = true;
			PlayerConfig.bPlayerOwned[3] = true;
			if(GameState.iCurrentCharacter == 1 || GameState.iCurrentCharacter == 3) {
				unlockButton.gameObject.SetActive(false);
				characterLockIcon.gameObject.SetActive(false);
			}
			PlayerConfig.SaveCharactersConfig();
		}
		else if(id.Contains("123")) {
			Debug.Log("pay success wuling id " + iWulingIdx);
			// Wuling unlock for the character index BuyWulingSuo stored. An open wuling panel
			// refreshes its button at once.
			CharacterAttribute cur = PlayerConfig.GetCharacter(iWulingIdx);
			cur.isWulingUnLock = true;
			PlayerConfig.SaveCharactersConfig();
			if(wulingPanel != null && wulingPanel.activeSelf) {
				wulingPanel.GetComponent<WulingPanel>().UpdateButton();
			}
		}
		if(shopPanel != null) {
			shopPanel.GetComponent<ShopPanel>().UpdateTopBar();
		}
		mainPanelLolipop.transform.FindChild("Lolipop Number").GetComponent<UILabel>().text = GameData.LolipopNum.ToString();
		mainPanelGoldegg.transform.FindChild("Goldegg Number").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
		mainPanelEnergy.transform.FindChild("Energy Number").GetComponent<UILabel>().text = GameData.EnergyNum.ToString();
	}
	
	/// <summary>
	/// buy lolipop by gold egg.
	/// </summary>
	/// <param name="popcount">the num of the item in the sell option</param>
	/// <param name="eggcount">the price of the sell option</param>
	public void BuyLolipop(UILabel popcount, UILabel eggcount) {
		// Same flow as BuyEnergy, with lolipops. E.g. 100 for 20 eggs with 25 eggs leaves 5 eggs
		// and adds 100 lolipops, then refreshes both the shop labels and the main labels.
		SoundManager.PlaySfxClickButton();
		int eggprice = Convert.ToInt32(eggcount.text);
		int propcount = Convert.ToInt32(popcount.text);
		if(GameData.GoldEggNum >= eggprice) {
			GameData.LolipopNum += propcount;
			GameData.GoldEggNum -= eggprice;
			GameData.SavePropsInfo();
			TDGAUtils.GetInstance().OnPurchase("lolipop", propcount, eggprice);
			shopPanelLolipop.transform.FindChild("Label").GetComponent<UILabel>().text = GameData.LolipopNum.ToString();
			shopPanelGoldegg.transform.FindChild("Label").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
			mainPanelLolipop.transform.FindChild("Lolipop Number").GetComponent<UILabel>().text = GameData.LolipopNum.ToString();
			mainPanelGoldegg.transform.FindChild("Goldegg Number").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
			LogClientConnect.GetInstance().LogBuy(8, propcount);
		}
		else {
			StartCoroutine(ShowResLibao(0.1f));
		}
	}
	
	/// <summary>
	/// Only logs; login results change no UI here.
	/// </summary>
	private void NetworkResult(int id, int status, Login_Return o) {
		Debug.Log("HandleNetworkResult  id " + id + " status  object " + o);
	}
	
	/// <summary>
	/// Status 1 is the only case handled; other statuses leave the machine state as it is.
	/// </summary>
	private void NetworkGachaResult(int status, Gacha_Return o) {
		if(status == 1) {
			SoundManager.PlaySfxSlotResult();
			StartCoroutine(Corotine_UpdateGachaPanel(o));
		}
	}
	
	private IEnumerator Corotine_UpdateGachaPanel(Gacha_Return o) {
		// Charging and the result panel are held back 2.5 s after the spin starts. A lolipop spin
		// costs 2000 and also counts towards the lolipop achievement and daily task; an egg spin
		// costs 50.
		yield return new WaitForSeconds(2.5f);

		Debug.Log("Corotine_UpdateGachaPanel" + iGachaRequestType);
		if(iGachaRequestType == REQUEST_GACHA_LOLIPOP) {
			GameData.LolipopNum -= 2000;
			TDGAUtils.GetInstance().OnPurchase("gacha", 1, 40);
			LogClientConnect.GetInstance().LogBuy(6, 2000);
			AchievementsAttribute acha = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_CONSUME_LOLIPOP);
			acha.currentCount += 2000;
			acha.SaveAttribute();
			
			DailyTaskAttribute dta = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_CONSUME_1000_LOLIPOP);
			// The daily task may be missing from today's set, in which case GetDailyTask returns
			// null and only the achievement counts the spend.
			if(dta != null) {
				dta.currentCount += 2000;
				dta.SaveAttribute();
			}
			UpdateAchievementPanel();
		}
		else if(iGachaRequestType == REQUEST_GACHA_GOLDEGG) {
			GameData.GoldEggNum -= 50;
			TDGAUtils.GetInstance().OnPurchase("gacha", 1, 50);
			LogClientConnect.GetInstance().LogBuy(6, 50);
		}
		UpdateTopPropLabel();
		// Clearing the flag here, after charging, is what lets the spin buttons accept the next
		// click.
		bInGachaProcess = false;
		UpdateGachaResultPanel(o);
	}
	
	private int iGachaClickCount = 0;
	/// <summary>
	/// Re-finds UI Root if the cached reference was lost. It stores the reward type and value for
	/// the confirm handlers and passes this instance so the result panel can call back.
	/// </summary>
	private void UpdateGachaResultPanel(Gacha_Return o) {
		if(uiRoot == null) {
			uiRoot = GameObject.Find("UI Root");
		}
		gachaResultPanel = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Mainscene/Gacha Result Panel"));
		gachaResultDisplayPanel = gachaResultPanel.GetComponent<GachaResultPanel>();
		
		iGachaType = o.gacha_type;
		iGachaValue = o.gacha_value;
		gachaResultDisplayPanel.SetGachaResult(o, this);
	}
	
	/// <summary>
	/// Fades in the background and slides Content to the origin with a slight overshoot.
	/// TimeScaleIndependentUpdate keeps the tween running when timeScale is 0.
	/// </summary>
	private void ShowGachaResultPanel() {
		gachaResultPanel.transform.Find("bg").GetComponent<TweenAlpha>().Play();
		TweenParms param = new TweenParms();
		param.Prop("localPosition", new Vector3(0, 0, 0), false)
			.Ease(EaseType.EaseOutBack, 1, HOTween.defEasePeriod)
			.Delay(0.2f)
			.UpdateType (UpdateType.TimeScaleIndependentUpdate);
		HOTween.To (gachaResultPanel.transform.Find("Content"), 0.4f, param);
	}
	
	private IEnumerator DismissGachaResultEx() {
		yield return new WaitForSeconds(1);
		GameObject.DestroyImmediate(gachaResultPanel);
	}
	
	/// <summary>
	/// gacha result got lolipop confirm click
	/// </summary>
	public void OnGachaLolipopResutConfirmBtnClick(int value) {
		SoundManager.PlaySfxClickButton();
		if(iGachaType == GACHA_TYPE_EGG) {
			GameData.GoldEggNum += value;
		}
		else if(iGachaType == GACHA_TYPE_LOLIPOP) {
			GameData.LolipopNum += value;
		}
		if(mainPanelEnergy == null) {
			mainPanelEnergy = uiRoot.transform.FindChild("Main Panel/Energy").gameObject;
		}
		if(mainPanelLolipop == null) {
			mainPanelLolipop = uiRoot.transform.FindChild("Main Panel/Lolipop").gameObject;
		}
		if(mainPanelGoldegg == null) {
			mainPanelGoldegg = uiRoot.transform.FindChild("Main Panel/Goldegg").gameObject;
		}
		mainPanelEnergy.transform.FindChild("Energy Number").GetComponent<UILabel>().text = GameData.EnergyNum.ToString();
		mainPanelLolipop.transform.FindChild("Lolipop Number").GetComponent<UILabel>().text = GameData.LolipopNum.ToString();
		mainPanelGoldegg.transform.FindChild("Goldegg Number").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
		
		gachaResultDisplayPanel.gameObject.SetActive(false);
		UnityEngine.Object.Destroy(gachaResultDisplayPanel.gameObject);
		gachaResultDisplayPanel = null;
		
		// iGachaClickCount is raised when a spin starts, so after the 3rd spin 3 % 3 == 0 shows
		// the offer and after the 4th it does not.
		if(iGachaClickCount % GACHA_CLICKED_TIME_TO_SHOW_PET_LIBAO == 0) {
			StartCoroutine(ShowPetLibao(0.2f));
		}
	}
	
	/// <summary>
	/// gacha result got powerup confirm click
	/// </summary>
	public void OnGachaPowerupConfirmBtnClick(int value) {
		// save powerup items.
		PowerupItemAttribute attr = PlayerConfig.GetPowerupItem(value);
		// The reward value is a powerup id here, not an amount; the stored count goes up by one.
		int count = 1 + attr.count;
		PlayerConfig.UpdatePowerupItem(value, count);
		gachaResultDisplayPanel.gameObject.SetActive(false);
		UnityEngine.Object.Destroy(gachaResultDisplayPanel.gameObject);
		gachaResultDisplayPanel = null;
		
		if(iGachaClickCount % GACHA_CLICKED_TIME_TO_SHOW_PET_LIBAO == 0) {
			StartCoroutine(ShowPetLibao(0.2f));
		}
	}
	
	/// <summary>
	/// gacha result got pet confirm click
	/// </summary>
	public void OnGachaPetResultUseBtnClick(int value) {
		// Unlocks the pet at level 1, adds it to the pet grid as the pet in use and saves. The
		// result panel is then closed as in the other confirm handlers.
		SoundManager.PlaySfxClickButton();
		PetAttribute pet = PlayerConfig.GetPet(value);
		pet.isLocked = false;
		pet.level = 1;
		
		AddNewPetToPanel(pet, true);
		PlayerConfig.SavePlayerConfig();
		gachaResultDisplayPanel.gameObject.SetActive(false);
		UnityEngine.Object.Destroy(gachaResultDisplayPanel.gameObject);
		gachaResultDisplayPanel = null;
		
		if(iGachaClickCount % GACHA_CLICKED_TIME_TO_SHOW_PET_LIBAO == 0) {
			StartCoroutine(ShowPetLibao(0.2f));
		}
	}
	
	public void OnGachaPetResultBaiBaoBtnClick(int value) {
		// Same as the use button, but the pet is added without becoming the pet in use.
		SoundManager.PlaySfxClickButton();
		PetAttribute pet = PlayerConfig.GetPet(value);
		pet.isLocked = false;
		pet.level = 1;
		
		AddNewPetToPanel(pet, false);
		
		PlayerConfig.SavePlayerConfig();
		gachaResultDisplayPanel.gameObject.SetActive(false);
		UnityEngine.Object.Destroy(gachaResultDisplayPanel.gameObject);
		gachaResultDisplayPanel = null;
		
		if(iGachaClickCount % GACHA_CLICKED_TIME_TO_SHOW_PET_LIBAO == 0) {
			StartCoroutine(ShowPetLibao(0.2f));
		}
	}
	
	/// <summary>
	/// The object name "PetItem_&lt;imagename&gt;_&lt;id&gt;" is what UpdatePetPanel and the click
	/// handlers split on '_' to get the id back. The progress bar is not set here; the
	/// UpdatePetPanel call at the end fills it.
	/// </summary>
	private void AddNewPetToPanel(PetAttribute pet, bool bUse = false) {
		GameObject grid = petPanel.transform.Find("Scroll View/Grid").gameObject;
		UIGrid gridgrid = grid.GetComponent<UIGrid>();
		GameObject obj = NGUITools.AddChild(grid, (GameObject)Resources.Load("UI/Chongwu Item"));
		obj.name = "PetItem_" + pet.imagename + "_" + pet.id;
		string imageName = "fc_" + pet.imagename;
		Debug.Log("t name " + imageName);
		obj.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "fc_" + pet.imagename;
		obj.transform.FindChild("Name").GetComponent<UILabel>().text = pet.displayName + " LV." + (pet.level) + "/" + pet.maxLevel;
		obj.transform.FindChild("Desp").GetComponent<UILabel>().text = pet.bufDesp;
		
		GameObject upgradeBtn = obj.transform.FindChild("Upgrade Button").gameObject;
		UIEventListener.Get(upgradeBtn).onClick = OnPetItemButtonClick;
		GameObject icon = obj.transform.FindChild("Icon").gameObject;
		UIEventListener.Get(icon).onClick = OnPetItemIconClick;
		if(bUse) {
			PlayerConfig.iCurUsedPet = pet.id;
		}
		gridgrid.repositionNow = true;
		UpdatePetPanel();
	}
	
	/// <summary>
	/// Overwrites the local balances with the server's gem, coin and ticket values and shows them.
	/// </summary>
	private void UpdatePlayerLolipop(Player_info info) {
		GameData.GoldEggNum = info.gem;
		GameData.LolipopNum = info.coin;
		GameData.EnergyNum = info.ticket;
		mainPanelEnergy.transform.FindChild("Energy Number").GetComponent<UILabel>().text = info.ticket.ToString();
		mainPanelLolipop.transform.FindChild("Lolipop Number").GetComponent<UILabel>().text = info.coin.ToString();
		mainPanelGoldegg.transform.FindChild("Goldegg Number").GetComponent<UILabel>().text = info.gem.ToString();
	}
	
	/// <summary>
	/// Rebuilds the rank list. Ranks 1 to 3 use their own prefabs, which have no rank label, and
	/// every other entry writes its rank number.
	/// </summary>
	private void UpdateRankPanelData(List<Rank_info> infos) {
		if(rankPanel == null) {
			rankPanel = GameObject.Find("UI Root/Rank Panel");
		}
		GameObject grid = rankPanel.transform.FindChild("Scroll View/Grid").gameObject;
		UIGrid gridgrid = grid.GetComponent<UIGrid>();
		// Destroy takes effect at the end of the frame, so the old rows are still children while
		// the new ones are added below.
		for(int i=0; i<grid.transform.childCount; i++) {
			GameObject obj = grid.transform.GetChild(i).gameObject;
			GameObject.Destroy(obj);
			gridgrid.Reposition();
		}
		for(int i=0; i<infos.Count; i++) {
			Rank_info info = infos[i];
			GameObject rankItem = null;
			if(info.rank == 1) {
				rankItem = NGUITools.AddChild(grid, (GameObject)Resources.Load("UI/RankItem_num1"));
				rankItem.name = "RankItem1";
			}
			else if(info.rank == 2) {
				rankItem = NGUITools.AddChild(grid, (GameObject)Resources.Load("UI/RankItem_num2"));
				rankItem.name = "RankItem2";
			}
			else if(info.rank == 3) {
				rankItem = NGUITools.AddChild(grid, (GameObject)Resources.Load("UI/RankItem_num3"));
				rankItem.name = "RankItem3";
			}
			else {
				rankItem = NGUITools.AddChild(grid, (GameObject)Resources.Load("UI/RankItem"));
				rankItem.name = "RankItem" + (i+1);
				rankItem.transform.FindChild("Player Rank").GetComponent<UILabel>().text = info.rank.ToString();
			}
			rankItem.transform.FindChild("Player Name").GetComponent<UILabel>().text = info.nick_name;
			rankItem.transform.FindChild("Player Score").GetComponent<UILabel>().text = info.week_score.ToString();
			rankItem.transform.FindChild("Player Icon").GetComponent<UISprite>().spriteName = GetPlayerIconName(info.week_charactor_id);
			
			rankItem.transform.FindChild("Player Level").GetComponent<UILabel>().text = "Lv." + info.week_charactor_lv;
			gridgrid.Reposition();
		}
	}
	
	/// <summary>
	/// Returns the children Star0 to Star4 in order. A missing child throws.
	/// </summary>
	private GameObject[] GetStarGroup(GameObject go) {
		GameObject[] star = new GameObject[5];
		star[0] = go.transform.FindChild("Star0").gameObject;
		star[1] = go.transform.FindChild("Star1").gameObject;
		star[2] = go.transform.FindChild("Star2").gameObject;
		star[3] = go.transform.FindChild("Star3").gameObject;
		star[4] = go.transform.FindChild("Star4").gameObject;
		return star;
	}
	
	/// <summary>
	/// Maps character ids 0 to 4 to icon sprite names; any other id gives null.
	/// </summary>
	private string GetPlayerIconName(int id) {
		if(id == 0) {
			return "zhuzhuxia";
		}
		else if(id == 1) {
			return "feifei";
		}
		else if(id == 4) {
			return "chaorenqiang";
		}
		else if(id == 2) {
			return "bobi";
		}
		else if(id == 3) {
			return "xiaodaidai";
		}
		return null;
	}
	
	private IEnumerator InitMainSceneEx() {
		// Timeline after the award tap: a sound at 0.3 s, the panel slides out at 0.6 s and the
		// main UI is built at 1.0 s. The tap guard is released only at the end.
		yield return new WaitForSeconds(0.3f);
		SoundManager.PlaySfxHitContact();
		yield return new WaitForSeconds(0.3f);
		DismissDailyAwardPanel();
		yield return new WaitForSeconds(0.4f);
		InitMainSceneUI();
		bDailyAwardBtnClicked = false;
	}
	
	private void InitMainSceneUI() {
		// Shows the main and character panels and hides the rest. It caches the character buttons
		// and sets the unlock, upgrade and max buttons for the current character, then fills the
		// labels and builds the pet, achievement and settings views.
		mainPanel.SetActive(true);
		juesePanel.SetActive(true);
		petPanel.SetActive(false);
		achievementsPanel.SetActive(false);
		settingPanel.SetActive(false);
		settingSideBar.SetActive(false);
		tousuPanel.SetActive(false);
		
		characterLockIcon = mainPanel.transform.FindChild("Lock");
		unlockButton = mainPanel.transform.FindChild("Unlock Button");
		upgradeButton = mainPanel.transform.FindChild("Upgrade Button");
		upgradeMaxButton = mainPanel.transform.FindChild("Upgrade Max Button");
		characterMaxButton = mainPanel.transform.FindChild("Max Button");
		if(GameData.iCurrentMaxGuanka < 4) {
			endlessButton.GetComponent<UIButton>().enabled = true;
			endlessButton.GetComponent<UISprite>().spriteName = "wujing_btn_disable";
			endlessButton.FindChild("Adventure Button-XP").gameObject.SetActive(false);
		}
		else {
			endlessButton.GetComponent<UIButton>().enabled = true;
			endlessButton.GetComponent<UISprite>().spriteName = "wujing_btn_enable";
			endlessButton.FindChild("Adventure Button-XP").gameObject.SetActive(true);
		}
		
		// GameState.iCurrentCharacter must be a valid index into characterArray.
		characterArray[GameState.iCurrentCharacter].SetActive(true);
		InitDialogue();
		
		CharacterAttribute character = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
		if(!PlayerConfig.bPlayerOwned[GameState.iCurrentCharacter]) {
			// show unlock button
			unlockButton.gameObject.SetActive(true);
			upgradeButton.gameObject.SetActive(false);
			upgradeMaxButton.gameObject.SetActive(false);
		}
		else {
			unlockButton.gameObject.SetActive(false);
			upgradeButton.gameObject.SetActive(true);
			if(character.curLevel == character.maxLevel) {
				characterMaxButton.gameObject.SetActive(true);
				SetPlayAndEndlessBtnPos(true);
			}
			else {
				upgradeMaxButton.gameObject.SetActive(true);
			}
		}
		
		// Both ids start at JUESE_PANEL, so the first side-bar switch flips from the character
		// panel.
		iCurrentPanelId = JUESE_PANEL;
		iLastPanelId = JUESE_PANEL;
		currentPanel = juesePanel;
		lastPanel = juesePanel;
		
		PlayButtonBreath();
		Debug.Log("before call ClientConnet ");
		
		mainPanelLolipop.transform.FindChild("Lolipop Number").GetComponent<UILabel>().text = GameData.LolipopNum.ToString();
		mainPanelGoldegg.transform.FindChild("Goldegg Number").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
		mainPanelEnergy.transform.FindChild("Energy Number").GetComponent<UILabel>().text = GameData.EnergyNum.ToString();

		// The Init... calls cache transforms that the Update... calls just after dereference, so
		// this order must stay.
		InitJuesePanel();
		InitPetPanel();
		InitSettingAndSidePanel();

		UpdateJuesePanel();
		UpdateAchievementPanel();
		UpdatePetPanel();
		UpdateSidebar(JUESE_PANEL);
		
		if(bShopFromJiesuan) {
			// reopen shop if ther user jump from jie suan ui.
			OnPlusLolipopClick();
			bShopFromJiesuan = false;
		}
		
		// Shows the pet model whose name contains the selected pet's imagename and hides every
		// other one.
		PetAttribute pet = PlayerConfig.GetPet(PlayerConfig.iCurUsedPet);
		for(int i=0; i<petArray.Length; i++) {
			if(petArray[i].name.Contains(pet.imagename)) {
				petArray[i].SetActive(true);
			}
			else {
				petArray[i].SetActive(false);
			}
		}
		
		// The gift-pack offer follows 0.8 s after the main UI is built.
		StartCoroutine(ShowGiftPanel(0.8f));
	}
	
	private void SetPlayAndEndlessBtnPos(bool bUp) {
		// A UIRoot manualHeight of 1080 keeps the scene's own positions. Otherwise bUp raises both
		// buttons by 20 units (e.g. play y -221 becomes -201) to make room under the max button.
		UIRoot ui = uiRoot.GetComponent<UIRoot>();
		if(ui.manualHeight == 1080) {
			// iphone6 plus
			return;
		}
		if(!bUp) {
			playButton.localPosition = new Vector3(350, -221, 0);
			endlessButton.localPosition = new Vector3(140, -225, 0);
		}
		else {
			endlessButton.localPosition = new Vector3(140, -205, 0);
			playButton.localPosition = new Vector3(350, -201, 0);
		}
	}
	
	/// <summary>
	/// Same gift-pack offer as at startup, after 0.1 s and with no previous pack id.
	/// </summary>
	public void ShowLibaoPanelEx() {
		StartCoroutine(ShowGiftPanel());
	}
	
	private void InitPetPanel() {
		// Destroys every grid child except the two button containers and adds an item for each
		// unlocked pet. The pet in use gets its Ticker shown.
		GameObject grid = petPanel.transform.Find("Scroll View/Grid").gameObject;
		UIGrid gridgrid = grid.GetComponent<UIGrid>();
		foreach(Transform child in grid.transform) {
			if(!child.name.Contains("Top Button Container") && !child.name.Contains("Libao Button Container")) {
				Destroy(child.gameObject);
			}
		}
		
		foreach(PetAttribute pet in PlayerConfig.pets) {
			if(!pet.isLocked) {
				GameObject obj = NGUITools.AddChild(grid, (GameObject)Resources.Load("UI/Chongwu Item"));
				obj.name = "PetItem_" + pet.imagename + "_" + pet.id;
				obj.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "fc_" + pet.imagename;
				obj.transform.FindChild("Name").GetComponent<UILabel>().text = pet.displayName + " LV." + (pet.level) + "/" + pet.maxLevel;
				obj.transform.FindChild("Desp").GetComponent<UILabel>().text = pet.bufDesp;
				obj.transform.FindChild("Progress Bar").GetComponent<UISlider>().value = (float)pet.level / (float)pet.maxLevel;
				
				GameObject upgradeBtn = obj.transform.FindChild("Upgrade Button").gameObject;
				UIEventListener.Get(upgradeBtn).onClick = OnPetItemButtonClick;
				GameObject icon = obj.transform.FindChild("Icon").gameObject;
				UIEventListener.Get(icon).onClick = OnPetItemIconClick;
				if(PlayerConfig.iCurUsedPet == pet.id) {
					icon.transform.FindChild("Ticker").gameObject.SetActive(true);
				}
				else {
					icon.transform.FindChild("Ticker").gameObject.SetActive(false);
				}
			}
		}
		gridgrid.repositionNow = true;
	}
	
	public void UpdatePetPanel() {
		// Refreshes every "PetItem_" row in place: name with level, progress, max sprite and the
		// in-use ticker. The id comes from the text after the last '_', e.g. "PetItem_dog_12"
		// gives 12, so underscores in imagename are harmless.
		GameObject grid = petPanel.transform.Find("Scroll View/Grid").gameObject;
		UIGrid gridgrid = grid.GetComponent<UIGrid>();
		List<Transform> childList = gridgrid.GetChildListEx();

		foreach(Transform child in childList) {
			string name = child.gameObject.name;
			if(!name.Contains("PetItem_")) {
			}
			else {
				// get id
				string[] str = name.Split('_');
				int id = Convert.ToInt32(str[str.Length-1]);
				PetAttribute pet = PlayerConfig.GetPet(id);
				// The attribute set for the pet's current level is looked up, and its values, not
				// the stored pet's, fill the row.
				PetAttribute petNew = PlayerConfig.GetPetAttribute(pet.id, pet.level);
				
				child.FindChild("Name").GetComponent<UILabel>().text = petNew.displayName + " LV." + (petNew.level) + "/" + petNew.maxLevel;
				child.FindChild("Progress Bar").GetComponent<UISlider>().value = (float)petNew.level / (float)petNew.maxLevel;
				
				if(petNew.level >= petNew.maxLevel) {
					child.FindChild("Upgrade Button").GetComponent<UISprite>().spriteName = "upgrade_pet_item_max";
				}
				else {
					child.FindChild("Upgrade Button").GetComponent<UISprite>().spriteName = "chongwu_shengji2";
				}
				
				GameObject icon = child.FindChild("Icon").gameObject;
				if(PlayerConfig.iCurUsedPet == petNew.id) {
					icon.transform.FindChild("Ticker").gameObject.SetActive(true);
				}
				else {
					icon.transform.FindChild("Ticker").gameObject.SetActive(false);
				}
			}
		}
		gridgrid.repositionNow = true;
	}
	
	/// <summary>
	/// Makes the clicked pet the one in use, saves, and shows the matching pet model.
	/// </summary>
	private void OnPetItemIconClick(GameObject icon) {
		SoundManager.PlaySfxClickButton();
		Transform parent = icon.transform.parent;
		string name = parent.name;
		// get id
		string[] str = name.Split('_');
		string idStr = str[str.Length-1];
		int id = Convert.ToInt32(idStr);
		PlayerConfig.iCurUsedPet = id;
		PlayerConfig.iCurUsedPet = id;
		UpdatePetPanel();
		PlayerConfig.SavePlayerConfig();
		PetAttribute pet = PlayerConfig.GetPet(PlayerConfig.iCurUsedPet);
		for(int i=0; i<petArray.Length; i++) {
			if(petArray[i].name.Contains(pet.imagename)) {
				petArray[i].SetActive(true);
			}
			else {
				petArray[i].SetActive(false);
			}
		}
	}
	
	private int iCurrentUpgradePetId;
	/// <summary>
	/// Records the pet for later upgrade or max purchase. A pet already at max does nothing; if the
	/// price is affordable the gallery opens on that pet, and otherwise the resource pack is
	/// offered.
	/// </summary>
	private void OnPetItemButtonClick(GameObject button) {
		SoundManager.PlaySfxClickButton();
		Transform parent = button.transform.parent;
		string name = parent.name;
		// get id
		string[] str = name.Split('_');
		string idStr = str[str.Length-1];
		int id = Convert.ToInt32(idStr);
		iCurrentUpgradePetId = id;
		PetAttribute attri = PlayerConfig.GetPet(id);
		if(attri.level >= attri.maxLevel) {
			return;
		}
		bool bEnoughToGet = IsEnoughToGet(attri.upgradePriceType, attri.upgradPrice);
		if(bEnoughToGet) {
			UpdatePetPanel();
			OnPetPanelGalleryButtonClick(null, id);
		}
		else {
			StartCoroutine(ShowResLibao(0.1f));
		}
	}
	
	/// <summary>
	/// Builds the upgrade panel for the pet and slides its Content to the origin in 0.3 s.
	/// </summary>
	public void ShowPetUpgradePanel(int petId) {
		UpdatePetUpgradePanel(petId);
		TweenParms param = new TweenParms();
		param.Prop("localPosition", new Vector3(0, 0, 0), false)
			.Ease(EaseType.EaseInBack)
			.UpdateType (UpdateType.TimeScaleIndependentUpdate);
		HOTween.To(petUpgradePanel.transform.Find("Content"), 0.3f, param);		
	}
	
	/// <summary>
	/// Only gold-egg and lolipop prices are checked against balances; any other price type counts
	/// as affordable.
	/// </summary>
	private bool IsEnoughToGet(int type, int price) {
		if(type == ConsumeType.GOLDEGG) {
			if(price > GameData.GoldEggNum) {
				return false;
			}
		}
		else if(type == ConsumeType.LOLIPOP) {
			if(price > GameData.LolipopNum) {
				return false;
			}
		}
		return true;
	}
	
	public void OnPetUpgradePanelConfirmClick(GameObject button) {
		// Charges the upgrade price of the pet in iCurrentUpgradePetId and raises its level by
		// one. A pet already at max returns at once, and an unaffordable price destroys the panel
		// and offers the resource pack.
		SoundManager.PlaySfxClickButton();
		PetAttribute pet = PlayerConfig.GetPet(iCurrentUpgradePetId);
		Debug.Log("pet attribut " + pet.level);
		if(pet.level >= pet.maxLevel) {
			return;
		}
		bool bEnoughToGet = true;
		if(pet.upgradePriceType == ConsumeType.LOLIPOP) {
			if(pet.upgradPrice > GameData.LolipopNum) {
				bEnoughToGet = false;
			}
		}
		else if(pet.upgradePriceType == ConsumeType.GOLDEGG) {
			if(pet.upgradPrice > GameData.GoldEggNum) {
				bEnoughToGet = false;
			}
		}
		if(bEnoughToGet) {
			if(pet.upgradePriceType == ConsumeType.LOLIPOP) {
				GameData.LolipopNum -= pet.upgradPrice;
				// Analytics receive the lolipop price divided by 50, while an egg price below is
				// sent unchanged.
				TDGAUtils.GetInstance().OnPurchase("pet upgrade", 1, (double)pet.upgradPrice / 50);
				LogClientConnect.GetInstance().LogBuy(4, pet.id);
				AchievementsAttribute acha = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_CONSUME_LOLIPOP);
				acha.currentCount += pet.upgradPrice;
				acha.SaveAttribute();
				
				DailyTaskAttribute dta = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_CONSUME_1000_LOLIPOP);
				if(dta != null) {
					dta.currentCount += pet.upgradPrice;
					dta.SaveAttribute();
				}
				UpdateAchievementPanel();
			}
			else if(pet.upgradePriceType == ConsumeType.GOLDEGG) {
				GameData.GoldEggNum -= pet.upgradPrice;
				TDGAUtils.GetInstance().OnPurchase("pet upgrade", 1, pet.upgradPrice);
				LogClientConnect.GetInstance().LogBuy(4, pet.id);
			}
			UpdateTopPropLabel();
		}
		else {
			StartCoroutine(ShowResLibao(0.1f));
			Destroy(petUpgradePanel.gameObject);
			return;
		}
		
		pet.level++;
		// Looks up the attributes for the new level; the returned value is not kept here.
		PlayerConfig.GetPetAttribute(pet.id, pet.level);
		UpdatePetPanel();
		PlayerConfig.SavePlayerConfig();
	}
	
	/// <summary>
	/// Starts the max-upgrade payment; "112" leads OnPaySuccess to max the pet in
	/// iCurrentUpgradePetId.
	/// </summary>
	public void OnPetUpgradeMaxBtnClick(GameObject button) {
		SoundManager.PlaySfxClickButton();
		string paySuccessEvent = "GameGUI|OnPaySuccess|";
		AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.MaxUpgrade, paySuccessEvent + "112", "");
	}
	
	public void OnPetUpgradePanelCloseClick(GameObject button) {
		// Slides Content up to y 950 over 0.3 s. The panel is destroyed after 0.2 s by the
		// coroutine, before the slide ends.
		SoundManager.PlaySfxClickButton();

		TweenParms param = new TweenParms();
		param.Prop("localPosition", new Vector3(0, 950, 0), false)
			.Ease(EaseType.EaseInBack)
			.UpdateType (UpdateType.TimeScaleIndependentUpdate);
		HOTween.To(petUpgradePanel.transform.Find("Content"), 0.3f, param);	
		StartCoroutine(DismissPetUpgradePanelEx());
	}
	
	private IEnumerator DismissPetUpgradePanelEx() {
		// With the pet gallery open the user stays there; otherwise the UI goes back to the
		// character panel.
		yield return new WaitForSeconds(0.2f);
		Destroy(petUpgradePanel);
		if(petGalleryPanel != null && petGalleryPanel.activeSelf) {
			// do not return if pet gallery is on.
		}
		else {
			OnShopBackBtnClick();
		}
	}
	
	/// <summary>
	/// Closes the upgrade panel the same way and then opens the gacha machine, destroying the
	/// gallery too.
	/// </summary>
	public void OnPetUpgradeChoujiangClick(GameObject button) {
		SoundManager.PlaySfxClickButton();
		TweenParms param = new TweenParms();
		param.Prop("localPosition", new Vector3(0, 950, 0), false)
			.Ease(EaseType.EaseInBack)
			.UpdateType (UpdateType.TimeScaleIndependentUpdate);
		HOTween.To(petUpgradePanel.transform.Find("Content"), 0.3f, param);	
		StartCoroutine(DismissPetUpgradePanelShowChoujiang());
	}
	
	public void OnPetGalleryChoujiangclick() {
		Destroy(petGalleryPanel);
		OnGachaBtnClick();
	}
	
	private IEnumerator DismissPetUpgradePanelShowChoujiang() {
		yield return new WaitForSeconds(0.2f);
		Destroy(petUpgradePanel);
		Destroy(petGalleryPanel);
		OnGachaBtnClick();
	}
	
	private void UpdateJuesePanel() {
		// Fills the character panel from PlayerConfig.players for the current character. Each
		// bar's value is cur/max, and its width is the maximum scaled against a cap and clamped to
		// 1.
		string curLevel = "LV. " + PlayerConfig.players[GameState.iCurrentCharacter].curLevel + " [b]" + jueseName[GameState.iCurrentCharacter] + "[/b]";
		levelLabel.GetComponent<UILabel>().text = curLevel;
		
		// life bar
		string life = PlayerConfig.players[GameState.iCurrentCharacter].curHP.ToString();
		lifeLowLabel.GetComponent<UILabel>().text = life;
		lifeHighLabel.GetComponent<UILabel>().text = PlayerConfig.players[GameState.iCurrentCharacter].nextHP.ToString();
		lifeProgressBar.GetComponent<UISlider>().value = (float)PlayerConfig.players[GameState.iCurrentCharacter].curHP / (float)PlayerConfig.players[GameState.iCurrentCharacter].maxHP;
		// The width shows how high this character's maximum goes: maxHP 300 gives a scale of 0.75,
		// and 400 or more fills the full width.
		float lifetmpScale = (float)PlayerConfig.players[GameState.iCurrentCharacter].maxHP / 400;
		if(lifetmpScale > 1) lifetmpScale = 1;
		lifeProgressBar.localScale = new Vector3(lifetmpScale, 1, 1);
		
		// lolipop bar
		string lolipop = (PlayerConfig.players[GameState.iCurrentCharacter].curLolipopBuf * 100) + "%";
		lolipopLowLabel.GetComponent<UILabel>().text = lolipop;
		lolipopHighLabel.GetComponent<UILabel>().text = (PlayerConfig.players[GameState.iCurrentCharacter].nextLolipopBuf * 100) + "%";
		lolipopProgressBar.GetComponent<UISlider>().value = PlayerConfig.players[GameState.iCurrentCharacter].curLolipopBuf / PlayerConfig.players[GameState.iCurrentCharacter].maxLolipopoBuf;
		// Same idea with a 0.65 cap, e.g. a maximum lolipop buff of 0.39 gives a width of 0.6. The
		// score bar below uses 0.8.
		float lolipoptmpScale = PlayerConfig.players[GameState.iCurrentCharacter].maxLolipopoBuf / 0.65f;
		if(lolipoptmpScale > 1) lolipoptmpScale = 1;
		lolipopProgressBar.localScale = new Vector3(lolipoptmpScale, 1, 1);
		
		// score bar
		string score = PlayerConfig.players[GameState.iCurrentCharacter].curScoreBuf * 100 + "%";
		scoreLowLabel.GetComponent<UILabel>().text = score;
		scoreHighLabel.GetComponent<UILabel>().text = PlayerConfig.players[GameState.iCurrentCharacter].nextScoreBuf * 100 + "%";
		scoreProgressBar.GetComponent<UISlider>().value = PlayerConfig.players[GameState.iCurrentCharacter].curScoreBuf / PlayerConfig.players[GameState.iCurrentCharacter].maxScoreBuf;
		float scoretmpScale = PlayerConfig.players[GameState.iCurrentCharacter].maxScoreBuf / 0.8f;
		if(scoretmpScale > 1) scoretmpScale = 1;
		scoreProgressBar.localScale = new Vector3(scoretmpScale, 1, 1);
		
		// special skill
		specialSkillLabel.GetComponent<UILabel>().text = "特殊技能：" + PlayerConfig.players[GameState.iCurrentCharacter].skillDesp;
		// An unowned character shows the lock and unlock button and hides all upgrade buttons. An
		// owned one at max level shows only the max badge, and the rest show upgrade buttons
		// priced in their currency.
		if(!PlayerConfig.bPlayerOwned[GameState.iCurrentCharacter]) {
			// show unlock button
			characterLockIcon.gameObject.SetActive(true);
			unlockButton.gameObject.SetActive(true);
			upgradeButton.gameObject.SetActive(false);
			upgradeMaxButton.gameObject.SetActive(false);
			characterMaxButton.gameObject.SetActive(false);
			SetPlayAndEndlessBtnPos(false);
		}
		else {
			characterLockIcon.gameObject.SetActive(false);
			unlockButton.gameObject.SetActive(false);
			upgradeButton.gameObject.SetActive(true);
			if(PlayerConfig.players[GameState.iCurrentCharacter].curLevel == PlayerConfig.players[GameState.iCurrentCharacter].maxLevel) {
				upgradeButton.gameObject.SetActive(false);
				upgradeMaxButton.gameObject.SetActive(false);
				characterMaxButton.gameObject.SetActive(true);
				SetPlayAndEndlessBtnPos(true);
			}
			else {
				upgradeButton.gameObject.SetActive(true);
				upgradeMaxButton.gameObject.SetActive(true);
				characterMaxButton.gameObject.SetActive(false);
				SetPlayAndEndlessBtnPos(false);
				int type = PlayerConfig.players[GameState.iCurrentCharacter].upgradePriceType;
				int price = PlayerConfig.players[GameState.iCurrentCharacter].upgradPrice;
				upgradeButton.GetComponent<UIButton>().enabled = true;
				if(type == ConsumeType.LOLIPOP) {
					upgradeButton.GetComponent<UIButton>().normalSprite = "upgrade_cha_lolipop";
					upgradeButton.GetComponent<UISprite>().spriteName = "upgrade_cha_lolipop";
					upgradeButton.transform.FindChild("Price").GetComponent<UILabel>().text = price.ToString();
				}
				else if(type == ConsumeType.GOLDEGG) {
					upgradeButton.GetComponent<UIButton>().normalSprite = "upgrade_cha_gold";
					upgradeButton.GetComponent<UISprite>().spriteName = "upgrade_cha_gold";
					upgradeButton.transform.FindChild("Price").GetComponent<UILabel>().text = price.ToString();
				}
				upgradeButton.transform.FindChild("Price").gameObject.SetActive(true);
			}
		}
		UpdateWulinIcon();
	}
	
	/// <summary>
	/// With bCreate false the existing petUpgradePanel is reused, so it must already exist. The
	/// method binds the buttons and picks one of three states: locked (gacha button), max (use
	/// button and stamp) or upgradable (upgrade and max buttons).
	/// </summary>
	public void UpdatePetUpgradePanel(int petId, bool bCreate = true) {
		if(bCreate) {
			petUpgradePanel = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Mainscene/Pet Upgrade Panel"));
		}
		petUpgradeName = petUpgradePanel.transform.FindChild("Content/Name");
		petUpgradeClass = petUpgradePanel.transform.FindChild("Content/Class");
		petUpgradeLevelProgressBar = petUpgradePanel.transform.FindChild("Content/Level Progress Bar");
		petUpgradeLowLevel = petUpgradePanel.transform.FindChild("Content/Low Level Text");
		petUpgradeHighLevel = petUpgradePanel.transform.FindChild("Content/High Level Text");
		petUpgradeSkillProgressBar = petUpgradePanel.transform.FindChild("Content/Skill Progress Bar");
		// The field and child names are crossed, and so are the text assignments further down, so
		// the child "High Skill Text" shows the next value and "Low Skill Text" the current one.
		petUpgradeLowSkill = petUpgradePanel.transform.FindChild("Content/High Skill Text");
		petUpgradeHighSkill = petUpgradePanel.transform.FindChild("Content/Low Skill Text");
		petUpgradeSkillDesp = petUpgradePanel.transform.FindChild("Content/Skill Desp");
		petUpgradeCost = petUpgradePanel.transform.FindChild("Content/Skill Cost");
		petUpgradeButton = petUpgradePanel.transform.FindChild("Content/Upgrade Button");
		UIEventListener.Get(petUpgradeButton.gameObject).onClick = OnPetUpgradePanelConfirmClick;
		petUpgradeMaxButton = petUpgradePanel.transform.FindChild("Content/Max Button");
		UIEventListener.Get(petUpgradeMaxButton.gameObject).onClick = OnPetUpgradeMaxBtnClick;
		petUpgradeCloseButton = petUpgradePanel.transform.FindChild("BackBtn");
		UIEventListener.Get(petUpgradeCloseButton.gameObject).onClick = OnPetUpgradePanelCloseClick;
		petUpgradeMaxStamp = petUpgradePanel.transform.FindChild("Content/Max Stamp");
		petUpgradeUseBtn = petUpgradePanel.transform.FindChild("Content/Use Button");
		// The use button is bound to the close handler, because the selection has already changed
		// by this point.
		UIEventListener.Get(petUpgradeUseBtn.gameObject).onClick = OnPetUpgradePanelCloseClick;
		petUpgradeChoujiangBtn = petUpgradePanel.transform.FindChild("Content/Choujiang Button");
		UIEventListener.Get(petUpgradeChoujiangBtn.gameObject).onClick = OnPetUpgradeChoujiangClick;
		petUpgradePanelBg = petUpgradePanel.transform.FindChild("bg");
		// The panel's own background is shown only over an open gallery.
		if(petGalleryPanel != null && petGalleryPanel.activeSelf) {
			petUpgradePanelBg.gameObject.SetActive(true);
		}
		
		PetAttribute attri = PlayerConfig.GetPet(petId);
		string petImg = "Content/" + attri.imagename;
		if(attri.isLocked) {
			// enable choujiang
			petUpgradeButton.gameObject.SetActive(false);
			petUpgradeMaxButton.gameObject.SetActive(false);
			petUpgradeUseBtn.gameObject.SetActive(false);
			petUpgradeMaxStamp.gameObject.SetActive(false);
			petUpgradeChoujiangBtn.gameObject.SetActive(true);
		}
		else if(attri.level >= attri.maxLevel) {
			// enable use
			petUpgradeButton.gameObject.SetActive(false);
			petUpgradeMaxButton.gameObject.SetActive(false);
			petUpgradeUseBtn.gameObject.SetActive(true);
			petUpgradeMaxStamp.gameObject.SetActive(true);
		}
		else {
			// enable upgrade && max
			petUpgradeButton.gameObject.SetActive(true);
			petUpgradeMaxButton.gameObject.SetActive(true);
			petUpgradeUseBtn.gameObject.SetActive(false);
			petUpgradeMaxStamp.gameObject.SetActive(false);
		}
		// Every pet's image child is hidden first, so each pet in PlayerConfig.pets needs a
		// "Content/<imagename>" child or FindChild returns null and this throws.
		foreach(PetAttribute pet in PlayerConfig.pets) {
			string petNames = "Content/" + pet.imagename;
			petUpgradePanel.transform.FindChild(petNames).gameObject.SetActive(false);
		}
		petUpgradePanel.transform.FindChild(petImg).gameObject.SetActive(true);
		petUpgradeName.GetComponent<UILabel>().text = attri.displayName;
		// The class sprite follows the first letter found in classStr, tested in the order a, b,
		// c, s. A string with none of them leaves the sprite unchanged.
		if(attri.classStr.Contains("a")) {
			petUpgradeClass.GetComponent<UISprite>().spriteName = "chongwu_class_a";
		}
		else if(attri.classStr.Contains("b")) {
			petUpgradeClass.GetComponent<UISprite>().spriteName = "chongwu_class_b";
		}
		else if(attri.classStr.Contains("c")) {
			petUpgradeClass.GetComponent<UISprite>().spriteName = "chongwu_class_c";
		}
		else if(attri.classStr.Contains("s")) {
			petUpgradeClass.GetComponent<UISprite>().spriteName = "chongwu_class_s";
		}
		petUpgradeLowLevel.GetComponent<UILabel>().text = "Lv." + attri.level;
		
		if(attri.level < attri.maxLevel) {
			petUpgradeHighLevel.GetComponent<UILabel>().text = "Lv." + (attri.level+1);
		}
		else {
			petUpgradeHighLevel.GetComponent<UILabel>().text = "Lv." + attri.maxLevel;
		}
		petUpgradeLevelProgressBar.GetComponent<UISlider>().value = (float)attri.level / (float)attri.maxLevel;
		
		// A buff type not listed below leaves cur and next at 0.
		float cur = 0;
		float next = 0;
		float max = attri.maxbuf;
		if(attri.bufType == PetBufType.LOLIPOPBUF) {
			cur = attri.curLolipopbuf;
			next = attri.nextLolipopbuf;
		}
		else if(attri.bufType == PetBufType.SCOREBUF) {
			cur = attri.curScorebuf;
			next = attri.nextScorebuf;
		}
		else if(attri.bufType == PetBufType.ENERGYBUF) {
			// 体力恢复
			cur = attri.curEnergyBuf;
			next = attri.nextEnergyBuf;
		}
		else if(attri.bufType == PetBufType.EXTRAGETBUF) {
			// 金蛋+
			cur = attri.curExtraGem;
			next = attri.nextExtrGem;
		}
		else if(attri.bufType == PetBufType.DAILYLOGIN_LOLIPOP_BUF) {
			// 棒棒糖+
			cur = attri.curDailyLoginLolipop;
			next = attri.nextDailyLoginLolipop;
		}
		else if(attri.bufType == PetBufType.DAILYLOGIN_BUF) {
			// 每日登陆
			cur = attri.curDailyLoginBuf;
			next = attri.nextDailyLoginBuf;
		}
		else if(attri.bufType == PetBufType.ENERGY_SLOW_BUF) {
			// 体力消耗
			cur = attri.curSlowEnergy;
			next = attri.nextSlowEnergy;
		}
		else if(attri.bufType == PetBufType.GOLDEGG_BUF) {
			// 金蛋+
			cur = attri.curDailyLoginEgg;
			next = attri.nextDailyLognEgg;
		}
		else if(attri.bufType == PetBufType.XUEPING_BUF) {
			// 治愈药水
			cur = attri.curXuepingBuf;
			next = attri.nextXuepingBuf;
		}
		petUpgradeLowSkill.GetComponent<UILabel>().text = ((next * 100f) + "%");
		petUpgradeHighSkill.GetComponent<UILabel>().text = ((cur * 100f) + "%");
		// A maxbuf of 0 gives a float division by zero, which yields Infinity or NaN rather than
		// an exception.
		petUpgradeSkillProgressBar.GetComponent<UISlider>().value = cur / max;
		string curStr = ((100 * cur) + "%");
		
		petUpgradeSkillDesp.GetComponent<UILabel>().text = "技能描述：" + attri.bufDesp + " " + curStr;
		
		petUpgradeCost.GetComponent<UILabel>().text = "升级花费：" + attri.upgradPrice;
		if(attri.level >= attri.maxLevel) {
			petUpgradeButton.GetComponent<UIButton>().normalSprite = "upgrade_pet_max";
			petUpgradeButton.GetComponent<UIButton>().enabled = false;
			petUpgradeButton.GetComponent<UISprite>().spriteName = "upgrade_pet_max";
			
			petUpgradeButton.transform.FindChild("Price").gameObject.SetActive(false);
		}
		else {
			petUpgradeButton.GetComponent<UIButton>().enabled = true;
			if(attri.upgradePriceType == ConsumeType.LOLIPOP) {
				petUpgradeButton.GetComponent<UIButton>().normalSprite = "upgrade_pet_lolipop";
				petUpgradeButton.GetComponent<UISprite>().spriteName = "upgrade_pet_lolipop";
				
				petUpgradeButton.transform.FindChild("Price").GetComponent<UILabel>().text = attri.upgradPrice + "";
			}
			else if(attri.upgradePriceType == ConsumeType.GOLDEGG) {
				petUpgradeButton.GetComponent<UIButton>().normalSprite = "upgrade_pet_gold";
				petUpgradeButton.GetComponent<UISprite>().spriteName = "upgrade_cha_gold";
				
				petUpgradeButton.transform.FindChild("Price").GetComponent<UILabel>().text = attri.upgradPrice + "";
			}
			
			petUpgradeButton.transform.FindChild("Price").gameObject.SetActive(true);
		}
		
		// Stores the price and the pet for OnPaySuccess and the shared consume fields.
		iCurrentConsumeType = attri.upgradePriceType;
		iCurrentConsume = attri.upgradPrice;
		iCurrentUpgradePetId = petId;
	}
	
	/// <summary>
	/// Characters the upgrade button click.
	/// </summary>
	public void OnCharacterUpgradeButtonClick() {
		// Switches to the character panel first, which does nothing if it is already shown. The
		// price comes from the attributes at the current level and is charged directly without a
		// popup; the character then goes up one level and the labels are refreshed.
		OnJueseBtnClick();
		SoundManager.PlaySfxClickButton();
		CharacterAttribute attri = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
		CharacterAttribute attri2 = PlayerConfig.GetCharacterAttribute(attri.id, attri.curLevel);
		bool bEnoughToGet = true;
		if(attri2.upgradePriceType == ConsumeType.LOLIPOP) {
			if(attri2.upgradPrice > GameData.LolipopNum) {
				bEnoughToGet = false;
			}
		}
		else if(attri2.upgradePriceType == ConsumeType.GOLDEGG) {
			if(attri2.upgradPrice > GameData.GoldEggNum) {
				bEnoughToGet = false;
			}
		}
		if(bEnoughToGet) {
			if(attri2.upgradePriceType == ConsumeType.LOLIPOP) {
				GameData.LolipopNum -= attri2.upgradPrice;
				TDGAUtils.GetInstance().OnPurchase("character upgrade" , 1, (double)attri2.upgradPrice / 50);
				LogClientConnect.GetInstance().LogBuy(2, attri2.id);
				AchievementsAttribute acha = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_CONSUME_LOLIPOP);
				acha.currentCount += attri2.upgradPrice;
				acha.SaveAttribute();
				
				DailyTaskAttribute dta = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_CONSUME_1000_LOLIPOP);
				if(dta != null) {
					dta.currentCount += attri2.upgradPrice;
					dta.SaveAttribute();
				}
				UpdateAchievementPanel();
			}
			else if(attri2.upgradePriceType == ConsumeType.GOLDEGG) {
				GameData.GoldEggNum -= attri2.upgradPrice;
				TDGAUtils.GetInstance().OnPurchase("character upgrade", 1, attri2.upgradPrice);
				LogClientConnect.GetInstance().LogBuy(2, attri2.id);
			}
			PlayerConfig.UpgradeCharacter(attri2.id, attri2.curLevel+1);
			PlayerConfig.SavePlayerConfig();
			UpdateJuesePanel();
			UpdateTopPropLabel();
		}
		else {
			StartCoroutine(ShowResLibao(0.1f));
		}
	}
	
	/// <summary>
	/// characters the unlock button click.
	/// </summary>
	public void OnCharacterUnlockBtnClick() {
		// Money-priced characters start a payment only for ids 1 and 4, and any other id returns
		// without action. Currency prices open the confirm popup, and
		// OnCharacterUpgradeConfirmClick tests and charges the balance again.
		OnJueseBtnClick();
		SoundManager.PlaySfxClickButton();
		CharacterAttribute attri = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
		bool bEnoughToGet = true;
		if(attri.ownPriceType == ConsumeType.GOLDEGG) {
			if(attri.ownPrice > GameData.GoldEggNum) {
				bEnoughToGet = false;
			}
		}
		else if(attri.ownPriceType == ConsumeType.LOLIPOP) {
			if(attri.ownPrice > GameData.LolipopNum) {
				bEnoughToGet = false;
			}
		}
		else if(attri.ownPriceType == ConsumeType.RMB) {
			string paySuccessEvent = "GameGUI|OnPaySuccess|";
			if(GameState.iCurrentCharacter == 1) {
				AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.FeiFei, paySuccessEvent + "106", "");
			}
			else if(GameState.iCurrentCharacter == 4) {
				AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.CRQ, paySuccessEvent + "107", "");
			}
			return;
		}
		UpdateCharacterUpgradePanel(attri.ownPriceType, attri.ownPrice, true);
		bPopupIsUnLock = true;
		StartCoroutine(ShowCharacterUpgradePanel());
	}
	
	/// <summary>
	/// Starts the max-upgrade payment; "111" leads OnPaySuccess to max the character on screen.
	/// </summary>
	public void OnCharacterUpgradeMaxBtnClick() {
		SoundManager.PlaySfxClickButton();
		string paySuccessEvent = "GameGUI|OnPaySuccess|";
		AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.MaxUpgrade, paySuccessEvent + "111", "");
	}
	
	private void UpdateCharacterUpgradePanel(int upgradePriceType, int upgradePrice, bool bunLock = false) {
		// Sets the popup text, title and currency icon and stores price and type for the confirm
		// handler. The label and icon are then laid out as one centred row.
		Transform title = upgradePopupContent.transform.FindChild("titleName");
		string textName = null;
		if(bunLock) {
			textName = "upgrade_popup_title_unlock";
		}
		else {
			textName = "upgrade_popup_title_shengji";
		}
		title.GetComponent<UISprite>().spriteName = textName;
		int pwidth = title.GetComponent<UISprite>().GetAtlasSprite().width;
		int pheight = title.GetComponent<UISprite>().GetAtlasSprite().height;
		// The title sprite is drawn 1.5 times its atlas size, e.g. 120x40 becomes 180x60.
		pwidth = (int)(pwidth * 1.5f);
		pheight = (int)(pheight * 1.5f);
		title.GetComponent<UISprite>().SetDimensions(pwidth, pheight);
		
		Transform label = upgradePopupContent.transform.FindChild("Label");
		if(bunLock) {
			label.GetComponent<UILabel>().text = "本次解锁将花费" + upgradePrice;
		}
		else {
			label.GetComponent<UILabel>().text = "本次升级将花费" + upgradePrice;
		}
		Vector2 labelSize = label.GetComponent<UILabel>().localSize;
		Transform unit = upgradePopupContent.transform.FindChild("Unit");
		if(upgradePriceType == ConsumeType.GOLDEGG) {
			label.GetComponent<UILabel>().text += "X";
			unit.GetComponent<UISprite>().spriteName = "upgrade_goldegg";
			iCurrentConsumeType = upgradePriceType;
		}
		else if(upgradePriceType == ConsumeType.LOLIPOP) {
			label.GetComponent<UILabel>().text += "X";
			unit.GetComponent<UISprite>().spriteName = "upgrade_lolipop";
			iCurrentConsumeType = upgradePriceType;
		}
		else if(upgradePriceType == ConsumeType.RMB) {
			label.GetComponent<UILabel>().text += "元";
			unit.gameObject.SetActive(false);
			iCurrentConsumeType = upgradePriceType;
		}
		iCurrentConsume = upgradePrice;
		int uwidth = unit.GetComponent<UISprite>().GetAtlasSprite().width;
		int uheight = unit.GetComponent<UISprite>().GetAtlasSprite().height;
		unit.GetComponent<UISprite>().SetDimensions(uwidth, uheight);
		
		// Row layout, e.g. label width 200 and icon width 40: value = 250, label x = -125 + 100 +
		// 10 = -15, icon x = -15 + 100 + 10 + 20 = 115. For a money price the icon is hidden and
		// its width is removed from value.
		int value = (int)labelSize.x + 10 + uwidth;
		if(upgradePriceType == ConsumeType.RMB) {
			value -= uwidth;
		}
		Vector3 pos = label.transform.localPosition;
		pos.x = -value / 2 + labelSize.x / 2 + 10;
		label.transform.localPosition = pos;
		
		Vector3 pos2 = unit.transform.localPosition;
		pos2.x = pos.x + labelSize.x / 2 + 10 + uwidth / 2;
		unit.transform.localPosition = pos2;
	}
	
	/// <summary>
	/// The 0.05 s wait lets the popup text and layout be set before it shows. Content then slides
	/// in with a 0.2 s delay.
	/// </summary>
	private IEnumerator ShowCharacterUpgradePanel() {
		yield return new WaitForSeconds(0.05f);
		ShowHideBlurBg(true);
		upgradePopup.SetActive(true);
		TweenParms param = new TweenParms();
		param.Prop("localPosition", new Vector3(0, 0, 0), false)
			.Ease(EaseType.EaseOutBack)
				.Delay(0.2f)
			.UpdateType (UpdateType.TimeScaleIndependentUpdate);
		HOTween.To (upgradePopupContent.transform, 0.3f, param);
	}
	
	public void OnCharacterUpgradeConfirmClick() {
		// The popup closes first. A short balance offers the resource pack and returns without
		// charging. Otherwise the price is taken and the character is unlocked or upgraded by
		// bPopupIsUnLock; only lolipop spends count towards the achievement and daily task, and a
		// money type changes nothing but the labels.
		SoundManager.PlaySfxClickButton();
		DismissUpgradePopup();
		if(iCurrentConsumeType == ConsumeType.LOLIPOP) {
			if(GameData.LolipopNum < iCurrentConsume) {
				StartCoroutine(ShowResLibao(0.1f));
				return;
			}
			GameData.LolipopNum -= iCurrentConsume;
			LogClientConnect.GetInstance().LogBuy(1, GameState.iCurrentCharacter);
			TDGAUtils.GetInstance().OnPurchase("character upgrade", 1, (double)iCurrentConsume / 50);
			if(!bPopupIsUnLock) {
				CharacterAttribute attri = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
				PlayerConfig.UpgradeCharacter(attri.id, attri.curLevel+1);
				UpdateJuesePanel();
				PlayerConfig.SavePlayerConfig();
			}
			else {
				PlayerConfig.bPlayerOwned[GameState.iCurrentCharacter] = true;
				CharacterAttribute attri = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
				PlayerConfig.UnlockCharacter(attri.id);
				UpdateJuesePanel();
				PlayerConfig.SavePlayerConfig();
			}
			AchievementsAttribute acha = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_CONSUME_LOLIPOP);
			acha.currentCount += iCurrentConsume;
			acha.SaveAttribute();
			
			DailyTaskAttribute dta = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_CONSUME_1000_LOLIPOP);
			if(dta != null) {
				dta.currentCount += iCurrentConsume;
				dta.SaveAttribute();
			}
			UpdateAchievementPanel();
		}
		else if(iCurrentConsumeType == ConsumeType.GOLDEGG) {
			if(GameData.GoldEggNum < iCurrentConsume) {
				StartCoroutine(ShowResLibao(0.1f));
				return;
			}
			GameData.GoldEggNum -= iCurrentConsume;
			LogClientConnect.GetInstance().LogBuy(1, GameState.iCurrentCharacter);
			TDGAUtils.GetInstance().OnPurchase("character upgrade", 1, (double)iCurrentConsume / 50);
			if(!bPopupIsUnLock) {
				CharacterAttribute attri = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
				PlayerConfig.UpgradeCharacter(attri.id, attri.curLevel+1);
				UpdateJuesePanel();
				PlayerConfig.SavePlayerConfig();
			}
			else {
				PlayerConfig.bPlayerOwned[GameState.iCurrentCharacter] = true;
				CharacterAttribute attri = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
				PlayerConfig.UnlockCharacter(attri.id);
				UpdateJuesePanel();
				PlayerConfig.SavePlayerConfig();
			}
		}
		mainPanelLolipop.transform.FindChild("Lolipop Number").GetComponent<UILabel>().text = GameData.LolipopNum.ToString();
		mainPanelGoldegg.transform.FindChild("Goldegg Number").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
	}
	
	/// <summary>
	/// Rewrites the three top-bar numbers from GameData. Many purchase paths call it after changing
	/// balances.
	/// </summary>
	public void UpdateTopPropLabel() {
		mainPanelLolipop.transform.FindChild("Lolipop Number").GetComponent<UILabel>().text = GameData.LolipopNum.ToString();
		mainPanelGoldegg.transform.FindChild("Goldegg Number").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
		mainPanelEnergy.transform.FindChild("Energy Number").GetComponent<UILabel>().text = GameData.EnergyNum.ToString();
	}
	
	public void OnCharacterUpgradeCancelClick() {
		SoundManager.PlaySfxClickButton();
		DismissUpgradePopup();
	}
	
	/// <summary>
	/// Opens the pet gallery on pet 12, the same default id OnPetPanelGalleryButtonClick uses.
	/// </summary>
	public void OnPetGalleryInPetPanelClick() {
		OnPetPanelGalleryButtonClick(null, 12);
	}
	
	public void OnPetPanelGalleryButtonClick(GameObject button, int id = 12) {
		// Hides the main panel, both panel references and the character model before creating the
		// gallery. An open gacha panel is destroyed, so the gallery's back button returns to the
		// pet panel.
		SoundManager.PlaySfxClickButton();
		mainPanel.SetActive(false);
		lastPanel.SetActive(false);
		currentPanel.SetActive(false);
		characterArray[GameState.iCurrentCharacter].SetActive(false);
		petGalleryPanel = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Mainscene/Pet Gallery Panel"));
		petGalleryPanel.GetComponent<PetGalleryPanel>().SetId(id);
		petGalleryPanel.GetComponent<PetGalleryPanel>().SetMianscene(this);		
		GameObject back = petGalleryPanel.transform.FindChild("Back Button").gameObject;
		UIEventListener.Get(back).onClick = OnPetGalleryBackButtonClick;
		if(gachaPanel != null && gachaPanel.activeSelf) {
			gachaPanel.SetActive(false);
			GameObject.Destroy(gachaPanel);
		}
		SoundManager.SetMusicVolume(0.66f);
	}
	
	/// <summary>
	/// Returns from the gallery to the pet panel. The rotation is reset to zero because a panel
	/// left half-flipped by SwitchPanels would face away.
	/// </summary>
	public void OnPetGalleryBackButtonClick(GameObject button) {
		SoundManager.PlaySfxClickButton();
		
		Destroy(petGalleryPanel);
		ShowHideShopPanel(false);
		mainPanel.SetActive(true);
		mainSideBar.SetActive(true);
		juesePanel.SetActive(false);
		characterArray[GameState.iCurrentCharacter].SetActive(true);
		petPanel.SetActive(true);
		achievementsPanel.SetActive(false);
		tousuPanel.SetActive(false);
		settingPanel.SetActive(false);
		settingSideBar.SetActive(false);
		petPanel.transform.localEulerAngles = new Vector3(0, 0, 0);
		iCurrentPanelId = PET_PANEL;
		iLastPanelId = PET_PANEL;
	}
	
	
	public void OnUpgradeConfirmButtonClick() {
		// For the character and daoju popups, the owned count or daoju level is raised first and
		// the charge follows by consume type. A short lolipop balance offers the resource pack.
		// The not-enough popup closes and moves on to the shop.
		if(iPopupId == POPUP_CHARACTER) {
			GameData.characterOwned[GameState.iCurrentCharacter]++;
			UpdateJuesePanel();
			DismissUpgradePopup();
			if(iCurrentConsumeType == CONSUMETYPE_LOLIPOP) {
				if(GameData.LolipopNum < iCurrentConsume) {
					StartCoroutine(ShowResLibao(0.1f));
				}
				else {
					GameData.LolipopNum -= iCurrentConsume;
				}
			}
			else if(iCurrentConsumeType == CONSUMETYPE_EGG) {
				GameData.GoldEggNum -= iCurrentConsume;
			}
			shopPanelLolipop.transform.FindChild("Label").GetComponent<UILabel>().text = GameData.LolipopNum.ToString();
			shopPanelGoldegg.transform.FindChild("Label").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
			mainPanelLolipop.transform.FindChild("Lolipop Number").GetComponent<UILabel>().text = GameData.LolipopNum.ToString();
			mainPanelGoldegg.transform.FindChild("Goldegg Number").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
		}
		else if(iPopupId == POPUP_DAOJU) {
			GameData.iCurrentBianshenLevels[iCurrentDaojuId]++;
			DismissUpgradePopup();
			if(iCurrentConsumeType == CONSUMETYPE_LOLIPOP) {
				if(GameData.LolipopNum < iCurrentConsume) {
					StartCoroutine(ShowResLibao(0.1f));
				}
				else {
					GameData.LolipopNum -= iCurrentConsume;
				}
			}
			else if(iCurrentConsumeType == CONSUMETYPE_EGG) {
				GameData.GoldEggNum -= iCurrentConsume;
			}
			shopPanelLolipop.transform.FindChild("Label").GetComponent<UILabel>().text = GameData.LolipopNum.ToString();
			shopPanelGoldegg.transform.FindChild("Label").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
			mainPanelLolipop.transform.FindChild("Lolipop Number").GetComponent<UILabel>().text = GameData.LolipopNum.ToString();
			mainPanelGoldegg.transform.FindChild("Goldegg Number").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
		}
		else if(iPopupId == POPOP_NOTENOUGH) {
			DismissNotEnoughPopup(true);
		}
	}
	
	/// <summary>
	/// Closes whichever popup is open and saves player info in every case.
	/// </summary>
	public void OnUpgradeCancelButtonClick() {
		if(iPopupId == POPUP_DAOJU || iPopupId == POPUP_CHARACTER) {
			DismissUpgradePopup();
		}
		else if(iPopupId == POPOP_NOTENOUGH) {
			DismissNotEnoughPopup(false);
		}
		GameData.SavePlayerInfo();
	}
	
	/// <summary>
	/// Waits 0.8 s, fades the background in with no delay and slides Content in 0.5 s later.
	/// </summary>
	private IEnumerator ShowPopupEx() {
		yield return new WaitForSeconds(0.8f);
		upgradePopup.transform.Find("bg").GetComponent<TweenAlpha>().delay = 0;
		upgradePopup.transform.Find("bg").GetComponent<TweenAlpha>().PlayForward();
		TweenParms param = new TweenParms();
		param.Prop("localPosition", new Vector3(0, 0, 0), false)
			.Ease(EaseType.EaseOutBack)
				.Delay(0.5f)
			.UpdateType (UpdateType.TimeScaleIndependentUpdate);
		HOTween.To (upgradePopupContent.transform, 0.3f, param);
	}
	
	/// <summary>
	/// Slides Content up and fades the background out 0.3 s later. With bShop set, the lolipop shop
	/// opens 0.6 s afterwards, once both have finished.
	/// </summary>
	private void DismissNotEnoughPopup(bool bShop) {
		TweenParms param = new TweenParms();
		param.Prop("localPosition", new Vector3(0, 950, 0), false)
			.Ease(EaseType.EaseInBack)
			.UpdateType (UpdateType.TimeScaleIndependentUpdate);
		HOTween.To(upgradePopupContent.transform, 0.3f, param);
		upgradePopup.transform.Find("bg").GetComponent<TweenAlpha>().delay = 0.3f;
		upgradePopup.transform.Find("bg").GetComponent<TweenAlpha>().PlayReverse();
		
		if(bShop) {
			StartCoroutine(GotoShop());
		}
	}
	
	private IEnumerator GotoShop() {
		yield return new WaitForSeconds(0.6f);
		OnPlusLolipopClick();
	}
	
	/// <summary>
	/// The popup object is deactivated only when the slide finishes (OnComplete), so the exit
	/// animation stays visible.
	/// </summary>
	private void DismissUpgradePopup() {
		TweenParms param = new TweenParms();
		param.Prop("localPosition", new Vector3(0, 950, 0), false)
			.Ease(EaseType.EaseInBack)
				.UpdateType (UpdateType.TimeScaleIndependentUpdate)
				.OnComplete(DismissUpgradePopupEx);
		HOTween.To(upgradePopupContent.transform, 0.3f, param);
	}
	
	private void DismissUpgradePopupEx() {
		upgradePopup.SetActive(false);
	}
	
	/// <summary>
	/// Loops(-1) repeats the pulse forever, and YoyoInverse plays each return leg back to the
	/// starting scale.
	/// </summary>
	private void PlayButtonBreath() {
		TweenParms param = new TweenParms();
		param.Prop("localScale", new Vector3(1.05f, 1.07f, 1f), false)
			.Ease(EaseType.Linear)
			.Loops(-1, LoopType.YoyoInverse);
		HOTween.To(playButton.transform, 0.6f, param);
	}
	
	/// <summary>
	/// Opens the shop on the lolipop tab. Unlike OnPlusLolipopClick it hides only the main panel,
	/// the setting bar and the two tracked panels.
	/// </summary>
	public void OnPlusIconClick() {
		SoundManager.PlaySfxClickButton();
		mainPanel.SetActive(false);
		settingSideBar.SetActive(false);
		lastPanel.SetActive(false);
		currentPanel.SetActive(false);
		characterArray[GameState.iCurrentCharacter].SetActive(false);
		ShowHideShopPanel(true);
		GameData.SavePlayerInfo();
		iCurrentTab = LOLIPOP_TAB;
	}
	
	public void OnPlusLolipopClick() {
		SoundManager.PlaySfxClickButton();
		mainPanel.SetActive(false);
		settingSideBar.SetActive(false);
		juesePanel.SetActive(false);
		petPanel.SetActive(false);
		achievementsPanel.SetActive(false);
		tousuPanel.SetActive(false);
		lastPanel.SetActive(false);
		currentPanel.SetActive(false);
		characterArray[GameState.iCurrentCharacter].SetActive(false);
		ShowHideShopPanel(true);
		GameData.SavePlayerInfo();
		iCurrentTab = LOLIPOP_TAB;
	}
	
	/// <summary>
	/// Instantiates the shop once and reuses it afterwards. Every call resets it to tab id (default
	/// 1) before showing or hiding it.
	/// </summary>
	private void ShowHideShopPanel(bool bshow, int id = 1) {
		if(shopPanel == null) {
			shopPanel = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Mainscene/Shop Panel"));
		}
		shopPanel.GetComponent<ShopPanel>().ResetPanel(id);
		shopPanel.SetActive(bshow);
	}
	
	/// <summary>
	/// A new wuling panel is created on each click. The reference is kept so the "123" success path
	/// can refresh its button.
	/// </summary>
	public void OnWulingBtnClick() {
		SoundManager.PlaySfxClickButton();
		wulingPanel = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Mainscene/Wuling Panel"));
		wulingPanel.GetComponent<WulingPanel>().SetMainScene(this);
	}
	
	/// <summary>
	/// Resets the spin count for the pet-pack offer, hides everything and builds the gacha panel
	/// with its button bindings. Music is lowered to 0.3 during the machine.
	/// </summary>
	public void OnGachaBtnClick() {
		iGachaClickCount = 0;
		SoundManager.PlaySfxClickButton();
		mainPanel.SetActive(false);
		mainSideBar.SetActive(false);
		settingSideBar.SetActive(false);
		petPanel.SetActive(false);
		achievementsPanel.SetActive(false);
		tousuPanel.SetActive(false);
		lastPanel.SetActive(false);
		currentPanel.SetActive(false);
		juesePanel.SetActive(false);
		characterArray[GameState.iCurrentCharacter].SetActive(false);
		gachaPanel = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Mainscene/Gacha Panel"));
		
		gachaMachineBall = gachaPanel.transform.FindChild("ChoujiangJI/choujiang").gameObject;
		gachaLolipopBtn = gachaPanel.transform.FindChild("Lolipop Button").gameObject;
		UIEventListener.Get(gachaLolipopBtn).onClick = OnGachaLolipopClick;
		gachaEggBtn = gachaPanel.transform.FindChild("Gold Button").gameObject;
		UIEventListener.Get(gachaEggBtn).onClick = OnGachaGoldEggClick;
		gachaBackBtn = gachaPanel.transform.FindChild("BackBtn").gameObject;
		UIEventListener.Get(gachaBackBtn).onClick = OnGachaBackBtnClick;
		gachaGalleryBtn = gachaPanel.transform.FindChild("gallery btn").gameObject;
		// A lambda is needed because a method with an optional parameter does not match NGUI's
		// one-argument delegate type.
		UIEventListener.Get(gachaGalleryBtn).onClick = go => OnPetPanelGalleryButtonClick(go);
		gachaPetLibaoBtn = gachaPanel.transform.FindChild("libao btn").gameObject;
		UIEventListener.Get(gachaPetLibaoBtn).onClick = ShowPetLibaoPanel;
		
		SoundManager.SetMusicVolume(0.3f);
	}
	
	/// <summary>
	/// Needs at least 2000 lolipops and no spin in progress. The result is rolled locally at click
	/// time, and the charge and result panel come from the coroutine 2.5 s later.
	/// </summary>
	public void OnGachaLolipopClick(GameObject button) {
		if(bInGachaProcess) {
			return;
		}
		ChoujiangMachine machine = gachaMachineBall.GetComponent<ChoujiangMachine>();
		if(GameData.LolipopNum >= 2000) {
			StartCoroutine(PlayMachine());
			SoundManager.PlaySfxSlotInsert();
			bInGachaProcess = true;
			machine.PlayCacha();
			
			iGachaRequestType = REQUEST_GACHA_LOLIPOP;
			Gacha_Return ret = GachaConfig.Gacha(REQUEST_GACHA_LOLIPOP, PlayerConfig.GetOwnedPetId());
			StartCoroutine(Corotine_UpdateGachaPanel(ret));
			iGachaClickCount++;
		}
		else {
			StartCoroutine(ShowResLibao(0.1f));
		}
	}
	
	/// <summary>
	/// The machine sound starts 0.3 s after the insert sound.
	/// </summary>
	private IEnumerator PlayMachine() {
		yield return new WaitForSeconds(0.3f);
		SoundManager.PlaySfxSlotMachine();
	}
	
	/// <summary>
	/// Same as the lolipop spin, but it needs and later charges 50 gold eggs.
	/// </summary>
	public void OnGachaGoldEggClick(GameObject button) {
		if(bInGachaProcess) {
			return;
		}
		ChoujiangMachine machine = gachaMachineBall.GetComponent<ChoujiangMachine>();
		if(GameData.GoldEggNum >= 50) {
			StartCoroutine(PlayMachine());
			SoundManager.PlaySfxSlotInsert();
			bInGachaProcess = true;
			machine.PlayCacha();
			iGachaRequestType = REQUEST_GACHA_GOLDEGG;
			Gacha_Return ret = GachaConfig.Gacha(REQUEST_GACHA_GOLDEGG, PlayerConfig.GetOwnedPetId());
			StartCoroutine(Corotine_UpdateGachaPanel(ret));
			iGachaClickCount++;
		}
		else {
			StartCoroutine(ShowResLibao(0.1f));
		}
	}
	
	/// <summary>
	/// A null button means a programmatic call, so no click sound plays. The gacha panel is
	/// destroyed and the character panel restored with music back at 0.66.
	/// </summary>
	public void OnGachaBackBtnClick(GameObject button) {
		if(button != null) {
			SoundManager.PlaySfxClickButton();
		}
		Destroy(gachaPanel);
		iGachaClickCount = 0;
		mainPanel.SetActive(true);
		mainSideBar.SetActive(true);
		juesePanel.SetActive(true);
		characterArray[GameState.iCurrentCharacter].SetActive(true);
		petPanel.SetActive(false);
		achievementsPanel.SetActive(false);
		tousuPanel.SetActive(false);
		settingPanel.SetActive(false);
		settingSideBar.SetActive(false);
		ShowHideShopPanel(false);
		juesePanel.transform.localEulerAngles = new Vector3(0, 0, 0);
		iCurrentPanelId = JUESE_PANEL;
		iLastPanelId = JUESE_PANEL;
		UpdateSidebar(JUESE_PANEL);
		SoundManager.SetMusicVolume(0.66f);
	}
	
	/// <summary>
	/// Opens the shop on tab 2, gold eggs.
	/// </summary>
	public void OnPlusEggClick() {
		Debug.Log("OnPlusEggClick");
		SoundManager.PlaySfxClickButton();
		mainPanel.SetActive(false);
		settingSideBar.SetActive(false);
		juesePanel.SetActive(false);
		petPanel.SetActive(false);
		achievementsPanel.SetActive(false);
		tousuPanel.SetActive(false);
		lastPanel.SetActive(false);
		currentPanel.SetActive(false);
		characterArray[GameState.iCurrentCharacter].SetActive(false);
		ShowHideShopPanel(true, 2);
		GameData.SavePlayerInfo();
		iCurrentTab = 2;
	}
	
	/// <summary>
	/// Opens the shop on tab 3, energy, and restyles the tab buttons through the shop tab fields.
	/// </summary>
	public void OnPlusEnergyClick() {
		SoundManager.PlaySfxClickButton();
		mainPanel.SetActive(false);
		settingSideBar.SetActive(false);
		juesePanel.SetActive(false);
		petPanel.SetActive(false);
		achievementsPanel.SetActive(false);
		tousuPanel.SetActive(false);
		lastPanel.SetActive(false);
		currentPanel.SetActive(false);
		characterArray[GameState.iCurrentCharacter].SetActive(false);
		ShowHideShopPanel(true, 3);
		GameData.SavePlayerInfo();
		iCurrentTab = 3;
		UpdateTabButtons();
	}
	
	/// <summary>
	/// Switches straight to character id. The lock widgets, panel and saved state are updated and
	/// the voice line restarts.
	/// </summary>
	private void showCharacter(int id) {
		characterArray[GameState.iCurrentCharacter].SetActive(false);
		GameState.iCurrentCharacter = id;
		characterArray[GameState.iCurrentCharacter].SetActive(true);
		if(!PlayerConfig.bPlayerOwned[GameState.iCurrentCharacter]) {
			// show unlock button
			characterLockIcon.gameObject.SetActive(true);
			unlockButton.gameObject.SetActive(true);
		}
		else {
			characterLockIcon.gameObject.SetActive(false);
			unlockButton.gameObject.SetActive(false);
		}
		UpdateJuesePanel();
		GameData.SavePlayerInfo();
		InitDialogue();
	}
	
	/// <summary>
	/// Steps to the previous character with wrap-around: from 0 to 4, or to the last array index
	/// when GameData.bXMEanble is set. Landing on an unowned character 4 also offers a pack.
	/// </summary>
	public void OnLeftArrowClick() {
		SoundManager.PlaySfxClickButton();
		characterArray[GameState.iCurrentCharacter].SetActive(false);
		GameState.iCurrentCharacter--;
		if(GameData.bXMEanble) {
			if(GameState.iCurrentCharacter < 0) {
				GameState.iCurrentCharacter = characterArray.Length-1;
			}
		}
		else {
			if(GameState.iCurrentCharacter < 0) {
				GameState.iCurrentCharacter = 4;
			}
		}
		
		characterArray[GameState.iCurrentCharacter].SetActive(true);
		if(!PlayerConfig.bPlayerOwned[GameState.iCurrentCharacter]) {
			// show unlock button
			characterLockIcon.gameObject.SetActive(true);
			unlockButton.gameObject.SetActive(true);
			if(GameState.iCurrentCharacter == 4 && !PlayerConfig.bPlayerOwned[GameState.iCurrentCharacter]) {
				bShowSuperFromCrq = true;
				StartCoroutine(ShowSuperLibao(4));
			}
		}
		else {
			characterLockIcon.gameObject.SetActive(false);
			unlockButton.gameObject.SetActive(false);
		}
		UpdateJuesePanel();
		GameData.SavePlayerInfo();
		InitDialogue();
	}
	
	/// <summary>
	/// Steps to the next character, wrapping from 4 (or the last index when bXMEanble is set) back
	/// to 0. Otherwise it matches OnLeftArrowClick.
	/// </summary>
	public void OnRightArrowClick() {
		SoundManager.PlaySfxClickButton();
		characterArray[GameState.iCurrentCharacter].SetActive(false);
		GameState.iCurrentCharacter++;
		if(GameData.bXMEanble) {
			if(GameState.iCurrentCharacter > characterArray.Length-1) {
				GameState.iCurrentCharacter = 0;
			}
		}
		else {
			if(GameState.iCurrentCharacter > 4) {
				GameState.iCurrentCharacter = 0;
			}
		}
		
		characterArray[GameState.iCurrentCharacter].SetActive(true);
		if(!PlayerConfig.bPlayerOwned[GameState.iCurrentCharacter]) {
			// show unlock button
			characterLockIcon.gameObject.SetActive(true);
			unlockButton.gameObject.SetActive(true);
			if(GameState.iCurrentCharacter == 4 && !PlayerConfig.bPlayerOwned[GameState.iCurrentCharacter]) {
				bShowSuperFromCrq = true;
				StartCoroutine(ShowSuperLibao(4));
			}
		}
		else {
			characterLockIcon.gameObject.SetActive(false);
			unlockButton.gameObject.SetActive(false);
		}
		UpdateJuesePanel();
		GameData.SavePlayerInfo();
		InitDialogue();
	}
	
	/// <summary>
	/// Stops the previous voice clip before starting a new one, and skips entirely while the gacha
	/// panel is open. With bXMEanble set, characters 0 to 3 share one clip and character 4 plays
	/// none.
	/// </summary>
	private void PlayDialogue() {
		if(gachaPanel != null && gachaPanel.activeSelf) {
			return;
		}
		if(dialogueAudioId != null && dialogueAudioId != String.Empty) {
			AudioController.Stop(dialogueAudioId);
		}
		if(GameData.bXMEanble) {
			if(GameState.iCurrentCharacter == 0 ||
			   GameState.iCurrentCharacter == 1 ||
			   GameState.iCurrentCharacter == 2 ||
			   GameState.iCurrentCharacter == 3
			   ) {
				dialogueAudioId = SoundManager.PlaySfxDialoguePanda();
			}
		}
		else {
			if(GameState.iCurrentCharacter == 0) {
				dialogueAudioId = SoundManager.PlaySfxDialogueZZX();
			}
			else if(GameState.iCurrentCharacter == 1) {
				dialogueAudioId = SoundManager.PlaySfxDialogueFeifei();
			}
			else if(GameState.iCurrentCharacter == 2) {
				dialogueAudioId = SoundManager.PlaySfxDialogueBobe();
			}
			else if(GameState.iCurrentCharacter == 3) {
				dialogueAudioId = SoundManager.PlaySfxDialogueXDD();
			}
			else if(GameState.iCurrentCharacter == 4) {
				dialogueAudioId = SoundManager.PlaySfxDialogueCRQ();
			}
		}
	}
	
	/// <summary>
	/// Plays the line at once. The first call creates an endless 8 s looping timer; later calls
	/// restart it so the next replay is a full 8 s away.
	/// </summary>
	private void InitDialogue() {
		PlayDialogue();
		if(playDialogureTimer != null) {
			playDialogureTimer.Restart();
		}
		else {
			playDialogureTimer = TimerManager.GetInstance().CreateTimer(8f, TimerType.Loop, -1);
			playDialogureTimer.Tick += PlayDialogue;
			playDialogureTimer.Start();
		}
	}
	
	public void OnShopLolipopTabClick() {
		SoundManager.PlaySfxClickButton();
		iCurrentTab = 1;
		UpdateTabButtons();
	}
	
	public void OnShopGoldeggTabClick() {
		SoundManager.PlaySfxClickButton();
		iCurrentTab = 2;
		UpdateTabButtons();
	}
	
	public void OnShopEnergyTabClick() {
		SoundManager.PlaySfxClickButton();
		iCurrentTab = 3;
		UpdateTabButtons();
	}
	
	/// <summary>
	/// Returns to the character panel from the shop or another full-screen view, resets its
	/// rotation and the panel ids, and saves player info.
	/// </summary>
	public void OnShopBackBtnClick() {
		SoundManager.PlaySfxClickButton();
		mainPanel.SetActive(true);
		mainSideBar.SetActive(true);
		juesePanel.SetActive(true);
		characterArray[GameState.iCurrentCharacter].SetActive(true);
		petPanel.SetActive(false);
		achievementsPanel.SetActive(false);
		tousuPanel.SetActive(false);
		settingPanel.SetActive(false);
		settingSideBar.SetActive(false);
		ShowHideShopPanel(false);
		juesePanel.transform.localEulerAngles = new Vector3(0, 0, 0);
		iCurrentPanelId = JUESE_PANEL;
		iLastPanelId = JUESE_PANEL;
		UpdateSidebar(JUESE_PANEL);
		GameData.SavePlayerInfo();
	}
	
	/// <summary>
	/// Ignored while a flip is running or when the target is already shown. Because RANK_PANEL
	/// equals PET_PANEL, this flips to the pet panel, and the side bar is not restyled.
	/// </summary>
	public void OnRankBtnClick() {
		if(!bInTransition && iLastPanelId != RANK_PANEL) {
			SoundManager.PlaySfxClickButton();
			mainSideBar.SetActive(true);
			settingSideBar.SetActive(false);
			iCurrentPanelId = RANK_PANEL;
			SwitchPanels();
		}
	}
	
	/// <summary>
	/// Same guard as the other side-bar handlers. It flips to the pet panel and highlights its
	/// side-bar button.
	/// </summary>
	public void OnDaojuBtnClick() {
		if(!bInTransition && iLastPanelId != PET_PANEL) {
			SoundManager.PlaySfxClickButton();
			mainSideBar.SetActive(true);
			settingSideBar.SetActive(false);
			iCurrentPanelId = PET_PANEL;
			SwitchPanels();
			UpdateSidebar(PET_PANEL);
		}
	}
	
	public void OnJueseBtnClick() {
		if(!bInTransition && iLastPanelId != JUESE_PANEL) {
			SoundManager.PlaySfxClickButton();
			mainSideBar.SetActive(true);
			settingSideBar.SetActive(false);
			iCurrentPanelId = JUESE_PANEL;
			SwitchPanels();
			UpdateSidebar(JUESE_PANEL);
		}
	}
	
	public void OnAchievementsBtnClick() {
		if(!bInTransition && iLastPanelId != ACHIEVE_PANEL) {
			SoundManager.PlaySfxClickButton();
			mainSideBar.SetActive(true);
			settingSideBar.SetActive(false);
			iCurrentPanelId = ACHIEVE_PANEL;
			SwitchPanels();
			UpdateSidebar(ACHIEVE_PANEL);
		}
	}
	
	public void OnTousuBtnClick() {
		if(!bInTransition && iLastPanelId != TOUSU_PANEL) {
			SoundManager.PlaySfxClickButton();
			mainSideBar.SetActive(true);
			settingSideBar.SetActive(false);
			iCurrentPanelId = TOUSU_PANEL;
			SwitchPanels();
			UpdateSidebar(TOUSU_PANEL);
		}
	}
	
	/// <summary>
	/// Swaps the main side bar for the settings bar and resets to the settings tab before the flip
	/// starts, so the panel is already filled while it turns.
	/// </summary>
	public void OnSettingBtnClick() {
		if(!bInTransition && iLastPanelId != SETTING_PANEL) {
			SoundManager.PlaySfxClickButton();
			mainSideBar.SetActive(false);
			settingSideBar.SetActive(true);
			iCurrentPanelId = SETTING_PANEL;
			iCurrentSettingTab = SETTING_TAB_SETTING;
			UpdateSettingPanel();
			SwitchPanels();
		}
	}
	
	
	/// <summary>
	/// Only the character, pet and achievement ids restyle the bar. Any other id leaves the buttons
	/// as they were.
	/// </summary>
	private void UpdateSidebar(int panel) {
		if(panel == JUESE_PANEL) {
			sidebar_juese.GetComponent<UIButton>().enabled = false;
			sidebar_juese.GetComponent<UISprite>().spriteName = "sidebar_juese_p";
			sidebar_pet.GetComponent<UIButton>().enabled = true;
			sidebar_pet.GetComponent<UISprite>().spriteName = "sidebar_pet_n";
			sidebar_achievement.GetComponent<UIButton>().enabled = true;
			sidebar_achievement.GetComponent<UISprite>().spriteName = "sidebar_chengjiu_n";
			sidebar_shop.GetComponent<UIButton>().enabled = true;
			sidebar_shop.GetComponent<UISprite>().spriteName = "sidebar_shop_n";
			sidebar_setting.GetComponent<UIButton>().enabled = true;
			sidebar_setting.GetComponent<UISprite>().spriteName = "setting_side_setting_n";
		}
		else if(panel == PET_PANEL) {
			sidebar_juese.GetComponent<UIButton>().enabled = true;
			sidebar_juese.GetComponent<UISprite>().spriteName = "sidebar_juese_n";
			sidebar_pet.GetComponent<UIButton>().enabled = false;
			sidebar_pet.GetComponent<UISprite>().spriteName = "sidebar_pet_p";
			sidebar_achievement.GetComponent<UIButton>().enabled = true;
			sidebar_achievement.GetComponent<UISprite>().spriteName = "sidebar_chengjiu_n";
			sidebar_shop.GetComponent<UIButton>().enabled = true;
			sidebar_shop.GetComponent<UISprite>().spriteName = "sidebar_shop_n";
			sidebar_setting.GetComponent<UIButton>().enabled = true;
			sidebar_setting.GetComponent<UISprite>().spriteName = "setting_side_setting_n";
		}
		else if(panel == ACHIEVE_PANEL) {
			sidebar_juese.GetComponent<UIButton>().enabled = true;
			sidebar_juese.GetComponent<UISprite>().spriteName = "sidebar_juese_n";
			sidebar_pet.GetComponent<UIButton>().enabled = true;
			sidebar_pet.GetComponent<UISprite>().spriteName = "sidebar_pet_n";
			sidebar_achievement.GetComponent<UIButton>().enabled = false;
			sidebar_achievement.GetComponent<UISprite>().spriteName = "sidebar_chengjiu_p";
			sidebar_shop.GetComponent<UIButton>().enabled = true;
			sidebar_shop.GetComponent<UISprite>().spriteName = "sidebar_shop_n";
			sidebar_setting.GetComponent<UIButton>().enabled = true;
			sidebar_setting.GetComponent<UISprite>().spriteName = "setting_side_setting_n";
		}
	}
	
	/// <summary>
	/// Flips between panels: the old one turns to 180° on Y and is hidden past 90° by
	/// OnLastPanelUpdate. The new one is placed at 180° and turns back to 0°, and
	/// OnCurrentPanelComplete settles the final state.
	/// </summary>
	private void SwitchPanels() {
		if(panelArray[iCurrentPanelId] == null) return;
		
		currentPanel = panelArray[iCurrentPanelId];
		lastPanel = panelArray[iLastPanelId];
		
		TweenParms paramLast = new TweenParms();
		paramLast.Prop("rotation", new Vector3(0, 180, 0))
			.Ease(EaseType.EaseOutBack)
			.OnUpdate(OnLastPanelUpdate);
		HOTween.To(lastPanel.transform, 0.5f, paramLast);
		currentPanel.SetActive(true);
		currentPanel.transform.localEulerAngles = new Vector3(0, 180, 0);
		TweenParms paramCurrent = new TweenParms();
		paramCurrent.Prop("rotation", new Vector3(0, 0, 0))
			.Ease(EaseType.EaseOutBack)
			.OnComplete(OnCurrentPanelComplete);
		HOTween.To(currentPanel.transform, 0.5f, paramCurrent);
	}
	
	/// <summary>
	/// Activates only the target panel and hides every other one from index 1, leaving slot 0 (main
	/// panel) alone. It also records the target as shown and ends the transition.
	/// </summary>
	private void OnCurrentPanelComplete() {
		for(int i=1; i<panelArray.Length; i++) {
			if(i == iCurrentPanelId) {
				if(panelArray[i] != null) {
					panelArray[i].SetActive(true);
					iLastPanelId = iCurrentPanelId;
					bInTransition = false;
				}
			}
			else {
				if(panelArray[i] != null) {
					panelArray[i].SetActive(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Set on every update tick of the outgoing flip and cleared on completion. The side-bar
	/// handlers ignore clicks while it is true.
	/// </summary>
	private bool bInTransition = false;
	private void OnLastPanelUpdate() {
		bInTransition = true;
		float  rotatey = lastPanel.transform.localEulerAngles.y;
		if(rotatey > 90) {
			lastPanel.SetActive(false);
		}
	}
	
	/// <summary>
	/// Uses its own numbering (1 rank, 2 pet, 3 character, 4 achievements, 5 settings, 6 tousu),
	/// which differs from the *_PANEL constants.
	/// </summary>
	private GameObject GetPanelFromId(int id) {
		if(id == 1) {
			return rankPanel;
		}
		else if(id == 2) {
			return petPanel;
		}
		else if(id == 3) {
			return juesePanel;
		}
		else if(id == 4) {
			return achievementsPanel;
		}
		else if(id == 5) {
			return settingPanel;
		}
		else if(id == 6) {
			return tousuPanel;
		}
		return null;
	}
	
	/// <summary>
	/// The active tab's button is disabled and shows its "off" sprite while the other two stay
	/// clickable, and only the matching content panel is shown. Tab values other than 1 to 3 change
	/// nothing.
	/// </summary>
	private void UpdateTabButtons() {
		Debug.Log("iCurrentTab = " + iCurrentTab);
		if(iCurrentTab == 1) {
			shop_lolipop_tab_button.GetComponent<UIButton>().enabled = false;
			shop_lolipop_tab_button.GetComponent<UISprite>().spriteName = "shop_switch_loliop_off";
			shop_goldegg_tab_button.GetComponent<UIButton>().enabled = true;
			shop_goldegg_tab_button.GetComponent<UISprite>().spriteName = "shop_switch_goldegg_on";
			shop_energy_tab_button.GetComponent<UIButton>().enabled = true;
			shop_energy_tab_button.GetComponent<UISprite>().spriteName = "shop_switch_energy_on";
			shop_lolipopPanel.SetActive(true);
			shop_goldeggPanel.SetActive(false);
			shop_energyPanel.SetActive(false);
			shop_lolipop_tab_button.GetComponent<UISprite>().Invalidate(true);
			shop_goldegg_tab_button.GetComponent<UISprite>().Invalidate(true);
			shop_energy_tab_button.GetComponent<UISprite>().Invalidate(true);
		}
		else if(iCurrentTab == 2) {
			shop_lolipop_tab_button.GetComponent<UIButton>().enabled = true;
			shop_lolipop_tab_button.GetComponent<UISprite>().spriteName = "shop_switch_lolipop_on";
			shop_goldegg_tab_button.GetComponent<UIButton>().enabled = false;
			shop_goldegg_tab_button.GetComponent<UISprite>().spriteName = "shop_switch_goldegg_off";
			shop_energy_tab_button.GetComponent<UIButton>().enabled = true;
			shop_energy_tab_button.GetComponent<UISprite>().spriteName = "shop_switch_energy_on";
			shop_lolipopPanel.SetActive(false);
			shop_goldeggPanel.SetActive(true);
			shop_energyPanel.SetActive(false);
			shop_lolipop_tab_button.GetComponent<UISprite>().Invalidate(true);
			shop_goldegg_tab_button.GetComponent<UISprite>().Invalidate(true);
			shop_energy_tab_button.GetComponent<UISprite>().Invalidate(true);
		}
		else if(iCurrentTab == 3) {
			shop_lolipop_tab_button.GetComponent<UIButton>().enabled = true;
			shop_lolipop_tab_button.GetComponent<UISprite>().spriteName = "shop_switch_lolipop_on";
			shop_goldegg_tab_button.GetComponent<UIButton>().enabled = true;
			shop_goldegg_tab_button.GetComponent<UISprite>().spriteName = "shop_switch_goldegg_on";
			shop_energy_tab_button.GetComponent<UIButton>().enabled = false;
			shop_energy_tab_button.GetComponent<UISprite>().spriteName = "shop_switch_energy_off";
			shop_lolipopPanel.SetActive(false);
			shop_goldeggPanel.SetActive(false);
			shop_energyPanel.SetActive(true);
			shop_lolipop_tab_button.GetComponent<UISprite>().Invalidate(true);
			shop_goldegg_tab_button.GetComponent<UISprite>().Invalidate(true);
			shop_energy_tab_button.GetComponent<UISprite>().Invalidate(true);
		}
	}
	
	/// <summary>
	/// With the icon hidden the row is just the label, so its x ends up near 10, e.g. width 301:
	/// -150 + 150.5 + 10 = 10.5.
	/// </summary>
	private void UpdateNotEnoughPopup() {
		Transform label = upgradePopupContent.transform.FindChild("Label");
		label.GetComponent<UILabel>().text = "您的棒棒糖/金蛋不足，请到商店购买。";
		Vector2 labelSize = label.GetComponent<UILabel>().localSize;
		Transform unit = upgradePopupContent.transform.FindChild("Unit");
		unit.gameObject.SetActive(false);
		
		int value = (int)labelSize.x;
		Vector3 pos = label.transform.localPosition;
		pos.x = -value / 2 + labelSize.x / 2 + 10;
		label.transform.localPosition = pos;
	}
	
	/// <summary>
	/// The price is read at level-1 from GameData.daojuPrice. An index of 3 or more is priced in
	/// gold eggs and a lower one in lolipops, e.g. level 4 uses column 3 and eggs. The icon is
	/// drawn 1.5 times its size and laid out as in UpdateCharacterUpgradePanel.
	/// </summary>
	private void UpdateDaojuPopup(int iDaojuId) {
		Transform label = upgradePopupContent.transform.FindChild("Label");
		label.GetComponent<UILabel>().text = "本次升级将花费" + GameData.daojuPrice[iDaojuId, GameData.iCurrentBianshenLevels[iDaojuId]-1] + "X";
		Vector2 labelSize = label.GetComponent<UILabel>().localSize;
		Transform unit = upgradePopupContent.transform.FindChild("Unit");
		unit.gameObject.SetActive(true);
		if(GameData.iCurrentBianshenLevels[iDaojuId]-1 >= 3) {
			unit.GetComponent<UISprite>().spriteName = "upgrade_goldegg";
			iCurrentConsumeType = CONSUMETYPE_EGG;
		}
		else {
			unit.GetComponent<UISprite>().spriteName = "upgrade_lolipop";
			iCurrentConsumeType = CONSUMETYPE_LOLIPOP;
		}
		iCurrentConsume = GameData.daojuPrice[iDaojuId, GameData.iCurrentBianshenLevels[iDaojuId]-1];
		int uwidth = (int)(unit.GetComponent<UISprite>().GetAtlasSprite().width * 1.5f);
		int uheight = (int)(unit.GetComponent<UISprite>().GetAtlasSprite().height * 1.5f);
		unit.GetComponent<UISprite>().SetDimensions(uwidth, uheight);
		
		int value = (int)labelSize.x + 10 + uwidth;
		Vector3 pos = label.transform.localPosition;
		pos.x = -value / 2 + labelSize.x / 2 + 10;
		label.transform.localPosition = pos;
		
		Vector3 pos2 = unit.transform.localPosition;
		pos2.x = pos.x + labelSize.x / 2 + 10 + uwidth / 2;
		unit.transform.localPosition = pos2;
	}
	
	/// <summary>
	/// Prices come from GameData.upgradePrice for the current character: column 3 for a max upgrade
	/// (always eggs), otherwise column owned-1, with eggs from column 3 up. The layout follows
	/// UpdateCharacterUpgradePanel.
	/// </summary>
	private void UpdatePopupPanel(bool bMax=false) {
		Transform label = upgradePopupContent.transform.FindChild("Label");
		if(bMax) {
			label.GetComponent<UILabel>().text = "本次升级将花费" + GameData.upgradePrice[GameState.iCurrentCharacter, 3] + "X";
		}
		else {
			label.GetComponent<UILabel>().text = "本次升级将花费" + GameData.upgradePrice[GameState.iCurrentCharacter, GameData.characterOwned[GameState.iCurrentCharacter]-1] + "X";
		}
		Vector2 labelSize = label.GetComponent<UILabel>().localSize;
		Transform unit = upgradePopupContent.transform.FindChild("Unit");
		if(bMax) {
			unit.GetComponent<UISprite>().spriteName = "upgrade_goldegg";
			iCurrentConsumeType = CONSUMETYPE_EGG;
			iCurrentConsume = GameData.upgradePrice[GameState.iCurrentCharacter, 3];
		}
		else {
			if(GameData.characterOwned[GameState.iCurrentCharacter]-1 >= 3) {
				unit.GetComponent<UISprite>().spriteName = "upgrade_goldegg";
				iCurrentConsumeType = CONSUMETYPE_EGG;
			}
			else {
				unit.GetComponent<UISprite>().spriteName = "upgrade_lolipop";
				iCurrentConsumeType = CONSUMETYPE_LOLIPOP;
			}
			iCurrentConsume = GameData.upgradePrice[GameState.iCurrentCharacter, GameData.characterOwned[GameState.iCurrentCharacter]-1];
		}
		
		int uwidth = unit.GetComponent<UISprite>().GetAtlasSprite().width;
		int uheight = unit.GetComponent<UISprite>().GetAtlasSprite().height;
		unit.GetComponent<UISprite>().SetDimensions(uwidth, uheight);
		unit.gameObject.SetActive(true);
		int value = (int)labelSize.x + 10 + uwidth;
		Vector3 pos = label.transform.localPosition;
		pos.x = -value / 2 + labelSize.x / 2 + 10;
		label.transform.localPosition = pos;
		
		Vector3 pos2 = unit.transform.localPosition;
		pos2.x = pos.x + labelSize.x / 2 + 10 + uwidth / 2;
		unit.transform.localPosition = pos2;
	}
	
	/// <summary>
	/// Creates the award panel parked at y 1100, off screen, until ShowDailyAwardPanel slides it
	/// in. Items and the button are bound by name.
	/// </summary>
	private void InitDailyItems() {
		dailyAwardPanel = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Mainscene/DailyAward Panel"));
		dailyAwardPanel.name = "DailyAward Panel";
		dailyAwardPanel.transform.localPosition = new Vector3(0, 1100, 0);
		for(int i=0; i<dailyAwardItems.Length; i++) {
			dailyAwardItems[i] = dailyAwardPanel.transform.FindChild("Item" + (i+1)).gameObject;
		}
		dailyAwardBtn = dailyAwardPanel.transform.FindChild("Button");
		UIEventListener.Get(dailyAwardBtn.gameObject).onClick = OnDailyAwardButtonClick;
	}
	
	/// <summary>
	/// Each slot shows one of three states: today (highlighted), already collected (stamped) or not
	/// yet collected. Today's state wins even if that slot is already marked collected.
	/// </summary>
	private void UpdateDailyPanel(int day) {
		InitDailyItems();
		for(int i=0; i<dailyAwardItems.Length; i++) {
			if(day == i) {
				dailyAwardItems[i].transform.FindChild("DangTian").gameObject.SetActive(true);
				dailyAwardItems[i].transform.FindChild("Not Get Bg").gameObject.SetActive(false);
				dailyAwardItems[i].transform.FindChild("Get Bg").gameObject.SetActive(false);
				dailyAwardItems[i].transform.FindChild("Info Container").gameObject.SetActive(true);
				dailyAwardItems[i].transform.FindChild("Stamp").gameObject.SetActive(false);
			}
			else if(GameData.IsDailyAwardCollected(i)) {
				dailyAwardItems[i].transform.FindChild("DangTian").gameObject.SetActive(false);
				dailyAwardItems[i].transform.FindChild("Not Get Bg").gameObject.SetActive(false);
				dailyAwardItems[i].transform.FindChild("Get Bg").gameObject.SetActive(true);
				dailyAwardItems[i].transform.FindChild("Info Container").gameObject.SetActive(true);
				dailyAwardItems[i].transform.FindChild("Stamp").gameObject.SetActive(true);
			}
			else {
				dailyAwardItems[i].transform.FindChild("DangTian").gameObject.SetActive(false);
				dailyAwardItems[i].transform.FindChild("Not Get Bg").gameObject.SetActive(true);
				dailyAwardItems[i].transform.FindChild("Get Bg").gameObject.SetActive(false);
				dailyAwardItems[i].transform.FindChild("Info Container").gameObject.SetActive(true);
				dailyAwardItems[i].transform.FindChild("Stamp").gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// After 0.5 s the panel slides in over 0.25 s. A wait of 7 × 0.05 = 0.35 s follows before the
	/// button starts an endless pulse with a further 0.7 s delay.
	/// </summary>
	private IEnumerator ShowDailyAwardPanel() {
		yield return new WaitForSeconds(0.5f);
		dailyAwardPanel.SetActive(true);
		TweenParms param = new TweenParms();
		param.Prop("localPosition", new Vector3(0, 0, 0), false)
			.Ease(EaseType.EaseOutBack)
			.UpdateType (UpdateType.TimeScaleIndependentUpdate);
		HOTween.To(dailyAwardPanel.transform, 0.25f, param);
		for(int i=0; i<dailyAwardItems.Length; i++) {
			yield return new WaitForSeconds(0.05f);
		}
		TweenParms param2 = new TweenParms();
		param2.Prop("localScale", new Vector3(1.02f, 1.03f, 1f), false)
			.Ease(EaseType.Linear)
				.Loops(-1, LoopType.YoyoInverse)
					.Delay(0.7f);
		HOTween.To(dailyAwardBtn, 0.6f, param2);
	}
	
	/// <summary>
	/// Slides the panel up and destroys it only when the tween completes.
	/// </summary>
	private void DismissDailyAwardPanel() {
		TweenParms param = new TweenParms();
		param.Prop("localPosition", new Vector3(0, 1000, 0), false)
			.Ease(EaseType.EaseInBack)
				.OnComplete(ClearDailyAwardPanel);
		HOTween.To(dailyAwardPanel.transform, 0.3f, param);
	}
	
	private void ClearDailyAwardPanel() {
		Destroy(dailyAwardPanel);
		dailyAwardPanel = null;
	}
	
	/// <summary>
	/// Marks today as collected and pays dailyAwardBonus[day, 0] as lolipops when column 1 is 0, or
	/// as gold eggs when it is 1. The stamp drops in from scale 4, the login-days achievement goes
	/// up by one, and the main UI is built through InitMainSceneEx.
	/// </summary>
	public void OnDailyAwardButtonClick(GameObject button) {
		if(bDailyAwardBtnClicked) {
			return;
		}
		bDailyAwardBtnClicked = true;
		SoundManager.PlaySfxClickButton();
		GameData.CollectDailyAward(currentday);
		if(GameData.dailyAwardBonus[currentday, 1] == 0) {
			int value = GameData.dailyAwardBonus[currentday, 0];
			GameData.LolipopNum += value;
			TDGAUtils.GetInstance().OnReward(value / 50d, "login");
		}
		else if(GameData.dailyAwardBonus[currentday, 1] == 1) {
			int value = GameData.dailyAwardBonus[currentday, 0];
			GameData.GoldEggNum += value;
			TDGAUtils.GetInstance().OnPurchase("login", 1, value);
			TDGAUtils.GetInstance().OnReward(value, "login");
		}
		
		GameObject stamp = dailyAwardItems[currentday].transform.FindChild("Stamp").gameObject;
		stamp.SetActive(true);
		stamp.transform.localScale = new Vector3(4, 4, 4);
		stamp.transform.localPosition = new Vector3(0, 200, 0);
		HOTween.To (stamp.transform, 0.25f, new TweenParms()
			.Prop("localPosition", new Vector3(0, 0, 0))
			.Prop("localScale", new Vector3(1, 1, 1))
			.Ease(EaseType.EaseOutBack, HOTween.defEaseOvershootOrAmplitude));
		Debug.Log("GameData.LolipopNum" + GameData.LolipopNum);
		
		AchievementsAttribute acha = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_LOGIN_DAYS);
		acha.currentCount += 1;
		acha.SaveAttribute();
		
		StartCoroutine(InitMainSceneEx());
	}
	
	/// <summary>
	/// The analytics event is logged before the checks, so rejected attempts are counted too. Play
	/// needs at least 4 cleared levels, an owned character and one energy, which is taken before
	/// the scene loads.
	/// </summary>
	public void OnEndlessBtnClick() {
		if(!GameState.isAdventureMode) {
			Dictionary<string, object> pros = new Dictionary<string, object>();
			pros.Add("character", GameState.iCurrentCharacter + "");
			pros.Add("pet", PlayerConfig.iCurUsedPet + "");
			TalkingDataGA.OnEvent("endless_mode_start", pros);
		}
		if(GameData.iCurrentMaxGuanka < 4) {
			ShowTipPopup("闯关模式第3关后解锁！");
			return;
		}
		if(!PlayerConfig.bPlayerOwned[GameState.iCurrentCharacter]) {
			ShowTipPopup("当前角色未解锁，请先购买！");
			return;
		}
		if(GameData.EnergyNum < 1) {
			ShowTipPopup("当前体力不足，请先购买！");
			return;
		}
		GameData.EnergyNum--;
		SoundManager.PlaySfxClickButton();
		GameData.iRMBPayedPerGame = 0;
		StartCoroutine(EndlessBtnClickEx());
	}
	
	/// <summary>
	/// Goes through the same level-3 gate as every other PK entry.
	/// </summary>
	public void OnPkRTBtnClick() {
		ShowPKUI();
	}

	/// <summary>
	/// Same checks and energy cost as endless mode without the level gate; the PK flag is set when
	/// the scene loads.
	/// </summary>
	public void OnPkModeBtnclick(string s) {
		if(!PlayerConfig.bPlayerOwned[GameState.iCurrentCharacter]) {
			ShowTipPopup("当前角色未解锁，请先购买！");
			return;
		}
		if(GameData.EnergyNum < 1) {
			ShowTipPopup("当前体力不足，请先购买！");
			return;
		}
		GameData.EnergyNum--;
		SoundManager.PlaySfxClickButton();
		GameData.iRMBPayedPerGame = 0;
		StartCoroutine(PKBtnClickEx());
	}

	/// <summary>
	/// The 0.2 s wait lets the click sound start. The mode flags are set and the Loading scene is
	/// told to load "EndlessScene".
	/// </summary>
	private IEnumerator EndlessBtnClickEx() {
		yield return new WaitForSeconds(0.2f);
		GameState.iCurrentScreenId = GameState.GAMESCREEN_GAME;
		GameState.isAdventureMode = false;
		GameState.isPKMode = false;
		Application.LoadLevel("Loading");
		GameState.preloadLevelName = "EndlessScene";
	}
	
	private IEnumerator PKBtnClickEx() {
		yield return new WaitForSeconds(0.2f);
		Dictionary<string, object> pros = new Dictionary<string, object>();
		pros.Add("character", GameState.iCurrentCharacter + "");
		pros.Add("pet", PlayerConfig.iCurUsedPet + "");
		TalkingDataGA.OnEvent("pk_mode_start", pros);
		GameState.iCurrentScreenId = GameState.GAMESCREEN_GAME;
		GameState.isAdventureMode = false;
		GameState.isPKMode = true;
		Application.LoadLevel("Loading");
		GameState.preloadLevelName = "EndlessScene";
	}

	/// <summary>
	/// An unowned character gets a pack offer in place of starting adventure mode.
	/// </summary>
	public void OnAdventureBtnClick() {
		CharacterAttribute character = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
		if(!PlayerConfig.bPlayerOwned[GameState.iCurrentCharacter]) {
			StartCoroutine(ShowSuperLibao(character.id));
		}
		else {
			SoundManager.PlaySfxClickButton();
			StartCoroutine(AdventureBtnClickEx(0.1f));
		}
	}
	
	private IEnumerator AdventureBtnClickEx(float delay = 0.1f) {
		yield return new WaitForSeconds(delay);
		GameState.iCurrentScreenId = GameState.GAMESCREEN_LEVEL;
		GameState.isAdventureMode = true;
		GameState.isPKMode = false;
		Application.LoadLevel("Loading");
		GameState.preloadLevelName = "NewGuanka";
	}
	
	private void ShowHideBlurBg(bool bShowHideBg) {
	}
	
	/// <summary>
	/// Creates a new tip popup on each call and slides its content in. OnTipConfirmBtnClick reads
	/// the label text back to decide what follows.
	/// </summary>
	public void ShowTipPopup(String s) {
		tipPopup = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Mainscene/Tip Popup Panel"));
		tipPopupContent = tipPopup.transform.FindChild("Panelbg").gameObject;
		tipPopupConfirmBtn = tipPopupContent.transform.FindChild("Confirm Button").gameObject;
		UIEventListener.Get(tipPopupConfirmBtn).onClick = OnTipConfirmBtnClick;
		tipPopupContent.transform.FindChild("Label").GetComponent<UILabel>().text = s;
		
		TweenParms param = new TweenParms();
		param.Prop("localPosition", new Vector3(0, 0, 0), false)
			.Ease(EaseType.EaseOutBack, 1, HOTween.defEasePeriod)
				.Delay(0.1f)
			.UpdateType (UpdateType.TimeScaleIndependentUpdate);
		HOTween.To (tipPopupContent.transform, 0.3f, param);
	}
	
	/// <summary>
	/// Slides the tip out. If the text contains 不足 ("not enough") the resource pack follows after
	/// 0.6 s, and the tip object is destroyed by DismissTipPopupEx.
	/// </summary>
	public void OnTipConfirmBtnClick(GameObject button) {
		TweenParms param = new TweenParms();
		param.Prop("localPosition", new Vector3(0, 1000, 0), false)
			.Ease(EaseType.EaseInBack)
			.UpdateType (UpdateType.TimeScaleIndependentUpdate);
		HOTween.To(tipPopupContent.transform, 0.3f, param);
		SoundManager.PlaySfxClickButton();
		string str = tipPopupContent.transform.FindChild("Label").GetComponent<UILabel>().text;
		StartCoroutine(DismissTipPopupEx());
		if(str.Contains("不足")) {
			StartCoroutine(ShowResLibao(0.6f));
		}
		SoundManager.SetMusicVolume(0.66f);
	}
	
	/// <summary>
	/// Offers the resource pack after the delay, except in Xiaomi builds, which return without
	/// showing anything.
	/// </summary>
	private IEnumerator ShowResLibao(float delay=0.1f) {
		yield return new WaitForSeconds(delay);
		if(GameState.isXiaomiBuild) {
			yield break;
		}
		
		giftPanel = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Libao Panel"));
		LibaoPanel panel = giftPanel.GetComponent<LibaoPanel>();
		panel.SetMainScene(this);
		int[] id = new int[1];
		id[0] = LibaoAttribute.LIBAO_RES;
		iShowLibaoId = id[0];
		panel.SetContent(id);
	}
	
	/// <summary>
	/// Character ids 1 and 3 get the DAIMENG pack and 2 and 4 the ZHUANGB pack. Any other id leaves
	/// id[0] at the array default of 0. Xiaomi builds only wait a frame.
	/// </summary>
	private IEnumerator ShowSuperLibao(int cid, float delay=0f) {
		
		if(GameState.isXiaomiBuild) {
			yield return null;
		}
		else {
			yield return new WaitForSeconds(delay);
			giftPanel = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Libao Panel"));
			LibaoPanel panel = giftPanel.GetComponent<LibaoPanel>();
			panel.SetMainScene(this);
			int[] id = new int[1];
			if(cid == 1 || cid == 3) {
				id[0] = LibaoAttribute.LIBAO_DAIMENG;
			}
			else if(cid == 2 || cid == 4) {
				id[0] = LibaoAttribute.LIBAO_ZHUANGB;
			}
			iShowLibaoId = id[0];
			panel.SetContent(id);
		}
		yield return null;
	}
	
	/// <summary>
	/// Runs first, while the tip slides out: from the gacha panel it goes back and into the lolipop
	/// shop, and any hidden main panel is restored. The tip is destroyed after 0.6 s.
	/// </summary>
	private IEnumerator DismissTipPopupEx() {
		if(gachaPanel != null && gachaPanel.activeSelf) {
			OnGachaBackBtnClick(null);
			OnPlusLolipopClick();
		}
		if(!mainPanel.activeSelf) {
			OnShopBackBtnClick();
		}
		yield return new WaitForSeconds(0.6f);
		Destroy(tipPopup);
	}
	
	/// <summary>
	/// Each toggle flips its setting, saves all settings and redraws the settings tab.
	/// </summary>
	public void OnSettingOperationBtnClick() {
		SoundManager.PlaySfxClickButton();
		GameData.bLeftAttackOp = !GameData.bLeftAttackOp;
		GameData.SaveSettings();
		UpdateSettingPanel();
	}
	
	public void OnSettingSoundBtnClick() {
		SoundManager.PlaySfxClickButton();
		SoundManager.bEnableMusic = !SoundManager.bEnableMusic;
		GameData.SaveSettings();
		UpdateSettingPanel();
		// Turning music back on restarts the main-scene track; turning it off stops playback at
		// once.
		if(SoundManager.bEnableMusic) {
			SoundManager.PlayMainSceneMusic();
		}
		else {
			AudioController.StopMusic();
		}
	}
	
	public void OnSettingSfxBtnClick() {
		SoundManager.PlaySfxClickButton();
		SoundManager.bEnableSfx = !SoundManager.bEnableSfx;
		GameData.SaveSettings();
		UpdateSettingPanel();
	}
	
	/// <summary>
	/// The click sound plays even when the flip is ignored because a transition is running or the
	/// character panel is already shown.
	/// </summary>
	public void OnSettingBackBtnClick() {
		SoundManager.PlaySfxClickButton();
		if(!bInTransition && iLastPanelId != JUESE_PANEL) {
			mainSideBar.SetActive(true);
			settingSideBar.SetActive(false);
			iCurrentPanelId = JUESE_PANEL;
			SwitchPanels();
			UpdateSidebar(JUESE_PANEL);
		}
	}
	
	/// <summary>
	/// Same exits as Escape in Update, except that the first channel's exit is called without the
	/// Android platform test.
	/// </summary>
	public void OnSettingQuitBtnClick() {
		SoundManager.PlaySfxClickButton();
		if(AnyPaySDK.PayToolkit.GetInstance().ChannelID == AnyPaySDK.ChannelID.BasePay && !AnyPaySDK.PayToolkit.GetInstance().test_pay) {
			CmBillingAndroid.Instance.ExitWithUI();
		}
		else if(AnyPaySDK.PayToolkit.GetInstance().ChannelID == AnyPaySDK.ChannelID.BaseThree && !AnyPaySDK.PayToolkit.GetInstance().test_pay) {
			if(GameState.isPlatformBuild) {
				if(Application.platform == RuntimePlatform.Android) {
					using(AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
						using(AndroidJavaObject jo = cls.GetStatic<AndroidJavaObject>("currentActivity")) {
							jo.Call("exitGame");
						}
					}
				}
			}
			else {
				Application.Quit();
			}
		}
		else if(AnyPaySDK.PayToolkit.GetInstance().ChannelID == AnyPaySDK.ChannelID.BaiduPay && !AnyPaySDK.PayToolkit.GetInstance().test_pay) {
			if(Application.platform == RuntimePlatform.Android) {
				using(AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
					using(AndroidJavaObject jo = cls.GetStatic<AndroidJavaObject>("currentActivity")) {
						jo.Call("exitGame");
					}
				}
			}
		}
		else {
			Application.Quit();
		}
	}
	
	public void OnSettingSetBtnClick() {
		SoundManager.PlaySfxClickButton();
		iCurrentSettingTab = SETTING_TAB_SETTING;
		UpdateSettingPanel();
	}
	
	public void OnSettingHelpBtnClick() {
		SoundManager.PlaySfxClickButton();
		iCurrentSettingTab = SETTING_TAB_HELP;
		UpdateSettingPanel();
	}
	
	public void OnSettingAboutBtnClick() {
		SoundManager.PlaySfxClickButton();
		iCurrentSettingTab = SETTING_TAB_ABOUT;
		UpdateSettingPanel();
	}
	
	/// <summary>
	/// gift pacl btn clicked, show pack libao
	/// </summary>
	public void OnGiftPackClick() {
		SoundManager.PlaySfxClickButton();
		ShowHideBlurBg(true);
		if(!LibaoConfig.GetLibao(LibaoAttribute.LIBAO_SUPER).owned) {
			giftPanel = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Libao Panel"));
			LibaoPanel panel = giftPanel.GetComponent<LibaoPanel>();
			panel.SetMainScene(this);
			int[] id = new int[1];
			id[0] = LibaoConfig.GetSuperLibaoID();
			iShowLibaoId = id[0];
			panel.SetContent(id);
		}
		else {
			giftPanel = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Libao Panel"));
			LibaoPanel panel = giftPanel.GetComponent<LibaoPanel>();
			panel.SetMainScene(this);
			int[] id = new int[1];
			id[0] = LibaoConfig.GetResLibaoID();
			iShowLibaoId = id[0];
			panel.SetContent(id);
		}
	}
	
	/// <summary>
	/// Shows the pet pack that LibaoConfig picks for the gacha screen.
	/// </summary>
	public void ShowPetLibaoPanel(GameObject button) {
		giftPanel = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Libao Panel"));
		LibaoPanel panel = giftPanel.GetComponent<LibaoPanel>();
		panel.SetMainScene(this);
		int[] id = new int[1];
		id[0] = LibaoConfig.ShowPetLibaoInGacha();
		iShowLibaoId = id[0];
		panel.SetContent(id);
	}
	
	/// <summary>
	/// Xiaomi builds go to the shop instead of showing a pack.
	/// </summary>
	public void ShowResLibaoFromPetGallery() {
		if(GameState.isXiaomiBuild) {
			// go to shop
			OnPlusLolipopClick();
		}
		else {
			giftPanel = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Libao Panel"));
			LibaoPanel panel = giftPanel.GetComponent<LibaoPanel>();
			panel.SetMainScene(this);
			int[] id = new int[1];
			id[0] = LibaoAttribute.LIBAO_RES;
			iShowLibaoId = id[0];
			panel.SetContent(id);
		}
	}
	
	/// <summary>
	/// Same offer as ShowPetLibaoPanel after a delay; the gacha confirm handlers use it on every
	/// third spin.
	/// </summary>
	private IEnumerator ShowPetLibao(float delay=0.2f) {
		yield return new WaitForSeconds(delay);
		giftPanel = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Libao Panel"));
		LibaoPanel panel = giftPanel.GetComponent<LibaoPanel>();
		panel.SetMainScene(this);
		int[] id = new int[1];
		id[0] = LibaoConfig.ShowPetLibaoInGacha();
		iShowLibaoId = id[0];
		panel.SetContent(id);
	}
	
	/// <summary>
	/// Picks a startup gift pack from GameData.sLibaoToggle[0]. "0" means no pack and opens the PK
	/// UI. After the tutorial a sim type "1" shows the new-player pack. Other values map through
	/// LibaoConfig, and a character pack is shown only while one of its two characters is unowned.
	/// </summary>
	private IEnumerator ShowGiftPanel(float delay=0.1f, int preId=-1) {
		yield return new WaitForSeconds(delay);
		ShowHideBlurBg(true);
		string sim = LogClientConnect.sim_type;
		if(GameState.isTutorialShowed) {
			Debug.Log("sim " + sim );
			if(!GameData.sLibaoToggle[0].Equals("0")) {
				if(sim.Equals("1")) {
					Debug.Log("show xinshou libao ");
					giftPanel = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Libao Panel"));
					LibaoPanel panel = giftPanel.GetComponent<LibaoPanel>();
					panel.SetMainScene(this);
					panel.SetContent(LibaoAttribute.LIBAO_XINSHOU);
					iShowLibaoId = LibaoAttribute.LIBAO_XINSHOU;
					GameState.isTutorialShowed = false;
					yield break;
				}
				else {
					// calculate id.
					int t = Convert.ToInt32(GameData.sLibaoToggle[0]);
					int[] id = LibaoConfig.GetLibaoIDForMainScene(t);
					if(id[0] == LibaoAttribute.LIBAO_XINSHOU || 
					   id[0] == LibaoAttribute.LIBAO_RES || 
					   id[0] == LibaoAttribute.LIBAO_PETS) {
						giftPanel = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Libao Panel"));
						LibaoPanel panel = giftPanel.GetComponent<LibaoPanel>();
						panel.SetMainScene(this);
						panel.SetContent(id);
						iShowLibaoId = id[0];
						yield break;
					}
					else if(id[0] == LibaoAttribute.LIBAO_DAIMENG) {
						if(!PlayerConfig.bPlayerOwned[CHARACTER_FEIFEI] || 
						   !PlayerConfig.bPlayerOwned[CHARACTER_XIAODAIDAI]) {
							giftPanel = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Libao Panel"));
							LibaoPanel panel = giftPanel.GetComponent<LibaoPanel>();
							panel.SetMainScene(this);
							panel.SetContent(LibaoAttribute.LIBAO_DAIMENG);
							iShowLibaoId = id[0];
							yield break;
						}
					}
					else if(id[0] == LibaoAttribute.LIBAO_ZHUANGB) {
						if(!PlayerConfig.bPlayerOwned[CHARACTER_BOBI] || 
						   !PlayerConfig.bPlayerOwned[CHARACTER_CRQ]) {
							giftPanel = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Libao Panel"));
							LibaoPanel panel = giftPanel.GetComponent<LibaoPanel>();
							panel.SetMainScene(this);
							panel.SetContent(LibaoAttribute.LIBAO_ZHUANGB);
							iShowLibaoId = id[0];
							yield break;
						}
					}
				}
			}
			else {
				ShowPKUI();
			}
		}
		else if(!GameData.sLibaoToggle[0].Equals("0")) {
			Debug.Log("libao toggle ");
			int t = Convert.ToInt32(GameData.sLibaoToggle[0]);
			Debug.Log("t = " + t + " id " + preId);
			// preId is the pack that just closed. A toggle equal to it skips the offer, so the
			// same pack is not shown twice in a row.
			if(t != preId) {
				int[] id = LibaoConfig.GetLibaoIDForMainScene(t);
				if(id[0] == LibaoAttribute.LIBAO_XINSHOU || 
				   id[0] == LibaoAttribute.LIBAO_RES || 
				   id[0] == LibaoAttribute.LIBAO_PETS) {
					giftPanel = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Libao Panel"));
					LibaoPanel panel = giftPanel.GetComponent<LibaoPanel>();
					panel.SetMainScene(this);
					panel.SetContent(id);
					iShowLibaoId = id[0];
					yield break;
				}
				else if(id[0] == LibaoAttribute.LIBAO_DAIMENG) {
					if(!PlayerConfig.bPlayerOwned[CHARACTER_FEIFEI] || 
					   !PlayerConfig.bPlayerOwned[CHARACTER_XIAODAIDAI]) {
						giftPanel = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Libao Panel"));
						LibaoPanel panel = giftPanel.GetComponent<LibaoPanel>();
						panel.SetMainScene(this);
						panel.SetContent(LibaoAttribute.LIBAO_DAIMENG);
						iShowLibaoId = id[0];
						yield break;
					}
				}
				else if(id[0] == LibaoAttribute.LIBAO_ZHUANGB) {
					if(!PlayerConfig.bPlayerOwned[CHARACTER_BOBI] || 
					   !PlayerConfig.bPlayerOwned[CHARACTER_CRQ]) {
						giftPanel = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Libao Panel"));
						LibaoPanel panel = giftPanel.GetComponent<LibaoPanel>();
						panel.SetMainScene(this);
						panel.SetContent(LibaoAttribute.LIBAO_ZHUANGB);
						iShowLibaoId = id[0];
						yield break;
					}
				}
			}
		}
		else {
			ShowPKUI();
		}
	}
	
	/// <summary>
	/// Moves on after a pack closes. The resource pack closes open gacha, upgrade and gallery views
	/// and opens the egg shop, the super pack returns to character 0 unless it came from arrow
	/// navigation, and the new-player pack triggers the next offer. All but those two packs lead to
	/// the wuling guide.
	/// </summary>
	public void DismissLibaoPanel() {
		ShowHideBlurBg(false);
		if(iShowLibaoId == LibaoAttribute.LIBAO_RES) {
			if(gachaPanel != null && gachaPanel.activeSelf) {
				OnGachaBackBtnClick(null);
			}
			
			if(petUpgradePanel != null && petUpgradePanel.activeSelf){
				OnPetUpgradePanelCloseClick(null);
			}
			if(petGalleryPanel != null && petGalleryPanel.activeSelf) {
				OnPetGalleryBackButtonClick(null);
			}
			OnPlusEggClick();
		}
		else if(iShowLibaoId == LibaoAttribute.LIBAO_SUPER) {
			if(!bShowSuperFromCrq) {
				showCharacter(0);
			}
			else {
				bShowSuperFromCrq = false;
			}
		}
		else if(iShowLibaoId == LibaoAttribute.LIBAO_XINSHOU) {
			StartCoroutine(ShowGiftPanel(0.5f, LibaoAttribute.LIBAO_XINSHOU));
		}
		if(iShowLibaoId != LibaoAttribute.LIBAO_XINSHOU && iShowLibaoId != LibaoAttribute.LIBAO_RES) {
			StartCoroutine(ShowWulingGuide());
		}
		iShowLibaoId = -1;
	}
	
	/// <summary>
	/// Shows the first-time wuling guide when both flags allow it, and otherwise opens the PK UI.
	/// </summary>
	IEnumerator ShowWulingGuide() {
		yield return new WaitForSeconds(0.1f);
		if(GameData.IsFirstShowWulingGuide() && GameState.bEnableWulingGuide) {
			GameObject obj = (GameObject)Resources.Load("UI/Mainscene/StepGuide Panel");
			GameObject guide = NGUITools.AddChild(uiRoot, obj);
			StepGuidePanel guidePanel = guide.GetComponent<StepGuidePanel>();
			guidePanel.SetMainscene(this);
			guidePanel.ShowGuideDialog(1);
		}
		else {
			ShowPKUI();
		}
	}
	
	/// <summary>
	/// Below 4 cleared levels it shows a tip instead. The PK screen itself is an Android activity
	/// method, so other platforms do nothing past the gate.
	/// </summary>
	private void ShowPKUI() {
		if(GameData.iCurrentMaxGuanka < 4) {
			Debug.Log("show pk ui after level 3");
			ShowTipPopup("闯关模式第3关后解锁争霸赛！");
			return;
		}
		
		if(Application.platform == RuntimePlatform.Android) {
			using(AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				using(AndroidJavaObject jo = cls.GetStatic<AndroidJavaObject>("currentActivity")) {
					jo.Call("ShowPKUI");
				}
			}
		}
	}
	
	/// <summary>
	/// Rebuilds both lists: achievement ids 1 to 7 with reward labels X5, X10 or X20 for levels 0,
	/// 1 and 2, then today's daily tasks with X2. bShowDaily picks which grid stays visible;
	/// Destroy is deferred, so old rows disappear at frame end.
	/// </summary>
	public void UpdateAchievementPanel(bool bShowDaily=false) {
		achievementGrid = achievementsPanel.transform.FindChild("Scroll View/Grid").gameObject;
		UIGrid achievementGridGrid = achievementGrid.GetComponent<UIGrid>();
		for(int i=0; i<achievementGridGrid.transform.childCount; i++) {
			GameObject obj = achievementGridGrid.transform.GetChild(i).gameObject;
			Destroy(obj);
			achievementGridGrid.Reposition();
		}
		for(int i=1; i<8; i++) {
			AchievementsAttribute acha = AchievementsConfig.GetAchievement(i);
			acha.SetDesp();
			GameObject obj = NGUITools.AddChild(achievementGrid, (GameObject)Resources.Load("UI/Mainscene/Achievement Item"));
			obj.name = "achievement item" + i;
			obj.transform.FindChild("Desp").GetComponent<UILabel>().text = acha.desp;
			// The target for the current level comes from totalCount[level], e.g. 30 of 100 shows
			// "30/100" and a bar at 0.3.
			obj.transform.FindChild("Number").GetComponent<UILabel>().text = acha.currentCount + "/" + acha.totalCount[acha.level];
			obj.transform.FindChild("Progress Bar").GetComponent<UISlider>().value = (float)acha.currentCount / (float)acha.totalCount[acha.level];
			
			GameObject btn = obj.transform.FindChild("button").gameObject;
			UIEventListener.Get(btn).onClick = OnAchievementTaskBtnClick;
			string str = string.Empty;
			if(acha.level == 0) {
				str = "X5";
				obj.transform.FindChild("rank").GetComponent<UISprite>().spriteName = "chengjiu_rank_brown";
			}
			else if(acha.level == 1) {
				obj.transform.FindChild("rank").GetComponent<UISprite>().spriteName = "chengjiu_rank_silver";
				str = "X10";
			}
			else if(acha.level == 2) {
				obj.transform.FindChild("rank").GetComponent<UISprite>().spriteName = "chengjiu_rank_gold";
				str = "X20";
			}
			if(!acha.IsSatisfied()) {
				btn.transform.GetComponent<UIButton>().enabled = false;
				btn.transform.GetComponent<UIButton>().normalSprite = "chengju_liingqu_gray";
				btn.transform.GetComponent<UISprite>().spriteName = "chengju_liingqu_gray";
				btn.transform.FindChild("Normal").GetComponent<UILabel>().text = str;
				btn.transform.FindChild("Gray").GetComponent<UILabel>().text = str;
				btn.transform.FindChild("Normal").gameObject.SetActive(false);
				btn.transform.FindChild("Gray").gameObject.SetActive(true);
			}
			else {
				btn.transform.GetComponent<UIButton>().enabled = true;
				btn.transform.GetComponent<UIButton>().normalSprite = "chengjiu_lingqujindan";
				btn.transform.GetComponent<UISprite>().spriteName = "chengjiu_lingqujindan";
				btn.transform.FindChild("Normal").GetComponent<UILabel>().text = str;
				btn.transform.FindChild("Gray").GetComponent<UILabel>().text = str;
				btn.transform.FindChild("Normal").gameObject.SetActive(true);
				btn.transform.FindChild("Gray").gameObject.SetActive(false);
			}
		}
		achievementGridGrid.repositionNow = true;
		
		if(bShowDaily) {
			achievementGrid.SetActive(false);
		}
		else {
			achievementGrid.SetActive(true);
		}
		// 每日任务
		dailyTaskGrid = achievementsPanel.transform.FindChild("Scroll View/Daily Grid").gameObject;
		UIGrid dailyTaskGridGrid = dailyTaskGrid.GetComponent<UIGrid>();
		for(int i=0; i<dailyTaskGridGrid.transform.childCount; i++) {
			GameObject obj = dailyTaskGridGrid.transform.GetChild(i).gameObject;
			Destroy(obj);
			dailyTaskGridGrid.Reposition();
		}
		
		int[] taskIDs = DailyTaskConfig.GetDailyTaskIDs();
		for(int i=0; i<taskIDs.Length; i++) {
			DailyTaskAttribute dailyTask = DailyTaskConfig.GetDailyTask(taskIDs[i]);
			dailyTask.SetDesp();
			GameObject obj = NGUITools.AddChild(dailyTaskGrid, (GameObject)Resources.Load("UI/Mainscene/Achievement Item"));
			obj.name = "daily item" + taskIDs[i];
			obj.transform.FindChild("Desp").GetComponent<UILabel>().text = dailyTask.desp;
			obj.transform.FindChild("Number").GetComponent<UILabel>().text = dailyTask.currentCount + "/" + dailyTask.totalCount;
			obj.transform.FindChild("Progress Bar").GetComponent<UISlider>().value = (float)dailyTask.currentCount / (float)dailyTask.totalCount;
			
			GameObject btn = obj.transform.FindChild("button").gameObject;
			UIEventListener.Get(btn).onClick = OnAchievementTaskBtnClick;
			GameObject barForeground = obj.transform.FindChild("Progress Bar/Foreground").gameObject;
			string str = "X2";
			// Three button states: not yet met (gray and disabled), met and collected (yellow
			// "collected", no label, full bar sprite), or ready to claim.
			if(!dailyTask.IsSatisfied()) {
				btn.transform.GetComponent<UIButton>().enabled = false;
				btn.transform.GetComponent<UIButton>().normalSprite = "chengju_liingqu_gray";
				btn.transform.GetComponent<UISprite>().spriteName = "chengju_liingqu_gray";
				btn.transform.FindChild("Normal").GetComponent<UILabel>().text = str;
				btn.transform.FindChild("Gray").GetComponent<UILabel>().text = str;
				btn.transform.FindChild("Normal").gameObject.SetActive(false);
				btn.transform.FindChild("Gray").gameObject.SetActive(true);
			}
			else if(dailyTask.IsSatisfied() && dailyTask.IsCollected()) {
				btn.transform.GetComponent<UIButton>().enabled = false;
				btn.transform.GetComponent<UIButton>().normalSprite = "chengjiu_huangseyilingqu";
				btn.transform.GetComponent<UISprite>().spriteName = "chengjiu_huangseyilingqu";
				btn.transform.FindChild("Normal").GetComponent<UILabel>().text = str;
				btn.transform.FindChild("Gray").GetComponent<UILabel>().text = str;
				btn.transform.FindChild("Normal").gameObject.SetActive(false);
				btn.transform.FindChild("Gray").gameObject.SetActive(false);
				barForeground.transform.GetComponent<UISprite>().spriteName = "chengjiu_jindu1";
			}
			else {
				btn.transform.GetComponent<UIButton>().enabled = true;
				btn.transform.GetComponent<UIButton>().normalSprite = "chengjiu_lingqujindan";
				btn.transform.GetComponent<UISprite>().spriteName = "chengjiu_lingqujindan";
				btn.transform.FindChild("Normal").GetComponent<UILabel>().text = str;
				btn.transform.FindChild("Gray").GetComponent<UILabel>().text = str;
				btn.transform.FindChild("Normal").gameObject.SetActive(true);
				btn.transform.FindChild("Gray").gameObject.SetActive(false);
			}
		}
		dailyTaskGridGrid.repositionNow = true;
		if(bShowDaily) {
			dailyTaskGrid.SetActive(true);
		}
		else {
			dailyTaskGrid.SetActive(false);
		}
		
		achieveTaskButton = achievementsPanel.transform.FindChild("Swith Button").gameObject;
		achieveTaskButton.GetComponent<UISprite>().spriteName = "panel_label_renwu";
	}
	
	public void OnAchievementSwitchBtnClick() {
		if(bShowAchievement) {
			achievementGrid.SetActive(false);
			dailyTaskGrid.SetActive(true);
			bShowAchievement = false;
			achieveTaskButton.GetComponent<UIButton>().normalSprite = "panel_label_chengjiu";
			achieveTaskButton.GetComponent<UISprite>().spriteName = "panel_label_chengjiu";
			achievementsPanel.transform.FindChild("Scroll View").GetComponent<UIScrollView>().ResetPosition();
		}
		else {
			achievementGrid.SetActive(true);
			dailyTaskGrid.SetActive(false);
			bShowAchievement = true;
			achieveTaskButton.GetComponent<UIButton>().normalSprite = "panel_label_renwu";
			achieveTaskButton.GetComponent<UISprite>().spriteName = "panel_label_renwu";
			achievementsPanel.transform.FindChild("Scroll View").GetComponent<UIScrollView>().ResetPosition();
		}
	}
	
	/// <summary>
	/// The row type comes from the parent name, and the id from its last character only, so ids
	/// must be single digits. Claiming an achievement shows a medal and raises its level; a daily
	/// task is marked collected and the panel reopens on the daily list.
	/// </summary>
	public void OnAchievementTaskBtnClick(GameObject button) {
		string parentName = button.transform.parent.name;
		if(parentName.Contains("achievement")) {
			int id = Convert.ToInt32(parentName.Substring(parentName.Length-1));
			Debug.Log("achievement id " + id);
			AchievementsAttribute acha = AchievementsConfig.GetAchievement(id);
			if(!acha.IsSatisfied()) {
				return;
			}
			Gacha_Return ret = new Gacha_Return();
			ret.gacha_type = RewardItemAttribute.DT_REWARD_GOLD;
			ret.gacha_value = acha.price[acha.level];
			TDGAUtils.GetInstance().OnReward(ret.gacha_value, "achievement id:" + id);
			GameObject medalPanel = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Mainscene/Achievements Medal Panel"));
			MedalPanel panel = medalPanel.GetComponent<MedalPanel>();
			panel.SetMedal(acha.level, 0);
			
			acha.level++;
			acha.SaveAttribute();
			UpdateAchievementPanel();
		}
		else if(parentName.Contains("daily")) {
			int id = Convert.ToInt32(parentName.Substring(parentName.Length-1));
			Debug.Log("daily task id " + id);
			DailyTaskAttribute dailyTask = DailyTaskConfig.GetDailyTask(id);
			if(!dailyTask.IsSatisfied() || dailyTask.IsCollected()) {
				return;
			}
			GameObject medalPanel = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Mainscene/Achievements Medal Panel"));
			MedalPanel panel = medalPanel.GetComponent<MedalPanel>();
			panel.SetMedal(MedalPanel.MEDAL_GOLD, 1);
			
			dailyTask.iCollect = 1;
			dailyTask.SaveAttribute();
			TDGAUtils.GetInstance().OnReward(2, "daily task id:" + id);
			UpdateAchievementPanel(true);
		}
	}
	
	private void UpdateEnergy() {
		mainPanelEnergy.transform.FindChild("Energy Number").GetComponent<UILabel>().text = GameData.EnergyNum.ToString();
	}
	
	public void VoucherBtnClick() {
	}
	
	public void OnTutorialBtnClick() {
		// The tutorial needs at least one clear-enemy and one potion powerup; a missing one is set
		// to exactly 1.
		PowerupItemAttribute pa = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY);
		if(pa.count < 1) {
			PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY, 1);
		}
		PowerupItemAttribute pb = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_XUEPING);
		if(pb.count < 1) {
			PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_XUEPING, 1);
		}
		GameState.isTutorialMode = true;
		GameState.isTutorialShowed = true;
		GameState.isAdventureMode = true;
		GameState.preloadLevelName = "EndlessScene";
		Application.LoadLevel("Loading");
	}
	
	/// <summary>
	/// Asks the Android activity to open its redeem-code input. The result comes back through the
	/// ShowGameCodeGift or ShowGameCodeError events.
	/// </summary>
	public void OnExchangeButtonClick() {
		using(AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using(AndroidJavaObject jo = cls.GetStatic<AndroidJavaObject>("currentActivity")) {
				jo.Call("UnityCallInputDialog");
			}
		}
	}
	
	/// <summary>
	/// Chooses the wuling button sprite for character ids 0 to 4; any other id keeps the current
	/// sprite.
	/// </summary>
	public void UpdateWulinIcon() {
		if(GameState.iCurrentCharacter == CHARACTER_ZHUZHUXIA) {
			wulinBtn.GetComponent<UISprite>().spriteName = "mainscene_wuling_zzx";
		}
		else if(GameState.iCurrentCharacter == CHARACTER_FEIFEI) {
			wulinBtn.GetComponent<UISprite>().spriteName = "mainscene_wuling_feifei";
		}
		else if(GameState.iCurrentCharacter == CHARACTER_BOBI) {
			wulinBtn.GetComponent<UISprite>().spriteName = "mainscene_wuling_bobi";
		}
		else if(GameState.iCurrentCharacter == CHARACTER_XIAODAIDAI) {
			wulinBtn.GetComponent<UISprite>().spriteName = "mainscene_wuling_xdd";
		}
		else if(GameState.iCurrentCharacter == CHARACTER_CRQ) {
			wulinBtn.GetComponent<UISprite>().spriteName = "mainscene_wuling_crq";
		}
	}
	
	/// <summary>
	/// Stores the character index for the "123" branch of OnPaySuccess, then starts the payment.
	/// </summary>
	public void BuyWulingSuo(int idx) {
		string paySuccessEvent = "GameGUI|OnPaySuccess|";
		iWulingIdx = idx;
		AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.WulingSuo, paySuccessEvent + "123", "");
	}
}
