/*
 * Integer codes for character special skills; CA_SKILL_NONE has no initializer, so it is 0.
 */
using UnityEngine;

public class CharacterSkillType {
	public static int CA_SKILL_NONE;	//没有特殊技能类型
	public static int CA_SKILL_MULTIJUMP = 1;	//连续跳类型（一直跳）
	public static int CA_SKILL_PROTECTION = 2;	//椒盐开局免费保护类型
	public static int CA_SKILL_FREEREBORN = 3;	//鸡蛋糕开局自动重生类型
	public static int CA_SKILL_RANDOM_PROTECTION = 4;	//吐司开局不免费开局保护类型
}
