// Stand-in for the Unity engine (UnityEngine): Component and Behaviour (owner, shortcuts, enabled), headless.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started, onEnabled;   // Awake done, Start done, OnEnable called (not yet OnDisable)

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool CompareTag(string tag) { return go.tag == tag; }

		public Animation animation { get { return go.GetComponent<Animation>(); } }
		public Collider collider { get { return go.GetComponent<Collider>(); } }
		public Renderer renderer { get { return go.GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return go.GetComponent<Rigidbody>(); } }

		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(false); }
		public T GetComponentInParent<T>() where T : Component { return go.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool en = true;

		// Toggles OnEnable/OnDisable on a live object; a disabled behaviour gets no Update (coroutines and Invokes go on).
		public bool enabled
		{
			get { return en; }
			set
			{
				if (en == value) return;
				en = value;
				if (destroyed || !awoken || go == null || !go.Live) return;
				if (value && !onEnabled) { onEnabled = true; Engine.Call(this, "OnEnable"); }
				else if (!value && onEnabled) { onEnabled = false; Engine.Call(this, "OnDisable"); }
			}
		}
	}
}
