/*
 * Persistent MonoBehaviour wrapper around the TalkingData game analytics SDK. Awake publishes the
 * component as a static instance that survives scene loads. A session starts only when
 * StartTalkingDataGA is called; it is ended on pause or destroy and restarted on resume with the
 * stored app and channel IDs. The other methods forward account, payment, mission, item and reward
 * events to the SDK, and mission, item and reward events are dropped in the macOS or Windows
 * editor.
 */
using UnityEngine;

public class TDGAUtils : MonoBehaviour {
	/// <summary>
	/// Set by the latest Awake, so a later copy replaces an earlier one. GetInstance returns null
	/// until some Awake has run.
	/// </summary>
	static TDGAUtils instance;
	TDGAAccount account;
	string appID = "YOUR_TALKINGDATA_APP_ID";
	string channelID = "ALI";

	// Use this for initialization
	void Awake () {
		instance = this;

		DontDestroyOnLoad(gameObject);
	}
	
	void Start () {
	}

	public void StartTalkingDataGA(string channel) {
		Debug.Log("TalkingDataGA Start");
		// Stored so OnApplicationPause restarts the session with this channel rather than the
		// field's initial value.
		channelID = channel;
		TalkingDataGA.OnStart(appID, channelID);
	}


	public void SetAccount(string id, string appversion)
	{
		// The account is marked anonymous, and appversion is reported through the account's
		// game-server field.
		account = TDGAAccount.SetAccount(id);
		account.SetAccountType(AccountType.ANONYMOUS);
		account.SetGameServer(appversion);
	}

	void OnDestroy() {
		Debug.Log("TalkingDataGA OnEnd");
		TalkingDataGA.OnEnd();
	}

	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus) {
			// Pausing ends the session and resuming calls OnStart again. Resume does this even if
			// StartTalkingDataGA was never called, in which case it uses the initial channel.
			TalkingDataGA.OnEnd();
		}else{
			TalkingDataGA.OnStart(appID, channelID);
		}
	}

	public static TDGAUtils GetInstance() {
		return instance;
	}

	/// IAP API
	/// <summary>
	/// 玩家充值请求
	/// </summary>
	/// <param name="orderId">订单号</param>
	/// <param name="iapId">充值项目ID</param>
	/// <param name="currencyAmount">法币金额</param>
	/// <param name="currencyType">法币类型</param>
	/// <param name="virtualCurrencyAmount">虚拟币金额</param>
	/// <param name="paymentType">充值渠道</param>
	public void OnChargeRequest(string orderId, string iapId, double currencyAmount, 
	                            string currencyType, double virtualCurrencyAmount,
	                            string paymentType) {
		// Charge events are forwarded on every platform, including the editor, unlike mission,
		// item and reward events.
		TDGAVirtualCurrency.OnChargeRequest(orderId, iapId, currencyAmount, currencyType, virtualCurrencyAmount, paymentType);
	}
	/// <summary>
	/// 玩家完成充值
	/// </summary>
	/// <param name="orderId">订单号</param>
	public void OnChargeSuccess(string orderId) {
		TDGAVirtualCurrency.OnChargeSuccess(orderId);
	}


	/// Mission API
	/// <summary>
	/// 开始任务
	/// </summary>
	/// <param name="missionId">任务标识</param>
	public void OnMissionBegin(string missionId) {
		// Calls from the macOS or Windows editor are dropped here. Any other platform value,
		// including other editors, forwards the event.
		if (Application.platform != RuntimePlatform.OSXEditor &&
		    Application.platform != RuntimePlatform.WindowsEditor) {
			TDGAMission.OnBegin(missionId);
		}
	}

	/// <summary>
	/// 完成任务
	/// </summary>
	/// <param name="missionId">任务标识</param>
	public void OnMissionCompleted(string missionId) {
		if (Application.platform != RuntimePlatform.OSXEditor &&
		    Application.platform != RuntimePlatform.WindowsEditor) {
			TDGAMission.OnCompleted(missionId);
		}
	}

	/// <summary>
	/// 任务失败
	/// </summary>
	/// <param name="missionId">任务标识</param>
	/// <param name="cause">原因</param>
	public void OnMissionFailed(string missionId, string cause) {
		if (Application.platform != RuntimePlatform.OSXEditor &&
		    Application.platform != RuntimePlatform.WindowsEditor) {
			TDGAMission.OnFailed(missionId, cause);
		}
	}

	/// Item API
	/// 购买道具
	/// <summary>
	/// 购买道具
	/// </summary>
	/// <param name="item">道具名称</param>
	/// <param name="itemNumber">道具数量</param>
	/// <param name="priceInVirtualCurrency">虚拟币价格</param>
	public void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency) {
		if (Application.platform != RuntimePlatform.OSXEditor &&
		    Application.platform != RuntimePlatform.WindowsEditor) {
			TDGAItem.OnPurchase(item, itemNumber, priceInVirtualCurrency);
		}
	}

	/// <summary>
	/// 使用道具
	/// </summary>
	/// <param name="item">道具名称</param>
	/// <param name="itemNumber">道具数量</param>
	public void OnUse(string item, int itemNumber) {
		if (Application.platform != RuntimePlatform.OSXEditor &&
		    Application.platform != RuntimePlatform.WindowsEditor) {
			TDGAItem.OnUse(item, itemNumber);
		}
	}

	
	/// 虚拟币奖励
	/// <summary>
	/// 虚拟币奖励
	/// </summary>
	/// <param name="virtualCurrencyAmount">虚拟币数量</param>
	/// <param name="reason">触发原因</param>
	public void OnReward(double virtualCurrencyAmount, string reason) {
		if (Application.platform != RuntimePlatform.OSXEditor &&
		    Application.platform != RuntimePlatform.WindowsEditor) {
			TDGAVirtualCurrency.OnReward(virtualCurrencyAmount, reason);
		}
	}
}
