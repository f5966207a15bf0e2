using UnityEngine;

/// <summary>
/// The adventure levels 1..GameData.MaxGuanka (32) and the one being played. Levels 1..26 are road
/// levels built from their pieces; from level 27 on a level is scored like an endless run against
/// three distance thresholds. Stars are kept per level in PlayerPrefs ("levelstar" + level).
/// </summary>
public static class AdventureLevelData
{
	// Road pieces of levels 1..26 (PlatformGenerator's strAdventureLevelNTrunks).
	static int[] levelPieces = { 3, 3, 5, 5, 5, 4, 5, 6, 5, 7, 7, 5, 7, 8, 8, 7, 6, 6, 6, 7, 8, 9, 6, 7, 5, 5 };
	public const int FIRST_ENDLESS_LEVEL = 27;

	public static int iCurrentLevel = 1;
	public static int iCurrentScene = 1;
	public static int[] iCurrentChunkOrder = ChunkOrder(1);
	// Tutorial pieces after "start": tutor_1 .. tutor_5.
	public static int[] tutorialChunkOrder = { 1, 2, 3, 4, 5 };
	// Not in the files: gems for the 2nd star and kills for the 3rd grow with the level's length
	// (10 gems and 2 monsters per road piece); levels 27+ have none.
	public static int[] levelStarReq = PerPiece(10);
	public static int[] levelMonsterReq = PerPiece(2);

	static int[] PerPiece(int n)
	{
		int[] req = new int[GameData.MaxGuanka];
		for (int i = 0; i < levelPieces.Length; i++)
		{
			req[i] = levelPieces[i] * n;
		}
		return req;
	}

	/// <summary>
	/// The level's pieces after the first one, which PlatformGenerator places itself; empty for the
	/// endless levels.
	/// </summary>
	static int[] ChunkOrder(int level)
	{
		int count = level >= 1 && level <= levelPieces.Length ? levelPieces[level - 1] - 1 : 0;
		int[] order = new int[count];
		for (int i = 0; i < count; i++)
		{
			order[i] = i + 1;
		}
		return order;
	}

	/// <summary>
	/// Selects the level to play next and the run state that goes with it.
	/// </summary>
	public static void SetLevel(int level, int scene)
	{
		iCurrentLevel = level;
		iCurrentScene = scene;
		iCurrentChunkOrder = ChunkOrder(level);
		GameState.isAdventureMode = true;
		GameState.isEndlessInAdventrue = level >= FIRST_ENDLESS_LEVEL;
		GameState.isAdventrueLevelDone = false;
	}

	/// <summary>
	/// Text around the number of an endless level's goal: "跑" N "米".
	/// </summary>
	public static string[] getLevelDesp(int level)
	{
		return new string[] { "跑", "米" };
	}

	/// <summary>
	/// Metres for 1, 2 and 3 stars; not in the files: 500 m more per level from level 27 on, doubled
	/// and tripled for the 2nd and 3rd star.
	/// </summary>
	public static int[] getLevelReqNum(int level)
	{
		int m = 500 * Mathf.Max(level - FIRST_ENDLESS_LEVEL + 1, 1);
		return new int[] { m, 2 * m, 3 * m };
	}

	/// <summary>
	/// Stars of the run just ended: the thresholds reached by the metres shown during the run
	/// (GameGUI: distance x 10), 0 when even the first is missed.
	/// </summary>
	public static int GetEndlessAdventureStar(int level)
	{
		int metres = Mathf.RoundToInt(GameData.distancePerGame) * 10;
		int star = 0;
		foreach (int req in getLevelReqNum(level))
		{
			if (metres >= req)
			{
				star++;
			}
		}
		return star;
	}

	/// <summary>
	/// Keeps the best star count of the level.
	/// </summary>
	public static void SaveLevelStar(int level, int star)
	{
		if (star > PlayerPrefs.GetInt("levelstar" + level, 0))
		{
			PlayerPrefs.SetInt("levelstar" + level, star);
			PlayerPrefs.Save();
		}
	}
}
