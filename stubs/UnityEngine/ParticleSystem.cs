// Stand-in for the Unity engine (UnityEngine): ParticleSystem (an emission clock; no particles are drawn), headless.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		// A blank placeholder effect: one 1-second burst unless the layout says otherwise.
		public float duration = 1f;
		public bool loop;
		public bool playOnAwake = true;
		float since = float.NegativeInfinity; // Time.time of the last Play, shifted back by Simulate
		bool stopped = true;

		// On activation the system plays (playOnAwake); on deactivation it stops.
		void OnEnable() { if (playOnAwake) { since = Time.time; stopped = false; } }
		void OnDisable() => stopped = true;

		bool Alive() => !stopped && (loop || Time.time < since + duration);
		public bool isPlaying => Alive();

		public bool IsAlive() => IsAlive(true);
		public bool IsAlive(bool withChildren)
		{
			if (!withChildren) return Alive();
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (p.Alive()) return true;
			return false;
		}

		// Starts (or restarts a finished) emission; one that is playing goes on.
		public void Play() => Play(true);
		public void Play(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) if (!p.Alive()) { p.since = Time.time; p.stopped = false; } }
		public void Stop() => Stop(true);
		public void Stop(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) p.stopped = true; }

		// Moves the clock t seconds on (from the start when restart is true or it was stopped).
		public void Simulate(float t) => Simulate(t, true, true);
		public void Simulate(float t, bool withChildren) => Simulate(t, withChildren, true);
		public void Simulate(float t, bool withChildren, bool restart)
		{
			foreach (ParticleSystem p in Systems(withChildren))
			{
				if (restart || p.stopped) { p.since = Time.time; p.stopped = false; }
				p.since -= t;
			}
		}

		ParticleSystem[] Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
	}
}
