/*
 * Fades its own sprite towards white at 0.3 alpha with a compounding lerp (t reaches 1 after 50
 * s), waits 2 s, then destroys its object.
 */
using UnityEngine;
using System.Collections;

public class LightbeamFader : MonoBehaviour {
	SpriteRenderer c;
	Color theColour;
	void Start () {
		c = GetComponent<SpriteRenderer>();
		theColour = new Color(1f, 1f, 1f, 0.3f);
		StartCoroutine ("fade");

	}
	public IEnumerator fade()
	{
		float aTime = 50f;

		float t = 0f; 
		
		while(t < 1f)
		{
			c.color = Color.Lerp(c.color, theColour, t);
			
			yield return null;
			t += Time.deltaTime / aTime;
		}
		yield return new WaitForSeconds(2f);
		Destroy(gameObject);
	}
}
