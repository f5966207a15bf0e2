// Stand-in for HOTween 1.x (Holoville): the property plugins that read, interpolate and write one tweened member by reflection.
using System;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween.Plugins.Core
{
    internal class ABSTweenPlugin
    {
        PropertyInfo pi;
        FieldInfo fi;
        Type type;
        float[] from, change;

        // Null (with a warning) when the member is missing or its type does not fit the end value.
        public static ABSTweenPlugin Create(object target, string name, object endVal, bool relative)
        {
            Type tt = target.GetType();
            ABSTweenPlugin r = new ABSTweenPlugin { pi = tt.GetProperty(name), fi = tt.GetField(name) };
            r.type = r.pi != null ? r.pi.PropertyType : r.fi != null ? r.fi.FieldType : null;
            object cur = r.pi != null ? r.pi.GetValue(target, null) : r.fi != null ? r.fi.GetValue(target) : null;
            float[] from = Plugins.PlugValues.ToArr(cur), end = Plugins.PlugValues.ToArr(endVal);
            if (from == null || end == null || from.Length != end.Length)
            {
                Debug.LogWarning("HOTween: can't tween " + tt.Name + "." + name);
                return null;
            }
            r.from = from; r.change = new float[from.Length];
            for (int i = 0; i < from.Length; i++) r.change[i] = relative ? end[i] : end[i] - from[i];
            return r;
        }

        // k = 0 is the start value, 1 the end value (beyond for overshooting eases and incremental loops).
        public void Apply(object target, float k)
        {
            float[] v = new float[from.Length];
            for (int i = 0; i < v.Length; i++) v[i] = from[i] + change[i] * k;
            object val = Plugins.PlugValues.FromArr(type, v);
            if (pi != null) pi.SetValue(target, val, null); else fi.SetValue(target, val);
        }
    }
}

namespace Holoville.HOTween.Plugins
{
    // Values as float arrays; quaternions are tweened as Euler angles (HOTween takes a Vector3 end value for them).
    internal static class PlugValues
    {
        public static float[] ToArr(object v)
        {
            if (v is float) return new[] { (float)v };
            if (v is int || v is double) return new[] { Convert.ToSingle(v) };
            if (v is Vector2) { Vector2 a = (Vector2)v; return new[] { a.x, a.y }; }
            if (v is Vector3) { Vector3 a = (Vector3)v; return new[] { a.x, a.y, a.z }; }
            if (v is Color) { Color c = (Color)v; return new[] { c.r, c.g, c.b, c.a }; }
            if (v is Quaternion) return ToArr(((Quaternion)v).eulerAngles);
            return null;
        }

        public static object FromArr(Type t, float[] a)
        {
            if (t == typeof(float)) return a[0];
            if (t == typeof(int)) return (int)Math.Round(a[0]);
            if (t == typeof(double)) return (double)a[0];
            if (t == typeof(Vector2)) return new Vector2(a[0], a[1]);
            if (t == typeof(Vector3)) return new Vector3(a[0], a[1], a[2]);
            if (t == typeof(Color)) return new Color(a[0], a[1], a[2], a[3]);
            return Quaternion.Euler(a[0], a[1], a[2]);
        }
    }
}
