// The start: does the host's part (the engine stand-in, the boot scene, the loop) and takes typed commands.
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

public class Player
{
	public const string BootScene = "Boot";

	/// <summary>Creates the engine stand-in on the data folder and loads the boot scene.</summary>
	public Player(string dataDir)
	{
		// Statics are restored before Engine.Start, so scene code in this launch sees initial
		// values rather than those left by an earlier Player in the same process.
		ResetGameStatics();
		Engine.Start(FindAssets(), Path.GetFullPath(dataDir));
		// Removing before adding keeps a single PrintScene subscription when several Players are
		// created in one process, because the event is static and removing an absent handler does
		// nothing.
		Engine.OnSceneLoaded -= PrintScene;
		Engine.OnSceneLoaded += PrintScene;
		Engine.LoadScene(BootScene);
		Engine.Frame();
	}

	/// <summary>A launch starts with the game's static state as a new process has it, so that starts in one process
	/// (the tests) do not see each other's: the first launch keeps a copy of the initial values, later ones restore it.</summary>
	static Dictionary<FieldInfo, object> initialStatics;

	static void ResetGameStatics()
	{
		if (initialStatics == null)
		{
			// Open generic types are skipped because their static fields cannot be read or set;
			// running every class constructor first makes the snapshot hold initialized values.
			Type[] types = typeof(SplashScene).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters).ToArray();
			foreach (Type t in types)
				RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			// Constants have no storage and static readonly fields cannot be reset through
			// reflection, so only mutable statics are captured.
			initialStatics = types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				.Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => Copy(f.GetValue(null), new Dictionary<object, object>(ReferenceEqualityComparer.Instance)));
			// The first launch stores copies and leaves the live values alone; later launches
			// restore fresh copies, so no launch can change the stored snapshot.
			return;
		}
		foreach (var kv in initialStatics)
			kv.Key.SetValue(null, Copy(kv.Value, new Dictionary<object, object>(ReferenceEqualityComparer.Instance)));
	}

	static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

	/// <summary>A deep copy of plain data: collections, arrays and the game's own objects.</summary>
	static object Copy(object o, Dictionary<object, object> seen)
	{
		// Strings, delegates, types, engine objects, primitives and enums are shared as they are,
		// not copied.
		if (o == null || o is string || o is Delegate || o is Type || o is UnityEngine.Object || o.GetType().IsPrimitive || o.GetType().IsEnum)
			return o;
		object c;
		// Copies are matched by reference identity, so cycles and shared references resolve to the
		// copy made first instead of recursing forever.
		if (seen.TryGetValue(o, out c))
			return c;
		Array a = o as Array;
		if (a != null)
		{
			// Clone is shallow; the copy is registered before its elements, so an element pointing
			// back at the array gets this copy; only one-dimensional arrays of non-primitive
			// elements get deep-copied elements.
			Array b = (Array)a.Clone();
			seen[o] = b;
			if (a.Rank == 1 && !a.GetType().GetElementType().IsPrimitive)
				for (int i = 0; i < a.Length; i++)
					b.SetValue(Copy(a.GetValue(i), seen), i);
			return b;
		}
		// MemberwiseClone copies every field at once, then non-primitive fields are replaced by
		// copies, walking base types because DeclaredOnly returns only each type's own fields.
		c = memberwiseClone.Invoke(o, null);
		seen[o] = c;
		for (Type t = o.GetType(); t != null; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.FieldType.IsPrimitive)
					f.SetValue(c, Copy(f.GetValue(o), seen));
		return c;
	}

	/// <summary>The Assets folder of the repo, found upwards from the program and the working folder.</summary>
	static string FindAssets()
	{
		// The program folder is searched first, then the working folder, each walked up to the
		// drive root; the first Assets holding a Scenes folder wins.
		foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
		{
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
			{
				string a = Path.Combine(d.FullName, "Assets");
				if (Directory.Exists(Path.Combine(a, "Scenes")))
					return a;
			}
		}
		throw new DirectoryNotFoundException("Assets/Scenes not found above " + AppContext.BaseDirectory);
	}

	static void PrintScene(string name)
	{
		Print("scene " + name);
	}

	static void Print(string line)
	{
		Engine.Out.WriteLine(line);
	}

	/// <summary>Runs one typed command; false when the run is over.</summary>
	public bool Run(string line)
	{
		// Blank lines and lines starting with # keep the session going, so command scripts can
		// carry comments.
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#"))
			return true;
		// A command that makes the game request quit also ends the session.
		return Command(line) && !Engine.QuitRequested;
	}

	bool Command(string line)
	{
		// The command ends at the first space and the rest is the argument, so "click UI
		// Root/Start" gives cmd "click" and arg "UI Root/Start".
		int sp = line.IndexOf(' ');
		string cmd = sp < 0 ? line : line.Substring(0, sp);
		string arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
		switch (cmd)
		{
			case "click":
				GameObject go = Engine.FindAny(arg);
				if (go == null)
					Print("no object " + arg);
				else
				{
					// An exception from the click is printed instead of ending the session, and
					// the frame still runs.
					try
					{
						if (!UIEventListener.Click(go))
							Print(arg + " does not take a click now");
					}
					catch (Exception e)
					{
						Engine.PrintException(e);
					}
				}
				Engine.Frame();
				break;
			case "key":
				KeyCode key;
				if (!Enum.TryParse(arg, true, out key))
				{
					Print("no key " + arg);
					break;
				}
				Engine.PressKey(key);
				Engine.Frame();
				Engine.Frame();
				break;
			case "tap":
				// "tap 120 300" gives x 120 and y 300; any other count of numbers prints the
				// usage.
				string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				float x, y;
				if (xy.Length != 2 || !float.TryParse(xy[0], out x) || !float.TryParse(xy[1], out y))
				{
					Print("usage: tap X Y");
					break;
				}
				Engine.Touch(x, y);
				Engine.Frame();
				Engine.Frame();
				break;
			case "wait":
				float s;
				if (!float.TryParse(arg, out s))
				{
					Print("usage: wait SECONDS");
					break;
				}
				Engine.Wait(s);
				break;
			case "show":
				Show(arg);
				break;
			case "tree":
				if (arg.Length == 0)
					foreach (GameObject root in Engine.Roots)
						Tree(root.transform, "");
				else
				{
					GameObject top = Engine.FindAny(arg);
					if (top == null)
						Print("no object " + arg);
					else
						Tree(top.transform, "");
				}
				break;
			case "prefs":
				// Ordinal ordering keeps the listing the same whatever the current culture.
				foreach (var kv in PlayerPrefs.All.OrderBy(k => k.Key, StringComparer.Ordinal))
					Print(kv.Key + " = " + kv.Value);
				break;
			case "answer":
				if (!Android.UnityPlayerActivity.Answer(arg))
					Print("no native dialog is waiting");
				Engine.Frame();
				break;
			case "quit":
				return false;
			default:
				Print("commands: click PATH, key KEYCODE, tap X Y, wait SECONDS, show PATH, tree [PATH], prefs, answer TEXT, quit");
				break;
		}
		return true;
	}

	void Show(string path)
	{
		GameObject go = Engine.FindAny(path);
		if (go == null)
		{
			Print("no object " + path);
			return;
		}
		// An object whose own flag is on but which is off in the hierarchy has an inactive
		// ancestor.
		string s = path + ": " + (go.activeInHierarchy ? "active" : go.activeSelf ? "inactive (parent)" : "inactive");
		UILabel label = go.GetComponent<UILabel>();
		if (label != null)
			s += ", text \"" + label.text + "\"";
		UISprite sprite = go.GetComponent<UISprite>();
		if (sprite != null)
			s += ", sprite " + sprite.spriteName;
		Print(s);
	}

	void Tree(Transform t, string indent)
	{
		// Each depth adds two spaces; only the object's own active flag is marked.
		Print(indent + t.name + (t.gameObject.activeSelf ? "" : " (inactive)"));
		for (int i = 0; i < t.childCount; i++)
			Tree(t.GetChild(i), indent + "  ");
	}

	public static void Main(string[] args)
	{
		string data = "data";
		// Stopping at i + 1 ensures a value follows --data; the last occurrence wins, and the
		// default "data" is resolved against the working folder.
		for (int i = 0; i + 1 < args.Length; i++)
			if (args[i] == "--data")
				data = args[i + 1];
		Player player = new Player(data);
		Print("type a command (quit to end)");
		string line;
		// The loop ends at end of input, when ReadLine returns null, or when Run returns false.
		while ((line = Console.ReadLine()) != null && player.Run(line))
		{
		}
	}
}
