/*
 * Shakes the camera in x and y around a stored position while keeping its z. DoShake raises
 * intensity by ShakeDecay each frame until a timer ends the build-up, then lowers it at the same
 * rate. DoShortShake starts at 0.16 and decays at once. While Shaking is set, DoShake is ignored.
 */
using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour
{
	Vector3 OriginalPos;
	Quaternion OriginalRot;
	public bool Shaking;
	float ShakeDecay;
	float ShakeIntensity;

	public bool shiftShake = false;

	bool buildUp = true;
	IEnumerator timer(float time)
	{
		yield return new WaitForSeconds(time);
		buildUp = false;
	}

	void Start()
	{
		Shaking = false;
		OriginalPos = transform.position;
	}

	void LateUpdate()
	{
		if (ShakeIntensity > 0)
		{
			if (shiftShake)
			{
			// The short shake jitters from the current position, so the offsets add up from frame
			// to frame.
			Vector3 v = transform.localPosition + Random.insideUnitSphere * ShakeIntensity;
				v = new Vector3 (v.x, v.y, transform.localPosition.z);
				transform.localPosition = v;
				
			} else
			{
			Vector3 v = OriginalPos + Random.insideUnitSphere * ShakeIntensity;
				v = new Vector3 (v.x, v.y, transform.localPosition.z);
			transform.localPosition = v;
			}

			if (!buildUp)
			{
			ShakeIntensity -= ShakeDecay;
			}
		}

		// The cap applies after shaking, so build-up at 0.0016 a frame takes about 188 frames to
		// reach 0.3.
		if (ShakeIntensity > 0.3f)
		{
			ShakeIntensity = 0.3f;
		}

		if (buildUp)
		{
			ShakeIntensity += ShakeDecay;
		}


		if (ShakeIntensity <= 0f)
		{
			Shaking = false;
			shiftShake = false;
		}
	}

	public void DoShake()
	{
		if (Shaking)
		{
			return;
		}
		OriginalPos = transform.localPosition;
		OriginalRot = transform.rotation;
		ShakeIntensity = 0f;
		ShakeDecay = 0.0016f;
		Shaking = true;
		buildUp = true;
		if (Application.loadedLevel != 8)
		{
			StartCoroutine(timer(5f));
		} else
		{
			ShakeDecay = 0.7f;
		}
	}

	public void DoShortShake()
	{
		OriginalPos = transform.localPosition;
		Shaking = true;
		OriginalRot = transform.rotation;
		ShakeIntensity = 0.16f;
		ShakeDecay = 0.005f;
		buildUp = false;
		StartCoroutine(timer(0.5f));
		shiftShake = true;
	}
}
