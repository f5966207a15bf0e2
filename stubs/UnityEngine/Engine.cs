// Stand-in for the Unity engine (UnityEngine): the host (Engine: start, player loop, messages, scenes, destroy), headless.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		public const float FrameTime = 1f / 30f;
		public static TextWriter Out { get; set; } = Console.Out;
		public static event Action OnReset;
		// Raised once per frame, after input and time advance, before Start/Update.
		public static event Action OnFrame;
		/// <summary>Raised with the scene's name each time a scene has been loaded.</summary>
		public static event Action<string> OnSceneLoaded;
		public static bool QuitRequested { get; internal set; }
		public static string CurrentScene { get; private set; }

		internal static string assetsDir = "Assets", dataDir = ".";
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		internal static string pendingLevel;
		static float fixedAcc;

		// Resets all engine state; PlayerPrefs and persistentDataPath live in dataDir.
		public static void Start(string assetsDir, string dataDir)
		{
			foreach (GameObject g in SceneObjects(true)) Forget(g);
			roots.Clear(); pendingDestroy.Clear(); loads.Clear(); coroutines.Clear(); invokes.Clear();
			pendingLevel = null; fixedAcc = 0f; QuitRequested = false; CurrentScene = null;
			Engine.assetsDir = assetsDir;
			Engine.dataDir = Path.GetFullPath(dataDir);
			Directory.CreateDirectory(Engine.dataDir);
			Time.Reset();
			Input.Reset();
			Resources.Reset();
			PlayerPrefs.Open(Path.Combine(Engine.dataDir, "PlayerPrefs.txt"));
			if (OnReset != null) OnReset();
		}

		static void Forget(GameObject g)
		{
			g.destroyed = true;
			foreach (Component c in g.comps) c.destroyed = true;
		}

		// Loads Assets/Scenes/<name>.layout at once.
		public static void LoadScene(string name) { LoadNow(name); }

		public static void Frame()
		{
			Input.BeginFrame();
			Time.frames++;
			Time.real += 1.0 / 30;
			Time.dt = FrameTime * Time.scale;
			Time.t += Time.scale / 30.0;
			if (OnFrame != null) Guard(OnFrame);

			foreach (Component c in Live(null))
			{
				if (c.started || c.destroyed || !c.awoken || !c.go.Live || !Enabled(c)) continue;
				c.started = true;
				var routine = Call(c, "Start") as System.Collections.IEnumerator;
				MonoBehaviour mb = c as MonoBehaviour;
				if (routine != null && mb != null) mb.StartCoroutine(routine);
			}

			if (Time.fixedDt > 0f) fixedAcc += Time.dt; else fixedAcc = 0f;
			while (Time.fixedDt > 0f && fixedAcc >= Time.fixedDt)
			{
				float step = Time.fixedDt;
				fixedAcc -= step;
				Time.inFixed = true;
				Broadcast("FixedUpdate");
				Time.inFixed = false;
				Guard(() => Physics.Step(step));
			}

			Broadcast("Update");
			RunInvokes();
			ResumeCoroutines(false);
			Broadcast("LateUpdate");

			ResumeCoroutines(true);
			DestroyPending();
			foreach (AsyncOperation op in loads.ToArray())
			{
				if (op.prog < 0.9f) { op.prog = 0.9f; continue; }
				if (!op.allowSceneActivation) continue;
				loads.Remove(op);
				LoadNow(op.level);
				op.prog = 1f;
			}
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadNow(level);
			}
			// What the new scene's Awake destroyed is gone before the next frame, as in Unity: it gets no Start.
			DestroyPending();
		}

		// Runs frames until that much unscaled time has passed (at least one frame).
		public static void Wait(float seconds)
		{
			int n = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 1e-3));
			for (int i = 0; i < n; i++) Frame();
		}

		// Queued: down during the next frame, up in the frame after.
		public static void PressKey(KeyCode k) { Input.QueueKey(k); }

		// Queued: a touch (mouse button 0) that begins at the screen point next frame and ends the frame after.
		public static void Touch(float x, float y) { Input.QueueTouch(new Vector2(x, y)); }

		public static GameObject FindAny(string path) { return Find(path, true); }

		public static List<GameObject> Roots { get { return new List<GameObject>(roots); } }

		// Unity's UnitySendMessage: the object found as GameObject.Find(path), the method on each MonoBehaviour.
		public static void SendMessage(string path, string method, string arg)
		{
			GameObject g = GameObject.Find(path);
			if (g == null) Out.WriteLine("SendMessage: object " + path + " not found!");
			else if (!Send(g, method, arg)) Out.WriteLine("SendMessage " + method + " has no receiver!");
		}

		// Components of type T on objects active in the scene (enabled ones, where they have enabled).
		internal static List<T> ActiveComponents<T>()
		{
			var r = new List<T>();
			foreach (GameObject g in SceneObjects(false))
				foreach (Component c in g.comps)
					if (c is T && Enabled(c)) r.Add((T)(object)c);
			return r;
		}

		// Unity's SendMessage: the method (taking arg, else no parameter) on every MonoBehaviour of go, enabled or not;
		// false when none has it.
		internal static bool Send(GameObject go, string message, object arg)
		{
			bool any = false;
			foreach (Component c in go.comps.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed || go.destroyed) continue;
				MethodInfo m = FindMethod(c.GetType(), message, 1);
				if (m != null) CallMethod(c, m, new object[] { arg });
				else if ((m = FindMethod(c.GetType(), message, 0)) != null) CallMethod(c, m, null);
				any |= m != null;
			}
			return any;
		}

		// The scene's objects (and DontDestroyOnLoad ones), depth first; active ones only unless all.
		internal static List<GameObject> SceneObjects(bool all)
		{
			var r = new List<GameObject>();
			foreach (GameObject g in roots) Walk(g, all, r);
			return r;
		}

		static void Walk(GameObject g, bool all, List<GameObject> r)
		{
			if (g.destroyed || !(all || g.active)) return;
			r.Add(g);
			foreach (Transform k in g.transform.kids) Walk(k.go, all, r);
		}

		internal static GameObject Find(string name, bool all)
		{
			if (string.IsNullOrEmpty(name)) return null;
			if (name.IndexOf('/') < 0)
			{
				foreach (GameObject g in SceneObjects(all)) if (g.objName == name) return g;
				return null;
			}
			bool rooted = name[0] == '/';
			string[] parts = name.Substring(rooted ? 1 : 0).Split(new[] { '/' }, 2);
			foreach (GameObject s in rooted ? roots.FindAll(r => all || r.active) : SceneObjects(all))
			{
				if (s.objName != parts[0]) continue;
				Transform t = parts.Length == 1 ? s.transform : s.transform.Find(parts[1], all);
				if (t != null) return t.go;
			}
			return null;
		}

		// Live components (of live objects) whose class has the message (any, if null).
		static List<Component> Live(string message)
		{
			var r = new List<Component>();
			foreach (GameObject g in SceneObjects(false))
				if (!g.asset)
					foreach (Component c in g.comps)
						if (message == null || FindMethod(c.GetType(), message, 0) != null) r.Add(c);
			return r;
		}

		static void Broadcast(string message)
		{
			foreach (Component c in Live(message))
				if (c.started && !c.destroyed && c.go.Live && Enabled(c)) Call(c, message);
		}

		// Behaviour.enabled, or the own enabled of a Collider or Renderer; true for components without one.
		static bool Enabled(Component c)
		{
			if (c is Behaviour b) return b.en;
			if (c is Collider col) return col.enabled;
			return !(c is Renderer r) || r.enabled;
		}

		// Activation changed for go (was: live before): OnEnable/Awake or OnDisable down the tree.
		internal static void Changed(GameObject go, bool was)
		{
			bool now = go.Live;
			if (was && !now) Deactivate(go);
			else if (!was && now) Activate(go);
		}

		internal static void Activate(GameObject go)
		{
			if (!go.Live) return;
			foreach (Component c in go.comps.ToArray()) { if (!go.Live) return; Wake(c); }
			foreach (Transform k in go.transform.kids.ToArray())
				if (k.go.active && k.par == go.transform) Activate(k.go);
		}

		// Awake the first time, then OnEnable if enabled.
		internal static void Wake(Component c)
		{
			if (c.destroyed || !c.go.Live) return;
			if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
			if (!c.destroyed && c.go.Live && !c.onEnabled && Enabled(c)) { c.onEnabled = true; Call(c, "OnEnable"); }
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.comps.ToArray())
			{
				if (c.onEnabled) { c.onEnabled = false; Call(c, "OnDisable"); }
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) StopCoroutines(mb);
			}
			foreach (Transform k in go.transform.kids.ToArray()) if (k.go.active) Deactivate(k.go);
		}

		internal static void DestroyNow(Object o)
		{
			if ((object)o == null || o.destroyed) return;
			GameObject g = o as GameObject;
			if (g != null)
			{
				if (g.dying) return;
				g.dying = true;
				if (g.Live) Deactivate(g);
				var all = new List<GameObject>();
				Walk(g, true, all);
				foreach (GameObject x in all)
					foreach (Component c in x.comps.ToArray())
						if (c.awoken && !c.destroyed) Call(c, "OnDestroy");
				Transform t = g.transform;
				if (t.par != null) t.par.kids.Remove(t); else roots.Remove(g);
				foreach (GameObject x in all) Forget(x);
				return;
			}
			if (o is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
			Component comp = o as Component;
			if (comp != null)
			{
				if (comp.onEnabled) { comp.onEnabled = false; Call(comp, "OnDisable"); }
				if (comp.awoken) Call(comp, "OnDestroy");
				comp.go.comps.Remove(comp);
			}
			o.destroyed = true;
		}

		static void DestroyPending()
		{
			while (true)
			{
				var due = new List<Object>();
				var later = new List<KeyValuePair<Object, float>>();
				foreach (KeyValuePair<Object, float> p in pendingDestroy)
					if (p.Value <= Time.time + Time.Slack) due.Add(p.Key); else later.Add(p);
				if (due.Count == 0) return;
				pendingDestroy.Clear();
				pendingDestroy.AddRange(later);
				foreach (Object o in due) DestroyNow(o);
			}
		}

		// Replaces the scene (DontDestroyOnLoad objects stay); Awake/OnEnable now, Start next frame.
		static void LoadNow(string name)
		{
			string file = Path.Combine(assetsDir, "Scenes", name + ".layout");
			if (!File.Exists(file))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject g in roots.ToArray()) if (!g.keep) DestroyNow(g);
			List<GameObject> made = Layout.Load(file, false);
			CurrentScene = name;
			roots.AddRange(made);
			foreach (GameObject g in made) Activate(g);
			if (OnSceneLoaded != null) OnSceneLoaded(name);
		}

		internal static object Call(Component c, string message)
		{
			MethodInfo m = FindMethod(c.GetType(), message, 0);
			return m == null ? null : CallMethod(c, m, null);
		}

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		// An instance method of any access, declared on the class or a base class, with that many parameters.
		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			var key = (type, name, args);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == name && m.GetParameters().Length == args && !m.IsGenericMethodDefinition) { found = m; break; }
			methods[key] = found;
			return found;
		}

		// Calls a method; an exception is printed as Unity's console does, and the caller goes on.
		internal static object CallMethod(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception e) { PrintException(e); return null; }
		}

		static void Guard(Action a)
		{
			try { a(); } catch (Exception e) { PrintException(e); }
		}

		public static void PrintException(Exception e)
		{
			Out.WriteLine(e.GetType().Name + ": " + e.Message);
			string st = e.StackTrace;
			if (!string.IsNullOrEmpty(st)) Out.WriteLine("  " + st.Split('\n')[0].Trim());
		}
	}
}
