// Stand-in for the Unity engine (UnityEngine): AndroidJavaClass/AndroidJavaObject (currentActivity calls go to the Android stand-in), headless.
using System;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject : IDisposable
	{
		internal string className;
		internal bool activity;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		// Only UnityPlayer.currentActivity is reached: it stands for the app's Activity.
		public FieldType GetStatic<FieldType>(string fieldName)
		{
			if (typeof(FieldType) == typeof(AndroidJavaObject) && fieldName == "currentActivity" && className == "com.unity3d.player.UnityPlayer")
				return (FieldType)(object)new AndroidJavaObject("com.unity3d.player.UnityPlayer") { activity = true };
			return default(FieldType);
		}

		// A void Java call; on the Activity it is handed to the Android stand-in.
		public void Call(string methodName, params object[] args)
		{
			if (activity) global::Android.UnityPlayerActivity.Call(methodName, args);
			else Engine.Out.WriteLine("[Android] " + className + "." + methodName + " (no such object)");
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
