namespace AnyPaySDK
{
	/// <summary>
	/// The distribution channels, one per channel class.
	/// </summary>
	public enum ChannelID
	{
		BasePay,
		BaiduPay,
		BaseThree,
		BaiduMMPay,
		KMPayOffline,
		MMPayOffline
	}
}
