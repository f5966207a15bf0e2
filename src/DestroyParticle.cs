using UnityEngine;

public class DestroyParticle : MonoBehaviour
{
	public bool justDisactive;
	public ParticleSystem[] particles;
	
	int particleCount;
	
	public float time = 0;
	void Start ()
	{
		// A positive time removes the object after that many seconds.
		if(time > 0) {
			Invoke("Dismiss", time);
		} else {
			// An empty list falls back to every particle system in the children.
			if(particles.Length <= 0) {
				particles = GetComponentsInChildren<ParticleSystem>();
			}
			particleCount = particles.Length;
		}
	}

	public void Dismiss() {
		Destroy(gameObject);
	}
	
	void Update ()
	{
		if(time <= 0) {
			// The systems still alive are counted anew each frame, so an object shown again for reuse
			// counts its restarted systems before it is judged done.
			particleCount = particles.Length;
			foreach(ParticleSystem particle in particles) {
				if(!particle.IsAlive()) {
					particleCount--;
				}
			}
			
			if(particleCount <= 0) {
				// justDisactive hides the object instead of destroying it, so it can be reused.
				if(justDisactive) {
					gameObject.SetActive(false);
				}else {
					Destroy(gameObject);
				}
			}
		}
	}
}
