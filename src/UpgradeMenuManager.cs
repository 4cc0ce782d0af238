/*
 * Runs an upgrade menu screen: a camera rig eases toward currentlySelectedBlock, inventory counts
 * are redrawn, and pressing A leaves for the previous scene. Start builds the camera, finds
 * GameManager and InventoryManager, and sets the localised exit label and controller image. Update
 * waits out the first second and then handles exit and counts. LateUpdate moves the camera each
 * frame.
 */
using UnityEngine;

public class UpgradeMenuManager : MonoBehaviour {
	
	public GUIText powercellText;
	public GUIText redKeyText;
	public GUIText blueKeyText;
	public GUIText greenKeyText;
	public GUIText sPowercellText;
	public GUIText goldKeyText;
	
	public GUIText exitText;
	public GUITexture exitImage;
	public Texture xboxImage;
	public Texture PCImage;
	
	private bool ending;
	
	public BlockSelector currentlySelectedBlock;
	
	private GameManager theGameManager;
	private InventoryManager theInventoryManager;

	protected Camera playerCamera;
	protected GameObject cameraRoot;
	public float cameraDistance = 5.0f;
	public float cameraHeightOffset = 1.0f;

	/// <summary>
	/// Works like the map's rig, except the camera sits cameraDistance in front of the block along
	/// its forward axis and cameraHeightOffset up, turned to face back toward it.
	/// currentlySelectedBlock must be set first.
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
		
		//	Destroy the old camera root then make a new one
		Destroy(cameraRoot);
		cameraRoot = new GameObject("Camera Root");
		
		//	Parent it, zero its position, and align it's forward vector
		cameraRoot.transform.parent = currentlySelectedBlock.transform;
		cameraRoot.transform.localPosition = Vector3.zero;
		cameraRoot.transform.forward = currentlySelectedBlock.transform.forward;
		
		//	Remove the parent so that the camera root can move under it's own power
		cameraRoot.transform.parent = null;
		
		//	Create the player's camera as a child object to the root
		//	Align it with the root, aim it at the root, and then move it backward to orbit the root
		playerCamera.transform.parent = cameraRoot.transform;
		playerCamera.transform.forward = cameraRoot.transform.forward * -1;
		playerCamera.transform.localPosition = new Vector3(0, cameraHeightOffset, cameraDistance);
		
	}

	void LateUpdate() {
		
		UpdateCamera();
		
		
	}
	
	private void UpdateCamera() {
		
		// Rebuilds when the camera is missing, and currentlySelectedBlock must be set every frame
		// this runs.
		if(playerCamera == null) {
			InitializeCamera();
		}
		
		Vector3 modifiedPosition = new Vector3(0, 0, 0);
		
		//Smooth the position change
		modifiedPosition.x = Mathf.Lerp(cameraRoot.transform.position.x, currentlySelectedBlock.transform.position.x, 0.1f);
		modifiedPosition.y = Mathf.Lerp(cameraRoot.transform.position.y, currentlySelectedBlock.transform.position.y, 0.1f);
		modifiedPosition.z = Mathf.Lerp(cameraRoot.transform.position.z, currentlySelectedBlock.transform.position.z, 0.1f);
		
		cameraRoot.transform.position = modifiedPosition;
		
		
	}

	// Use this for initialization
	void Start () {
		
		InitializeCamera();
		
		if(!theGameManager) {
			theGameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
		}
		
		if(!theInventoryManager) {
			theInventoryManager = FindObjectOfType(typeof(InventoryManager)) as InventoryManager;
		}
		
		// Languages without a case keep whatever exitText already held.
		switch(GUIManager.theGuiManager.currentLanguage) {
		case(GUIManager.Languages.ENGLISH):
			exitText.text = "Exit";
			break;
		case(GUIManager.Languages.FRENCH):
			exitText.text = "Sortie";
			break;
		case(GUIManager.Languages.GERMAN):
			exitText.text = "Zum Verlassen";
			break;
		case(GUIManager.Languages.ITALIAN):
			exitText.text = "Per Uscire";
			break;
		case(GUIManager.Languages.SPANISH):
			exitText.text = "para salir.";
			break;
		case(GUIManager.Languages.DUTCH):
			exitText.text = "af te sluiten";
			break;
		case(GUIManager.Languages.PORTUGEUSE):
			exitText.text = "para sair";
			break;
		}
		if(theInventoryManager.usingXboxController) {
			exitImage.texture = xboxImage;
		} else {
			exitImage.texture = PCImage;
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// During the first second after load, A presses are ignored and the counts are not
		// refreshed.
		if(Time.timeSinceLevelLoad < 1.0f) { return; }
		
		// Managers not found at Start are looked up again here.
		if(!theGameManager) {
			theGameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
		}
		
		if(!theInventoryManager) {
			theInventoryManager = FindObjectOfType(typeof(InventoryManager)) as InventoryManager;
		}
		
		// ending makes the exit fire only once. nextScene is set to previousScene before the state
		// switches to ending.
		if(theGameManager.currentGameState == GameManager.gameState.STATE_PLAYING_LEVEL && !ending && (WiiUInput.aPressed)) {
			ending = true;
			theGameManager.nextScene = theGameManager.previousScene;
			theGameManager.currentGameState = GameManager.gameState.STATE_ENDING_LEVEL;
		}
		
		// These counts are rewritten from InventoryManager every frame.
		powercellText.text = theInventoryManager.getPowercells().ToString();
		blueKeyText.text = theInventoryManager.getBlueKeys().ToString();
		redKeyText.text = theInventoryManager.getRedKeys().ToString();
		greenKeyText.text = theInventoryManager.getGreenKeys().ToString();
		
		
	}
}
