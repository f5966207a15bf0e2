// Stand-in for the Unity engine (UnityEngine): the layout loader (scenes and prefabs from .layout text files), headless.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// Format: see the shared contract. Indent 2 spaces per level; object lines, ".prop value", "+Component",
	// "member: value" under a component; '#' starts a comment (a whole line, or after a space).
	internal static class Layout
	{
		// Builds the file's objects (not in the scene, no messages); built is told the roots before references resolve.
		internal static List<GameObject> Load(string file, bool asset, Action<List<GameObject>> built = null)
		{
			var roots = new List<GameObject>();
			var sets = new List<Tuple<Component, string, string, int>>();
			var stack = new List<object>();
			string[] lines = File.ReadAllLines(file);
			for (int n = 0; n < lines.Length; n++)
			{
				string text = lines[n].Replace("\t", "  ");
				int hash = text.TrimStart().StartsWith("#") ? 0 : text.IndexOf(" #");
				if (hash >= 0) text = text.Substring(0, hash);
				string s = text.Trim();
				if (s.Length == 0) continue;
				int depth = (text.Length - text.TrimStart(' ').Length) / 2;
				if (stack.Count < depth || (depth > 0 && stack[depth - 1] == null)) { Warn(file, n, "bad indent"); continue; }
				stack.RemoveRange(depth, stack.Count - depth);
				object owner = depth > 0 ? stack[depth - 1] : null;
				GameObject og = owner as GameObject;
				object made = null;
				if (owner is Component)
				{
					int colon = s.IndexOf(':');
					if (colon < 0) Warn(file, n, "expected 'member: value'");
					else sets.Add(Tuple.Create((Component)owner, s.Substring(0, colon).Trim(), s.Substring(colon + 1).Trim(), n));
				}
				else if (s[0] == '.' && og != null) Prop(og, s, file, n);
				else if (s[0] == '+' && og != null)
				{
					Type t = FindType(s.Substring(1).Trim());
					if (t == null) Warn(file, n, "no component class " + s.Substring(1));
					else made = og.Attach(t);
				}
				else if (s[0] == '.' || s[0] == '+') Warn(file, n, "property or component outside an object");
				else
				{
					var g = new GameObject(s, false) { asset = asset };
					if (og != null) { g.transform.par = og.transform; og.transform.kids.Add(g.transform); }
					else roots.Add(g);
					made = g;
				}
				stack.Add(made);
			}
			if (built != null) built(roots);
			foreach (Tuple<Component, string, string, int> st in sets)
			{
				try { Set(st.Item1, st.Item2, st.Item3, roots); }
				catch (Exception e) { Warn(file, st.Item4, e.Message); }
			}
			return roots;
		}

		static void Warn(string file, int line, string message)
		{
			Engine.Out.WriteLine("Layout " + file + ":" + (line + 1) + ": " + message);
		}

		static void Prop(GameObject g, string s, string file, int n)
		{
			int sp = s.IndexOf(' ');
			string key = sp < 0 ? s.Substring(1) : s.Substring(1, sp - 1), v = sp < 0 ? "" : s.Substring(sp + 1).Trim();
			try
			{
				int layer;
				switch (key)
				{
					case "tag": g.tag = v; break;
					case "layer": g.layer = int.TryParse(v, out layer) ? layer : LayerMask.NameToLayer(v); break;
					case "active": g.active = (bool)Convert(v, typeof(bool), null); break;
					case "pos": g.transform.lp = (Vector3)Convert(v, typeof(Vector3), null); break;
					case "rot": g.transform.lr = Quaternion.Euler((Vector3)Convert(v, typeof(Vector3), null)); break;
					case "scale": g.transform.ls = (Vector3)Convert(v, typeof(Vector3), null); break;
					default: Warn(file, n, "unknown property ." + key); break;
				}
			}
			catch (Exception e) { Warn(file, n, e.Message); }
		}

		static void Set(Component c, string member, string value, List<GameObject> roots)
		{
			const BindingFlags all = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = c.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(member, all);
				if (f != null) { f.SetValue(c, Convert(value, f.FieldType, roots)); return; }
				PropertyInfo p = t.GetProperty(member, all);
				if (p != null && p.CanWrite) { p.SetValue(c, Convert(value, p.PropertyType, roots)); return; }
			}
			throw new MissingMemberException("no member " + member + " on " + c.GetType().Name);
		}

		static object Convert(string v, Type t, List<GameObject> roots)
		{
			if (v == "null" && !t.IsValueType) return null;
			if (t == typeof(string)) return Unquote(v);
			Type elem = t.IsArray ? t.GetElementType()
				: t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
			if (elem != null)
			{
				List<string> items = Items(v);
				IList list = t.IsArray ? (IList)Array.CreateInstance(elem, items.Count) : (IList)Activator.CreateInstance(t);
				for (int i = 0; i < items.Count; i++)
				{
					object o = Convert(items[i], elem, roots);
					if (t.IsArray) list[i] = o; else list.Add(o);
				}
				return list;
			}
			if (t.IsEnum) return Enum.Parse(t, v.Replace('|', ','), true);
			if (t == typeof(bool)) return v == "1" || v.Equals("true", StringComparison.OrdinalIgnoreCase) || v.Equals("yes", StringComparison.OrdinalIgnoreCase);
			if (t.IsPrimitive) return System.Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
			if (t.IsValueType)
			{
				float[] nums = v.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
				ConstructorInfo ctor = t.GetConstructor(Enumerable.Repeat(typeof(float), nums.Length).ToArray());
				if (ctor == null) throw new FormatException("no " + t.Name + " from " + nums.Length + " numbers");
				return ctor.Invoke(nums.Cast<object>().ToArray());
			}
			if (typeof(Object).IsAssignableFrom(t) || t == typeof(object))
			{
				if (v.StartsWith("@")) return Ref(v.Substring(1), t, roots);
				if (v.StartsWith("res:")) return Resources.Load(v.Substring(4).Trim(), t == typeof(object) ? typeof(Object) : t);
				// A blank asset of that name (an AnimationClip, a Material ...).
				var o = (Object)Activator.CreateInstance(t, true);
				o.name = Unquote(v);
				return o;
			}
			throw new FormatException("cannot set a " + t.Name);
		}

		// "@Root/Child/Leaf" or "@Root/Child:ComponentClass": an object of the same file.
		static object Ref(string path, Type t, List<GameObject> roots)
		{
			string cls = null;
			int colon = path.LastIndexOf(':');
			if (colon > 0 && path.Substring(colon + 1).All(ch => char.IsLetterOrDigit(ch) || ch == '_' || ch == '.'))
			{
				cls = path.Substring(colon + 1);
				path = path.Substring(0, colon);
			}
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			GameObject g = roots.Find(r => r.objName == first);
			if (g != null && slash >= 0) { Transform k = g.transform.Find(path.Substring(slash + 1)); g = k == null ? null : k.go; }
			if (g == null) throw new FormatException("no object " + path);
			if (cls != null)
			{
				foreach (Component c in g.comps) if (c.GetType().Name == cls || c.GetType().FullName == cls) return c;
				throw new FormatException("no " + cls + " on " + path);
			}
			if (t == typeof(GameObject) || t == typeof(Object) || t == typeof(object)) return g;
			Component found = g.GetComponent(t);
			if (found == null) throw new FormatException("no " + t.Name + " on " + path);
			return found;
		}

		static string Unquote(string v)
		{
			return v.Length >= 2 && (v[0] == '"' || v[0] == '\'') && v[v.Length - 1] == v[0] ? v.Substring(1, v.Length - 2) : v;
		}

		// "[a, b, c]" (brackets optional): items split on commas outside quotes.
		static List<string> Items(string v)
		{
			v = v.Trim();
			if (v.StartsWith("[") && v.EndsWith("]")) v = v.Substring(1, v.Length - 2);
			var r = new List<string>();
			if (v.Trim().Length == 0) return r;
			int start = 0;
			char quote = '\0';
			for (int i = 0; i <= v.Length; i++)
			{
				if (i < v.Length && quote != '\0') { if (v[i] == quote) quote = '\0'; continue; }
				if (i < v.Length && (v[i] == '"' || v[i] == '\'') && v.Substring(start, i - start).Trim().Length == 0) { quote = v[i]; continue; }
				if (i == v.Length || v[i] == ',') { r.Add(v.Substring(start, i - start).Trim()); start = i + 1; }
			}
			return r;
		}

		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		// A component class by name (global or namespaced), in any loaded assembly or one beside the program.
		static Type FindType(string name)
		{
			Type t;
			if (types.TryGetValue(name, out t)) return t;
			t = Search(name);
			if (t == null)
			{
				var loaded = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name));
				foreach (string f in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
				{
					string an = Path.GetFileNameWithoutExtension(f);
					if (loaded.Contains(an) || an.StartsWith("System") || an.StartsWith("Microsoft") || an.StartsWith("xunit") || an.StartsWith("testhost")) continue;
					try { Assembly.Load(AssemblyName.GetAssemblyName(f)); } catch (Exception) { }
				}
				t = Search(name);
			}
			if (t != null) types[name] = t;
			return t;
		}

		static Type Search(string name)
		{
			string stubs = typeof(Component).Assembly.GetName().Name;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (a != typeof(Component).Assembly && !a.GetReferencedAssemblies().Any(r => r.Name == stubs)) continue;
				Type[] ts;
				try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types.Where(x => x != null).ToArray(); }
				foreach (Type x in ts)
					if ((x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x) && !x.IsAbstract) return x;
			}
			return null;
		}
	}
}
