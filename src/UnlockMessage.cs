using UnityEngine;
using System.Collections;
 
public class UnlockMessage : MonoBehaviour 
{
	private static GameObject player;
	
	private bool fadeInStarted;
	private bool fadeOutStarted;
	private bool shouldFadeOut;
	
	void Start() 
	{
		GetComponent<Renderer>().material.color = Color.clear;

		if (player == null) 
		{
			player = GameObject.FindGameObjectWithTag("MainCamera");
		}
	}

	void Update ()
	{
		if (player == null) 
		{
			player = GameObject.FindGameObjectWithTag("MainCamera");
		}

		// Fade in and out the unlock message
		if (!fadeInStarted && !shouldFadeOut) 
		{
			Color fadeColour = Color.white;
			StartCoroutine("fadeTextureColourToAlpha", fadeColour);
			StartCoroutine("wait", 6);
			fadeInStarted = true;
		}
		
		Vector3 playerPosition = new Vector3 (player.transform.position.x, player.transform.position.y + 1, player.transform.position.z - 250);
		this.transform.position = playerPosition;
	}

	IEnumerator wait(float time) 
	{
		yield return new WaitForSeconds (time);
		removeItem ();

	}
	
	IEnumerator fadeTextureColourToAlpha(Color aValue) 
	{
		float t = 0.0f;
		while (t < 1.0f)
		{
			Color newColor = Color.Lerp(GetComponent<Renderer>().material.color, aValue, t);
			GetComponent<Renderer>().material.SetColor("_Color", newColor);
			GetComponent<Renderer>().material.SetColor("_SpecColor", newColor);
			
			yield return null;
			
			t += Time.deltaTime/4;
		}
	}

	public void removeItem() 
	{
		StartCoroutine("fadeTextureColourToAlpha", Color.clear);
		fadeOutStarted = true;
		Destroy(this.gameObject, 5.0f);
	}
}
