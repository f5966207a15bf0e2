/*
 * Drives the main menu's features end to end through scripted input and checks the results in
 * saved preferences, label texts, sprite names and the logged output. Each test goes through the
 * MainMenu helper. It launches twice, writes any given saved values between the two launches,
 * fixes the random seed and takes the login award, so every later figure starts from the same
 * balances: 58 gold eggs and 3000 lollipops. Billing and gift-code answers stay refused until a
 * test sets the matching Android flag. The helpers BuyLollipops, DrawForADailyTask and
 * OpenSettings put the menu into the state that several tests need before their checks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The main menu's jobs, each from the launch as a player does it.</summary>
public class MainMenuTests : GameTest
{
	/// <summary>
	/// Scene paths of the panels under the UI root; the "(Clone)" suffix is the name Unity gives an
	/// instantiated prefab, so those panels exist only while shown. Menu is built from Main so that
	/// it follows any rename of the main panel.
	/// </summary>
	const string Main = "UI Root/Main Panel", Award = "UI Root/DailyAward Panel", Tip = "UI Root/Tip Popup V2(Clone)",
		Shop = "UI Root/Shop Panel V2(Clone)", Gacha = "UI Root/Gacha Panel V2(Clone)", Reward = "UI Root/Reward Panel V2(Clone)",
		Tasks = "UI Root/Achievement Panel V2(Clone)", Pets = "UI Root/Pet Panel V2(Clone)", Gallery = "UI Root/Pet Gallery Panel V2(Clone)",
		Settings = "UI Root/Setting Panel V2(Clone)", Menu = Main + "/Bottom Second Menu Widget";

	/// <summary>The first launch goes to the tutorial run, the second to the main menu, where the day's login
	/// award comes first (taken unless told). Saved values given here are what the player has by then; the draws
	/// (daily tasks, prizes) are made repeatable.</summary>
	void MainMenu(bool takeAward = true, params (string key, int value)[] saved)
	{
		// The first launch ends in the tutorial run and only the second reaches the main menu, so
		// saved values are written between the two launches and are read on the second one.
		Launch();
		Type("wait 2");
		foreach (var s in saved)
			PlayerPrefs.SetInt(s.key, s.value);
		Launch();
		// The seed is set after the second launch so that daily tasks and prize draws come out the
		// same in every run.
		UnityEngine.Random.seed = 2015;
		Type("wait 3");
		// Most tests want the award taken first, which leaves 50 + 8 = 58 gold eggs; J2 passes
		// false to test the award panel itself.
		if (takeAward)
			Type("click " + Award + "/Board/Button", "wait 1");
	}

	/// <summary>
	/// A key that was never written reads as -1, so a check can tell "never saved" apart from a
	/// saved 0.
	/// </summary>
	static int Pref(string key) => PlayerPrefs.GetInt(key, -1);
	/// <summary>
	/// Every refusal tested here (short funds, locked character, wrong code) shows its message in
	/// this popup's label.
	/// </summary>
	static string TipText => Text(Tip + "/Tip Widget/Label");

	[Fact]
	public void J2_TheLoginAwardOfDayOneGivesEightGoldEggs()
	{
		// The award is left untaken so the panel is still over the menu.
		MainMenu(false);
		Assert.True(Active(Award));
		Assert.False(Active(Main));
		Type("key Return", "key Return", "wait 1");	// a second press before the panel goes grants nothing
		// 50 starting gold eggs plus the 8 of day one; the second Return adds nothing.
		Assert.Equal(58, Pref("goldNum"));
		Assert.Equal(1, Pref("0dayaward"));
		// Taking the award also counts toward the seven-day achievement.
		Assert.Equal(1, Pref("achv2_current7"));
		Assert.False(Active(Award));
		Assert.True(Active(Main));
	}

	[Fact]
	public void J3_TheRemoteArrowsChooseTheCharacter()
	{
		MainMenu();
		// Up, left, up moves focus onto the character that is two steps away in the remote's grid,
		// and Return selects it.
		Type("key UpArrow", "key LeftArrow", "key UpArrow", "key Return");
		Assert.Equal(CharacterAttribute.ID_BOBI, GameState.iCurrentCharacter);
		Assert.Equal("[b]Lv 1 波比[/b]", Text(Main + "/Character Name"));
		Assert.True(Active(Main + "/Lock"));
		Assert.True(Active(Main + "/bobi_fx"));
		// A locked character shows its lollipop price, the 12000 that J7 later pays.
		Assert.Equal("[b]12000[/b]", Text(Main + "/Unlock Button/Price"));
	}

	[Fact]
	public void J4_TheTabSlidesOutTheCharacterStats()
	{
		MainMenu();
		// One tap on the tab slides the stats out and swaps the tab sprite; the arrow is hidden
		// while the panel is open.
		Type("click " + Main + "/CharacterInfo Widget/Bg/Tab");
		Assert.Equal("main_btn_level_back", Sprite(Main + "/CharacterInfo Widget/Bg/Tab"));
		Assert.False(Active(Main + "/CharacterInfo Widget/Bg/Arrow"));
		Assert.Equal("200/200", Text(Main + "/CharacterInfo Widget/Bg/HP Info/Buf"));
		Assert.Equal("技能：无", Text(Main + "/CharacterInfo Widget/Bg/Special Info/Title"));
	}

	[Fact]
	public void J5_UpgradingTakesTheLollipopsUntilTheyRunShort()
	{
		MainMenu();
		Type("click " + Main + "/Upgrade Button");
		// The first upgrade costs the whole 3000 starting lollipops, so nothing remains for the
		// second.
		Assert.Equal(0, Pref("lolipopNum"));
		Assert.Equal(2, Pref("pc_character0"));
		Assert.Equal("[b]Lv 2 猪猪侠[/b]", Text(Main + "/Character Name"));
		// The wait lets the level-up settle before the second tap, which must fail on price and
		// leave level 2 saved.
		Type("wait 1.5", "click " + Main + "/Upgrade Button");
		Assert.Equal("您的棒棒糖/金蛋不足，请到商店购买。", TipText);
		Assert.Equal(2, Pref("pc_character0"));
	}

	[Fact]
	public void J6_TheMaxUpgradeGoesToBillingAnUnpaidAnswerChangesNothingAPaidOneGivesTheTopLevel()
	{
		MainMenu();
		Type("click " + Main + "/Upgrade Max Button", "wait 1");
		// The logged callback names the main panel and its success handler, which shows that the
		// request reached billing; the refused answer then changes neither the label nor the saved
		// level.
		Assert.Contains("UI Root/Main Panel|OnPaySuccess|111", output.ToString());
		Assert.Equal("[b]Lv 1 猪猪侠[/b]", Text(Main + "/Character Name"));
		Assert.Equal(-1, Pref("pc_character0"));
		// From here on billing answers paid, so the same tap now goes through.
		Android.UnityPlayerActivity.PayAnswersPaid = true;
		Type("click " + Main + "/Upgrade Max Button", "wait 1");
		Assert.Equal("[b]Lv 4 猪猪侠[/b]", Text(Main + "/Character Name"));
		Assert.Equal(4, Pref("pc_character0"));
	}

	[Fact]
	public void J7_ALockedCharacterIsUnlockedWithLollipopsOrForMoney()
	{
		// The day's tasks, saved earlier that day, include spending lollipops.
		LaunchToMainMenu(() => { PlayerPrefs.SetInt("lolipopNum", 20000); PlayerPrefs.SetString("dtcv2_ids", "0,1,6,10,15,16"); });
		Type("key UpArrow", "key LeftArrow", "key UpArrow", "key LeftArrow", "key Return");
		Assert.Equal(CharacterAttribute.ID_FEIFEI, GameState.iCurrentCharacter);
		// This character is unlocked with a different item that the player lacks, so lollipops
		// cannot buy it.
		Type("click " + Main + "/Unlock Fifei Button");
		Assert.Equal("您的蝴蝶结不足，快去抽奖获取", TipText);
		// Return dismisses the tip, then a move right and a select bring focus back to the
		// lollipop-priced character.
		Type("key Return", "key RightArrow", "key Return", "key Return");
		Assert.Equal(CharacterAttribute.ID_BOBI, GameState.iCurrentCharacter);
		Type("click " + Main + "/Unlock Button");
		// 20000 - 12000 = 8000 lollipops are left, and the same 12000 is added to the spending
		// task.
		Assert.Equal(8000, Pref("lolipopNum"));
		Assert.Equal(1, Pref("pc_character2"));
		Assert.True(Active(Main + "/Upgrade Button"));
		Assert.False(Active(Main + "/Lock"));
		Assert.Equal(12000, Pref("dtV2_current" + DailyTaskAttribute.DT_CONSUME_1000_LOLIPOP));
		Android.UnityPlayerActivity.PayAnswersPaid = true;
		// The next character's unlock is paid with money, so it passes only now that billing
		// answers paid.
		Type("key Return", "click " + Main + "/Unlock Button", "wait 1");
		Assert.Equal(CharacterAttribute.ID_CRQ, GameState.iCurrentCharacter);
		Assert.Contains("UI Root/Main Panel|OnPaySuccess|107", output.ToString());
		Assert.Equal(1, Pref("pc_character4"));
		Assert.False(Active(Main + "/Lock"));
	}

	[Fact]
	public void J8_StartgameSpendsEnergyAndLoadsTheRunButNotWithALockedCharacter()
	{
		MainMenu();
		// Bobi is still locked here, so the start is refused with a tip and no energy is spent.
		Type("key UpArrow", "key LeftArrow", "key UpArrow", "key Return", "click " + Main + "/Startgame Button");
		Assert.Equal("当前角色未解锁，请先购买！", TipText);
		// After the tip is dismissed, focus moves back to the owned starting character and the
		// start goes through, taking one energy point to leave 29.
		Type("key Return", "key LeftArrow", "key Return", "click " + Main + "/Startgame Button", "wait 2");
		Assert.Equal(29, Pref("energyNum"));
		Assert.Equal("EndlessScene", GameState.preloadLevelName);
		Assert.False(GameState.isAdventureMode);
		Assert.NotEqual("MainScene", Engine.CurrentScene);
	}

	[Fact]
	public void J9_AdventureLoadsTheLevelMap()
	{
		MainMenu();
		// One Up focuses the adventure button; entering the map costs the same energy as a run.
		Type("key UpArrow", "key Return", "wait 2");
		Assert.Equal("NewGuanka", Engine.CurrentScene);
		Assert.True(GameState.isAdventureMode);
		Assert.Equal(29, Pref("energyNum"));
	}

	[Fact]
	public void J10_PkStartsFromTheNativeScreen()
	{
		MainMenu();
		// The native PK screen answers "start", which takes energy like any other run and loads
		// the run scene in PK mode.
		Type("click " + Main + "/RightMenu Widget/PK", "answer start", "wait 2");
		Assert.Equal(29, Pref("energyNum"));
		Assert.True(GameState.isPKMode);
		Assert.Equal("EndlessScene", GameState.preloadLevelName);
	}

	[Fact]
	public void J11_AGiftPackGoesToBillingAnUnpaidAnswerGrantsNothingAPaidOneItsContents()
	{
		MainMenu();
		Type("click " + Main + "/RightMenu Widget/Libao");
		// The gift-pack panel replaces the main panel while open.
		Assert.False(Active(Main));
		Assert.Equal("装逼角色礼包", Text("UI Root/Libao Panel V2(Clone)/Board/Top/Title"));
		Type("click UI Root/Libao Panel V2(Clone)/Buy Button", "wait 1");
		Assert.True(Active(Main));
		// The refused answer comes back through the fail handler and returns to the main menu,
		// with no pack or character granted.
		Assert.Contains("UI Root/Main Panel|OnPayFail|122", output.ToString());
		Assert.Equal(-1, Pref("libao_" + LibaoAttribute.LIBAO_ZHUANGB));
		Assert.Equal(-1, Pref("pc_character2"));
		Android.UnityPlayerActivity.PayAnswersPaid = true;
		Type("click " + Main + "/RightMenu Widget/Libao", "click UI Root/Libao Panel V2(Clone)/Buy Button", "wait 1");
		Assert.Equal(1, Pref("libao_" + LibaoAttribute.LIBAO_ZHUANGB));
		Assert.Equal(1, Pref("pc_character2"));
		Assert.Equal(1, Pref("pc_character4"));
		// The paid pack adds 128 eggs to the 58 and unlocks two characters; the top-bar label is
		// updated to 186 at the same time.
		Assert.Equal(58 + 128, Pref("goldNum"));
		Assert.Equal("186", Text(Main + "/TopBar/Goldegg/Num"));
		// The one health item already held plus the pack's five.
		Assert.Equal(1 + 5, Pref("pc_powerup" + PowerupItemAttribute.POWERUP_XUEPING));
	}

	[Fact]
	public void J12_TheEventsPagesTurnWithTheRemote()
	{
		MainMenu();
		// Three Ups reach the events button.
		Type("key UpArrow", "key UpArrow", "key UpArrow", "key Return");
		const string Events = "UI Root/Huodong Panel V2(Clone)";
		Assert.Equal("huodong1", Sprite(Events + "/Content"));
		Type("key RightArrow", "key Return");
		Assert.Equal("huodong2", Sprite(Events + "/Content"));
		// The page indicator follows the page that is shown.
		Assert.Equal("focus_on", Sprite(Events + "/Dot 2 Group/2"));
		// Up then Return is the panel's way out; the panel is destroyed, not just hidden.
		Type("key UpArrow", "key Return", "wait 0.5");
		Assert.Null(Engine.FindAny(Events));
		Assert.True(Active(Main));
	}

	[Fact]
	public void J13_LollipopsAreBoughtWithGoldEggsWhileTheyLast()
	{
		MainMenu();
		// The first lollipop pack costs 50 of the 58 eggs for 2500 lollipops: 3000 + 2500 = 5500,
		// with 8 eggs left.
		Type("click " + Main + "/TopBar/Lolipop/PlusLolipop", "click " + Shop + "/Lolipop Tab/Item 0/Buy Button Lolipop0");
		Assert.Equal(5500, Pref("lolipopNum"));
		Assert.Equal(8, Pref("goldNum"));
		Assert.Equal("5500", Text(Shop + "/TopBar/Lolipop/Num"));
		// With 8 eggs left the same pack is refused and the balance is kept.
		Type("click " + Shop + "/Lolipop Tab/Item 0/Buy Button Lolipop0");
		Assert.Equal("您的金蛋不足，请购买。", TipText);
		Assert.Equal(8, Pref("goldNum"));
	}

	[Fact]
	public void J14_EnergyIsBoughtWithGoldEggsWhileTheyLast()
	{
		MainMenu();
		// The fourth energy pack costs 38 eggs (58 - 38 = 20), so a second one is out of reach.
		Type("click " + Main + "/TopBar/Energy/PlusEnergy", "click " + Shop + "/Energy Tab/Item 3/Buy Button Energy3");
		Assert.Equal(70, Pref("energyNum"));
		Assert.Equal(20, Pref("goldNum"));
		Type("click " + Shop + "/Energy Tab/Item 3/Buy Button Energy3");
		Assert.Equal("您的金蛋不足，请购买。", TipText);
		Assert.Equal(70, Pref("energyNum"));
	}

	[Fact]
	public void J15_GoldEggsForMoneyGoToBillingAnUnpaidAnswerAddsNoneAPaidOneTheirEggs()
	{
		MainMenu();
		// The logged callback names the shop panel's success handler; the refused answer leaves
		// both the saved eggs and the label at 58.
		Type("click " + Main + "/BottomBar/Shop Button", "click " + Shop + "/Goldegg Tab/Item 1/Buy Button Gold1", "wait 1");
		Assert.Contains("Shop Panel V2(Clone)|OnPaySuccess|102", output.ToString());
		Assert.Equal(58, Pref("goldNum"));
		Assert.Equal("58", Text(Shop + "/TopBar/Goldegg/Num"));
		// Only a test may make billing answer paid: then the pack's eggs are credited.
		Android.UnityPlayerActivity.PayAnswersPaid = true;
		Type("click " + Shop + "/Goldegg Tab/Item 1/Buy Button Gold1", "wait 1");
		// 58 + 158 = 216, and the shop's own top bar shows the new count.
		Assert.Equal(58 + 158, Pref("goldNum"));
		Assert.Equal("216", Text(Shop + "/TopBar/Goldegg/Num"));
	}

	[Fact]
	public void J16_APowerupIsBoughtWithLollipopsButNotWithoutThem()
	{
		// 500 lollipops are saved for this test so the first powerup can be afforded and the third
		// cannot.
		MainMenu(true, ("lolipopNum", 500));
		Type("click " + Main + "/BottomBar/Shop Button", "click " + Shop + "/Tab Button Group/Powerup Button",
			"click " + Shop + "/Powerup Tab/Item 0/Buy Button Powerup0");
		// The first powerup costs 300, leaving 200, which is less than the third powerup's price.
		Assert.Equal(200, Pref("lolipopNum"));
		Assert.Equal(1, Pref("pc_powerup" + PowerupItemAttribute.POWERUP_KAIJUCHONGCI));
		Type("click " + Shop + "/Powerup Tab/Item 2/Buy Button Powerup2");
		Assert.Equal("您的棒棒糖不足，请购买。", TipText);
		Assert.Equal(0, Pref("pc_powerup" + PowerupItemAttribute.POWERUP_EXTRABLOOD));
	}

	[Fact]
	public void J17_TheShopDrawTakesFiftyEggsAndShowsThePrize()
	{
		MainMenu();
		// The ten-draw costs more than the 58 eggs held, so only a tip appears.
		Type("click " + Main + "/BottomBar/Shop Button", "click " + Shop + "/Choujiang10");
		Assert.Equal("您的金蛋不足，请购买。", TipText);
		// The tip is closed first; the single draw then takes 50 eggs (58 - 50 = 8) and replaces
		// the shop with the reward panel.
		Type("click " + Tip, "click " + Shop + "/Choujiang", "wait 0.1");
		Assert.Equal(8, Pref("goldNum"));
		Assert.Null(Engine.FindAny(Shop));
		// A single draw yields exactly one reward row.
		Assert.Single(Engine.FindAny(Reward + "/Scroll View/Grid").GetComponent<UIGrid>().GetChildList());
	}

	[Fact]
	public void J18_TheMachineDrawsForLollipopsWhenThereAreMoreThan2000()
	{
		MainMenu();
		Type("click " + Main + "/RightMenu Widget/Choujiang", "click " + Gacha + "/Lolipop Button", "wait 1");
		// One second in, the machine is still spinning and the label has not yet dropped.
		Assert.Equal("3000", Text(Gacha + "/TopBar/Lolipop/Num"));
		Type("wait 2");
		// The draw costs 2000 of the 3000 lollipops; the 1000 left is below the price, so the
		// second try only shows a tip.
		Assert.Equal(1000, Pref("lolipopNum"));
		Assert.False(Active(Gacha));
		Assert.True(Active(Reward));
		Type("key Return", "wait 0.2", "click " + Gacha + "/Lolipop Button");
		Assert.Equal("您的棒棒糖不足，请到商店购买。", TipText);
		// Escape closes the tip without spending anything.
		Type("key Escape", "wait 2");
		Assert.Equal(1000, Pref("lolipopNum"));
	}

	[Fact]
	public void J19_ThePrizesOnTheRewardPanelAreCreditedOnItsButtonAFirstPetAtLevelOne()
	{
		MainMenu();
		Type("click " + Main + "/RightMenu Widget/Choujiang");
		// The seed is reset just before the draw, because MainMenu's seed would give a different
		// prize.
		UnityEngine.Random.seed = 3;	// the draw gives the sheep, a pet not owned
		Type("click " + Gacha + "/Gold Button", "wait 3");
		string row = Reward + "/Scroll View/Grid/Reward Item(Clone)";
		Assert.Equal("咩咩", Text(row + "/Name"));
		Assert.Equal("[b]X1[/b]", Text(row + "/Count"));
		// The 50-egg draw has already been paid, but the pet is still not saved while the reward
		// panel is open.
		Assert.Equal(8, Pref("goldNum"));
		Assert.Equal(-1, Pref("pc_pet10"));
		Type("click " + Reward + "/Button", "wait 0.1");
		// The panel's button credits the prize, and a first copy of a pet starts at level 1; the
		// gacha panel is shown again.
		Assert.Equal(1, Pref("pc_pet10"));
		Assert.Null(Engine.FindAny(Reward));
		Assert.True(Active(Gacha));
	}

	[Fact]
	public void J20_APetOfTheListBecomesThePetInUse()
	{
		// Pets 0 and 2 are owned and pet 1 is not, so the list holds only the first two.
		MainMenu(true, ("pc_pet0", 1), ("pc_pet2", 2));
		// Each list item's name ends in the pet's id, which is the id saved as the chosen pet.
		Type("click " + Main + "/BottomBar/Pet Button", "click " + Pets + "/Scroll View/Grid/PetItem_xiaoji_2", "wait 0.1");
		Assert.Equal(2, Pref("pc_curpet"));
		Assert.True(Active(Pets + "/Scroll View/Grid/PetItem_xiaoji_2/Ticker"));
		Assert.False(Active(Pets + "/Scroll View/Grid/PetItem_mogu_0/Ticker"));
		// An unowned pet has no row in the list.
		Assert.Null(Engine.FindAny(Pets + "/Scroll View/Grid/PetItem_tuzi_1"));
	}

	[Fact]
	public void J21_TheGalleryShowsEachPetAndOffersTheDrawForALockedOne()
	{
		MainMenu();
		// Item 5 is a pet not owned, so the gallery shows its model together with a draw button
		// instead of upgrade options.
		Type("click " + Main + "/BottomBar/Pet Button", "click " + Pets + "/Gallery Button", "click " + Gallery + "/Scroll View/Grid/Pet Gallery Item_5");
		Assert.Equal("[b]蜗蜗[/b]", Text(Gallery + "/Content/Name"));
		Assert.True(Active(Gallery + "/Content/woniu"));
		Assert.False(Active(Gallery + "/Content/mogu"));
		Assert.True(Active(Gallery + "/Content/Choujiang Button"));
		Type("click " + Gallery + "/Content/Choujiang Button");
		Assert.True(Active(Gacha));
	}

	[Fact]
	public void J22_AnOwnedPetIsUpgradedWithLollipopsWhileTheyLast()
	{
		MainMenu(true, ("pc_pet0", 1), ("lolipopNum", 700));
		Type("click " + Main + "/BottomBar/Pet Button", "click " + Pets + "/Gallery Button");
		// A level-1 pet's upgrade costs 500 of the 700 lollipops, leaving 200, which is too few
		// for the next upgrade.
		Assert.Equal("500", Text(Gallery + "/Content/Upgrade Button/Price"));
		Type("click " + Gallery + "/Content/Upgrade Button");
		Assert.Equal(200, Pref("lolipopNum"));
		Assert.Equal(2, Pref("pc_pet0"));
		Assert.Equal("Lv 2/5", Text(Gallery + "/Content/Level Container/Level Text"));
		Type("click " + Gallery + "/Content/Upgrade Button");
		Assert.Equal("您的棒棒糖不足，请到商店购买。", TipText);
		Assert.Equal(2, Pref("pc_pet0"));
	}

	[Fact]
	public void J23_ThePetMaxUpgradeGoesToBillingAnUnpaidAnswerChangesNothingAPaidOneGivesTheTopLevelForGood()
	{
		MainMenu(true, ("pc_pet0", 1));
		Type("click " + Main + "/BottomBar/Pet Button", "click " + Pets + "/Gallery Button", "click " + Gallery + "/Content/Max Button", "wait 1");
		// The refused answer leaves the shown level at 1 of 5.
		Assert.Contains("UI Root/Pet Gallery Panel V2(Clone)|OnPaySuccess|112", output.ToString());
		Assert.Equal("Lv 1/5", Text(Gallery + "/Content/Level Container/Level Text"));
		Android.UnityPlayerActivity.PayAnswersPaid = true;
		Type("click " + Gallery + "/Content/Max Button", "wait 1");
		Assert.Equal("Lv 5/5", Text(Gallery + "/Content/Level Container/Level Text"));
		// The relaunch reloads saved data, which shows that the paid top level was saved and not
		// only displayed.
		Launch();
		Assert.Equal(5, PlayerConfig.GetPet(0).level);
	}

	/// <summary>Buys 2500 lollipops for 50 gold eggs: the lollipop and gold-egg achievements are then done.</summary>
	void BuyLollipops()
	{
		// The pack costs 50 of the 58 eggs, leaving 8, which the achievement and refresh tests
		// build their balances on.
		Type("click " + Main + "/TopBar/Lolipop/PlusLolipop", "click " + Shop + "/Lolipop Tab/Item 0/Buy Button Lolipop0", "click " + Shop + "/Back Button");
	}

	[Fact]
	public void J24_ADoneAchievementIsClaimedForGoldEggs()
	{
		// The kill-monster achievement is saved at level 3, which this test treats as fully
		// claimed.
		MainMenu(true, ("achv2_level" + AchievementsAttribute.ACH_KILL_MONSTER, 3));
		// The top-right focus switches to the achievement tab.
		Type("click " + Main + "/BottomBar/Task Button", "click " + Tasks + "/Board/TopRightFocus");
		string row = Tasks + "/Achievement Widget/Scroll View/Grid/achievement item" + AchievementsAttribute.ACH_COLLECT_LOLIPOP;
		// Before any lollipops are bought, the collect-lollipop achievement has no claim button.
		Assert.False(Active(row + "/Button"));
		// A fully claimed achievement's button takes no tap.
		Type("click " + Tasks + "/Achievement Widget/Scroll View/Grid/achievement item" + AchievementsAttribute.ACH_KILL_MONSTER + "/Button", "wait 0.1");
		Assert.Null(Engine.FindAny(Reward));
		Assert.Equal(3, Pref("achv2_level" + AchievementsAttribute.ACH_KILL_MONSTER));
		// The tap on the claimed row must not raise an exception in the log.
		Assert.DoesNotContain("Exception", output.ToString());
		Type("click " + Tasks + "/Back Button");
		BuyLollipops();
		Type("click " + Main + "/BottomBar/Task Button", "click " + Tasks + "/Board/TopRightFocus", "click " + row + "/Button", "wait 0.1");
		// The claim grants 5 eggs: the 8 left after BuyLollipops plus 5 gives 13.
		Assert.Equal("[b]X5[/b]", Text(Reward + "/Scroll View/Grid/Reward Item(Clone)/Count"));
		Assert.Equal(1, Pref("achv2_level" + AchievementsAttribute.ACH_COLLECT_LOLIPOP));
		Type("click " + Reward + "/Button");
		Assert.Equal(13, Pref("goldNum"));
	}

	/// <summary>Refreshes the daily tasks until one that a lollipop draw completes is among them, then draws.</summary>
	int DrawForADailyTask()
	{
		// Either task is completed by one 2000-lollipop draw from the machine.
		int[] doable = { DailyTaskAttribute.DT_CONSUME_1000_LOLIPOP, DailyTaskAttribute.DT_CHOUJIANG_PET };
		Type("click " + Main + "/BottomBar/Task Button");
		// A refresh costs 5 eggs, so the 58 eggs pay for at most 11 refreshes (55 eggs, 3 left);
		// the loop stops at the first list that holds a doable task.
		for (int i = 0; i < 11 && !DailyTaskConfig.GetDailyTaskIDs().Intersect(doable).Any(); i++)
			Type("click " + Tasks + "/Board/Refresh Button");
		// If no refresh produced a doable task, First throws and the test fails here.
		int id = DailyTaskConfig.GetDailyTaskIDs().Intersect(doable).First();
		// The tasks panel is closed, one lollipop draw is made and credited, and the tasks panel
		// is reopened so the caller can claim the task.
		Type("click " + Tasks + "/Back Button", "click " + Main + "/RightMenu Widget/Choujiang", "click " + Gacha + "/Lolipop Button",
			"wait 3", "click " + Reward + "/Button", "click " + Gacha + "/Back Button", "click " + Main + "/BottomBar/Task Button");
		return id;
	}

	[Fact]
	public void J25_ADoneDailyTaskIsClaimedOnceForExpAndActiveness()
	{
		MainMenu();
		int id = DrawForADailyTask();
		DailyTaskAttribute task = DailyTaskConfig.GetDailyTask(id);
		// Claiming marks the task as collected before the reward panel is closed.
		Type("click " + Tasks + "/DailyTask Widget/Scroll View/Grid/Adaily item" + id + "/Button", "wait 0.1");
		Assert.Equal(1, Pref("dtV2_collect" + id));
		Type("click " + Reward + "/Button");
		// Activeness starts from nothing, so it equals the one task's points.
		Assert.Equal(task.activeness, Pref("activenessNum"));
		Assert.Equal(2, Pref("pc_userlevel"));	// its exp passes level 1's 300
		Assert.Equal(0, Pref("expNum"));
		// The claimed row's button takes no more taps.
		Type("click " + Tasks + "/DailyTask Widget/Scroll View/Grid/daily item" + id + "/Button", "wait 0.1");
		Assert.Null(Engine.FindAny(Reward));
		// A second tap changes neither activeness, level nor experience.
		Assert.Equal(task.activeness, Pref("activenessNum"));
		Assert.Equal(2, Pref("pc_userlevel"));
		Assert.Equal(0, Pref("expNum"));
		Assert.DoesNotContain("Exception", output.ToString());
	}

	[Fact]
	public void J26_AnActivenessChestOpensOnceItsPointsAreReached()
	{
		MainMenu();
		int id = DrawForADailyTask();
		// The task is claimed first so its activeness fills the first chest's bar.
		Type("click " + Tasks + "/DailyTask Widget/Scroll View/Grid/Adaily item" + id + "/Button", "click " + Reward + "/Button");
		// The third chest needs more points than one task gives, so it stays shut.
		Type("click " + Tasks + "/DailyTask Widget/Box3");
		Assert.Equal(-1, Pref("openbox_2"));
		Type("click " + Tasks + "/DailyTask Widget/Box1", "wait 0.1", "click " + Reward + "/Button");
		// Chest keys count from 0, so the first chest is saved under openbox_0.
		Assert.Equal(1, Pref("openbox_0"));
		Assert.Equal(2, Pref("pc_powerup" + PowerupItemAttribute.POWERUP_CLEARENEMY));
		// The opened chest also switches to its open sprite.
		Assert.Equal("main_achieve_box1_open", Sprite(Tasks + "/DailyTask Widget/Box1"));
	}

	[Fact]
	public void J27_TheDailyTasksAreRedrawnForFiveGoldEggs()
	{
		MainMenu();
		// On the achievement tab the hidden refresh button takes no focus: down from the daily tab and confirm opens it.
		string ids = PlayerPrefs.GetString("dtcv2_ids");
		// Two lefts and a down move from the achievement tab to the daily tab; the refused refresh
		// keeps the eggs and the saved task ids.
		Type("click " + Main + "/BottomBar/Task Button", "click " + Tasks + "/Board/TopRightFocus",
			"key LeftArrow", "key LeftArrow", "key DownArrow", "key Return");
		Assert.Equal(58, Pref("goldNum"));
		Assert.Equal(ids, PlayerPrefs.GetString("dtcv2_ids"));
		Assert.True(Active(Tasks + "/DailyTask Widget"));
		Type("click " + Tasks + "/Back Button");
		// BuyLollipops leaves 8 eggs, and one 5-egg refresh then leaves 3.
		BuyLollipops();
		Type("click " + Main + "/BottomBar/Task Button", "click " + Tasks + "/Board/Refresh Button");
		Assert.Equal(3, Pref("goldNum"));
		// The redrawn ids are saved in the same comma-joined form the config returns.
		Assert.Equal(string.Join(",", DailyTaskConfig.GetDailyTaskIDs()), PlayerPrefs.GetString("dtcv2_ids"));
		Type("click " + Tasks + "/Board/Refresh Button");
		// 3 eggs are below the 5-egg price.
		Assert.Equal("您的金蛋不足，请购买。", TipText);
		Assert.Equal(3, Pref("goldNum"));
	}

	[Fact]
	public void J28_OneClickClaimsEveryDoneTask()
	{
		MainMenu();
		Type("click " + Main + "/BottomBar/Task Button", "click " + Tasks + "/Board/Oneclick Button");
		// Before any task is done, one click claims nothing.
		Assert.Equal("您还没有完成一项任务，加油哦！", TipText);
		Type("click " + Tip, "click " + Tasks + "/Back Button");
		BuyLollipops();
		// The lollipop purchase completes two achievements, the lollipop and the gold-egg ones, so
		// at least two reward rows appear.
		Type("click " + Main + "/BottomBar/Task Button", "click " + Tasks + "/Board/Oneclick Button", "wait 0.1");
		Assert.True(Engine.FindAny(Reward + "/Scroll View/Grid").GetComponent<UIGrid>().GetChildList().Count >= 2);
		Type("click " + Reward + "/Button");
		// The two claims add 10 eggs to the 8 left after the purchase.
		Assert.Equal(18, Pref("goldNum"));
		Assert.Equal(1, Pref("achv2_level" + AchievementsAttribute.ACH_COLLECT_LOLIPOP));
		Assert.Equal(1, Pref("achv2_level" + AchievementsAttribute.ACH_CONSUME_GOLDEGG));
	}

	void OpenSettings()
	{
		// Settings opens from the bottom menu's second-level widget, not from the bottom bar.
		Type("click " + Main + "/BottomBar/Menu Button", "click " + Menu + "/Setting Button");
	}

	[Fact]
	public void J29_MusicIsSwitchedOffAndOn()
	{
		MainMenu();
		OpenSettings();
		Type("click " + Settings + "/Board/Music Part/music button");
		// Off is saved as 0 and on as 1.
		Assert.Equal(0, Pref("musictoggle"));
		Assert.Equal("main_setting_music_off", Sprite(Settings + "/Board/Music Part/music button"));
		// Opened again, the panel shows the saved switches.
		Type("click " + Settings + "/Back Button", "click " + Menu + "/Setting Button");
		Assert.Equal("main_setting_music_off", Sprite(Settings + "/Board/Music Part/music button"));
		// The sound-effect switch keeps its own saved state while only music is changed.
		Assert.Equal("main_setting_sfx_on", Sprite(Settings + "/Board/Sfx Part/sfx button"));
		Type("click " + Settings + "/Board/Music Part/music button");
		Assert.Equal(1, Pref("musictoggle"));
	}

	[Fact]
	public void J30_SoundEffectsAreSwitchedOff()
	{
		MainMenu();
		OpenSettings();
		Type("click " + Settings + "/Board/Sfx Part/sfx button");
		Assert.Equal(0, Pref("sfxtoggle"));
		Assert.Equal("main_setting_sfx_off", Sprite(Settings + "/Board/Sfx Part/sfx button"));
	}

	[Fact]
	public void J31_TheAttackButtonSideIsSwitchedForTheRun()
	{
		MainMenu();
		OpenSettings();
		Type("click " + Settings + "/Board/Operation Part/operation button");
		// The switch saves 0 for the swapped layout.
		Assert.Equal(0, Pref("leftattack"));
		Assert.Equal("main_setting_operation1", Sprite(Settings + "/Board/Operation Part/operation button"));
		// In the run the Attack and Jump buttons have swapped sides.
		Type("click " + Settings + "/Back Button", "click " + Main + "/Startgame Button", "wait 4");
		// The run reads the saved side at its start and puts the attack button on the right at
		// +540.
		Assert.Equal(540f, Engine.FindAny("UI Root/Attack Button").transform.localPosition.x);
		Assert.Equal(-540f, Engine.FindAny("UI Root/Jump Button").transform.localPosition.x);
	}

	[Fact]
	public void J32_TheTutorialIsReplayedFromTheSettings()
	{
		MainMenu();
		OpenSettings();
		Type("click " + Settings + "/Board/Bottom Part/tutorial button", "wait 0.1");
		// The replay sets both tutorial and adventure modes and loads the run scene.
		Assert.True(GameState.isTutorialMode && GameState.isAdventureMode);
		Assert.Equal("EndlessScene", GameState.preloadLevelName);
		Assert.NotEqual("MainScene", Engine.CurrentScene);
		// One health item is held once the tutorial is replayed.
		Assert.Equal(1, Pref("pc_powerup" + PowerupItemAttribute.POWERUP_XUEPING));
	}

	[Fact]
	public void J33_AGiftCodeTheServerRefusesGivesATipAndAnAcceptedOneItsGifts()
	{
		MainMenu();
		OpenSettings();
		// The input dialog is answered with a code the server refuses by default.
		Type("click " + Settings + "/Board/Bottom Part/exchange button", "answer WRONG", "wait 0.1");
		Assert.Equal("请输入正确的兑换码！", TipText);
		Type("click " + Tip);
		// Only now does the server accept a code.
		Android.UnityPlayerActivity.GiftServerAccepts = true;
		Type("click " + Settings + "/Board/Bottom Part/exchange button", "answer GIFT2015", "wait 0.1", "click " + Reward + "/Button");
		// The accepted code adds 3888 lollipops and 68 eggs, and is saved so it is known to have
		// been used.
		Assert.Equal(3000 + 3888, Pref("lolipopNum"));
		Assert.Equal(58 + 68, Pref("goldNum"));
		Assert.Equal("GIFT2015", PlayerPrefs.GetString("gamegiftcode"));
	}

	[Fact]
	public void J34_TheInformationPagesOpenFromTheMenuAndTheirBackButtonReturns()
	{
		MainMenu();
		// The feedback button opens no panel, so the main menu stays up.
		Type("click " + Main + "/BottomBar/Menu Button", "click " + Menu + "/Feedback Button");
		Assert.True(Active(Main));
		foreach (string page in new[] { "About Panel V2", "Help Panel V2", "Tousu Panel" })
		{
			string panel = "UI Root/" + page + "(Clone)";
			// Each page's button is named after the first word of its panel, for example About
			// Button for About Panel V2.
			Type("click " + Menu + "/" + page.Split(' ')[0] + " Button");
			Assert.True(Active(panel));
			Assert.False(Active(Main));
			// Back destroys the page's panel and brings the main menu back.
			Type("click " + panel + "/Back Button", "wait 0.1");
			Assert.Null(Engine.FindAny(panel));
			Assert.True(Active(Main));
		}
	}

	[Fact]
	public void J35_TheWulingLockOnlyTellsItIsComing()
	{
		MainMenu();
		Type("click " + Main + "/RightMenu Widget/Wuling");
		Assert.Equal("敬请期待炫酷五灵锁", TipText);
		// Escape closes the tip.
		Type("key Escape", "wait 0.1");
		Assert.Null(Engine.FindAny(Tip));
	}

	[Fact]
	public void J36_EscapeAsksAndConfirmQuits()
	{
		MainMenu();
		// Moving focus right before Return picks the popup's other button, which closes it without
		// quitting.
		Type("key Escape", "key RightArrow", "key Return", "wait 0.1");
		Assert.Null(Engine.FindAny("UI Root/Quit Popup V2(Clone)"));
		Assert.False(Engine.QuitRequested);
		// Focus starts on confirm, so Escape followed by Return quits.
		Type("key Escape", "key Return");
		Assert.True(Engine.QuitRequested);
	}
}
