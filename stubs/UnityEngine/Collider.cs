// Stand-in for the Unity engine (UnityEngine): Collider and BoxCollider (world-space axis-aligned boxes), headless.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// The rigidbody on this object or the nearest one above it, as Unity attaches colliders to bodies.
		public Rigidbody attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
		}

		// Local box (center, size) scaled by the lossy scale and moved to the world position; rotation is ignored.
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 c = Vector3.zero, z = Vector3.one;
				if (this is BoxCollider b) { c = b.center; z = b.size; }
				z = Vector3.Scale(z, s);
				return new Bounds(transform.position + Vector3.Scale(c, s), new Vector3(Mathf.Abs(z.x), Mathf.Abs(z.y), Mathf.Abs(z.z)));
			}
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}
}
