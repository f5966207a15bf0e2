// Stand-in for the Unity engine (UnityEngine): Material (render queue and colours by property name), headless.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public int renderQueue = 2000;
		public Texture mainTexture;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		internal Renderer owner; // the renderer whose `material` copy this is

		public Material() { name = "Default-Diffuse"; }
		public Material(Material source)
		{
			name = source.name; renderQueue = source.renderQueue; mainTexture = source.mainTexture;
			colors = new Dictionary<string, Color>(source.colors);
		}

		// A blank material's shader is the plain diffuse one: a _Color (white) and a _MainTex.
		public bool HasProperty(string propertyName) => propertyName == "_Color" || propertyName == "_MainTex" || colors.ContainsKey(propertyName);
		public Color GetColor(string propertyName) => colors.TryGetValue(propertyName, out Color c) ? c : propertyName == "_Color" ? Color.white : Color.clear;
		public void SetColor(string propertyName, Color color) => colors[propertyName] = color;
	}
}
