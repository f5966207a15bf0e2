/*
 * Checks single behaviours of saved game data: achievements, activeness chests, the daily award
 * day, daily tasks and the exp reward. Most tests launch the game, change data through the config
 * classes, then read it back from memory or PlayerPrefs. The UI tests click paths under UI Root,
 * and ClaimExp builds a reward panel the way the game's panels do before confirming it.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Plain slips mended in place, grouped by job; each test fails without its mend.</summary>
public class SlipTests : GameTest
{
	/// <summary>
	/// Path prefix of the main menu panel that holds the task button.
	/// </summary>
	const string Menu = "UI Root/Main Panel";

	// Achievements
	[Fact]
	public void AClaimedTierSurvivesARelaunchAndAFullyClaimedAchievementIsNeverDue()
	{
		Launch();
		AchievementsAttribute a = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_KILL_MONSTER);
		a.level++;	// a claim, as AchievementPanelV2 makes it
		a.currentCount = 0;
		a.SaveAttribute();
		// The relaunch reloads from PlayerPrefs, so level 1 proves SaveAttribute stored the claim.
		Launch();
		a = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_KILL_MONSTER);
		Assert.Equal(1, a.level);

		// With the level equal to the tier count, every tier is claimed, so no count can satisfy
		// it.
		a.level = a.totalCount.Length;	// the last tier claimed
		a.currentCount = 1000000;
		Assert.False(a.IsSatisfied());
		// Runs the completion pass first; the list read next must still leave the fully claimed
		// achievement out.
		AchievementsConfig.hasCompleteTasks();
		Assert.DoesNotContain(a, AchievementsConfig.GetCompleteAchievemtns());
	}

	[Fact]
	public void ResettingTheBossAchievementsCounterSetsItToZero()
	{
		Launch();
		AchievementsConfig.BossKilledNum = 12;
		AchievementsConfig.ResetValue(AchievementsAttribute.ACH_KILL_BOSS);
		Assert.Equal(0, AchievementsConfig.BossKilledNum);
		// The -1 default tells a missing key apart from a stored zero.
		Assert.Equal(0, PlayerPrefs.GetInt("ach_bossKilledNum", -1));
	}

	// Activeness chests
	[Fact]
	public void EachChestKeepsItsOwnRewardsWhenAnotherIsBuiltAfterIt()
	{
		ActivenessAttribute first = new ActivenessAttribute(0);
		// Built only to check that a later chest leaves the first one's rewards alone.
		new ActivenessAttribute(4);
		RewardItemAttribute r = Assert.Single(first.GetRewards());
		Assert.Equal(RewardItemAttribute.DT_REWARD_POWERUP, r.rewardType);
		// The reward's count field holds the power-up id here.
		Assert.Equal(PowerupItemAttribute.POWERUP_CLEARENEMY, r.rewardCount);
	}

	// Daily award
	[Fact]
	public void EachNextDayTheDailyAwardDayAdvancesAndIsStored()
	{
		Launch();
		for (int day = 1; day <= 7; day++)
		{
			// Stamps the last login one day back in ToBinary form, so each pass is a new day; the
			// seventh pass expects 7 % 7 = 0.
			PlayerPrefs.SetString("logintime", DateTime.Now.AddDays(-1).ToBinary().ToString());
			Assert.Equal(day % 7, GameData.GetDay());
			Assert.Equal(day % 7, PlayerPrefs.GetInt("currentday", -1));
		}
	}

	// Daily tasks
	[Fact]
	public void CompleteTasksAreListedOnceAndNotOnceClaimed()
	{
		Launch();
		DailyTaskConfig.ResetDailyTasks();
		DailyTaskAttribute t = DailyTaskConfig.dailyTasks[0];
		t.currentCount = t.totalCount;
		Assert.True(DailyTaskConfig.HasCompleteTasks());
		// A second check must give the same answer as the first.
		Assert.True(DailyTaskConfig.HasCompleteTasks());
		Assert.Equal(new[] { t }, DailyTaskConfig.GetCompleteTask());

		// Marks the task as claimed, which drops it from both checks.
		t.iCollect = 1;
		Assert.False(DailyTaskConfig.HasCompleteTasks());
		Assert.Empty(DailyTaskConfig.GetCompleteTask());
	}

	[Fact]
	public void OneClickClaimsTheDailyTasksBesideAnAchievementAndPaysTheirActiveness()
	{
		LaunchToMainMenu(() => { });
		DailyTaskAttribute t = DailyTaskConfig.GetDailyTask(DailyTaskConfig.GetDailyTaskIDs()[0]);
		t.currentCount = t.totalCount;
		AchievementsAttribute a = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_KILL_MONSTER);
		a.currentCount = a.totalCount[0];
		int activeness = GameData.ActivenessNum;

		Type("click " + Menu + "/BottomBar/Task Button",
			"click UI Root/Achievement Panel V2(Clone)/Board/Oneclick Button",
			"click UI Root/Reward Panel V2(Clone)/Button");
		Assert.Equal(1, a.level);
		Assert.True(t.IsCollected());
		Assert.True(t.activeness > 0);
		Assert.Equal(activeness + t.activeness, GameData.ActivenessNum);
	}

	// Rewards
	[Fact]
	public void ExpPastTheLevelsThresholdRaisesTheUserLevelByOneEachTime()
	{
		LaunchToMainMenu(() => { });
		Assert.Equal(1, PlayerConfig.iUserLevel);
		// One more than the first threshold raises level 1 to 2; the next claim raises it to 3.
		ClaimExp(GameData.userlevelExpNeed[0] + 1);
		Assert.Equal(2, PlayerConfig.iUserLevel);
		ClaimExp(GameData.userlevelExpNeed[1] + 1);
		Assert.Equal(3, PlayerConfig.iUserLevel);
	}

	/// <summary>A reward panel with an exp entry, as the task and gacha panels open it, confirmed.</summary>
	void ClaimExp(int exp)
	{
		GameObject go = NGUITools.AddChild(GameObject.Find("UI Root"), Resources.Load("UI/MainsceneV2/Reward Panel V2") as GameObject);
		RewardPanelV2 panel = go.GetComponent<RewardPanelV2>();
		panel.AddData(new Gacha_Return { gacha_type = RewardItemAttribute.DT_REWARD_EXP, gacha_value = exp });
		// Fills the panel with the queued entries before its button is clicked.
		panel.UpdatePanel(MainSceneUIV2.UI_MAINPANEL);
		Type("click UI Root/Reward Panel V2(Clone)/Button");
	}
}
