/// <summary>
/// Unity tag names, as in the project's tag list. Each is its member name except Runner, which is
/// the "runner" that PlatformGenerator also finds by literal, and Lolipop, which MagnetBox matches
/// with Contains, so it is the part every candy tag shares.
/// </summary>
public static class TagManager
{
	public const string Runner = "runner";
	public const string GameLogic = "GameLogic";
	public const string Ground = "Ground";
	public const string LevelButton = "LevelButton";

	public const string Monster = "Monster";
	public const string Bullet = "Bullet";
	public const string OilTank = "OilTank";
	public const string BossLong = "BossLong";
	public const string BossIcon = "BossIcon";
	public const string BulletLolipop = "BulletLolipop";

	public const string Magnet = "Magnet";
	public const string Protection = "Protection";
	public const string Sprint = "Sprint";
	public const string Hurtless = "Hurtless";
	public const string Lolipop = "Candy";
	public const string CandyYellow = "CandyYellow";
	public const string CandyOrange = "CandyOrange";
	public const string CandyRed = "CandyRed";
	public const string CandyBlue = "CandyBlue";
	public const string CandyGreen = "CandyGreen";
	public const string CandyPink = "CandyPink";
	public const string CandyPurple = "CandyPurple";

	public const string CranePill = "CranePill";
	public const string DeerPill = "DeerPill";
	public const string BearPill = "BearPill";
	public const string TigerPill = "TigerPill";
	public const string MonkeyPill = "MonkeyPill";
	public const string Deer = "Deer";
	public const string Bear = "Bear";
	public const string Tiger = "Tiger";
	public const string Monkey = "Monkey";
}
