namespace AnyPaySDK
{
	/// <summary>
	/// Every product named in the six channel tables and by the callers. Only names and equality
	/// are used, never the numbers.
	/// </summary>
	public enum ProductName
	{
		GoldEggs01,
		GoldEggs02,
		GoldEggs03,
		GoldEggs04,
		Reborn,
		LinquAll,
		MaxUpgrade,
		SuperUnlockBags,
		PetsBags,
		ResourceBags,
		PowerBags,
		XinShouBags,
		FeiFei,
		CRQ,
		WulingSuo,
		DaimengBags,
		ZhuangbBags,
		PetMaxUpgrade,
		MysticalGoodyBags,
		BigGoodyBags,
		DiscountGoodyBags,
		SuperGoodyBags,
		// In no channel table, so every channel's Pay ignores it.
		ShouChongBags
	}
}
