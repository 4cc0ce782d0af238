using UnityEngine;
using UnityEngine.WiiU;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Single instance that moves rendering and audio between the TV and the GamePad. usingGamePad and
/// theDisplayIndex are static, so other scripts can read the current mode without a reference.
/// </summary>
public class GamepadCam : MonoBehaviour {

	public static bool usingGamePad = false;
	public Sprite gamePadOnSprite;
	public Sprite gamePadOffSprite;
	public SpriteRenderer theSpriteRenderer;
	public SpriteRenderer theCrossSprite;

	public static GamepadCam theCam;
	public AudioSource[] theAudios;

	//New Stuffs
	Camera[] theCameras;
	bool checkStarted;
	int crossCheckCount;

	/// <summary>
	/// Follows usingGamePad every frame: 0 while on the GamePad, 1 otherwise.
	/// </summary>
	public static int theDisplayIndex;

	bool crossIsClear;

	public bool shouldUpdate = true;
	public bool canSwitch = true;




	void Start () {

		//Destroy this
		if(theCam){
			// A second instance destroys its whole GameObject and returns before touching theCam,
			// so the first one stays the only owner.
			Destroy(this.gameObject);
			return;
		}

		//This is the only one
		theCam = this;
		// Started by name. It retargets the cameras again two seconds later, after objects that
		// appear after Start exist.
		StartCoroutine("checkTimer"); //start others

		//Move it away
		transform.position = new Vector3(4000, 4000, 0);

		//Don't do the below in insert level
		if(GameManager.theGameManager){

			updateCameras();

		}

	}



	/// <summary>
	/// Applies the current usingGamePad mode to the scene. The main camera, the other cameras and
	/// one Canvas go to one display, and this object's camera goes to the other. Every AudioSource
	/// present at this moment goes to the matching output; sources created later are not rerouted
	/// here.
	/// </summary>
	public void updateCameras () {

		//Deal with camera
		Camera theMainCamera = Camera.main;
		theCameras = FindObjectsOfType (typeof(Camera)) as Camera[];

		List<Camera> theList = new List<Camera>(theCameras);
		for(int i = 0;i<theList.Count;i++){
			if(theCameras[i] == theMainCamera){
				theList.RemoveAt(i);
			}
		}
		theCameras = theList.ToArray();

		theList = new List<Camera>(theCameras);
		for(int i = 0;i<theList.Count;i++){
			if(theCameras[i] == theMainCamera){
				theList.RemoveAt(i);
			}
		}
		theCameras = theList.ToArray();

		//Usning Gamepad
		if(usingGamePad){

			//Main Camera
			theMainCamera.targetDisplay = 1;

			//All other cameras
			for(int i = 0; i<theCameras.Length; i++){
				if(theCameras[i]){
					theCameras[i].targetDisplay = 1;
				}
			}

			// Only the Canvas that FindObjectOfType returns is retargeted, even if the scene holds
			// several.
			Canvas c = FindObjectOfType (typeof(Canvas)) as Canvas;
			if(c){
				c.targetDisplay = 1;
			}
			
			//This Camera
			GetComponent<Camera>().targetDisplay = 0;
			
			//Change Sprite
			theSpriteRenderer.sprite = gamePadOffSprite;
			
			//Audios
			AudioSource[] theAudio = FindObjectsOfType (typeof(AudioSource)) as AudioSource[];
			for(int i = 0; i<theAudio.Length; i++){
				AudioSourceOutput.AssignExclusively(theAudio[i], AudioOutput.GamePad);
			}
			
		}else{
			
			//Main Camera
			theMainCamera.targetDisplay = 0;
			
			//All other cameras
			for(int i = 0; i<theCameras.Length; i++){
				if(theCameras[i]){
					theCameras[i].targetDisplay = 0;
				}
			}

			Canvas c = FindObjectOfType (typeof(Canvas)) as Canvas;
			if(c){
				c.targetDisplay = 0;
			}
			
			//This Camera
			GetComponent<Camera>().targetDisplay = 1;
			
			//Change Sprite
			theSpriteRenderer.sprite = gamePadOnSprite;
			
			//Audios
			AudioSource[] theAudio = FindObjectsOfType (typeof(AudioSource)) as AudioSource[];
			for(int i = 0; i<theAudio.Length; i++){
				AudioSourceOutput.AssignExclusively(theAudio[i], AudioOutput.TV);
			}
		}

		//Move it away
		transform.position = new Vector3(4000, 4000, 0);

	}

	/// <summary>
	/// The display index is set before any early return, so it stays current during the first five
	/// seconds after a level loads, when nothing below runs.
	/// </summary>
	void Update () {

		if(usingGamePad){ //NEW
			theDisplayIndex = 0;
		}else{
			theDisplayIndex = 1;
		}

		//First few seconds
		if(Time.timeSinceLevelLoad < 5){
			//Move it away
			transform.position = new Vector3(4000, 4000, 0);
			return;
		}


		// While a switch is running or switching is blocked, the cross is shown white.
		// crossIsClear makes the colour write happen only when the state changes.
		if(!shouldUpdate || !canSwitch){
			if(crossIsClear){
				theCrossSprite.color = Color.white;
				crossIsClear = false;
			}
			return;
		}

		//Playing Level
		if(GameManager.theGameManager && GameManager.theGameManager.currentGameState == GameManager.gameState.STATE_PLAYING_LEVEL &&
		   !IngameMenu.pauseEnabled && !IngameMenuGamepad.pauseEnabled){
			// The cross is hidden only while a level is being played with neither pause menu open;
			// only then can the minus button start a switch.
			if(!crossIsClear){
				theCrossSprite.color = Color.clear;
				crossIsClear = true;
			}
			//Switch Display
			if(WiiUInput.minusPressed && Time.timeSinceLevelLoad > 3){

				//Off switching
				shouldUpdate = false;

				//Fade Effect and Switch
				StartCoroutine("fade");

			}
			
		}else{
			if(crossIsClear){
				theCrossSprite.color = Color.white;
				crossIsClear = false;
			}
		}

	}

	//New Stuff
	public IEnumerator checkTimer () {

		//Wait a while for scene involvements
		yield return new WaitForSeconds(2f);
		
		//Update Cameras :D
		updateCameras();

		checkStarted = false;
	}




	//New fanciers here
	IEnumerator fade () {

		//NO TOUCHY
		canSwitch = false; 
		
		//Wait briefly
		yield return new WaitForSeconds(0.1f);
		
		//Deal with camera
		Camera theMainCam = Camera.main;
		// The camera list is gathered before the fade, so cameras created during the two-second
		// wait are not retargeted.
		theCameras = FindObjectsOfType (typeof(Camera)) as Camera[];

		List<Camera> theList = new List<Camera>(theCameras);
		for(int i = 0;i<theList.Count;i++){
			if(theCameras[i] == theMainCam){
				theList.RemoveAt(i);
			}
		}
		theCameras = theList.ToArray();

		theList = new List<Camera>(theCameras);
		for(int i = 0;i<theList.Count;i++){
			if(theCameras[i] == theMainCam){
				theList.RemoveAt(i);
			}
		}
		theCameras = theList.ToArray();

		//Fade
		GUIManager.theGuiManager.StopAllCoroutines();
		GUIManager.theGuiManager.fadeInBlack();
		
		//Wait 2 seconds
		yield return new WaitForSeconds(2f);
		
		//Stop some stuff
		GameManager.theGameManager.StopCoroutine("checkBlackTimer");
		// Stopping by name only affects coroutines that were started with the same string.
		GameManager.theGameManager.StopCoroutine("blackTextureWait");

		//Move it away
		transform.position = new Vector3(4000, 4000, 0);

		// The mode flips only after the two-second fade to black, so the display change happens
		// behind the black screen.
		usingGamePad = !usingGamePad;
		
		if(usingGamePad){
			
			//Main Camera
			theMainCam.targetDisplay = 1;
			
			//All other cameras
			for(int i = 0; i<theCameras.Length; i++){
				if(theCameras[i]){
					theCameras[i].targetDisplay = 1;
				}
			}

			Canvas c = FindObjectOfType (typeof(Canvas)) as Canvas;
			if(c){
				c.targetDisplay = 1;
			}
			
			//This Camera
			GetComponent<Camera>().targetDisplay = 0;
			
			//Change Sprite
			theSpriteRenderer.sprite = gamePadOffSprite;
			
			//Audios
			AudioSource[] theAudio = FindObjectsOfType (typeof(AudioSource)) as AudioSource[];
			for(int i = 0; i<theAudio.Length; i++){
				AudioSourceOutput.AssignExclusively(theAudio[i], AudioOutput.GamePad);
			}
			
		}else{
			
			//Main Camera
			theMainCam.targetDisplay = 0;
			
			//All other cameras
			for(int i = 0; i<theCameras.Length; i++){
				if(theCameras[i]){
					theCameras[i].targetDisplay = 0;
				}
			}

			Canvas c = FindObjectOfType (typeof(Canvas)) as Canvas;
			if(c){
				c.targetDisplay = 0;
			}
			
			//This Camera
			GetComponent<Camera>().targetDisplay = 1;
			
			//Audios
			AudioSource[] theAudio = FindObjectsOfType (typeof(AudioSource)) as AudioSource[];
			for(int i = 0; i<theAudio.Length; i++){
				AudioSourceOutput.AssignExclusively(theAudio[i], AudioOutput.TV);
			}

			//Change Sprite
			theSpriteRenderer.sprite = gamePadOnSprite;
		}
		
		//Audio Switch
		MusicManager.theMusicManager.switchAudio();
		
		//Lost the darkness
		GUIManager.theGuiManager.fadeOutBlack();

		//Wait 2.5 seconds
		yield return new WaitForSeconds(2.5f);
		
		//YES TOUCHY
		shouldUpdate = true;	
		// Both flags return to true only here, 4.6 s (0.1 + 2 + 2.5) after the switch began. Until
		// then Update keeps the cross white and ignores the minus button.
		canSwitch = true;
	}
	
	
	
	
}
