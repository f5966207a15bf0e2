// Stand-in for the Unity engine (UnityEngine): Transform (hierarchy, local/world position, rotation, scale, Find), headless.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 lp;
		internal Quaternion lr = Quaternion.identity;
		internal Vector3 ls = Vector3.one;
		internal Transform par;
		internal readonly List<Transform> kids = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return par == null ? lp : par.TransformPoint(lp); }
			set { lp = par == null ? value : par.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return par == null ? lr : par.rotation * lr; }
			set { lr = par == null ? value : Quaternion.Inverse(par.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = ls;
				for (Transform p = par; p != null; p = p.par) s = Vector3.Scale(s, p.ls);
				return s;
			}
		}


		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = lr * Vector3.Scale(ls, p) + lp;
			return par == null ? v : par.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			return Div(Quaternion.Inverse(lr) * ((par == null ? p : par.InverseTransformPoint(p)) - lp), ls);
		}

		// Component-wise a / b, 0 where b is 0.
		static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z)); }
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		// Unity 4: setting the parent keeps the world position, rotation and scale.
		public Transform parent { get { return par; } set { SetParent(value, true); } }


		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == par) return;
			if (p != null && p.IsChildOf(this)) { Debug.LogError("Cannot make a transform a child of itself or its descendant: " + name); return; }
			bool was = go.Live;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			if (par != null) par.kids.Remove(this); else Engine.roots.Remove(go);
			par = p;
			if (p != null) p.kids.Add(this); else if (!go.asset) Engine.roots.Add(go);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				ls = Div(ws, ps);
			}
			Engine.Changed(go, was);
		}

		public Transform root { get { Transform t = this; while (t.par != null) t = t.par; return t; } }
		public int childCount { get { return kids.Count; } }
		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException here, whereas Unity
		/// throws its own "Transform child out of bounds" exception.
		/// </summary>
		public Transform GetChild(int index) { return kids[index]; }
		public void DetachChildren() { foreach (Transform k in kids.ToArray()) k.parent = null; }

		// A child by name or a relative path "a/b/c"; inactive children too; null if missing.
		public Transform Find(string name) { return Find(name, true); }

		// The same, through active children only unless all.
		internal Transform Find(string name, bool all)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform k in t.kids) if (k.go.objName == part && (all || k.go.active)) { next = k; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; t != null; t = t.par) if (t == parent) return true;
			return false;
		}

		/// <summary>
		/// This stub walks a copy of the children taken at the start, so every child present then
		/// is visited even if children are moved or destroyed meanwhile; Unity's enumerator reads
		/// the live child list by index, which can skip children in that case.
		/// </summary>
		public IEnumerator GetEnumerator() { return kids.ToArray().GetEnumerator(); }

		public void Rotate(float xAngle, float yAngle, float zAngle) { lr = lr * Quaternion.Euler(xAngle, yAngle, zAngle); }
		public void Translate(Vector3 translation) { position = position + rotation * translation; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.x != 0f || d.y != 0f || d.z != 0f) rotation = Quaternion.LookRotation(d);
		}

	}
}
