using UnityEngine;

/// <summary>
/// Plain data for one character; the cur, next and max fields hold the value at the current level,
/// the next level and the cap.
/// </summary>
public class CharacterAttribute {
	public const int ID_ZZX = 0, ID_FEIFEI = 1, ID_BOBI = 2, ID_XDD = 3, ID_CRQ = 4;
	
	public bool isLocked;	//解锁
	public string name;	//名称
	public int id;	//id
	public int maxLevel;	//最大等级
	public int curLevel;	//当前等级
	public int ownPriceType;
	/// <summary>
	/// Must stay the same each time it is read, because the check of whether enough has been paid
	/// relies on it.
	/// </summary>
	public int ownPrice;	//未拥有时的价格（每次价格必须一样，不然判断买的是否够了会出错）
	public int upgradPrice;	//升级价格
	public int upgradePriceType;

	public int curHP;	//当前HP
	public int nextHP;	//下一等级的HP
	public int maxHP;	//血量上限

	public float curLolipopBuf;	//当前吃棒棒糖的buf
	public float nextLolipopBuf;	//下一等级吃棒棒糖的buf
	public float maxLolipopoBuf;	//吃棒棒糖buf上限
	public float curScoreBuf;	//当前分数buf
	public float nextScoreBuf;	//下一等级分数buf
	public float maxScoreBuf;	//最大分数buf

	public int specialSkillType;	//特殊技能类型
	public string skillDesp;	//特殊技能描述
	public float maxSkillValue;	//最大技能值
	public float curStartCraneTime;	//当前时间（开场xxx秒升天）
	public float nextStartCraneTime;	//下一等级时间（开场xxx秒升天）
	public float curMagnetTime;	//当前吸铁石使用时间
	public float nextMagnetTime;	//下一等级用时
	public float curRebornHP;	//当前重生数值
	public float nextRebornHP;	//下一等级重生数值
	public float curProtectionTime;	//当前保护时间（保护时间）
	public float nextProtectionTime;	//下一等级保护时间
	public float curSkillValue;	//当前特殊技能值
	public float nextSkillValue;	//下一等级特殊技能值

	public bool isWulingUnLock;
}
