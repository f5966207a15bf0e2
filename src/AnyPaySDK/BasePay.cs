/*
 * Keeps a product table with short sequential codes and starts purchases through the Android
 * activity's BasePay method. Unlike the other routes, it makes that call on the Android UI thread.
 * GetInstance creates a single shared instance whose constructor fills the table. Pay looks up the
 * entry, fetches the current activity, and queues a runnable that calls BasePay and then releases
 * the activity reference. GetProductDesc and GetProductPrice read the same table by code or by
 * enum name.
 */
using UnityEngine;  
using System.Collections.Generic; 

namespace AnyPaySDK
{
	public class BasePay : PayFunc
	{	
		/// <summary>
		/// Seventeen entries, added once in the constructor. A duplicate key would throw there.
		/// </summary>
		private Dictionary<ProductName,ProductInfo> dict;
		static BasePay instance;

		private BasePay ()
		{
			dict = new Dictionary<ProductName,ProductInfo> ();
			
			dict.Add (ProductName.GoldEggs01,new ProductInfo("001",6f,"68 GoldEggs"));
			dict.Add (ProductName.GoldEggs02,new ProductInfo("002",12f,"158 GoldEggs"));
			dict.Add (ProductName.GoldEggs03,new ProductInfo("003",18f,"268 GoldEggs"));
			dict.Add (ProductName.GoldEggs04,new ProductInfo("004",28f,"468 GoldEggs"));
			dict.Add (ProductName.Reborn,new ProductInfo("005",2f,"Reborn"));
			dict.Add (ProductName.LinquAll,new ProductInfo("006",2f,"LinquAll"));
			dict.Add (ProductName.MaxUpgrade,new ProductInfo("007",12f,"MaxUpgrade"));
			dict.Add (ProductName.SuperUnlockBags,new ProductInfo("008",30f,"SuperUnlockBags"));
			dict.Add (ProductName.PetsBags,new ProductInfo("009",16f,"PetsBags"));
			dict.Add (ProductName.ResourceBags,new ProductInfo("010",18f,"ResourceBags"));
			dict.Add (ProductName.PowerBags,new ProductInfo("011",5f,"PowerBags"));
			dict.Add (ProductName.XinShouBags,new ProductInfo("012",0.1f,"XinShouBags"));
			dict.Add (ProductName.FeiFei,new ProductInfo("013",6f,"Feifei"));
			dict.Add (ProductName.CRQ,new ProductInfo("014",10f,"CRQ"));
			dict.Add (ProductName.WulingSuo,new ProductInfo("015",6f,"WulingSuo"));
			dict.Add (ProductName.DaimengBags,new ProductInfo("016",16f,"DaimengBags"));
			dict.Add (ProductName.ZhuangbBags,new ProductInfo("017",18f,"ZhuangbBags"));
		}
		
		/// <summary>
		/// Creates the instance on the first call and reuses it afterwards.
		/// </summary>
		public static BasePay GetInstance(){
			if (instance == null) {
				instance = new BasePay ();
			}
			
			return instance;
		}
		
		public void Pay(ProductName key,string success,string failed){
			ProductInfo info;
			// Unknown keys do nothing. Only Android reaches the Java call.
			if(dict.TryGetValue(key,out info)){
				if(Application.platform == RuntimePlatform.Android){
                    // Not wrapped in using: jo is still used inside the runnable, which runs later
                    // on the UI thread, and is disposed there once it is done with.
                    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                    // Only the activity reference is needed after this point, so the class handle
                    // is released straight away.
                    jc.Dispose();
                    // Pay returns once the runnable is queued, and the Java BasePay call happens
                    // later on the UI thread. The lambda captures info, success and failed, so
                    // their values are still available when it runs. The Java method receives
                    // code, price, success and failed, in that order.
                    jo.Call("runOnUiThread", new AndroidJavaRunnable(() => {
                        jo.Call("BasePay", info.code, info.price, success, failed);
                        jo.Dispose();
                    }));
				}else if(Application.platform == RuntimePlatform.IPhonePlayer){
				}
			}
		}
		
		/// <summary>
		/// Returns the first description whose code compares equal to pointId. If none matches, it
		/// returns string.Empty.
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
		/// Matches by enum name as text. A missing entry returns 0f.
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
		/// Maps "101" to 68, "102" to 158, "103" to 268 and "104" to 468. Every other id, including
		/// null, returns 0f.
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
