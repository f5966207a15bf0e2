using System.Collections.Generic;
using AnyPaySDK;
using Android;
using UnityEngine;
using Xunit;

/// <summary>Purchases through PayToolkit: a product the build's channel has no code for. An answer would come back
/// the next frame to the object the callback string names, here a PayProbe that records it.</summary>
public class PayTests : GameTest
{
	[Fact]
	public void AProductAbsentFromTheChannelsTableDoesNothing()
	{
		Launch();
		PayProbe probe = new GameObject("PayProbe").AddComponent<PayProbe>();
		Object.DontDestroyOnLoad(probe.gameObject);	// the boot scene moves on meanwhile
		PayToolkit.GetInstance().Pay(ProductName.WulingSuo, "PayProbe|Paid|123", "PayProbe|Failed|123");
		Engine.Frame();
		Assert.DoesNotContain(UnityPlayerActivity.Calls, c => c.Contains("Pay("));
		Assert.Empty(probe.got);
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
