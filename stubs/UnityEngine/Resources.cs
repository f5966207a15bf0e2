// Stand-in for the Unity engine (UnityEngine): Resources (prefab layouts, textures and text files under Assets/Resources) and TextAsset, headless.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal string txt = "";
		public string text { get { return txt; } }
		public override string ToString() { return txt; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		internal static void Reset() { cache.Clear(); }

		// Assets/Resources/<path>.layout is a prefab (the same object each time), an image a Texture2D,
		// any other file a TextAsset; null when there is none.
		public static Object Load(string path)
		{
			Object o;
			if (cache.TryGetValue(path, out o) && o != null) return o;
			string file = Locate(path);
			if (file == null) return null;
			string name = Path.GetFileNameWithoutExtension(file), ext = Path.GetExtension(file).ToLowerInvariant();
			if (ext == ".layout")
			{
				List<GameObject> made = Layout.Load(file, true, built => cache[path] = built.Count > 0 ? built[0] : null);
				return made.Count > 0 ? made[0] : null;
			}
			if (ext == ".png" || ext == ".jpg" || ext == ".jpeg" || ext == ".tga" || ext == ".psd")
			{
				byte[] b = File.ReadAllBytes(file);
				bool png = b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
				o = new Texture2D(png ? Int(b, 16) : 0, png ? Int(b, 20) : 0);
			}
			else o = new TextAsset { txt = File.ReadAllText(file) };
			o.name = name;
			cache[path] = o;
			return o;
		}

		static int Int(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }

		// For a Component type, the prefab root's component of that type.
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o = Load(path);
			GameObject g = o as GameObject;
			if (g != null && typeof(Component).IsAssignableFrom(systemTypeInstance)) return g.GetComponent(systemTypeInstance);
			return o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { prog = 1f }; }

		static string Locate(string path)
		{
			string full = Path.Combine(Engine.assetsDir, "Resources", path);
			string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			if (File.Exists(full + ".layout")) return full + ".layout";
			string loose = null;
			foreach (string f in Directory.GetFiles(dir))
			{
				string n = Path.GetFileNameWithoutExtension(f);
				if (n == name) return f;
				if (loose == null && string.Equals(n, name, StringComparison.OrdinalIgnoreCase)) loose = f;
			}
			return loose;
		}
	}
}
