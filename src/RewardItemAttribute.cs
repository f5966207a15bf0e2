/*
 * Pairs a reward type, one of the DT_REWARD_ IDs 1 to 8, with a count; the constructor stores both
 * without checking the type's range.
 */
using UnityEngine;

public class RewardItemAttribute  
{
	public int rewardType;
	public int rewardCount;
	public RewardItemAttribute(int type, int count)
	{
		rewardType		= type;
		rewardCount		= count;	
	}
	
	public static int DT_REWARD_GOLD = 1;
	public static int DT_REWARD_LOLIPOP = 2;
	public static int DT_REWARD_POWERUP = 3;
	public static int DT_REWARD_PET = 4;
	
	public static int DT_REWARD_HUDIEJIE = 5;
	
	public static int DT_REWARD_EXP = 6;
	
	public static int DT_REWARD_ACTIVENESS = 7;
	public static int DT_REWARD_CHARACTER = 8;
	
}
