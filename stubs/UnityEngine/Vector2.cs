// Stand-in for the Unity engine (UnityEngine): Vector2, headless.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero => new Vector2(0, 0);

		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public override bool Equals(object o) => o is Vector2 v && x.Equals(v.x) && y.Equals(v.y);
		public override int GetHashCode() => HashCode.Combine(x, y);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
	}
}
