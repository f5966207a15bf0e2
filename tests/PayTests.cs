using System.Collections.Generic;
using AnyPaySDK;
using Android;
using UnityEngine;
using Xunit;

/// <summary>Purchases through PayToolkit: the channel's billing call, and the answer sent back the next
/// frame to the object the callback string names (here a PayProbe that records it).</summary>
public class PayTests : GameTest
{
	static List<string> BillingCalls()
	{
		return UnityPlayerActivity.Calls.FindAll(c => c.Contains("Pay("));
	}

	PayProbe Probe()
	{
		PayProbe probe = new GameObject("PayProbe").AddComponent<PayProbe>();
		Object.DontDestroyOnLoad(probe.gameObject);	// the boot scene moves on meanwhile
		return probe;
	}

	[Fact]
	public void APurchaseReachesBillingWithTheChannelsCodeAndPriceAndTheFailureComesBack()
	{
		Launch();
		PayProbe probe = Probe();
		PayToolkit.GetInstance().Pay(ProductName.CRQ, "PayProbe|Paid|107", "PayProbe|Failed|107");
		Assert.Equal(new[] { "ThreePay(014, 超人强, 4, PayProbe|Paid|107, PayProbe|Failed|107)" }, BillingCalls());
		Assert.Empty(probe.got);
		Engine.Frame();
		Assert.Equal(new[] { "Failed 107" }, probe.got);
	}

	[Fact]
	public void AProductAbsentFromTheChannelsTableDoesNothing()
	{
		Launch();
		PayProbe probe = Probe();
		PayToolkit.GetInstance().Pay(ProductName.WulingSuo, "PayProbe|Paid|123", "PayProbe|Failed|123");
		Engine.Frame();
		Assert.Empty(BillingCalls());
		Assert.Empty(probe.got);
	}

	[Fact]
	public void ThePurchaseGoesToTheChannelThatChannelIDNames()
	{
		Launch();
		PayToolkit pay = PayToolkit.GetInstance();
		ChannelID build = pay.ChannelID;
		try
		{
			pay.ChannelID = ChannelID.KMPayOffline;
			pay.Pay(ProductName.Reborn, "PayProbe|Paid|107", "PayProbe|Failed|107");
			Assert.Equal(new[] { "KMPay(QY00031CA005, 200, PayProbe|Paid|107, PayProbe|Failed|107)" }, BillingCalls());
		}
		finally
		{
			pay.ChannelID = build;
		}
	}
}

/// <summary>Records the billing answers UnitySendMessage delivers to it.</summary>
public class PayProbe : MonoBehaviour
{
	public readonly List<string> got = new List<string>();

	void Paid(string id)
	{
		got.Add("Paid " + id);
	}

	void Failed(string id)
	{
		got.Add("Failed " + id);
	}
}
