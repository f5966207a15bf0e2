// Stand-in for the Unity engine (UnityEngine): Collider and BoxCollider (world-space axis-aligned boxes), headless.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// The rigidbody on this object or the nearest one above it, as Unity attaches colliders to bodies.
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

		// A BoxCollider's box, any other collider a unit box, in world space; a disabled one's is empty, as in Unity.
		public Bounds bounds => !enabled ? new Bounds(Vector3.zero, Vector3.zero) : this is BoxCollider b ? Bounds.Local(transform, b.center, b.size) : Bounds.Local(transform, Vector3.zero, Vector3.one);
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}
}
