// Stand-in for the Unity engine (UnityEngine): coroutines, yield instructions, AsyncOperation and Invoke scheduling, headless.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done, running;
		internal object wait;        // what it yielded last
		internal float until;        // WaitForSeconds: scaled time to resume at
		internal int frame;          // frame it yielded in
		internal Coroutine parent;   // a coroutine waiting for this one
		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// A scene load: loaded (progress 0.9) at the end of the frame it was asked in; switched in at the end of a
	// later frame once allowSceneActivation is true; then isDone.
	public class AsyncOperation : YieldInstruction
	{
		internal string level;
		internal float prog;
		public bool isDone { get { return prog >= 1f; } }
		public float progress { get { return prog; } }
		public bool allowSceneActivation { get; set; } = true;
	}

	public static partial class Engine
	{
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();

		internal sealed class Invocation
		{
			internal MonoBehaviour target;
			internal string method;
			internal float at, rate;   // rate < 0: once
			internal bool dead;
		}

		// Runs a coroutine to its next yield and notes what it waits for.
		internal static void Step(Coroutine c)
		{
			if (c.done || c.running) return;
			if (c.owner.destroyed) { c.done = true; return; }
			bool more;
			c.running = true;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { PrintException(e); more = false; }
			c.running = false;
			if (c.done) return;
			if (!more) { Finish(c); return; }
			object y = c.routine.Current;
			c.wait = y;
			c.frame = Time.frameCount;
			WaitForSeconds w = y as WaitForSeconds;
			if (w != null) c.until = Time.time + w.seconds;
			Coroutine child = y as Coroutine;
			if (child != null) child.parent = c;
			IEnumerator nested = y as IEnumerator;
			if (nested != null)
			{
				child = new Coroutine { owner = c.owner, routine = nested, parent = c };
				c.wait = child;
				coroutines.Add(child);
				Step(child);
			}
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			Coroutine p = c.parent;
			if (p != null && !p.done && p.wait == c) Step(p);
		}

		internal static void StopCoroutines(MonoBehaviour b)
		{
			foreach (Coroutine c in coroutines) if (ReferenceEquals(c.owner, b)) c.done = true;
		}

		// Step 6 resumes what waits on time, frames, other coroutines and loads; the end of the frame resumes WaitForEndOfFrame.
		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.running) continue;
				if (c.owner.destroyed) { c.done = true; continue; }
				object w = c.wait;
				if (endOfFrame || w is WaitForEndOfFrame) { if (endOfFrame && w is WaitForEndOfFrame) Step(c); continue; }
				if (c.frame >= Time.frameCount) continue;
				bool ready = w is WaitForSeconds ? Time.time + Time.Slack >= c.until
					: w is Coroutine ? ((Coroutine)w).done
					: w is AsyncOperation ? ((AsyncOperation)w).isDone
					: Ready(w);
				if (ready) Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// null and unknown values: the next frame; an object with a bool isDone (WWW): once it is true.
		static bool Ready(object w)
		{
			if (w == null) return true;
			PropertyInfo p = w.GetType().GetProperty("isDone");
			return p == null || p.PropertyType != typeof(bool) || (bool)p.GetValue(w);
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.Where(i => !i.dead && Time.time + Time.Slack >= i.at).OrderBy(i => i.at).ToList())
			{
				if (i.dead) continue;
				if (i.target.destroyed) { i.dead = true; continue; }
				if (i.rate < 0f) i.dead = true; else i.at += i.rate;
				MethodInfo m = FindMethod(i.target.GetType(), i.method, 0);
				if (m == null) Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
				else CallMethod(i.target, m, null);
			}
			invokes.RemoveAll(i => i.dead);
		}
	}
}
