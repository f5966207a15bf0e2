using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The run's world: the road pieces PlatformGenerator loads and what is on them (candy, power-ups, beast pills,
/// monsters, the boss icon), the bosses and the boxes that hurt; the jobs that meet them from the start.</summary>
public class WorldTests : AdventureTest
{
	/// <summary>Runs on (no keys) until the runner is past x, or the time is up.</summary>
	void RunTo(float x, float seconds = 30f)
	{
		for (float t = 0; X < x && t < seconds; t += 0.1f)
			Type("wait 0.1");
		Assert.True(X >= x, "the runner stopped at " + X);
	}

	/// <summary>A copy of something that lies on a road piece (Roadparts/shape, child name and index), put at the
	/// runner's height dx ahead of it.</summary>
	static GameObject Put(string shape, string child, float dx, int index = 0)
	{
		GameObject prefab = Resources.Load("Roadparts/" + shape) as GameObject;
		Transform part = prefab.transform.Cast<Transform>().Where(t => t.name == child).ElementAt(index);
		GameObject go = (GameObject)Object.Instantiate(part.gameObject);
		go.transform.position = new Vector3(X + dx, part.position.y, part.position.z);
		return go;
	}

	static float BossHp()
	{
		GameObject boss = GameObject.FindWithTag(TagManager.BossLong);
		if (boss == null)
			return -1f;
		BossLong dragon = boss.GetComponent<BossLong>();
		return dragon != null ? dragon.GetBossHP() : boss.GetComponent<BossFireLong>().GetBossHP();
	}

	// ---- the jobs, from the start

	[Fact]
	public void J41_TheFirstPieceGivesCandyTheMagnetMonstersThatHurtOrAreKilledAndTheRunnersBeastPill()
	{
		StartRun(0.1f);
		float full = Runner.lifeHP;
		// BearPill, CranePill and DeerPill are for other characters: they hide with their holders.
		Transform piece = GameObject.Find("PlatformManager").transform.GetChild(0);
		Assert.Equal(new[] { "MonkeyPill", "TigerPill" }, piece.GetComponentsInChildren<Collider>().Select(c => c.tag).Where(t => t.EndsWith("Pill")).OrderBy(t => t));
		RunTo(4.1f);
		Assert.Equal(3, GameData.LolipopPerGame);
		Assert.Equal(1, GameData.magnetperGame);
		Assert.True(Runner.IsStated(RunnerState.Magnet));
		// The candy up high is only the magnet's.
		RunTo(6.5f);
		Assert.Equal(4, GameData.LolipopPerGame);
		Assert.Equal(4, GameData.GemPerGame);
		// The first monster is run into: it hurts, and breaks with an explosion where it stood.
		RunTo(9.5f);
		Assert.Equal(full - 30f, Runner.lifeHP);
		Assert.Equal(0, GameData.MonsterNum);
		Transform boom = GameObject.Find("ParticlePool").transform.Cast<Transform>().Single(t => t.name.StartsWith("baozha"));
		Assert.InRange(boom.position.x, X - 2f, X);
		// The second is attacked as it comes in reach: one kill (not two: the first is not counted again), no harm.
		RunTo(12.3f);
		Type("key LeftArrow");
		Assert.Equal("short attack01", RunnerObject.GetComponent<AnimController>().GetAnimationName());
		Type("wait 0.5");
		Assert.Equal(1, GameData.MonsterNum);
		RunTo(13.5f);
		Assert.Equal(full - 30f, Runner.lifeHP);
		Assert.Equal(1, GameData.MonsterNum);
		float y = RunnerObject.transform.position.y;
		int lolipops = GameData.LolipopPerGame;
		Type("key RightArrow", "wait 0.1");
		Assert.True(RunnerObject.transform.position.y > y + 0.2f);
		Assert.Equal(1, GameData.jumpCountPerGame);
		// The tiger's pill turns GGBond into the tiger for ActionCtrl.beastTime (10 s); the monkey's is a
		// lollipop and a gem.
		RunTo(18.7f);
		Assert.True(Runner.IsStated(RunnerState.Tiger));
		Assert.False(Runner.IsStated(RunnerState.Monkey));
		Assert.Equal(lolipops + 1, GameData.LolipopPerGame);
		int shown = int.Parse(Text("UI Root/Distance/Score").Split(' ')[0]);
		Assert.InRange(shown, Mathf.RoundToInt(GameData.distancePerGame) * 10 - 10, Mathf.RoundToInt(GameData.distancePerGame) * 10);
		Type("wait 9");
		Assert.True(Runner.IsStated(RunnerState.Tiger));
		Type("wait 1.5");
		Assert.False(Runner.IsStated(RunnerState.Tiger));
		// One attack on two monsters shakes the camera for each, and the clear skill's shake comes over them: the
		// camera is back at its height afterwards. The clear does not count again the monsters flying off.
		float camY = Camera.main.transform.position.y;
		int kills = GameData.MonsterNum;
		Monster(0.4f);
		Monster(0.6f);
		Type("key LeftArrow", "key UpArrow", "wait 1");
		Assert.Equal(camY, Camera.main.transform.position.y);
		Assert.Equal(kills + 2, GameData.MonsterNum);
	}

	[Fact]
	public void J45_TheBossIconBringsTheBossAndFortyLollipopsKillIt()
	{
		StartRun(0.1f);
		RunTo(36.3f);
		Type("wait 0.5");
		Assert.True(GameState.isInBossMode);
		// The boss panel shows its HP bar 3 s after it opens, the throwing attack at 3.5 s and the boss at 4 s: a
		// lollipop thrown before the boss is there goes away.
		for (int i = 0; i < 40 && !Active("UI Root/Boss Panel(Clone)/Progress Group"); i++)
			Type("wait 0.1");
		Type("wait 0.6", "key LeftArrow", "wait 0.7");
		Assert.DoesNotContain("Exception", output.ToString());
		Assert.DoesNotContain(GameObject.Find("ParticlePool").transform.Cast<Transform>(), t => t.name.StartsWith("Bullet_lolipop"));
		Assert.Equal(120f, BossHp());
		Assert.EndsWith("_qte(Clone)", GameObject.Find("PlatformManager").transform.GetChild(0).name);
		// The attack key throws a lollipop (ParticlePool's Bullet_lolipop), which finds the boss by its tag: 3 HP each.
		Type("key LeftArrow", "wait 1");
		Assert.Equal(117f, BossHp());
		for (int i = 0; i < 45 && BossHp() > 0; i++)
			Type("key LeftArrow", "wait 0.1");
		Assert.True(BossHp() <= 0);
		// It dies in slow motion, then leaves.
		for (int i = 0; i < 100 && GameState.isInBossMode; i++)
			Type("wait 0.1");
		Assert.False(GameState.isInBossMode);
		Type("wait 2");
		Assert.Equal(1, AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_KILL_BOSS).currentCount);
		Assert.Equal(-1f, BossHp());
		// The road goes back to the scene's pieces.
		RunTo(X + 12f);
		Assert.Contains(GameObject.Find("PlatformManager").transform.Cast<Transform>(), t => t.name.Contains("Trunk"));
	}

	[Fact]
	public void J49_ALevelRunWithNoJumpFallsInTheFirstDitchAndFailsTheLevel()
	{
		LaunchToMainMenu();
		OpenMap();
		StartChosenLevel();
		Assert.True(GameState.isAdventureMode);
		Type("wait 3");
		Assert.Equal("Ditch", GameState.strDieCause);
		Type("wait 2");
		Assert.Equal("AdvenResultScene", Engine.CurrentScene);
		Assert.False(GameState.isAdventrueLevelDone);
	}

	// ---- the rules the jobs rest on

	[Fact]
	public void TheRunnerWaitingForGoPlaysEachOfTheThreeIdles()
	{
		Random.seed = 12;
		ToPreRunShop();
		AnimController anim = RunnerObject.GetComponent<AnimController>();
		var played = new HashSet<string>();
		for (int i = 0; i < 80; i++)
		{
			Type("wait 0.25");
			played.Add(anim.GetAnimationName());
		}
		Assert.Equal(new[] { "idle A01", "idle C03", "idle D04" }, played.OrderBy(n => n));
	}

	/// <summary>Every name PlatformGenerator has for a piece (its string arrays), in the folder it loads it from.</summary>
	static IEnumerable<string> PiecePaths()
	{
		foreach (FieldInfo f in typeof(PlatformGenerator).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
		{
			if (f.FieldType != typeof(string[]))
				continue;
			string[] names = (string[])f.GetValue(new PlatformGenerator());
			string folder = f.Name.Contains("Qte") ? "qteroad/" : f.Name.Contains("ShapeShift") ? "bianshenroads/"
				: f.Name.Contains("Adventure") || f.Name.Contains("Tutorial") ? "Guankaroads/" : "newroad/";
			if (names != null)
				foreach (string n in names)
					yield return folder + n;
		}
	}

	/// <summary>The ground boxes of a piece: its own, and those of the shape its ObstacleProducer puts in.</summary>
	static List<Bounds> Ground(GameObject piece)
	{
		var all = new List<Collider>(piece.GetComponentsInChildren<Collider>(true));
		ObstacleProducer producer = piece.GetComponent<ObstacleProducer>();
		if (producer != null)
			all.AddRange(producer.objects.SelectMany(o => o.GetComponentsInChildren<Collider>(true)));
		return all.Where(c => c.tag == TagManager.Ground && !c.isTrigger).Select(c => c.bounds).OrderBy(b => b.min.x).ToList();
	}

	/// <summary>Each of the six scenes, reached at any place of the scene order, has its pieces for every difficulty.</summary>
	[Fact]
	public void EverySceneHasAnOrderOfItsPiecesForEveryDifficulty()
	{
		Launch();
		MethodInfo order = typeof(PlatformGenerator).GetMethod("GenerateRandomTrunkOrder", BindingFlags.Instance | BindingFlags.NonPublic);
		PlatformGenerator generator = new PlatformGenerator();
		Random.seed = 1;
		for (int i = 0; i < 20; i++)
			for (int scene = 1; scene <= 6; scene++)
				for (int place = 1; place <= 3; place++)
					Assert.NotEmpty((int[])order.Invoke(generator, new object[] { scene, place, false }));
	}

	[Fact]
	public void EveryPieceThePlatformGeneratorNamesIsThereWithItsEndsAndGround()
	{
		Launch();
		List<string> paths = PiecePaths().Distinct().ToList();
		// 161 endless pieces, 155 of the levels, 11 of the tutorial, 6 boss roads, 6 shape-shift roads.
		Assert.Equal(339, paths.Count);
		foreach (string path in paths)
		{
			GameObject piece = Resources.Load(path) as GameObject;
			Assert.True(piece != null, path);
			// The generator reads the names: "-1" parts, "Trunk" ids, "qte", "tutor" and "xunhuan".
			Assert.Equal(path.Substring(path.IndexOf('/') + 1), piece.name);
			float left = piece.transform.FindChild("leftend").localPosition.x, right = piece.transform.FindChild("rightend").localPosition.x;
			Assert.True(right > left, path);
			// The runner's lane (z 1) has ground from the left end, with no gap wider than a jump (1.2), to past the
			// right end by more than the gap the generator leaves between endless pieces (0.3).
			List<Bounds> ground = Ground(piece);
			Assert.True(ground.Count > 0, path);
			float reach = left;
			foreach (Bounds b in ground)
			{
				Assert.True(b.max.y == 0f && b.min.z <= 0.9f && b.max.z >= 1.1f, path);
				Assert.True(b.min.x - reach < 1.2f, path + " has a gap at " + reach);
				reach = Mathf.Max(reach, b.max.x);
			}
			Assert.True(ground[0].min.x <= left && reach >= right + 0.3f, path);
		}
		// The pieces PlatformGenerator looks into: the tutorial's ground it stretches, the boss road's box it resizes.
		Assert.NotNull(((GameObject)Resources.Load("Guankaroads/start")).transform.FindChild("lu2_10").GetComponent<BoxCollider>());
		Assert.NotNull(((GameObject)Resources.Load("qteroad/Forest_qte")).transform.FindChild("road1").GetComponent<BoxCollider>());
	}

	[Fact]
	public void TheTutorialPiecesCarryTheCardsZeroToFiveInTheOrderTheyCome()
	{
		Launch();
		string[] order = { "start", "tutor_1", "tutor_2", "tutor_3", "tutor_4", "tutor_5" };
		for (int i = 0; i < order.Length; i++)
		{
			GameObject piece = (GameObject)Resources.Load("Guankaroads/" + order[i]);
			TutorialTrigger[] cards = piece.GetComponentsInChildren<TutorialTrigger>(true);
			Assert.Equal(new[] { i }, cards.Select(c => c.iTutorialId));
			Assert.True(cards[0].collider.isTrigger);
		}
		foreach (string loop in new[] { "xunhuan_1", "xunhuan_2", "xunhuan_21", "xunhuan_22", "xunhuan_23" })
			Assert.Empty(((GameObject)Resources.Load("Guankaroads/" + loop)).GetComponentsInChildren<TutorialTrigger>(true));
	}

	[Fact]
	public void WhatEachPickUpOnTheRoadDoesToTheRunner()
	{
		// Past the first piece's own candies, before its boss icon.
		StartRun(0.1f);
		RunTo(25f);
		Put("Tour", "BossIcon", 0.5f);
		Type("wait 0.4");
		Assert.False(GameState.isInBossMode);
		Type("wait 0.5");
		Assert.True(GameState.isInBossMode);
		Put("Protection", "Protection", 0.3f);
		Type("wait 0.3");
		Assert.True(Runner.IsStated(RunnerState.Protection));
		Put("Sprint", "Sprint", 0.3f);
		Type("wait 0.3");
		Assert.True(Runner.IsStated(RunnerState.Sprint));
		Put("Hurtless", "Hurtless", 0.5f);
		Type("wait 0.3");
		Assert.True(Runner.IsStated(RunnerState.Hurtless));
		int lolipops = GameData.LolipopPerGame, gems = GameData.GemPerGame;
		GameObject candy = Put("Plain", "c", 0.5f);
		Type("wait 0.3");
		Assert.Equal(lolipops + 1, GameData.LolipopPerGame);
		Assert.Equal(gems + 1, GameData.GemPerGame);
		Assert.False(candy.activeSelf);
	}

	/// <summary>An effect kept for reuse hides once all its particle systems are done, and again after it is shown
	/// anew; a shake started over another puts the camera back where the first began.</summary>
	[Fact]
	public void EffectsHideWhenAllTheirParticlesAreDoneAndShakesPutTheCameraBack()
	{
		Launch();
		GameObject fx = new GameObject("fx");
		Object.DontDestroyOnLoad(fx);
		new GameObject("short").AddComponent<ParticleSystem>().transform.parent = fx.transform;
		new GameObject("long").AddComponent<ParticleSystem>().transform.parent = fx.transform;
		fx.GetComponentsInChildren<ParticleSystem>()[0].duration = 0.2f;
		DestroyParticle done = fx.AddComponent<DestroyParticle>();
		(done.justDisactive, done.particles) = (true, new ParticleSystem[0]);
		// The boot scene has no camera tagged main: the shake takes the camera it is given.
		Camera cam = new GameObject("camera").AddComponent<Camera>();
		Object.DontDestroyOnLoad(cam.gameObject);
		RandomShake shake = cam.gameObject.AddComponent<RandomShake>();
		shake.SetCamera(cam);
		shake.PlayShake();
		Type("wait 0.2");
		shake.PlayShake();
		Type("wait 0.6");
		Assert.Equal(Vector3.zero, cam.transform.position);
		Assert.True(fx.activeSelf);
		Type("wait 0.4");
		Assert.False(fx.activeSelf);
		// Shown again, its systems play anew.
		fx.SetActive(true);
		Type("wait 0.1");
		Assert.True(fx.activeSelf);
		Assert.DoesNotContain("Exception", output.ToString());
	}

	[Fact]
	public void MonstersBulletsAndTheBossStrikeHurtTheRunner()
	{
		// Past the first piece's monsters and the blinking after their hits.
		StartRun(0.1f);
		RunTo(13.5f);
		Type("wait 2");
		float full = Runner.lifeHP;
		// The robot fires when the runner comes in its range: the bullet hits before the runner is at the robot.
		GameObject robot = Put("Robot", "m", 4.5f);
		float robotX = robot.transform.position.x;
		RunTo(robotX - 1f, 3f);
		Assert.Equal(full - 30f, Runner.lifeHP);
		Assert.Null(GameObject.Find("RobotBullet(Clone)"));
		// The ghost fires too, once the 2 s of blinking after a hit are over.
		// Its bullet comes once its attack clip is over.
		Type("wait 2.5");
		Animation ghost = Put("Ghost", "m", 4.5f).GetComponent<Animation>();
		for (int i = 0; i < 60 && GameObject.Find("GhostBullet(Clone)") == null; i++)
			Type("wait 0.03");
		Assert.False(ghost.IsPlaying("attack"));
		Type("wait 2");
		Assert.Equal(full - 60f, Runner.lifeHP);
		Type("wait 2.5");
		Object.Instantiate(Resources.Load("ColliderBox/BossAttackBox"), RunnerObject.transform.position, Quaternion.identity);
		Type("wait 0.1");
		Assert.Equal(full - 90f, Runner.lifeHP);
	}
}
