using UnityEngine;

/// <summary>
/// Spending types; FREE is 0 and the rest run 1-8 without gaps.
/// </summary>
public class ConsumeType {
	
	public static int FREE = 0;
	public static int GOLDEGG = 1;		//金蛋
	public static int LOLIPOP = 2;		//棒棒糖
	public static int GACHA = 3;		//games play later, and consume gacha
	public static int COMPLETE_LEVEL = 4;	//complete level, 完成每日任务消费
	public static int FIRST_TOPUP = 5;	//首冲
	public static int CONTINUE_LOGIN = 6;	//连续登陆
	public static int RMB = 7;
	public static int HUDIEJIE = 8;
}
