/*
 * Holds the game's shared state as static fields: per-run counters, tuning values, per-character
 * tables and the player's currencies and progress, stored through Unity PlayerPrefs.
 * LoadPlayerInfo reads saved values into the private backing fields and static arrays, and
 * SavePlayerInfo and the smaller Save methods write them back; the currency properties also save
 * on each accepted change. The per-character lookups read GameState.iCurrentCharacter, which
 * LoadPlayerInfo sets from the saved data, so loading should come first. The remaining methods
 * keep PlayerPrefs flags for daily awards, tutorials, first-run checks, rank entries and gift
 * codes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// Every member is static, so the whole program shares one copy and nothing here needs an instance.
/// </summary>
public class GameData
{

    public static bool bXMEanble = false;//是否可以多角色 免费版false 付费版true


    //成就数据

    public static float distancePerGame;//本次游戏跑的距离
    /// <summary>
    /// These per-run counters are plain fields; nothing in this class resets or saves them.
    /// </summary>
    public static float timePerEndlessGame;//无限跑中游戏时间
    public static float timeperAdventureGame;//闯关跑中游戏时间
    public static int jumpCountPerGame;//跳跃次数
    public static int jump2CountPerGame;//二段跳次数
    public static int magnetperGame;//磁铁吸引次数
    public static int powerupCollectPerGame;//道具收集数
    public static float XuepingHP = 30f;		//Adjusted
    public static float MaxLifeHP = 100f;		//Adjusted
    public static float ratioScoreCandy = 0.005f;

    /// <summary>
    /// LoadPlayerInfo overwrites this from "currentmaxguanka" (default 1), and SavePlayerInfo and
    /// SaveMaxGuanKa write it back.
    /// </summary>
    public static int iCurrentMaxGuanka = 1;		//Adjusted
    public static bool bResetDailyTask = false;
    //闯关模式数据
    public static int MaxGuanka = 32;	//Adjusted
    /// <summary>
    /// The lookup, load and save methods in this class use GameState.iCurrentCharacter, not this
    /// field.
    /// </summary>
    public static int iCurrentCharacter;
    /// <summary>
    /// LoadSettings sets this from "leftattack" (default 1, so true) and SaveSettings stores it as
    /// 1 or 0.
    /// </summary>
    public static bool bLeftAttackOp = true;
	public static int LolipopPerGame = 0;		//Adjusted
	public static int GemPerGame = 0;		//Adjusted

    public static int clearUsePerGame = 0;		//Adjusted
    public static int xuepingUsePerGame = 0;		//Adjusted
    public static int powerPackPurchasePerGame = 0;		//Adjusted
    public static int rebornPurchasePerGame = 0;		//Adjusted

	public static int MonsterNum = 0;		//Adjusted
	public static float GoldValue = 100f;		//Adjusted
	public static float MonsterValue = 500f;		//Adjusted
	public static float GoldSum = 0.0f;	

    public static int HP = 5;
    public static bool bHurtInAdventure = false;	//闯关过关之前不允许受伤过关
    /// <summary>
    /// LoadPlayerInfo replaces this initializer with the saved "history_score", which defaults to
    /// 0, so 1000000 only holds until loading.
    /// </summary>
    public static int historyScore = 1000000;
    public static int iCurrentCharacterLevel = 1;

    //奖励物品参数
    public static bool bResetDailyAward = false;
    public static bool bShowDailyAward = false;
    public static bool bShowComboLibao = false;
    /// <summary>
    /// Four slots filled from the '|'-separated "LibaoSwitch" string by LoadLibaoSetting and
    /// SetLibaoSetting.
    /// </summary>
    public static string[] sLibaoToggle = new string[4];
    public static int[] zzxBonus = new int[] { };


    public static int[] feifeiBonus = new int[] { };


    public static int[] xddBonus = new int[] { };

    public static int[] bobeBonus = new int[] { };

    public static int[] crqBonus = new int[] { };

    /// <summary>
    /// Each per-character table below has five entries; getCurrentLolipopBonus returns one whole
    /// table chosen by character index.
    /// </summary>
    public static int[] zzxLolipopBonus = new int[] { 5, 20, 40, 60, 100 };


    public static int[] feifeiLolipopBonus = new int[] { 5, 30, 40, 60, 80 };


    public static int[] xddLolipopBonus = new int[] { 5, 20, 40, 60, 90 };

    public static int[] bobiLolipopBonus = new int[] { 5, 30, 40, 50, 70 };

    public static int[] crqLolipopBonus = new int[] { 5, 30, 50, 80, 120 };

    /// <summary>
    /// Chosen per character by getCurrentHPArray, with the same index mapping as the other lookups.
    /// </summary>
    public static int[] zzxHP = new int[] { 2, 2, 2, 2, 3 };


    public static int[] feifeiHP = new int[] { 1, 2, 3, 3, 4 };


    public static int[] xddHP = new int[] { 1, 2, 2, 3, 4 };

    public static int[] bobiHP = new int[] { 1, 1, 2, 3, 4 };

    public static int[] crqHP = new int[] { 1, 2, 3, 4, 5 };

    /// <summary>
    /// Chosen per character by getCurrentScoreArray.
    /// </summary>
    public static int[] zzxScoreBonus = new int[] { 5, 10, 30, 50, 80 };


    public static int[] feifeiScoreBonus = new int[] { 5, 20, 30, 50, 80 };


    public static int[] xddScoreBonus = new int[] { 5, 20, 40, 60, 90 };

    public static int[] bobiScoreBonus = new int[] { 5, 30, 40, 50, 70 };

    public static int[] crqScoreBonus = new int[] { 5, 20, 40, 60, 100 };

    /// <summary>
    /// LoadCharacterInfo overwrites every slot from the "character" string, whose default
    /// "1|1|1|1|1" sets all five to 1, so the 4 here only holds before loading.
    /// </summary>
    public static int[] characterOwned = new int[] { 4, 1, 1, 1, 1 };
    /// <summary>
    /// Overwritten slot by slot by LoadBianshenInfo from the "bianshen" string and written back in
    /// the same '|' format by SaveBianshenInfo.
    /// </summary>
    public static int[] iCurrentBianshenLevels = new int[] { 1, 1, 1, 1, 1 };
    public static int[,] upgradePrice = new int[,] { { 3000, 15000, 30000, 50 }, { 2000, 6000, 15000, 25 }, { 2000, 6000, 12000, 30 }, { 3000, 8000, 18000, 30 }, { 2000, 6000, 12000, 40 } };

    public static int[,] daojuPrice = new int[,] { { 500, 1500, 5000, 20000, 30 }, { 500, 1500, 5000, 20000, 30 }, { 500, 1500, 5000, 20000, 30 }, { 500, 1500, 5000, 20000, 30 }, { 500, 1500, 5000, 20000, 30 } };

    public static string[] jueseDesp = new string[] { "虽然看起来喜欢偷懒、耍小聪明、油腔滑调、玩世不恭，内心深处却很有正义感。", "美丽善良、温柔又勇敢。最怕看到别人不幸福。", "高傲霸道，容易冲动，但极具正义感，梦想成为一个大英雄。", "胆小又爱拍马屁，总拍到马蹄上，虽然出身富豪家族，却甘愿做超人强的小跟班。", "单纯天真，积极乐观，擅长发明，整天忙于清洁城市，甘愿做一名无私的自愿者。" };

    public static string[] bianshenDesp = new string[] { "铁拳虎变身分数加成", "火焰鹤变身分数加成", "石甲熊变身分数加成", "冰封鹿变身分数加成", "神木猿变身分数加成" };

    public static int[,] bianshenBonus = new int[,] { { 10, 20, 30, 40, 50 }, { 10, 20, 30, 40, 50 }, { 10, 20, 30, 40, 50 }, { 10, 20, 30, 40, 50 }, { 10, 20, 30, 40, 50 } };

    /// <summary>
    /// Seven rows, as many as the day values 0 to 6 that GetDay can return; each row pairs a number
    /// with a reward or power-up type constant.
    /// </summary>
    public static int[,] dailyAwardBonus = new int[,] { { 8, RewardItemAttribute.DT_REWARD_GOLD }, { 4, PowerupItemAttribute.POWERUP_CLEARENEMY }, { 58, RewardItemAttribute.DT_REWARD_GOLD }, { 6, PowerupItemAttribute.POWERUP_KAIJUCHONGCI }, { 88, RewardItemAttribute.DT_REWARD_GOLD }, { 8, PowerupItemAttribute.POWERUP_XUEPING }, { 4, RewardItemAttribute.DT_REWARD_CHARACTER } };


    //玩家属性参数
    private static int _GoldEggNum = 20;
    /// <summary>
    /// These starting values hold only until LoadPlayerInfo, which uses its own defaults (gold 50,
    /// energy 30), so a first run after loading gets those rather than 20 and 10. LoadPlayerInfo
    /// does not read "expNum" or "activenessNum", so _Exp and _Activeness keep these initial values
    /// after loading.
    /// </summary>
    private static int _LolipopNum = 3000;
    private static int _EnergyNum = 10;
    private static int _Hudiejie = 0;
    private static int _Exp = 0;
    private static int _Activeness = 0;

    /// <summary>
    /// Stored under the float key "rmbpayed" by the RMBPayed setter and read back by
    /// LoadPlayerInfo.
    /// </summary>
    private static float _RMBPayed = 0.0f;

    public static float iRMBPayedPerGame = 0.0f;


    /// <summary>
    /// 59 ascending thresholds. From 2000 onward each gap is 200 larger than the one before: 2000
    /// to 3000 is 1000, 3000 to 4200 is 1200, and 4200 to 5600 is 1400.
    /// </summary>
    public static int[] userlevelExpNeed = new int[] { 300, 1200, 2000, 3000, 4200, 5600, 7200, 9000, 11000, 13200, 15600,
		18200, 21000, 24000, 27200, 30600, 34200, 38000, 42000, 46200, 50600, 55200, 
		60000, 65000, 70200, 75600, 81200, 87000, 93000, 99200, 105600, 112200, 
		119000, 126000, 133200, 140600, 148200, 156000, 164000, 172200, 180600, 
		189200, 198000, 207000, 216200, 225600, 235200, 245000, 255000, 265200, 
		275600, 286200, 297000, 308000, 319200, 330600, 342200, 354000, 366000
	};


    public static int GoldEggNum
    {
        get
        {
            return _GoldEggNum;
        }
        set
        {
            // Negative values are ignored, so a subtraction that would go below zero leaves the
            // count unchanged instead of failing. Equal values are skipped too, which avoids a
            // disk write when nothing changes; any other value is stored under "goldNum" and saved
            // at once.
            if (value >= 0 && value != _GoldEggNum)
            {
                _GoldEggNum = value;
                PlayerPrefs.SetInt("goldNum", _GoldEggNum);
                PlayerPrefs.Save();
            }
        }
    }

    public static int LolipopNum
    {
        get
        {
            return _LolipopNum;
        }
        set
        {
            // Same guard and immediate save as GoldEggNum, under "lolipopNum".
            if (value >= 0 && value != _LolipopNum)
            {
                _LolipopNum = value;
                PlayerPrefs.SetInt("lolipopNum", _LolipopNum);
                PlayerPrefs.Save();
            }
        }
    }

    public static int EnergyNum
    {
        get
        {
            return _EnergyNum;
        }
        set
        {
            // Same guard and immediate save, under "energyNum".
            if (value >= 0 && value != _EnergyNum)
            {
                _EnergyNum = value;
                PlayerPrefs.SetInt("energyNum", _EnergyNum);
                PlayerPrefs.Save();
            }
        }
    }

    public static int HudiejieNum
    {
        get
        {
            return _Hudiejie;
        }
        set
        {
            // Same guard and immediate save, under "hudiejieNum".
            if (value >= 0 && value != _Hudiejie)
            {
                _Hudiejie = value;
                PlayerPrefs.SetInt("hudiejieNum", _Hudiejie);
                PlayerPrefs.Save();
            }
        }
    }

    public static int ExpNum
    {
        get
        {
            return _Exp;
        }
        set
        {
            // Same guard and immediate save, under "expNum".
            if (value >= 0 && value != _Exp)
            {
                _Exp = value;
                PlayerPrefs.SetInt("expNum", _Exp);
                PlayerPrefs.Save();
            }
        }
    }

    public static int ActivenessNum
    {
        get
        {
            return _Activeness;
        }
        set
        {
            // Same guard and immediate save, under "activenessNum".
            if (value >= 0 && value != _Activeness)
            {
                _Activeness = value;
                PlayerPrefs.SetInt("activenessNum", _Activeness);
                PlayerPrefs.Save();
            }
        }
    }

    public static float RMBPayed
    {
        get
        {
            return _RMBPayed;
        }
        set
        {
            // Same guard as the int counters, but stored with SetFloat; a float compared with !=
            // counts any tiny difference as a change.
            if (value >= 0.0f && value != _RMBPayed)
            {
                _RMBPayed = value;
                PlayerPrefs.SetFloat("rmbpayed", _RMBPayed);
                PlayerPrefs.Save();
            }
        }
    }

    /// <summary>
    /// Maps the character index to a table: 0 zzx, 1 feifei, 2 crq, 3 bobi, 4 xdd. This is not the
    /// order the fields are declared in. Any other index returns null. The shared array itself is
    /// returned, so writing into the result changes the static table.
    /// </summary>
    public static int[] getCurrentLolipopBonus()
    {
        if (GameState.iCurrentCharacter == 0)
        {
            return GameData.zzxLolipopBonus;
        }
        else if (GameState.iCurrentCharacter == 1)
        {
            return GameData.feifeiLolipopBonus;
        }
        else if (GameState.iCurrentCharacter == 2)
        {
            return GameData.crqLolipopBonus;
        }
        else if (GameState.iCurrentCharacter == 3)
        {
            return GameData.bobiLolipopBonus;
        }
        else if (GameState.iCurrentCharacter == 4)
        {
            return GameData.xddLolipopBonus;
        }
        return null;
    }

    /// <summary>
    /// Same index mapping as getCurrentLolipopBonus (2 is crq, 4 is xdd), and null outside 0 to 4.
    /// </summary>
    public static int[] getCurrentHPArray()
    {
        if (GameState.iCurrentCharacter == 0)
        {
            return GameData.zzxHP;
        }
        else if (GameState.iCurrentCharacter == 1)
        {
            return GameData.feifeiHP;
        }
        else if (GameState.iCurrentCharacter == 2)
        {
            return GameData.crqHP;
        }
        else if (GameState.iCurrentCharacter == 3)
        {
            return GameData.bobiHP;
        }
        else if (GameState.iCurrentCharacter == 4)
        {
            return GameData.xddHP;
        }
        return null;
    }

    /// <summary>
    /// Same mapping again, so a caller must have a character index from 0 to 4 before indexing the
    /// result.
    /// </summary>
    public static int[] getCurrentScoreArray()
    {
        if (GameState.iCurrentCharacter == 0)
        {
            return GameData.zzxScoreBonus;
        }
        else if (GameState.iCurrentCharacter == 1)
        {
            return GameData.feifeiScoreBonus;
        }
        else if (GameState.iCurrentCharacter == 2)
        {
            return GameData.crqScoreBonus;
        }
        else if (GameState.iCurrentCharacter == 3)
        {
            return GameData.bobiScoreBonus;
        }
        else if (GameState.iCurrentCharacter == 4)
        {
            return GameData.xddScoreBonus;
        }
        return null;
    }

    public static bool IsDailyAwardCollected(int day)
    {
        // The key is the day number followed by "dayaward", so day 3 uses "3dayaward"; any nonzero
        // value counts as collected.
        int c = PlayerPrefs.GetInt(day + "dayaward", 0);
        if (c != 0)
            return true;
        return false;
    }

    public static void CollectDailyAward(int day)
    {
        // There is no PlayerPrefs.Save here, so the flag reaches disk on the next Save call
        // elsewhere or when Unity writes prefs on quit.
        PlayerPrefs.SetInt(day + "dayaward", 1);
    }

    public static void ResetDailyAwardCollected(int day)
    {
        PlayerPrefs.SetInt(day + "dayaward", 0);
    }

    /// <summary>
    /// Returns -1 if under one full day has passed since the stored login time, and the stamp is
    /// left as it was. Returns 0 on first run or after a gap of two or more days, and the stamp is
    /// reset. After exactly one elapsed day it returns the stored day plus one, wrapping from 6
    /// back to 0. A stored "currentday" of 6 therefore yields 0. The day returned is stored as
    /// "currentday".
    /// </summary>
    public static int GetDay()
    {
        // The stamp is DateTime.ToBinary written as a decimal string, which long.Parse and
        // FromBinary turn back into a time below; a non-numeric stored value makes long.Parse
        // throw.
        string logintime = PlayerPrefs.GetString("logintime", string.Empty); ;
        int currentday = PlayerPrefs.GetInt("currentday", 0);
        if (logintime.Length == 0)
        {
            PlayerPrefs.SetString("logintime", DateTime.Now.ToBinary().ToString());
            PlayerPrefs.SetInt("currentday", 0);
            return 0;
        }
        else
        {
            DateTime dst = DateTime.FromBinary(long.Parse(logintime));

            // TimeSpan.Days truncates, so 47 hours gives 1 and 49 hours gives 2. Only the reset
            // and one-day branches move the stamp, so repeated calls inside a day keep measuring
            // from the same login.
            TimeSpan dts = DateTime.Now - dst;
            if (dts.Days > 1)
            {
                PlayerPrefs.SetString("logintime", DateTime.Now.ToBinary().ToString());
                PlayerPrefs.SetInt("currentday", 0);
                return 0;
            }
            else if (dts.Days == 1)
            {
                // Restamping to now means the next step needs another full 24 hours from this
                // call, not from a calendar boundary.
                PlayerPrefs.SetString("logintime", DateTime.Now.ToBinary().ToString());
                currentday++;
                if (currentday > 6)
                {
                    currentday = 0;
                }
                PlayerPrefs.SetInt("currentday", currentday);
                return currentday;
            }
            else {
                // If the device clock moved back, the span is negative, Days is zero or less, and
                // the result is also -1.
                return -1;

            }
        }
    }

    /// <summary>
    /// Returns true once per set of stored prefs: the first call writes 1 to "firstlogin" and later
    /// calls see it. There is no Save call here.
    /// </summary>
    public static bool IsFirstLogin() {
        int first = PlayerPrefs.GetInt("firstlogin", -1);
        if (first == -1)
        {
            PlayerPrefs.SetInt("firstlogin", 1);
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// The same one-shot pattern as IsFirstLogin, using "firstwuling".
    /// </summary>
    public static bool IsFirstShowWulingGuide()
    {
        int wuling = PlayerPrefs.GetInt("firstwuling", -1);
        if (wuling == -1)
        {
            PlayerPrefs.SetInt("firstwuling", 1);
            return true;
        }
        else
        {
            return false;
        }
    }

    public static void LoadPlayerInfo()
    {
        // These defaults apply when a key has never been stored, that is, on a first run.
        _LolipopNum = PlayerPrefs.GetInt("lolipopNum", 3000);
        _GoldEggNum = PlayerPrefs.GetInt("goldNum", 50);
        _EnergyNum = PlayerPrefs.GetInt("energyNum", 30);
        _Hudiejie = PlayerPrefs.GetInt("hudiejieNum", 0);
        _RMBPayed = PlayerPrefs.GetFloat("rmbpayed", 0.0f);

        if (bXMEanble == false)
        {
            GameState.iCurrentCharacter = PlayerPrefs.GetInt("currentcharacter", 0);

        }
        else
        {
            GameState.iCurrentCharacter = PlayerPrefs.GetInt("currentcharacter", 0);


        }

        // Reads the saved best score, replacing the field initializer.
        historyScore = PlayerPrefs.GetInt("history_score", 0);


        // Both helpers parse '|'-separated strings and throw on a stored string with too few or
        // non-numeric pieces, which would stop the rest of this method.
        LoadCharacterInfo();
        LoadBianshenInfo();

        iCurrentMaxGuanka = PlayerPrefs.GetInt("currentmaxguanka", 1);
        LoadSettings();
        LoadLibaoSetting();

    }

    public static void LoadLibaoSetting()
    {
        string libao = PlayerPrefs.GetString("LibaoSwitch", "1|1|1|1");
        string[] libaoArray = libao.Split(new char[] { '|' });
        // Fewer than four pieces leave the later slots as they were. The stored string can hold at
        // most four pieces, since sLibaoToggle has four slots.
        for (int i = 0; i < libaoArray.Length; i++)
        {
            sLibaoToggle[i] = libaoArray[i];
        }
    }

    public static void SetLibaoSetting(string s)
    {
        // s must hold at least four '|'-separated pieces. With fewer, the copy throws
        // IndexOutOfRangeException after filling the earlier slots and before the string is
        // stored. There is no Save call here.
        string[] libaoArray = s.Split(new char[] { '|' });
        if (libaoArray != null && libaoArray.Length > 0)
        {
            for (int i = 0; i < 4; i++)
            {
                sLibaoToggle[i] = libaoArray[i];
            }
            PlayerPrefs.SetString("LibaoSwitch", s);
        }
    }

    public static void LoadSettings()
    {
        int d = 1;
        // On the base pay channel, music and sound effects follow a single value and the saved
        // toggles are ignored. On Android that value is the billing SDK's music flag; on other
        // platforms d stays 1, so both are on.
        if (AnyPaySDK.PayToolkit.GetInstance().ChannelID == AnyPaySDK.ChannelID.BasePay)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                UnityEngine.Debug.Log("bmusic base " + CmBillingAndroid.Instance.IsMusicEnabled());
                if (CmBillingAndroid.Instance.IsMusicEnabled () == true)
                {
                    d = 1;
                   	

                }
                else
                {
                    d = 0;
                   

                }

            }
            if (d == 1)
            {
                SoundManager.bEnableMusic = true;
                SoundManager.bEnableSfx = true;
            }
            else
            {
                SoundManager.bEnableMusic = false;
                SoundManager.bEnableSfx = false;
            }


        }
        else
        {
            // On other channels each toggle is read separately with a default of 1; any stored
            // value other than 1 turns it off.
            int a = PlayerPrefs.GetInt("musictoggle", d);
            if (a == 1)
            {
                SoundManager.bEnableMusic = true;
            }
            else
            {
                SoundManager.bEnableMusic = false;
            }
            int b = PlayerPrefs.GetInt("sfxtoggle", d);
            if (b == 1)
            {
                SoundManager.bEnableSfx = true;
            }
            else
            {
                SoundManager.bEnableSfx = false;
            }
        }



        int c = PlayerPrefs.GetInt("leftattack", 1);
        if (c == 1)
        {
            bLeftAttackOp = true;
        }
        else
        {
            bLeftAttackOp = false;
        }

    }

    public static void LoadCharacterInfo()
    {
        string character = PlayerPrefs.GetString("character", "1|1|1|1|1");
        string[] characterArray = character.Split(new char[] { '|' });
        // Reads one piece per slot with Convert.ToInt32, so the stored string needs at least five
        // numeric pieces; extra pieces are ignored.
        for (int i = 0; i < characterOwned.Length; i++)
        {
            characterOwned[i] = Convert.ToInt32(characterArray[i]);
        }

    }
    public static void LoadBianshenInfo()
    {
        string bianshen = PlayerPrefs.GetString("bianshen", "1|1|1|1|1");
        string[] bianshenArray = bianshen.Split(new char[] { '|' });
        // Same parsing rule as LoadCharacterInfo, applied to the "bianshen" string.
        for (int i = 0; i < iCurrentBianshenLevels.Length; i++)
        {
            iCurrentBianshenLevels[i] = Convert.ToInt32(bianshenArray[i]);
        }

    }


    public static void SavePlayerInfo()
    {

        // Does not write "rmbpayed", "history_score", "expNum" or "activenessNum"; their setters
        // and SaveHistoryScore save those.
        PlayerPrefs.SetInt("lolipopNum", _LolipopNum);
        PlayerPrefs.SetInt("goldNum", _GoldEggNum);
        PlayerPrefs.SetInt("energyNum", _EnergyNum);
        PlayerPrefs.SetInt("hudiejieNum", _Hudiejie);

        PlayerPrefs.SetInt("currentcharacter", GameState.iCurrentCharacter);
        PlayerPrefs.SetInt("currentmaxguanka", iCurrentMaxGuanka);
        PlayerPrefs.Save();

        SaveCharacterInfo();
        // SaveBianshenInfo does not call Save itself. SaveSettings runs after it and its Save
        // flushes the "bianshen" string as well.
        SaveBianshenInfo();
        SaveSettings();

    }

    public static void SaveHistoryScore()
    {
        PlayerPrefs.SetInt("history_score", historyScore);
        PlayerPrefs.Save();
    }

    public static void SaveMaxGuanKa()
    {
        PlayerPrefs.SetInt("currentmaxguanka", iCurrentMaxGuanka);
        PlayerPrefs.Save();
    }

    public static void SavePropsInfo()
    {

        // Writes only the three currencies that SavePlayerInfo also writes, without the character,
        // stage or settings.
        PlayerPrefs.SetInt("lolipopNum", _LolipopNum);
        PlayerPrefs.SetInt("goldNum", _GoldEggNum);
        PlayerPrefs.SetInt("energyNum", EnergyNum);

        PlayerPrefs.Save();

    }

    public static void SaveSettings()
    {
        // Stored as 1 or 0, the form LoadSettings reads back. On the base pay channel LoadSettings
        // ignores the two sound keys.
        if (SoundManager.bEnableMusic == true)
        {
            PlayerPrefs.SetInt("musictoggle", 1);
        }
        else
        {
            PlayerPrefs.SetInt("musictoggle", 0);
        }

        if (SoundManager.bEnableSfx == true)
        {
            PlayerPrefs.SetInt("sfxtoggle", 1);
        }
        else
        {
            PlayerPrefs.SetInt("sfxtoggle", 0);
        }

        if (bLeftAttackOp == true)
        {
            PlayerPrefs.SetInt("leftattack", 1);
        }
        else
        {
            PlayerPrefs.SetInt("leftattack", 0);
        }

        PlayerPrefs.Save();

    }

    public static void SaveCharacterInfo()
    {
        string character = "";
        // Joins the values with '|' and no trailing separator, so {4,1,1,1,1} becomes "4|1|1|1|1",
        // the format LoadCharacterInfo parses.
        for (int i = 0; i < characterOwned.Length; i++)
        {
            character += characterOwned[i].ToString();
            if (i < (characterOwned.Length - 1))
            {
                character += "|";
            }
        }
        PlayerPrefs.SetString("character", character);
        PlayerPrefs.Save();
    }

    public static void SaveBianshenInfo()
    {
        string bianshen = "";
        for (int i = 0; i < GameData.iCurrentBianshenLevels.Length; i++)
        {
            bianshen += GameData.iCurrentBianshenLevels[i].ToString();
            if (i < (GameData.iCurrentBianshenLevels.Length - 1))
            {
                bianshen += "|";
            }
        }
        // There is no Save call here, so the string depends on a later PlayerPrefs.Save, as
        // SavePlayerInfo provides through SaveSettings.
        PlayerPrefs.SetString("bianshen", bianshen);
    }

    public static bool IsTutorialShowed(int id)
    {
        // One flag per id, for example id 2 uses "tutorial2"; SetTutorialShowed writes 1 and saves
        // at once.
        string tid = "tutorial" + id;
        int b = PlayerPrefs.GetInt(tid, 0);
        if (b == 0)
            return false;
        else
            return true;
    }

    public static void SetTutorialShowed(int id)
    {
        string tid = "tutorial" + id;
        PlayerPrefs.SetInt(tid, 1);
        PlayerPrefs.Save();
    }

    public static bool IsRankInfoUpdated()
    {
        int r = PlayerPrefs.GetInt("rankinfoupdated", 0);
        if (r == 0)
            return false;
        else
            return true;
    }

    public static void UpdatedRankInfo()
    {
        // There is no Save call here, unlike SetTutorialShowed.
        PlayerPrefs.SetInt("rankinfoupdated", 1);
    }

    public static List<Rank_info> LoadRankInfo(bool bdefault)
    {
        List<Rank_info> list = new List<Rank_info>();
        // bdefault gives a single placeholder row ranked 1 with score 0. Otherwise there are
        // always 30 rows, ranked 1 to 30, and each fills itself through DeserializeInfo after its
        // rank is set.
        if (bdefault)
        {
            Rank_info i = new Rank_info();
            i.rank = 1;
            i.nick_name = "小灰机";
            i.week_charactor_id = 0;
            i.week_charactor_lv = 1;
            i.week_score = 0;
            list.Add(i);
        }
        else
        {
            for (int j = 0; j < 30; j++)
            {
                Rank_info i = new Rank_info();
                i.rank = j + 1;
                i.DeserializeInfo();
                list.Add(i);
            }
        }
        return list;
    }

    public static void SaveRankInfo(List<Rank_info> list)
    {
        // Each entry writes itself; no PlayerPrefs.Save is called here.
        foreach (Rank_info info in list)
        {
            info.SerializeInfo();
        }
    }

    public static int GetFirstPass()
    {
        // Returns 0 until SaveFirstPass has stored 1.
        return PlayerPrefs.GetInt("firstPassAdventure", 0);
    }

    public static void SaveFirstPass()
    {
        PlayerPrefs.SetInt("firstPassAdventure", 1);
        PlayerPrefs.Save();
    }


    public static void SaveGameCode(string code)
    {
        // Appends to a '|'-separated list: nothing stored plus "A" gives "A", then adding "B"
        // gives "A|B". Duplicates are appended again, and there is no Save call.
        string gamecode = PlayerPrefs.GetString("gamegiftcode", string.Empty);
        if (gamecode.Length > 0)
        {
            gamecode += "|";
            gamecode += code;
        }
        else
        {
            gamecode += code;
        }
        PlayerPrefs.SetString("gamegiftcode", gamecode);
    }

    public static bool IsGameCodeUsed(string code)
    {
        string gamecode = PlayerPrefs.GetString("gamegiftcode", string.Empty);
        // Matches each stored piece exactly. A code that itself contains '|' is split when stored,
        // so it never matches here.
        string[] gamecodeArray = gamecode.Split(new char[] { '|' });
        for (int i = 0; i < gamecodeArray.Length; i++)
        {
            if (gamecodeArray[i].Equals(code))
            {
                return true;
            }
        }
        return false;
    }

}
