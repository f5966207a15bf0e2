/// <summary>
/// A gacha draw or reward: gacha_type is a RewardItemAttribute.DT_REWARD_* code, gacha_value the
/// amount, or the power-up / pet id for types 3 / 4.
/// </summary>
public class Gacha_Return
{
	public int gacha_type;
	public int gacha_value;
}
