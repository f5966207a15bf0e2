using UnityEngine;

/// <summary>
/// One leaderboard row, saved in PlayerPrefs under keys ending in its rank (e.g. "rank_score3").
/// </summary>
public class Rank_info
{
	public int rank;
	public string nick_name;
	public int week_charactor_id;
	public int week_charactor_lv;
	public int week_score;

	public void SerializeInfo()
	{
		PlayerPrefs.SetString("rank_name" + rank, nick_name);
		PlayerPrefs.SetInt("rank_character" + rank, week_charactor_id);
		PlayerPrefs.SetInt("rank_level" + rank, week_charactor_lv);
		PlayerPrefs.SetInt("rank_score" + rank, week_score);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Loads the row of the rank already set; a row never saved reads as empty.
	/// </summary>
	public void DeserializeInfo()
	{
		nick_name = PlayerPrefs.GetString("rank_name" + rank, string.Empty);
		week_charactor_id = PlayerPrefs.GetInt("rank_character" + rank, 0);
		week_charactor_lv = PlayerPrefs.GetInt("rank_level" + rank, 1);
		week_score = PlayerPrefs.GetInt("rank_score" + rank, 0);
	}
}
