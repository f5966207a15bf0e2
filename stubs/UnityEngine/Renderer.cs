// Stand-in for the Unity engine (UnityEngine): Renderer (nothing is drawn; holds its material), headless.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared;

		// The shared material asset (a blank one when the layout gives none).
		public Material sharedMaterial { get => shared ??= new Material(); set => shared = value; }
		// First use makes this renderer its own copy of the material, as Unity does.
		public Material material
		{
			get { if (sharedMaterial.owner != this) shared = new Material(shared) { owner = this }; return shared; }
			set => shared = value;
		}

		// No mesh: a unit box in world space.
		public Bounds bounds => Bounds.Local(transform, Vector3.zero, Vector3.one);
	}
}
