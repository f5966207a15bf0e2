/*
 * Calls the named Java method on Unity's current Android activity, passing functionParams as its
 * one string argument, or no argument when it is null.
 */
using UnityEngine;

public class AndroidPlugin
{
	public static void CallAndroidFunction(string functionName, string functionParams)
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		unityPlayer.Dispose();
		
		if (functionParams == null)
			currentActivity.Call(functionName);
		else
		{
			Debug.Log("CallAndroidFunction ");
			currentActivity.Call(functionName, functionParams);
		}
		currentActivity.Dispose();
	}

	public static void SetScreenRotation()
	{
	}
}
