namespace GANetworkWrapper
{
	/// <summary>
	/// The server's balances of a player (MainSceneUI.UpdatePlayerLolipop): gem = gold eggs,
	/// coin = lollipops, ticket = energy.
	/// </summary>
	public class Player_info
	{
		public int gem;
		public int coin;
		public int ticket;
	}
}
