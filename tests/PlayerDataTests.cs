/*
 * Checks the rules of the saved-state classes by calling them directly rather than through the
 * menus: characters, pets, adventure stars, the endless-level star count and the timers.
 * Persistence tests change values, save them and relaunch, then read the values back from the
 * reloaded classes or preferences. Timer tests create timers through TimerManager, count their
 * Tick and OnComplete events over waits in the main menu, and check whether the manager still
 * holds each timer.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules the state classes hold. A second Launch() on the same data folder reloads
/// everything through SplashScene, as a restart of the game does. The timers run in the main menu, which leaves
/// Time.timeScale alone after its start (the tutorial run the first launch goes to sets it).</summary>
public class PlayerDataTests : GameTest
{
	[Fact]
	public void UnlockedAndUpgradedCharactersComeBackAfterARelaunch()
	{
		Launch();
		// At first launch only the starting character is owned.
		Assert.True(PlayerConfig.bPlayerOwned[CharacterAttribute.ID_ZZX]);
		Assert.False(PlayerConfig.bPlayerOwned[CharacterAttribute.ID_BOBI]);
		PlayerConfig.UnlockCharacter(CharacterAttribute.ID_BOBI);
		PlayerConfig.UpgradeCharacter(CharacterAttribute.ID_ZZX, 3);
		PlayerConfig.bPlayerOwned[CharacterAttribute.ID_CRQ] = true;	// a paid unlock sets only this flag
		PlayerConfig.SavePlayerConfig();

		Launch();
		Assert.False(PlayerConfig.GetCharacter(CharacterAttribute.ID_BOBI).isLocked);
		Assert.Equal(1, PlayerConfig.GetCharacter(CharacterAttribute.ID_BOBI).curLevel);
		Assert.False(PlayerConfig.GetCharacter(CharacterAttribute.ID_CRQ).isLocked);
		Assert.True(PlayerConfig.bPlayerOwned[CharacterAttribute.ID_CRQ]);
		Assert.False(PlayerConfig.bPlayerOwned[CharacterAttribute.ID_XDD]);
		CharacterAttribute zzx = PlayerConfig.GetCharacter(CharacterAttribute.ID_ZZX);
		Assert.Equal(3, zzx.curLevel);
		// HP tables are indexed by level minus one and scaled by 100, so level 3 reads entry 2.
		Assert.Equal(GameData.zzxHP[2] * 100, zzx.curHP);
		// Level 3's price is the cost of the next step, at the same index 2.
		Assert.Equal(GameData.upgradePrice[CharacterAttribute.ID_ZZX, 2], zzx.upgradPrice);
	}

	[Fact]
	public void AnUpgradeStopsAtTheTopLevelWhereNothingIsLeftToPay()
	{
		Launch();
		CharacterAttribute c = PlayerConfig.GetCharacterAttribute(CharacterAttribute.ID_FEIFEI, 2);
		// At level 2 the next HP comes from index 2 and the price from index 1.
		Assert.Equal(GameData.feifeiHP[2] * 100, c.nextHP);
		Assert.Equal(GameData.upgradePrice[CharacterAttribute.ID_FEIFEI, 1], c.upgradPrice);
		// Asking for one level beyond the top is clamped to the top level, where the next HP
		// equals the maximum and no price is left.
		PlayerConfig.UpgradeCharacter(CharacterAttribute.ID_FEIFEI, c.maxLevel + 1);
		Assert.Equal(c.maxLevel, c.curLevel);
		Assert.Equal(c.maxHP, c.nextHP);
		Assert.Equal(0, c.upgradPrice);
	}

	[Fact]
	public void AnOwnedPetKeepsItsLevelAndTheChosenPetAcrossARelaunch()
	{
		Launch();
		PetAttribute p = PlayerConfig.GetPet(3);
		p.isLocked = false;
		p.level++;
		PlayerConfig.GetPetAttribute(3, p.level);	// as a gacha draw does
		PlayerConfig.GetPetAttribute(4, 3);	// still locked: its level is not kept
		PlayerConfig.iCurUsedPet = 3;
		PlayerConfig.SavePetConfig();

		Launch();
		// The pet was unlocked at level 0 and raised once, so level 1 comes back.
		Assert.Equal(1, PlayerConfig.GetPet(3).level);
		Assert.Equal(new[] { 3 }, PlayerConfig.GetOwnedPetId());
		Assert.Equal(3, PlayerConfig.iCurUsedPet);
		Assert.True(PlayerConfig.GetPet(4).isLocked);
		Assert.Equal(0, PlayerConfig.GetPet(4).level);
	}

	[Fact]
	public void APetsBonusGrowsWithItsLevelUpToTheTopAndNoPetGivesNone()
	{
		Launch();
		PlayerConfig.GetPet(0).isLocked = false;
		PetAttribute p = PlayerConfig.GetPetAttribute(0, 2);	// the mushroom: a score bonus
		// The bonus grows linearly: a level counts for level / maxLevel of the maximum, so level 2
		// of 5 gives 2/5 and the next level 3/5.
		Assert.Equal(p.maxbuf * 2 / p.maxLevel, p.curScorebuf, 5);
		Assert.Equal(p.maxbuf * 3 / p.maxLevel, p.nextScorebuf, 5);
		Assert.Equal(GameData.daojuPrice[0, 1], p.upgradPrice);
		// The request above the top is clamped like a character's.
		PlayerConfig.GetPetAttribute(0, p.maxLevel + 1);
		Assert.Equal(p.maxLevel, p.level);
		Assert.Equal(p.maxbuf, p.curScorebuf, 5);
		Assert.Equal(0, p.upgradPrice);

		PetAttribute none = PlayerConfig.GetPet(PlayerConfig.iCurUsedPet);	// nothing chosen yet
		Assert.True(none.isLocked);
		Assert.Equal(0f, none.curScorebuf);
	}

	[Fact]
	public void EachAdventureLevelKeepsItsBestStars()
	{
		Launch();
		AdventureLevelData.SaveLevelStar(3, 2);
		// A lower later score does not replace the best one, so level 3 keeps 2 stars.
		AdventureLevelData.SaveLevelStar(3, 1);
		AdventureLevelData.SaveLevelStar(4, 3);

		Launch();
		Assert.Equal(2, PlayerPrefs.GetInt("levelstar3", 0));
		Assert.Equal(3, PlayerPrefs.GetInt("levelstar4", 0));
		// A level never saved reads as the default 0.
		Assert.Equal(0, PlayerPrefs.GetInt("levelstar5", 0));
	}

	[Fact]
	public void AnEndlessAdventureLevelCountsTheDistanceThresholdsReached()
	{
		Launch();
		AdventureLevelData.SetLevel(26, 1);
		Assert.False(GameState.isEndlessInAdventrue);
		// Level 26 is an ordinary level and 28 an endless one; the flag follows the level set
		// last.
		AdventureLevelData.SetLevel(28, 1);
		Assert.True(GameState.isEndlessInAdventrue);
		int[] metres = AdventureLevelData.getLevelReqNum(28);
		GameData.distancePerGame = (metres[0] - 10) / 10f;	// GameGUI shows distance x 10 as metres
		// Ten metres short of the first threshold counts no threshold.
		Assert.Equal(0, AdventureLevelData.GetEndlessAdventureStar(28));
		GameData.distancePerGame = metres[1] / 10f;
		// Reaching the second threshold counts 2.
		Assert.Equal(2, AdventureLevelData.GetEndlessAdventureStar(28));
	}

	[Fact]
	public void AOnceTimerFiresOnceAndWaitsWhileTheGameIsPaused()
	{
		LaunchToMainMenu();
		int ticks = 0, completed = 0;
		Timer t = TimerManager.GetInstance().CreateTimer(1f, TimerType.Once, -1);
		t.Tick += () => ticks++;
		t.OnComplete += () => completed++;
		t.Start();
		// With time paused, the two seconds of waiting produce no tick.
		Time.timeScale = 0f;
		Engine.Wait(2f);
		Assert.Equal(0, ticks);

		Time.timeScale = 1f;
		// Once time runs again, the one-second timer fires within the three-second wait.
		Type("wait 3");
		Assert.Equal(1, ticks);
		Assert.Equal(1, completed);
		Assert.True(t.IsStop());
		// After completing, the timer is stopped and removed from the manager.
		Assert.Null(TimerManager.GetInstance().GetTimer(t.timerId));
	}

	[Fact]
	public void ALoopTimerFiresEachPeriodForItsCountOrUntilStopped()
	{
		LaunchToMainMenu();
		int counted = 0, completed = 0, endless = 0;
		Timer two = TimerManager.GetInstance().CreateTimer(1f, TimerType.Loop, 2);
		two.Tick += () => counted++;
		two.OnComplete += () => completed++;
		Timer loop = TimerManager.GetInstance().CreateTimer(1f, TimerType.Loop, -1);
		loop.Tick += () => endless++;
		two.Start();
		loop.Start();
		// Over 3.5 seconds the two-count timer fires at 1 and 2 seconds and then completes, while
		// the endless one fires at 1, 2 and 3 seconds.
		Type("wait 3.5");
		Assert.Equal(2, counted);
		Assert.Equal(1, completed);
		Assert.Equal(3, endless);
		Assert.Same(loop, TimerManager.GetInstance().GetTimer(loop.timerId));

		loop.Stop();
		// After Stop, two more seconds add no tick.
		Type("wait 2");
		Assert.Equal(3, endless);
	}

	[Fact]
	public void ATimerSkipsTheHandlerOfAnObjectDestroyedMeanwhile()
	{
		// MainPanel's dialogue timer loops on after the main menu is left.
		Launch();
		TickCounter owner = new GameObject("owner").AddComponent<TickCounter>();
		Object.DontDestroyOnLoad(owner.gameObject);	// the boot scene is left meanwhile
		Timer loop = TimerManager.GetInstance().CreateTimer(1f, TimerType.Loop, -1);
		loop.Tick += owner.Count;
		loop.Start();
		Type("wait 1.5");
		// Destroyed at 1.5 seconds, after one tick; the timer itself keeps looping.
		Object.Destroy(owner.gameObject);
		Type("wait 2");
		// Two more periods pass without the destroyed handler being run.
		Assert.Equal(1, owner.ticks);
	}
}

/// <summary>
/// A component whose Count method is the timer handler, so the test can see how many ticks reached
/// it.
/// </summary>
public class TickCounter : MonoBehaviour
{
	public int ticks;

	public void Count()
	{
		ticks++;
	}
}
