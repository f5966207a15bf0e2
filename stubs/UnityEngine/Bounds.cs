// Stand-in for the Unity engine (UnityEngine): Bounds (axis-aligned box), headless.
using System;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 size => extents * 2f;
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;

		// A box given in t's local space (center, size), scaled by t's lossy scale and moved to its world position;
		// rotation is ignored.
		internal static Bounds Local(Transform t, Vector3 center, Vector3 size)
		{
			Vector3 s = t.lossyScale, z = Vector3.Scale(size, s);
			return new Bounds(t.position + Vector3.Scale(center, s), new Vector3(Math.Abs(z.x), Math.Abs(z.y), Math.Abs(z.z)));
		}

		// Slab test: distance along the ray to where it enters the box (0 when it starts inside).
		public bool IntersectRay(Ray ray, out float distance)
		{
			float near = 0f, far = float.PositiveInfinity;
			Vector3 a = min, b = max;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i];
				if (Math.Abs(d) < 1e-12f) { if (o < a[i] || o > b[i]) { distance = 0; return false; } continue; }
				float t1 = (a[i] - o) / d, t2 = (b[i] - o) / d;
				if (t1 > t2) (t1, t2) = (t2, t1);
				near = Math.Max(near, t1); far = Math.Min(far, t2);
				if (near > far) { distance = 0; return false; }
			}
			distance = near;
			return true;
		}
		public override string ToString() => "Center: " + center + ", Extents: " + extents;
	}
}
