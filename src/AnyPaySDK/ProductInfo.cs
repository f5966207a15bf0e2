namespace AnyPaySDK
{
	/// <summary>
	/// One row of a channel table: billing code, price and description.
	/// </summary>
	public class ProductInfo
	{
		public string code;
		public float price;
		public string description;

		public ProductInfo (string code,float price,string description)
		{
			this.code = code;
			this.price = price;
			this.description = description;
		}
	}
}
