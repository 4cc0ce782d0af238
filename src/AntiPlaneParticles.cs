/*
 * Flashes this object's particle system red and 2.55 times larger for half a second when
 * antiShiftError is called, then restores the colour and size saved in Start.
 */
using UnityEngine;
using System.Collections;

public class AntiPlaneParticles : MonoBehaviour {

    private Color   origColour;
    private float   startSize;

    void Start () 
    {
        origColour = GetComponent<ParticleSystem>().startColor;
        startSize = GetComponent<ParticleSystem>().startSize;
        GetComponent<ParticleSystem>().maxParticles = 150;
    }

    public void antiShiftError()
    {
        GetComponent<ParticleSystem>().startColor = Color.red;
        // Scales the saved size, not the current one, so a second call within the half second
        // still gives 2.55, e.g. from 1.0.
        GetComponent<ParticleSystem>().startSize = startSize * 2.55f;

        StartCoroutine("wait");
    }

    IEnumerator wait()
    {
        yield return new WaitForSeconds(0.5f);

        GetComponent<ParticleSystem>().startColor = origColour;
        GetComponent<ParticleSystem>().startSize = startSize;
    }
}
