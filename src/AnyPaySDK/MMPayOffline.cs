/*
 * Keeps a product table coded "101" to "111" and starts purchases through the Android activity's
 * ThreeConnPay method. GetInstance creates a single shared instance, and its constructor fills
 * eleven entries. Pay looks up an entry by ProductName and passes its code and price to Java.
 * GetProductDesc and GetProductPrice read the table back by code or by enum name.
 * GetVirtualCurrency checks ids that are the same strings as the four GoldEggs codes.
 */
using UnityEngine;  
using System.Collections.Generic; 

namespace AnyPaySDK
{
	//Only for Migu Mobile Assistent
	public class MMPayOffline : PayFunc
	{	
		/// <summary>
		/// Eleven entries, filled only in the constructor. A repeated key would throw during
		/// construction.
		/// </summary>
		private Dictionary<ProductName,ProductInfo> dict;
		static MMPayOffline instance;

		private MMPayOffline ()
		{
			dict = new Dictionary<ProductName,ProductInfo> ();

			dict.Add (ProductName.GoldEggs01,new ProductInfo("101",6f,"68 GoldEggs"));
			dict.Add (ProductName.GoldEggs02,new ProductInfo("102",12f,"158 GoldEggs"));
			dict.Add (ProductName.GoldEggs03,new ProductInfo("103",18f,"268 GoldEggs"));
			dict.Add (ProductName.GoldEggs04,new ProductInfo("104",28f,"468 GoldEggs"));
			dict.Add (ProductName.Reborn,new ProductInfo("105",2f,"Reborn"));
			dict.Add (ProductName.FeiFei,new ProductInfo("106",6f,"Feifei"));
			dict.Add (ProductName.CRQ,new ProductInfo("107",10f,"CRQ"));
			dict.Add (ProductName.MysticalGoodyBags,new ProductInfo("108",0.1f,"MysticalGoodyBags"));
			dict.Add (ProductName.DiscountGoodyBags,new ProductInfo("109",0.01f,"DiscountGoodyBags"));
			dict.Add (ProductName.SuperGoodyBags,new ProductInfo("110",30f,"SuperGoodyBags"));
			dict.Add (ProductName.BigGoodyBags,new ProductInfo("111",18f,"BigGoodyBags"));
		}

		/// <summary>
		/// Creates the instance on the first call and returns that same object afterwards.
		/// </summary>
		public static MMPayOffline GetInstance(){
			if (instance == null) {
				instance = new MMPayOffline ();
			}

			return instance;
		}

		public void Pay(ProductName key,string success,string failed){
			ProductInfo info;
			// Unlisted products are ignored without any error.
			if(dict.TryGetValue(key,out info)){
				if(Application.platform == RuntimePlatform.Android){
					using(AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
						using(AndroidJavaObject obj = cls.GetStatic<AndroidJavaObject>("currentActivity")){
							// Sends code, price as a float, success and failed, in that order.
							obj.Call("ThreeConnPay",info.code,info.price,success,failed);
						}
					}
				}else if(Application.platform == RuntimePlatform.IPhonePlayer){
				}
			}
		}
		
		/// <summary>
		/// Returns the description of the first entry whose code equals pointId. If none matches,
		/// it returns string.Empty.
		/// </summary>
		public string GetProductDesc(string pointId){
			foreach(KeyValuePair<ProductName,ProductInfo> item in dict){
                if (string.Compare(item.Value.code, pointId) == 0) {
					return item.Value.description;
				}
			}
			
			return string.Empty;
		}
		
		/// <summary>
		/// Compares enum names as strings. A missing product yields 0f.
		/// </summary>
		public float GetProductPrice(ProductName name){
			foreach(KeyValuePair<ProductName,ProductInfo> item in dict){
				if(string.Compare(item.Key.ToString(),name.ToString()) == 0){
					return item.Value.price;
				}
			}
			return 0f;
		}
		
		/// <summary>
		/// "101" to "104" return 68, 158, 268 and 468, which match the counts in the GoldEggs
		/// descriptions. For example, "102" returns 158. Any other id returns 0f.
		/// </summary>
		public float GetVirtualCurrency(string pointId){
			float value = 0f;
			if (string.Compare ("101", pointId) == 0) {
				value = 68f;
			}
			else if(string.Compare("102",pointId) == 0){
				value = 158f;
			}
			else if(string.Compare("103",pointId) == 0){
				value = 268f;
			}
			else if(string.Compare("104",pointId) == 0){
				value = 468f;
			}
			
			return value;
		}
	}
}
