// Stand-in for the Unity engine (UnityEngine): WWW and AssetBundle (no downloads and no bundles: every load is done and finds none), headless.
using System;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		public string url { get; private set; }
		public bool isDone => true;
		public string error { get; private set; }
		public AssetBundle assetBundle => null;

		public static WWW LoadFromCacheOrDownload(string url, int version) =>
			new WWW { url = url, error = "Cannot load cached AssetBundle. No asset bundle at " + url };
		public void Dispose() { }
	}

	public sealed class AssetBundle : Object
	{
		public bool Contains(string name) => false;
		public Object Load(string name) => null;
		public void Unload(bool unloadAllLoadedObjects) { }
	}
}
