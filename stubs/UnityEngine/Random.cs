// Stand-in for the Unity engine (UnityEngine): Random (seedable; reseeded on Engine reset), headless.
namespace UnityEngine
{
	public static class Random
	{
		static int s = System.Environment.TickCount;
		static System.Random rng = new System.Random(s);
		// Engine reset restarts the sequence from the current seed (a process-start tick count unless set).
		static Random() { Engine.OnReset += () => seed = s; }

		// Setting the seed restarts the sequence, so a test can make the draws repeatable.
		public static int seed { get => s; set { s = value; rng = new System.Random(value); } }
		// [0, 1], both ends included.
		public static float value => (float)(rng.Next() / (double)(int.MaxValue - 1));
		public static float Range(float min, float max) => min + (max - min) * value;
		// max is exclusive; min when the range is empty.
		public static int Range(int min, int max) => min < max ? rng.Next(min, max) : min > max ? rng.Next(max + 1, min + 1) : min;
	}
}
