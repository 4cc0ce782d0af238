/*
 * Keeps this object across scene loads, and sends its AudioSource only to the GamePad in gamepad
 * mode.
 */
using UnityEngine;

public class DoNotDestroy : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
		if (GetComponent< AudioSource >() && GamepadCam.usingGamePad)
		{
			UnityEngine.WiiU.AudioSourceOutput.AssignExclusively(GetComponent< AudioSource >(), UnityEngine.WiiU.AudioOutput.GamePad);
		}
		DontDestroyOnLoad(gameObject);

	}

}
