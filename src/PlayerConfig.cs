using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's characters, pets and power-ups, kept in PlayerPrefs. Get* return the stored
/// objects themselves; callers change them and then call a Save* method. GetCharacterAttribute and
/// GetPetAttribute set the level and recompute the level-dependent fields of the stored object.
/// </summary>
public static class PlayerConfig
{
	public static List<CharacterAttribute> players = new List<CharacterAttribute>();
	public static bool[] bPlayerOwned = new bool[5];
	public static List<PetAttribute> pets = new List<PetAttribute>();
	public static int iCurUsedPet = NO_PET;
	public static int iUserLevel = 1;
	public static string storeInfo;

	// Runner.LoadPet: an index past the pet list means no pet; GetPet gives a pet with no bonus for it.
	const int NO_PET = 13;
	static PetAttribute noPet;
	static List<PowerupItemAttribute> powerups = new List<PowerupItemAttribute>();

	static string[] characterNames = { "猪猪侠", "菲菲", "波比", "小呆呆", "超人强" };	// MainSceneUI.jueseName
	// Not in the files: unlock costs. FeiFei and CRQ are the RMB products FeiFei/CRQ (3 and 4 yuan, BaseThreePay and
	// MainPanel's "4元"); BOBI and XDD cost their last upgrade price in lollipops; ZZX is owned from the start.
	static int[] ownPriceTypes = { ConsumeType.FREE, ConsumeType.RMB, ConsumeType.LOLIPOP, ConsumeType.LOLIPOP, ConsumeType.RMB };
	static int[] ownPrices = { 0, 3, GameData.upgradePrice[2, 2], GameData.upgradePrice[3, 2], 4 };
	// Not in the files: skills. The five CharacterSkillType values go to the five ids in order; the values are
	// Runner's own numbers (a 5 s shield, rebirth with 0.5 of the HP).
	static float[] skillValues = { 0f, 0f, 5f, 0.5f, 5f };
	static string[] skillDesps = { "无", "连续跳跃", "开局免费保护5秒", "自动复活一次，恢复50%生命", "开局保护5秒" };

	// Pet id = index: Runner's prefab names; FanpaiPanel's FIRST_PET_CATEGORY_ID names (12 as LoadLevelAsync's tips call it).
	static string[] petImages = { "mogu", "tuzi", "xiaoji", "WhiteTurnip", "xiaodaishu", "woniu", "longmao", "yingwu", "xiaohuli", "qingwa", "yang", "qie", "shayu" };
	static string[] petNames = { "蘑菇", "兔子", "鸟鸟", "喵喵", "袋鼠", "蜗蜗", "猫猫", "呆呆", "狸狸", "呱呱", "咩咩", "企鹅", "鲨鱼队长" };
	// Not in the files except LoadLevelAsync's tips (shark: energy, sheep: long stamina, penguin: gold eggs on login).
	static int[] petBufTypes = { 2, 1, 4, 3, 2, 1, 5, 9, 2, 6, 7, 8, 3 };
	// Per PetBufType 1..9: bonus at the top level (fractions, else counts; the penguin's 20 gold eggs are in the tips)
	// and its text (MainSceneUI's comments); not otherwise in the files.
	static float[] petMaxBufs = { 0f, 0.5f, 0.5f, 0.5f, 2f, 500f, 0.5f, 0.5f, 20f, 0.5f };
	static string[] petBufDesps = { "", "棒棒糖加成", "分数加成", "体力恢复", "宝石+", "棒棒糖+", "每日登陆奖励加成", "体力消耗减少", "金蛋+", "治愈药水" };
	const int PET_MAX_LEVEL = 5;	// not in the files: five levels, priced by GameData.daojuPrice's four lollipop steps

	public static void LoadPlayerConfig()
	{
		players = new List<CharacterAttribute>();
		for (int i = 0; i < 5; i++)
		{
			CharacterAttribute c = new CharacterAttribute();
			c.id = i;
			c.name = characterNames[i];
			c.maxLevel = 4;	// GameData.upgradePrice has three upgrade prices per character
			c.ownPriceType = ownPriceTypes[i];
			c.ownPrice = ownPrices[i];
			c.specialSkillType = i;
			c.skillDesp = skillDesps[i];
			c.curSkillValue = c.nextSkillValue = c.maxSkillValue = skillValues[i];
			c.isWulingUnLock = PlayerPrefs.GetInt("pc_wuling" + i, 0) == 1;
			players.Add(c);
			// Stored level, 0 while the character is not owned.
			int level = PlayerPrefs.GetInt("pc_character" + i, i == 0 ? 1 : 0);
			bPlayerOwned[i] = level > 0;
			c.isLocked = level == 0;
			GetCharacterAttribute(i, level);
		}

		pets = new List<PetAttribute>();
		for (int i = 0; i < NO_PET; i++)
		{
			PetAttribute p = new PetAttribute();
			p.id = i;
			p.imagename = petImages[i];
			p.displayName = petNames[i];
			p.classStr = i < 4 ? "c" : i < 8 ? "b" : "a";	// FanpaiPanel.firstPetFactor: 0.06, 0.04, 0.02
			p.maxLevel = PET_MAX_LEVEL;
			p.ownType = ConsumeType.GACHA;
			p.bufType = petBufTypes[i];
			p.bufDesp = petBufDesps[p.bufType];
			p.maxbuf = petMaxBufs[p.bufType];
			// Stored level, 0 while the pet is locked.
			int level = PlayerPrefs.GetInt("pc_pet" + i, 0);
			p.isLocked = level == 0;
			pets.Add(p);
			GetPetAttribute(i, level);
		}
		noPet = new PetAttribute();
		noPet.id = NO_PET;
		noPet.isLocked = true;
		iCurUsedPet = PlayerPrefs.GetInt("pc_curpet", NO_PET);

		powerups = new List<PowerupItemAttribute>();
		for (int i = 0; i <= PowerupItemAttribute.POWERUP_CLEARENEMY; i++)
		{
			PowerupItemAttribute item = new PowerupItemAttribute();
			item.id = i;
			item.SetName(i);
			item.count = PlayerPrefs.GetInt("pc_powerup" + i, 0);
			powerups.Add(item);
		}
		// Runner adds it as flat HP; its comment's example is a 50 bonus.
		GetPowerupItem(PowerupItemAttribute.POWERUP_EXTRABLOOD).bufValue = 50f;

		iUserLevel = PlayerPrefs.GetInt("pc_userlevel", 1);
		// GameData saves these two but does not load them; the user level's progress needs them.
		GameData.ExpNum = PlayerPrefs.GetInt("expNum", 0);
		GameData.ActivenessNum = PlayerPrefs.GetInt("activenessNum", 0);
	}

	public static void SavePlayerConfig()
	{
		SaveCharactersConfig();
		SavePetConfig();
		SavePowerupsConfig();
		PlayerPrefs.SetInt("pc_userlevel", iUserLevel);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// A character counts as owned when either bPlayerOwned or an unlocked isLocked says so.
	/// </summary>
	public static void SaveCharactersConfig()
	{
		for (int i = 0; i < players.Count; i++)
		{
			bool owned = bPlayerOwned[i] || !players[i].isLocked;
			PlayerPrefs.SetInt("pc_character" + i, owned ? Mathf.Max(players[i].curLevel, 1) : 0);
			PlayerPrefs.SetInt("pc_wuling" + i, players[i].isWulingUnLock ? 1 : 0);
		}
		PlayerPrefs.Save();
	}

	public static void SavePetConfig()
	{
		foreach (PetAttribute p in pets)
		{
			PlayerPrefs.SetInt("pc_pet" + p.id, p.isLocked ? 0 : Mathf.Max(p.level, 1));
		}
		PlayerPrefs.SetInt("pc_curpet", iCurUsedPet);
		PlayerPrefs.Save();
	}

	public static void SavePowerupsConfig()
	{
		foreach (PowerupItemAttribute item in powerups)
		{
			PlayerPrefs.SetInt("pc_powerup" + item.id, item.count);
		}
		PlayerPrefs.Save();
	}

	public static CharacterAttribute GetCharacter(int id)
	{
		return players[id];
	}

	/// <summary>
	/// Sets character id to level (kept within 1..maxLevel) and fills its values for that level, the
	/// next one and the cap, and the price of the next upgrade (0 at the cap). HP is GameData's hearts
	/// times 100 (Runner's example is 100 HP); the buffs are GameData's percentages as fractions.
	/// </summary>
	public static CharacterAttribute GetCharacterAttribute(int id, int level)
	{
		CharacterAttribute c = players[id];
		int[][] hp = { GameData.zzxHP, GameData.feifeiHP, GameData.bobiHP, GameData.xddHP, GameData.crqHP };
		int[][] lolipop = { GameData.zzxLolipopBonus, GameData.feifeiLolipopBonus, GameData.bobiLolipopBonus, GameData.xddLolipopBonus, GameData.crqLolipopBonus };
		int[][] score = { GameData.zzxScoreBonus, GameData.feifeiScoreBonus, GameData.bobiScoreBonus, GameData.xddScoreBonus, GameData.crqScoreBonus };
		c.curLevel = Mathf.Clamp(level, 1, c.maxLevel);
		int cur = c.curLevel - 1, next = Mathf.Min(c.curLevel, c.maxLevel - 1), max = c.maxLevel - 1;
		c.curHP = hp[id][cur] * 100;
		c.nextHP = hp[id][next] * 100;
		c.maxHP = hp[id][max] * 100;
		c.curLolipopBuf = lolipop[id][cur] / 100f;
		c.nextLolipopBuf = lolipop[id][next] / 100f;
		c.maxLolipopoBuf = lolipop[id][max] / 100f;
		c.curScoreBuf = score[id][cur] / 100f;
		c.nextScoreBuf = score[id][next] / 100f;
		c.maxScoreBuf = score[id][max] / 100f;
		c.upgradePriceType = ConsumeType.LOLIPOP;
		c.upgradPrice = c.curLevel < c.maxLevel ? GameData.upgradePrice[id, cur] : 0;
		return c;
	}

	public static void UpgradeCharacter(int id, int newLevel)
	{
		GetCharacterAttribute(id, newLevel);
	}

	public static void UnlockCharacter(int id)
	{
		CharacterAttribute c = players[id];
		c.isLocked = false;
		bPlayerOwned[id] = true;
		GetCharacterAttribute(id, Mathf.Max(c.curLevel, 1));
	}

	public static PetAttribute GetPet(int id)
	{
		return id >= 0 && id < pets.Count ? pets[id] : noPet;
	}

	/// <summary>
	/// Sets pet id to level (kept within 1..maxLevel; 0 while locked): its bonus grows evenly to maxbuf at the top
	/// level, and the next upgrade costs GameData.daojuPrice[0, level-1] lollipops (0 at the top).
	/// </summary>
	public static PetAttribute GetPetAttribute(int id, int level)
	{
		PetAttribute p = pets[id];
		p.level = Mathf.Clamp(level, 1, p.maxLevel);
		float cur = p.maxbuf * p.level / p.maxLevel, next = p.maxbuf * Mathf.Min(p.level + 1, p.maxLevel) / p.maxLevel;
		int t = p.bufType;
		if (t == PetBufType.LOLIPOPBUF) { p.curLolipopbuf = cur; p.nextLolipopbuf = next; }
		else if (t == PetBufType.SCOREBUF) { p.curScorebuf = cur; p.nextScorebuf = next; }
		else if (t == PetBufType.ENERGYBUF) { p.curEnergyBuf = cur; p.nextEnergyBuf = next; }
		else if (t == PetBufType.EXTRAGETBUF) { p.curExtraGem = cur; p.nextExtrGem = next; }
		else if (t == PetBufType.DAILYLOGIN_LOLIPOP_BUF) { p.curDailyLoginLolipop = cur; p.nextDailyLoginLolipop = next; }
		else if (t == PetBufType.DAILYLOGIN_BUF) { p.curDailyLoginBuf = cur; p.nextDailyLoginBuf = next; }
		else if (t == PetBufType.ENERGY_SLOW_BUF) { p.curSlowEnergy = cur; p.nextSlowEnergy = next; }
		else if (t == PetBufType.GOLDEGG_BUF) { p.curDailyLoginEgg = cur; p.nextDailyLognEgg = next; }
		else if (t == PetBufType.XUEPING_BUF) { p.curXuepingBuf = cur; p.nextXuepingBuf = next; }
		p.upgradePriceType = ConsumeType.LOLIPOP;
		p.upgradPrice = p.level < p.maxLevel ? GameData.daojuPrice[0, p.level - 1] : 0;
		// A locked pet holds the stored 0, so that an unlock (RewardPanelV2's level++) gives level 1.
		if (p.isLocked) p.level = 0;
		return p;
	}

	public static int[] GetOwnedPetId()
	{
		List<int> ids = new List<int>();
		foreach (PetAttribute p in pets)
		{
			if (!p.isLocked)
			{
				ids.Add(p.id);
			}
		}
		return ids.ToArray();
	}

	/// <summary>
	/// Ids 0..6 (PowerupItemAttribute.POWERUP_*); null for any other id.
	/// </summary>
	public static PowerupItemAttribute GetPowerupItem(int id)
	{
		return id >= 0 && id < powerups.Count ? powerups[id] : null;
	}

	/// <summary>
	/// Sets the stock to count (callers pass the new total) and saves it at once.
	/// </summary>
	public static void UpdatePowerupItem(int id, int count)
	{
		PowerupItemAttribute item = GetPowerupItem(id);
		if (item != null)
		{
			item.count = count;
			SavePowerupsConfig();
		}
	}
}
