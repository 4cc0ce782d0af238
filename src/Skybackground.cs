/*
 * Shows the sprite only while the camera's field of view is above 7. The camera is found lazily
 * with FindObjectOfType.
 */
using UnityEngine;

public class Skybackground : MonoBehaviour {

    Camera playerCamera;
    SpriteRenderer theRenderer;
	// Use this for initialization
	void Start () {
        theRenderer = this.GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {

        if (playerCamera == null)
        {
            playerCamera = FindObjectOfType(typeof(Camera)) as Camera;
        }

        if (playerCamera.fieldOfView > 7)
        {
            theRenderer.enabled = true;
        } else
        {
            theRenderer.enabled = false;
        }
	}
}
