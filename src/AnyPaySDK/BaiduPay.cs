/*
 * Keeps this payment route's product table and starts purchases through the Android activity's
 * BaiduPay method. GetInstance creates one shared instance, and its constructor fills the table.
 * Pay reads an entry by ProductName. GetProductDesc and GetProductPrice read entries back by code
 * or by enum name. Unlike BaiduMMPay's table, this one also lists WulingSuo, DaimengBags and
 * ZhuangbBags. GetVirtualCurrency answers from a fixed list of ids, not from the table.
 */
using UnityEngine;  
using System.Collections.Generic; 

namespace AnyPaySDK
{
	public class BaiduPay : PayFunc
	{	
		/// <summary>
		/// Holds seventeen entries, written only by the constructor. A repeated key would make
		/// Dictionary.Add throw during construction.
		/// </summary>
		private Dictionary<ProductName,ProductInfo> dict;
		static BaiduPay instance;

		private BaiduPay ()
		{
			dict = new Dictionary<ProductName,ProductInfo> ();
			
			dict.Add (ProductName.GoldEggs01,new ProductInfo("5152",6f,"68 GoldEggs"));
			dict.Add (ProductName.GoldEggs02,new ProductInfo("5153",12f,"158 GoldEggs"));
			dict.Add (ProductName.GoldEggs03,new ProductInfo("5154",18f,"268 GoldEggs"));
			dict.Add (ProductName.GoldEggs04,new ProductInfo("5155",28f,"468 GoldEggs"));
			dict.Add (ProductName.Reborn,new ProductInfo("5156",2f,"Reborn"));
			dict.Add (ProductName.FeiFei,new ProductInfo("5164",6f,"Feifei"));
			dict.Add (ProductName.CRQ,new ProductInfo("5165",10f,"CRQ"));
			dict.Add (ProductName.XinShouBags,new ProductInfo("5163",0.1f,"XinShouBags"));
			dict.Add (ProductName.PetsBags,new ProductInfo("5160",16f,"PetsBags"));
			dict.Add (ProductName.SuperUnlockBags,new ProductInfo("5159",30f,"SuperUnlockBags"));
			dict.Add (ProductName.ResourceBags,new ProductInfo("5161",18f,"ResourceBags"));
			dict.Add (ProductName.PowerBags,new ProductInfo("5162",5f,"PowerBags"));
			dict.Add (ProductName.MaxUpgrade,new ProductInfo("5158",12f,"MaxUpgrade"));
			dict.Add (ProductName.LinquAll,new ProductInfo("5157",2f,"LinquAll"));
			dict.Add (ProductName.WulingSuo,new ProductInfo("5739",6f,"WulingSuo"));
			dict.Add (ProductName.DaimengBags,new ProductInfo("5740",16f,"DaimengBags"));
			dict.Add (ProductName.ZhuangbBags,new ProductInfo("5741",18f,"ZhuangbBags"));

		}
		
		/// <summary>
		/// Creates the instance lazily on the first call and hands back the same object afterwards.
		/// </summary>
		public static BaiduPay GetInstance(){
			if (instance == null) {
				instance = new BaiduPay ();
			}
			
			return instance;
		}
		
		public void Pay(ProductName key,string success,string failed){
			ProductInfo info;
			// An unlisted product falls through silently, with nothing sent to Java.
			if(dict.TryGetValue(key,out info)){
				if(Application.platform == RuntimePlatform.Android){
					using(AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
						using(AndroidJavaObject obj = cls.GetStatic<AndroidJavaObject>("currentActivity")){
							Debug.Log("BaiduPay cs "+info.code+" price "+info.price+" success"+success+" failed "+failed);
							// Sends five arguments: code, description, price, then the two caller
							// strings. BaiduMMPay calls a Java method with this same name but
							// passes four arguments and no description, so the Java side must
							// accept this order.
							obj.Call("BaiduPay",info.code,info.description,info.price,success,failed);
						}
					}
				}else if(Application.platform == RuntimePlatform.IPhonePlayer){
				}
			}
		}
		
		/// <summary>
		/// Returns the first description whose code equals pointId, or string.Empty when no entry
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
		/// Finds the entry by comparing enum names as text. An unlisted name returns 0f.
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
		/// Returns 68, 158, 268 or 468 for the ids "101" to "104" respectively, and 0f for any
		/// other id.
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
