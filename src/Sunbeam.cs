/*
 * A sprite beam that adds itself to the manager's count, starts invisible and, after two seconds,
 * fades up to a faint random alpha and back down forever, pausing between fades.
 */
using UnityEngine;
using System.Collections;

public class Sunbeam : MonoBehaviour 
{
    public float 					speed = 1.0f;

	private bool 					AlphaNegative = true;
	private bool 					noChange;
    private float                   alphaMax;
    private float                   waitTime;
    private float                   currentTime;
    private SpriteRenderer 			theRenderer;
    private static SunbeamManager 	sManager;
    private Rigidbody2D 			theRigidbody;

	void Start ()
	{
        sManager = SunbeamManager.theSunbeamManager;
        sManager.sunbeamCount++;

        alphaMax = Random.Range(0.03f, 0.06f);
        // Integer overload, so the pause is a whole number of seconds from 5 to 14.
        waitTime = Random.Range(5, 15);

		theRenderer = GetComponent <SpriteRenderer> ();
		theRenderer.color = Color.clear;

        transform.localScale *= 2.3f;
		StartCoroutine ("fadeColour");

    }
	
	IEnumerator fadeColour()
	{
        yield return new WaitForSeconds(2.0f);

        Color curColor = theRenderer.color;
		
		while(true)
		{
			Color aValue;

			if(AlphaNegative)
			{
				aValue = new Color(1.0f, 1.0f, 0.8f, alphaMax);
			}
			else
			{
				aValue = new Color(1.0f, 1.0f, 0.8f, 0);
			}

			float t = 0.0f;
			
			while (t < 1.0f)
			{
				// Lerps from the colour already updated, so each frame closes a growing share of
				// the remaining gap; t reaches 1 after about 5 seconds.
				curColor = Color.Lerp(curColor, aValue, t);
				theRenderer.color = curColor;
				
				yield return null;
				
				t += Time.deltaTime / 5;
			}

			AlphaNegative = !AlphaNegative;
            yield return new WaitForSeconds(waitTime);
        }
	}
}
