/// <summary>
/// Power-up ids as the flip cards name them; each equals its PowerupItemAttribute.POWERUP_* id.
/// </summary>
public enum PowerupItem
{
	ZHUFU = 0,
	EXTRABLOOD = 1,
	PROTECT = 2,	// 开局冲刺, POWERUP_KAIJUCHONGCI
	CHONGCI = 3,	// 死亡冲刺, POWERUP_SIWANGCHONGCI
	CITIE = 4,
	XUEPING = 5,
	CLEARENEMY = 6
}
