/*
 * Builds and animates the result screen shown after an endless run. Awake binds widgets under "UI
 * Root". It then calls InitTextFields, which works out the final score and candy count from the
 * run's gold, distance and bonus percentages. InitTextFields also credits the candy, advances
 * achievements and daily tasks, logs stats, updates the best score and may upload the score. Start
 * launches EnterResultScene, a timed coroutine: panels tween in, the score counts up through
 * CountNumber and Update, bonus lines appear one by one, and the buttons appear and become
 * clickable. Update also moves a guide hand between the Upgrade and Confirm buttons on arrow keys,
 * but only until the shop panel has been created.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using AnyPaySDK;
/// <summary>
/// Needs a scene object named "UI Root" holding every child path used in Awake, plus a
/// "StatsForCompany" object. The digits and characterArray arrays are filled in the Inspector.
/// </summary>
public class ResultUI : MonoBehaviour {
	
	#region binding fields
	// start 
	private GameObject performScoreNode;
	/// <summary>
	/// Label child of the performance title that shows the distance part of the score.
	/// </summary>
	private GameObject performScoreL;
	
	/// <summary>
	/// Each bonus row has a plain node and an "H" node; Awake hides the H nodes and the Show*Buf
	/// methods swap plain for H when that row is revealed.
	/// </summary>
	private GameObject jueseBufNode;
	private GameObject jueseBufNodeH;
	
	private GameObject petBufNode;
	private GameObject petBufNodeH;
	
	private GameObject advenNode;
	private GameObject advenNodeH;
	
	private GameObject activityNode;
	private GameObject activityNodeH;
	
	private GameObject kaijuNode;
	private GameObject kaijuNodeH;
	
	/// <summary>
	/// Parent of all bonus rows and of the total bonus label; it is tweened in as one block.
	/// </summary>
	private GameObject bufWidgetNode;
	
	// base items
	private GameObject lolipopNode;
	private GameObject lolipopNumL;
	private GameObject historyTopNode;
	private GameObject historyTopScoreL;
	
	// calc 
	private bool bUseCharacterBuf = false;
	/// <summary>
	/// Decides which bonus rows ShowBufScore reveals; InitTextFields resets these flags on every
	/// result screen.
	/// </summary>
	private bool bUsePetBuf = false;
	private bool bUseAdvenBuf = false;
	private bool bUseActivityBuf = false;
	private bool bUseKaijuBuf = false;
	
	/// <summary>
	/// The POWERUP_ZHUFU item gives either a candy bonus or a score bonus, and only one of these
	/// two flags is set.
	/// </summary>
	private bool bUseKaijuScoreBuf = false;
	private bool bUseKaijuLoliBuf = false;
	
	/// <summary>
	/// Bonus fractions, e.g. 0.05 means +5% of the gold collected.
	/// </summary>
	private float scoreCharBuf;
	private float scorePetBuf;
	private float scoreAdvenBuf;
	private float scoreActivityBuf;
	private float scoreKaijuBuf;
	
	/// <summary>
	/// Absolute score each bonus adds, equal to GoldSum times the matching fraction; shown on the
	/// fly labels.
	/// </summary>
	private float scoreChar;
	private float scorePet;
	private float scoreAdven;
	private float scoreActivity;
	private float scoreKaiju;
	
	private float performScore;
	
	/// <summary>
	/// Gold times the summed score fraction, i.e. the whole bonus part of the score before
	/// truncation.
	/// </summary>
	private float bufTotalScore;
	private GameObject bufTotalScoreL;
	
	// such as background, effect, tile, etc.  
	private GameObject redtile;
	private GameObject finalScore;
	private GameObject lolipopTitle;
	private GameObject crownTitle;
	private GameObject marketButton;
	private GameObject settingButton;
	private GameObject confirmButton;
	private GameObject upgradeButton;
	private Transform scoreBonusLabel;
	private Transform lolipopNumLabel;
	private GameObject starLeft1;
	private GameObject starLeft2;
	private GameObject starLeft3;
	private GameObject starRight1;
	private GameObject starRight2;
	private GameObject starRight3;
	private GameObject starRight4;
	private GameObject guang;
	private GameObject guangdian;
	private GameObject guangdian1;
	private GameObject caidai_you;
	private GameObject caidai_zuo;
	private GameObject caidai;
	private GameObject xingxing;
	
	private GameObject marketButtonParticle;
	private GameObject settingButtonParticle;
	private Transform lolipopBonusLabel;
	
	/// <summary>
	/// One sprite per digit position; each gets the atlas sprite "num_" plus the character, so the
	/// array must be at least as long as the longest score string.
	/// </summary>
	public UISprite[] digits;
	/// <summary>
	/// Text currently drawn by the digit sprites; scorechars must be refreshed from it before each
	/// InitFinalScore call.
	/// </summary>
	private string score;
	private char[] scorechars;
	
	private GameObject lolipopBar;
	private GameObject goldeggBar;
	private GameObject energyBar;
	
	public GameObject[] characterArray;
	/// <summary>
	/// Stays false until ButtonBreath runs near the end of the intro, so the button handlers ignore
	/// clicks while the screen animates in.
	/// </summary>
	private bool bEnableClick;
	#endregion
	
	/// <summary>
	/// Final truncated score; it is the target of the count-up and the value logged, saved and
	/// uploaded.
	/// </summary>
	private int iScoreNum;
	private float advenScoreBuf;
	
	private Transform content;
	/// <summary>
	/// Created on the first Upgrade click and kept afterwards, so a non-null value also means
	/// keyboard focus handling in Update has stopped.
	/// </summary>
	private Transform shopPanel;
	
	#region up greatness
	private Transform handFocus;
	private Transform uiroot;
	/// <summary>
	/// Which button the guide hand points at; only BTN_CONFIRM and BTN_UPGRADE are used.
	/// </summary>
	private int iCurrentFocusId = BTN_CONFIRM;
	private static int BTN_CONFIRM = 1;
	private static int BTN_UPGRADE = 2;

	private static int LEFT_DIR = 1;
	private static int RIGHT_DIR = 2;
	
	#endregion
	
	private void Awake() {
		#region bind controls from the Hierarchy window
		// GameObject.Find returns null if "UI Root" is missing, and every later lookup here would
		// then throw.
		uiroot = GameObject.Find("UI Root").transform;
		redtile = uiroot.FindChild("Content/Red Tile").gameObject;
		finalScore = uiroot.FindChild("Content/FinalScoreGroup").gameObject;
		lolipopTitle = uiroot.FindChild("Content/Lolipop Title").gameObject;
		marketButton = uiroot.FindChild("Content/Market Button").gameObject;
		confirmButton = uiroot.FindChild("Content/Confirm Button").gameObject;
		upgradeButton = uiroot.FindChild("Content/Upgrade Button").gameObject;
		crownTitle = uiroot.FindChild("Content/Title Crown").gameObject;
		
		lolipopBar = uiroot.FindChild("Content/Lolipop").gameObject;
		goldeggBar = uiroot.FindChild("Content/Goldegg").gameObject;
		energyBar = uiroot.FindChild("Content/Energy").gameObject;
		
		// Shows balances from before this run; the candy earned is added to GameData later in
		// InitTextFields, and these labels refresh only in OnPaySuccess.
		lolipopBar.transform.FindChild("Lolipop Number").GetComponent<UILabel>().text = GameData.LolipopNum.ToString();
		goldeggBar.transform.FindChild("Goldegg Number").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
		energyBar.transform.FindChild("Energy Number").GetComponent<UILabel>().text = GameData.EnergyNum.ToString();
		
		// The best-score title sits under the red tile, so it moves with that tile's tween.
		historyTopNode = redtile.transform.FindChild("History Top Score Title").gameObject;
		historyTopScoreL = historyTopNode.transform.FindChild("Score").gameObject;
		
		// start
		performScoreNode = uiroot.FindChild("Content/Performance Title").gameObject;
		performScoreL = performScoreNode.transform.FindChild("Score").gameObject;

		bufWidgetNode = uiroot.FindChild("Content/Buf Score Part").gameObject;
		
		jueseBufNode = bufWidgetNode.transform.FindChild("Juese title").gameObject;
		petBufNode = bufWidgetNode.transform.FindChild("Pet title").gameObject;
		advenNode = bufWidgetNode.transform.FindChild("Adven title").gameObject;
		activityNode = bufWidgetNode.transform.FindChild("Activity title").gameObject;
		kaijuNode = bufWidgetNode.transform.FindChild("Kaiju title").gameObject;
		
		jueseBufNodeH = bufWidgetNode.transform.FindChild("Juese title h").gameObject;
		petBufNodeH = bufWidgetNode.transform.FindChild("Pet title h").gameObject;
		advenNodeH = bufWidgetNode.transform.FindChild("Adven title h").gameObject;
		activityNodeH = bufWidgetNode.transform.FindChild("Activity title h").gameObject;
		kaijuNodeH = bufWidgetNode.transform.FindChild("Kaiju title h").gameObject;
		
		bufTotalScoreL = bufWidgetNode.transform.FindChild("Score").gameObject;
		
		// Highlighted bonus rows stay hidden until ShowBufScore or its delayed Invoke calls reveal
		// them.
		jueseBufNodeH.SetActive(false);
		petBufNodeH.SetActive(false);
		advenNodeH.SetActive(false);
		activityNodeH.SetActive(false);
		kaijuNodeH.SetActive(false);
		
		 
		guang = redtile.transform.FindChild("guang").gameObject;
		guangdian = redtile.transform.FindChild("guangdian").gameObject;
		guangdian1 = redtile.transform.FindChild("guangdian_1").gameObject;
		caidai = uiroot.FindChild("Content/caidai").gameObject;
		xingxing = redtile.transform.FindChild("xingxing").gameObject;
		
		// Celebration effects stay off until ShowEffect turns them on 2.3 s after ShowStars.
		guang.SetActive(false);
		guangdian.SetActive(false);
		guangdian1.SetActive(false);
		caidai.SetActive(false);
		xingxing.SetActive(false);
		
		// Only the current character's model stays visible; GameState.iCurrentCharacter must be a
		// valid index into characterArray.
		for (int i = 0; i < characterArray.Length; i++) {
			characterArray[i].SetActive(false);
		}
		characterArray[GameState.iCurrentCharacter].SetActive(true);

		// Must run after the label nodes above are bound, because it writes into them.
		InitTextFields();
		
		content = uiroot.FindChild("Content");
		
		// The guide hand starts on the Upgrade button.
		handFocus = uiroot.FindChild("Guide Panel/Guide hand");
		iCurrentFocusId = BTN_UPGRADE;
		UpdatePos();
		#endregion
	}
	
	private void InitTextFields() {
		
		// calculate final score, candy, etc
		// count too many buf, show them one by one
		
		// calc final score

		CharacterAttribute charAttr = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
		// The pet is looked up even if it gives no score bonus, because its candy bonus and level
		// are still used below.
		PetAttribute petAttr = PlayerConfig.GetPet(PlayerConfig.iCurUsedPet);
		
		// The character and adventure bonuses are always applied; the pet bonus only if its score
		// fraction is positive; the activity bonus is never switched on here.
		bUseCharacterBuf = true;
		bUsePetBuf = false;
		bUseKaijuBuf = false;
		bUseActivityBuf = false;
		bUseAdvenBuf = true;
		
		bUseKaijuScoreBuf = false;
		bUseKaijuLoliBuf = false;
		
		if (petAttr.curScorebuf > 0) {
			bUsePetBuf = true;
		}

		// Integer division, so every 4 stages raise the level by one; e.g. a max stage of 9 gives
		// level 2 and an adventure bonus of (2+1)*0.01 = 0.03.
		int iAdventureLevel = GameData.iCurrentMaxGuanka / 4;
		
		advenScoreBuf = (iAdventureLevel + 1) * 0.01f;
		
		float scoreBufPercent = charAttr.curScoreBuf + petAttr.curScorebuf + advenScoreBuf;
		float lolipopBufPercent = charAttr.curLolipopBuf + petAttr.curLolipopbuf;
		
		PowerupItemAttribute itemAttr = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_ZHUFU);
		// bUse is cleared so the item's bonus is consumed by this one result screen.
		if (itemAttr != null && itemAttr.bUse) {
			itemAttr.bUse = false;
			bUseKaijuBuf = true;
			
			if (itemAttr.bufType == PowerupItemAttribute.POWERUP_ZHUFU_LOLIPOP) {
				bUseKaijuLoliBuf = true;
				lolipopBufPercent += itemAttr.bufValue;
			} else if (itemAttr.bufType == PowerupItemAttribute.POWERUP_ZHUFU_SCORE) {
				bUseKaijuScoreBuf = true;
				scoreBufPercent += itemAttr.bufValue;
				scoreKaijuBuf = itemAttr.bufValue;
			}
		}
		
		
		// Distance is rounded before scaling, e.g. 123.6 becomes 124 and then 1240 points; it
		// receives no bonus percentage.
		int distanceScore = Mathf.RoundToInt(GameData.distancePerGame) * 10;
		
		// Only gold is boosted. For example, GoldSum 500 with a total fraction of 0.25 gives 625,
		// plus 1240 for distance, for 1865.
		float scoreTotal = GameData.GoldSum * (1 + scoreBufPercent) + distanceScore;
		
		// Candy comes from the whole score, including distance, times the ratio, then times one
		// plus the candy fraction.
		float lolipopNumFinal = scoreTotal * GameData.ratioScoreCandy * (1 + lolipopBufPercent);
		
		// With the numbers above, 500 * 0.25 = 125, so the label reads "+125"; the cast truncates
		// any fraction.
		bufTotalScore = GameData.GoldSum * scoreBufPercent;
		
		int iBufTotalScore = (int)bufTotalScore;
		bufTotalScoreL.GetComponent<UILabel>().text = "+" + iBufTotalScore.ToString();
		Debug.Log("distance " + GameData.distancePerGame);
		performScoreL.GetComponent<UILabel>().text = distanceScore.ToString();
		
		// Per-source amounts for the fly labels; each is computed from the same GoldSum as the
		// total.
		if (bUseCharacterBuf) {
			scoreCharBuf = charAttr.curScoreBuf;
			scoreChar = GameData.GoldSum * scoreCharBuf;
		}
		if (bUsePetBuf) {
			scorePetBuf = petAttr.curScorebuf;
			scorePet = GameData.GoldSum * scorePetBuf;
		}
		if (bUseAdvenBuf) {
			scoreAdvenBuf = advenScoreBuf;
			scoreAdven = GameData.GoldSum * scoreAdvenBuf;
		}
		if (bUseActivityBuf) {
			
		}
		if (bUseKaijuScoreBuf) {
			scoreKaiju = GameData.GoldSum * scoreKaijuBuf;
		}

		// calc main and candy
		
		iScoreNum = (int)scoreTotal;
		
		// The digit display starts at 1000, the same start value EnterResultScene later passes to
		// CountNumber.
		score = 1000.ToString();
		scorechars = score.ToCharArray();
		InitFinalScore();
		
		lolipopNumLabel = lolipopTitle.transform.FindChild("Score");
		
		int iLolipopNum = (int)lolipopNumFinal;
		
		// The "d" format prints the integer with no separators.
		lolipopNumLabel.GetComponent<UILabel>().text = string.Format("{0:d}", iLolipopNum);

		// Credits the earned candy and saves it at once, before any animation plays.
		GameData.LolipopNum += iLolipopNum;
		GameData.SavePropsInfo();

		// The achievement lookups are used without a null check, so each of these ids must resolve
		// to an achievement.
		AchievementsAttribute achievementLolipopColle = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_COLLECT_LOLIPOP);
		achievementLolipopColle.currentCount += iLolipopNum;
		achievementLolipopColle.SaveAttribute();
		
		AchievementsAttribute achievementKillMonster = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_KILL_MONSTER);
		achievementKillMonster.currentCount += GameData.MonsterNum;
		achievementKillMonster.SaveAttribute();
		
		AchievementsAttribute achievementPlayEndless = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_PLAY_ENDLESS);
		achievementPlayEndless.currentCount++;
		achievementPlayEndless.SaveAttribute();
		
		AchievementsAttribute achievement2Jump = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_DO_2JUMP);
		achievement2Jump.currentCount += GameData.jump2CountPerGame;
		achievement2Jump.SaveAttribute();
		
		
		
		// A daily task lookup can return null, and then that task is skipped.
		DailyTaskAttribute dtCollect200GemEndless = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_COLLECT_200_GEM_ENDLESS);
		if (dtCollect200GemEndless != null) {
			dtCollect200GemEndless.currentCount += GameData.GemPerGame;
			dtCollect200GemEndless.SaveAttribute();
		}
		
		DailyTaskAttribute dtCollect400Gem = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_COLLECT_400_GEM);
		if (dtCollect400Gem != null) {
			dtCollect400Gem.currentCount += GameData.GemPerGame;
			dtCollect400Gem.SaveAttribute();
		}
		
		
		DailyTaskAttribute dtKill20Endless = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_KILL_20_ENDLESS);
		if (dtKill20Endless != null) {
			dtKill20Endless.currentCount += GameData.MonsterNum;
			dtKill20Endless.SaveAttribute();
		}
		
		// Counts one play toward this task only when the equipped pet is at level 2 or above.
		if (petAttr.level >= 2) {
			DailyTaskAttribute dtUsePetPlay = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_USEPET2_PLAY);
			if (dtUsePetPlay != null) {
				dtUsePetPlay.currentCount += 1;
				dtUsePetPlay.SaveAttribute();
			}
		}
		
		DailyTaskAttribute dtPowerEndless = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_COLLECT_2_POWERS_ENDLESS);
		if (dtPowerEndless != null) {
			dtPowerEndless.currentCount += GameData.powerupCollectPerGame;
			dtPowerEndless.SaveAttribute();
		}
		
		// Adds a flat 500 when the run was strictly longer than 500, not the actual distance.
		if (GameData.distancePerGame > 500) {
			DailyTaskAttribute dtRunDistance = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_RUN_500_ENDLESS);
			if (dtRunDistance != null) {
				dtRunDistance.currentCount += 500;
				dtRunDistance.SaveAttribute();
			}
		}
		
		// Adds a flat 5000 when the score reached 5000 or more.
		if (iScoreNum >= 5000) {
			DailyTaskAttribute dtScore5000 = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_SCORE_5000_ENDLESS);
			if (dtScore5000 != null) {
				dtScore5000.currentCount += 5000;
				dtScore5000.SaveAttribute();
			}
		}
		
		DailyTaskAttribute dtPower6 = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_COLLECT_6_POWER);
		if (dtPower6 != null) {
			dtPower6.currentCount += GameData.powerupCollectPerGame;
			dtPower6.SaveAttribute();
		}
		
		DailyTaskAttribute dtPlay2Endless = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_PLAY_2_ENDLESS);
		if (dtPlay2Endless != null) {
			dtPlay2Endless.currentCount ++;
			dtPlay2Endless.SaveAttribute();
		}
		
		DailyTaskAttribute dtCollect500Lolipop = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_COLLECT_500_LOLIPOP);
		if (dtCollect500Lolipop != null) {
			dtCollect500Lolipop.currentCount += iLolipopNum;
			dtCollect500Lolipop.SaveAttribute();
		}
		
		bool bUseExtraBlood = false;
		bool bUseKaijuChongci = false;
		bool bUseDieChongci = false;

		// These three flags only feed the stats log below; unlike the POWERUP_ZHUFU item, their
		// bUse is left as it is.
		PowerupItemAttribute itemUseExt = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_EXTRABLOOD);
		if (itemUseExt.bUse) {
			bUseExtraBlood = true;
			Debug.Log("bUseExtraBlood is true");
		}
		
		PowerupItemAttribute itemUseKaijuChongci = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_KAIJUCHONGCI);
		if (itemUseKaijuChongci.bUse) {
			bUseKaijuChongci = true;
			Debug.Log("bUseKaijuChongci is true");
		}
		
		PowerupItemAttribute itemUseDieChongci = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_SIWANGCHONGCI);
		if (itemUseDieChongci.bUse) {
			bUseDieChongci = true;
			Debug.Log("bUseDieChongci is true");
		}
		
		LogClientConnect companyStats = GameObject.Find("StatsForCompany").GetComponent<LogClientConnect>();
		// Before this line the field holds the run's start time, and afterwards it holds the run
		// length in seconds, so this subtraction must happen exactly once per run.
		GameData.timePerEndlessGame = Time.realtimeSinceStartup - GameData.timePerEndlessGame;
		
		DailyTaskAttribute dt45Min = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_PLAY_45_MINs);
		if (dt45Min != null) {
			// Whole minutes only, e.g. 150 s adds 2.
			dt45Min.currentCount += (int)(GameData.timePerEndlessGame / 60);
			dt45Min.SaveAttribute();
		}
		
		// The booleans are passed as 0 or 1.
		companyStats.LogEndless((long)GameData.timePerEndlessGame, iScoreNum, GameData.iRMBPayedPerGame, GameData.RMBPayed, GameState.iCurrentCharacter, PlayerConfig.iCurUsedPet,
						bUseKaijuBuf?1:0, bUseExtraBlood?1:0, bUseKaijuChongci?1:0, bUseDieChongci?1:0);
		
		// The best score is replaced only when strictly beaten; the label below shows the best
		// score after that update.
		if (iScoreNum > GameData.historyScore) {
			GameData.historyScore = iScoreNum;
			GameData.SaveHistoryScore();
		}
		historyTopScoreL.GetComponent<UILabel>().text = string.Empty + GameData.historyScore;

		UploadScore(iScoreNum.ToString());
	}


		
	// for pk compare
	private void UploadScore(string score) {
				
		// Runs only in PK mode on Android; elsewhere nothing is uploaded.
		if (GameState.isPKMode && Application.platform == RuntimePlatform.Android) {
			using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
		    	using (AndroidJavaObject context = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
		    	{
		        	// Invokes the Java method uploadScore on the current Unity activity; the using
		        	// blocks release both Java references afterwards.
		        	context.Call("uploadScore", score);
		    	}
			}
		}
	}
	
	/// <summary>
	/// Lays the digit sprites out centred on the parent's origin using each sprite's natural width.
	/// </summary>
	private void InitFinalScore() {
		
		int totalLen = 0;
		
		// Positions up to the string length get their character's sprite and natural size, their
		// widths are summed, and the remaining sprites are hidden.
		for (int i = 0; i < digits.Length; i++) {
			digits[i].gameObject.SetActive(true);
			
			if (i < score.Length) {
				digits[i].spriteName = "num_" + scorechars[i];
				int width = digits[i].GetAtlasSprite().width;
				int height = digits[i].GetAtlasSprite().height;
				digits[i].SetDimensions(width, height);
				
				totalLen += width;
				
			} else if (i == score.Length - 1) {
				digits[i].spriteName = "num_" + scorechars[i];
				int width = digits[i].GetAtlasSprite().width;
				int height = digits[i].GetAtlasSprite().height;
				digits[i].SetDimensions(width, height);

				totalLen += width;
			} else {
				digits[i].gameObject.SetActive(false);
			}
		}

		// The first digit's centre is half the total width left of zero, plus its own half width;
		// -totalLen / 2 is integer division.
		float posx = -totalLen / 2 + digits[0].GetAtlasSprite().width / 2;
		float lastposx = posx;
		for (int i = 0; i < score.Length; i++) {
			if (digits[i].enabled) {
				if (i == 0) {
					Vector3 firstpos = digits[i].transform.localPosition;
					firstpos.x = lastposx;
					digits[i].transform.localPosition = firstpos;
					lastposx = firstpos.x;
				} else {
					Vector3 otherpos = digits[i].transform.localPosition;
					// Each digit's centre sits half the previous width plus half its own width to
					// the right, so digits touch. For three 20-wide digits the centres are -20, 0
					// and 20.
					otherpos.x = lastposx + digits[i - 1].GetAtlasSprite().width / 2 + digits[i].GetAtlasSprite().width / 2;
					digits[i].transform.localPosition = otherpos;
					lastposx = otherpos.x;
				}
			}
		}
	}

	// Use this for initialization
	void Start () {

		CharacterAttribute charAttr = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
		PetAttribute petAttr = PlayerConfig.GetPet(PlayerConfig.iCurUsedPet);
		
		int testScore = Random.Range(20, 300);
		int testperf = Random.Range(3, 30);
		int testadven = Random.Range(3, 30);
		int testactivity = Random.Range(3, 30);
		int testlolipop = Random.Range(30, 300);
		int testcandy = Random.Range(2000, 40000);
		
		// Restores normal time so the WaitForSeconds steps in EnterResultScene run at real speed.
		Time.timeScale = 1.0f;
		Time.fixedDeltaTime = 0.02f;
		
		StartCoroutine(EnterResultScene());
	}
	
	private int countNumberStart;
	private int countNumberEnd;
	private int countNumberStep;
	/// <summary>
	/// -1 means no count-up is running; values from 0 to countNumberStep mean one is in progress.
	/// </summary>
	private int countNumberStepIdx = -1;
	private float countNumberTick;
	private float countNumberInterval;
	
	/// <summary>
	/// Incremented by OnBreathAccumulated; no other code here reads it.
	/// </summary>
	private int breathTime;
	
	// Update is called once per frame
	void Update () {
		
		// Advances the count-up by one step each time countNumberInterval has elapsed. The tick
		// resets to zero instead of carrying the remainder, so steps run slightly slower than the
		// interval.
		if (countNumberStepIdx >= 0) {
			float dt = Time.deltaTime;
			countNumberTick += dt;
			if (countNumberTick >= countNumberInterval) {
				countNumberTick = 0.0f;
				countNumberStepIdx ++;
				if (countNumberStepIdx <= countNumberStep) {
					// Interpolates linearly from start to end; e.g. 1000 to 1865 over 20 steps
					// shows 1216 at step 5 (1216.25 rounded).
					score = Mathf.RoundToInt(Mathf.Lerp(countNumberStart, countNumberEnd, (1.0f * countNumberStepIdx) / countNumberStep)).ToString();
				} else {
					// One tick after the last step, the count-up stops, the exact end value is
					// shown and the result sound plays.
					countNumberStepIdx = -1;
					score = countNumberEnd.ToString();
					SoundManager.PlaySfxResultDlg();
				}
				
				scorechars = score.ToCharArray();
				// The layout is rebuilt every step, because the number of digits and their widths
				// can change.
				InitFinalScore();
			}
		}
		
		// up greatness
		if (shopPanel != null) return;
		if (Input.GetKeyDown(KeyCode.LeftArrow)) {
			SetFocus(LEFT_DIR);
			UpdatePos();
		} else if (Input.GetKeyDown(KeyCode.RightArrow)) {
			SetFocus(RIGHT_DIR);
			UpdatePos();
		} else if (Input.GetKeyDown(GameState.DPAD_CENTER) || Input.GetKeyDown(GameState.DPAD_CENTER1) || Input.GetKeyDown(GameState.DPAD_CENTER2)) {
			OnButtonClick();
		}
		
		// Runs every frame so the hand keeps following the focused button.
		UpdatePos();
	}
	
	/// <summary>
	/// Two-state focus: Left moves from Confirm to Upgrade, Right moves from Upgrade to Confirm,
	/// and any other combination leaves focus unchanged.
	/// </summary>
	private void SetFocus(int type) {
		if (iCurrentFocusId == BTN_CONFIRM) {
			if (type == LEFT_DIR) {
				iCurrentFocusId = BTN_UPGRADE;
			} 
		} else if (iCurrentFocusId == BTN_UPGRADE) {
			if (type == RIGHT_DIR) {
				iCurrentFocusId = BTN_CONFIRM;
			} 
		}
	}
	
	private void UpdatePos() {
		if (iCurrentFocusId == BTN_CONFIRM) {
			handFocus.position = confirmButton.transform.position;
		} else if (iCurrentFocusId == BTN_UPGRADE) {
			handFocus.position = upgradeButton.transform.position;
		} 
	}
	
	private void OnButtonClick() {
		if (iCurrentFocusId == BTN_CONFIRM) {
			OnConfirmBtnClick();
		} else if (iCurrentFocusId == BTN_UPGRADE) {
			OnMaxUpgradeClick();
		}
		
	}
	
	/// <summary>
	/// When this component is destroyed, it also destroys the whole "UI Root" and then frees assets
	/// nothing references anymore.
	/// </summary>
	private void OnDestroy() {
		GameObject uiroot = GameObject.Find("UI Root");
		Destroy(uiroot);
		uiroot = null;
		Resources.UnloadUnusedAssets();
	}
		
	/// <summary>
	/// Starts a count-up of step ticks at 0.05 s each, which Update drives.
	/// </summary>
	public void CountNumber(int start, int end, int step) {
		countNumberStart = start;
		countNumberEnd = end;
		countNumberStep = step;

		if (start != end) {
			
			countNumberStepIdx = 0;
			countNumberTick = 0.0f;
			countNumberInterval = 0.05f;
			score = start.ToString();
			scorechars = score.ToCharArray();
			InitFinalScore();		
		} else {
			countNumberStepIdx = -1;
			score = end.ToString();
			scorechars = score.ToCharArray();
		}
	}

	/// <summary>
	/// Intro timeline: titles at 1 s, stars at 1.5 s, count-up and bonus rows at 2 s, buttons at 4
	/// s, and clicks enabled at 5.2 s.
	/// </summary>
	private IEnumerator EnterResultScene() {
		yield return new WaitForSeconds(1.0f);
		ShowTitleAndScore();
		SoundManager.PlayResultSceneSound();
		yield return new WaitForSeconds(0.5f);
		ShowStars();
		yield return new WaitForSeconds(0.5f);
		// Counts from 1000 to the final score in 20 steps, about one second.
		CountNumber(1000, iScoreNum, 20);
		SoundManager.PlaySfxScoreAnim();
		ShowBufScore();
		yield return new WaitForSeconds(2.0f);
		ShowButtons();
		yield return new WaitForSeconds(1.2f);
		ButtonBreath();
	}
	
	/// <summary>
	/// Each package index maps to a product and a numeric id, 115 to 122, appended to the notify
	/// string. OnPaySuccess matches those same ids, and an index that matches no branch does
	/// nothing.
	/// </summary>
	public void BuyLibao(int index) {
		SoundManager.PlaySfxClickButton();
		Debug.Log("Buy libao " + index);

		string notifyStr = "GameGUI|OnPaySuccess|";
		if (index == LibaoAttribute.LIBAO_SUPER) {	// SUPER
			PayToolkit.GetInstance().Pay(ProductName.SuperUnlockBags, notifyStr + "115", 
					string.Empty);
			
		} else if (index == LibaoAttribute.LIBAO_RES) {	// RES
			PayToolkit.GetInstance().Pay(ProductName.ResourceBags, notifyStr + "116", 
					string.Empty);
	
		} else if (index == LibaoAttribute.LIBAO_XINSHOU) {	// XINSHOU
			PayToolkit.GetInstance().Pay(ProductName.XinShouBags, notifyStr + "117", 
					string.Empty);
	
		} else if (index == LibaoAttribute.LIBAO_SHOUCHONG) {	// SHOUCHONG
			PayToolkit.GetInstance().Pay(ProductName.ShouChongBags, notifyStr + "118", 
					string.Empty);
			
		} else if (index == LibaoAttribute.LIBAO_PETS) {	// PETS
			PayToolkit.GetInstance().Pay(ProductName.PetsBags, notifyStr + "119", 
					string.Empty);
			
		} else if (index == LibaoAttribute.LIBAO_POWERUPS) {	// POWERUPS
			PayToolkit.GetInstance().Pay(ProductName.PowerBags, notifyStr + "120", 
					string.Empty);
			
		} else if (index == LibaoAttribute.LIBAO_DAIMENG) {	// DAIMENG
			PayToolkit.GetInstance().Pay(ProductName.DaimengBags, notifyStr + "121", 
					string.Empty);
			
		} else if (index == LibaoAttribute.LIBAO_ZHUANGB) {	// ZHUANGB
			PayToolkit.GetInstance().Pay(ProductName.ZhuangbBags, notifyStr + "122", 
					string.Empty);
		}
	}

	/// <summary>
	/// Branches are tested in order with Contains, so the first id found anywhere in the string
	/// wins.
	/// </summary>
	private void OnPaySuccess(string id) {
		// 115:SUPER, 116:RES, 117:XINSHOU, 118:SHOUCHONG, 119:PETS, 120:POWERUPS
		Debug.Log("OnPaySuccess " + id);
		if (id.Contains("115")) {
			LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_SUPER);		
			libao.OnLibaoRecieved();
			
		} else if (id.Contains("116")) {
			LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_RES);		
			libao.OnLibaoRecieved();
			
		} else if (id.Contains("117")) {
			LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_XINSHOU);		
			libao.OnLibaoRecieved();

		} else if (id.Contains("118")) {
			LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_SHOUCHONG);		
			libao.OnLibaoRecieved();

		} else if (id.Contains("119")) {
			LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_PETS);		
			libao.OnLibaoRecieved();

		} else if (id.Contains("120")) {
			LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_POWERUPS);		
			libao.OnLibaoRecieved();

		} else if (id.Contains("111")) {
			// Id 111 unlocks the current character at its maximum level, saves it and leaves for
			// the Loading scene.
			CharacterAttribute charAttr = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
			charAttr.isLocked = false;
			charAttr.curLevel = charAttr.maxLevel;
			PlayerConfig.GetCharacterAttribute(GameState.iCurrentCharacter, charAttr.maxLevel);
			PlayerConfig.SaveCharactersConfig();

			Application.LoadLevel("Loading");
			GameState.preloadLevelName = "MainScene";
		}  else if (id.Contains("121")) {
			LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_DAIMENG);		
			libao.OnLibaoRecieved();
		}  else if (id.Contains("122")) {
			LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_ZHUANGB);		
			libao.OnLibaoRecieved();
		}
		
		// Refreshes the top-bar totals, which a delivered package may have changed.
		lolipopBar.transform.FindChild("Lolipop Number").GetComponent<UILabel>().text = GameData.LolipopNum.ToString();
		goldeggBar.transform.FindChild("Goldegg Number").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
		energyBar.transform.FindChild("Energy Number").GetComponent<UILabel>().text = GameData.EnergyNum.ToString();
	}
	
	/// <summary>
	/// Reveals the bonus rows one after another, 0.5 s apart: the character row at once, then
	/// adventure, then POWERUP_ZHUFU if used, then the total. With all three rows shown, the total
	/// starts at 1.5 s; without POWERUP_ZHUFU it starts at 1.0 s.
	/// </summary>
	private void ShowBufScore() {
		int count = 0;
		if (bUseCharacterBuf) {
			jueseBufNode.SetActive(false);
			jueseBufNodeH.SetActive(true);
			
			// Spawns a FlyLabel prefab under the highlighted row; here the local score holds the
			// truncated amount and hides the score field.
			GameObject newgo = NGUITools.AddChild(jueseBufNodeH, (GameObject)Resources.Load("UI/FlyLabel"));
			int score = (int)scoreChar;
			newgo.GetComponent<UILabel>().text = "+" + score.ToString();
			newgo.GetComponent<FlyFadeLabel>().StartAnimate();
			
			count ++;
		}
		
		if (bUsePetBuf) {
		}
		if (bUseAdvenBuf) {
			// Invoke finds the method by name, so renaming ShowAdvenBuf or ShowKaijuBuf requires
			// changing these strings too.
			Invoke("ShowAdvenBuf", count * 0.5f);
			
			count ++;
		}
		if (bUseActivityBuf) {
			
		}
		if (bUseKaijuBuf) {
			Invoke("ShowKaijuBuf", count * 0.5f);
			
			count ++;
		}
		
		Invoke("ShowBufTotalScore", count * 0.5f);
	}
	
	private void ShowAdvenBuf() {
		advenNode.SetActive(false);
		advenNodeH.SetActive(true);
		
		GameObject newgo = NGUITools.AddChild(advenNodeH, (GameObject)Resources.Load("UI/FlyLabel"));
		int score = (int)scoreAdven;
		newgo.GetComponent<UILabel>().text = "+" + score.ToString();
		newgo.GetComponent<FlyFadeLabel>().StartAnimate();		
	}
	
	/// <summary>
	/// When the item gave a candy bonus, scoreKaiju is never set in InitTextFields, so this label
	/// shows that field's untouched value.
	/// </summary>
	private void ShowKaijuBuf() {
		
		Debug.Log("ShowKaijuBuf");
		kaijuNode.SetActive(false);
		kaijuNodeH.SetActive(true);
		
		GameObject newgo = NGUITools.AddChild(kaijuNodeH, (GameObject)Resources.Load("UI/FlyLabel"));
		int score = (int)scoreKaiju;
		newgo.GetComponent<UILabel>().text = "+" + score.ToString();
		newgo.GetComponent<FlyFadeLabel>().StartAnimate();
	}
	
	/// <summary>
	/// Turns on and plays the TweenPosition on the total-bonus label, which animates its "+N" text
	/// set in InitTextFields.
	/// </summary>
	private void ShowBufTotalScore() {
		bufTotalScoreL.GetComponent<TweenPosition>().enabled = true;
		bufTotalScoreL.GetComponent<TweenPosition>().Play();
	}
		
	/// <summary>
	/// Tweens each panel to an absolute local position (false means the value is not relative) with
	/// staggered delays of 0 to 0.4 s; the crown bounces in after 1.2 s.
	/// </summary>
	private void ShowTitleAndScore() {
		TweenParms parms = new TweenParms();
		parms.Prop("localPosition", new Vector3(168, 115, 0), false).Ease(EaseType.EaseInOutElastic, HOTween.defEasePeriod).OnComplete(onRedTileMoveCompelete);
		
		HOTween.To(redtile.transform, 0.75f, parms);
		
		TweenParms parms2 = new TweenParms();
		parms2.Prop("localPosition", new Vector3(168, 48, 0), false).Ease(EaseType.EaseInOutElastic, HOTween.defEasePeriod).Delay(0.2f);
		HOTween.To(finalScore.transform, 0.75f, parms2);
		
		TweenParms parms3 = new TweenParms();
		parms3.Prop("localPosition", new Vector3(132, 0, 0), false).Ease(EaseType.EaseInOutElastic, HOTween.defEasePeriod).Delay(0.3f);
		HOTween.To(performScoreNode.transform, 0.75f, parms3);
		TweenParms parms4 = new TweenParms();
		parms4.Prop("localPosition", new Vector3(178, -138, 0), false).Ease(EaseType.EaseInOutElastic, HOTween.defEasePeriod).Delay(0.4f);
		HOTween.To(bufWidgetNode.transform, 0.75f, parms4);
		
		TweenParms parms5 = new TweenParms();
		parms5.Prop("localPosition", new Vector3(165, -145, 0), false).Ease(EaseType.EaseInOutElastic, HOTween.defEasePeriod).Delay(0.4f);
		HOTween.To(lolipopTitle.transform, 0.75f, parms5);
		
		TweenParms parms6 = new TweenParms();
		parms6.Prop("localPosition", new Vector3(78, 185, 0), false).Ease(EaseType.EaseOutBounce).Delay(1.2f);
		HOTween.To(crownTitle.transform, 0.75f, parms6);
	}
	
	void onRedTileMoveCompelete() {
	}
		
	/// <summary>
	/// Scales the Confirm and Upgrade buttons to full size, 0.1 s apart.
	/// </summary>
	void ShowButtons() {
		TweenParms parms1 = new TweenParms();
		parms1.Prop("localScale", new Vector3(1,1,1), false).Ease(EaseType.EaseOutElastic).Delay(0.1f).OnComplete(OnMarketShowComplete);
		
		TweenParms parms2 = new TweenParms();
		parms2.Prop("localScale", new Vector3(1,1,1), false).Ease(EaseType.EaseOutElastic).Delay(0.2f);
		HOTween.To(confirmButton.transform, 0.9f, parms2);

		TweenParms parms3 = new TweenParms();
		parms3.Prop("localScale", new Vector3(1,1,1), false).Ease(EaseType.EaseOutElastic).Delay(0.3f);
		HOTween.To(upgradeButton.transform, 0.9f, parms3);

	}
	
	/// <summary>
	/// Enables clicks and starts an endless yoyo scale pulse (loops -1) on the Upgrade button.
	/// </summary>
	void ButtonBreath() {
		if (!bEnableClick){
			bEnableClick = true;
		}
		
		TweenParms parms3 = new TweenParms();
		parms3.Prop("localScale", new Vector3(1.1f,1.05f,1), false).Ease(EaseType.Linear).Loops(-1, LoopType.YoyoInverse);
		HOTween.To(upgradeButton.transform, 0.6f, parms3);

	}
	
	void ShowStars() {

		StartCoroutine(ShowEffect());;
	}
	
	/// <summary>
	/// Waits 2.3 s, then turns on the effects hidden in Awake and plays the fireworks sound.
	/// </summary>
	IEnumerator ShowEffect(){
		yield return new WaitForSeconds(2.3f);
		guang.SetActive(true);
        guangdian.SetActive(true);
		guangdian1.SetActive(true);
		caidai.SetActive(true);
		xingxing.SetActive(true);
		SoundManager.PlaySfxFireworks();
	}
	
	void onStarMoveComplete() {
		guang.SetActive(true);
        guangdian.SetActive(true);
		guangdian1.SetActive(true);
		caidai.SetActive(true);
		xingxing.SetActive(true);
	}
	
	void onSettingShowComplete() {
		
	}
	
	void OnMarketShowComplete() {
		marketButtonParticle.SetActive(true);
	}
	
	void OnBreathAccumulated() {
		breathTime ++;
		if (breathTime > 5) {
		}
	}
	
	/// <summary>
	/// Clicks before ButtonBreath has run are ignored.
	/// </summary>
	public void OnConfirmBtnClick() {
		if (bEnableClick) {
			SoundManager.PlaySfxClickButton();
			StartCoroutine(ConfirmBtnClickEx());
		}
	}
	
	/// <summary>
	/// Hides the result content and shows the shop. The panel is instantiated once under UI Root
	/// and given this component so it can call Reset; later clicks only reactivate it.
	/// </summary>
	public void OnMaxUpgradeClick() {
		if (bEnableClick) {
			content.gameObject.SetActive(false);
			if (shopPanel == null) {
				GameObject shopPanelGo = NGUITools.AddChild(uiroot.gameObject, (GameObject)Resources.Load("UI/MainsceneV2/Shop Panel V2"));
				shopPanel = shopPanelGo.transform;
				shopPanel.GetComponent<ShopPanelV2>().SetResultUI(this);
			} else {
				shopPanel.gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Undoes OnMaxUpgradeClick: it shows the content again, hides the shop and returns focus to
	/// Upgrade. shopPanel must already exist.
	/// </summary>
	public void Reset() {
		content.gameObject.SetActive(true);
		shopPanel.gameObject.SetActive(false);
		iCurrentFocusId = BTN_UPGRADE;
		UpdatePos();
	}
	
	/// <summary>
	/// The 0.3 s wait lets the click sound play before the Loading scene starts, with MainScene set
	/// as the level to preload.
	/// </summary>
	IEnumerator ConfirmBtnClickEx() {
		yield return new WaitForSeconds(0.3f);
		GameState.iCurrentScreenId = GameState.GAMESCREEN_MAIN;
		Application.LoadLevel("Loading");
		GameState.preloadLevelName = "MainScene";
		bEnableClick = false;
	}
	
	public void OnMarketButtonClick() {
		if (bEnableClick) {
			SoundManager.PlaySfxClickButton();
			StartCoroutine(MarketButtonClickEx());
		}
	}
	
	/// <summary>
	/// Goes straight to MainScene without the Loading scene, flagging MainSceneUI to open its shop.
	/// </summary>
	IEnumerator MarketButtonClickEx() {
		yield return new WaitForSeconds(0.3f);
		GameState.iCurrentScreenId = GameState.GAMESCREEN_MAIN;
		MainSceneUI.bShopFromJiesuan = true;
		Application.LoadLevel("MainScene");
		bEnableClick = false;
	}
	
	public void OnSettingButtonClick() {
		if (bEnableClick) {
			SoundManager.PlaySfxClickButton();
			StartCoroutine(SettingButtonClickEx());
		}
	}
	
	
	/// <summary>
	/// Goes straight to MainScene without setting the shop flag.
	/// </summary>
	IEnumerator SettingButtonClickEx() {
		yield return new WaitForSeconds(0.3f);
		GameState.iCurrentScreenId = GameState.GAMESCREEN_MAIN;
		Application.LoadLevel("MainScene");
		bEnableClick = false;
	}
}
