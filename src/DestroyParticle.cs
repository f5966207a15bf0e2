using UnityEngine;

public class DestroyParticle : MonoBehaviour
{
	public bool justDisactive;
	public ParticleSystem[] particles;
	
	int particleCount;
	
	public float time = 0;
	void Start ()
	{
		// A positive time only picks this branch; the delay is always 1.5 s.
		if(time > 0) {
			Invoke("Dismiss", 1.5f);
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
			if(particleCount <= 0) {
				// justDisactive hides the object instead of destroying it, so it can be reused.
				if(justDisactive) {
					gameObject.SetActive(false);
				}else {
					Destroy(gameObject);
				}
			}
			
			// Each dead system is counted again on every frame, so the count can reach zero
			// quickly.
			foreach(ParticleSystem particle in particles) {
				if(!particle.IsAlive()) {
					particleCount--;
				}
			}
		}
	}
}
