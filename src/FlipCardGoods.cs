/*
 * Plain holder for one flipped card's contents: lolipop and gold egg amounts, plus pet and powerup
 * int lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlipCardGoods {

	public static int FIRST_LOLIPOP = 0;
	public static int FIRST_GOLDEGG = 1;
	public static int FIRST_POWERUP = 2;
	public static int FIRST_PET = 3;

	public int cardid;
	public int lolipop;
	public int goldegg;
	public List<int> petlst = new List<int>();
	public List<int> powerlst = new List<int>();
}
