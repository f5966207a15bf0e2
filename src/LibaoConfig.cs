/*
 * Keeps a static list of gift-pack records and picks which pack IDs each screen should offer. Init
 * must run first, because every lookup reads that list through GetLibao or by index. The pickers
 * read each record's owned flag to skip packs already bought. They treat 99 as a request for an
 * automatic choice and use UnityEngine.Random to break ties.
 */
using UnityEngine;  
using System.Collections.Generic;  

public class LibaoConfig  
{  
	/// <summary>
	/// Init fills this in ID order, so entry i was built with SetLiabao(i); GetLibaoIDsInMainScene
	/// relies on that index-to-ID match.
	/// </summary>
	private static List<LibaoAttribute> libaolst = new List<LibaoAttribute>();

    /// <summary>
    /// Appends without clearing, so a second call adds nine more records, while GetLibao keeps
    /// returning the first match.
    /// </summary>
    public static void Init()
    {
        for (int i = 0; i < 9; ++i)
        {
			LibaoAttribute attr = new LibaoAttribute();
            attr.SetLiabao(i);
			libaolst.Add(attr);
        }
    }

	/// <summary>
	/// Does a linear search on type and re-runs SetLiabao on the match before returning it. It
	/// returns null when nothing matches, including before Init.
	/// </summary>
	public static LibaoAttribute GetLibao(int type)
    {
		foreach (LibaoAttribute attr in libaolst)
        {
            if (attr.type == type)
            {
                attr.SetLiabao(type);
				return attr;
            }
        }
		return null;
    }

	/*1在关卡之间弹出（玻璃杯精灵和基础资源礼包只能二选一）*/
	public static int[] GetLibaoIDForLevelScene(int type)
    {
        // 99 asks for an automatic pick; Random.Range with int bounds excludes the upper bound, so
        // s is 0 or 1.
        if (type == 99)
        {
            int[] libaoId = { LibaoAttribute.LIBAO_RES, LibaoAttribute.LIBAO_XINSHOU };
            int s = Random.Range(0, 2);
            return new int[] { libaoId[s] };
        }
        return new int[] { type };
    }

	public static int[] GetLibaoIDForMainScene(int type)
	{
        if (type == 99)
        {
            LibaoAttribute attr1 = GetLibao(LibaoAttribute.LIBAO_DAIMENG);
            LibaoAttribute attr2 = GetLibao(LibaoAttribute.LIBAO_ZHUANGB);
            // Reads owned directly, so a null from GetLibao, as before Init, throws here.
            if (!attr1.owned && !attr2.owned)
            {
                int[] libaoId = { LibaoAttribute.LIBAO_DAIMENG, LibaoAttribute.LIBAO_ZHUANGB };
                int s = Random.Range(0, 2);
                return new int[] { libaoId[s] };
            }
            else if (!attr1.owned)
            {
                return new int[] { LibaoAttribute.LIBAO_DAIMENG };
            }
            else if (!attr2.owned)
            {
                return new int[] { LibaoAttribute.LIBAO_ZHUANGB };
            }
            else
            {
                // Both packs are owned here, so s is 1 or 2 and is returned as a pack ID
                // unchanged.
                int s = Random.Range(1, 3);
                return new int[] { s };
            }
        }
		return new int[] { type };
	}

	public static int[] GetLibaoIDsInMainScene()
	{
        int count = 0;
        List<int> arr = new List<int>();
        for (int i = 0; i < 6; ++i)
        {
            // Caps the result at three IDs; later indices are skipped rather than ending the loop.
            if (count >= 3)
                continue;

            // XINSHOU and SUPER are listed only while unowned, and RES and PETS always; any index
            // from 0 to 5 matching none of these is skipped.
            if (i == LibaoAttribute.LIBAO_XINSHOU)
            {
                if (!libaolst[i].owned)
                {
                    arr.Add(i);
                    count++;
                }
            }
            else if (i == LibaoAttribute.LIBAO_SUPER)
            {
                if (!libaolst[i].owned)
                {
                    arr.Add(i);
                    count++;
                }
            }
            else if (i == LibaoAttribute.LIBAO_RES)
            {
                arr.Add(i);
                count++;
            }
            else if (i == LibaoAttribute.LIBAO_PETS)
            {
                arr.Add(i);
                count++;
            }
        }
        // Returns null, not an empty array, when nothing qualifies.
        if (arr.Count > 0)
        {
			return arr.ToArray();
        }
		return null;
	}

	/*30结算界面，失败界面超值礼包（仅是否购买超值礼包交本）*/
	public static bool IsShowSuperLibaoIcon()
	{
        LibaoAttribute attr = GetLibao(LibaoAttribute.LIBAO_SUPER);
		if (attr.owned)
		{
			return false;
		}
		return true;
	}

	public static int ShowPetLibaoInGacha()
	{
		return LibaoAttribute.LIBAO_PETS;
	}

	public static int GetSuperLibaoID()
    {
        return LibaoAttribute.LIBAO_SUPER;
    }

	public static int GetResLibaoID()
    {
        return LibaoAttribute.LIBAO_RES;
    }

	public static int GetPetLibaoID()
    {
        return LibaoAttribute.LIBAO_PETS;
    }

	public static int GetLibaoInResultAndFailScene()
    {
		// idx is 0 or 1, so this picks the super or pet pack; once the super pack is owned, the
		// pet pack is always returned.
		if (IsShowSuperLibaoIcon())
        {
            int[] libaos = new int[3] { LibaoAttribute.LIBAO_SUPER, LibaoAttribute.LIBAO_PETS, LibaoAttribute.LIBAO_CHAR_MAX_UPGRADE };
            int idx = Random.Range(0, 2);
            return libaos[idx];
        }
        int[] libaos2 = new int[2] { LibaoAttribute.LIBAO_PETS, LibaoAttribute.LIBAO_CHAR_MAX_UPGRADE };
        return libaos2[0];
    }

	/*必买装备（神杯＞主角装备＞翅膀）*/
	public static int GetLibaoIDForMainPanel()
	{
        int neededLibaoId = LibaoAttribute.LIBAO_RES;
		int[] arr = new int[]{ LibaoAttribute.LIBAO_ZHUANGB, LibaoAttribute.LIBAO_DAIMENG, LibaoAttribute.LIBAO_PETS };
		// Returns the first unowned pack in array order, e.g. ZHUANGB owned and DAIMENG not gives
		// DAIMENG; with all three owned it falls back to RES.
		for (int i = 0; i < arr.Length; ++i)
        {
			LibaoAttribute attr = GetLibao(arr[i]);
            if (!attr.owned)
            {
                neededLibaoId = arr[i];
                break;
            }                
        }
        return neededLibaoId;
    }
}
