// Stand-in for the Unity engine (UnityEngine): Texture and Texture2D (size only, no pixels), headless.
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height;
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
}
