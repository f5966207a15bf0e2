// Stand-in for the Unity engine (UnityEngine): Debug (log lines to Engine.Out), headless.
namespace UnityEngine
{
	public static class Debug
	{
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		public static void Log(object message) { Engine.Out.WriteLine(Text(message)); }
		public static void LogWarning(object message) { Engine.Out.WriteLine("Warning: " + Text(message)); }
		public static void LogError(object message) { Engine.Out.WriteLine("Error: " + Text(message)); }
	}
}
