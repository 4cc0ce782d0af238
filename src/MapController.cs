/*
 * Drives a level-select map: stick input walks currentNode along its up, down, left and right
 * links, and a camera root eases toward the current node. Update handles input and the background
 * fade before LateUpdate moves the camera. Releasing the stick settles on a node and shows its
 * name and picture. A B press on a node with a scene target hands that scene to GameManager.
 */
using UnityEngine;

public class MapController : MonoBehaviour {
	
	public MapNode currentNode; // the current node
	
	public	AudioClip moveClip;
	public	AudioClip selectClip;
	public	AudioClip errorClip;
	protected Camera playerCamera;
	protected GameObject cameraRoot;
	private float cameraDistance = 6;
	private bool acceptInput = true;
	private bool hasMoved = false;
	
	public SpriteRenderer backgroundRendererNew;
	public SpriteRenderer backgroundRendererPrevious;
	private bool backGroundFading = false;
	
	public GameObject mapText;
	
	void Start () {
		
		transform.position = currentNode.transform.position; 
		InitializeCamera();
		
	}
	
	/// <summary>
	/// Uses the main camera, else any camera, else a new one, and hangs it off a fresh root placed
	/// at currentNode, which must be set before this runs.
	/// </summary>
	private void InitializeCamera() {
		
		
		playerCamera = Camera.main;
		if(playerCamera == null) {
			playerCamera = FindObjectOfType(typeof(Camera)) as Camera;
		}
		
		if(playerCamera == null) {
			GameObject cameraObj = new GameObject("Player_Camera");
			playerCamera = cameraObj.AddComponent<Camera>();
		}
		
		Destroy(cameraRoot);
		cameraRoot = new GameObject("Camera Root");
		
		//	Parent it, zero its position, and align it's forward vector
		cameraRoot.transform.parent = currentNode.transform;
		cameraRoot.transform.localPosition = Vector3.zero;
		cameraRoot.transform.forward = currentNode.transform.forward;
		
		//	Remove the parent so that the camera root can move under it's own power
		cameraRoot.transform.parent = null;
		
		//	Create the player's camera as a child object to the root
		//	Align it with the root, aim it at the root, and then move it backward to orbit the root
		playerCamera.transform.parent = cameraRoot.transform;
		playerCamera.transform.forward = cameraRoot.transform.forward;
		// The camera faces the same way as the root and sits 6 units behind it and 4.5 up, along
		// the root's local axes.
		playerCamera.transform.localPosition = new Vector3(0, 4.5f, -cameraDistance);
		
	}
	
	void Update(){
		
		updateInput();
		
		if(backGroundFading) {
			// Alpha drops 3 per second, so from full opacity the old sprite is gone in about a
			// third of a second.
			float alpha = backgroundRendererPrevious.color.a - (Time.deltaTime * 3);
			if(alpha < 0) {
				alpha = 0;
				backGroundFading = false;
			}
			Color newBackgroundColour = new Color(backgroundRendererPrevious.color.r,
											  backgroundRendererPrevious.color.g,
											  backgroundRendererPrevious.color.b,
											  alpha);
			backgroundRendererPrevious.color = newBackgroundColour;
		}		
	}
	
	void LateUpdate() {
		
		UpdateCamera();
		
	}
	
	void UpdateCamera() {
		
		// Rebuilds the rig if either the camera or its root has been destroyed.
		if(playerCamera == null || cameraRoot == null) {
			InitializeCamera();
		}
		
		if(!currentNode) { return; }
		
		Vector3 modifiedPosition = new Vector3(0, 0, 0);
		
		//Smooth the position change
		modifiedPosition.x = Mathf.Lerp(cameraRoot.transform.position.x, currentNode.transform.position.x, 0.075f);
		modifiedPosition.y = Mathf.Lerp(cameraRoot.transform.position.y, currentNode.transform.position.y, 0.075f);
		modifiedPosition.z = Mathf.Lerp(cameraRoot.transform.position.z, currentNode.transform.position.z, 0.055f);
		
		cameraRoot.transform.position = modifiedPosition;
		
	}
	
	void updateInput(){
		
		if(acceptInput && currentNode) {
			
			// hasMoved limits each stick push to one step. The checks run up, down, left, right,
			// so a diagonal push takes the first link that exists.
			if(Input.GetAxis("Vertical") > 0 && !hasMoved && currentNode.nodeUp) {
				StartCoroutine(currentNode.fadeColour(Color.white));
				currentNode = currentNode.nodeUp;
				GetComponent<AudioSource>().PlayOneShot(moveClip, MusicManager.theMusicManager.maxSFXVolume);
				hasMoved = true;
				
			}
			if(Input.GetAxis("Vertical") < 0 && !hasMoved && currentNode.nodeDown) {
				StartCoroutine(currentNode.fadeColour(Color.white));
				currentNode = currentNode.nodeDown;
				GetComponent<AudioSource>().PlayOneShot(moveClip, MusicManager.theMusicManager.maxSFXVolume);
				hasMoved = true;
			}
			if(Input.GetAxis("Horizontal") < 0 && !hasMoved && currentNode.nodeLeft) {
				StartCoroutine(currentNode.fadeColour(Color.white));
				currentNode = currentNode.nodeLeft;
				GetComponent<AudioSource>().PlayOneShot(moveClip, MusicManager.theMusicManager.maxSFXVolume);
				hasMoved = true;
			}
			if(Input.GetAxis("Horizontal") > 0 && !hasMoved && currentNode.nodeRight) {
				StartCoroutine(currentNode.fadeColour(Color.white));
				currentNode = currentNode.nodeRight;
				GetComponent<AudioSource>().PlayOneShot(moveClip, MusicManager.theMusicManager.maxSFXVolume);
				hasMoved = true;
			}
			
			// Only a stick centred exactly on both axes ends the step; the new node then fades red
			// and its name is typed out.
			if(Input.GetAxis("Horizontal") == 0 && Input.GetAxis("Vertical") == 0 && hasMoved) {
				hasMoved = false;
				StartCoroutine(currentNode.fadeColour(Color.red));
				mapText.GetComponent<Typewriter>().initialText = currentNode.theLevelName;
				mapText.GetComponent<Typewriter>().init();
				mapText.GetComponent<Typewriter>().Write();
				
				if(currentNode.theLevelPicture) {
					// The outgoing sprite moves to the previous renderer at full opacity, and the
					// fade in Update then takes it away.
					backgroundRendererPrevious.sprite = backgroundRendererNew.sprite;
					backgroundRendererPrevious.color = Color.white;
					backgroundRendererNew.sprite = currentNode.theLevelPicture;
					backGroundFading = true;
				}
				
			}
			
			
			// Checked every frame regardless of hasMoved; a node whose sceneTarget is -1 cannot be
			// entered.
			if(WiiUInput.BPressed && currentNode.sceneTarget != -1) {
					GameManager theGameManager = GameManager.theGameManager;
					theGameManager.nextScene = currentNode.sceneTarget;
					theGameManager.ponchoEntryPosition = currentNode.positionTarget;
					theGameManager.currentGameState = GameManager.gameState.STATE_ENDING_LEVEL;
				}
			
		}
	}
	
}
