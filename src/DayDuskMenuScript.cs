/*
 * Fades this object's material in or out to match the menu selection. With selectPosition 0 the
 * day object fades in and the dusk object fades out, and 1 reverses that. fadeFinished keeps a new
 * fade from starting until the running Fade coroutine sets it back to true.
 */
using UnityEngine;
using System.Collections;

public class DayDuskMenuScript : MonoBehaviour {
	public enum daytimeType{
		TYPE_DAY,
		TYPE_DUSK
	}
	public inputManagerMenuScript inputManager;
	public daytimeType theType;
	public float fadeTime = 1f;
	bool fadeFinished = true;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(fadeFinished == true)
		{
			
			if(inputManager.selectPosition == 0){
				switch (theType)
				{
				case daytimeType.TYPE_DAY:
					StartCoroutine(Fade(false, fadeTime, GetComponent<Renderer>().material.color));
					break;
				case daytimeType.TYPE_DUSK:
					StartCoroutine(Fade(true, fadeTime, GetComponent<Renderer>().material.color));
					break;
				}

			}
			else if(inputManager.selectPosition == 1)
			{
				switch (theType)
				{
				case daytimeType.TYPE_DAY:
					StartCoroutine(Fade(true, fadeTime, GetComponent<Renderer>().material.color));
					break;
				case daytimeType.TYPE_DUSK:
					StartCoroutine(Fade(false, fadeTime, GetComponent<Renderer>().material.color));
					break;
				}
			}
			fadeFinished = false;
		}
	}
	/// <summary>
	/// Blends from the given colour to the same colour with alpha 0 or 1, writing it to three
	/// shader colour properties. t grows after each yield by deltaTime / aTime, so the first frame
	/// writes the start colour, and with aTime 1 at 60 fps the fade takes about 60 frames.
	/// </summary>
	IEnumerator Fade(bool toAlpha, float aTime, Color theCurrentColor)
	{
		Color colorEnd = theCurrentColor;
		if(toAlpha == true)
		{
			colorEnd.a = 0;
		}
		else
		{
			colorEnd.a = 1;
		}
		float t = 0f; 
		
		while(t < 1f)
		{
			Color newColor = Color.Lerp (theCurrentColor, colorEnd, t);
			GetComponent<Renderer>().material.SetColor("_Color", newColor);
			GetComponent<Renderer>().material.SetColor("_SpecColor", newColor);
			GetComponent<Renderer>().material.SetColor("_Emission", newColor);
			yield return null;
			t += Time.deltaTime / aTime;
		}
		fadeFinished = true;
	}
}
