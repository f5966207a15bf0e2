using UnityEngine;
using Xunit;

/// <summary>The run (EndlessScene): its jobs from the main menu's start button and the first launch, and the rules of
/// ActionCtrl and GameLogic.</summary>
public class RunTests : GameTest
{
	/// <summary>Extra HP and the start dash bought with lollipops; the shop's resource pack, paid, restocks the
	/// buttons (one already used this run stays used); Go starts the run with both.</summary>
	[Fact]
	public void J40_ThePreRunShopSellsExtraHpTheStartDashAndThePackAndGoStartsTheRun()
	{
		ToPreRunShop();
		float x = X, hp = Runner.lifeHP;
		int lolipops = GameData.LolipopNum, eggs = GameData.GoldEggNum;
		Type("wait 1", "click UI Root/Kaiju Shop Panel/ExtraBloodIcon/Button", "click UI Root/Kaiju Shop Panel/KChongciIcon/Button");
		Assert.Equal(x, X);
		Assert.Equal(lolipops - 600, GameData.LolipopNum);
		Assert.Equal("kaiju_used", Sprite("UI Root/Kaiju Shop Panel/KChongciIcon/Button"));

		Android.UnityPlayerActivity.PayAnswersPaid = true;
		Type("click UI Root/Kaiju Shop Panel/Container", "click UI Root/Libao Panel V2(Clone)/Buy Button", "wait 0.1");
		Assert.Contains("OnPaySuccess|116", output.ToString());
		Assert.Equal(lolipops - 600 + 2888, GameData.LolipopNum);
		Assert.Equal(eggs + 248, GameData.GoldEggNum);
		Assert.Equal(15, PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_SIWANGCHONGCI).count);
		Assert.Equal(("kaiju_use", "15"), (Sprite("UI Root/Kaiju Shop Panel/SChognciIcon/Button"), Text("UI Root/Kaiju Shop Panel/SChognciIcon/count")));
		Assert.Equal(("kaiju_used", "15"), (Sprite("UI Root/Kaiju Shop Panel/KChongciIcon/Button"), Text("UI Root/Kaiju Shop Panel/KChongciIcon/count")));

		Type("click UI Root/Kaiju Shop Panel/Go Button", "wait 0.5");
		Assert.Null(Engine.FindAny("UI Root/Kaiju Shop Panel"));
		Assert.Equal(hp + 50f, Runner.lifeHP);
		Assert.Equal(hp + 50f, GameData.MaxLifeHP);
		Assert.True(Runner.IsStated(RunnerState.Sprint));
		Type("wait 1");
		Assert.True(X > x + 2f);
	}

	[Fact]
	public void J42_TheClearSkillKillsTheMonstersOnScreenThenCoolsDown()
	{
		StartRun();
		GameObject monster = Monster(1.5f);
		Type("key UpArrow", "wait 0.2");
		Assert.Equal(1, GameData.clearUsePerGame);
		Assert.Equal(1, GameData.MonsterNum);
		Assert.True(Active("UI Root/Jishi Powerup Panel/bianshenNode/gray"));
		Type("wait 2");
		Assert.True(monster == null);
		Monster(1.5f);
		Type("key UpArrow", "wait 0.2");
		Assert.Equal(1, GameData.clearUsePerGame);
		Assert.Equal(1, GameData.MonsterNum);
	}

	/// <summary>The bottle takes one from stock first, else five gold eggs, else gives nothing; it never fills past
	/// the full HP, and after each drink it cools down.</summary>
	[Fact]
	public void J43_TheBloodBottleTakesStockThenGoldEggsUpToTheFullHpAndIsReadyAgainAfterItsCoolDown()
	{
		StartRun();
		float full = Runner.lifeHP;
		int eggs = GameData.GoldEggNum;
		PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_XUEPING, 1);
		Runner.lifeHP = full - 10f;
		Type("key DownArrow");
		Assert.Equal(full, Runner.lifeHP);
		Assert.Equal((0, eggs), (PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_XUEPING).count, GameData.GoldEggNum));
		Assert.Equal(1, GameData.xuepingUsePerGame);
		Assert.True(Active("UI Root/Jishi Powerup Panel/xuepingNode/gray"));
		// The runner is held in place while the 10 s cool-down (counted in fixed steps per frame) passes; then the
		// bottle, not the clear skill, shows ready.
		RunnerObject.rigidbody.isKinematic = true;
		Type("wait 17");
		Assert.False(Active("UI Root/Jishi Powerup Panel/xuepingNode/gray"));
		Assert.True(Active("UI Root/Jishi Powerup Panel/xuepingNode/effect"));

		Runner.lifeHP = 50f;
		Type("key DownArrow", "wait 17");
		Assert.Equal(50f + GameData.XuepingHP, Runner.lifeHP);
		Assert.Equal(eggs - 5, GameData.GoldEggNum);
		GameData.GoldEggNum = 4;
		Type("key DownArrow");
		Assert.Equal((50f + GameData.XuepingHP, 4, 3), (Runner.lifeHP, GameData.GoldEggNum, GameData.xuepingUsePerGame));
	}

	/// <summary>The first launch marks the first login, tops up the clear skill and the blood bottle to one each
	/// (saved) and plays the tutorial run, which ends in the main menu.</summary>
	[Fact]
	public void J46_FirstLaunchPlaysTheTutorialAndReturnsToTheMainMenu()
	{
		Launch();
		Type("wait 2");
		Assert.Equal("EndlessScene", Engine.CurrentScene);
		Assert.True(GameState.isTutorialMode);
		Assert.Equal(1, PlayerPrefs.GetInt("firstlogin", -1));
		string handOnJumpAgain = null;
		for (int i = 0; i < 200 && Engine.CurrentScene == "EndlessScene"; i++)
		{
			if (Engine.FindAny("UI Root/Tutorial Tip Widget(Clone)") == null)
			{
				Type("wait 0.5");
				continue;
			}
			Type("key UpArrow", "key Return");
			GameObject line = Engine.FindAny("UI Root/Tutorial Tip Widget(Clone)/Bg/Label");
			if (line != null && line.GetComponent<TypewriterEffect>().fullText == TipConfig.guide_tip[2])
				handOnJumpAgain = Text("UI Root/ShouzhiWidget/tip");
		}
		// The card on the double jump shows the hand on the jump key; the last card's clear skill works.
		Assert.Equal(TipConfig.guide_tip[1], handOnJumpAgain);
		Assert.Equal(1, GameData.clearUsePerGame);
		Type("wait 3");
		Assert.Equal("MainScene", Engine.CurrentScene);
		Assert.False(GameState.isTutorialMode);
		Launch();
		Assert.Equal(1, PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY).count);
		Assert.Equal(1, PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_XUEPING).count);
	}

	[Fact]
	public void J47_PauseStopsTheRunAndContinueResumesItAfterTheCountDown()
	{
		StartRun();
		Type("key Escape");
		Assert.True(Active("UI Root/PausePanel"));
		Assert.Equal(0f, Time.timeScale);
		float x = X;
		Type("wait 1");
		Assert.Equal(x, X);
		Type("key Return", "wait 1");
		Assert.False(Active("UI Root/PausePanel"));
		Assert.True(Active("UI Root/CountDownPanel(Clone)"));
		Assert.Equal(x, X);
		Type("wait 3.5");
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(Engine.FindAny("UI Root/CountDownPanel(Clone)"));
		Type("wait 0.5");
		Assert.True(X > x + 0.5f);

		// Restart ends the run, to its result, as declining the revive does.
		Type("key Escape", "key DownArrow", "key Return");
		Assert.Equal(GameLogic.RESULT_SCENE, Engine.CurrentScene);
	}

	[Fact]
	public void J48_DeathOffersTheReviveWhichStaysUnpaidAndReplayEndsAtTheResult()
	{
		StartRun();
		Die();
		Assert.True(Runner.IsStated(RunnerState.Dead));
		Assert.True(Active("UI Root/Reborn Panel"));
		Assert.Equal(0f, Time.timeScale);

		Type("key Return", "wait 1");
		Assert.Contains("OnPayFail|107", output.ToString());
		Assert.True(Active("UI Root/Reborn Panel"));
		Assert.True(Runner.IsStated(RunnerState.Dead));

		Type("key LeftArrow", "key Return");
		Assert.Equal(GameLogic.RESULT_SCENE, Engine.CurrentScene);
	}

	// ---- the run's rules ----

	/// <summary>The run played by touch instead of keys.</summary>
	[Fact]
	public void TouchesJumpOnTheRightAttackOnTheLeftAndPressTheButtonsUnderThem()
	{
		StartRun();
		Type("tap 1000 300", "wait 0.1");
		Assert.Equal(1, GameData.jumpCountPerGame);
		Type("wait 1", "tap 300 300");
		Assert.Equal("short attack01", RunnerObject.GetComponent<AnimController>().GetAnimationName());
		Type("tap 1220 420", "tap 1220 270");
		Assert.Equal(1, GameData.clearUsePerGame);
		Assert.Equal(1, GameData.xuepingUsePerGame);
		Assert.Equal(1, GameData.jumpCountPerGame);
		Type("tap 50 670");
		Assert.True(Active("UI Root/PausePanel"));
	}

	[Fact]
	public void HitsCostHurtDamageExceptThroughTheBlinkAfterAHitTheShieldOrHurtless()
	{
		StartRun();
		ActionCtrl ctrl = RunnerObject.GetComponent<ActionCtrl>();
		float full = Runner.lifeHP;
		Monster(0.3f);
		Type("wait 0.3");
		Assert.Equal(full - ctrl.hurtDamage, Runner.lifeHP);
		Monster(0.3f);
		Type("wait 0.3");
		Assert.Equal(full - ctrl.hurtDamage, Runner.lifeHP);

		Type("wait 2");
		Runner.OnTriggerProtection();
		Monster(0.3f);
		Type("wait 0.3");
		Assert.Equal(full - ctrl.hurtDamage, Runner.lifeHP);
		Assert.False(Runner.IsStated(RunnerState.Protection));

		Runner.SetupHurtless(5f);
		Monster(0.3f);
		Type("wait 0.3");
		Assert.Equal(full - ctrl.hurtDamage, Runner.lifeHP);
		Assert.False(Runner.IsStated(RunnerState.Dead));
	}

	[Fact]
	public void ScoreIsGemsAtGoldValuePlusKillsAtMonsterValue()
	{
		StartRun();
		GameData.GemPerGame = 3;
		GameData.MonsterNum = 2;
		Type("wait 0.1");
		Assert.Equal(3 * GameData.GoldValue + 2 * GameData.MonsterValue, GameData.GoldSum);
		Assert.Equal(((int)GameData.GoldSum).ToString().PadLeft(6, '0'), Text("UI Root/Score Group/Score"));
	}

	[Fact]
	public void PaidReviveBringsTheRunnerBackAt70PercentAndTheRunGoesOn()
	{
		StartRun();
		Die();
		Assert.True(Active("UI Root/Reborn Panel"));
		Android.UnityPlayerActivity.PayAnswersPaid = true;
		Type("key Return", "wait 2");
		Assert.False(Active("UI Root/Reborn Panel"));
		Assert.False(Runner.IsStated(RunnerState.Dead));
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(GameData.MaxLifeHP * 0.7f, Runner.lifeHP, 3);
		Assert.Equal(1, AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_REBORN_TIMES).currentCount);
		float x = X;
		Type("wait 1");
		Assert.True(X > x + 1f);
	}

	[Fact]
	public void FreeRebornSkillRevivesOnceThenTheDeathDashSprintsBeforeTheReviveOffer()
	{
		ToPreRunShop();
		Type("click UI Root/Kaiju Shop Panel/SChognciIcon/Button", "click UI Root/Kaiju Shop Panel/Go Button", "wait 1");
		PlayerConfig.GetCharacter(GameState.iCurrentCharacter).specialSkillType = CharacterSkillType.CA_SKILL_FREEREBORN;
		Runner runner = Runner;
		Die();
		Assert.False(runner.IsStated(RunnerState.Sprint));
		Type("wait 1.5");
		Assert.False(Runner.IsStated(RunnerState.Dead));
		Assert.Equal(GameData.MaxLifeHP * PlayerConfig.GetCharacter(GameState.iCurrentCharacter).curSkillValue, Runner.lifeHP, 3);

		// The second death: the dash carries the runner on through the monster that killed it and the next one.
		Type("wait 2");
		Die();
		Monster(1f);
		Assert.True(Runner.IsStated(RunnerState.Sprint));
		Assert.False(Active("UI Root/Reborn Panel"));
		float x = X;
		Type("wait 1");
		Assert.True(X > x + 2f);
		Type("wait 5");
		Assert.True(Active("UI Root/Reborn Panel"));
	}

	/// <summary>The start and death dashes bought for an endless run are used up in it: a level played next starts
	/// without the dash and its death offers the revive at once; paid, it puts the runner back on the level's pieces.</summary>
	[Fact]
	public void TheDashesServeTheRunThatBoughtThemAndAPaidReviveInALevelKeepsToItsPieces()
	{
		ToPreRunShop();
		Type("click UI Root/Kaiju Shop Panel/KChongciIcon/Button", "click UI Root/Kaiju Shop Panel/SChognciIcon/Button",
			"click UI Root/Kaiju Shop Panel/Go Button", "wait 1");
		Assert.True(Runner.IsStated(RunnerState.Sprint));
		Type("wait 5");
		Die();
		Assert.True(Runner.IsStated(RunnerState.Sprint));
		Type("wait 7", "key LeftArrow", "key Return", "wait 6", "click UI Root/Content/Confirm Button", "wait 3");
		Assert.Equal("MainScene", Engine.CurrentScene);

		AdventureLevelData.SetLevel(1, 1);
		GameState.preloadLevelName = "EndlessScene";
		Application.LoadLevel("Loading");
		Type("wait 4");
		Assert.False(Runner.IsStated(RunnerState.Sprint));
		Die();
		Assert.True(Active("UI Root/Reborn Panel"));

		Android.UnityPlayerActivity.PayAnswersPaid = true;
		Type("key Return", "wait 2");
		Assert.False(Runner.IsStated(RunnerState.Dead));
		foreach (Transform piece in GameObject.Find("PlatformManager").transform)
			Assert.StartsWith("guanqia", piece.name);
	}

	/// <summary>A long-range attack fires its projectile also from a character without the attack clip; two hurts
	/// within the 0.1 s stall each leave the runner free to run on.</summary>
	[Fact]
	public void ALongRangeAttackFiresWithoutTheAttackClipAndQuickHurtsLeaveTheRunnerRunning()
	{
		StartRun();
		RunnerObject.GetComponent<ActionCtrl>().SetAttackState(AttackState.LongRange);
		Type("key LeftArrow", "wait 0.3");
		Assert.NotNull(GameObject.Find("quantao bullet(Clone)"));

		GameEventManager.TriggerHurt();
		Type("wait 0.05");
		GameEventManager.TriggerHurt();
		Type("wait 0.2");
		float x = X;
		Type("wait 0.5");
		Assert.True(X > x + 0.5f);
	}

	/// <summary>The run's end (Runner.GameOver) drops every listener of the stop-shape-shift events.</summary>
	[Fact]
	public void UnregisterAllDropsTheListenersOfEveryStopShapeShiftEvent()
	{
		int calls = 0;
		GameEventManager.StopTransformIntoCrane += () => calls++;
		GameEventManager.StopTransformIntoBear += () => calls++;
		GameEventManager.StopTransformIntoTiger += () => calls++;
		GameEventManager.StopTransformIntoDeer += () => calls++;
		GameEventManager.StopTransformIntoMonkey += () => calls++;
		GameEventManager.UnregisterAll();
		foreach (string beast in new[] { "crane", "bear", "tiger", "deer", "monkey" })
			GameEventManager.TriggerStopShapeShifting(beast);
		Assert.Equal(0, calls);
	}

	[Fact]
	public void ReplayInAnEndlessAdventureLevelWinsItOnceTheFirstStarsMetresAreRun()
	{
		// Level 27 started as the level map's button does (InitBtn).
		LaunchToMainMenu();
		AdventureLevelData.SetLevel(27, 1);
		GameState.preloadLevelName = "EndlessScene";
		Application.LoadLevel("Loading");
		Type("wait 4", "wait 1");
		Assert.Equal("EndlessScene", Engine.CurrentScene);
		Assert.True(X > 1f);
		Die();
		Assert.True(Active("UI Root/Reborn Panel"));
		GameData.distancePerGame = AdventureLevelData.getLevelReqNum(27)[0] / 10;
		Type("key LeftArrow", "key Return");
		Assert.Equal("AdvenResultScene", Engine.CurrentScene);
		Assert.True(GameState.isAdventrueLevelDone);
	}
}
