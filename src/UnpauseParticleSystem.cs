/*
 * Keeps the GameObject's particle system animating while Time.timeScale is zero. Each frame it
 * advances the system by the real time elapsed since the previous Update.
 */
using UnityEngine;
 
public class UnpauseParticleSystem : MonoBehaviour {
 
    float _timeAtLastFrame;
    ParticleSystem _particleSystem;
    float _deltaTime;
    public void Awake()
    {
        _timeAtLastFrame = Time.realtimeSinceStartup;
        _particleSystem = gameObject.GetComponent<ParticleSystem>();
    }
     
    public void Update() {
        _deltaTime = Time.realtimeSinceStartup - _timeAtLastFrame;
        _timeAtLastFrame = Time.realtimeSinceStartup;

        if(Time.timeScale == 0) 
        {
            _particleSystem.Simulate(_deltaTime, false, false);
            _particleSystem.Play();
        }
    }
}
