// Stand-in for the Unity engine (UnityEngine): Object (name, fake null, Destroy, Instantiate with reference remapping), headless.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal int id = ++lastId;
		internal bool destroyed;
		internal string objName = "";

		public string name
		{
			get { Component c = this as Component; return c != null && c.go != null ? c.go.objName : objName; }
			set { Component c = this as Component; if (c != null && c.go != null) c.go.objName = value; else objName = value; }
		}

		public int GetInstanceID() { return id; }

		// Unity's fake null: a destroyed object equals null; two live objects are equal only if they are the same.
		static bool Same(Object a, Object b)
		{
			bool an = (object)a == null, bn = (object)b == null;
			if (an && bn) return true;
			if (bn) return a.destroyed;
			if (an) return b.destroyed;
			return a.id == b.id;
		}

		public static bool operator ==(Object x, Object y) { return Same(x, y); }
		public static bool operator !=(Object x, Object y) { return !Same(x, y); }
		public static implicit operator bool(Object exists) { return !Same(exists, null); }

		// As ==; anything that is not an Object is unequal.
		public override bool Equals(object other) { return (other == null || other is Object) && Same(this, other as Object); }

		public override int GetHashCode() { return id; }

		public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		// Deferred to the end of the frame (after t scaled seconds when t > 0).
		public static void Destroy(Object obj, float t)
		{
			if ((object)obj == null || obj.destroyed) return;
			Engine.pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		/// <summary>
		/// This stub ignores allowDestroyingAssets; Unity destroys an asset only when it is true,
		/// and otherwise logs an error.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			Component c = target as Component;
			GameObject go = c != null ? c.go : target as GameObject;
			// This stub keeps the whole hierarchy by marking its root, even when target is a
			// child; Unity applies DontDestroyOnLoad only to root objects and warns otherwise.
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		public static Object Instantiate(Object original)
		{
			if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			Component c = original as Component;
			GameObject src = c != null ? c.go : original as GameObject;
			if (src == null)
			{
				Object o = (Object)original.MemberwiseClone();
				o.id = ++lastId;
				o.objName = original.name + "(Clone)";
				return o;
			}
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(src, map);
			foreach (KeyValuePair<Object, Object> kv in map)
				if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, kv.Key.GetType(), map);
			copy.objName = src.name + "(Clone)";
			Engine.roots.Add(copy);
			Engine.Activate(copy);
			return c != null ? (Object)map[c] : copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object o = Instantiate(original);
			Component c = o as Component;
			Transform t = c != null ? c.transform : ((GameObject)o).transform;
			t.position = position;
			t.rotation = rotation;
			return o;
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.objName, false);
			g.active = src.active; g.tag = src.tag; g.layer = src.layer;
			Transform st = src.transform, t = g.transform;
			t.lp = st.lp; t.lr = st.lr; t.ls = st.ls;
			map[src] = g; map[st] = t;
			foreach (Component sc in src.comps)
			{
				if (sc is Transform) continue;
				var nc = (Component)Activator.CreateInstance(sc.GetType(), true);
				nc.go = g;
				g.comps.Add(nc);
				map[sc] = nc;
			}
			foreach (Transform child in st.kids)
			{
				Transform ct = CloneTree(child.go, map).transform;
				ct.par = t;
				t.kids.Add(ct);
			}
			return g;
		}

		// Copies what Unity's serialisation would: public or [SerializeField] fields of serialisable types
		// (every such field of a stand-in class), Object references remapped into the clone.
		static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
		{
			List<FieldInfo> fields;
			if (!fieldCache.TryGetValue(type, out fields))
			{
				fields = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
						if (!f.IsInitOnly && !f.IsNotSerialized && Serialisable(f.FieldType)
							&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || t.Assembly == typeof(Object).Assembly))
							fields.Add(f);
				fieldCache[type] = fields;
			}
			foreach (FieldInfo f in fields) f.SetValue(to, CopyValue(f.GetValue(from), map));
			Behaviour b = from as Behaviour;
			if (b != null) ((Behaviour)to).en = b.en;
		}

		static bool Serialisable(Type t)
		{
			if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serialisable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialisable(t.GetGenericArguments()[0]);
			return UserSerializable(t);
		}

		static bool UserSerializable(Type t)
		{
			if (!t.IsClass || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t) || !t.IsDefined(typeof(SerializableAttribute), false)) return false;
			if (t.Assembly == typeof(object).Assembly || (t.Namespace != null && t.Namespace.StartsWith("System"))) return false;
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			Object o = v as Object;
			if ((object)o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Array a = v as Array;
			if (a != null)
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			Type t = v.GetType();
			if (v is IList && t.IsGenericType)
			{
				var n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) n.Add(CopyValue(e, map));
				return n;
			}
			object c = Activator.CreateInstance(t, true);
			CopyFields(v, c, t, map);
			return c;
		}
	}
}
