/*
 * Stores the scripted dialogue for the story tips shown at levels 1, 5, 9, 13, 17, 21 and 24,
 * along with guide strings. GetTipContent and GetTipIcon map a level to two parallel arrays: entry
 * i of the content array is shown with the icon named at entry i of the icon array. GetTipIconSize
 * then turns each icon name into a display size. ShouldShowTip and SetTipShowed share one
 * PlayerPrefs key per level, so a caller checks first and marks the tip afterwards, which makes
 * each tip appear only once.
 */
using UnityEngine;
using System;


public class TipConfig
{
		public static bool bShowTipDialog = false;
		public static string[] tip1content = new string[]{"大家好，我就是人见人爱花见花开的猪猪侠", "我是怪物研究社的社长，超人强！菜鸟，还不给我退下。", "社长？居然是传说中的社长大人，真是高大威武，霸气测漏~~", "<(￣︶￣)>……", "请让我加入你们的研究社吧！ ╯ 3╰", "你？胆子太小，身手又不够敏捷。想要加入怪物研究社，追上我再说！", "哼，居然敢小瞧我，(///￣皿￣)○～［哪~里跑?!］ "};
		/// <summary>
		/// Entry i names the icon for line i of tip1content. Every content/icon pair in this class
		/// has matching lengths (7, 7, 5, 3, 4, 5, 10), and index pairing depends on that staying
		/// true.
		/// </summary>
		public static string[] tip1Name = new string[]{"tip_icon_ggbond", "tip_icon_crq", "tip_icon_ggbond", "tip_icon_crq", "tip_icon_ggbond", "tip_icon_crq", "tip_icon_ggbond"};
		public static string[] tip5content = new string[]{"没想到这个菜鸟还真有两把刷子。", "被我追上了吧，o(*≧▽≦)ツ 从今天起，我就是怪兽研究社的一员了！哦也", "加入了怪物研究社，就要肩负起保护童话世界的重任！你准备好了吗？", "迷糊老师，你怎么在这里？这家伙能力太差，还是先做候补社员吧。", "(；′⌒`)  候补社员？", "欢迎你的加入，我是菲菲。", "(=・ω・=) 好漂亮！候补就候补，是金子总会发光的"};
		public static string[] tip5Name = new string[]{"tip_icon_crq", "tip_icon_ggbond", "tip_icon_teacher", "tip_icon_crq", "tip_icon_ggbond", "tip_icon_feifei", "tip_icon_ggbond"};
		public static string[] tip9content = new string[]{"通过之前的试练，我已经看到了你们的潜力。现在，你们要接受新的重任。", "童话世界的铁拳虎、神木猿、冰封鹿、火焰鹤、石甲熊分别可以操控金木水火土五种元素。", "而五灵锁可以将这五种兽形战士转换成能量储存起来，使佩戴它的主人拥有变身的超强能力。", "从今天起，你们就是五灵锁的新主人。保卫童话世界的重任就交给你们了。", "迷糊老师，我们一定不会让你失望的。"};
		public static string[] tip9Name = new string[]{"tip_icon_teacher", "tip_icon_teacher", "tip_icon_teacher", "tip_icon_teacher", "tip_icon_all"};
		public static string[] tip13content = new string[]{"各位观众，我们的城市正在遭受恐怖怪物的袭击。", "勇敢的怪物研究社的成员们，该我们出场了！", "嗯，让它们瞧瞧五灵威力的厉害！"};
		public static string[] tip13Name = new string[]{"tip_icon_teacher", "tip_icon_crq", "tip_icon_ggbond"};
		public static string[] tip17content = new string[]{"魔龙王！看来童话世界将有灾难要降临了。", "迷糊老师，你这是什么意思？", "猪猪侠，小心！啊~", "菲菲！菲菲！你醒一醒！"};
		public static string[] tip17Name = new string[]{"tip_icon_teacher", "tip_icon_ggbond", "tip_icon_feifei", "tip_icon_ggbond"};
		public static string[] tip21content = new string[]{"猪猪侠，你要做什么！", "不能再这样下去了。我要释放所有的五灵威力召唤五灵王！", "可是，可是这样强大的五灵威力也会把你自己吞噬的", "猪…猪…侠……不要……", "菲菲……超人强，波比，呆呆，迷糊老师，童话世界的朋友们……再见……"};
		public static string[] tip21Name = new string[]{"tip_icon_crq", "tip_icon_ggbond", "tip_icon_teacher", "tip_icon_feifei", "tip_icon_ggbond"};
		public static string[] tip24content = new string[]{"终于，结束了吗？我，我还活着！", "我的英雄们，谢谢你们。你们让童话世界恢复了和平。", "国王殿下，这是我们应该做的。", "我为拥有你们这样勇敢的子民感到骄傲", "能为您战斗，是我们的荣幸", "现在，我要给你们本国最高的赏赐", "愚蠢的家伙，你们真以为黑暗势力那么容易就会被打倒？太天真了！", "啊……你是谁？", "我们走着瞧。", "看来，为了真正的和平，还有很长一段路要走啊。"};
		public static string[] tip24Name = new string[]{"tip_icon_ggbond", "tip_icon_king", "tip_icon_feifei", "tip_icon_king", "tip_icon_crq", "tip_icon_king", "tip_icon_butterfly", "tip_icon_all", "tip_icon_konglong", "tip_icon_king"};
		public static string[] guide_tip = new string[]{"按这里进行跳跃", "按这里进行跳跃", "跳跃后还可再次跳跃", "按这里进行攻击", "按这里进行跳跃", "跳跃后按攻击可滑翔", "按这里使用全屏清怪道具", "俺这里使用补血道具"};
		public static string[] guank_tip = new string[]{"勇士，欢迎你的到来先来学习一下游戏的玩法吧，请点击屏幕"};
		/// <summary>
		/// The switch returns the static array itself rather than a copy, so a caller that writes
		/// into it changes the stored dialogue. Any level other than the seven tip levels yields
		/// null.
		/// </summary>
		public static string[] GetTipContent(int level)
		{

				switch (level) {
				case 1:
						return tip1content;
				case 5:
						return tip5content;
				case 9:
						return tip9content;
				case 13:
						return tip13content;
				case 17:
						return tip17content;
				case 21:
						return tip21content;
				case 24:
						return tip24content;

				default:
						break;
				}
				return null;

		}
		/// <summary>
		/// Covers the same seven levels as GetTipContent and returns null for all others, so
		/// callers should null-check both results together.
		/// </summary>
		public static string[] GetTipIcon(int level)
		{

				switch (level) {
				case 1:
						return tip1Name;
				case 5:
						return tip5Name;
				case 9:
						return tip9Name;
				case 13:
						return tip13Name;
				case 17:
						return tip17Name;
				case 21:
						return tip21Name;
				case 24:
						return tip24Name;
				default:
						break;
				}
				return null;

		}
		/// <summary>
		/// Unlisted names keep the 256x256 default; for example, "tip_icon_king" matches its branch
		/// and returns 216x306. A null name throws at the first Equals call.
		/// </summary>
		public static Vector2 GetTipIconSize(String name)
		{
				Vector2 iconSize = new Vector2();
				iconSize.x = 256;
				iconSize.y = 256;

				if (name.Equals("tip_icon_all")) {
						iconSize.x = 237;
						iconSize.y = 285;
				} else if (name.Equals("tip_icon_butterfly")) {
						iconSize.x = 324;
						iconSize.y = 285;
				} else if (name.Equals("tip_icon_crq")) {
						iconSize.x = 183;
						iconSize.y = 285;
				} else if (name.Equals("tip_icon_feifei")) {
						iconSize.x = 183;
						iconSize.y = 297;
				} else if (name.Equals("tip_icon_ggbond")) {
						iconSize.x = 183;
						iconSize.y = 279;
				} else if (name.Equals("tip_icon_king")) {
						iconSize.x = 216;
						iconSize.y = 306;
				} else if (name.Equals("tip_icon_konglong")) {
						iconSize.x = 162;
						iconSize.y = 282;
				} else if (name.Equals("tip_icon_teacher")) {
						iconSize.x = 174;
						iconSize.y = 282;
				}

				return iconSize;
		}

		/// <summary>
		/// Combined with the level number, this forms the per-level key; level 5, for example,
		/// gives "enter_guanka5".
		/// </summary>
		private static string GUANGKA_ENTER_KEY_PREFIX = "enter_guanka";//关卡

		public static bool ShouldShowTip(int level)
		{
				if (level == 1 || level == 5 || level == 9 || level == 13 || level == 17 || level == 21 || level == 24) {
						// GetInt returns the -1 default only when the key has never been set. Any
						// stored value, including the 1 written by SetTipShowed, therefore
						// suppresses the tip.
						int stored = PlayerPrefs.GetInt (GUANGKA_ENTER_KEY_PREFIX + level.ToString(), -1);
						if (stored == -1) {
								return true;
						} else {
								return false;
						}
				}
				return false;
		}
		/// <summary>
		/// Writes the flag for any level, even one without a tip; ShouldShowTip still returns false
		/// for such levels.
		/// </summary>
		public static void SetTipShowed(int level)
		{
				PlayerPrefs.SetInt (GUANGKA_ENTER_KEY_PREFIX + level.ToString (), 1);
		}
}
