// Stand-in for the Unity engine (UnityEngine): Animation, AnimationState, AnimationClip and WrapMode (legacy animation as clocks; nothing moves), headless.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	// A blank placeholder clip: a name and a length (1 s).
	public sealed class AnimationClip : Object
	{
		public float length = 1f;
	}

	// A clip's playback clock, read from Time.time when asked: started at `stamp` from clip time `t0`.
	public sealed class AnimationState
	{
		internal Animation anim;
		internal bool clone, waiting;
		internal float t0, stamp, stopAt = float.PositiveInfinity;
		internal bool on;
		internal float spd = 1f;

		public string name;
		public AnimationClip clip { get; internal set; }
		public WrapMode wrapMode;
		public int layer;
		public float weight = 1f;
		public float length => clip.length;

		internal float Now => on ? t0 + (Time.time - stamp) * spd : t0;
		internal void Rebase() { t0 = Now; stamp = Time.time; }
		internal void Start(float at) { on = true; waiting = false; t0 = 0; stamp = at; stopAt = float.PositiveInfinity; }
		// When this state stops by itself: the end of a Once clip, or the end of a cross-fade out.
		internal float End
		{
			get
			{
				bool stays = wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever || spd <= 0;
				return System.Math.Min(stopAt, stays ? float.PositiveInfinity : stamp + (length - t0) / spd);
			}
		}

		public float speed { get => spd; set { anim?.Tick(); Rebase(); spd = value; } }
		public float time { get { anim?.Tick(); return Now; } set { anim?.Tick(); t0 = value; stamp = Time.time; } }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		// Filled by the layout (`clip: name`, `clips: [a, b]`); each clip gets a state of the same name.
		public AnimationClip clip;
		public AnimationClip[] clips;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		List<AnimationState> states;

		List<AnimationState> States
		{
			get
			{
				// Built on first use (Instantiate does not copy them: a copy builds its own).
				if (states == null)
				{
					states = new List<AnimationState>();
					foreach (AnimationClip c in (clips ?? new AnimationClip[0]).Prepend(clip))
						if (c != null && !states.Any(s => s.name == c.name))
							states.Add(new AnimationState { anim = this, clip = c, name = c.name, wrapMode = wrapMode });
				}
				return states;
			}
		}

		// Brings the clocks up to Time.time: Once clips stop at their end, fades at their end, and a queued
		// clip starts when the last one playing on its layer stops.
		internal void Tick()
		{
			float now = Time.time;
			for (;;)
			{
				AnimationState first = null;
				float at = now;
				foreach (AnimationState s in States)
					if (s.on && s.End <= at) { at = s.End; first = s; }
				if (first == null) return;
				Halt(first);
				if (!states.Any(s => s.on && s.layer == first.layer)) states.FirstOrDefault(s => s.waiting && s.layer == first.layer)?.Start(at);
			}
		}

		// On activation the default clip plays (playAutomatically); on deactivation everything stops.
		void OnEnable() { if (playAutomatically && clip != null) Play(clip.name); }
		void OnDisable() => Stop();

		AnimationState Find(string name) => States.FirstOrDefault(s => !s.clone && s.name == name);

		// The state for a clip on this component; null for an unknown clip.
		public AnimationState this[string name] { get { Tick(); return Find(name); } }

		public bool IsPlaying(string name) { Tick(); return states.Any(s => s.on && (s.name == name || s.clip.name == name)); }

		// Others on the layer stop at once (Play) or after fadeLength (CrossFade); a clip already playing goes on.
		void Switch(AnimationState st, float fade)
		{
			float now = Time.time;
			foreach (AnimationState s in states.ToList())
				if (s != st && s.layer == st.layer)
				{
					if (s.waiting) states.Remove(s);
					else if (s.on && fade <= 0) Halt(s);
					else if (s.on) s.stopAt = System.Math.Min(s.stopAt, now + fade);
				}
			if (st.on) st.stopAt = float.PositiveInfinity; else st.Start(now);
		}

		public bool Play(string animation)
		{
			Tick();
			AnimationState st = Find(animation);
			if (st == null) return false;
			Switch(st, 0);
			return true;
		}
		public void CrossFade(string animation) => CrossFade(animation, 0.3f);
		public void CrossFade(string animation, float fadeLength)
		{
			Tick();
			AnimationState st = Find(animation);
			if (st != null) Switch(st, fadeLength);
		}

		// A copy of the state that starts when everything on its layer has stopped.
		public AnimationState CrossFadeQueued(string animation) => PlayQueued(animation);
		public AnimationState CrossFadeQueued(string animation, float fadeLength) => PlayQueued(animation);
		public AnimationState PlayQueued(string animation)
		{
			Tick();
			AnimationState o = Find(animation);
			if (o == null) return null;
			var q = new AnimationState { anim = this, clone = true, waiting = true, clip = o.clip, name = o.name + " - Queued Clone", wrapMode = o.wrapMode, layer = o.layer, weight = o.weight, spd = o.spd };
			states.Add(q);
			if (!states.Any(s => s.on && s.layer == q.layer) && states.First(s => s.waiting && s.layer == q.layer) == q) q.Start(Time.time);
			return q;
		}

		public void Stop() { foreach (AnimationState s in States.ToList()) Halt(s); }

		// A stopped state's clock is back at 0; a queued copy is dropped.
		void Halt(AnimationState s)
		{
			s.on = false; s.t0 = 0;
			if (s.clone) states.Remove(s);
		}

		public IEnumerator GetEnumerator() => States.Where(s => !s.clone).GetEnumerator();
	}
}
