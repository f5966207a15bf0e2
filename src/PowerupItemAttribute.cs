/*
 * Describes one powerup by its id, display name, sprite name, buff type and value, stock count and
 * an in-use flag. SetName fills name and imageName from an id whose values 1 to 6 match the
 * POWERUP_ constants.
 */
using UnityEngine;

//PowerupItemAttribute
public class PowerupItemAttribute 
{

	public static int 	POWERUP_ZHUFU_SCORE			= 1;
	public static int 	POWERUP_ZHUFU_LOLIPOP		= 2;
	/// <summary>
	/// Has no initializer, so it stays 0, which is the id SetName handles without a sprite.
	/// </summary>
	public static int   POWERUP_ZHUFU;
	
	public int id;
	public string name;
	public string imageName;
	public float bufValue;
	public int bufType;
	public int count;
	public bool bUse;
	
	public static int POWERUP_EXTRABLOOD	= 1;
	public static int POWERUP_KAIJUCHONGCI	= 2;
	public static int POWERUP_SIWANGCHONGCI	= 3;
	public static int	POWERUP_CITIE		= 4;
	public static int	POWERUP_XUEPING		= 5;
	public static int	POWERUP_CLEARENEMY	= 6;
	
	public void SetName(int id)
	{
		// Id 0 sets only the name and returns, so imageName keeps its old value; ids outside 0 to
		// 6 change neither field.
		if(id == 0)
		{
			name = "祝福";
			return;
		}
		else if(id == 1)
		{
			name = "额外血量";
			imageName = "extraHP";
		}
		else if(id == 2)
		{
			name = "开局冲刺";
			imageName = "kaijufly";
		}
		else if(id == 3)
		{
			name = "死亡冲刺";
			imageName = "endfly";
		}
		else if(id == 4)
		{
			name = "磁铁";
			imageName = "citie";
		}
		else if(id == 5)
		{
			name = "血瓶";
			imageName = "xueping";
		}
		else if(id == 6)
		{
			name = "全屏清障";
			imageName = "clearenemy";
		}
	}
}
