// Stand-in for the Unity engine (UnityEngine): Time (simulated clock advanced by the player loop), headless.
namespace UnityEngine
{
	public static class Time
	{
		internal static double t, real;   // summed in double so that n frames give n * FrameTime
		internal static float dt, fixedDt = 0.02f, scale = 1f;
		internal static int frames;
		internal static bool inFixed;
		// Waits (WaitForSeconds, Invoke, Destroy after t) end within this much of their time, against float rounding.
		internal const float Slack = 1e-4f;

		internal static void Reset()
		{
			t = real = 0;
			dt = 0f;
			fixedDt = 0.02f;
			scale = 1f;
			frames = 0;
			inFixed = false;
		}

		// Scaled time since the start.
		public static float time { get { return (float)t; } }
		// Scaled frame time (fixedDeltaTime inside FixedUpdate); 0 while timeScale is 0.
		public static float deltaTime { get { return inFixed ? fixedDt : dt; } }
		public static float realtimeSinceStartup { get { return (float)real; } }
		public static int frameCount { get { return frames; } }

		// 0 stops FixedUpdate (the game sets it to 0 when pausing); tiny values are clamped as Unity does.
		public static float fixedDeltaTime
		{
			get { return fixedDt; }
			set { fixedDt = value <= 0f ? 0f : System.Math.Max(value, 0.0001f); }
		}

		public static float timeScale { get { return scale; } set { scale = System.Math.Max(0f, value); } }
	}
}
