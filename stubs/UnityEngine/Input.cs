// Stand-in for the Unity engine (UnityEngine): Input, Touch and TouchPhase, fed by a queue of key presses and taps, headless.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		internal Vector2 pos;
		internal TouchPhase ph;
		public int fingerId => 0;
		public Vector2 position => pos;
		public TouchPhase phase => ph;
	}

	public static class Input
	{
		static readonly Queue<KeyCode> keys = new Queue<KeyCode>();
		static readonly Queue<Vector2> taps = new Queue<Vector2>();
		static KeyCode? down, up;
		static int touch; // 0 none, 1 began (mouse button 0 down), 2 ended (mouse button 0 up)
		static Vector2 touchPos;

		// A queued key is down (GetKeyDown, GetKey) in the next frame and up (GetKeyUp) in the frame after;
		// queued keys go down one per frame, in order.
		internal static void QueueKey(KeyCode k) => keys.Enqueue(k);
		// A queued tap at a screen point: a touch that begins in the next frame (mouse button 0 down) and
		// ends in the frame after (mouse button 0 up); queued taps follow one another.
		internal static void QueueTouch(Vector2 p) => taps.Enqueue(p);

		// Called by the loop at the start of each frame.
		internal static void BeginFrame()
		{
			up = down; down = null;
			if (keys.Count > 0 && keys.Peek() != up) down = keys.Dequeue();
			touch = touch == 1 ? 2 : 0;
			if (touch == 0 && taps.Count > 0) { touch = 1; touchPos = taps.Dequeue(); }
		}

		internal static void Reset() { keys.Clear(); taps.Clear(); down = up = null; touch = 0; touchPos = Vector2.zero; }

		public static bool GetKeyDown(KeyCode key) => down == key;
		public static bool GetKey(KeyCode key) => down == key;
		public static bool GetKeyUp(KeyCode key) => up == key;

		public static int touchCount => touch > 0 ? 1 : 0;
		public static Touch GetTouch(int index)
		{
			if (index != 0 || touch == 0) throw new ArgumentException("Index out of bounds.");
			return new Touch { pos = touchPos, ph = touch == 1 ? TouchPhase.Began : TouchPhase.Ended };
		}
		public static bool GetMouseButtonUp(int button) => button == 0 && touch == 2;
		public static Vector3 mousePosition => touchPos;
	}
}
