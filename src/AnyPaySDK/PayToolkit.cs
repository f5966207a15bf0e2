namespace AnyPaySDK
{
	/// <summary>
	/// Hands every purchase and look-up to the channel of ChannelID.
	/// </summary>
	public class PayToolkit
	{
		static PayToolkit instance;

		// The build's channel: BaseThree, whose prices the main menu's labels show ("4元 满级").
		public ChannelID ChannelID = ChannelID.BaseThree;
		// Test builds only; nothing sets it.
		public bool test_pay = false;

		private PayToolkit ()
		{
		}

		/// <summary>
		/// Created on the first call and reused.
		/// </summary>
		public static PayToolkit GetInstance(){
			if (instance == null) {
				instance = new PayToolkit ();
			}

			return instance;
		}

		private PayFunc GetChannel(){
			switch (ChannelID) {
			case ChannelID.BasePay:
				return BasePay.GetInstance ();
			case ChannelID.BaiduPay:
				return BaiduPay.GetInstance ();
			case ChannelID.BaiduMMPay:
				return BaiduMMPay.GetInstance ();
			case ChannelID.KMPayOffline:
				return KMPayOffline.GetInstance ();
			case ChannelID.MMPayOffline:
				return MMPayOffline.GetInstance ();
			default:
				return BaseThreePay.GetInstance ();
			}
		}

		/// <summary>
		/// success and failed are "object path|method|argument" strings the Java side sends back.
		/// </summary>
		public void Pay(ProductName key,string success,string failed){
			GetChannel ().Pay (key, success, failed);
		}
	}
}
