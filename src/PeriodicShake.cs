/*
 * Shakes this object's own transform for duration seconds along the axes PlayShake selects. Each
 * frame it adds sine and cosine offsets of random phases advanced by speed, scaled by magnitude
 * and faded over the last quarter, and at the end it restores the saved position. StopShake, and
 * each new PlayShake, end a running shake and put the object back first. Ticking test in the
 * Inspector plays a shake on x and y.
 */
using UnityEngine;
using System.Collections;

public class PeriodicShake : MonoBehaviour {

	public bool test;

	public float duration = 0.5f;
	public float speed = 3.0f;
	public float magnitude = 0.1f;

	private bool enableVertical;
	private bool enableHorizontal;
    private bool enableZ;
	
	private bool isInShake;
	private Vector3 originalCamPos;

	public void PlayShakeHorizontally()
	{
		PlayShake(true, false, false);
	}

	public void PlayShakeVertically()
	{
		PlayShake(false, true, false);
	}

	public void PlayShake(bool horizontal = true, bool vertical = true, bool depth = false)
	{
		enableHorizontal = horizontal;
		enableVertical = vertical;
        enableZ = depth;

		// With no axis chosen it returns before StopShake, so any running shake keeps going.
		if (!enableHorizontal && !enableVertical && !enableZ)
		{
			return;
		}

		// A running shake is stopped with the object put back, so the new one starts from the same
		// position.
		StopShake();
		
		isInShake = true;
		StartCoroutine("Shake");
	}

	public void StopShake()
	{
		StopAllCoroutines();
		if (isInShake)
		{
			transform.position = originalCamPos;
			isInShake = false;
		}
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
		
		float randomStartX = Random.Range(-1000.0f, 1000.0f);
		float randomStartY = Random.Range(-1000.0f, 1000.0f);
        float randomStartZ = Random.Range(-1000.0f, 1000.0f);
		
		// This is saved after StopShake has put the object back, so it is the resting position.
		originalCamPos = transform.position;

		
		while(elapsed < duration)
		{			
			elapsed += Time.deltaTime;		
			
			float percentComplete = elapsed / duration;			
			// The shake runs at full strength until 75% done, then fades linearly to zero. At
			// 0.875, 4*0.875-3 = 0.5, giving a damper of 0.5.
			float damper = 1f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
			
			// map noise to [-1, 1]
			float x = Mathf.Sin(randomStartX + percentComplete * speed);
			float y = Mathf.Cos(randomStartY + percentComplete * speed);			
			float z = Mathf.Cos(randomStartZ + percentComplete * speed);

			x *= magnitude * damper ;
			y *= magnitude * damper ;
			z *= magnitude * damper ;
			
			// These branches cover all seven non-empty axis combinations, since PlayShake never
			// starts the coroutine with none. Offsets add onto the current position, so they
			// accumulate over frames until the reset below.
			if (enableHorizontal && !enableVertical && !enableZ)
			{
				transform.position += new Vector3(x, 0, 0);
			}
			else if (!enableHorizontal && enableVertical && !enableZ)
			{
				transform.position += new Vector3(0, y, 0);
			}
			else if (enableHorizontal && enableVertical && !enableZ)
			{
				transform.position += new Vector3(x, y, 0) ;
			}
            else if (enableHorizontal && !enableVertical && enableZ)
			{
				transform.position += new Vector3(x, 0, z) ;
			}
            else if (!enableHorizontal && enableVertical && enableZ)
			{
				transform.position += new Vector3(0, y, z) ;
			}
            else if (!enableHorizontal && !enableVertical && enableZ)
			{
				transform.position += new Vector3(0, 0, z) ;
			}
            else if (enableHorizontal && enableVertical && enableZ)
			{
				transform.position += new Vector3(x, y, z) ;
			}

			yield return null;
		}
		
		transform.position = originalCamPos;

		isInShake = false;
	}
}
