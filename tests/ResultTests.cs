using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The endless run's result screen (ResultUI in GameLogic.RESULT_SCENE), J50-J52.</summary>
public class ResultTests : AdventureTest
{
	const string Blessing = "UI Root/Content/Buf Score Part/Kaiju title h";
	float gold, distance;

	/// <summary>The run's end: the runner dies, Replay declines the revive and GameLogic loads its result scene. The
	/// run's points (gems and kills) and units run are read before.</summary>
	void EndRun()
	{
		Die();
		gold = GameData.GoldSum;
		distance = GameData.distancePerGame;
		Type("key LeftArrow", "key Return");
		Assert.Equal(GameLogic.RESULT_SCENE, Engine.CurrentScene);
		Type("wait 6");
	}

	/// <summary>The score rule: the points with ZZX's bonus at level 1 (5%) and the map's first four levels' (1%), and
	/// ten a unit run; lollipops 0.5% of it, with ZZX's bonus (5%).</summary>
	(int score, int lolipops) ByTheRule()
	{
		float total = gold * (1 + (0.05f + 0.01f)) + Mathf.RoundToInt(distance) * 10;
		return ((int)total, (int)(total * 0.005f * (1 + 0.05f)));
	}

	/// <summary>From the main menu: the start button, the pre-run shop's Go and a run of the given seconds.</summary>
	void StartFromMenu(float seconds)
	{
		Type("click UI Root/Main Panel/Startgame Button", "wait 4", "click UI Root/Kaiju Shop Panel/Go Button", "wait " + seconds);
		Assert.Equal("EndlessScene", Engine.CurrentScene);
	}

	static string Digits()
	{
		return string.Concat(Enumerable.Range(0, 8).Select(i => "UI Root/Content/FinalScoreGroup/" + i)
			.Where(Active).Select(p => Sprite(p).Substring("num_".Length)));
	}

	[Fact]
	public void J50_TheRunsEndShowsTheScoreAndCreditsTheLollipopsAndTheBestScore()
	{
		StartRun();
		int lolipops = GameData.LolipopNum;
		EndRun();
		var result = ByTheRule();
		Assert.True(result.score > 0 && result.lolipops > 0);
		Assert.Equal(result.score.ToString(), Digits());
		Assert.Equal(result.lolipops.ToString(), Text("UI Root/Content/Lolipop Title/Score"));
		Assert.Equal(lolipops + result.lolipops, PlayerPrefs.GetInt("lolipopNum"));
		Assert.Equal(result.score, PlayerPrefs.GetInt("history_score"));
		Assert.Equal(result.score.ToString(), Text("UI Root/Content/Red Tile/History Top Score Title/Score"));
	}

	[Fact]
	public void J50_ABlessingBoughtForOneRunAddsNothingToTheNext()
	{
		ToPreRunShop();
		Random.seed = 1; // the blessing's draw: a score bonus
		Type("click UI Root/Kaiju Shop Panel/ZhufuIcon/Button", "click UI Root/Kaiju Shop Panel/Go Button", "wait 1");
		EndRun();
		Assert.True(Active(Blessing));
		Type("click UI Root/Content/Confirm Button", "wait 3");
		StartFromMenu(1f);
		EndRun();
		Assert.False(Active(Blessing));
		var result = ByTheRule();
		Assert.Equal(result.score.ToString(), Digits());
		Assert.Equal(result.lolipops.ToString(), Text("UI Root/Content/Lolipop Title/Score"));
	}

	[Fact]
	public void J50_TheRunCreditsTasksAndAchievementsWithWhatItDid()
	{
		// A day with the pet task (0), the power-up task (3), the score task (7) and the 45 minutes task (18); pet 0 at
		// level 2 in use; a best score that the run stays below.
		LaunchToMainMenu(() =>
		{
			PlayerPrefs.SetString("dtcv2_ids", "0,3,7,14,12,18");
			PlayerPrefs.SetInt("pc_pet0", 2);
			PlayerPrefs.SetInt("pc_curpet", 0);
			PlayerPrefs.SetInt("history_score", 99999);
		});
		int collected = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_COLLECT_LOLIPOP).currentCount;
		// The first piece's magnet is picked up, then the clear skill kills two monsters; it lasts a while.
		StartFromMenu(2f);
		Monster(1.5f);
		Monster(1.8f);
		Type("key UpArrow", "wait 0.2");
		Assert.Equal(1, GameData.powerupCollectPerGame);
		Assert.Equal(2, GameData.MonsterNum);
		Type("wait 1");
		// A run in a test lasts seconds: its start is put ten minutes back for the 45 minutes task.
		GameData.timePerEndlessGame -= 600;
		// and 500 units further for the score task: 5000 points.
		GameData.distancePerGame += 500;
		EndRun();
		int lolipops = int.Parse(Text("UI Root/Content/Lolipop Title/Score"));
		// the lollipop achievement gets the lollipops, nothing more.
		Assert.Equal(collected + lolipops, AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_COLLECT_LOLIPOP).currentCount);
		// the power-up task gets the power-up, not the kills.
		Assert.Equal(1, DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_COLLECT_2_POWERS_ENDLESS).currentCount);
		// the pet task gets the run, not the kills.
		Assert.Equal(1, DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_USEPET2_PLAY).currentCount);
		// the 45 minutes task gets 10 minutes.
		Assert.Equal(10, DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_PLAY_45_MINs).currentCount);
		// the score task, 5000 in a run as its text says, is done.
		Assert.InRange(ByTheRule().score, 5000, 49999);
		Assert.True(DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_SCORE_5000_ENDLESS).IsSatisfied());
		// the best score stays and shows.
		Assert.Equal(99999, PlayerPrefs.GetInt("history_score"));
		Assert.Equal("99999", Text("UI Root/Content/Red Tile/History Top Score Title/Score"));
	}

	[Fact]
	public void J51_ConfirmReturnsToTheMainMenu()
	{
		StartRun();
		EndRun();
		Type("click UI Root/Content/Confirm Button", "wait 3");
		Assert.Equal("MainScene", Engine.CurrentScene);
	}

	[Fact]
	public void J52_UpgradeOpensTheShopAndItsBackReturnsAndMarketGoesToTheMainMenu()
	{
		StartRun();
		EndRun();
		ShopOpensOverAndBackReturnsTo("UI Root/Content", "click UI Root/Content/Upgrade Button", Type);
		Type("click UI Root/Content/Market Button", "wait 1");
		Assert.Equal("MainScene", Engine.CurrentScene);
	}

	/// <summary>The given command opens the shop in place of the result panel; Escape in the shop brings the panel
	/// back.</summary>
	internal static void ShopOpensOverAndBackReturnsTo(string panel, string open, System.Action<string[]> type)
	{
		type(new[] { open });
		Assert.True(Active("UI Root/Shop Panel V2(Clone)"));
		Assert.False(Active(panel));
		type(new[] { "key Escape" });
		Assert.True(Active(panel));
		Assert.False(Active("UI Root/Shop Panel V2(Clone)"));
	}
}

/// <summary>An adventure level's result (ResultAdventureSceneUI, FanpaiPanel in AdvenResultScene), J53-J57. Each
/// plays a level from the map to its end.</summary>
public class AdventureResultTests : AdventureTest
{
	const string Cards = "UI Root/Fanpai Panel(Clone)/Card Container/";
	const string Stars = "UI Root/Victory Panel/Title/";

	/// <summary>Level 1 won with jumps alone: every gem, no kill.</summary>
	void WinLevelOne()
	{
		LaunchToMainMenu();
		OpenMap();
		StartChosenLevel();
		WinLevel(false);
		Assert.True(Active("UI Root/Fanpai Panel(Clone)"));
	}

	[Fact]
	public void J53_AWonLevelShowsItsStarsAndAFlippedCardsPrizeIsClaimedAndTheNextLevelOpens()
	{
		WinLevelOne();
		// The level's gems for the second star, no kills for the third.
		Assert.Equal(AdventureLevelData.levelStarReq[0], GameData.GemPerGame);
		Assert.Equal(0, GameData.MonsterNum);
		Assert.Equal("adven_vic_star", Sprite(Stars + "LeftStar"));
		Assert.Equal("adven_vic_star", Sprite(Stars + "MidStar"));
		Assert.Equal("adven_vic_star_gray", Sprite(Stars + "RightStar"));
		Assert.Equal(2, PlayerPrefs.GetInt("levelstar1"));

		int lolipops = GameData.LolipopNum;
		Random.seed = 1; // the first card's draw: lollipops
		Type("click " + Cards + "Card2", "wait 2");
		Assert.Equal("棒棒糖", Text(Cards + "Card2/front/Name"));
		int prize = int.Parse(Text(Cards + "Card2/front/Count"));
		// A second click before the map loads claims nothing more.
		Type("click UI Root/Fanpai Panel(Clone)/Lingqu Btn", "click UI Root/Fanpai Panel(Clone)/Lingqu Btn", "wait 3");
		Assert.Equal(lolipops + prize, PlayerPrefs.GetInt("lolipopNum"));
		Assert.Equal(2, PlayerPrefs.GetInt("currentmaxguanka"));
		Assert.Equal("NewGuanka", Engine.CurrentScene);
		Assert.True(Active("UI Root/Guanka Scroll View(Clone)/Level 2/Focus"));
	}

	[Fact]
	public void J53_AWonPetIsUnlockedAndStaysSoAfterARelaunch()
	{
		WinLevelOne();
		Random.seed = 12; // the first card's draw: a pet
		Type("click " + Cards + "Card1", "wait 2");
		PetAttribute pet = PlayerConfig.pets.Single(p => p.displayName == Text(Cards + "Card1/front/Name"));
		Assert.True(pet.isLocked);
		Type("click UI Root/Fanpai Panel(Clone)/Lingqu Btn", "wait 3");
		Assert.False(pet.isLocked);
		Assert.Contains(pet.id, PlayerConfig.GetOwnedPetId());
		Launch();
		Type("wait 3");
		Assert.False(PlayerConfig.GetPet(pet.id).isLocked);
	}

	[Fact]
	public void J54_ClaimAllComesBackUnpaidAndPaidCreditsAllThreeCardsAndOpensTheNextLevel()
	{
		WinLevelOne();
		int lolipops = GameData.LolipopNum, eggs = GameData.GoldEggNum;
		// Before a card is flipped the keys reach neither the claim nor the claim of all.
		Type("key DownArrow", "key Return", "key UpArrow", "key UpArrow", "key Return", "wait 2");
		Assert.DoesNotContain(Android.UnityPlayerActivity.Calls, c => c.StartsWith("ThreePay(006,"));
		Assert.True(Active("UI Root/Fanpai Panel(Clone)"));
		Assert.Equal(1, PlayerPrefs.GetInt("currentmaxguanka", 1));

		Random.seed = 12; // the cards' draws: a pet, lollipops and gold eggs
		Type("click " + Cards + "Card2", "wait 2", "key DownArrow", "key DownArrow", "key Return", "wait 2");
		Assert.Contains(Android.UnityPlayerActivity.Calls, c => c.StartsWith("ThreePay(006,"));
		Assert.True(Active("UI Root/Fanpai Panel(Clone)"));
		Assert.Equal(1, PlayerPrefs.GetInt("currentmaxguanka", 1));
		Assert.Equal(lolipops, GameData.LolipopNum);
		Assert.Equal(eggs, GameData.GoldEggNum);
		PetAttribute pet = PlayerConfig.pets.Single(p => p.displayName == Text(Cards + "Card2/front/Name"));
		Assert.True(pet.isLocked);
		Assert.Equal("棒棒糖", Text(Cards + "Card1/front/Name"));
		Assert.Equal("金蛋", Text(Cards + "Card3/front/Name"));
		lolipops += int.Parse(Text(Cards + "Card1/front/Count"));
		eggs += int.Parse(Text(Cards + "Card3/front/Count"));
		Android.UnityPlayerActivity.PayAnswersPaid = true;
		Type("click UI Root/Fanpai Panel(Clone)/Lingqu All Btn", "wait 3");
		Assert.Equal(lolipops, PlayerPrefs.GetInt("lolipopNum"));
		Assert.Equal(eggs, PlayerPrefs.GetInt("goldNum"));
		Assert.Equal(1, PlayerPrefs.GetInt("pc_pet" + pet.id));
		Assert.Equal(2, PlayerPrefs.GetInt("currentmaxguanka"));
		Assert.Equal("NewGuanka", Engine.CurrentScene);
	}

	/// <summary>Level 1 started from the map; with no jump the runner falls in the first ditch and the level is failed.</summary>
	void FailLevelOne()
	{
		LaunchToMainMenu();
		OpenMap();
		StartChosenLevel();
		Type("wait 5");
		Assert.Equal("AdvenResultScene", Engine.CurrentScene);
		Assert.True(Active("UI Root/Fail Panel"));
		Assert.Equal("第[b]1[/b]关", Text("UI Root/Fail Panel/Title/Level Label"));
	}

	[Fact]
	public void J55_AFailedLevelsContinueGoesBackToTheMap()
	{
		FailLevelOne();
		Assert.Contains(LogClientConnect.Events, e => e.StartsWith("LogStage(1,"));
		Type("click UI Root/Fail Panel/Continue Button", "wait 3");
		Assert.Equal("NewGuanka", Engine.CurrentScene);
	}

	[Fact]
	public void J56_AFailedLevelsUpgradeOpensTheShopAndBuysTheCharactersTopLevelForMoney()
	{
		FailLevelOne();
		ResultTests.ShopOpensOverAndBackReturnsTo("UI Root/Fail Panel", "key Return", Type);
		CharacterAttribute character = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
		int level = character.curLevel;
		Assert.True(level < character.maxLevel);
		Type("click UI Root/Fail Panel/Upgrade Button", "wait 1");
		Assert.Contains(Android.UnityPlayerActivity.Calls, c => c.StartsWith("ThreePay(007,"));
		Assert.Equal(level, character.curLevel);
		Assert.Equal("AdvenResultScene", Engine.CurrentScene);

		Android.UnityPlayerActivity.PayAnswersPaid = true;
		Type("click UI Root/Fail Panel/Upgrade Button", "wait 3");
		Assert.Equal(character.maxLevel, character.curLevel);
		Assert.Equal(character.maxLevel, PlayerPrefs.GetInt("pc_character" + GameState.iCurrentCharacter));
		Assert.Equal("NewGuanka", Engine.CurrentScene);
	}

	[Fact]
	public void J57_NextAfterLevel24StartsLevel25AndReplayGoesBackToTheMap()
	{
		LaunchToMainMenu(() => PlayerPrefs.SetInt("currentmaxguanka", 24));
		OpenMap();
		StartChosenLevel();
		Assert.Equal(24, AdventureLevelData.iCurrentLevel);
		WinLevel(true);
		// A second tap before the next level loads moves on no further.
		Type("click UI Root/Victory Panel/Button Panel/Next Button", "click UI Root/Victory Panel/Button Panel/Next Button");
		Assert.Equal(25, AdventureLevelData.iCurrentLevel);
		Assert.Equal(25, PlayerPrefs.GetInt("currentmaxguanka"));
		Type("wait 2.5");
		Assert.Equal("EndlessScene", Engine.CurrentScene);

		WinLevel(true);
		Type("click UI Root/Victory Panel/Button Panel/Replay Button", "wait 3");
		Assert.Equal(26, PlayerPrefs.GetInt("currentmaxguanka"));
		Assert.Equal("NewGuanka", Engine.CurrentScene);
	}
}
