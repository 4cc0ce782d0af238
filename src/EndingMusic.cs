/*
 * Destroys this object once level 0 is the loaded level, checked each frame.
 */
using UnityEngine;

public class EndingMusic : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {
		if (Application.loadedLevel == 0)
		{
			Destroy(gameObject);
		}
	}
}
