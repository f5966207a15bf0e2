using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The endless run's result screen (ResultUI in GameLogic.RESULT_SCENE), J50-J52.</summary>
public class ResultTests : AdventureTest
{
	/// <summary>The run's end as GameLogic leaves it, for the run (EndlessScene) cannot be played to its end yet:
	/// 20 gems and 2 kills (GoldSum = 20 x 100 + 2 x 500), 100 units run (1000 points), a power-up, started 10 minutes
	/// ago (KaijuShopPanel's Go keeps the start time); then GameLogic loads its result scene.</summary>
	void EndRun()
	{
		GameData.GemPerGame = 20;
		GameData.MonsterNum = 2;
		GameData.GoldSum = 3000;
		GameData.distancePerGame = 100;
		GameData.powerupCollectPerGame = 1;
		GameData.timePerEndlessGame = Time.realtimeSinceStartup - 600;
		Application.LoadLevel(GameLogic.RESULT_SCENE);
		Type("wait 6");
		Assert.Equal(GameLogic.RESULT_SCENE, Engine.CurrentScene);
	}

	static string Digits()
	{
		return string.Concat(Enumerable.Range(0, 8).Select(i => "UI Root/Content/FinalScoreGroup/" + i)
			.Where(Active).Select(p => Sprite(p).Substring("num_".Length)));
	}

	[Fact]
	public void J50_TheRunsEndShowsTheScoreAndCreditsTheLollipopsAndTheBestScore()
	{
		LaunchToMainMenu();
		int lolipops = GameData.LolipopNum;
		EndRun();
		// ZZX at level 1 (+5%) and the map's first four levels (+1%): 3000 x 1.06 + 1000; lollipops 0.5% of it, +5%.
		Assert.Equal("4180", Digits());
		Assert.Equal("21", Text("UI Root/Content/Lolipop Title/Score"));
		Assert.Equal(lolipops + 21, PlayerPrefs.GetInt("lolipopNum"));
		Assert.Equal(4180, PlayerPrefs.GetInt("history_score"));
		Assert.Equal("4180", Text("UI Root/Content/Red Tile/History Top Score Title/Score"));
	}

	[Fact]
	public void J50_TheRunCreditsTasksAndAchievementsWithWhatItDid()
	{
		// A day with the pet task (0), the power-up task (3) and the 45 minutes task (18); pet 0 at level 2 in use.
		LaunchToMainMenu(() =>
		{
			PlayerPrefs.SetString("dtcv2_ids", "0,3,9,14,12,18");
			PlayerPrefs.SetInt("pc_pet0", 2);
			PlayerPrefs.SetInt("pc_curpet", 0);
		});
		int collected = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_COLLECT_LOLIPOP).currentCount;
		EndRun();
		int lolipops = int.Parse(Text("UI Root/Content/Lolipop Title/Score"));
		// the lollipop achievement gets the lollipops, nothing more.
		Assert.Equal(collected + lolipops, AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_COLLECT_LOLIPOP).currentCount);
		// the power-up task gets the power-up, not the 2 kills.
		Assert.Equal(1, DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_COLLECT_2_POWERS_ENDLESS).currentCount);
		// the pet task gets the run, not the 2 kills.
		Assert.Equal(1, DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_USEPET2_PLAY).currentCount);
		// the 45 minutes task gets 10 minutes.
		Assert.Equal(10, DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_PLAY_45_MINs).currentCount);
	}

	[Fact]
	public void J51_ConfirmReturnsToTheMainMenu()
	{
		LaunchToMainMenu();
		EndRun();
		Type("key RightArrow", "key Return", "wait 3");
		Assert.Equal("MainScene", Engine.CurrentScene);
	}

	[Fact]
	public void J52_UpgradeOpensTheShopAndItsBackReturns()
	{
		LaunchToMainMenu();
		EndRun();
		ShopOpensOverAndBackReturnsTo("UI Root/Content", Type);
	}

	/// <summary>The centre key opens the shop in place of the result panel; Escape in the shop brings the panel back.</summary>
	internal static void ShopOpensOverAndBackReturnsTo(string panel, System.Action<string[]> type)
	{
		type(new[] { "key Return" });
		Assert.True(Active("UI Root/Shop Panel V2(Clone)"));
		Assert.False(Active(panel));
		type(new[] { "key Escape" });
		Assert.True(Active(panel));
		Assert.False(Active("UI Root/Shop Panel V2(Clone)"));
	}
}

/// <summary>An adventure level's result (ResultAdventureSceneUI, FanpaiPanel in AdvenResultScene), J53-J57.
/// Each starts the level from the map; the run's end is then set as the run leaves it (see EndLevel).</summary>
public class AdventureResultTests : AdventureTest
{
	const string Cards = "UI Root/Fanpai Panel(Clone)/Card Container/";
	const string Stars = "UI Root/Victory Panel/Title/";

	void WinLevelOne(int gems)
	{
		LaunchToMainMenu();
		OpenMap();
		StartChosenLevel();
		EndLevel(true, gems, 0);
		Assert.True(Active("UI Root/Fanpai Panel(Clone)"));
	}

	[Fact]
	public void J53_AWonLevelShowsItsStarsAndAFlippedCardsPrizeIsClaimedAndTheNextLevelOpens()
	{
		// Level 1's gems for the second star, no kills for the third.
		WinLevelOne(AdventureLevelData.levelStarReq[0]);
		Assert.Equal("adven_vic_star", Sprite(Stars + "LeftStar"));
		Assert.Equal("adven_vic_star", Sprite(Stars + "MidStar"));
		Assert.Equal("adven_vic_star_gray", Sprite(Stars + "RightStar"));
		Assert.Equal(2, PlayerPrefs.GetInt("levelstar1"));

		int lolipops = GameData.LolipopNum;
		Random.seed = 1; // the first card's draw: lollipops
		Type("click " + Cards + "Card2", "wait 2");
		Assert.Equal("棒棒糖", Text(Cards + "Card2/front/Name"));
		int prize = int.Parse(Text(Cards + "Card2/front/Count"));
		Type("click UI Root/Fanpai Panel(Clone)/Lingqu Btn", "wait 3");
		Assert.Equal(lolipops + prize, PlayerPrefs.GetInt("lolipopNum"));
		Assert.Equal(2, PlayerPrefs.GetInt("currentmaxguanka"));
		Assert.Equal("NewGuanka", Engine.CurrentScene);
		Assert.True(Active("UI Root/Guanka Scroll View(Clone)/Level 2/Focus"));
	}

	[Fact]
	public void J53_SlipA15_AWonPetIsUnlocked()
	{
		WinLevelOne(0);
		Random.seed = 12; // the first card's draw: a pet
		Type("click " + Cards + "Card1", "wait 2");
		PetAttribute pet = PlayerConfig.pets.Single(p => p.displayName == Text(Cards + "Card1/front/Name"));
		Assert.True(pet.isLocked);
		Type("click UI Root/Fanpai Panel(Clone)/Lingqu Btn");
		Assert.False(pet.isLocked);
		Assert.Contains(pet.id, PlayerConfig.GetOwnedPetId());
	}

	[Fact]
	public void J54_ClaimAllComesBackUnpaid()
	{
		WinLevelOne(0);
		int lolipops = GameData.LolipopNum, eggs = GameData.GoldEggNum;
		Type("key DownArrow", "key Return", "wait 2");
		Assert.Contains(Android.UnityPlayerActivity.Calls, c => c.StartsWith("ThreePay(006,"));
		Assert.True(Active("UI Root/Fanpai Panel(Clone)"));
		Assert.Equal(1, PlayerPrefs.GetInt("currentmaxguanka", 1));
		Assert.Equal(lolipops, GameData.LolipopNum);
		Assert.Equal(eggs, GameData.GoldEggNum);
	}

	void FailLevelOne()
	{
		LaunchToMainMenu();
		OpenMap();
		StartChosenLevel();
		EndLevel(false, 0, 0);
		Assert.True(Active("UI Root/Fail Panel"));
		Assert.Equal("第[b]1[/b]关", Text("UI Root/Fail Panel/Title/Level Label"));
	}

	[Fact]
	public void J55_AFailedLevelsContinueGoesBackToTheMap()
	{
		FailLevelOne();
		Assert.Contains(LogClientConnect.Events, e => e.StartsWith("LogStage(1,"));
		Type("key LeftArrow", "key Return", "wait 3");
		Assert.Equal("NewGuanka", Engine.CurrentScene);
	}

	[Fact]
	public void J56_AFailedLevelsUpgradeOpensTheShopAndItsBackReturns()
	{
		FailLevelOne();
		ResultTests.ShopOpensOverAndBackReturnsTo("UI Root/Fail Panel", Type);
	}

	[Fact]
	public void J57_NextStartsTheNextLevelAndReplayGoesBackToTheMap()
	{
		WinLevelOne(0);
		Type("click UI Root/Victory Panel/Button Panel/Next Button");
		Assert.Equal(2, AdventureLevelData.iCurrentLevel);
		Assert.Equal(2, PlayerPrefs.GetInt("currentmaxguanka"));
		Type("wait 2.5");
		Assert.Equal("EndlessScene", GameState.preloadLevelName);

		EndLevel(true, 0, 0);
		Type("click UI Root/Victory Panel/Button Panel/Replay Button", "wait 3");
		Assert.Equal(3, PlayerPrefs.GetInt("currentmaxguanka"));
		Assert.Equal("NewGuanka", Engine.CurrentScene);
	}
}
