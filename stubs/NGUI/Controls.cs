// Stand-in for NGUI (Tasharen, 3.x): input and controls — UIEventListener, UIButton, UIButtonMessage, UIProgressBar, UISlider, UIRoot, NGUITools.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public VoidDelegate onClick;

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener l = go.GetComponent<UIEventListener>();
		return l != null ? l : go.AddComponent<UIEventListener>();
	}

	// Host entry: a tap on go as UICamera delivers it. Calls onClick(go) and a UIButtonMessage's handler when go
	// is active in the hierarchy and its collider (if any) is enabled; true when a handler ran, false otherwise.
	public static bool Click(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		Collider c = go.GetComponent<Collider>();
		if (c != null && !c.enabled) return false;
		UIButtonMessage m = go.GetComponent<UIButtonMessage>();
		bool sent = m != null && m.enabled && m.Send();
		UIEventListener l = go.GetComponent<UIEventListener>();
		if (l == null || l.onClick == null) return sent;
		l.onClick(go);
		return true;
	}
}

// A button's inspector wiring to a public handler: on a click, functionName is sent to target (as SendMessage).
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	internal bool Send()
	{
		if (target == null || string.IsNullOrEmpty(functionName)) return false;
		Engine.Send(target, functionName, gameObject);
		return true;
	}
}

public class UIButton : MonoBehaviour
{
	public GameObject tweenTarget;
	[SerializeField] string mNormalSprite;
	// The sprite of the normal state; shown at once on the target's UISprite.
	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			UISprite s = (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UISprite>();
			if (s != null) s.spriteName = value;
		}
	}
}

public class UIProgressBar : MonoBehaviour
{
	[SerializeField] float mValue = 1f;
	public float value { get { return mValue; } set { mValue = System.Math.Clamp(value, 0f, 1f); } }
}

public class UISlider : UIProgressBar { }

public class UIRoot : MonoBehaviour
{
	public enum Scaling { PixelPerfect, FixedSize, FixedSizeOnMobiles }
	public Scaling scalingStyle = Scaling.PixelPerfect;
	public int manualHeight = 720, minimumHeight = 320, maximumHeight = 1536;
	public int activeHeight
	{
		get { return scalingStyle == Scaling.PixelPerfect ? System.Math.Clamp(Screen.height, minimumHeight, maximumHeight) : manualHeight; }
	}
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = GameObject.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	// No UICamera here: the main camera, else the first camera, whose culling mask holds the layer.
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		Camera cam = Camera.main;
		if (cam != null && (cam.cullingMask & mask) != 0) return cam;
		foreach (Camera c in Camera.allCameras) if ((c.cullingMask & mask) != 0) return c;
		return null;
	}
}
