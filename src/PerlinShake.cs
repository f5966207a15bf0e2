/*
 * Shakes Camera.main, not this object, for duration seconds and then restores the camera's
 * position. Each frame it adds an x/y offset sampled from Util.Noise along a path that starts at a
 * random point, advances by speed and is scaled by magnitude. PlayShake restarts the coroutine,
 * and test triggers it from the Inspector.
 */
using UnityEngine;
using System.Collections;

public class PerlinShake : MonoBehaviour {

	public bool test;

	public float duration = 0.5f;
	public float speed = 1.0f;
	public float magnitude = 0.1f;

	bool isInShake = false;
	Vector3 originalCamPos;

	public void PlayShake()
	{
		StopAllCoroutines();
		StartCoroutine("Shake");
	}
	
	void Update()
	{
		if(test == true)
		{
			test = false;
			PlayShake();
		}
	}

	IEnumerator Shake()
	{
		float elapsed = 0.0f;
		
		// A shake started over a running one keeps its start, where the camera goes back at the end.
		if (!isInShake)
		{
			originalCamPos = Camera.main.transform.position;
		}
		isInShake = true;
		
		float randomStart = Random.Range(-1000.0f, 1000.0f);
		
		while(elapsed < duration)
		{			
			elapsed += Time.deltaTime;		
			
			float percentComplete = elapsed / duration;			
			// The shake runs at full strength for the first half, then fades linearly to zero. At
			// 75% done, 2*0.75-1 = 0.5, giving a damper of 0.5.
			float damper = 1.0f - Mathf.Clamp(2.0f * percentComplete - 1.0f, 0.0f, 1.0f);
			
			// map noise to [-1, 1]
			float alpha = randomStart + speed * percentComplete;

			float x = Util.Noise.GetNoise(alpha, 0.0, 0.0) * 2.0f - 1.0f;
			float y = Util.Noise.GetNoise(0.0, alpha, 0.0) * 2.0f - 1.0f;			

			x *= magnitude * damper ;
			y *= magnitude * damper ;
			
			Vector3 pos = new Vector3(x, y, 0);
			Camera.main.transform.position += pos;
			
			yield return null;
		}
		
		Camera.main.transform.position = originalCamPos;
		isInShake = false;
	}
}
