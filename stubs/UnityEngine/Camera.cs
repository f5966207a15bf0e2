// Stand-in for the Unity engine (UnityEngine): Camera (perspective or orthographic mapping on the 1280 x 720 screen; nothing is rendered), headless.
using System.Linq;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public int cullingMask = -1;
		public float aspect => (float)Screen.width / Screen.height;

		// The first enabled camera tagged MainCamera on an active object, looked up on each call.
		public static Camera main => Engine.ActiveComponents<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");
		public static Camera[] allCameras => Engine.ActiveComponents<Camera>().ToArray();

		// Half the view's width and height at distance 1 (perspective) or in world units (orthographic).
		Vector2 Half()
		{
			float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(h * aspect, h);
		}

		// The camera looks down its transform's +z; its scale plays no part, as in Unity.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 h = Half();
			float d = orthographic ? 1f : p.z;
			return new Vector3((p.x / (d * h.x) + 1f) * 0.5f, (p.y / (d * h.y) + 1f) * 0.5f, p.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector2 h = Half();
			float d = orthographic ? 1f : position.z;
			Vector3 p = new Vector3((position.x * 2f - 1f) * h.x * d, (position.y * 2f - 1f) * h.y * d, position.z);
			return transform.position + transform.rotation * p;
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));

		// From the near plane through the screen point.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 o = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(o, orthographic ? transform.rotation * Vector3.forward : o - transform.position);
		}
	}
}
