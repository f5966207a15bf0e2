/*
 * Holds one pet's display, purchase, upgrade and buff data, with paired current and next values
 * for each buff kind. getcurBufValue maps a PetBufType ID to the matching current-value field, and
 * GetClassStr maps the one-letter tier code to a sprite name.
 */
using UnityEngine;

public class PetAttribute  
{
	//base
	public bool isLocked;
	public int		id;		//宠物ID
	public string 	imagename;	//对应UIAtlas的Name
	public string	displayName;	//宠物的名字	
	public string 	classStr;	//表示第几个档次的宠物
	
	public int 		level;	//宠物的等级
	public int 		maxLevel;	//宠物满级的等级
	//购买宠物的方式，如果为0表示可以购买
	public int 		ownType;
	public int 		ownPrice;

	//强化
	public int 		upgradePriceType;
	public int 		upgradPrice;

	//如果只有一个buf
	public int 		bufType;
	public string	bufDesp;
	public float 	maxbuf;
	public float  curScorebuf;
	public float nextScorebuf;
	public float  curLolipopbuf;
	public float nextLolipopbuf;
	public float  curSlowEnergy;
	public float  nextSlowEnergy;
	public float  curExtraGem;
	public float nextExtrGem;
	public float  curDailyLoginLolipop;
	public float nextDailyLoginLolipop;
	public float  curDailyLoginBuf;
	public float  nextDailyLoginBuf;
	public float  curEnergyBuf;
	public float nextEnergyBuf;

    public float curDailyLoginEgg;
    public float nextDailyLognEgg;

    public float curXuepingBuf;
    public float nextXuepingBuf;

	const string	class_a		= "chongwu_class_a";
	const string	class_b		= "chongwu_class_b";
	const string	class_c		= "chongwu_class_c";
	const string	class_s		= "chongwu_class_s";

	/// <summary>
	/// Uses an if chain because PetBufType IDs are static fields, not constants, so they cannot be
	/// case labels. Any ID outside 1 to 9 falls back to curLolipopbuf, e.g. type 0 returns the same
	/// value as LOLIPOPBUF.
	/// </summary>
	public float getcurBufValue(int type)
	{
		if(type == PetBufType.LOLIPOPBUF)
		{
			return curLolipopbuf;
		}
		if(type == PetBufType.SCOREBUF)
		{
			return curScorebuf;
		}
		if(type == PetBufType.ENERGYBUF)
		{
			return curEnergyBuf;
		}

		if(type == PetBufType.EXTRAGETBUF)
		{
			return curExtraGem;
		}
		
		if(type == PetBufType.DAILYLOGIN_LOLIPOP_BUF)
		{
			return curDailyLoginLolipop;
		}
		
		if(type == PetBufType.DAILYLOGIN_BUF)
		{
			return curDailyLoginBuf;
		}
		
		if(type == PetBufType.ENERGY_SLOW_BUF)
		{
			return curSlowEnergy;
		}

        if (type == PetBufType.GOLDEGG_BUF)
        {
            return curDailyLoginEgg;
        }

        if (type == PetBufType.XUEPING_BUF)
        {
            return curXuepingBuf;
        }
		
		return curLolipopbuf;
	}

	public string 	GetClassStr()
	{
		// classStr must be non-null because Equals is called on it. Matching is case-sensitive,
		// and any code other than a, b, c or s returns null.
		if(classStr.Equals("a"))
		{	
			return  class_a;
		}
		
		if(classStr.Equals("b"))
		{	
			return  class_b;			
		}
		
		if(classStr.Equals("c"))
		{	
			return  class_c;			
		}
		
		if(classStr.Equals("s"))
		{	
			return  class_s;			
		}
		return null;  
	}
}
