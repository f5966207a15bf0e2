/*
 * Models one activeness reward box chosen by an id from 0 to 4. The constructor stores the id and
 * calls Reset, which picks the box's threshold and reward list. IsEnableOpen tests a caller's
 * value against that threshold. OpenBox and IsBoxOpened write and read an opened flag in
 * PlayerPrefs keyed by the id, so the flag outlives the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActivenessAttribute	{
	
	private static int count;
	
	private int boxId;
	private int totalCount;	//区间累计活跃度
	
	public ActivenessAttribute (int id){
		this.boxId = id;
		Reset(id);
	}
	/// <summary>
	/// This box's own rewards; the constructor and Reset clear it and refill it.
	/// </summary>
	private List<RewardItemAttribute> rewards = new List<RewardItemAttribute>();
	private static string PREFIX_BOX = "openbox_";
	
	/// <summary>
	/// Thresholds rise 5, 20, 40, 70, 100 for ids 0 to 4; any other id leaves rewards empty and
	/// totalCount as it was.
	/// </summary>
	public void Reset(int id) {
		rewards.Clear();
		if (id == 0) {
			totalCount = 5;
			RewardItemAttribute reward1 = new RewardItemAttribute (RewardItemAttribute.DT_REWARD_POWERUP, PowerupItemAttribute.POWERUP_CLEARENEMY);
			rewards.Add(reward1);
		} else if (id == 1) {
			totalCount = 20;
			RewardItemAttribute reward2 = new RewardItemAttribute (RewardItemAttribute.DT_REWARD_GOLD, 2);
			rewards.Add(reward2);
		} else if (id == 2) {
			totalCount = 40;
			RewardItemAttribute reward3 = new RewardItemAttribute (RewardItemAttribute.DT_REWARD_GOLD, 5);
			rewards.Add(reward3);
		} else if (id == 3) {
			totalCount = 70;
			RewardItemAttribute reward4 = new RewardItemAttribute (RewardItemAttribute.DT_REWARD_GOLD, 10);
			rewards.Add(reward4);
		} else if (id == 4) {
			totalCount = 100;
			RewardItemAttribute reward5 = new RewardItemAttribute (RewardItemAttribute.DT_REWARD_GOLD, 15);
			RewardItemAttribute reward6 = new RewardItemAttribute (RewardItemAttribute.DT_REWARD_HUDIEJIE, 2);
			rewards.Add (reward5);
			rewards.Add (reward6);
		}
	}
	
	public bool IsEnableOpen(int value) {
		// The test is inclusive, so box 2 opens at exactly 40.
		if (value >= this.totalCount) {
			return true;
		} else {
			return false;
		}
	}
	
	public void OpenBox() {
		// Writes, for example, openbox_3 = 1 and saves at once.
		PlayerPrefs.SetInt (PREFIX_BOX + boxId.ToString (), 1);
		PlayerPrefs.Save ();
	}
	
	public bool IsBoxOpened() {
		// A box never opened has no key, so the default 0 reports false.
		int value = PlayerPrefs.GetInt (PREFIX_BOX + boxId.ToString (), 0);
		if (value == 1) {
			return true;
		} else {
			return false;
		}
	}
	
	public List<RewardItemAttribute> GetRewards() {
		// Returns the list itself, so a later Reset changes what callers hold.
		return rewards;
	}
}
