// Stand-in for the Unity engine (UnityEngine): Physics and Collision (boxes, gravity, trigger and collision messages), headless.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
		public Rigidbody rigidbody => collider.attachedRigidbody;
	}

	public static class Physics
	{
		const float Gravity = -9.81f;
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		static Physics() { Engine.OnReset += () => contacts = new HashSet<(Collider, Collider)>(); }

		static List<Collider> Live() => Engine.ActiveComponents<Collider>();

		// Nearest box the ray enters (triggers too, as in Unity 4), skipping the Ignore Raycast layer.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity)
		{
			hitInfo = default;
			bool hit = false;
			foreach (Collider c in Live())
			{
				if (c.gameObject.layer == 2 || !c.bounds.IntersectRay(ray, out float d) || d > distance) continue;
				distance = d; hit = true;
				hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
			}
			return hit;
		}

		// One fixed step: move the bodies, then send the messages for the overlapping pairs.
		internal static void Step(float dt)
		{
			List<Collider> all = Live();
			foreach (Rigidbody rb in Engine.ActiveComponents<Rigidbody>())
			{
				if (rb.isKinematic) continue;
				Vector3 v = rb.velocity;
				if (rb.useGravity) v.y += Gravity * dt;
				if ((rb.constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
				if ((rb.constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
				if ((rb.constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
				List<Bounds> own = all.Where(c => !c.isTrigger && c.attachedRigidbody == rb).Select(c => c.bounds).ToList();
				List<Bounds> solid = own.Count == 0 ? own : all.Where(c => !c.isTrigger && c.attachedRigidbody != rb).Select(c => c.bounds).ToList();
				Vector3 move = Vector3.zero;
				for (int a = 0; a < 3; a++)
				{
					float delta = v[a] * dt;
					foreach (Bounds ob in own)
						foreach (Bounds s in solid)
						{
							Bounds b = ob;
							b.center += move;
							if (!Across(b, s, a)) continue;
							// Stop at the face the box would pass through; boxes already overlapping are left alone.
							if (delta > 0 && b.max[a] <= s.min[a] + 1e-4f && b.max[a] + delta > s.min[a]) { delta = s.min[a] - b.max[a]; v[a] = 0; }
							else if (delta < 0 && b.min[a] >= s.max[a] - 1e-4f && b.min[a] + delta < s.max[a]) { delta = s.max[a] - b.min[a]; v[a] = 0; }
						}
					move[a] = delta;
				}
				rb.velocity = v;
				if (move != Vector3.zero) rb.transform.position += move;
			}

			// Pairs with a rigidbody on at least one side (both sides on the same body do not count).
			all = Live();
			var bodies = all.Select(c => c.attachedRigidbody).ToList();
			var boxes = all.Select(c => c.bounds).ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
			{
				if (bodies[i] == null) continue;
				for (int j = 0; j < all.Count; j++)
				{
					if (j == i || (bodies[j] != null && j < i) || bodies[j] == bodies[i] || !Touch(boxes[i], boxes[j])) continue;
					Collider a = all[i], b = all[j];
					if (a.GetInstanceID() > b.GetInstanceID()) (a, b) = (b, a);
					bool trigger = a.isTrigger || b.isTrigger;
					// Collision messages need a body that is not kinematic (Unity's collision matrix).
					if (!trigger && bodies[i].isKinematic && (bodies[j] == null || bodies[j].isKinematic)) continue;
					now.Add((a, b));
					bool first = !contacts.Contains((a, b));
					if (trigger) Both(a, b, first ? "OnTriggerEnter" : "OnTriggerStay", false);
					else if (first) Both(a, b, "OnCollisionEnter", true);
				}
			}
			// Exit only for pairs that are both still there (Unity sends none for a disabled or destroyed side).
			var live = new HashSet<Collider>(Live());
			foreach (var (a, b) in contacts)
				if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger) && live.Contains(a) && live.Contains(b))
					Both(a, b, "OnTriggerExit", false);
			contacts = now;
		}

		static bool Across(Bounds b, Bounds s, int axis)
		{
			for (int i = 0; i < 3; i++)
				if (i != axis && (b.max[i] <= s.min[i] + 1e-4f || b.min[i] >= s.max[i] - 1e-4f)) return false;
			return true;
		}
		static bool Touch(Bounds a, Bounds b)
		{
			for (int i = 0; i < 3; i++)
				if (a.max[i] < b.min[i] - 1e-4f || a.min[i] > b.max[i] + 1e-4f) return false;
			return true;
		}

		static void Both(Collider a, Collider b, string message, bool collision)
		{
			Send(a, b, message, collision);
			Send(b, a, message, collision);
		}
		// To the collider's object, and to its rigidbody's object when that is another one.
		static void Send(Collider to, Collider other, string message, bool collision)
		{
			object arg = collision ? new Collision { collider = other } : other;
			Engine.Send(to.gameObject, message, arg);
			Rigidbody r = to.attachedRigidbody;
			if (r != null && r.gameObject != to.gameObject) Engine.Send(r.gameObject, message, arg);
		}
	}
}
