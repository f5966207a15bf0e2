using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

/// <summary>
/// Result screen for an adventure level. Start counts the run toward achievements and daily tasks,
/// then shows either the victory panel (stars, score, next and replay) or the fail panel (continue
/// and upgrade, chosen by keyboard with a pointing hand).
/// </summary>
public class ResultAdventureSceneUI : MonoBehaviour
{
	public Transform victoryPanel; //左拉时的背景
	public Transform failPanel;	   //右拉时的背景

	private GameObject uiRoot;
	
	public GameObject caidaiParticle;  //胜利的彩带欢呼
	public GameObject starParticle;    //胜利的星星
	public GameObject  guangshuParticle; //失败时的光束

	/// <summary>
	/// Both digit arrays need at least one sprite and at least as many sprites as the longest score
	/// string, because the layout methods index them by score position.
	/// </summary>
	public UISprite[] digits;  //失败界面的分数显示

	public UISprite[] vdigits;  //胜利界面的分数显示
	
	private Transform vLolipopBg;
	private Transform vLeftStar;
	private Transform vMidStar;
	private Transform vRightStar;
	private Transform vTitle;
	private Transform vCloud;
	private Transform vFinalScore;
	private Transform vEggContainer;
	private Transform vLolipopContainer;
	private Transform vReplayBtn;
	private Transform vNextBtn;
	private Transform vHead;

	private Transform fTitle;
	private Transform fTips;
	private Transform fContinueBtn;
	private Transform fUpgradeBtn;
	private Transform fRequestLabel1;
	private Transform fRequestLabel2;
	private Transform fRequestLabel27;
	private Transform fLevelLabel;

	private string score;
	public char[] scorechars;
	private int iScoreNum;

	private bool bHDresolution;

	private Transform boomParticle1;
	private Transform boomParticle2;
	private Transform boomParticle3;

	private static int BTN_CONTINUE = 1;
	private static int BTN_UPGRADE = 2;
	private int iCurrentFocusId = BTN_CONTINUE;
	private static int LEFT_DIR = 1;
	private static int RIGHT_DIR = 2;
	private static int UP_DIR = 3;
	private static int DOWN_DIR = 4;
	private Transform handFocus;
	private Transform shopPanel;

	private int countNumberStep;
	private int countNumberStart;
	private int countNumberEnd;
	/// <summary>
	/// -1 means the score counter is idle. Update advances it only while this is 0 or more.
	/// </summary>
	private int countNumberStepIdx = -1;
	private float countNumberTick;
	private float countNumberInterval;

	/// <summary>
	/// Stays false until the victory sequence finishes. The first accepted press clears it again,
	/// so a second tap cannot start a second scene load.
	/// </summary>
	private bool bEnableBtnClick = false;

	//Initialize
	void  Start ()
	{
		// Undo a temporary character switch before anything below reads iCurrentCharacter, such as
		// the stage log.
		if (GameState.isSwitchCharacter) {
			GameState.iCurrentCharacter = GameState.iCharacterBeforeSwitch;
			GameState.isSwitchCharacter = false;
		}

		uiRoot = GameObject.Find("UI Root");
		// This flag only picks between the two offset sets in ShowFailpanel. Any height other than
		// 1080 gets the second set.
		if (uiRoot.GetComponent<UIRoot>().manualHeight == 1080) {
			bHDresolution = true;
		} else {
			bHDresolution = false;
		}

		handFocus = uiRoot.transform.FindChild("Guide Panel/Guide hand");
		iScoreNum = (int)GameData.GoldSum;
		score = "000";

		scorechars = score.ToCharArray();
		//胜利界面附加设置
		int iStar = Random.Range(1,4);
		iStar = 1;
		// Endless levels take their star count from level data. The gem and monster checks below
		// apply only to earlier levels.
		if(AdventureLevelData.iCurrentLevel >= AdventureLevelData.FIRST_ENDLESS_LEVEL) {
			iStar = AdventureLevelData.GetEndlessAdventureStar(AdventureLevelData.iCurrentLevel);
		}

		//AchievementsAttribute.ACH_DO_2JUMP
		AchievementsAttribute att = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_DO_2JUMP);
		// These counters are added once per load of this scene, so each finished or failed run
		// counts once. Achievements are used without a null check, but daily tasks may be absent
		// and are then skipped.
		att.currentCount += GameData.jump2CountPerGame;
		att.SaveAttribute();

		PetAttribute pa = PlayerConfig.GetPet(PlayerConfig.iCurUsedPet);
		if(pa.level >= 2) {
			DailyTaskAttribute dtask = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_USEPET2_PLAY);
			if(dtask != null) {
				dtask.currentCount += 1;
				dtask.SaveAttribute();
			}
		}

		DailyTaskAttribute dtask2 = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_COLLECT_400_GEM);
		if(dtask2 != null) {
			dtask2.currentCount += GameData.GemPerGame;
			dtask2.SaveAttribute();
		}

		DailyTaskAttribute dtask3 = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_COLLECT_6_POWER);
		if(dtask3 != null) {
			dtask3.currentCount += GameData.powerupCollectPerGame;
			dtask3.SaveAttribute();
		}

		if (GameState.isAdventrueLevelDone)
		{
            TDGAUtils.GetInstance().OnMissionCompleted("GK" + AdventureLevelData.iCurrentLevel.ToString());

			InitVsPanel();
			
			caidaiParticle.SetActive(true);
		    starParticle.SetActive(true);
			
			victoryPanel.gameObject.SetActive(true);
			failPanel.gameObject.SetActive(false);

			Debug.Log("icurrentlevel = " + AdventureLevelData.iCurrentLevel);
		    if (AdventureLevelData.iCurrentLevel < AdventureLevelData.FIRST_ENDLESS_LEVEL)
		    {
		        // Both requirement arrays are indexed by level - 1, so levels start at 1. Meeting
		        // the monster requirement alone gives 3 stars, even if the gem requirement was
		        // missed.
		        if (GameData.GemPerGame >=
		            AdventureLevelData.levelStarReq[AdventureLevelData.iCurrentLevel - 1])
		        {
		            iStar = 2;
		        }
		        if (GameData.MonsterNum >= AdventureLevelData.levelMonsterReq[AdventureLevelData.iCurrentLevel - 1])
		        {
		            iStar = 3;
		        }
		    }
            // Stars are saved before the animation starts, so leaving the scene early does not
            // lose them.
            AdventureLevelData.SaveLevelStar(AdventureLevelData.iCurrentLevel, iStar);

			StartCoroutine(ShowVictoryPanel(iStar));

			AchievementsAttribute att2 = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_RATE_STARS);
			att2.currentCount += iStar;
			att2.SaveAttribute();
		 	
		}
		else
		{

            TDGAUtils.GetInstance().OnMissionFailed("GK" + AdventureLevelData.iCurrentLevel.ToString(), GameState.strDieCause);

			InitFsPanel();

			caidaiParticle.SetActive(false);
			starParticle.SetActive(true);
			guangshuParticle.SetActive(false);
			
			victoryPanel.gameObject.SetActive(false);
			failPanel.gameObject.SetActive(true);

            GameObject obj = GameObject.Find("StatsForCompany");
            LogClientConnect logClientConnect = obj.GetComponent<LogClientConnect>();
            logClientConnect.LogStage(AdventureLevelData.iCurrentLevel, 0, 0, 0, GameData.RMBPayed, GameState.iCurrentCharacter, PlayerConfig.iCurUsedPet);
		}
	}
	
	private void InitVsPanel()
	{

        vTitle = victoryPanel.FindChild("Title");
        vLeftStar = victoryPanel.FindChild("Title/LeftStar");
        vMidStar = victoryPanel.FindChild("Title/MidStar");
        vRightStar = victoryPanel.FindChild("Title/RightStar");
        vEggContainer = victoryPanel.FindChild("Egg Container");
        vLolipopContainer = victoryPanel.FindChild("Lolipop Container");
        vReplayBtn = victoryPanel.FindChild("Button Panel/Replay Button");
        vNextBtn = victoryPanel.FindChild("Button Panel/Next Button");
		boomParticle1 = victoryPanel.FindChild("Title/LeftStar/baodian_one");
		boomParticle2 = victoryPanel.FindChild("Title/MidStar/baodian_two");
		boomParticle3 = victoryPanel.FindChild("Title/RightStar/baodian_three");
		// The bursts stay hidden until ShowVictoryPanel turns each one on as its star lights up.
		boomParticle1.gameObject.SetActive(false);
		boomParticle2.gameObject.SetActive(false);
		boomParticle3.gameObject.SetActive(false);
		ParticleSystem[] psarr1 = boomParticle1.GetComponentsInChildren<ParticleSystem>();
		ParticleSystem[] psarr2 = boomParticle2.GetComponentsInChildren<ParticleSystem>();
		ParticleSystem[] psarr3 = boomParticle3.GetComponentsInChildren<ParticleSystem>();
		// Setting sharedMaterial changes the queue for every renderer that shares the material,
		// not only these bursts. 3200 comes after Unity's Transparent queue (3000), so the bursts
		// draw over ordinary transparent geometry.
		foreach(ParticleSystem ps in psarr1) {
			ps.renderer.sharedMaterial.renderQueue = 3200;
		}
		foreach(ParticleSystem ps in psarr2) {
			ps.renderer.sharedMaterial.renderQueue = 3200;
		}
		foreach(ParticleSystem ps in psarr3) {
			ps.renderer.sharedMaterial.renderQueue = 3200;
		}
		// The hand pointer only serves keyboard focus on the fail panel.
		handFocus.gameObject.SetActive(false);
	}

	private void InitFsPanel() 
	{
        fTitle = failPanel.FindChild("Fail Title");
        fTips = failPanel.FindChild("Tips");
        fContinueBtn = failPanel.FindChild("Continue Button");
        fUpgradeBtn = failPanel.FindChild("Upgrade Button");
		fRequestLabel1 = failPanel.FindChild("PassRequest/Label1");
		fRequestLabel2 = failPanel.FindChild("PassRequest/Label2");
		fRequestLabel27 = failPanel.FindChild("PassRequest/Level27Label");
		fLevelLabel  = failPanel.FindChild("Title/Level Label");

		fLevelLabel.GetComponent<UILabel>().text = "第[b]" + AdventureLevelData.iCurrentLevel.ToString() + "[/b]关";
		if(GameState.isEndlessInAdventrue) {
			fRequestLabel1.gameObject.SetActive(false);
			fRequestLabel2.gameObject.SetActive(false);
			fRequestLabel27.gameObject.SetActive(true);
			// The endless description needs at least two text parts and one number: sarr[0], then
			// the number and sarr[1] in yellow.
			string[] sarr = AdventureLevelData.getLevelDesp(AdventureLevelData.iCurrentLevel);
			int[] iarr = AdventureLevelData.getLevelReqNum(AdventureLevelData.iCurrentLevel);
			fRequestLabel27.GetComponent<UILabel>().text = 
				"[b]" + sarr[0] + " [ffff00]" + iarr[0].ToString() + sarr[1] + "[-][/b]";
		} else {
			fRequestLabel1.gameObject.SetActive(true);
			fRequestLabel2.gameObject.SetActive(true);
			fRequestLabel27.gameObject.SetActive(false);
			fRequestLabel1.GetComponent<UILabel>().text = "[b]收集[ffff00]" + 
				AdventureLevelData.levelStarReq[AdventureLevelData.iCurrentLevel - 1].ToString() + "颗宝石[-][/b]";
			fRequestLabel2.GetComponent<UILabel>().text = "[b]击杀[ffff00]" + 
				AdventureLevelData.levelMonsterReq[AdventureLevelData.iCurrentLevel - 1].ToString() + "个怪物[-][/b]";
		}

		handFocus.gameObject.SetActive(true);
		// The fail panel opens with the upgrade button focused.
		iCurrentFocusId = BTN_UPGRADE;
		UpdatePos();
	}

	private void UpdatePos()
	{
		if(iCurrentFocusId == BTN_CONTINUE) {
			handFocus.position = fContinueBtn.position;
		} else if(iCurrentFocusId == BTN_UPGRADE) {
			handFocus.position = fUpgradeBtn.position;
		}
	}

	/// <summary>
	/// Only two moves change focus: left from upgrade and right from continue. Up, down and moves
	/// past either end leave it unchanged.
	/// </summary>
	private void SetFocus(int type) 
	{
		if(iCurrentFocusId == BTN_UPGRADE) {
			if(type == LEFT_DIR) {
				iCurrentFocusId = BTN_CONTINUE;
			}
		} else if(iCurrentFocusId == BTN_CONTINUE) {
			if(type == RIGHT_DIR) {
				iCurrentFocusId = BTN_UPGRADE;
			}
		}
	}


	void Update() 
	{
		//计时器
		if(countNumberStepIdx >= 0) {
			float dt = Time.deltaTime;
			countNumberTick += dt;
			if(countNumberTick >= countNumberInterval) {
				// The tick is reset rather than reduced, so leftover time is dropped and at most
				// one step runs per frame.
				countNumberTick = 0;
				countNumberStepIdx++;
				if(countNumberStepIdx <= countNumberStep) {
					score = Mathf.RoundToInt(Mathf.Lerp(countNumberStart, countNumberEnd, (1.0f * countNumberStepIdx / countNumberStep))).ToString();
				} else {
					countNumberStepIdx = -1;
					score = countNumberEnd.ToString();

				    if (GameState.isAdventrueLevelDone)
				    {
                        SoundManager.PlaySfxAdventureSuccess();
                    }
				    else
				    {
                        SoundManager.PlaySfxAdventureFail();
                    }
				}
				scorechars = score.ToCharArray();
				if(GameState.isAdventrueLevelDone) {
					InitVsScore();
				} else {
					InitFailScore();
				}
			}
		}

		// Keyboard and d-pad input drive only the fail panel.
		if(!GameState.isAdventrueLevelDone) {
			if(Input.GetKeyDown(KeyCode.LeftArrow)) {
				SetFocus(LEFT_DIR);
				UpdatePos();

			} else if(Input.GetKeyDown(KeyCode.RightArrow)) {
				SetFocus(RIGHT_DIR);
				UpdatePos();

			} else if(Input.GetKeyDown(KeyCode.UpArrow)) {
				SetFocus(UP_DIR);
				UpdatePos();

			} else if(Input.GetKeyDown(KeyCode.DownArrow)) {
				SetFocus(DOWN_DIR);
				UpdatePos();

			} else if(Input.GetKeyDown(GameState.DPAD_CENTER) || Input.GetKeyDown(GameState.DPAD_CENTER1) ||
				      Input.GetKeyDown(GameState.DPAD_CENTER2)) {

				// While the shop is open, confirm presses must not reach the hidden fail panel.
				if(shopPanel != null && shopPanel.gameObject.activeSelf) {
					return;
				}
				OnConfirmButtonClick();
			}
		}
	}

	private void OnConfirmButtonClick() {
		if(iCurrentFocusId == BTN_CONTINUE) {
			OnContinueBtnClick();
		} else if(iCurrentFocusId == BTN_UPGRADE) {
			failPanel.gameObject.SetActive(false);
			// The shop panel is created on first use and is then only shown and hidden. It is
			// handed this component when created.
			if(shopPanel == null) {
				GameObject shop = NGUITools.AddChild(uiRoot, Resources.Load("UI/MainsceneV2/Shop Panel V2") as GameObject);
				shopPanel = shop.transform;
				shopPanel.GetComponent<ShopPanelV2>().SetAdventResultUI(this);
			} else {
				shopPanel.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Requires the shop to have been opened once, since shopPanel is used without a check.
	/// </summary>
	public void Reset() {
		failPanel.gameObject.SetActive(true);
		shopPanel.gameObject.SetActive(false);
		iCurrentFocusId = BTN_UPGRADE;
		UpdatePos();
	}

	void OnDestroy() {
	}

	public void CountNumber(int start, int end, int step) {
		countNumberStart = start;
		countNumberEnd = end;
		countNumberStep = step;
		// Equal bounds skip the counter: score and scorechars take the end value, but no digit
		// sprite is redrawn here. An animated count draws the start value at once, then Update
		// takes over.
		if(start != end) {
			countNumberStepIdx = 0;
			countNumberTick = 0;
		    countNumberInterval = 0.05f;
            score = start.ToString();
			scorechars = score.ToCharArray();
			if(GameState.isAdventrueLevelDone) {
				InitVsScore();
			} else {
				InitFailScore();
			}
		} else {
			countNumberStepIdx = -1;
			score = end.ToString();
			scorechars = score.ToCharArray();
		}
	}

	/// <summary>
	/// Lays out the fail-screen digits centred on x = 0, each overlapping its neighbour by 5 px.
	/// Example: three 40 px digits give totalWidth 3 × 35 = 105 and startPos = -105/2 + 20 = -52 +
	/// 20 = -32 (integer division), then 3 and 38.
	/// </summary>
	private void InitFailScore() 
	{
		int totalWidth = 0;
		for(int i = 0; i < digits.Length; i++) {
			digits[i].transform.gameObject.SetActive(true);
			// Sprites beyond the score length are hidden. The score must not be longer than the
			// array, or the second loop runs past its end.
			if(i < score.Length) {
				digits[i].spriteName = "num_" + scorechars[i].ToString();
				int w = digits[i].GetAtlasSprite().width;
				int h = digits[i].GetAtlasSprite().height;
				digits[i].SetDimensions(w, h);
				totalWidth += w;
				totalWidth -= 5;
			} else if(i == score.Length - 1) {
				digits[i].spriteName = "num_" + scorechars[i].ToString();
				int w = digits[i].GetAtlasSprite().width;
				int h = digits[i].GetAtlasSprite().height;
				digits[i].SetDimensions(w, h);
				totalWidth += w;
			} else {
				digits[i].gameObject.SetActive(false);
			}
		}
		// The division is done on integers before the float conversion, so odd widths lose half a
		// pixel.
		float startPos = - totalWidth / 2 + digits[0].GetAtlasSprite().width / 2;
		float lastPos = startPos;
		for(int i = 0; i < score.Length; i++) {
			if(digits[i].enabled) {
				if(i == 0) {
					Vector3 pos = digits[i].transform.localPosition;
					pos.x = startPos;
					digits[i].transform.localPosition = pos;
					lastPos = pos.x;
				} else {
					Vector3 pos = digits[i].transform.localPosition;
					pos.x = lastPos
						+ digits[i-1].GetAtlasSprite().width / 2 - 5 + digits[i].GetAtlasSprite().width / 2;
					digits[i].transform.localPosition = pos;
					lastPos = pos.x;
				}
			}
		}
	}

	/// <summary>
	/// Same layout as InitFailScore but without overlap. Example: three 40 px digits give
	/// totalWidth 120 and positions -40, 0, 40.
	/// </summary>
	private void InitVsScore()
	{
		int totalWidth = 0;
		for(int i = 0; i < vdigits.Length; i++) {
			vdigits[i].transform.gameObject.SetActive(true);
			if(i < score.Length) {
				vdigits[i].spriteName = "num_" + scorechars[i].ToString();
				int w = vdigits[i].GetAtlasSprite().width;
				int h = vdigits[i].GetAtlasSprite().height;
				vdigits[i].SetDimensions(w, h);
				totalWidth += w;
			} else if(i == score.Length - 1) {
				vdigits[i].spriteName = "num_" + scorechars[i].ToString();
				int w = vdigits[i].GetAtlasSprite().width;
				int h = vdigits[i].GetAtlasSprite().height;
				vdigits[i].SetDimensions(w, h);
				totalWidth += w;
			} else {
				vdigits[i].gameObject.SetActive(false);
			}
		}
		float startPos = - totalWidth / 2 + vdigits[0].GetAtlasSprite().width / 2;
		float lastPos = startPos;
		for(int i = 0; i < score.Length; i++) {
			if(vdigits[i].enabled) {
				if(i == 0) {
					Vector3 pos = vdigits[i].transform.localPosition;
					pos.x = startPos;
					vdigits[i].transform.localPosition = pos;
					lastPos = pos.x;
				} else {
					Vector3 pos = vdigits[i].transform.localPosition;
					pos.x = lastPos
						+ vdigits[i - 1].GetAtlasSprite().width / 2 + vdigits[i].GetAtlasSprite().width / 2;
					vdigits[i].transform.localPosition = pos;
					lastPos = pos.x;

				}
			}
		}
	}

	/// <summary>
	/// Lights the earned stars in sequence, then enables the victory buttons and adds the Fanpai
	/// panel. With 3 stars the waits add up to 0.2 + 0.4 + 0.4 + 0.8 + 0.8 = 2.6 s before the
	/// buttons respond. A star value outside 1 to 3 leaves the star sprites as they are.
	/// </summary>
	private IEnumerator ShowVictoryPanel (int star)
	{
		//VictoryPanel
		yield return new WaitForSeconds(0.2f);
        SoundManager.PlayAdventureVicSound();

		//星星
		if(star == 1) {
			vLeftStar.GetComponent<UISprite>().spriteName = "adven_vic_star";
			vMidStar.GetComponent<UISprite>().spriteName = "adven_vic_star_gray";
			vRightStar.GetComponent<UISprite>().spriteName = "adven_vic_star_gray";
			boomParticle1.gameObject.SetActive(true);
		} else if(star == 2) {
			vLeftStar.GetComponent<UISprite>().spriteName = "adven_vic_star";
			boomParticle1.gameObject.SetActive(true);
			yield return new WaitForSeconds(0.1f);
			boomParticle2.gameObject.SetActive(true);
			yield return new WaitForSeconds(0.1f);
			vMidStar.GetComponent<UISprite>().spriteName = "adven_vic_star";
			vRightStar.GetComponent<UISprite>().spriteName = "adven_vic_star_gray";
		} else if(star == 3) {
			vLeftStar.GetComponent<UISprite>().spriteName = "adven_vic_star";
			boomParticle1.gameObject.SetActive(true);
			yield return new WaitForSeconds(0.1f);
			boomParticle2.gameObject.SetActive(true);
			yield return new WaitForSeconds(0.1f);
			vMidStar.GetComponent<UISprite>().spriteName = "adven_vic_star";
			yield return new WaitForSeconds(0.1f);
			boomParticle3.gameObject.SetActive(true);
			yield return new WaitForSeconds(0.1f);
			vRightStar.GetComponent<UISprite>().spriteName = "adven_vic_star";
		}
		yield return new WaitForSeconds(0.4f);

        
		yield return new WaitForSeconds(0.8f);
		
		if (GameState.isAdventrueLevelDone)
		{
		    SoundManager.PlaySfxAdventureSuccess();
		}
		else
		{
		    SoundManager.PlaySfxAdventureFail();
		}

		yield return new WaitForSeconds(0.8f);
	    if(GameState.isAdventrueLevelDone) {
		bEnableBtnClick = true;
		}


        uiRoot = GameObject.Find("UI Root");
        NGUITools.AddChild(uiRoot, Resources.Load("UI/AdventureResultScene/Fanpai Panel") as GameObject);
	}

	private IEnumerator ShowFailpanel()
	{
		//FailPanel
		yield return new WaitForSeconds(0.2f);
        SoundManager.PlayAdventureFailSound();
		TweenParms param1 = new TweenParms();
		// Prop with false gives absolute target positions. Updates independent of time scale keep
		// the tweens moving even when Time.timeScale is 0.
		if(bHDresolution) {
			param1.Prop("localPosition", new Vector3(0, 20, 0), false)
				.Ease(EaseType.EaseOutBack).UpdateType(UpdateType.TimeScaleIndependentUpdate);
		} else {
			param1.Prop("localPosition", new Vector3(0, 40, 0), false)
				.Ease(EaseType.EaseOutBack).UpdateType(UpdateType.TimeScaleIndependentUpdate);
		}
		HOTween.To(fTitle, 0.4f, param1);

		TweenParms param2 = new TweenParms();
		if(bHDresolution) {
			// The buttons start 0.3 s and the tips 0.6 s after the title, so they arrive one after
			// another.
			param2.Prop("localPosition", new Vector3(-230, -380, 0), false)
				.Ease(EaseType.EaseOutBack, 0.9f, HOTween.defEasePeriod).Delay(0.3f)
				.UpdateType(UpdateType.TimeScaleIndependentUpdate);
		} else {
			param2.Prop("localPosition", new Vector3(-115, -190, 0), false)
				.Ease(EaseType.EaseOutBack, 0.9f, HOTween.defEasePeriod).Delay(0.3f)
				.UpdateType(UpdateType.TimeScaleIndependentUpdate);
		}
		HOTween.To(fContinueBtn, 0.35f, param2);

		TweenParms param3 = new TweenParms();
		if(bHDresolution) {
			param3.Prop("localPosition", new Vector3(230, -380, 0), false)
				.Ease(EaseType.EaseOutBack, 0.9f, HOTween.defEasePeriod).Delay(0.3f)
				.UpdateType(UpdateType.TimeScaleIndependentUpdate);
		} else {
			param3.Prop("localPosition", new Vector3(115, -190, 0), false)
				.Ease(EaseType.EaseOutBack, 0.9f, HOTween.defEasePeriod).Delay(0.3f)
				.UpdateType(UpdateType.TimeScaleIndependentUpdate);
		}
		HOTween.To(fUpgradeBtn, 0.35f, param3);

		TweenParms param4 = new TweenParms();
		if(bHDresolution) {
			param4.Prop("localPosition", new Vector3(0, -260, 0), false)
				.Ease(EaseType.EaseOutBack, 0.9f, HOTween.defEasePeriod).Delay(0.6f)
				.UpdateType(UpdateType.TimeScaleIndependentUpdate);
		} else {
			param4.Prop("localPosition", new Vector3(0, -130, 0), false)
				.Ease(EaseType.EaseOutBack, 0.9f, HOTween.defEasePeriod).Delay(0.6f)
				.UpdateType(UpdateType.TimeScaleIndependentUpdate);
		}
		HOTween.To(fTips, 0.35f, param4);

		yield return new WaitForSeconds(0.8f);
        if (GameState.isAdventrueLevelDone)
		{
		    SoundManager.PlaySfxAdventureSuccess();
		}
		else
		{
		    SoundManager.PlaySfxAdventureFail();
		}

		yield return new WaitForSeconds(0.5f);
		
		// "0" turns the offer off. Any other value must be a numeric libao id, since
		// Convert.ToInt32 throws FormatException otherwise.
		if(!GameData.sLibaoToggle[2].Equals("0")) {
			ShowLibao();
		}
	}
	
	private void ShowLibao() {
		if(uiRoot == null) {
			uiRoot = GameObject.Find("UI Root");
		}

		int libaoId = System.Convert.ToInt32(GameData.sLibaoToggle[2]);
		int[] iarr = LibaoConfig.GetLibaoIDForMainScene(libaoId);
		// Only the first entry of the lookup picks the offer. An id not listed here shows nothing.
		if(iarr[0] == LibaoAttribute.LIBAO_PETS) {
			GameObject ph = NGUITools.AddChild(uiRoot, Resources.Load("UI/Libao Panel") as GameObject);
			LibaoPanel lp = ph.GetComponent<LibaoPanel>();
			lp.SetAdventureResultScene(this);
			lp.SetContent(new int[]{LibaoAttribute.LIBAO_PETS});
		} else if(iarr[0] == LibaoAttribute.LIBAO_RES) {
			GameObject ph = NGUITools.AddChild(uiRoot, Resources.Load("UI/Libao Panel") as GameObject);
			LibaoPanel lp = ph.GetComponent<LibaoPanel>();
			lp.SetAdventureResultScene(this);
			lp.SetContent(new int[] { LibaoAttribute.LIBAO_RES });
		} else if(iarr[0] == LibaoAttribute.LIBAO_DAIMENG) {
			CharacterAttribute max = PlayerConfig.GetCharacter(1);
			CharacterAttribute sherry = PlayerConfig.GetCharacter(3);
			// A bundle of two characters is offered only while at least one of the pair is still
			// unowned.
			if (!PlayerConfig.bPlayerOwned[1] || !PlayerConfig.bPlayerOwned[3]) {
				GameObject ph = NGUITools.AddChild(uiRoot, Resources.Load("UI/Libao Panel") as GameObject);
				LibaoPanel lp = ph.GetComponent<LibaoPanel>();
				lp.SetAdventureResultScene(this);
				lp.SetContent(new int[] { LibaoAttribute.LIBAO_DAIMENG });
			}
		} else if(iarr[0] == LibaoAttribute.LIBAO_ZHUANGB) {
			CharacterAttribute alex = PlayerConfig.GetCharacter(2);
			CharacterAttribute man = PlayerConfig.GetCharacter(4);
			if (!PlayerConfig.bPlayerOwned[2] || !PlayerConfig.bPlayerOwned[4]) {
				GameObject ph = NGUITools.AddChild(uiRoot, Resources.Load("UI/Libao Panel") as GameObject);
				LibaoPanel lp = ph.GetComponent<LibaoPanel>();
				lp.SetAdventureResultScene(this);
				lp.SetContent(new int[] { LibaoAttribute.LIBAO_ZHUANGB });
			}
		} else if(iarr[0] == LibaoAttribute.LIBAO_XINSHOU) {
            GameObject ph = NGUITools.AddChild(uiRoot, Resources.Load("UI/Libao Panel") as GameObject);
            LibaoPanel lp = ph.GetComponent<LibaoPanel>();
			lp.SetAdventureResultScene(this);
			lp.SetContent(new int[]{LibaoAttribute.LIBAO_XINSHOU});
		}
	}
	
	public void BuyLibao(int index) {
		SoundManager.PlaySfxClickButton();
		Debug.Log("Buy libao " + index);
		// The payment callback is "GameGUI|OnPaySuccess|" plus a numeric code, and OnPaySuccess
		// maps each code back to its bundle, so the codes here and there must stay paired. An
		// unlisted index starts no payment.
		string callback = "GameGUI|OnPaySuccess|";
		if(index == LibaoAttribute.LIBAO_SUPER) {
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.SuperUnlockBags, callback + "115", string.Empty);
		} else if(index == LibaoAttribute.LIBAO_RES) {
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.ResourceBags, callback + "116", string.Empty);
		} else if(index == LibaoAttribute.LIBAO_XINSHOU) {
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.XinShouBags, callback + "117", string.Empty);
		} else if(index == LibaoAttribute.LIBAO_SHOUCHONG) {
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.ShouChongBags, callback + "118", string.Empty);
		} else if(index == LibaoAttribute.LIBAO_PETS) {
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.PetsBags, callback + "119", string.Empty);
		} else if(index == LibaoAttribute.LIBAO_POWERUPS) {
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.PowerBags, callback + "120", string.Empty);
		} else if(index == LibaoAttribute.LIBAO_DAIMENG) {
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.DaimengBags, callback + "121", string.Empty);
		} else if(index == LibaoAttribute.LIBAO_ZHUANGB) {
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.ZhuangbBags, callback + "122", string.Empty);
		}
	}
	private void OnPaySuccess(string id) {
		Debug.Log ("OnPaySuccess " + id);
		// Matching is by substring in this order, so an id that contains more than one code takes
		// the first branch that matches.
		if(id.Contains("115")) {
			LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_SUPER);
			libao.OnLibaoRecieved();
		} else if(id.Contains("116")) {
			LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_RES);
			libao.OnLibaoRecieved();
		} else if(id.Contains("117")) {
			LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_XINSHOU);
			libao.OnLibaoRecieved();
		} else if(id.Contains("118")) {
			LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_SHOUCHONG);
			libao.OnLibaoRecieved();
		} else if(id.Contains("119")) {
			LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_PETS);
			libao.OnLibaoRecieved();
		}  else if(id.Contains("120")) {
			LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_POWERUPS);
			libao.OnLibaoRecieved();
		} else if(id.Contains("111")) {
			// Code 111 comes from the upgrade purchase: unlock the current character at max level,
			// save, and reload the level.
			CharacterAttribute charAttr = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
			charAttr.isLocked = false;
			charAttr.curLevel = charAttr.maxLevel;
			PlayerConfig.GetCharacterAttribute(GameState.iCurrentCharacter, charAttr.maxLevel);
			PlayerConfig.SaveCharactersConfig();
			// Application.LoadLevel completes the switch at the end of the frame, so the
			// assignment after it still happens before the Loading scene starts.
			Application.LoadLevel("Loading");
			GameState.preloadLevelName = "NewGuanka";
		} else if(id.Contains("121")) {
			LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_DAIMENG);
			libao.OnLibaoRecieved();
		} else if(id.Contains("122")) {
			LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_ZHUANGB);
			libao.OnLibaoRecieved();
		}
	}
	
	public void OnContinueBtnClick ()
	{
		SoundManager.PlaySfxClickButton();
		StartCoroutine(ContinueBtnClickEx());
	}
	
	private IEnumerator ContinueBtnClickEx() {
		// The delay lets the click sound play. SetLevel with the current level and scene restarts
		// the same level.
		yield return new WaitForSeconds(0.3f);
		AdventureLevelData.SetLevel(AdventureLevelData.iCurrentLevel, AdventureLevelData.iCurrentScene);
		Application.LoadLevel("Loading");
		GameState.preloadLevelName = "NewGuanka";
	}
	
	public void OnUpgradeBtnClick ()
	{
		SoundManager.PlaySfxClickButton();
		StartCoroutine(UpgradeBtnClickEx());
	}

	private IEnumerator UpgradeBtnClickEx() {
		yield return new WaitForSeconds(0.05f);
		string callback = "GameGUI|OnPaySuccess|";
		AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.MaxUpgrade, callback + "111", string.Empty);
	}
	
	public void OnVsReplayBtnClick() {
		if (!bEnableBtnClick)
		{
			return;
		} 
		// This button also advances iCurrentLevel by one before reloading, clamped to MaxGuanka.
		// The unlocked maximum rises only when the new level is within range.
		int maxLevel = GameData.MaxGuanka;
		int nextLevel = ++AdventureLevelData.iCurrentLevel;
		if(nextLevel > maxLevel) {
			AdventureLevelData.iCurrentLevel = maxLevel;
		} else if(GameData.iCurrentMaxGuanka < nextLevel) {
			GameData.iCurrentMaxGuanka = nextLevel;
			GameData.SavePlayerInfo();
		}
		SoundManager.PlaySfxClickButton();
		// Cleared before the delayed load, so repeated presses are ignored.
		bEnableBtnClick = false;
		StartCoroutine(VsReplayBtnClickEx());
	}
	
	private IEnumerator VsReplayBtnClickEx() {
		yield return new WaitForSeconds(0.3f);
		Application.LoadLevel("Loading");
		GameState.preloadLevelName = "NewGuanka";
	}
	
	public void OnVsNextBtnClick() {
		if (!bEnableBtnClick)
		{
			return;
		} 
		int maxLevel = GameData.MaxGuanka;
		// One scene entry per block of four levels. Example: level 9 gives levelIdx 8, idx 2,
		// scene 2. Levels 21 and up stay on the last entry, scene 4.
		int[] sceneIdxArr = new int[]{1,6,2,5,3,4};
		int nextLevel = ++AdventureLevelData.iCurrentLevel;
		// Past the last level, iCurrentLevel is set to max. OnVsReplayBtnClick, with
		// bEnableBtnClick still true, then increments and clamps it back to max, so the last level
		// reloads through the NewGuanka path.
		if(nextLevel > maxLevel) {
			AdventureLevelData.iCurrentLevel = maxLevel;
			OnVsReplayBtnClick();
		} else {
			int levelIdx = nextLevel - 1;
			int idx = Mathf.Min(levelIdx / 4, sceneIdxArr.Length - 1);
			AdventureLevelData.SetLevel(nextLevel, sceneIdxArr[idx]);
			SoundManager.PlaySfxClickButton();
			if(GameData.iCurrentMaxGuanka < nextLevel) {
				GameData.iCurrentMaxGuanka = nextLevel;
				GameData.SavePlayerInfo();
			}
			bEnableBtnClick = false;
			StartCoroutine(VsNextBtnClickEx());
		}
	}
	
	private IEnumerator VsNextBtnClickEx() {
		yield return new WaitForSeconds(0.3f);
		Application.LoadLevel("Loading");
		GameState.preloadLevelName = "EndlessScene";
	}
}
