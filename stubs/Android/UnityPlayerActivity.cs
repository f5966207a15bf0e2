// Stand-in for the app's Java side (com.unity3d.player.UnityPlayer.currentActivity) : records calls; billing answers unpaid; the PK screen and the gift-code dialog wait for Answer.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Android
{
	public static class UnityPlayerActivity
	{
		// Each call as "method(arg, arg, ...)".
		public static readonly List<string> Calls = new List<string>();
		// Only a test's own code sets these: billing then answers paid, the gift-code server accepts.
		public static bool PayAnswersPaid;
		public static bool GiftServerAccepts;
		// The native screen waiting for Answer: "ShowPKUI", "UnityCallInputDialog" or null.
		public static string Waiting { get; private set; }
		// Billing answers not yet delivered: they reach Unity in a later frame, as UnitySendMessage does.
		static readonly List<string> answers = new List<string>();

		static UnityPlayerActivity()
		{
			Engine.OnReset += () => { Calls.Clear(); answers.Clear(); PayAnswersPaid = GiftServerAccepts = false; Waiting = null; };
			Engine.OnFrame += () => { var a = answers.ToArray(); answers.Clear(); foreach (string s in a) Send(s); };
		}

		static string Show(object a)
		{
			return a is Delegate ? "runnable" : Convert.ToString(a, CultureInfo.InvariantCulture);
		}

		public static void Call(string method, object[] args)
		{
			args = args ?? new object[0];
			string line = method + "(" + string.Join(", ", Array.ConvertAll(args, Show)) + ")";
			Calls.Add(line);
			Engine.Out.WriteLine("[Android] " + line);
			switch (method) {
			case "runOnUiThread":
				((AndroidJavaRunnable)args[0])();
				break;
			case "BasePay": case "BaiduPay": case "KMPay": case "ThreePay": case "ThreeConnPay":
				// The callback strings are the last two arguments: success, failed.
				answers.Add((string)args[args.Length - (PayAnswersPaid ? 2 : 1)]);
				break;
			case "ShowPKUI": case "UnityCallInputDialog":
				Waiting = method;
				break;
			}
		}

		// The waiting screen's answer: the PK screen's start button, or the text typed in the
		// gift-code dialog, which the gift-code server (not rebuilt) refuses. False if none waits.
		public static bool Answer(string text)
		{
			string w = Waiting;
			Waiting = null;
			if (w == "ShowPKUI") Send("UI Root/Main Panel|OnPkModeBtnclick|" + text);
			else if (w != null) Send("GameGUI|OnGameCode|" + (GiftServerAccepts ? "ok|" + text : "fail"));
			return w != null;
		}

		// UnitySendMessage for a "path|method|arg" string; nothing when it is empty.
		static void Send(string cb)
		{
			if (string.IsNullOrEmpty(cb)) return;
			string[] p = cb.Split(new[] { '|' }, 3);
			Engine.Out.WriteLine("[Android] UnitySendMessage " + cb);
			Engine.SendMessage(p[0], p.Length > 1 ? p[1] : "", p.Length > 2 ? p[2] : "");
		}
	}
}
