// Stand-in for FingerGestures 3.x (William Ravaine): the global touch filter, finger events and the finger-down detector.
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
    public delegate bool GlobalTouchFilterDelegate(int fingerIndex, Vector2 position);
    static GlobalTouchFilterDelegate filter;
    static FingerGestures() { Engine.OnReset += () => filter = null; }
    public static GlobalTouchFilterDelegate GlobalTouchFilter { get { return filter; } set { filter = value; } }
}

public class FingerEvent
{
    public Vector2 Position { get; set; }
}

public class FingerDownEvent : FingerEvent { }

// Put on an object: each frame it polls Input's touches and, for every touch that began and passes
// FingerGestures.GlobalTouchFilter, sends OnFingerDown(FingerDownEvent) to the MonoBehaviours on its object.
public class FingerDownDetector : MonoBehaviour
{
    public string MessageName = "OnFingerDown";

    void Update()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch t = Input.GetTouch(i);
            if (t.phase != TouchPhase.Began) continue;
            FingerGestures.GlobalTouchFilterDelegate f = FingerGestures.GlobalTouchFilter;
            if (f != null && !f(t.fingerId, t.position)) continue;
            Engine.Send(gameObject, MessageName, new FingerDownEvent { Position = t.position });
        }
    }
}
