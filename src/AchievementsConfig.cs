/*
 * Holds the game-wide achievement counters and the list of AchievementsAttribute objects. Each
 * counter is a static field mirrored to its own PlayerPrefs key. Its setter ignores negative or
 * unchanged values and otherwise stores and saves at once, while LoadValues reads every key back
 * into the fields without going through the setters. LoadAchievements must run before the list is
 * used: it loads the counters, then rebuilds one attribute per id from 1 to 18. hasCompleteTasks
 * scans that list and refills satisfiedAchievements, which GetCompleteAchievemtns returns, so that
 * result is only as current as the last scan.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementsConfig {

    /// <summary>
    /// The backing fields start at 0 for the process and reflect stored values only after
    /// LoadValues has run.
    /// </summary>
    private static int _MagneticNum = 0;
    private static int _MonsterNumKilled = 0;
    private static int _BossKilledNum = 0;
    private static int _ShieldNum = 0;
    private static int _collectLolipopNum = 0;
    private static int _consumLolipopNum = 0;
    private static int _LoginDays = 0;
    private static int _endlessGameNum = 0;
    private static int _consumeEnergyNum = 0;
    private static int _rateStarNum = 0;
    private static int _rebornNum = 0;
    private static int _CollectPetNum = 0;
    private static int _CollectCharNum = 0;
    private static int _AchieveNum = 0;
    private static int _DailyTaskNum = 0;
    private static int _ConsumeGoldNum = 0;
    private static int _BuyPrePowerupNum = 0;
    private static int _2JumpNum = 0;

    /// <summary>
    /// This list is public and mutable, and GetAchievementList returns this same instance, so
    /// callers see and can change the live entries.
    /// </summary>
    public static List<AchievementsAttribute> achievements = new List<AchievementsAttribute>();
    /// <summary>
    /// This cache is filled only by hasCompleteTasks and stays empty until the first scan.
    /// </summary>
    private static List<AchievementsAttribute> satisfiedAchievements = new List<AchievementsAttribute>();

    public static int MagneticNum
    {
        get
        {
            return _MagneticNum;
        }
        set
        {
            // Negative values are dropped silently, and writing the current value skips the disk
            // write. For example, setting 3 when the count is already 3 does nothing, and setting
            // -1 keeps the old count. Every counter below repeats this pattern.
            if (value >= 0 && value != _MagneticNum)
            {
                _MagneticNum = value;
                // Each counter has its own key, and LoadValues must use the identical string or
                // the value reads back as 0 on the next launch.
                PlayerPrefs.SetInt("ach_MagneticNum", _MagneticNum);
                PlayerPrefs.Save();
            }
        }
    }

    public static int MonsterNumKilled
    {
        get
        {
            return _MonsterNumKilled;
        }
        set 
        {
            if (value >= 0 && value != _MonsterNumKilled)
            {
                _MonsterNumKilled = value;
                // The key name differs in case from the field name, and only the exact string
                // matters for reading it back.
                PlayerPrefs.SetInt("ach_monsterKilledNum", _MonsterNumKilled);
                PlayerPrefs.Save();
            }
        }
    }

    public static int BossKilledNum
    {
        get
        {
            return _BossKilledNum;
        }
        set
        {
            if (value >= 0 && value != _BossKilledNum)
            {
                _BossKilledNum = value;
                PlayerPrefs.SetInt("ach_bossKilledNum", _BossKilledNum);
                PlayerPrefs.Save();
            }
        }
    }

    public static int ShieldNum
    {
        get
        {
            return _ShieldNum;
        }
        set
        {
            if (value >= 0 && value != _ShieldNum)
            {
                _ShieldNum = value;
                PlayerPrefs.SetInt("ach_shieldNum", _ShieldNum);
                PlayerPrefs.Save();
            }
        }
    }

    public static int CollectLolipopNum
    {
        get
        {
            return _collectLolipopNum;
        }
        set
        {
            if (value >= 0 && value != _collectLolipopNum)
            {
                _collectLolipopNum = value;
                PlayerPrefs.SetInt("ach_collectLolipopNum", _collectLolipopNum);
                PlayerPrefs.Save();
            }
        }
    }

    public static int ConsumeLolipopNum
    {
        get
        {
            return _consumLolipopNum;
        }
        set
        {
            if (value >= 0 && value != _consumLolipopNum)
            {
                _consumLolipopNum = value;
                PlayerPrefs.SetInt("ach_consumLolipopNum", _consumLolipopNum);
                PlayerPrefs.Save();
            }
        }
    }

    public static int LoginDayNum
    {
        get
        {
            return _LoginDays;
        }
        set
        {
            if (value >= 0 && value != _LoginDays)
            {
                _LoginDays = value;
                PlayerPrefs.SetInt("ach_loginDayNum", _LoginDays);
                PlayerPrefs.Save();
            }
        }
    }

    public static int EndlessGameNum
    {
        get
        {
            return _endlessGameNum;
        }
        set 
        {
            if (value >= 0 && value != _endlessGameNum)
            {
                _endlessGameNum = value;
                PlayerPrefs.SetInt("ach_endlessGameNum", _endlessGameNum);
                PlayerPrefs.Save();
            }
        }
    }

    public static int ConsumeEnergyNum
    {
        get
        {
            return _consumeEnergyNum;
        }
        set
        {
            if (value >= 0 && value != _consumeEnergyNum)
            {
                _consumeEnergyNum = value;
                PlayerPrefs.SetInt("ach_consumeEnergyNum", _consumeEnergyNum);
                PlayerPrefs.Save();
            }
        }
    }

    public static int RateStarNum
    {
        get
        {
            return _rateStarNum;
        }
        set
        {
            if (value >= 0 && value != _rateStarNum)
            {
                _rateStarNum = value;
                PlayerPrefs.SetInt("ach_rateStarNum", _rateStarNum);
                PlayerPrefs.Save();
            }
        }
    }

    public static int RebornNum
    {
        get
        {
            return _rebornNum;
        }
        set
        {
            if (value >= 0 && value != _rebornNum)
            {
                _rebornNum = value;
                PlayerPrefs.SetInt("ach_rebornNum", _rebornNum);
                PlayerPrefs.Save();
            }
        }
    }

    public static int CollectPetNum
    {
        get
        {
            return _CollectPetNum;
        }
        set
        {
            if (value >= 0 && value != _CollectPetNum)
            {
                _CollectPetNum = value;
                PlayerPrefs.SetInt("ach_collectPetNum", _CollectPetNum);
                PlayerPrefs.Save();
            }
        }
    }

    public static int CollectCharNum
    {
        get
        {
            return _CollectCharNum;
        }
        set
        {
            if (value >= 0 && value != _CollectCharNum)
            {
                _CollectCharNum = value;
                PlayerPrefs.SetInt("ach_collectCharNum", _CollectCharNum);
                PlayerPrefs.Save();
            }
        }
    }

    public static int AchieveNum
    {
        get
        {
            return _AchieveNum;
        }
        set
        {
            if (value >= 0 && value != _AchieveNum)
            {
                _AchieveNum = value;
                PlayerPrefs.SetInt("ach_achieveNum", _AchieveNum);
                PlayerPrefs.Save();
            }
        }
    }

    public static int DailyTaskNum
    {
        get
        {
            return _DailyTaskNum;
        }
        set
        {
            if (value >= 0 && value != _DailyTaskNum)
            {
                _DailyTaskNum = value;
                PlayerPrefs.SetInt("ach_dailyTaskNum", _DailyTaskNum);
                PlayerPrefs.Save();
            }
        }
    }

    public static int ConsumeGoldNum
    {
        get
        {
            return _ConsumeGoldNum;
        }
        set
        {
            if (value >= 0 && value != _ConsumeGoldNum)
            {
                _ConsumeGoldNum = value;
                PlayerPrefs.SetInt("ach_consumeGoldNum", _ConsumeGoldNum);
                PlayerPrefs.Save();
            }
        }
    }

    public static int BuyPrePowerupNum
    {
        get
        {
            return _BuyPrePowerupNum;
        }
        set
        {
            if (value >= 0 && value != _BuyPrePowerupNum)
            {
                _BuyPrePowerupNum = value;
                PlayerPrefs.SetInt("ach_buyPrePowerupNum", _BuyPrePowerupNum);
                PlayerPrefs.Save();
            }
        }
    }

    public static int Jump2Num
    {
        get
        {
            return _2JumpNum;
        }
        set
        {
            if (value >= 0 && value != _2JumpNum)
            {
                _2JumpNum = value;
                PlayerPrefs.SetInt("ach_jump2Num", _2JumpNum);
                PlayerPrefs.Save();
            }
        }
    }

    /// <summary>
    /// Assigns the backing fields directly, so loading triggers no write-back and ignores the
    /// setters' filters. A missing key reads as 0.
    /// </summary>
    public static void LoadValues()
    {
        _MagneticNum = PlayerPrefs.GetInt("ach_MagneticNum", 0);
        _MonsterNumKilled = PlayerPrefs.GetInt("ach_monsterKilledNum", 0);
        _BossKilledNum = PlayerPrefs.GetInt("ach_bossKilledNum", 0);
        _ShieldNum = PlayerPrefs.GetInt("ach_shieldNum", 0);
        _collectLolipopNum = PlayerPrefs.GetInt("ach_collectLolipopNum", 0);
        _consumLolipopNum = PlayerPrefs.GetInt("ach_consumLolipopNum", 0);
        _LoginDays = PlayerPrefs.GetInt("ach_loginDayNum", 0);
        _endlessGameNum = PlayerPrefs.GetInt("ach_endlessGameNum", 0);
        _consumeEnergyNum = PlayerPrefs.GetInt("ach_consumeEnergyNum", 0);
        _rateStarNum = PlayerPrefs.GetInt("ach_rateStarNum", 0);
        // These keys are the same strings the setters write. Renaming one here alone would reset
        // that counter to 0 on load.
        _rebornNum = PlayerPrefs.GetInt("ach_rebornNum",0);
        _CollectPetNum = PlayerPrefs.GetInt("ach_collectPetNum",0);
        _CollectCharNum = PlayerPrefs.GetInt("ach_collectCharNum",0);
        _AchieveNum = PlayerPrefs.GetInt("ach_achieveNum", 0);
        _DailyTaskNum = PlayerPrefs.GetInt("ach_dailyTaskNum",0);
        _ConsumeGoldNum = PlayerPrefs.GetInt("ach_consumeGoldNum", 0);
        _BuyPrePowerupNum = PlayerPrefs.GetInt("ach_buyPrePowerupNum", 0);
        _2JumpNum = PlayerPrefs.GetInt("ach_jump2Num", 0);
    }

    /// <summary>
    /// Sets the counter for one achievement id back to 0 and saves it; unknown ids do nothing.
    /// </summary>
    public static void ResetValue(int id)
    {
        // Goes through the setters, so a counter already at 0 is not rewritten. Only the counter
        // is cleared: the matching attribute's level and currentCount are untouched.
        if (id == AchievementsAttribute.ACH_COLLECT_MAGNETIC)
        {
            MagneticNum = 0;
        }
        else if (id == AchievementsAttribute.ACH_KILL_MONSTER)
        {
            MonsterNumKilled = 0;
        }
        else if (id == AchievementsAttribute.ACH_KILL_BOSS)
        {
            BossKilledNum = 0;
        }
        else if (id == AchievementsAttribute.ACH_COLLECT_SHIELD)
        {
            ShieldNum = 0;
        }
        else if (id == AchievementsAttribute.ACH_COLLECT_LOLIPOP)
        {
            CollectLolipopNum = 0;
        }
        else if (id == AchievementsAttribute.ACH_CONSUME_LOLIPOP)
        {
            ConsumeLolipopNum = 0;
        }
        else if (id == AchievementsAttribute.ACH_LOGIN_DAYS)
        {
            LoginDayNum = 0;
        }
        else if (id == AchievementsAttribute.ACH_PLAY_ENDLESS)
        {
            EndlessGameNum = 0;
        }
        else if (id == AchievementsAttribute.ACH_CONSUM_ENERGY)
        {
            ConsumeEnergyNum = 0;
        }
        else if (id == AchievementsAttribute.ACH_RATE_STARS)
        {
            RateStarNum = 0;
        }
        else if (id == AchievementsAttribute.ACH_REBORN_TIMES)
        {
            RebornNum = 0;
        }
        else if (id == AchievementsAttribute.ACH_COLLECT_PETS)
        {
            CollectPetNum = 0;
        }
        else if (id == AchievementsAttribute.ACH_COLLECT_CHARACTER)
        {
            CollectCharNum = 0;
        }
        else if (id == AchievementsAttribute.ACH_COMPLETE_ACHTASK)
        {
            AchieveNum = 0;
        }
        else if (id == AchievementsAttribute.ACH_COMPLETE_DAILYTASK)
        {
            DailyTaskNum = 0;
        }
        else if (id == AchievementsAttribute.ACH_CONSUME_GOLDEGG)
        {
            ConsumeGoldNum = 0;
        }
        else if (id == AchievementsAttribute.ACH_BUY_PWOERUP_BEFORE_GAME)
        {
            BuyPrePowerupNum = 0;
        }
        else if (id == AchievementsAttribute.ACH_DO_2JUMP)
        {
            Jump2Num = 0;
        }
    }

    /// <summary>
    /// Counters are loaded first. The list is then cleared so that calling this again replaces the
    /// entries instead of duplicating them.
    /// </summary>
    public static void LoadAchievements()
    {
        LoadValues();

        achievements.Clear();
        // Covers ids 1 through 18 inclusive, matching the constants in AchievementsAttribute.
        // Entries are added in id order, so the entry at index i-1 holds id i.
        for (int i = 1; i < 19; i++)
        {
            AchievementsAttribute achv = new AchievementsAttribute();
            // id must be set before LoadAttribute, because both the storage keys and the tier
            // tables are chosen from it.
            achv.id = i;
            achv.LoadAttribute();
            achievements.Add(achv);
        }
    }

    /// <summary>
    /// Returns the live list rather than a copy. It is empty until LoadAchievements runs.
    /// </summary>
    public static List<AchievementsAttribute> GetAchievementList()
    {
        return achievements;
    }

    /// <summary>
    /// A linear search that returns the first entry with a matching id. It returns null for an
    /// unknown id or before LoadAchievements has filled the list.
    /// </summary>
    public static AchievementsAttribute GetAchievement(int id)
    {
        foreach (AchievementsAttribute item in achievements)
        {
            if (item.id == id)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Clears and rebuilds satisfiedAchievements on each call, then reports whether it ended
    /// non-empty. For example, with shield progress 6 against a tier-0 target of 5 and every other
    /// entry below target, the list holds only the shield entry and the result is true.
    /// </summary>
    public static bool hasCompleteTasks()
    {
        satisfiedAchievements.Clear();
        int num = 0;
        foreach (AchievementsAttribute item in achievements)
        {
            if (item.IsSatisfied())
            {
                satisfiedAchievements.Add(item);
                num++;
            }
        }
        // num always equals satisfiedAchievements.Count here, so the result means "at least one
        // achievement is ready."
        if (num > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the cache itself rather than a copy. The next hasCompleteTasks call clears and
    /// refills this same list, changing what earlier callers hold.
    /// </summary>
    public static List<AchievementsAttribute> GetCompleteAchievemtns()
    {
        return satisfiedAchievements;
    }
}
