/*
 * Describes one daily task and its progress. GenerateDailyTaskIds draws six task ids from four
 * activeness groups. For each id, ResetAttribute fills goal, activeness and exp from a fixed table
 * and persists progress, and LoadAttribute restores progress from PlayerPrefs, resetting when none
 * is stored. SetDesp fills the display text. IsSatisfied and IsCollected then read the counts and
 * the collect marker. Only currentCount, totalCount and iCollect are stored; activeness, exp and
 * desp come back only through ResetAttribute or SetDesp.
 */
using UnityEngine;

public class DailyTaskAttribute {
	
	public int id;
	public string desp;
	public int totalCount;
	public int currentCount;
	public int exp;
	public int activeness;	//活跃度
	public int iCollect;	//领取标识，如果领取则记录领取时间（time.tick）
	
	public static int DT_REWARD_ACTIVENESS = 0;
	public static int DT_REWARD_EXP = 1;
	public static int DT_REWARD_GOLD = 2;	//金蛋奖励
	public static int DT_REWARD_CLEARMONSTER = 3;	//清怪道具奖励
	public static int DT_REWARD_HUDIEJIE = 4;
	
	
	//ID类型
	
	///
	///	活跃度为10的项
	///	id 0-5
	///
	public static int DT_USEPET2_PLAY = 0;	//使用2级或以上的宠物进行1局游戏
	public static int DT_COLLECT_200_GEM_ENDLESS = 1;	//进行1局无尽模式游戏，吃到200个宝石
	public static int DT_PLAY_ADVENTURE = 2;	//进行一次闯关模式游戏
	public static int DT_COLLECT_2_POWERS_ENDLESS = 3;	//在无尽模式中，累计吃到2个道具
	public static int DT_RUN_500_ENDLESS = 4;	//在无尽模式单局超过500米
	public static int DT_KILL_20_ENDLESS = 5;	//在无尽模式单局杀死20个怪物
	
	///
	/// 活跃度为15的项
	/// id 6-9
	///
	public static int DT_BUY_2_POWER_BEFORE_GAME = 6;	//购买2次赛前道具
	public static int DT_SCORE_5000_ENDLESS = 7;	//在无尽模式单局分数达到5000分
	public static int DT_COLLECT_400_GEM = 8;	//吃到400个宝石
	public static int DT_COLLECT_6_POWER = 9;	//吃到6个道具
	
	///
	///活跃度为20的项
	///id 10-15
	///
	public static int DT_COLLECT_10_XUEPING = 10;	//累计获得10个血瓶
	public static int DT_KILL_6_BOSS = 11;	//打败6个boss
	public static int DT_PLAY_2_ENDLESS = 12;	//完成2局无尽模式
	public static int DT_USE_2_PRAY = 13;	//赛前使用2次神圣祝福
	public static int DT_COLLECT_500_LOLIPOP = 14;	//获得500个棒棒糖
	public static int DT_CONSUME_1000_LOLIPOP = 15;	//消费1000个棒棒糖
	
	///
	/// 活跃度为25的项
	/// id 16-20
	///
	public static int DT_BUY_LOLIPOP_ONCE = 16;	//购买1次棒棒糖	
	public static int DT_CHOUJIANG_PET = 17;	//进行1次宠物扭蛋
	public static int DT_PLAY_45_MINs = 18;	//累计游戏45分钟
	public static int DT_UPGRADE_PET = 19;	//升级1次任意宠物
	public static int DT_UPGRADE_CHA = 20;	//升级1次任意角色
	
	/// <summary>
	/// Each group lists the ids that share one activeness value. GenerateDailyTaskIds indexes these
	/// arrays, so an id added to a group joins the draw, but it also needs a branch in
	/// ResetAttribute and SetDesp to get its goal.
	/// </summary>
	private static int[] activeness10Group = {DT_USEPET2_PLAY, DT_COLLECT_200_GEM_ENDLESS, DT_PLAY_ADVENTURE, DT_COLLECT_2_POWERS_ENDLESS, DT_RUN_500_ENDLESS, DT_KILL_20_ENDLESS};
	private static int[] activeness15Group = {DT_BUY_2_POWER_BEFORE_GAME, DT_SCORE_5000_ENDLESS, DT_COLLECT_400_GEM, DT_COLLECT_6_POWER};
	private static int[] activeness20Group = {DT_COLLECT_10_XUEPING, DT_KILL_6_BOSS, DT_PLAY_2_ENDLESS, DT_USE_2_PRAY, DT_COLLECT_500_LOLIPOP, DT_CONSUME_1000_LOLIPOP};
	private static int[] activeness25Group = {DT_BUY_LOLIPOP_ONCE, DT_CHOUJIANG_PET, DT_PLAY_45_MINs, DT_UPGRADE_PET, DT_UPGRADE_CHA};
	
	/// <summary>
	/// Per-task keys append the id, so task 7 stores under dtV2_current7, dtV2_total7 and
	/// dtV2_collect7.
	/// </summary>
	public static string DT_CURRENT_PREFIX = "dtV2_current";
	public static string DT_TOTAL_PREFIX = "dtV2_total";
	public static string DT_COLLECT_PREFIX = "dtV2_collect";
	
	
	///
	///	Activeness types
	///
	public static int DT_ACTIVE_10 = 0;
	public static int DT_ACTIVE_15 = 1;
	public static int DT_ACTIVE_20 = 2;
	public static int DT_ACTIVE_25 = 3;
	public DailyTaskAttribute(int tid) {
		id = tid;
	}
	
	/// <summary>
	/// Fills six slots: 0 and 1 from the 10 group, 2 from the 15 group, 3 and 4 from the 20 group,
	/// and 5 from the 25 group. A day's tasks therefore carry 10+10+15+20+20+25 = 100 activeness in
	/// total.
	/// </summary>
	public static int[] GenerateDailyTaskIds() {
		int[] ids = new int[6];
		int[] sequence = null;
		int randomNum = 0;
		///
		/// 10 activeness
		///
		sequence = MathUitl.BuildRandomSequence(0, activeness10Group.Length - 1);
		ids[0] = activeness10Group[sequence[0]];
		ids[1] = activeness10Group[sequence[1]];
		///
		/// 15 activeness
		///
		randomNum = UnityEngine.Random.Range(0, activeness15Group.Length);
		ids[2] = activeness15Group[randomNum];
		///
		/// 20 activeness
		///
		sequence = MathUitl.BuildRandomSequence(0, activeness20Group.Length - 1);
		ids[3] = activeness20Group[sequence[0]];
		ids[4] = activeness20Group[sequence[1]];
		///
		/// 25 activeness
		///
		randomNum = UnityEngine.Random.Range(0, activeness25Group.Length);
		ids[5] = activeness25Group[randomNum];
		return ids;
	}
	
	
	/// <summary>
	/// Starts the task over with zero progress and iCollect -1, meaning not yet collected, then
	/// sets goal, activeness and exp by id. For example, DT_RUN_500_ENDLESS gets totalCount 500,
	/// activeness 10 and exp 5000. An id with no branch keeps its previous goal values.
	/// </summary>
	public void ResetAttribute() {
		currentCount = 0;
		iCollect = -1;
		if (id == DT_USEPET2_PLAY) {
			totalCount = 2;
			activeness = 10;
			exp = 5000;
		} else if (id == DT_COLLECT_200_GEM_ENDLESS) {
			totalCount = 200;
			activeness = 10;
			exp = 5000;
		} else if (id == DT_PLAY_ADVENTURE) {
			totalCount = 1;
			activeness = 10;
			exp = 5000;
		} else if (id == DT_COLLECT_2_POWERS_ENDLESS) {
			totalCount = 2;
			activeness = 10;
			exp = 5000;
		} else if (id == DT_RUN_500_ENDLESS) {
			totalCount = 500;
			activeness = 10;
			exp = 5000;
		} else if (id == DT_KILL_20_ENDLESS) {
			totalCount = 20;
			exp = 5000;
			activeness = 10;
		} else if (id == DT_BUY_2_POWER_BEFORE_GAME) {
			totalCount = 2;
			exp = 5500;
			activeness = 15;
		} else if (id == DT_SCORE_5000_ENDLESS) {
			totalCount = 5000;
			exp = 5500;
			activeness = 15;
		} else if (id == DT_COLLECT_400_GEM) {
			totalCount = 400;
			exp = 5500;
			activeness = 15;
		} else if (id == DT_COLLECT_6_POWER) {
			totalCount = 6;
			exp = 5500;
			activeness = 15;
		} else if (id == DT_COLLECT_10_XUEPING) {
			totalCount = 10;
			exp = 6000;
			activeness = 20;
		} else if (id == DT_KILL_6_BOSS) {
			totalCount = 6;
			exp = 6000;
			activeness = 20;
		} else if (id == DT_PLAY_2_ENDLESS) {
			totalCount = 2;
			exp = 6000;
			activeness = 20;
		} else if (id == DT_USE_2_PRAY) {
			totalCount = 2;
			exp = 6000;
			activeness = 20;
		} else if (id == DT_COLLECT_500_LOLIPOP) {
			totalCount = 500;
			exp = 6000;
			activeness = 20;
		} else if (id == DT_CONSUME_1000_LOLIPOP) {
			totalCount = 1000;
			exp = 6000;
			activeness = 20;
		} else if (id == DT_BUY_LOLIPOP_ONCE) {
			totalCount = 1;
			exp = 6000;
			activeness = 25;
		} else if (id == DT_CHOUJIANG_PET) {
			totalCount = 1;
			exp = 6000;
			activeness = 25;
		} else if (id == DT_PLAY_45_MINs) {
			totalCount = 45;
			exp = 6000;
			activeness = 25;
		} else if (id == DT_UPGRADE_PET) {
			totalCount = 1;
			exp = 6000;
			activeness = 25;
		} else if (id == DT_UPGRADE_CHA) {
			totalCount = 1;
			exp = 6000;
			activeness = 25;
		}
		// Stores the reset values in PlayerPrefs so a later LoadAttribute sees zero progress
		// instead of the old counts.
		SaveAttribute();
	}
	
	public void SaveAttribute() {
		// Only these three fields are stored. PlayerPrefs.Save is not called here, so writing to
		// disk is left to a later Save.
		PlayerPrefs.SetInt(DT_CURRENT_PREFIX + id.ToString(), currentCount);
		PlayerPrefs.SetInt(DT_TOTAL_PREFIX + id.ToString(), totalCount);
		PlayerPrefs.SetInt(DT_COLLECT_PREFIX + id.ToString(), iCollect);
	}
	
	public void LoadAttribute() {
		// A missing key reads as -1. For iCollect that equals the not-collected marker; for the
		// two counts it means nothing was stored.
		currentCount = PlayerPrefs.GetInt(DT_CURRENT_PREFIX + id.ToString(), -1);
		totalCount = PlayerPrefs.GetInt(DT_TOTAL_PREFIX + id.ToString(), -1);
		iCollect = PlayerPrefs.GetInt(DT_COLLECT_PREFIX + id.ToString(), -1);
		// Either missing count sends the task to ResetAttribute, which already saves; the
		// SaveAttribute after it writes the same values again.
		if (currentCount == -1 || totalCount == -1) {
			ResetAttribute();
			SaveAttribute();
		}
	}
	
	/// <summary>
	/// Sets the display text for the id and re-applies the same totalCount, activeness and exp as
	/// ResetAttribute. It leaves currentCount and iCollect alone, so it can follow LoadAttribute to
	/// restore the fields that are not stored.
	/// </summary>
	public void SetDesp() {
		if (id == DT_USEPET2_PLAY) {
			desp = "使用2级或以上的宠物进行1局游戏";
			totalCount = 2;
			activeness = 10;
			exp = 5000;
		} else if (id == DT_COLLECT_200_GEM_ENDLESS) {
			desp = "进行1局无尽模式游戏，吃到200个宝石";
			totalCount = 200;
			activeness = 10;
			exp = 5000;
		} else if (id == DT_PLAY_ADVENTURE) {
			desp = "进行一次闯关模式游戏";
			totalCount = 1;
			activeness = 10;
			exp = 5000;
		} else if (id == DT_COLLECT_2_POWERS_ENDLESS) {
			desp = "在无尽模式中，累计吃到2个道具";
			totalCount = 2;
			activeness = 10;
			exp = 5000;
		} else if (id == DT_RUN_500_ENDLESS) {
			desp = "在无尽模式单局超过500米";
			totalCount = 500;
			activeness = 10;
			exp = 5000;
		} else if (id == DT_KILL_20_ENDLESS) {
			desp = "在无尽模式单局杀死20个怪物";
			totalCount = 20;
			exp = 5000;
			activeness = 10;
		} else if (id == DT_BUY_2_POWER_BEFORE_GAME) {
			desp = "购买2次赛前道具";
			totalCount = 2;
			exp = 5500;
			activeness = 15;
		} else if (id == DT_SCORE_5000_ENDLESS) {
			desp = "在无尽模式单局分数达到5000分";
			totalCount = 5000;
			exp = 5500;
			activeness = 15;
		} else if (id == DT_COLLECT_400_GEM) {
			desp = "吃到个400宝石";
			totalCount = 400;
			exp = 5500;
			activeness = 15;
		} else if (id == DT_COLLECT_6_POWER) {
			desp = "吃到6个道具";
			totalCount = 6;
			exp = 5500;
			activeness = 15;
		} else if (id == DT_COLLECT_10_XUEPING) {
			desp = "累计获得10个血瓶";
			totalCount = 10;
			exp = 6000;
			activeness = 20;
		} else if (id == DT_KILL_6_BOSS) {
			desp = "打败6个boss";
			totalCount = 6;
			exp = 6000;
			activeness = 20;
		} else if (id == DT_PLAY_2_ENDLESS) {
			desp = "完成2局无尽模式";
			totalCount = 2;
			exp = 6000;
			activeness = 20;
		} else if (id == DT_USE_2_PRAY) {
			desp = "赛前使用2次神圣祝福";
			totalCount = 2;
			exp = 6000;
			activeness = 20;
		} else if (id == DT_COLLECT_500_LOLIPOP) {
			desp = "获得500个棒棒糖";
			totalCount = 500;
			exp = 6000;
			activeness = 20;
		} else if (id == DT_CONSUME_1000_LOLIPOP) {
			desp = "消费1000个棒棒糖";
			totalCount = 1000;
			exp = 6000;
			activeness = 20;
		} else if (id == DT_BUY_LOLIPOP_ONCE) {
			desp = "购买1次棒棒糖";
			totalCount = 1;
			exp = 6000;
			activeness = 25;
		} else if (id == DT_CHOUJIANG_PET) {
			desp = "进行1次宠物扭蛋";
			totalCount = 1;
			exp = 6000;
			activeness = 25;
		} else if (id == DT_PLAY_45_MINs) {
			desp = "累计游戏45分钟";
			totalCount = 45;
			exp = 6000;
			activeness = 25;
		} else if (id == DT_UPGRADE_PET) {
			desp = "升级1次任意宠物";
			totalCount = 1;
			exp = 6000;
			activeness = 25;
		} else if (id == DT_UPGRADE_CHA) {
			desp = "升级1次任意角色";
			totalCount = 1;
			exp = 6000;
			activeness = 25;
		}
	}
	
	public bool IsSatisfied() {
		// Progress at or past the goal counts: 200 of 200 gems is satisfied, 199 is not.
		if (currentCount >= totalCount) {
			return true;
		} else {
			return false;
		}
	}
	
	public bool IsCollected() {
		// Only -1 means uncollected; any other value, including 0, counts as collected, and the
		// stored value is read no further than this test.
		if (iCollect != -1) {
			return true;
		} else {
			return false;
		}
	}
}
