// Stand-in for the company's stats client (LogClientConnect on the StatsForCompany object) : records and prints events, sends nothing.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class LogClientConnect : MonoBehaviour
{
	// The SIM card's operator as the client reads it ("1" = China Mobile); no SIM is read here.
	public static string sim_type = "0";
	public static readonly List<string> Events = new List<string>();
	static LogClientConnect() { Engine.OnReset += () => { Events.Clear(); sim_type = "0"; }; }

	public static LogClientConnect GetInstance() { return GameObject.Find("StatsForCompany").GetComponent<LogClientConnect>(); }

	void Awake() { DontDestroyOnLoad(gameObject); }

	static void Record(string e, params object[] v)
	{
		string line = e + "(" + string.Join(", ", System.Array.ConvertAll(v, o => System.Convert.ToString(o, CultureInfo.InvariantCulture))) + ")";
		Events.Add(line);
		Engine.Out.WriteLine("[StatsForCompany] " + line);
	}

	public void LogBuy(int type, int value) { Record("LogBuy", type, value); }

	public void LogStage(int level, int a, int b, int c, float rmbTotal, int characterId, int petId)
	{
		Record("LogStage", level, a, b, c, rmbTotal, characterId, petId);
	}

	public void LogEndless(long seconds, int score, float rmbThisRun, float rmbTotal, int characterId, int petId, int kaijuBuf, int extraBlood, int kaijuChongci, int dieChongci)
	{
		Record("LogEndless", seconds, score, rmbThisRun, rmbTotal, characterId, petId, kaijuBuf, extraBlood, kaijuChongci, dieChongci);
	}
}
