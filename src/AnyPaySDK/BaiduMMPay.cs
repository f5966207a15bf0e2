/*
 * Keeps a table of products, each with a code, a price and a description, and starts purchases
 * through a Java method on the current Android activity. GetInstance builds one shared instance,
 * and its constructor fills the table. Pay looks an entry up by ProductName and passes its code
 * and price, with two caller strings, to the activity's BaiduPay method. GetProductDesc and
 * GetProductPrice read the same table back, by code or by enum name. GetVirtualCurrency does not
 * use the table and checks a fixed list of ids.
 */
using UnityEngine;  
using System.Collections.Generic; 

namespace AnyPaySDK
{
	//Only for Baidu Mobile Assistant
	public class BaiduMMPay : PayFunc
	{	
		/// <summary>
		/// Filled only in the constructor and only read afterwards. Dictionary.Add throws on a
		/// repeated key, so each ProductName can appear at most once.
		/// </summary>
		private Dictionary<ProductName,ProductInfo> dict;
		/// <summary>
		/// Stays null until the first GetInstance call.
		/// </summary>
		static BaiduMMPay instance;

		private BaiduMMPay ()
		{
			dict = new Dictionary<ProductName,ProductInfo> ();

			dict.Add (ProductName.GoldEggs01,new ProductInfo("30000910550801",6f,"68 GoldEggs"));
			dict.Add (ProductName.GoldEggs02,new ProductInfo("30000910550802",12f,"158 GoldEggs"));
			dict.Add (ProductName.GoldEggs03,new ProductInfo("30000910550803",18f,"268 GoldEggs"));
			dict.Add (ProductName.GoldEggs04,new ProductInfo("30000910550804",28f,"468 GoldEggs"));
			dict.Add (ProductName.Reborn,new ProductInfo("30000910550805",2f,"Reborn"));
			dict.Add (ProductName.FeiFei,new ProductInfo("30000910550813",6f,"Feifei"));
			dict.Add (ProductName.CRQ,new ProductInfo("30000910550814",10f,"CRQ"));
			dict.Add (ProductName.XinShouBags,new ProductInfo("30000910550812",0.1f,"XinShouBags"));
			dict.Add (ProductName.PetsBags,new ProductInfo("30000910550809",16f,"PetsBags"));
			dict.Add (ProductName.SuperUnlockBags,new ProductInfo("30000910550808",30f,"SuperUnlockBags"));
			dict.Add (ProductName.ResourceBags,new ProductInfo("30000910550810",18f,"ResourceBags"));
			dict.Add (ProductName.PowerBags,new ProductInfo("30000910550811",5f,"PowerBags"));
			dict.Add (ProductName.MaxUpgrade,new ProductInfo("30000910550807",12f,"MaxUpgrade"));
			dict.Add (ProductName.LinquAll,new ProductInfo("30000910550806",2f,"LinquAll"));

		}

		/// <summary>
		/// Creates the instance on the first call and returns that same object on every later call,
		/// so the table is built once.
		/// </summary>
		public static BaiduMMPay GetInstance(){
			if (instance == null) {
				instance = new BaiduMMPay ();
			}

			return instance;
		}

		public void Pay(ProductName key,string success,string failed){
			ProductInfo info;
			// A key with no entry skips the call entirely, and no error reaches the caller.
			if(dict.TryGetValue(key,out info)){
				if(Application.platform == RuntimePlatform.Android){
					using(AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
						using(AndroidJavaObject obj = cls.GetStatic<AndroidJavaObject>("currentActivity")){
							Debug.Log("BaiduPay cs "+info.code+" price "+info.price+" success"+success+" failed "+failed);
							// The Java method receives code, price as a float, and then the two
							// caller strings unchanged, in that order. The using blocks release
							// both Java references as soon as this call returns.
							obj.Call("BaiduPay",info.code,info.price,success,failed);
						}
					}
				}else if(Application.platform == RuntimePlatform.IPhonePlayer){
				}
			}
		}

		/// <summary>
		/// Scans the entries in order and returns the description of the first entry whose code
		/// compares equal to pointId. If nothing matches, it returns string.Empty. string.Compare
		/// accepts a null pointId, which simply matches nothing.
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
		/// Compares enum names as strings instead of using a dictionary lookup. A product with no
		/// entry yields 0f.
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
		/// Only "101", "102", "103" and "104" give a nonzero result (68, 158, 268 and 468). For
		/// example, "103" fails the first two comparisons and returns 268. Any other id, including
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
