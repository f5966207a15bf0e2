/*
 * Buff-type IDs 1 to 9 that getcurBufValue compares against; they are mutable statics, not const,
 * so they cannot be switch case labels.
 */
using UnityEngine;

public class PetBufType  
{
	public static int		LOLIPOPBUF		= 1;
	public static int 		SCOREBUF		= 2;
	public static int		ENERGYBUF		= 3;
	public static int       EXTRAGETBUF     = 4;
	public static int       DAILYLOGIN_LOLIPOP_BUF = 5;
	public static int       DAILYLOGIN_BUF  = 6; 
	public static int       ENERGY_SLOW_BUF = 7;
    public static int       GOLDEGG_BUF = 8;
    public static int       XUEPING_BUF = 9;

}
