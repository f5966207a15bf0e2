// Stand-in for the Unity engine (UnityEngine): MonoBehaviour (coroutines, Invoke, print) and SerializeField, headless.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public class MonoBehaviour : Behaviour
	{
		// Runs the routine at once up to its first yield; then the player loop resumes it.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (go == null || !go.Live)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(c);
			Engine.Step(c);
			return c;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, 0);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return StartCoroutine(m.Invoke(this, null) as IEnumerator);
		}

		public void StopAllCoroutines() { Engine.StopCoroutines(this); }

		// Calls the named method after time seconds of scaled time, from the player loop.
		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, at = Time.time + time, rate = repeatRate });
		}

		public void CancelInvoke(string methodName)
		{
			foreach (Engine.Invocation i in Engine.invokes) if (i.target == this && i.method == methodName) i.dead = true;
			Engine.invokes.RemoveAll(i => i.dead);
		}

		public static void print(object message) { Debug.Log(message); }
	}
}
