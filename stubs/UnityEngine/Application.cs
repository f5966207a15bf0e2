// Stand-in for the Unity engine (UnityEngine): Application (platform, scene loading, data path, quit), headless.
namespace UnityEngine
{
	public static class Application
	{
		// The game's target.
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		// The data folder the host was started with.
		public static string persistentDataPath { get { return Engine.dataDir; } }

		// The scene is replaced at the end of the current frame.
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			var op = new AsyncOperation { level = levelName };
			Engine.loads.Add(op);
			return op;
		}

		public static void Quit() { Engine.QuitRequested = true; }
	}
}
