// Stand-in for the Unity engine (UnityEngine): GameObject (components, active state, Find by name/path/tag), headless.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool active = true;
		internal bool asset;   // a Resources prefab: not in the scene, gets no messages
		internal bool keep;    // DontDestroyOnLoad
		internal bool dying;   // being destroyed now
		string tg = "Untagged";


		// A new empty object at the root of the current scene.
		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			objName = name;
			var t = new Transform();
			t.go = this;
			comps.Add(t);
			if (inScene) Engine.roots.Add(this);
		}

		public Transform transform { get { return (Transform)comps[0]; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get { return tg; } set { tg = value ?? "Untagged"; } }
		public int layer { get; set; }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.par) if (!t.go.active) return false;
				return true;
			}
		}

		// Active in the scene: gets messages.
		internal bool Live { get { return !destroyed && !asset && activeInHierarchy; } }

		public void SetActive(bool value)
		{
			if (active == value || destroyed) return;
			bool was = Live;
			active = value;
			Engine.Changed(this, was);
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in comps) if (c is T) return (T)c;
			return null;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			var r = new List<T>();
			foreach (Component c in comps) if (c is T) r.Add((T)c);
			return r.ToArray();
		}

		// This object and its descendants, active ones only (as Unity's includeInactive = false).
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			var r = new List<T>();
			if (includeInactive || activeInHierarchy) Collect(this, includeInactive, r);
			return r.ToArray();
		}

		static void Collect<T>(GameObject g, bool all, List<T> r) where T : Component
		{
			foreach (Component c in g.comps) if (c is T) r.Add((T)c);
			foreach (Transform k in g.transform.kids) if (all || k.go.active) Collect(k.go, all, r);
		}

		public T GetComponentInParent<T>() where T : Component
		{
			for (Transform t = transform; t != null; t = t.par)
			{
				T c = t.go.GetComponent<T>();
				if (c != null) return c;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = Attach(type);
			if (Live) Engine.Wake(c);
			return c;
		}

		// Adds a component without any message (layout loading, AddComponent).
		internal Component Attach(Type type)
		{
			if (type == typeof(Transform)) return transform;
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			return c;
		}

		// An active object by name, or by path when the name has '/' ("UI Root/Main Panel", "/PlatformManager").
		public static GameObject Find(string name) { return Engine.Find(name, false); }

		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject g in Engine.SceneObjects(false)) if (g.tg == tag) return g;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
	}
}
