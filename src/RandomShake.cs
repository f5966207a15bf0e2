/*
 * Shakes the camera given to SetCamera, or Camera.main while none is set, for duration seconds.
 * Each frame it adds a fresh uniform random x/y offset scaled by magnitude, then restores the
 * position at the end. PlayShake restarts the coroutine.
 */
using UnityEngine;
using System.Collections;

public class RandomShake : MonoBehaviour
{
	public bool test;

	public float duration = 0.5f;
	public float magnitude = 0.1f;

	Camera camera = null;
	bool isInShake = false;
	Vector3 originalCamPos;

	public void SetCamera(Camera c)
	{
		camera = c;
	}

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
		}
	}

	IEnumerator Shake()
	{
		float elapsed = 0.0f;
		
		// A shake started over a running one keeps its start, where the camera goes back at the end.
		if (!isInShake)
		{
			originalCamPos = camera != null ? camera.transform.position : Camera.main.transform.position;
		}
		isInShake = true;
		
		while(elapsed < duration)
		{			
			elapsed += Time.deltaTime;		
			
			float percentComplete = elapsed / duration;			
			// The shake runs at full strength until 75% done, then fades linearly to zero; for
			// example, the damper is 0.5 at 87.5%.
			float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
			
			// map noise to [-1, 1]
			float x = Random.value * 2.0f - 1.0f;
			float y = Random.value * 2.0f - 1.0f;
			x *= magnitude * damper ;
			y *= magnitude * damper ;
			
			Vector3 pos = new Vector3(x, y, 0);
			if (camera != null)
			{
				camera.transform.position += pos;
			}
			else
			{
				Camera.main.transform.position += pos;
			}
			
			yield return null;
		}
		
		if (camera != null)
		{
			camera.transform.position = originalCamPos;			
		}
		else
		{
			Camera.main.transform.position = originalCamPos;			
		}
		isInShake = false;
	}
}
