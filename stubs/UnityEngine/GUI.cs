// Stand-in for the Unity engine (UnityEngine): GUI (immediate-mode GUI; nothing is drawn or clicked), headless.
namespace UnityEngine
{
	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static bool Button(Rect position, string text) => false;
	}
}
