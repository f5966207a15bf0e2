/*
 * Models one achievement with three tiers, where the id picks hard-coded targets (totalCount) and
 * rewards (price) while level and currentCount track progress. ResetAttribute fills the tier
 * tables and sets level and currentCount to 0. LoadAttribute always calls it first and then, when
 * a saved level exists, restores level and currentCount from PlayerPrefs keys built from a prefix
 * plus the id. SaveAttribute writes those two values back under the same keys. IsSatisfied reads
 * the current tier, and SetDesp reads it clamped to 2, so a fully claimed achievement still shows
 * the last target.
 */
using UnityEngine;

public class AchievementsAttribute {

    /// <summary>
    /// Ids run from 1 to 18 with no gaps. AchievementsConfig.LoadAchievements builds one entry per
    /// value in that range, so a new id needs that loop bound, this list and each id switch here
    /// and in ResetValue updated together.
    /// </summary>
    public static int ACH_COLLECT_MAGNETIC = 1;
    public static int ACH_KILL_MONSTER = 2;
    public static int ACH_KILL_BOSS = 3;
    public static int ACH_COLLECT_SHIELD = 4;
    public static int ACH_COLLECT_LOLIPOP = 5;
    public static int ACH_CONSUME_LOLIPOP = 6;
    public static int ACH_LOGIN_DAYS = 7;
    public static int ACH_PLAY_ENDLESS = 8;
    public static int ACH_CONSUM_ENERGY = 9;
    public static int ACH_RATE_STARS = 10;
    public static int ACH_REBORN_TIMES = 11;
    public static int ACH_COLLECT_PETS = 12;
    public static int ACH_COLLECT_CHARACTER = 13;
    public static int ACH_COMPLETE_ACHTASK = 14;
    public static int ACH_COMPLETE_DAILYTASK = 15;
    public static int ACH_CONSUME_GOLDEGG = 16;
    public static int ACH_BUY_PWOERUP_BEFORE_GAME = 17;
    public static int ACH_DO_2JUMP = 18;

    /// <summary>
    /// Storage keys are the prefix followed by the id in decimal, so id 4 keeps its tier under
    /// achv2_level4 and its progress under achv2_current4.
    /// </summary>
    private static string ACH_LEVEL_KEY_PREFIX = "achv2_level";
    private static string ACH_CURRENT_KEY_PREFIX = "achv2_current";

    public int id;
    public string desp;
    /// <summary>
    /// Progress toward the current tier. It is compared against totalCount[level] and is stored
    /// separately from the AchievementsConfig counters.
    /// </summary>
    public int currentCount;
    /// <summary>
    /// Tier index: 0 to 2 index the tables, and 3 or more is past the last tier.
    /// </summary>
    public int level;
    /// <summary>
    /// Element i of price and of totalCount belongs to tier i. ResetAttribute replaces both arrays,
    /// so a reference taken before a reset points at the old tables.
    /// </summary>
    public int[] price = new int[3];
    public int[] totalCount = new int[3];

    public void LoadAttribute()
    {
        // -1 marks a missing level key, and in that case the defaults from ResetAttribute stand
        // (level 0, count 0).
        int tmp = PlayerPrefs.GetInt(ACH_LEVEL_KEY_PREFIX + id.ToString(), -1);
        if (tmp == -1)
        {
            ResetAttribute();
            return;
        }
        else
        {
            // Both branches reset first so price and totalCount are filled; then the saved level and
            // currentCount are restored from storage.
            ResetAttribute();
            // The level key is known to exist here, so the default of 0 is not used. The key is
            // read again rather than reusing tmp.
            level = PlayerPrefs.GetInt(ACH_LEVEL_KEY_PREFIX + id.ToString(), 0);
            // Falls back to 0 if only the level key was saved.
            currentCount = PlayerPrefs.GetInt(ACH_CURRENT_KEY_PREFIX + id.ToString(), 0);
        }
    }

    /// <summary>
    /// Rebuilds desp from the current tier's target, picking the text by id. Ids outside 1 to 18
    /// match no branch and leave desp unchanged.
    /// </summary>
    public void SetDesp()
    {
        int tmplv = level;
        // Clamps the tier so that level 3 or higher does not index past the three-element array.
        // For example, the magnet achievement at level 3 still reads its tier-2 target of 20.
        if (level > 2)
        {
            tmplv = 2;
        }
        if (id == ACH_COLLECT_MAGNETIC)
        {
            desp = "累计得到" + totalCount[tmplv].ToString() + "个磁铁";
        }
        else if (id == ACH_KILL_MONSTER)
        {
            desp = "累计杀死" + totalCount[tmplv].ToString() + "个怪物";
        }
        else if (id == ACH_KILL_BOSS)
        {
            desp = "累计杀死" + totalCount[tmplv].ToString() + "个boss";
        }
        else if (id == ACH_COLLECT_SHIELD)
        {
            desp = "累计得到" + totalCount[tmplv].ToString() + "个无敌盾";
        }
        else if (id == ACH_COLLECT_LOLIPOP)
        {
            desp = "累计得到" + totalCount[tmplv].ToString() + "个棒棒糖";
        }
        else if (id == ACH_CONSUME_LOLIPOP)
        {
            desp = "累计消费" + totalCount[tmplv].ToString() + "个棒棒糖";
        }
        else if (id == ACH_LOGIN_DAYS)
        {
            desp = "累计登录" + totalCount[tmplv].ToString() + "天";
        }
        else if (id == ACH_PLAY_ENDLESS)
        {
            desp = "累计进行" + totalCount[tmplv].ToString() + "局无尽冒险游戏";
        }
        else if (id == ACH_CONSUM_ENERGY)
        {
            desp = "累计消耗" + totalCount[tmplv].ToString() + "点能量";
        }
        else if (id == ACH_RATE_STARS)
        {
            desp = "累计获得闯关评价" + totalCount[tmplv].ToString() + "个星星";
        }
        else if (id == ACH_REBORN_TIMES)
        {
            desp = "累计复活" + totalCount[tmplv].ToString() + "次";
        }
        else if (id == ACH_COLLECT_PETS)
        {
            desp = "累计获得" + totalCount[tmplv].ToString() + "只宠物";
        }
        else if (id == ACH_COLLECT_CHARACTER)
        {
            desp = "累计获得" + totalCount[tmplv].ToString() + "个角色";
        }
        else if (id == ACH_COMPLETE_ACHTASK)
        {
            desp = "累计完成" + totalCount[tmplv].ToString() + "个成就任务";
        }
        else if (id == ACH_COMPLETE_DAILYTASK)
        {
            desp = "累计完成" + totalCount[tmplv].ToString() + "个每日任务";
        }
        else if (id == ACH_CONSUME_GOLDEGG)
        {
            desp = "累计消费" + totalCount[tmplv].ToString() + "个金蛋";
        }
        else if (id == ACH_BUY_PWOERUP_BEFORE_GAME)
        {
            desp = "累计购买" + totalCount[tmplv].ToString() + "次赛前道具";
        }
        else if (id == ACH_DO_2JUMP)
        {
            desp = "累计完成" + totalCount[tmplv].ToString() + "次二段跳";
        }
    }

    /// <summary>
    /// True once progress reaches the current tier's target, e.g. 5 shields at tier 0; false once
    /// every tier is claimed.
    /// </summary>
    public bool IsSatisfied()
    {
        if (level >= totalCount.Length) return false;
        // The comparison is >=, so overshoot counts: 7 shields against a tier-0 target of 5 is
        // satisfied.
        if (currentCount >= totalCount[level])
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only level and currentCount are stored. price, totalCount and desp are rebuilt from id on
    /// load, so they need no storage. PlayerPrefs.Save writes to disk at once instead of waiting
    /// for application exit.
    /// </summary>
    public void SaveAttribute()
    {
        PlayerPrefs.SetInt(ACH_LEVEL_KEY_PREFIX + id.ToString(), level);
        PlayerPrefs.SetInt(ACH_CURRENT_KEY_PREFIX + id.ToString(), currentCount);
        PlayerPrefs.Save();
    }

	public void ResetAttribute()
	{
        // New arrays are allocated on every call, so any edits made to the previous tables are
        // discarded.
        price=null;
        totalCount=null;
        price = new int[3];
        totalCount = new int[3];
        
        // The reward per tier is the same for every id: 5, 10 and 25.
        price[0] = 5;
        price[1] = 10;
        price[2] = 25;

        // Progress restarts at tier 0 with a count of 0. LoadAttribute overwrites both right
        // afterwards when saved values exist.
        level = 0;
        currentCount = 0;

        // Each id gets its own three targets, rising from tier to tier. An id outside 1 to 18
        // matches no branch, so its targets stay 0 and desp is left as it was.
        if (id == ACH_COLLECT_SHIELD)
        {
            totalCount[0] = 5;
            totalCount[1] = 10;
            totalCount[2] = 20;

            // level was just set to 0, so every desp built in this method shows the tier-0 target.
            // For example, this one shows 5 shields.
            desp = "累计得到" + totalCount[level].ToString() + "个无敌盾";
        }
        else if (id == ACH_COLLECT_MAGNETIC)
        {
            totalCount[0] = 5;
            totalCount[1] = 10;
            totalCount[2] = 20;

            desp = "累计得到" + totalCount[level].ToString() + "个磁铁";
        }
        else if (id == ACH_LOGIN_DAYS)
        {
            totalCount[0] = 2;
            totalCount[1] = 5;
            totalCount[2] = 10;

            desp = "累计登录" + totalCount[level].ToString() + "天";
        }
        else if (id == ACH_COLLECT_LOLIPOP)
        {
            totalCount[0] = 1000;
            totalCount[1] = 5000;
            totalCount[2] = 10000;

            desp = "累计得到" + totalCount[level].ToString() + "个棒棒糖";
        }
        else if (id == ACH_CONSUME_LOLIPOP)
        {
            totalCount[0] = 2000;
            totalCount[1] = 6000;
            // The last tier jumps from 6000 to 120000, the largest target in the table.
            totalCount[2] = 120000;

            desp = "累计消费" + totalCount[level].ToString() + "个棒棒糖";
        }
        else if (id == ACH_KILL_MONSTER)
        {
            totalCount[0] = 20;
            totalCount[1] = 50;
            totalCount[2] = 200;

            desp = "累计杀死" + totalCount[level].ToString() + "个怪物";
        }
        else if (id == ACH_KILL_BOSS)
        {
            totalCount[0] = 10;
            totalCount[1] = 20;
            totalCount[2] = 50;

            desp = "累计杀死" + totalCount[level].ToString() + "个boss";
        }
        else if (id == ACH_PLAY_ENDLESS)
        {
            totalCount[0] = 5;
            totalCount[1] = 10;
            totalCount[2] = 30;

            desp = "累计进行" + totalCount[level].ToString() + "局无尽冒险游戏";
        }
        else if (id == ACH_CONSUM_ENERGY)
        {
            totalCount[0] = 12;
            totalCount[1] = 50;
            totalCount[2] = 80;

            desp = "累计消耗" + totalCount[level].ToString() + "点能量";
        }
        else if (id == ACH_RATE_STARS)
        {
            totalCount[0] = 15;
            totalCount[1] = 30;
            totalCount[2] = 48;

            desp = "累计获得闯关评价" + totalCount[level].ToString() + "个星星";
        }
        else if (id == ACH_REBORN_TIMES)
        {
            totalCount[0] = 5;
            totalCount[1] = 10;
            totalCount[2] = 20;

            desp = "累计复活" + totalCount[level].ToString() + "次";
        }
        else if (id == ACH_COLLECT_PETS)
        {
            totalCount[0] = 2;
            totalCount[1] = 5;
            totalCount[2] = 10;

            desp = "累计获得" + totalCount[level].ToString() + "只宠物";
        }
        else if (id == ACH_COLLECT_CHARACTER)
        {
            totalCount[0] = 2;
            totalCount[1] = 3;
            totalCount[2] = 4;

            // Character targets rise by one per tier: 2, 3 and 4.
            desp = "累计获得" + totalCount[level].ToString() + "个角色";
        }
        else if (id == ACH_COMPLETE_ACHTASK)
        {
            totalCount[0] = 5;
            totalCount[1] = 8;
            totalCount[2] = 15;

            desp = "累计完成" + totalCount[level].ToString() + "个成就任务";
        }
        else if (id == ACH_COMPLETE_DAILYTASK)
        {
            totalCount[0] = 6;
            totalCount[1] = 30;
            totalCount[2] = 60;

            desp = "累计完成" + totalCount[level].ToString() + "个每日任务";
        }
        else if (id == ACH_CONSUME_GOLDEGG)
        {
            totalCount[0] = 50;
            totalCount[1] = 300;
            totalCount[2] = 600;

            desp = "累计消费" + totalCount[level].ToString() + "个金蛋";
        }
        else if (id == ACH_BUY_PWOERUP_BEFORE_GAME)
        {
            totalCount[0] = 10;
            totalCount[1] = 50;
            totalCount[2] = 100;

            desp = "累计购买" + totalCount[level].ToString() + "次赛前道具";
        }
        else if (id == ACH_DO_2JUMP)
        {
            totalCount[0] = 100;
            totalCount[1] = 500;
            totalCount[2] = 1000;

            desp = "累计完成" + totalCount[level].ToString() + "次二段跳";
        }
    }
}
