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

		// This system or one below it.
		public bool IsAlive()
		{
			foreach (ParticleSystem p in Systems(true)) if (p.Alive()) return true;
			return false;
		}

		// Starts (or restarts a finished) emission, children too; one that is playing goes on.
		public void Play() { foreach (ParticleSystem p in Systems(true)) if (!p.Alive()) { p.since = Time.time; p.stopped = false; } }

		// Moves the clock t seconds on (from the start when restart is true or it was stopped).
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
