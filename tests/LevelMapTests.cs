using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The way to the level map and into a level, for the map's tests and the adventure result's.</summary>
public abstract class AdventureTest : GameTest
{
	/// <summary>The main menu's adventure button (a day's first visit shows the daily award over the menu: the D-pad
	/// centre claims it first).</summary>
	protected void ClickAdventure()
	{
		if (!Active("UI Root/Main Panel"))
			Type("key Return", "wait 1");
		Type("click UI Root/Main Panel/Adventure Button", "wait 3");
		Assert.Equal("NewGuanka", Engine.CurrentScene);
	}

	/// <summary>The map, with the level tip clicked through if it shows.</summary>
	protected void OpenMap()
	{
		ClickAdventure();
		for (int i = 0; i < 20 && GameObject.Find("Tip Widget(Clone)") != null; i++)
			Type("click UI Root/Tips Panel/Tip Widget(Clone)");
	}

	/// <summary>The map's D-pad centre on the chosen level (the highest one reached): its run is asked for.</summary>
	protected void StartChosenLevel()
	{
		Type("key Return", "wait 2.5");
		Assert.Equal("EndlessScene", GameState.preloadLevelName);
		Assert.Equal("EndlessScene", Engine.CurrentScene);
	}

	/// <summary>The level's run played from the keys to its end: the jump key at each ditch's edge and, with attack, the
	/// attack key at each monster in reach; then the victory panel of AdvenResultScene.</summary>
	protected void WinLevel(bool attack)
	{
		for (int i = 0; i < 1200 && Engine.CurrentScene == "EndlessScene"; i++)
		{
			Collider[] parts = GameObject.Find("PlatformManager").GetComponentsInChildren<Collider>();
			float ahead = X + 0.4f;
			if (RunnerObject.transform.position.y < 0.2f && !parts.Any(c => c.tag == TagManager.Ground && c.bounds.min.x <= ahead && c.bounds.max.x >= ahead))
				Type("key RightArrow");
			else if (attack && parts.Any(c => c.tag == TagManager.Monster && c.transform.position.x > X && c.transform.position.x < X + 1f))
				Type("key LeftArrow");
			Type("wait 0.05");
		}
		Type("wait 3");
		Assert.Equal("AdvenResultScene", Engine.CurrentScene);
		Assert.True(Active("UI Root/Victory Panel"));
	}
}

public class LevelMapTests : AdventureTest
{
	const string Map = "UI Root/Guanka Scroll View(Clone)/";

	[Fact]
	public void J38_TheFirstVisitShowsTheLevelTipUntilClickedThrough()
	{
		LaunchToMainMenu();
		ClickAdventure();
		string tip = "UI Root/Tips Panel/Tip Widget(Clone)";
		Assert.True(Active(tip));
		Assert.Equal(1, PlayerPrefs.GetInt("enter_guanka1", -1));
		Type("key Return");
		Assert.True(Active(tip));
		for (int i = 0; i < TipConfig.tip1content.Length; i++)
			Type("click " + tip);
		Assert.Null(Engine.FindAny(tip));
		Assert.False(TipConfig.bShowTipDialog);
	}

	[Fact]
	public void J37_ArrowsMoveBetweenTheUnlockedLevelsAndTheCentreKeyStartsOne()
	{
		LaunchToMainMenu(() => PlayerPrefs.SetInt("currentmaxguanka", 3));
		OpenMap();
		Assert.True(Active(Map + "Level 3/Focus"));
		Type("key LeftArrow");
		Assert.True(Active(Map + "Level 2/Focus"));
		Assert.False(Active(Map + "Level 3/Focus"));
		Type("key RightArrow", "key RightArrow");
		Assert.True(Active(Map + "Level 1/Focus"));
		// A locked level takes no tap.
		Type("click " + Map + "Level 4", "wait 1");
		Assert.Equal("NewGuanka", Engine.CurrentScene);

		StartChosenLevel();
		Assert.Equal(1, AdventureLevelData.iCurrentLevel);
		Assert.True(GameState.isAdventureMode);
		Assert.False(GameState.isEndlessInAdventrue);
	}

	[Fact]
	public void J39_BackButtonEscapeAndATapOnTheBackButtonReturnToTheMainMenu()
	{
		LaunchToMainMenu(() => PlayerPrefs.SetInt("enter_guanka1", 1));
		foreach (string back in new[] { "click UI Root/back button", "key Escape", "tap 60 660" })
		{
			OpenMap();
			Type(back, "wait 3");
			Assert.Equal("MainScene", Engine.CurrentScene);
		}
	}
}
