// Stand-in for the TalkingData Game Analytics SDK : TalkingDataGA, TDGAAccount, AccountType, TDGAVirtualCurrency, TDGAMission, TDGAItem; records and prints events, sends nothing.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class TalkingDataGA
{
	public static readonly List<string> Events = new List<string>();
	static TalkingDataGA() { Engine.OnReset += Events.Clear; }

	internal static void Record(params object[] e)
	{
		string line = string.Join(" ", e.Select(o => System.Convert.ToString(o, CultureInfo.InvariantCulture)));
		Events.Add(line);
		Engine.Out.WriteLine("[TalkingData] " + line);
	}

	public static void OnStart(string appID, string channelId) { Record("OnStart", appID, channelId); }
	public static void OnEnd() { Record("OnEnd"); }
	public static void OnEvent(string actionId, Dictionary<string, object> parameters)
	{
		Record("OnEvent", actionId, "{" + string.Join(", ", (parameters ?? new Dictionary<string, object>()).Select(p => p.Key + "=" + p.Value)) + "}");
	}
}

/// <summary>
/// Only ANONYMOUS exists in this stub, unlike TalkingData's AccountType, which also lists
/// registered and third-party account kinds.
/// </summary>
public enum AccountType { ANONYMOUS }

public class TDGAAccount
{
	public static TDGAAccount SetAccount(string accountId) { TalkingDataGA.Record("SetAccount", accountId); return new TDGAAccount(); }
	public void SetAccountType(AccountType type) { TalkingDataGA.Record("SetAccountType", type); }
	public void SetGameServer(string gameServer) { TalkingDataGA.Record("SetGameServer", gameServer); }
}

public class TDGAVirtualCurrency
{
	public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
	{
		TalkingDataGA.Record("OnChargeRequest", orderId, iapId, currencyAmount, currencyType, virtualCurrencyAmount, paymentType);
	}
	public static void OnChargeSuccess(string orderId) { TalkingDataGA.Record("OnChargeSuccess", orderId); }
	public static void OnReward(double virtualCurrencyAmount, string reason) { TalkingDataGA.Record("OnReward", virtualCurrencyAmount, reason); }
}

public class TDGAMission
{
	public static void OnBegin(string missionId) { TalkingDataGA.Record("Mission.OnBegin", missionId); }
	public static void OnCompleted(string missionId) { TalkingDataGA.Record("Mission.OnCompleted", missionId); }
	public static void OnFailed(string missionId, string cause) { TalkingDataGA.Record("Mission.OnFailed", missionId, cause); }
}

public class TDGAItem
{
	public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency) { TalkingDataGA.Record("Item.OnPurchase", item, itemNumber, priceInVirtualCurrency); }
	public static void OnUse(string item, int itemNumber) { TalkingDataGA.Record("Item.OnUse", item, itemNumber); }
}
