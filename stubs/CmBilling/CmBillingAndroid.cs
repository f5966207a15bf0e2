// Stand-in for China Mobile's game-billing wrapper (CmBillingAndroid) : the members the game calls.
using System.Collections.Generic;
using UnityEngine;

public class CmBillingAndroid
{
	static CmBillingAndroid instance;
	public static readonly List<string> Calls = new List<string>();
	static CmBillingAndroid() { Engine.OnReset += Calls.Clear; }

	public static CmBillingAndroid Instance { get { return instance ?? (instance = new CmBillingAndroid()); } }

	// The operator's splash screen asked for sound on.
	public bool IsMusicEnabled() { return true; }

	// The operator's exit dialog: recorded and printed.
	public void ExitWithUI()
	{
		Calls.Add("ExitWithUI");
		Engine.Out.WriteLine("[CmBilling] ExitWithUI");
	}
}
