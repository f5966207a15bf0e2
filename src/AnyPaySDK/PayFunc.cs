namespace AnyPaySDK
{
	/// <summary>
	/// A payment channel. The channel classes implement these without override, so this is an
	/// interface.
	/// </summary>
	public interface PayFunc
	{
		void Pay(ProductName key,string success,string failed);
		string GetProductDesc(string pointId);
		float GetProductPrice(ProductName name);
		float GetVirtualCurrency(string pointId);
	}
}
