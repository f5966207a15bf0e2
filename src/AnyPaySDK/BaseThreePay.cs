/*
 * Keeps a product table with Chinese descriptions and its own price list, and starts purchases
 * through the Android activity's ThreePay method. GetInstance creates one shared instance, and its
 * constructor builds the table. Pay passes an entry's code, description and price to Java.
 * GetProductDesc and GetProductPrice read entries back by code or by enum name. This table adds
 * PetMaxUpgrade and does not list WulingSuo.
 */
using UnityEngine;  
using System.Collections.Generic; 

namespace AnyPaySDK
{
	public class BaseThreePay : PayFunc
	{	
		/// <summary>
		/// Seventeen entries, filled once in the constructor. Each ProductName may appear only
		/// once, because Add throws on a duplicate.
		/// </summary>
		private Dictionary<ProductName,ProductInfo> dict;
		static BaseThreePay instance;

		private BaseThreePay ()
		{
			dict = new Dictionary<ProductName,ProductInfo> ();

			// These descriptions are passed to the Java ThreePay method as they stand, so editing
			// one changes the text that method receives.
			dict.Add (ProductName.GoldEggs01,new ProductInfo("001",2f,"68 金蛋"));
			dict.Add (ProductName.GoldEggs02,new ProductInfo("002",4f,"158 金蛋"));
			dict.Add (ProductName.GoldEggs03,new ProductInfo("003",6f,"268 金蛋"));
			dict.Add (ProductName.GoldEggs04,new ProductInfo("004",9f,"468 金蛋"));
			dict.Add (ProductName.Reborn,new ProductInfo("005",1f,"复活"));
			dict.Add (ProductName.LinquAll,new ProductInfo("006",1f,"全部领取"));
			dict.Add (ProductName.MaxUpgrade,new ProductInfo("007",4f,"人物满级"));
			dict.Add (ProductName.SuperUnlockBags,new ProductInfo("008",10f,"豪华解锁礼包"));
			dict.Add (ProductName.PetsBags,new ProductInfo("009",5f,"宠物礼包"));
			dict.Add (ProductName.ResourceBags,new ProductInfo("010",5f,"超级补给礼包"));
			dict.Add (ProductName.PowerBags,new ProductInfo("011",2f,"道具礼包"));
			dict.Add (ProductName.XinShouBags,new ProductInfo("012",1f,"新手礼包"));
			dict.Add (ProductName.FeiFei,new ProductInfo("013",3f,"菲菲"));
			dict.Add (ProductName.CRQ,new ProductInfo("014",4f,"超人强"));
			dict.Add (ProductName.DaimengBags,new ProductInfo("015",6f,"呆萌角色礼包"));
			dict.Add (ProductName.ZhuangbBags,new ProductInfo("016",8f,"装逼角色礼包"));
            dict.Add (ProductName.PetMaxUpgrade,new ProductInfo("017",4.00f,"宠物满级"));
		}
		
		/// <summary>
		/// Creates the instance on the first call and returns the same one afterwards.
		/// </summary>
		public static BaseThreePay GetInstance(){
			if (instance == null) {
				instance = new BaseThreePay ();
			}
			
			return instance;
		}
		
		public void Pay(ProductName key,string success,string failed){
			ProductInfo info;
			// A product missing from the table makes this a silent no-op.
			if(dict.TryGetValue(key,out info)){
				if(Application.platform == RuntimePlatform.Android){
					using(AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
						using(AndroidJavaObject obj = cls.GetStatic<AndroidJavaObject>("currentActivity")){
							Debug.Log("ThreePay cs "+info.code+" price "+info.price+" success"+success+" failed "+failed);
							// Sends code, description, price, success and failed, in that order.
							obj.Call("ThreePay",info.code,info.description,info.price,success,failed);
						}
					}
				}else if(Application.platform == RuntimePlatform.IPhonePlayer){
				}
			}
		}
		
		/// <summary>
		/// Returns the first description whose code equals pointId, or string.Empty if none does.
		/// </summary>
		public string GetProductDesc(string pointId){
            foreach (KeyValuePair<ProductName, ProductInfo> item in dict) {
                if (string.Compare(item.Value.code, pointId) == 0) {
					return item.Value.description;
				}
			}
			
			return string.Empty;
		}
		
		/// <summary>
		/// Compares enum names as strings. A name with no entry gives 0f.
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
		/// Only "101" to "104" map to nonzero amounts (68, 158, 268 and 468). Anything else gives
		/// 0f.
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
