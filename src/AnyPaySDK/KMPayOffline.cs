/*
 * Keeps a product table with string codes and whole-number prices, and starts purchases through
 * the Android activity's KMPay method. GetInstance creates a single shared instance, and its
 * constructor fills nine entries. Pay looks up an entry by ProductName. GetProductDesc and
 * GetProductPrice read the table by code or by enum name. GetVirtualCurrency recognises the same
 * code strings used by the four GoldEggs entries.
 */
using UnityEngine;  
using System.Collections.Generic; 

namespace AnyPaySDK
{
	//Only for Kumi Mobile Assistant
	public class KMPayOffline : PayFunc
	{	
		/// <summary>
		/// Nine entries, added once in the constructor. The prices are int literals stored as
		/// floats.
		/// </summary>
		private Dictionary<ProductName,ProductInfo> dict;
		static KMPayOffline instance;

		private KMPayOffline ()
		{
			dict = new Dictionary<ProductName,ProductInfo> ();
			
			dict.Add (ProductName.GoldEggs01,new ProductInfo("QY00031CA001",200,"20 GoldEggs"));
			dict.Add (ProductName.GoldEggs02,new ProductInfo("QY00031CA002",500,"56 GoldEggs"));
			dict.Add (ProductName.GoldEggs03,new ProductInfo("QY00031CA003",800,"108 GoldEggs"));
			dict.Add (ProductName.GoldEggs04,new ProductInfo("QY00031CA004",1000,"168 GoldEggs"));
			dict.Add (ProductName.Reborn,new ProductInfo("QY00031CA005",200,"Reborn"));
			dict.Add (ProductName.FeiFei,new ProductInfo("QY00031CA006",600,"Feifei"));
			dict.Add (ProductName.CRQ,new ProductInfo("QY00031CA007",1000,"CRQ"));
			dict.Add (ProductName.MysticalGoodyBags,new ProductInfo("QY00031CA008",100,"MysticalGoodyBag"));
			dict.Add (ProductName.BigGoodyBags,new ProductInfo("QY00031CA009",800,"BigGoodyBag"));
		}

		/// <summary>
		/// Creates the instance on the first call and reuses it afterwards.
		/// </summary>
		public static KMPayOffline GetInstance(){
			if (instance == null) {
				instance = new KMPayOffline ();
			}

			return instance;
		}

		public void Pay(ProductName key,string success,string failed){
			ProductInfo info;
			// Keys with no entry skip the purchase without any error.
			if(dict.TryGetValue(key,out info)){
				if(Application.platform == RuntimePlatform.Android){
					using(AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
						using(AndroidJavaObject obj = cls.GetStatic<AndroidJavaObject>("currentActivity")){
							// The (int) cast truncates toward zero. Every price listed here is
							// whole, so 500f is sent as 500, but a fractional price would lose its
							// fraction. The arguments go in the order code, price, success,
							// failed.
							obj.Call("KMPay",info.code,(int)info.price,success,failed);
						}
					}
				}else if(Application.platform == RuntimePlatform.IPhonePlayer){
				}
			}
		}
		
		/// <summary>
		/// Scans for the first entry whose code equals pointId. It returns string.Empty when none
		/// matches.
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
		/// Matches by comparing enum names as text. A product not in the table returns 0f.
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
		/// Returns 20, 56, 108 or 168 for the codes ending CA001 to CA004, matching the counts in
		/// the GoldEggs descriptions. For example, "QY00031CA002" returns 56. Any other id returns
		/// 0f.
		/// </summary>
		public float GetVirtualCurrency(string pointId){
			float value = 0f;
			if (string.Compare ("QY00031CA001", pointId) == 0) {
				value = 20f;
			}
			else if(string.Compare("QY00031CA002",pointId) == 0){
				value = 56f;
			}
			else if(string.Compare("QY00031CA003",pointId) == 0){
				value = 108f;
			}
			else if(string.Compare("QY00031CA004",pointId) == 0){
				value = 168f;
			}

			return value;
		}
	}
}
