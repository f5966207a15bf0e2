/*
 * Defines gift packs and grants them. SetLiabao fills a pack's currencies, characters, pets and
 * powerups from its type, and reads from PlayerPrefs how often the pack was bought.
 * OnLibaoRecieved then adds the currencies to GameData, unlocks or levels each listed character
 * and pet, adds powerup counts and stores the raised purchase count. GetRandom2 supplies the
 * random pet set for the pets pack.
 */
using UnityEngine;
using System.Collections.Generic;

public class LibaoAttribute {
	
	private static string LIBAOPREFIX = "libao_";
	
	public static int LIBAO_SHOUCHONG = 3;		//首冲
	public static int LIBAO_XINSHOU = 4;		//新手
	public static int LIBAO_POWERUPS = 5;		//道具礼包
	public static int LIBAO_PETS = 2;		//10连抽
	public static int LIBAO_RES = 1;			//资源礼包
	public static int LIBAO_SUPER = 0;	//超级解锁礼包
	public static int LIBAO_DAIMENG = 7;	//呆萌角色礼包（舒芙蕾，泡芙妹子）
	public static int LIBAO_ZHUANGB = 8;	//装逼角色礼包（橙香椒盐）
	public static int LIBAO_CHAR_MAX_UPGRADE = 6;	//最大角色礼包（和谐模式解锁扭蛋池）
	
	public int type;	//类型
	public int lolipopCount;	//棒棒糖数量
	public int goldeggCount;	//金蛋数量
	public int energyCount; //体力数量
	public string imageName;	//礼包界面上的图片名称
	public List<int> characterlst;	//角色id列表
	public List<int> petlist;	//宠物id列表
	public Dictionary<int, int> powerups;	//道具id和道具数量对应表
	public string name;	//礼包名称
	
	//购买后的标识
	public bool owned = false;	//是否买过，保存在querybought
	public int count = 0;	//被购买的总数，保存在本地
	
	/// <summary>
	/// Fields a type does not set keep their defaults (0 or null), and OnLibaoRecieved skips those.
	/// LIBAO_POWERUPS gets no imageName or name, and LIBAO_CHAR_MAX_UPGRADE has no branch, so only
	/// type and count are filled.
	/// </summary>
	public void SetLiabao(int type) {
		this.type = type;
		if (type == LIBAO_SHOUCHONG) {
			this.lolipopCount = 3888;
			this.goldeggCount = 68;
			this.petlist = new List<int>();
			this.petlist.Add(8);
			this.powerups = new Dictionary<int, int>();
			this.powerups.Add(PowerupItemAttribute.POWERUP_EXTRABLOOD, 5);
			this.powerups.Add(PowerupItemAttribute.POWERUP_KAIJUCHONGCI,5);
			this.powerups.Add(PowerupItemAttribute.POWERUP_SIWANGCHONGCI, 5);
			this.imageName = "libao_content_shouchong";
			this.name = "首冲礼包";
		} else if (type == LIBAO_XINSHOU) {
			this.lolipopCount = 888;
			this.goldeggCount = 68;
			this.powerups = new Dictionary<int, int>();
			this.powerups.Add(PowerupItemAttribute.POWERUP_XUEPING, 2);
			this.powerups.Add(PowerupItemAttribute.POWERUP_CLEARENEMY,2);
			this.imageName = "libao_content_xinshou";
			this.name = "新手礼包";
		} else if (type == LIBAO_POWERUPS) {
			this.goldeggCount = 30;
			this.powerups = new Dictionary<int, int>();
			this.powerups.Add(PowerupItemAttribute.POWERUP_XUEPING, 5);
			this.powerups.Add(PowerupItemAttribute.POWERUP_CLEARENEMY,10);
		} else if (type == LIBAO_PETS) {
			this.lolipopCount = 3888;
			// Five distinct pet ids from 0 to 12, redrawn on each call, so a pack's pets can
			// differ between SetLiabao calls.
			int[] petIds = GetRandom2(0, 13, 5);
			this.petlist = new List<int>();
			for (int i = 0; i < petIds.Length; i++) {
				this.petlist.Add(petIds[i]);
			}
			this.imageName = "libao_content_pets";
			this.name = "宠物礼包";
		} else if (type == LIBAO_RES) {
			this.lolipopCount = 2888;
			this.goldeggCount = 248;
			this.energyCount = 10;
			this.powerups = new Dictionary<int, int>();
			this.powerups.Add(PowerupItemAttribute.POWERUP_KAIJUCHONGCI, 15);
			this.powerups.Add(PowerupItemAttribute.POWERUP_SIWANGCHONGCI, 15);
			this.powerups.Add(PowerupItemAttribute.POWERUP_EXTRABLOOD, 15);
			this.imageName = "libao_content_res";
			this.name = "超级补给礼包";
		} else if (type == LIBAO_SUPER) {
			this.characterlst = new List<int>();
			for (int i = 0; i < 5; i++) {
				this.characterlst.Add(i);
			}
			this.petlist = new List<int>();
			this.petlist.Add(12);
			this.goldeggCount = 80;
			this.powerups = new Dictionary<int, int>();
			this.powerups.Add(PowerupItemAttribute.POWERUP_KAIJUCHONGCI, 5);
			this.powerups.Add(PowerupItemAttribute.POWERUP_SIWANGCHONGCI, 5);
			this.powerups.Add(PowerupItemAttribute.POWERUP_EXTRABLOOD, 5);
			this.imageName = "libao_content_super";
			this.name = "超级解锁礼包";
		} else if (type == LIBAO_DAIMENG) {
			this.characterlst = new List<int>();
			this.characterlst.Add(1);
			this.characterlst.Add(3);
			this.goldeggCount = 188;
			this.powerups = new Dictionary<int, int>();
			this.powerups.Add(PowerupItemAttribute.POWERUP_XUEPING, 10);
			this.powerups.Add(PowerupItemAttribute.POWERUP_CLEARENEMY,10);
			this.imageName = "libao_content_daimeng";
			this.name = "呆萌角色礼包";
		} else if (type == LIBAO_ZHUANGB) {
			this.characterlst = new List<int>();
			this.characterlst.Add(2);
			this.characterlst.Add(4);
			this.goldeggCount = 128;
			this.powerups = new Dictionary<int, int>();
			this.powerups.Add(PowerupItemAttribute.POWERUP_XUEPING, 5);
			this.powerups.Add(PowerupItemAttribute.POWERUP_CLEARENEMY, 5);
			this.imageName = "libao_content_zhuangb";
			this.name = "装逼角色礼包";
		}
		
		// The key is libao_ plus the type, for example libao_3; a missing key means 0 purchases,
		// and owned stays false.
		count = PlayerPrefs.GetInt(LIBAOPREFIX + type.ToString(), 0);
		if (count > 0) {
			owned = true;
		}
	}
	
	public void OnLibaoRecieved() {
		// Each currency is added only when positive, so a pack without it leaves GameData
		// untouched.
		if (goldeggCount > 0) {
			GameData.GoldEggNum += goldeggCount;
		}
		if (lolipopCount > 0) {
			GameData.LolipopNum += lolipopCount;
		}
		if (energyCount > 0) {
			GameData.EnergyNum += energyCount;
		}
		if (characterlst != null && characterlst.Count > 0) {
			foreach (int cid in characterlst) {
				CharacterAttribute ca = PlayerConfig.GetCharacter(cid);
				// A locked character is unlocked at level 1; an unlocked one gains a level unless
				// it is already at maxLevel, in which case it gets nothing.
				if (ca.isLocked) {
					ca.isLocked = false;
					ca.curLevel = 1;
					PlayerConfig.GetCharacterAttribute(cid, 1);
				} else {
					if (ca.curLevel < ca.maxLevel) {
						ca.curLevel = ca.curLevel + 1;
						PlayerConfig.GetCharacterAttribute(cid, ca.curLevel);
					}
				}
			}
		}
		if (petlist != null && petlist.Count > 0) {
			foreach (int pid in petlist) {
				PetAttribute pa = PlayerConfig.GetPet(pid);
				if (pa.isLocked) {
					pa.isLocked = false;
					pa.level = 1;
					PlayerConfig.GetPetAttribute(pid, 1);
				} else {
					if (pa.level < pa.maxLevel) {
						pa.level = pa.level + 1;
						PlayerConfig.GetPetAttribute(pid, pa.level);
					}
				}
				// Runs once per pet, after that pet's change.
				PlayerConfig.SavePetConfig();
			}
		}
		if (powerups != null && powerups.Count > 0) {
			foreach (KeyValuePair<int, int> kvp in powerups) {
				PowerupItemAttribute pia = PlayerConfig.GetPowerupItem(kvp.Key);
				// Adds to the current stock: owning 3 and receiving 5 stores 8.
				int pcount = kvp.Value + pia.count;
				PlayerConfig.UpdatePowerupItem(kvp.Key, pcount);
			}
		}
		// The raised count goes to PlayerPrefs without Save and without setting owned here; owned
		// follows on the next SetLiabao.
		count = count + 1;
		PlayerPrefs.SetInt(LIBAOPREFIX + type.ToString(), count);
	}
	
	/// <summary>
	/// Draws count distinct values from minValue to minValue+poolSize-1. Each pick is replaced by
	/// the last unpicked value, so nothing repeats; count above poolSize throws.
	/// </summary>
	public static int[] GetRandom2(int minValue, int poolSize, int count) {
		int[] buff = new int[poolSize];
		for (int i = 0; i < poolSize; i++) buff[i] = i + minValue;
		int[] r = new int[count];
		
		int pRange = poolSize;
		for (int i = 0; i < count; i++) {
			int n = Random.Range(0, pRange);
			r[i] = buff[n];
			// Example with minValue 0 and poolSize 4: buff is [0,1,2,3]. Drawing n = 1 returns 1,
			// copies 3 into slot 1 and shrinks the range to 3, leaving [0,3,2] to draw from.
			buff[n] = buff[--pRange];
		}
		return r;
	}
}
