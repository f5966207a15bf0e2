// Stand-in for the Unity engine (UnityEngine): PlayerPrefs (kept in dataDir/PlayerPrefs.txt, written on every change), headless.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Holds the preferences in memory, loaded from a file by Open; once a file is open, each
	/// SetInt, SetFloat, SetString and each DeleteKey that removes a key rewrites the whole file at
	/// once, unlike Unity, which writes them to disk only on Save or on quit.
	/// </summary>
	public static class PlayerPrefs
	{
		// File: one "type<TAB>key<TAB>value" line per key (type int, float or string; \\ \t \n \r escaped).
		static readonly SortedDictionary<string, object> prefs = new SortedDictionary<string, object>(System.StringComparer.Ordinal);
		static string file;

		internal static void Open(string path)
		{
			file = path;
			prefs.Clear();
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[1]), v = Unescape(p[2]);
				int i;
				float f;
				if (p[0] == "int" && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) prefs[key] = i;
				else if (p[0] == "float" && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) prefs[key] = f;
				else if (p[0] == "string") prefs[key] = v;
			}
		}

		public static void SetInt(string key, int value) { prefs[key] = value; Save(); }
		public static void SetFloat(string key, float value) { prefs[key] = value; Save(); }
		public static void SetString(string key, string value) { prefs[key] = value ?? ""; Save(); }

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		// The saved value when it has that type, else the default.
		static T Get<T>(string key, T defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }

		// Host API (not Unity's): every saved key and its value (int, float or string), for the start's `prefs`.
		public static IReadOnlyDictionary<string, object> All { get { return new SortedDictionary<string, object>(prefs, System.StringComparer.Ordinal); } }

		public static void DeleteKey(string key) { if (prefs.Remove(key)) Save(); }

		public static void Save()
		{
			if (file == null) return;
			var sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in prefs)
			{
				string type = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
				string v = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			File.WriteAllText(file, sb.ToString(), new UTF8Encoding(false));
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					c = n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
