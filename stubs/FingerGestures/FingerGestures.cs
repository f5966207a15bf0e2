// Stand-in for FingerGestures 3.x (William Ravaine): the global touch filter, finger events and the finger-down detector.
using System.Reflection;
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
            FingerDownEvent e = new FingerDownEvent { Position = t.position };
            foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
            {
                MethodInfo m = mb.GetType().GetMethod(MessageName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(FingerDownEvent) }, null);
                if (m != null) m.Invoke(mb, new object[] { e });
            }
        }
    }
}
