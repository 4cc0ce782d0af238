/*
 * Fades a sprite to 0.2 alpha while a layer-14 collider is inside a trigger box the sprite
 * creates, and fades it back when that collider leaves. Start disables any existing BoxCollider
 * and adds a large trigger box. Update starts a fade only when the last one has finished and the
 * wanted state differs from the current one.
 */
using UnityEngine;
using System.Collections;

public class ForegroundObject : MonoBehaviour {
	bool isTransparent = false;
	Color colorStart;
	bool ponchoClose = false;
	SpriteRenderer theRenderer;
	float duration = 6.5f;
	bool fadeFinished = true;
	
	BoxCollider theBox;
	void Start(){
		gameObject.layer = 0;
		theRenderer = GetComponent<SpriteRenderer>();
		colorStart = theRenderer.color;
		if (GetComponent<BoxCollider>())
		{
			GetComponent<BoxCollider>().enabled = false;
		}
		theBox = gameObject.AddComponent<BoxCollider>();
		theBox.isTrigger = true;
		// The box centre uses the world z plus 6 as a local offset. Its size is 3 by 20 by 65
		// units.
		theBox.center = new Vector3(0f, 0f, transform.position.z + 6f);
		theBox.size = new Vector3(3f, 20f, 65f);
	}
	void Update () {
		// State changes wait for the current fade, so leaving mid-fade keeps the sprite
		// transparent until that fade ends, and then Update starts the reverse fade.
		if(fadeFinished == true)
		{
			
			if(isTransparent == false)
			{
				if(ponchoClose == true)
				{	
					StopAllCoroutines();
					StartCoroutine(FadeToTransparency(duration, true));
					isTransparent = true;
					fadeFinished = false;
				}
			}
			else if(ponchoClose == false)
			{
				StopAllCoroutines();
				StartCoroutine(FadeToTransparency(duration, false));
				isTransparent = false;
				fadeFinished = false;
			}
		}	
	}
	
	void OnTriggerEnter(Collider c)
	{
		// Only objects on layer 14 change ponchoClose; all others are ignored.
		if(c.gameObject.layer != 14)
		{
			return;
		}
		ponchoClose = true;
	}
	void OnTriggerExit(Collider c)
	{
		if(c.gameObject.layer != 14)
		{
			return;
		}
		ponchoClose = false;
	}
	
	/// <summary>
	/// Each frame the alpha moves a fraction t from its current value towards the target. The fade
	/// out snaps to exactly 0.2 once alpha drops below 0.23, and the fade in snaps to 1 above 0.97.
	/// Otherwise the fade ends when t reaches 1 after aTime (6.5 s).
	/// </summary>
	IEnumerator FadeToTransparency(float aTime, bool isGoingToTransparency)
	{
		Color transparentColour = new Color(1f, 1f, 1f, 0.2f);
		
		if(isGoingToTransparency)
		{
			float t = 0f; 
			while(t < 1f)
			{
				float theAlpha = Mathf.Lerp(theRenderer.color.a, transparentColour.a, t);
				Color newColor = new Color(theRenderer.color.r, theRenderer.color.g, theRenderer.color.b, theAlpha);
				if(theRenderer.color.a < 0.23f)
				{
					theRenderer.color = new Color(theRenderer.color.r, theRenderer.color.g, theRenderer.color.b, transparentColour.a);
					break;
				}
				theRenderer.color = newColor;
				yield return null;
				t += Time.deltaTime / aTime;
			}
			fadeFinished = true;
		}
		else
		{
			float t = 0f; 
			while(t < 1f)
			{
				float theAlpha = Mathf.Lerp(theRenderer.color.a, colorStart.a, t);
				Color newColor = new Color(theRenderer.color.r, theRenderer.color.g, theRenderer.color.b, theAlpha);
				theRenderer.color = newColor;
				if(theRenderer.color.a > 0.97f)
				{
					theRenderer.color = new Color(theRenderer.color.r, theRenderer.color.g, theRenderer.color.b, 1f);
					break;
				}
				yield return null;
				t += Time.deltaTime / aTime;
			}
			fadeFinished = true;
		}
	}
}
