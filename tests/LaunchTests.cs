using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A data folder of its own for each test, and the output of the run kept for the test to read.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly string data = Directory.CreateTempSubdirectory("game").FullName;
	protected readonly StringWriter output = new StringWriter();
	protected Player player;

	protected Player Launch()
	{
		Engine.Out = output;
		player = new Player(data);
		return player;
	}

	/// <summary>A first launch (it only marks the first login), then a second that reaches the main menu.</summary>
	protected void LaunchToMainMenu()
	{
		Launch();
		Launch();
		Type("wait 3");
		Assert.Equal("MainScene", Engine.CurrentScene);
	}

	/// <summary>The main menu reached, then a save changed as earlier play that day would have left it, then a
	/// launch to the main menu again (no daily-award panel in the way then).</summary>
	protected void LaunchToMainMenu(Action save)
	{
		LaunchToMainMenu();
		save();
		Launch();
		Type("wait 3");
		Assert.Equal("MainScene", Engine.CurrentScene);
	}

	/// <summary>From the main menu (the daily award claimed) the start button leads through the loader to the run's
	/// pre-run shop.</summary>
	protected void ToPreRunShop()
	{
		LaunchToMainMenu();
		Type("click UI Root/DailyAward Panel/Board/Button", "wait 1", "click UI Root/Main Panel/Startgame Button", "wait 4");
		Assert.Equal("EndlessScene", Engine.CurrentScene);
		Assert.True(Active("UI Root/Kaiju Shop Panel"));
	}

	/// <summary>The pre-run shop's Go, then the run for the given seconds.</summary>
	protected void StartRun(float seconds = 1f)
	{
		ToPreRunShop();
		Type("click UI Root/Kaiju Shop Panel/Go Button", "wait " + seconds);
	}

	/// <summary>A blank monster on the road, ahead of the runner by dx.</summary>
	protected static GameObject Monster(float dx)
	{
		GameObject m = new GameObject("Monster") { tag = TagManager.Monster };
		m.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.3f, 0.2f);
		m.transform.position = new Vector3(X + dx, 0.15f, 1f);
		return m;
	}

	/// <summary>The runner, low on HP, runs into a monster.</summary>
	protected void Die()
	{
		Runner.lifeHP = 10f;
		Monster(0.3f);
		Type("wait 0.5");
	}

	protected static string Text(string path) => Engine.FindAny(path).GetComponent<UILabel>().text;
	protected static string Sprite(string path) => Engine.FindAny(path).GetComponent<UISprite>().spriteName;
	protected static bool Active(string path) => Engine.FindAny(path)?.activeInHierarchy == true;
	protected static GameObject RunnerObject => GameObject.FindWithTag(TagManager.Runner);
	protected static Runner Runner => RunnerObject.GetComponent<Runner>();
	protected static float X => RunnerObject.transform.position.x;

	protected void Type(params string[] commands)
	{
		foreach (string c in commands)
			player.Run(c);
	}

	public void Dispose()
	{
		Directory.Delete(data, true);
	}
}

public class LaunchTests : GameTest
{
	/// <summary>A launch after the first reads the config and the saved player, then goes to the main menu (the
	/// first launch goes to the tutorial run).</summary>
	[Fact]
	public void J1_ALaunchAfterTheFirstReadsTheSaveAndGoesToTheMainMenu()
	{
		Launch();
		GameData.LolipopNum = 1234;
		Launch();
		Type("wait 3");
		Assert.Equal("MainScene", Engine.CurrentScene);
		Assert.Equal(1234, GameData.LolipopNum);
		Assert.Equal("", PlayerConfig.storeInfo);	// the config's store text, empty in this build
	}
}
