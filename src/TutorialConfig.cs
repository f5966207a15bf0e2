/// <summary>
/// Lines of the tutorial cards that TutorialTrigger asks for by id (card 5 ends the tutorial), taken
/// from TipConfig's welcome and button hints in the order the tutor pieces teach them.
/// </summary>
public static class TutorialConfig
{
	public static string[] GetTips(int id)
	{
		string[] g = TipConfig.guide_tip;
		switch (id)
		{
		case 2:
			return new string[] { g[1], g[2] };	// jump, jump again
		case 3:
			return new string[] { g[3] };	// attack
		case 4:
			return new string[] { g[4], g[5] };	// jump, then attack to glide
		case 5:
			return new string[] { g[6], g[7] };	// clear-screen power, potion
		default:
			return new string[] { TipConfig.guank_tip[0], g[0] };	// welcome, jump
		}
	}
}
