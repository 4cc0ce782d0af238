/*
 * Drives a side-scrolling player body that lives on three depth planes, turning gamepad input into
 * running, variable-height jumps, a downward slam and shifts between planes, while steering a
 * perspective camera that trails and zooms around it. Start caches components, works out the
 * current plane from the z position, builds a detached camera root and launches self-restarting
 * coroutines. Each frame Update runs per-scene scripting, fall deaths and shift requests,
 * FixedUpdate probes the ground and sets velocity, and LateUpdate moves the camera. canPlaneShift
 * only approves a shift by setting isPlaneJumping; the UpdateCurrentZPosition loop then snaps z
 * and calls planeshift. Checkpoints kept at several distance tiers feed death(), and
 * savePonchoData writes the checkpoint to PlayerPrefs and commits storage about every 70 seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.WiiU;

public class PlatformerPlayerPlus : MonoBehaviour
{

	/// <summary>
	/// Set in Start to the instance that started last, so other scripts reach the player through
	/// the type without a scene search.
	/// </summary>
	public static PlatformerPlayerPlus thePlayer = null;
	/// <summary>
	/// FixedUpdate overwrites this every physics step (485 on the ground, 405 while steering in the
	/// air, then times 0.6), so the inspector value does not reach the velocity.
	/// </summary>
	public float maxSpeed = 10f;
	/// <summary>
	/// Toggled only by flip(). Note that the wall probe used while this is true casts toward
	/// negative x.
	/// </summary>
	private bool facingRight = true;
	/// <summary>
	/// Edge latch for the left trigger, so a shift request is evaluated once per press rather than
	/// every frame it reads as pressed.
	/// </summary>
	private bool LeftTriggerPressed;
	private bool RightTriggerPressed;
	/// <summary>
	/// Written by the two slanted ground rays in FixedUpdate; FixedUpdate also forces it true when
	/// the body rises without a jump in progress.
	/// </summary>
	public bool grounded = false; 
	public Light lightbulb;
	/// <summary>
	/// Delay before startDeathCounter respawns; it is reset to 0.7 after each respawn, so a value
	/// set by another script lasts for one death only.
	/// </summary>
	public float deathTime = 0.7f;
	/// <summary>
	/// blockCheck and blockCheck2 are the overlap-probe centres in canPlaneShift: an obstruction at
	/// blockCheck refuses an up shift, one at blockCheck2 refuses a down shift.
	/// </summary>
	public Transform groundCheck, groundCheck2, groundCheck3, blockCheck, blockCheck2;
	/// <summary>
	/// Gates both checkpoint probes and the PlayerPrefs write. planeshift clears it and
	/// canSaveTimer restores it 0.75 s later; savePonchoData clears it on some scenes.
	/// </summary>
	bool canSavePosition = true;
	/// <summary>
	/// True while a ground ray hits. groundedTimer clears it 0.024 s after the rays stop hitting,
	/// so a jump pressed just after walking off a ledge still goes through.
	/// </summary>
	bool canJump = true;
	/// <summary>
	/// Cleared by startDeathCounter and restored by canShiftAfterDeath. While false,
	/// UpdateCurrentZPosition stops snapping z and Update derives the plane from z instead of
	/// reading input (except in scene 25).
	/// </summary>
	public bool canUpdateZ = true;
	public bool bindCameraToPlayer = true;
	/// <summary>
	/// Distance of the camera behind the camera root along the root's negative z. InitializeCamera
	/// sets it per scene, and every zoom coroutine animates it and recomputes the field of view to
	/// match.
	/// </summary>
	public float cameraDistance = 285;
	public float cameraHeightOffset = 2.5f;
	public GameObject bee;
	/// <summary>
	/// Handshake for checkpoint probes: Update clears it when it starts updateCheckpointCounter and
	/// the counter sets it again when done, so only one probe is pending at a time;
	/// shiftCheckpointCounter also re-arms it 0.65 s after a shift.
	/// </summary>
	public bool shouldUpdateCheckpoint = true;
	public  Vector3 startPosition;
	/// <summary>
	/// True from planeshift until otherShiftTimer fires 0.065 s later; planeShiftZoomInSmall also
	/// clears it.
	/// </summary>
	public bool isShifting = false;
	/// <summary>
	/// Set from the 0.43-unit horizontal probe in FixedUpdate on layer 0. Only the side the body
	/// faces is probed each step, so the flag for the other side keeps its last value until the
	/// opposite probe hits.
	/// </summary>
	public bool touchingRightWall = false;
	public bool touchingLeftWall = false;
	/// <summary>
	/// Depth spacing of near-layer planes: plane p sits at z = -p * planeJumpDistance, so with 20
	/// plane 1 is at z -20 and plane -1 at z 20.
	/// </summary>
	public int planeJumpDistance = 20;
	public AudioClip planeShiftClip1;
	/// <summary>
	/// Start overwrites this with 7.85; the scene 30 water logic swaps it to 3.2 and back.
	/// </summary>
	public float jumpForce = 80.0f;
	public SpriteRenderer enterButton;
	/// <summary>
	/// STATE_CANNOT_MOVE and STATE_CAMERA_MOVE stop FixedUpdate before any velocity is set;
	/// STATE_DEAD and STATE_STUNNED zero horizontal velocity but keep vertical.
	/// </summary>
	public enum ponchoState
	{
		STATE_IDLE,
		STATE_MOVING,
		STATE_DEAD,
		STATE_CANNOT_MOVE,
		STATE_CAMERA_MOVE,
		STATE_STUNNED
	}

	/// <summary>
	/// Airborne horizontal carry added to move: it ramps by 2.4 per second toward +0.4 or -0.4 in
	/// the steering direction and drops to 0 on landing.
	/// </summary>
	private float momentum = 0f;
	private float theMoveX = 0f;
	private float theMoveY = 0f;

	private bool canPlayErrorSound = true;

	// Plane jumping stuff
	private float timeSinceShift = 0.6f;
	/// <summary>
	/// Height at which the body last left the ground; in scene 22 a landing more than 18 units
	/// below it kills the player.
	/// </summary>
	private float startHeight;
	
	/// <summary>
	/// Falling below this y triggers death in Update; grounded positions above it are the only ones
	/// offered to the checkpoint probe.
	/// </summary>
	public int fallDistanceBeforeDeath = -2;

	// Camera zoom
	private float zoomSpeed = 0f;
	/// <summary>
	/// Phase flags for updatePlaneshiftZoom, set by planeshift: out first, then in.
	/// </summary>
	private bool isZoomingOut = false;
	private bool isZoomingIn = false;
	/// <summary>
	/// Set when B is pressed in the air after currentJumpTime passes 0.8 with the slam unlocked; it
	/// adds downward velocity each physics step until the LandDirt sound handler consumes it.
	/// </summary>
	public bool isSmashingDown = false;
	bool danceZooming = false;

	/// <summary>
	/// Layers counted as ground by the grounding rays, the shift-obstruction overlaps, the respawn
	/// probe and the checkpoint probe.
	/// </summary>
	public LayerMask whatIsGround;
	public LayerMask whatIsActionShift;
	
	/// <summary>
	/// Camera that InitializeCamera reparents under cameraRoot, which keeps it a fixed local offset
	/// behind the root.
	/// </summary>
	protected Camera playerCamera;
	/// <summary>
	/// Unparented object that follows the player by interpolation, so the camera lags behind quick
	/// moves instead of being rigidly attached.
	/// </summary>
	protected GameObject cameraRoot;
	
	#region User Callibration
	
	/// <summary>
	/// Box of 1.8 units around the camera root, recomputed whenever the root moves in UpdateCamera
	/// and after the intro zoom.
	/// </summary>
	private float maxCameraY = 1.8f;
	private float minCameraY = -1.8f;
	private float maxCameraX = 1.8f;
	private float minCameraX = -1.8f;

	/// <summary>
	/// Plane restored by death() and written with the saved checkpoint; updateCheckpointCounter
	/// refreshes it with each accepted checkpoint.
	/// </summary>
	public int checkpointPlane;
	
	/// <summary>
	/// Resting camera distance after the per-scene setup; updatePlaneshiftZoom never lets the
	/// distance fall below it.
	/// </summary>
	private float origCameraDistance;

	/// <summary>
	/// Spawn position kept as the last-resort respawn point in death().
	/// </summary>
	private Vector3 originalStartingPosition;

	/// <summary>
	/// Visible frustum height captured at a reference distance. Zooms call FOVForHeightAndDistance
	/// with it so the framed height stays the same while the camera moves (a dolly zoom).
	/// </summary>
	private double initHeightAtDist;

	/// <summary>
	/// InitializeCamera first reads this from the camera, then replaces it with the CameraShake it
	/// adds to the camera root, so shakes move the root.
	/// </summary>
	private CameraShake theCameraShake;

	/// <summary>
	/// While true LateUpdate also pulls the camera root toward the player with separate rates per
	/// axis; superShiftZoom sets it and superShiftZoomOut clears it.
	/// </summary>
	public bool usingSuperShifter = false;

	private AudioSource theAudio;

	/// <summary>
	/// Scene 30 only: whether the body is in the water region below y 8, where gravity and jump
	/// force are reduced.
	/// </summary>
	private bool isInWater = false;

	/// <summary>
	/// Tracks which water zoom last started so Update does not restart the same zoom on every frame
	/// X is held.
	/// </summary>
	private bool currentlyWaterZooming = false;

	#endregion

	// Plane shifting stuff
	public bool blockUpdateColours = false;
	/// <summary>
	/// Set by canPlaneShift when a shift is approved; the next UpdateCurrentZPosition tick consumes
	/// it by calling planeshift. It also blocks further approvals and is cleared once both triggers
	/// are released.
	/// </summary>
	public bool isPlaneJumping = false;
	/// <summary>
	/// Static plane index: -1, 0 or 1 normally; in scene 25 planeshift does not clamp it, and z
	/// follows it linearly there.
	/// </summary>
	public static int currentPlane = 0;
	public int initialPlane = 0;
	public GameObject lightBeam;
	/// <summary>
	/// Set to 1 by planeshift. canPlaneShift refuses while it is above zero, and FixedUpdate resets
	/// it only once grounded with both triggers released, so each shift needs a fresh landing;
	/// death() also resets it.
	/// </summary>
	public int planeJumpCount = 0;
	/// <summary>
	/// Direction handed to planeshift when the pending shift runs: true moves to a lower plane
	/// index.
	/// </summary>
	private bool planeJumpingUp = false;
	private bool planeShiftUpBlocked = false;
	private bool planeShiftDownBlocked = false;
	/// <summary>
	/// While true Update ignores input and FixedUpdate zeroes horizontal speed; planeShiftZoomIn
	/// clears it once the camera distance passes 1890.
	/// </summary>
	private bool shiftViewActive = false;
	/// <summary>
	/// Blocks checkpoint updates; shouldntSaveWait clears it after 0.5 s.
	/// </summary>
	public bool touchingShiftBlock = false;
	public bool isInAntiField = false;

	// Jumping stuff
	private bool hasJumped = false;
	/// <summary>
	/// Counts jumps since the last landing sound, which resets it to 0.
	/// </summary>
	private int jumpCount = 0;
	/// <summary>
	/// Grows by 5 times the physics step while B is held after a jump. Extra lift stops at 1.775,
	/// and the slam needs more than 0.8.
	/// </summary>
	protected float currentJumpTime = 0f;

	// Checkpoint stuff
	public Vector3 checkPointPosition;

	/// <summary>
	/// Older respawn tiers, each moved only when the player stands more than 2, 6, 12 or 24 units
	/// from it, so each tier trails further behind than the one before.
	/// </summary>
	public Vector3 prevCheckPointPosition;
	public Vector3 prevCheckPointPosition2;
	public Vector3 prevCheckPointPosition3;
	public Vector3 prevCheckPointPosition4;

	// Super and rapid shift
	public bool rapidShift = false;

	// Dying stuff
	private float timeSinceLastDeath = 0f;
	/// <summary>
	/// While set, FixedUpdate skips horizontal control; releasing the stick (move of 0) clears it.
	/// </summary>
	private bool stopXAxisMovement;
	/// <summary>
	/// Guard so that only one footstep chain of playFootstepSound and MakeFootstepSound runs at a
	/// time.
	/// </summary>
	private bool footstepsStarted = false;

	/// <summary>
	/// Latch so that a refused shift plays the error sound once per trigger hold; Update clears it
	/// when both triggers are released.
	/// </summary>
	private bool errorSoundIsPlaying = false;
	public static bool isBehindSomething = false;

	public bool up, down, left, right = false;

	public GameObject boostParticleEffect;

	public static PlatformerPlayerPlus.ponchoState currentPonchoState;

	public Animator anim;

	/// <summary>
	/// LateUpdate starts deathTimer whenever this is true, and deathTimer sets it again after 1 s,
	/// so roughly one timer starts per second.
	/// </summary>
	private bool updateDeathTimer = true;
	/// <summary>
	/// Set at the end of savePonchoData; Update restarts that coroutine only once the game state is
	/// STATE_PLAYING_LEVEL, so the 70 s save cycle pauses outside play.
	/// </summary>
	private bool shouldSave = false;

	/// <summary>
	/// Static flag for the far set of planes at z -100, -120 and -140. Start decides it with z &lt;
	/// -30, death() with z &lt;= -40.
	/// </summary>
	public static bool isInFarLayer = false;

	/// <summary>
	/// Grows while airborne and is reset by landings and deaths.
	/// </summary>
	private float landingSoundVolume = 0.3f;

	public Rigidbody theRigidbody;

	/// <summary>
	/// Each frame lerps from the sprite's already-blended colour toward the target, so the fade
	/// eases out. t reaches 1 after about 0.67 s of frames, and the loop exits before a frame with
	/// t = 1 is applied, so the final colour is close to the target but not forced to it.
	/// </summary>
	public System.Collections.IEnumerator fadeColour(SpriteRenderer s, Color aValue)
	{
		float t = 0;
		while (t < 1)
		{
			Color newColor = Color.Lerp(s.color, aValue, t);
			s.color = newColor;
			yield return null;
			t += Time.deltaTime * 1.5f;
		}
	}

	// Use this for initialization
	void Start()
	{

		// Components are cached once here, and most methods read these fields rather than calling
		// GetComponent again.
		theRigidbody = gameObject.GetComponent<Rigidbody>();
		theAudio = GetComponent<AudioSource>();

		thePlayer = this;
		anim = gameObject.GetComponent<Animator>();
		// The checkpoint history shifts down one slot: prevCheckPointPosition becomes the spawn
		// point, and the older tiers take whatever values the slots above them held before.
		checkPointPosition = transform.position;
		prevCheckPointPosition4 = prevCheckPointPosition3;
		prevCheckPointPosition3 = prevCheckPointPosition2;
		prevCheckPointPosition2 = prevCheckPointPosition;
		prevCheckPointPosition = checkPointPosition;
		originalStartingPosition = transform.position;

		// Depths beyond -30 count as the far layer, whose planes are centred on z -120 instead of
		// 0.
		if (transform.position.z < -30f)
		{
			isInFarLayer = true;
		}
		else
		{
			isInFarLayer = false;
		}
		// Plane banding: exactly on the centre gives 0, more than 5 units toward negative z gives
		// 1, more than 5 toward positive z gives -1, and anything within 5 gives 0. For example z
		// -20 gives plane 1 and z 20 gives plane -1; in the far layer z -140 gives 1 and z -100
		// gives -1.
		if (!isInFarLayer)
		{
			if (transform.position.z == 0)
			{
				currentPlane = 0;
			}
			else if (transform.position.z < -5f)
			{
				currentPlane = 1;
			}
			else if (transform.position.z > 5f)
			{
				currentPlane = -1;
			}
			else
			{
				currentPlane = 0;
			}
		}
		else
		{
			if (transform.position.z == -120f)
			{
				currentPlane = 0;
			}
			else if (transform.position.z < -125f)
			{
				currentPlane = 1;
			}
			else if (transform.position.z > -115f)
			{
				currentPlane = -1;
			}
			else
			{
				currentPlane = 0;
			}
		}


		// The starting plane becomes the respawn plane until the first checkpoint is accepted.
		checkpointPlane = currentPlane;
		currentPonchoState = ponchoState.STATE_IDLE;
		// When InitializeCamera runs afterwards it sets cameraDistance again (350 for scene 8),
		// replacing this tripled value.
		if (GameManager.theGameManager.currentScene == 8)
		{
			cameraDistance *= 3;
		}

		// Scene 56 runs with no camera root; LateUpdate and FixedUpdate skip their camera work
		// there too.
		if (GameManager.theGameManager.currentScene != 56)
		{
			// Setup the camera hook
			InitializeCamera();
		}

		startPosition = transform.position;

		// Save poncho data
		StartCoroutine("savePonchoData");
		// Zeroed so that the first landing after spawning starts from silence.
		landingSoundVolume = 0f;

		// Scene 19 starts the 2-second alternating camera zoom loop.
		if (GameManager.theGameManager.currentScene == 19)
		{
			StartCoroutine(danceZoomTimer());
		}

		// Coming from scene 8 into scene 9, music is muted and the player locked;
		// cameraSceneZoomGameStart lowers the raised camera and fades the music back in, and
		// Update releases the lock between 6.1 and 6.5 s.
		if (GameManager.theGameManager.previousScene == 8 && GameManager.theGameManager.currentScene == 9)
		{
			MusicManager.theMusicManager.musicAudio.volume = 0f;
			currentPonchoState = ponchoState.STATE_CANNOT_MOVE;
			StartCoroutine(cameraSceneZoomGameStart());
		}

		// Door intro: the player sits, locked and still, and Update releases it between 6.2 and
		// 7.5 s after load (scene 19 is excluded).
		if (GameManager.theGameManager.previousScene == 0 || GameManager.theGameManager.previousScene == 7)
		{
			if (GameManager.theGameManager.currentScene != 19)
			{
				anim.SetBool("Sitting", true);
				currentPonchoState = ponchoState.STATE_CANNOT_MOVE;
				theRigidbody.velocity = new Vector3(0f, 0f, 0f);
			}
		}

		// Global gravity for every rigidbody; the scene 30 water logic swaps it between -33 and
		// -7.5.
		Physics.gravity = new Vector3(0, -33.0F, 0);
		jumpForce = 7.85f;

		// Holds blockUpdateColours true for 5 s after spawning.
		blockUpdateColours = true;
		StartCoroutine("blockTimer");

		audioSwitch();
		// Starts the z-snapping loop, which restarts itself about every 0.015 s for the life of
		// the object.
		StartCoroutine("UpdateCurrentZPosition");
	}

	/// <summary>
	/// Finds Camera.main, else any camera, else creates one; sets per-scene distance and field of
	/// view, then builds a fresh camera root at the player and hangs the camera behind it.
	/// </summary>
	void InitializeCamera()
	{
		// Get or Setup the right camera
		playerCamera = Camera.main;
		if (playerCamera == null)
		{
			playerCamera = UnityEngine.Object.FindObjectOfType(typeof(Camera)) as Camera;
		}
		
		if (playerCamera == null)
		{
			// no camera in the scene, so create one
			GameObject go = new GameObject("Player_Camera");
			playerCamera = go.AddComponent<Camera>();
		}

		theCameraShake = playerCamera.GetComponent<CameraShake>();
		
		// The camera is forced to perspective with a narrow field of view, so the large distances
		// used here frame only a few units of the level.
		playerCamera.orthographic = false;
		playerCamera.fieldOfView = 9.5f;
		cameraDistance = 60f;

		// Per-scene overrides: scene 8 sits very far with a tiny field of view, scene 25 sits
		// close with a wide one, and the listed scenes switch on every Light under the player.
		switch (GameManager.theGameManager.currentScene)
		{
		case 8:
			cameraDistance = 350f;
			playerCamera.fieldOfView = .75f;
			cameraHeightOffset -= 1.75f;
			break;

		case 25:
			cameraDistance = 9f;
			playerCamera.fieldOfView = 35f;
			
			break;

		case 33:
		case 35:
		case 36:
		case 37:
		case 20:
			Light[] theLights = GetComponentsInChildren<Light>();
			for(int i = 0; i < theLights.Length; i++)
			{
				theLights[i].enabled = true;
			}
			break;

		default:
			break;
		}

		// Captured after the per-scene override but before the intro override below, so
		// updatePlaneshiftZoom's floor is the scene's resting distance rather than 5.
		origCameraDistance = cameraDistance;
		playerCamera.farClipPlane = 20000f;

		// Removes any root left from an earlier call before a new one is built.
		Destroy(cameraRoot);
		cameraRoot = new GameObject("Camera Root");
		cameraRoot.AddComponent<CameraShake>();
		theCameraShake = cameraRoot.GetComponent<CameraShake>();

		// The root is parented only long enough to copy the player's position and facing, then
		// detached so it moves only through the follow interpolation.
		cameraRoot.transform.parent = transform;
		cameraRoot.transform.localPosition = Vector3.zero;
		cameraRoot.transform.forward = transform.forward;

		cameraRoot.transform.parent = null;

		// Make the camera a child of the camera root
		playerCamera.transform.parent = cameraRoot.transform;
		playerCamera.transform.forward = cameraRoot.transform.forward;
		playerCamera.transform.localPosition = new Vector3(0, cameraHeightOffset, -cameraDistance);
		// Captures the visible height at the starting distance. Recomputing the field of view from
		// that height and the same distance returns the same angle, and every later zoom keeps
		// this height.
		initHeightAtDist = FrustumHeightAtDistance(cameraDistance);
		playerCamera.fieldOfView = FOVForHeightAndDistance((float)initHeightAtDist, cameraDistance);

		// Goivg into level intro
		if (GameManager.theGameManager.previousScene == 0 || GameManager.theGameManager.previousScene == 7)
		{
			if (GameManager.theGameManager.currentScene != 19)
			{
				cameraDistance = 5;
				StartCoroutine(cameraSceneZoomOutGameStart());
			}
		}

		if (GameManager.theGameManager.previousScene == 8 && GameManager.theGameManager.currentScene == 9)
		{
			// Camera raised 21 units for the scene 8 to 9 transition; cameraSceneZoomGameStart
			// brings it down to 1.6.
			cameraHeightOffset += 21f;
			playerCamera.transform.localPosition = new Vector3(0, cameraHeightOffset, -cameraDistance);
		}

		#region Camera Stuff
		
		// Box of 1.8 units around the freshly placed root.
		maxCameraY = cameraRoot.transform.position.y + 1.8f;
		minCameraY = cameraRoot.transform.position.y - 1.8f;
		maxCameraX = cameraRoot.transform.position.x + 1.8f;
		minCameraX = cameraRoot.transform.position.x - 1.8f;
		
		#endregion
	}
	
	void LateUpdate()
	{
		// Scene 56 has no camera root to move.
		if (GameManager.theGameManager.currentScene == 56) {
			return;
		}
		
		// The empty branch skips the super-shifter follow only while locked in scene 8.
		if (currentPonchoState == ponchoState.STATE_CANNOT_MOVE && GameManager.theGameManager.currentScene == 8) { } else {
		
		// Depth is pulled in with factor 0.2 against 0.065 for x and y, so a change of plane or
		// layer settles faster than sideways drift.
		if (usingSuperShifter)
		{
			Vector3 newPosition = new Vector3(0,0,0);
			newPosition.x = Mathf.Lerp(cameraRoot.transform.position.x, transform.position.x, 0.065f);
			newPosition.y = Mathf.Lerp(cameraRoot.transform.position.y, transform.position.y, 0.065f);
			newPosition.z = Mathf.Lerp(cameraRoot.transform.position.z, transform.position.z, 0.2f);
			
			cameraRoot.transform.position = newPosition;
		}

		}
		
		// Keeps one deathTimer running; it sets the flag again after 1 s.
		if (updateDeathTimer)
		{
			StartCoroutine("deathTimer");
			updateDeathTimer = false;
		}
		
		// Camera-move mode leaves the camera to the water zooms; while locked the camera is frozen
		// except in scene 49.
		if(currentPonchoState != ponchoState.STATE_CAMERA_MOVE)
		{
			if (currentPonchoState != ponchoState.STATE_CANNOT_MOVE || GameManager.theGameManager.currentScene == 49)
			{
				UpdateCamera();
			}
		}
	}

	/// <summary>
	/// Moves the camera root 11 percent of the way to the player per call; it is called from both
	/// LateUpdate and FixedUpdate, so how fast the gap closes depends on both rates. Example: a
	/// 10-unit gap becomes 8.9 after one call. While dead the root stays put until death()
	/// teleports the player.
	/// </summary>
	private void UpdateCamera()
	{
		if (currentPonchoState != ponchoState.STATE_DEAD)
		{
			Vector3 newPosition = Vector3.Lerp(cameraRoot.transform.position, transform.position, 0.11f);
			cameraRoot.transform.position = newPosition;
		}
		
		// Recentres the camera box on the root after each move.
		if(currentPonchoState != ponchoState.STATE_CAMERA_MOVE)
		{
			#region Camera Stuff
			
			// Update Camera movement values
			maxCameraY = cameraRoot.transform.position.y + 1.8f;
			minCameraY = cameraRoot.transform.position.y - 1.8f;
			maxCameraX = cameraRoot.transform.position.x + 1.8f;
			minCameraX = cameraRoot.transform.position.x - 1.8f;
			
			#endregion
		}
	}

	/// <summary>
	/// Routes this player's AudioSource to exactly one output, the gamepad speaker or the TV,
	/// depending on GamepadCam.usingGamePad; it is public so the routing can be redone when that
	/// choice changes.
	/// </summary>
	public void audioSwitch()
	{
		if (GamepadCam.usingGamePad)
		{
			AudioSourceOutput.Assign(theAudio, AudioOutput.GamePad);
			AudioSourceOutput.Unassign(theAudio, AudioOutput.TV);
		}
		else
		{
			AudioSourceOutput.Assign(theAudio, AudioOutput.TV);
			AudioSourceOutput.Unassign(theAudio, AudioOutput.GamePad);
		}
	}

	// Update is called once per frame
	void Update()
	{
		// Restarts the 70 s save cycle once a pass has finished and the level is being played.
		if (shouldSave && GameManager.theGameManager.currentGameState == GameManager.gameState.STATE_PLAYING_LEVEL)
		{
			StartCoroutine("savePonchoData");
			shouldSave = false;
		}

		// Scene 30 water entry: below y 8, at least 7 s after load and while falling, the fall is
		// damped to -0.1, the camera pulls out to 1000, gravity drops to -7.5 and jumps weaken to
		// 3.2.
		if (GameManager.theGameManager.currentScene == 30)
		{
			if (transform.position.y <= 8f && Time.timeSinceLevelLoad > 7f)
			{
				if (theRigidbody.velocity.y < 0f)
				{
					if (!isInWater)
					{
						theRigidbody.velocity = new Vector3(theRigidbody.velocity.x, -.1f, 0f);
						StopCoroutine("planeShiftZoomInWater");
						StopCoroutine("planeShiftZoomOutWater");
						StartCoroutine("planeShiftZoomInWater");
						isInWater = true;
						playSoundEffect("SPLASH 1");
						Physics.gravity = new Vector3(0, -7.5f, 0);
						jumpForce = 3.2f;
					}
				}
			}

			// Water exit: rising faster than 1 above y 8 restores gravity and jump force and adds
			// 7.5 upward so the body clears the surface.
			if (transform.position.y > 8f)
			{
				if (theRigidbody.velocity.y > 1f)
				{
					if (isInWater)
					{
						StopCoroutine("planeShiftZoomInWater");
						StopCoroutine("planeShiftZoomOutWater");
						StartCoroutine("planeShiftZoomOutWater");
						isInWater = false;
						Physics.gravity = new Vector3(0, -33.0F, 0);
						theRigidbody.velocity = new Vector3(theRigidbody.velocity.x, theRigidbody.velocity.y + 7.5f, 0f);
						playSoundEffect("SPLASH 2");
						jumpForce = 7.85f;
					}
				}
			}
		}

		// Holding X while grounded in the water region enters camera-move mode, stops the body and
		// pulls the camera in to 90; releasing X returns to idle and the camera goes back out to
		// 1000.
		if (GameManager.theGameManager.currentScene == 30)
		{
			if (transform.position.y <= 8f)
			{
				if (currentPonchoState == ponchoState.STATE_CAMERA_MOVE ||  currentPonchoState == ponchoState.STATE_IDLE)
				{
					// Coming from scene 0 the control waits for the first 7 s after load.
					if (GameManager.theGameManager.previousScene != 0 || Time.timeSinceLevelLoad >= 7f)
					{
						if (WiiUInput.xHeld && currentlyWaterZooming == false && grounded)
						{
							StopCoroutine("planeShiftZoomInWater");
							StopCoroutine("planeShiftZoomOutWater");
							StartCoroutine("planeShiftZoomOutWater");
							currentlyWaterZooming = true;
						}
						else if (WiiUInput.xReleased && currentlyWaterZooming == true)
						{
							StopCoroutine("planeShiftZoomOutWater");
							StopCoroutine("planeShiftZoomInWater");
							StartCoroutine("planeShiftZoomInWater");
							currentlyWaterZooming = false;
						}
						
						if (WiiUInput.xHeld && grounded)
						{
							currentPonchoState = ponchoState.STATE_CAMERA_MOVE;
							theRigidbody.velocity = new Vector3(0, theRigidbody.velocity.y, 0);
							anim.SetFloat("Speed", 0f);
						}
						else
						{
							if (currentPonchoState == ponchoState.STATE_CAMERA_MOVE)
							{
								currentPonchoState = ponchoState.STATE_IDLE;
							}
						}
					}
				}
			}
		}

		// Timer for time since last death, for better checkpoints
		if (currentPonchoState != ponchoState.STATE_DEAD)
		{
			// Only time alive counts, which death() uses to detect a quick repeat death.
			timeSinceLastDeath += Time.deltaTime;
		}

		// Scene 25 timeline, applied every frame while above the fall line: locked before 39 s,
		// free until 62.5 s unless dead, then locked and stopped.
		if (GameManager.theGameManager.currentScene == 25)
		{
			if (transform.position.y > fallDistanceBeforeDeath)
			{
				if (Time.timeSinceLevelLoad < 39f)
				{
					currentPonchoState = ponchoState.STATE_CANNOT_MOVE;
				}
				else if ((currentPonchoState != ponchoState.STATE_DEAD) && (Time.timeSinceLevelLoad < 62.5f))
				{
					currentPonchoState = ponchoState.STATE_IDLE;
				}
				else
				{
					currentPonchoState = ponchoState.STATE_CANNOT_MOVE;
					theRigidbody.velocity = new Vector3(0f, 0f, 0f);
					anim.SetFloat("Speed", 0f);
				}
			}
		}

		// Come out the door intro!
		if (GameManager.theGameManager.previousScene == 0 || GameManager.theGameManager.previousScene == 7)
		{
			// Every frame inside the 6.2 to 7.5 s window stands the player up and frees it; before
			// 6.2 s the body is held still, except in scenes 1 and 19.
			if (Time.timeSinceLevelLoad > 6.2f && Time.timeSinceLevelLoad < 7.5f && GameManager.theGameManager.currentScene != 19)
			{
				anim.SetBool("Sitting", false);
				currentPonchoState = ponchoState.STATE_IDLE;
			}
			else
			{
				if (GameManager.theGameManager.previousScene == 0 || GameManager.theGameManager.previousScene == 7)
				{
					if (Time.timeSinceLevelLoad < 6.2f && GameManager.theGameManager.currentScene != 1 && GameManager.theGameManager.currentScene != 19)
					{
						theRigidbody.velocity = new Vector3(0f, 0f, 0f);
					}
				}
			}
		}

		// Releases the scene 8 to 9 transition lock inside a narrow time window.
		if (GameManager.theGameManager.previousScene == 8 && (Time.timeSinceLevelLoad > 6.1f && Time.timeSinceLevelLoad < 6.5f))
		{
			currentPonchoState = ponchoState.STATE_IDLE;
		}

		// If you fall, you die
		if (GameManager.theGameManager.currentScene == 8)
		{
			// Fall off bridge in level 1
			if (transform.position.y < fallDistanceBeforeDeath && currentPonchoState != ponchoState.STATE_DEAD && GameManager.theGameManager.currentGameState == GameManager.gameState.STATE_PLAYING_LEVEL)
			{
				// In scene 8 a fall does not respawn: startForestStartCounter moves the game on to
				// scene 9.
				playSoundEffect("FALL (LONG)");
				StartCoroutine("startForestStartCounter");
				currentPonchoState = ponchoState.STATE_DEAD;
			}
		}
		else // Normal death conditions
		{
			if (transform.position.y < fallDistanceBeforeDeath && currentPonchoState != ponchoState.STATE_DEAD && GameManager.theGameManager.currentGameState == GameManager.gameState.STATE_PLAYING_LEVEL && GameManager.theGameManager.currentScene != 49)
			{
				// Ordinary fall death: startDeathCounter respawns after deathTime. Scene 49 is
				// exempt, and the STATE_DEAD check makes this fire once per fall.
				playSoundEffect("FALL (DEATH)");
				StartCoroutine("startDeathCounter");
				isSmashingDown = false;
				landingSoundVolume = 0f;
				currentPonchoState = ponchoState.STATE_DEAD;
			}
		}

		// Paused, dead, locked or shift-view frames stop here, so timeSinceShift below does not
		// advance during them.
		if (IngameMenu.pauseEnabled || IngameMenuGamepad.pauseEnabled || currentPonchoState == ponchoState.STATE_DEAD || currentPonchoState == ponchoState.STATE_CANNOT_MOVE || shiftViewActive)
		{
			return;
		}

		timeSinceShift += Time.deltaTime;
		
		// Shifts more than 0.4 s apart no longer count as rapid.
		if (timeSinceShift > 0.4f)
		{
			rapidShift = false;
		}

		if(currentPonchoState == ponchoState.STATE_CAMERA_MOVE)
		{
			return;
		}

		// Level is loading so we dont want to do anything
		if (Time.timeSinceLevelLoad < 1.2f)
		{
			// For the first 1.2 s after load, horizontal speed is zeroed and the vertical kept, so
			// the body can settle onto the ground.
			theRigidbody.velocity = new Vector3(0, theRigidbody.velocity.y, 0);
			return;
		}
		
		// Input is read while z updates are allowed, or always in scene 25; otherwise the else
		// branch only re-derives the plane from z.
		if (GameManager.theGameManager.currentScene == 25 || canUpdateZ)
		{
			if (WiiUInput.BPressed)
			{
				Jump();
			}
			
			// The same B press that calls Jump can also start a slam when the body is already
			// airborne and has held lift past 0.8.
			if (WiiUInput.BPressed && grounded == false && currentJumpTime > 0.8f && InventoryManager.theInventoryManager.smashUnlocked)
			{
				isSmashingDown = true;
			}
			
			// Releasing both triggers re-arms shift requests and the error sound and drops any
			// pending approval.
			if (!WiiUInput.leftTriggerHeld && !WiiUInput.rightTriggerHeld)
			{
				errorSoundIsPlaying = false;
				isPlaneJumping = false;
				canPlayErrorSound = true;
			}
			
			// Left trigger asks for a down shift (a higher plane index). On approval
			// canPlayErrorSound is cleared, which blocks both triggers until both are released.
			if (WiiUInput.leftTriggerPressed && canPlayErrorSound == true)
			{
				if (LeftTriggerPressed == false)
				{
					LeftTriggerPressed = true;
					
					if (canPlaneShift(false))
					{
						planeJumpingUp = false;
						canPlayErrorSound = false;
					}
				}
			}
			else
			{
				LeftTriggerPressed = false;
			}
			
			// Right trigger asks for an up shift, toward plane -1.
			if (WiiUInput.rightTriggerPressed && canPlayErrorSound == true)
			{
				if (RightTriggerPressed == false)
				{
					RightTriggerPressed = true;
					
					if (canPlaneShift(true))
					{
						planeJumpingUp = true;
						canPlayErrorSound = false;
					}
				}
			}
			else
			{
				RightTriggerPressed = false;
			}

			// A grounded player above the fall line schedules one checkpoint probe, unless one is
			// pending or a shift lockout is active.
			if (grounded)
			{
				if (transform.position.y > fallDistanceBeforeDeath)
				{
					if (shouldUpdateCheckpoint && canSavePosition)
					{
						shouldUpdateCheckpoint = false;
						StartCoroutine("updateCheckpointCounter");
					}
				}
			}
		}
		else
		{
			// Plane shift is disabled so stay in the current plane
			if (!isInFarLayer)
			{
				// Same z banding as Start, so currentPlane tracks wherever the body actually is
				// while shifting is disabled.
				if (transform.position.z == 0)
				{
					currentPlane = 0;
				}
				else if (transform.position.z < -5f)
				{
					currentPlane = 1;
				}
				else if (transform.position.z > 5f)
				{
					currentPlane = -1;
				}
				else
				{
					currentPlane = 0;
				}
			}
			else
			{
				if (transform.position.z == -120f)
				{
					currentPlane = 0;
				}
				else if (transform.position.z < -125f)
				{
					currentPlane = 1;
				}
				else if (transform.position.z > -115f)
				{
					currentPlane = -1;
				}
				else
				{
					currentPlane = 0;
				}
			}
		}
	}

	void FixedUpdate()
	{
		// Previous value, kept to detect the frames where the body takes off or lands.
		bool wasGrounded = grounded;
		// Two rays of length 0.68 slanted 0.38 sideways per unit down, one each side, so ground
		// just past either edge of the feet still counts.
		if (Physics.Raycast(transform.position, new Vector3(0.38f, -1.0f, 0.0f), 0.68f, whatIsGround))
		{
			grounded = true;
			canJump = true;
		}
		else
		{
			if (Physics.Raycast(transform.position, new Vector3(-0.38f, -1.0f, 0.0f), 0.68f, whatIsGround))
			{
				grounded = true;
				canJump = true;
			}
			else
			{
				grounded = false;
				// Started on every airborne step; each instance clears canJump 0.024 s later.
				StartCoroutine("groundedTimer");
			}
		}

		// On landing, scene 22 kills after a drop of more than 18 and the landing sound plays,
		// which also resolves a slam; on takeoff the height is recorded.
		if (wasGrounded != grounded)
		{
			if (grounded)
			{
				if (transform.position.y < startHeight - 18 && GameManager.theGameManager.currentScene == 22)
				{
					death();
				}
				startHeight = 0f;
				playSoundEffect("LandDirt");
			}
			else
			{
				// We are in the air
				startHeight = transform.position.y;
			}
			
			anim.SetBool("Grounded", grounded);
		}

		// Locked and camera-move states keep the grounding and animator updates above but apply no
		// movement.
		if (currentPonchoState == ponchoState.STATE_CANNOT_MOVE || currentPonchoState == ponchoState.STATE_CAMERA_MOVE)
		{
			return;
		}

		if(currentPonchoState == ponchoState.STATE_DEAD || currentPonchoState == ponchoState.STATE_STUNNED || IngameMenu.pauseEnabled || IngameMenuGamepad.pauseEnabled || Time.timeSinceLevelLoad < 1.2f || shiftViewActive)
		{
			anim.SetFloat("Speed", 0f);
			// Horizontal speed becomes zero; vertical is kept so the body still falls.
			theRigidbody.velocity = new Vector3(0f * maxSpeed * Time.fixedDeltaTime, theRigidbody.velocity.y, 0);
			return;
		}
		if (!grounded)
		{
			anim.SetFloat("vSpeed", theRigidbody.velocity.y);
		}
		
		// Reduces stick input to a digital -1, 0 or 1 with the sign reversed (stick right gives
		// -1); a non-zero d-pad overrides it, also negated.
		float move = -Input.GetAxis("Horizontal");
		if (Input.GetAxis("Horizontal") > 0)
		{
			move = -1f;
		}
		else if (Input.GetAxis("Horizontal") < 0)
		{
			move = 1f;
		}
		if (WiiUInput.dPad != 0)
		{
			move = -WiiUInput.dPad;
		}
		if (grounded)
		{
			anim.SetFloat("Speed", Mathf.Abs(move));
		}

		if (move == 0)
		{
			stopXAxisMovement = false;
		}
		if (stopXAxisMovement)
		{
			return;
		}
		// Clears the one-shift lock once grounded with both triggers released.
		if (planeJumpCount > 0)
		{
			if (!WiiUInput.leftTriggerHeld && !WiiUInput.rightTriggerHeld)
			{
				if (grounded)
				{
					planeJumpCount = 0;
				}
			}
		}

		// Variable jump: while B stays held after a jump, each step adds jumpForce * 3.2 * dt
		// upward. At dt 0.02 and jumpForce 7.85 that is about 0.50 per step, and currentJumpTime
		// gains 0.1 per step, so lift lasts about 18 steps before 1.775 is reached.
		if (!grounded)
		{
			landingSoundVolume += .009f;

			if (WiiUInput.bReleased)
				hasJumped = false;

			if (hasJumped == true && currentJumpTime < 1.775f && WiiUInput.BHeld)
			{
				Vector2 curForce = new Vector2(theRigidbody.velocity.x, theRigidbody.velocity.y + jumpForce* 3.2f * Time.fixedDeltaTime);
				theRigidbody.velocity = curForce;
				currentJumpTime += Time.fixedDeltaTime * 5f;
			}

			// Slam: at dt 0.02 about 1.26 is subtracted from vertical speed each step until
			// landing.
			if (isSmashingDown)
			{
				Vector2 curForce = new Vector2(theRigidbody.velocity.x, theRigidbody.velocity.y - jumpForce * 8f * Time.fixedDeltaTime);
				theRigidbody.velocity = curForce;
			}
		}
		else
		{
			// Landed and not rising: the jump timer resets, and hasJumped clears only when some
			// lift time has accumulated, so a jump pressed this frame is not cancelled before
			// takeoff.
			if (theRigidbody.velocity.y < 0.1f)
			{
				if (currentJumpTime > 0.04f)
					hasJumped = false;

				currentJumpTime = 0f;
			}
		}

		// Rising with no jump in progress, for example when pushed up by a platform, is treated as
		// grounded.
		if (theRigidbody.velocity.y > 0.01f && currentJumpTime == 0f && hasJumped == false)
		{
			grounded = true;
			anim.SetBool("Grounded", true);
		}
		
		// Ground speed 485 becomes 291 after the 0.6 scale below. In the air the value is changed
		// only while steering, so with no input it keeps last step's value and is scaled by 0.6
		// again each step.
		if (grounded == true)
		{
			momentum = 0;
			maxSpeed = 485f;
		}
		else
		{
			if (move > 0f)
			{
				momentum += 2.4f * Time.fixedDeltaTime;
				if (momentum > 0.4f)
				{
					momentum = 0.4f;
				}
				maxSpeed = 405f;
			}
			else if (move < 0f)
			{
				momentum -= 2.4f * Time.fixedDeltaTime;
				if (momentum < -0.4f)
				{
					momentum = -0.4f;
				}
				maxSpeed = 405f;
			}
		}
		
		// Only the side the body faces is probed, with a 0.43-unit ray on layer 0 alone.
		if (facingRight == true)
		{
			if (Physics.Raycast(transform.position, new Vector3(-1,0,0), 0.43f, 1 << 0))
			{
				touchingRightWall = true;
				touchingLeftWall = false;
			}
			else
			{
				touchingRightWall = false;
			}
		}
		else if (Physics.Raycast(transform.position, new Vector3(1,0,0), 0.43f, 1 << 0))
		{
			touchingLeftWall = true;
			touchingRightWall = false;
		}
		else
		{
			touchingLeftWall = false;
		}

		// Wedged between walls on both sides, no horizontal velocity is set this step.
		if (touchingLeftWall && touchingRightWall)
		{
			
		}
		else
		{
			maxSpeed *= .6f;
			
			// Pushing into the wall being touched replaces the push with a drift of 0.05 away from
			// it, so the body does not cling to the wall.
			if (move < 0 && touchingRightWall && facingRight)
			{
				theRigidbody.velocity = new Vector3(0.05f, theRigidbody.velocity.y, 0f);
			}
			else if (move > 0 && touchingLeftWall && !facingRight)
			{
				theRigidbody.velocity = new Vector3(-0.05f, theRigidbody.velocity.y, 0f);
			}
			else if (move != 0f)
			{
				// Example at dt 0.02 airborne with full momentum: (1 + 0.4) * 405 * 0.6 * 0.02 =
				// 6.8 units per second; on the ground with no momentum, 1 * 291 * 0.02 = 5.8.
				theRigidbody.velocity = new Vector3((move + momentum) * maxSpeed * Time.fixedDeltaTime, theRigidbody.velocity.y, 0f);
			}
			else
			{
				// With no input, airborne momentum keeps carrying the body.
				if(momentum != 0f)
				{
					theRigidbody.velocity = new Vector3((momentum) * maxSpeed * Time.fixedDeltaTime, theRigidbody.velocity.y, 0f);
				}
				else
				{
					theRigidbody.velocity = new Vector3(0, theRigidbody.velocity.y, 0f);
				}
			}
		}
		
		// Flips when the move direction opposes the current facing.
		if (move > 0 && facingRight == true)
		{
			
			flip();
		}
		else if (move < 0 && facingRight == false)
		{
		
			flip();
		}

		// Starts the footstep chain on the first grounded step with input; the chain clears
		// footstepsStarted when it ends.
		if (footstepsStarted == false)
		{
			if (grounded)
			{
				if (move != 0)
				{
					playFootstepSound();
					footstepsStarted = true;
				}
			}
		}
		if (GameManager.theGameManager.currentScene != 56)
			UpdateCamera();
	}

	/// <summary>
	/// Decides whether a shift in the given direction may start, plays the error sound once on
	/// refusal, and records the answer in isPlaneJumping for UpdateCurrentZPosition to act on. To
	/// escape obstructions it may also move the player by 0.2 units.
	/// </summary>
	private bool canPlaneShift(bool isUp)
	{
		bool shiftPermitted = true;
		
		// Scene 49 never allows a shift; scene 25 allows only down shifts and none in rapid
		// succession.
		if (GameManager.theGameManager.currentScene == 49)
		{
			shiftPermitted = false;
		}
		
		if (GameManager.theGameManager.currentScene == 25)
		{
			if (isUp)
			{
				shiftPermitted = false;
			}
		}
		
		if (GameManager.theGameManager.currentScene == 25)
		{
			if (rapidShift)
			{
				shiftPermitted = false;
			}
		}
		
		// Inside an anti field every AntiPlaneParticles object shows its error and the camera
		// shakes, on top of the refusal.
		if (isInAntiField == true)
		{
			AntiPlaneParticles[] antiParticles = FindObjectsOfType(typeof(AntiPlaneParticles)) as AntiPlaneParticles[];
			for (int i = 0; i < antiParticles.Length; i++)
			{
				antiParticles[i].antiShiftError();
			}
			
			theCameraShake.DoShortShake();
			shiftPermitted = false;
		}
		Collider[] blockCheckHits;
		Collider[] blockCheckHits2;
		
		// Probe radius depends on motion: 0.20 on the ground, 0.38 while rising faster than 0.1,
		// and 0.25 otherwise.
		if (grounded == true)
		{
			blockCheckHits = Physics.OverlapSphere(blockCheck.position, 0.20f, whatIsGround);
			blockCheckHits2 = Physics.OverlapSphere(blockCheck2.position, 0.20f, whatIsGround);
		}
		else
		{
			if (theRigidbody.velocity.y > 0.1f)
			{
				blockCheckHits = Physics.OverlapSphere(blockCheck.position, 0.38f, whatIsGround);
				blockCheckHits2 = Physics.OverlapSphere(blockCheck2.position, 0.38f, whatIsGround);
			}
			else
			{
				blockCheckHits = Physics.OverlapSphere(blockCheck.position, 0.25f, whatIsGround);
				blockCheckHits2 = Physics.OverlapSphere(blockCheck2.position, 0.25f, whatIsGround);
			}
		}
		// Tries nudging 0.2 up, down, right, then left, each tested with a 0.25 sphere; the first
		// clear spot moves the player and ends the search, and the shift is marked obstructed only
		// when all four overlap.
		if (blockCheckHits.Length > 0)
		{
			// Try moving up 0.2f
			Vector3 newCheckPosition = new Vector3(blockCheck.position.x, blockCheck.position.y + 0.2f, blockCheck.position.z);
			blockCheckHits = Physics.OverlapSphere(newCheckPosition, 0.25f, whatIsGround);
			if (blockCheckHits.Length == 0)
			{
				transform.position = new Vector3(transform.position.x, transform.position.y + 0.2f, transform.position.z);
			}
			// Now try moving down 0.2f
			if (blockCheckHits.Length > 0)
			{
				newCheckPosition = new Vector3(blockCheck.position.x, blockCheck.position.y - 0.2f, blockCheck.position.z);
				blockCheckHits = Physics.OverlapSphere(newCheckPosition, 0.25f, whatIsGround);
				if (blockCheckHits.Length == 0)
				{
					transform.position = new Vector3(transform.position.x, transform.position.y - 0.2f, transform.position.z);
				}
			}
			if (blockCheckHits.Length > 0)
			{
				// Try moving right 0.2f
				newCheckPosition = new Vector3(blockCheck.position.x + 0.2f, blockCheck.position.y, blockCheck.position.z);
				blockCheckHits = Physics.OverlapSphere(newCheckPosition, 0.25f, whatIsGround);
				if (blockCheckHits.Length == 0)
				{
					transform.position = new Vector3(transform.position.x + 0.2f, transform.position.y, transform.position.z);
				}
				// Now try moving left 0.2f
				if (blockCheckHits.Length > 0)
				{
					newCheckPosition = new Vector3(blockCheck.position.x - 0.2f, blockCheck.position.y, blockCheck.position.z);
					blockCheckHits = Physics.OverlapSphere(newCheckPosition, 0.25f, whatIsGround);
					if (blockCheckHits.Length == 0)
					{
						transform.position = new Vector3(transform.position.x - 0.2f, transform.position.y, transform.position.z);
					}
				}
			}
			
			if (blockCheckHits.Length > 0)
			{
				planeShiftDownBlocked = true;
			}
			else if (blockCheckHits.Length == 0)
			{
				planeShiftDownBlocked = false;
			}
		}
		else if (blockCheckHits.Length == 0)
		{
			planeShiftDownBlocked = false;
		}
		
		// Same nudge search around blockCheck2.
		if (blockCheckHits2.Length > 0)
		{
			// Try moving up 0.2f
			Vector3 newCheckPosition2 = new Vector3(blockCheck2.position.x, blockCheck2.position.y + 0.2f, blockCheck2.position.z);
			blockCheckHits2 = Physics.OverlapSphere(newCheckPosition2, 0.25f, whatIsGround);
			if (blockCheckHits2.Length == 0)
			{
				transform.position = new Vector3(transform.position.x, transform.position.y + 0.2f, transform.position.z);
			}
			// Now try moving down 0.2f
			if (blockCheckHits2.Length > 0)
			{
				newCheckPosition2 = new Vector3(blockCheck2.position.x, blockCheck2.position.y - 0.2f, blockCheck2.position.z);
				blockCheckHits2 = Physics.OverlapSphere(newCheckPosition2, 0.25f, whatIsGround);
				if (blockCheckHits2.Length == 0)
				{
					transform.position = new Vector3(transform.position.x, transform.position.y - 0.2f, transform.position.z);
				}
			}
			if (blockCheckHits2.Length > 0)
			{
				// Try moving right 0.2f
				newCheckPosition2 = new Vector3(blockCheck2.position.x + 0.2f, blockCheck2.position.y, blockCheck2.position.z);
				blockCheckHits2 = Physics.OverlapSphere(newCheckPosition2, 0.25f, whatIsGround);
				if (blockCheckHits2.Length == 0)
				{
					transform.position = new Vector3(transform.position.x + 0.2f, transform.position.y, transform.position.z);
				}
				// Now try moving left 0.2f
				if (blockCheckHits2.Length > 0)
				{
					newCheckPosition2 = new Vector3(blockCheck2.position.x - 0.2f, blockCheck2.position.y, blockCheck2.position.z);
					blockCheckHits2 = Physics.OverlapSphere(newCheckPosition2, 0.25f, whatIsGround);
					if (blockCheckHits2.Length == 0)
					{
						transform.position = new Vector3(transform.position.x - 0.2f, transform.position.y, transform.position.z);
					}
				}
			}
			
			if (blockCheckHits2.Length > 0)
			{
				planeShiftUpBlocked = true;
			}
			else if (blockCheckHits2.Length == 0)
			{
				planeShiftUpBlocked = false;
			}
		}
		else if (blockCheckHits2.Length == 0)
		{
			planeShiftUpBlocked = false;
		}
		
		// blockCheck2 obstructions refuse down shifts, blockCheck obstructions refuse up shifts.
		if (planeShiftUpBlocked == true)
		{
			if (isUp == false)
			{
				shiftPermitted = false;
			}
		}
		
		if (planeShiftDownBlocked == true)
		{
			if (isUp == true)
			{
				shiftPermitted = false;
			}
		}
		
		// At most one shift per landing; see planeJumpCount.
		if (planeJumpCount > 0)
		{
			shiftPermitted = false;
		}
		
		// Outside scene 25 the planes stop at -1 and 1.
		if (GameManager.theGameManager.currentScene != 25)
		{
			if (isUp && currentPlane == -1)
			{
				shiftPermitted = false;
			}
			
			if (!isUp && currentPlane == 1)
			{
				shiftPermitted = false;
			}
		}
		
		if (isPlaneJumping)
		{
			shiftPermitted = false;
		}
		
		if (GameManager.theGameManager.currentGameState != GameManager.gameState.STATE_PLAYING_LEVEL)
		{
			shiftPermitted = false;
		}
		
		// Plays only on the first refusal of a trigger hold, and not while an approved shift is
		// pending.
		if (errorSoundIsPlaying == false && !shiftPermitted && !isPlaneJumping && canPlayErrorSound)
		{
			errorSoundIsPlaying = true;
			playSoundEffect("ERROR (PLANE SHIFT)");
		}
		
		// Approval is stored here rather than acted on, so the shift happens on the next
		// z-snapping tick.
		if (shiftPermitted)
		{
			isPlaneJumping = true;
		}
		else
		{
			isPlaneJumping = false;
		}
		return shiftPermitted;
	}

	#region Shifting

	/// <summary>
	/// Draws the far clip closer for planes further back: 240, 220 and 200 for planes -1, 0 and 1,
	/// minus the depth gap between camera root and player. Example: plane 0 with root and player at
	/// the same z gives 220. The listed scenes keep their existing far clip.
	/// </summary>
	void updateCameraClipping()
	{
		if (GameManager.theGameManager.currentScene != 7 && GameManager.theGameManager.currentScene != 54 && GameManager.theGameManager.currentScene != 55 && GameManager.theGameManager.currentScene != 56 && GameManager.theGameManager.currentScene != 8)
		{
			switch (currentPlane)
			{
				case -1:
					playerCamera.farClipPlane = 240 - (cameraRoot.transform.position.z - transform.position.z);
					break;
					
				case 0:
					playerCamera.farClipPlane = 220 - (cameraRoot.transform.position.z - transform.position.z);
					break;
					
				case 1:
					playerCamera.farClipPlane = 200 - (cameraRoot.transform.position.z - transform.position.z);
					break;
					
				default:
					break;
			}
		}
	}
		
	/// <summary>
	/// Loop running about every 0.015 s: snaps z to the current plane's depth when off by more than
	/// 0.05, then carries out any approved shift. A shift changes currentPlane only, so the z snap
	/// lands on the following tick.
	/// </summary>
	private System.Collections.IEnumerator UpdateCurrentZPosition()
	{
		yield return new WaitForSeconds(0.015f);
		if (canUpdateZ == true)
		{
			Vector3 theNewPosition = transform.position;
			// Default depth, kept only in scene 25 (where the sign is then reversed) or when the
			// plane index falls outside -1 to 1.
			theNewPosition.z = planeJumpDistance * currentPlane;
			
			if(GameManager.theGameManager.currentScene == 25)
			{
				theNewPosition.z = -planeJumpDistance * currentPlane;
			}
			else
			{
				// Near planes sit at +planeJumpDistance, 0 and -planeJumpDistance; far planes at
				// -100, -120 and -140.
				switch (currentPlane)
				{
					case -1:
						if (!isInFarLayer)
						{
							theNewPosition.z = planeJumpDistance;
						}
						else
						{
							theNewPosition.z = -100;
						}
						break;
					case 0:
						if (!isInFarLayer)
						{
							theNewPosition.z = 0;
						}
						else
						{
							theNewPosition.z = -120;
						}
						break;
					case 1:
						if (!isInFarLayer)
						{
							theNewPosition.z = -planeJumpDistance;
						}
						else
						{
							theNewPosition.z = -140;
						}
						break;
					default:
						break;
				}
			}
				
			if (transform.localPosition.z - theNewPosition.z > 0.05f || transform.localPosition.z - theNewPosition.z < -0.05f)
			{
				transform.localPosition = theNewPosition;
			}

			if (isPlaneJumping)
			{
				// The animator flag is cleared again by planeTimer 0.16 s later.
				anim.SetBool("Planeshift", true);
				StartCoroutine("planeTimer");
				planeshift(planeJumpingUp);
				isPlaneJumping = false;
			}
		}

		StartCoroutine("UpdateCurrentZPosition");
	}
		
#endregion

/// <summary>
/// Adds jump speed to the current vertical speed when grounded or within the canJump grace after
/// leaving the ground.
/// </summary>
void Jump()
{		
	// A press while rising between 0.89 and 1.4 is ignored.
	if (theRigidbody.velocity.y > 0.89f && theRigidbody.velocity.y < 1.4f)
	{
		return;
	}

	if (canJump == false)
	{
		return;
	}
	// The empty branch lets an airborne press through while the grace window still holds canJump
	// true.
	if (grounded == false && canJump == true)
	{
	}
	else if(grounded == false)
	{
		return;
	}
	
	// Example: standing with vertical speed 0 and jumpForce 7.85 gives 7.85; already rising at 3
	// gives 3 + 0.6 * 7.85 = 7.71.
	Vector2 curForce = new Vector2(theRigidbody.velocity.x, theRigidbody.velocity.y + jumpForce);

	if(theRigidbody.velocity.y > 1.4f)
	{
		curForce = new Vector2(theRigidbody.velocity.x, theRigidbody.velocity.y + jumpForce * .6f);
	}

	theRigidbody.velocity = curForce;

	// 2 jump sounds, one normal and one underwater level
	if (GameManager.theGameManager.currentScene == 30)
	{
		// The underwater sound uses a 7.8 line, slightly below the 8 used for entering the water.
		if (transform.position.y <= 7.8f)
		{
			playSoundEffect("JUMP (UNDERWATER)");
		}
		else
		{
			playSoundEffect("JUMP2");
		}
	}
	else
	{
		playSoundEffect("JUMP2");
	}

	hasJumped = true;
	jumpCount++;
}

/// <summary>
/// Applies an approved shift: moves the plane index one step, plays the shift clip pitched by
/// plane, starts the camera zoom phase, suspends gravity briefly in the air and sets short lockouts
/// on saving and checkpoints.
/// </summary>
void planeshift(bool isUp)
{	
	// Locks further shifts until FixedUpdate sees a landing with both triggers released.
	planeJumpCount = 1;

	// A checkpoint probe started before the shift is dropped; shiftCheckpointCounter re-arms
	// probing 0.65 s later.
	StopCoroutine("updateCheckpointCounter");
	StartCoroutine("shiftCheckpointCounter");
	
	if (isUp)
	{
		// Up lowers the index; pitch then rises toward plane -1 (1.1) and falls toward plane 1
		// (0.9).
		if (currentPlane > -1 || GameManager.theGameManager.currentScene == 25)
		{
			currentPlane--;

			if (currentPlane == 0)
			{
				theAudio.pitch = 1f;
			}
			if (currentPlane == -1)
			{
				theAudio.pitch = 1.1f;
			}
			if (currentPlane == 1)
			{
				theAudio.pitch = 0.9f;
			}

			theAudio.PlayOneShot(planeShiftClip1, 0.9f * MusicManager.theMusicManager.maxSFXVolume);
		}
	}
	else
	{
		if (currentPlane < 1 || GameManager.theGameManager.currentScene == 25)
		{
			currentPlane++;

			if (currentPlane == 0)
			{
				theAudio.pitch = 1f;
			}
			if (currentPlane == -1)
			{
				theAudio.pitch = 1.1f;
			}
			if (currentPlane == 1)
			{
				theAudio.pitch = 0.9f;
			}

			theAudio.PlayOneShot(planeShiftClip1, 0.9f * MusicManager.theMusicManager.maxSFXVolume);
		}
	}

	// If a zoom-in is already running it keeps going at speed 1300; otherwise a zoom-out begins.
	// updatePlaneshiftZoom reads these flags.
	if (isZoomingIn == true)
	{
		isZoomingOut = false;
		isZoomingIn = true;
		Time.timeScale = 1f;
		zoomSpeed = 1300f;
	}
	else
	{
		isZoomingOut = true;
		isZoomingIn = false;
		Time.timeScale = 1f;
	}
	
	// Lifts the body 0.05 so that it is not embedded in the floor of the new plane.
	transform.position = new Vector3(transform.position.x, transform.position.y + 0.05f, transform.position.z);

	// In the air the fall is cancelled and gravity suspended; otherShiftTimer restores gravity
	// after 0.065 s.
	if (!grounded)
	{
		theRigidbody.velocity = new Vector3(theRigidbody.velocity.x, 0f, 0f);
		theRigidbody.useGravity = false;
	}

	// Shifts less than 0.3 s apart count as rapid, which scene 25 refuses.
	if (timeSinceShift < .3f)
	{
		rapidShift = true;
	}
	else
	{
		rapidShift = false;
	}
	timeSinceShift = 0f;

	StopCoroutine("planeShiftZoomIn");
	StopCoroutine("planeShiftZoomOut");

	// Saving and checkpointing wait 0.75 s after a shift.
	canSavePosition = false;
	StartCoroutine("canSaveTimer");
	StartCoroutine("otherShiftTimer");
	isShifting = true;

	// Restarting the timer extends the 5-second colour window from this shift.
	blockUpdateColours = true;
	StopCoroutine("blockTimer");
	StartCoroutine("blockTimer");
}

/// <summary>
/// Ends the window started by Start, planeshift or superShiftZoomOut; stopping it by name and
/// restarting resets the full 5 s.
/// </summary>
System.Collections.IEnumerator blockTimer()
{
	yield return new WaitForSeconds(5f);
	blockUpdateColours = false;
}

/// <summary>
/// Plays a clip loaded by name from Resources under the SFX folder, with pitch randomised to
/// between 0.95 and 1.10, then adjusted per clip. Volume is scaled by the music manager's SFX
/// maximum.
/// </summary>
public void playSoundEffect(string audioFile)
{
	float volume = 0.7f;
	theAudio.pitch = 0.95f + 0.15f * UnityEngine.Random.value;

	switch(audioFile)
	{
		case "SHIFT":
		case "PlaneJumpSound2":
			theAudio.pitch = 0.75f + 0.15f * UnityEngine.Random.value;;
			volume = 0.6f;
			break;
		case "JUMP":
			volume = 0.25f;
			theAudio.pitch = 0.75f + 0.15f * UnityEngine.Random.value;
			break;
		case "LandDirt":
			// Landings in the first 1.2 s are silent and leave jumpCount untouched.
			if (Time.timeSinceLevelLoad < 1.2f)
			{
				return;
			}
			jumpCount = 0;
			volume = 0.2f;
			// A slam landing plays Crash1 instead, shakes the camera, ends the slam and adds 5
			// upward speed to every grounded WanderingCharacter whose z equals the player's
			// exactly.
			if (isSmashingDown == true)
			{
				audioFile = "Crash1";
				theCameraShake.DoShortShake();
				isSmashingDown = false;

				WanderingCharacter[] enemies = FindObjectsOfType<WanderingCharacter>();
				for (int i = 0; i < enemies.Length; i++)
				{
					if (enemies[i].grounded)
					{
						if (enemies[i].transform.position.z == transform.position.z)
						{
							enemies[i].GetComponent<Rigidbody>().velocity = new Vector3(enemies[i].GetComponent<Rigidbody>().velocity.x, enemies[i].GetComponent<Rigidbody>().velocity.y + 5f, 0);
						}
					}
				}

				volume = 0.35f;
				theAudio.pitch = 0.6f;
			}

			landingSoundVolume = 0.2f;
			break;
		case "Crash1":
			theCameraShake.DoShortShake();
			isSmashingDown = false;
			volume = 0.45f;
			theAudio.pitch = 0.6f;
			landingSoundVolume = 0.2f;
			break;
		default:
			volume = 0.7f;
			break;
	}

	string ppsAudioClip = "PonchoAssets/Sound/SFX/" + audioFile;
	AudioClip theAudioClip = Resources.Load(ppsAudioClip, typeof(AudioClip)) as AudioClip;

	theAudio.PlayOneShot(theAudioClip, volume * MusicManager.theMusicManager.maxSFXVolume);
}



/// <summary>
/// Plays one footstep and, while the body moves horizontally on the ground, schedules the next
/// through MakeFootstepSound; otherwise clears footstepsStarted so FixedUpdate can start a new
/// chain.
/// </summary>
private void playFootstepSound()
{
	theAudio.volume = 1f;

	string ppsAudioClip = "PonchoAssets/Sound/SFX/walkDirt";
	AudioClip theAudioClip = Resources.Load(ppsAudioClip, typeof(AudioClip)) as AudioClip;
	theAudio.PlayOneShot(theAudioClip, 0.375f * MusicManager.theMusicManager.maxSFXVolume);

	// The pitch is changed after the clip starts, so it applies to the next sound this source
	// plays.
	theAudio.pitch = 0.95f + 0.15f * UnityEngine.Random.value;

	if (theRigidbody.velocity.x != 0)
	{
		if (grounded)
		{
			StartCoroutine("MakeFootstepSound");
		}
		else
		{
			footstepsStarted = false;
		}
	}
	else
	{
		footstepsStarted = false;
	}
}

/// <summary>
/// Next footstep 0.27 s later, but only if the body still moves horizontally on the ground and the
/// horizontal axis is non-zero; otherwise the chain ends.
/// </summary>
private IEnumerator MakeFootstepSound()
{		
	yield return new WaitForSeconds(0.27f);

	if(theRigidbody.velocity.x != 0)
	{
		if (grounded)
		{
			if(Input.GetAxis("Horizontal") != 0)
				playFootstepSound();
			else
				footstepsStarted = false;
		}
		else
		{
			footstepsStarted = false;
		}
	}
	else
	{
		footstepsStarted = false;
	}
}


/// <summary>
/// Mirrors the whole object, children included, by negating the x scale.
/// </summary>
private void flip()
{
	facingRight = !facingRight;
	Vector3 theScale = transform.localScale;
	theScale.x *= -1;
	transform.localScale = theScale;
}

/// <summary>
/// After deathTime, stops z snapping (canShiftAfterDeath restores it 0.3 s after respawn), shows
/// the sprite and respawns.
/// </summary>
public System.Collections.IEnumerator startDeathCounter()
{
	yield return new WaitForSeconds(deathTime);
	canUpdateZ = false;
	GetComponent<SpriteRenderer>().enabled = true;
	
	death();
	deathTime = 0.7f;
}
	
	/// <summary>
	/// After 2.4 s, sets the entry point and next scene and moves currentGameState to the following
	/// enum value.
	/// </summary>
	private System.Collections.IEnumerator startForestStartCounter()
	{
		yield return new WaitForSeconds(2.4f);
		GameManager theGameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
		theGameManager.ponchoEntryPosition = new Vector3(0f, 1f, 0f);
		theGameManager.nextScene = 9;
		theGameManager.currentGameState++;
	}
	
	private System.Collections.IEnumerator deathTimer()
	{
		yield return new WaitForSeconds(1.0f);
		updateDeathTimer = true;
	}
	
	/// <summary>
	/// Ends the Planeshift animation flag and re-arms the death timer.
	/// </summary>
	private System.Collections.IEnumerator planeTimer()
	{
		yield return new WaitForSeconds(0.16f);
		anim.SetBool("Planeshift", false);
		updateDeathTimer = true;
	}

	/// <summary>
	/// Two-phase dolly zoom driven by planeshift's flags. Out: speed grows by 10000 per second up
	/// to 800 (about 0.08 s) and distance grows by half the speed per second. Then in: speed falls
	/// by 10000 per second, so the distance slows, reverses and shrinks until it is within 1 of the
	/// resting distance, where it snaps and stops.
	/// </summary>
	void updatePlaneshiftZoom()
	{
		// Zoom out
		if (isZoomingOut == true && isZoomingIn == false)
		{
			// Initial hop
			if (isZoomingIn == false)
			{
				zoomSpeed += 10000f * Time.deltaTime;
				if (zoomSpeed >= 800f)
				{
					zoomSpeed = 800f;
				}
				cameraDistance += zoomSpeed * Time.deltaTime * .5f;
				playerCamera.fieldOfView = FOVForHeightAndDistance((float)initHeightAtDist, cameraDistance);
				playerCamera.transform.localPosition = new Vector3(0, cameraHeightOffset, -cameraDistance);
			}

			if (zoomSpeed >= 800f)
			{
				isZoomingIn = true;
				isZoomingOut = false;
				zoomSpeed = 800f;
			}
		}
		// Zoom in
		else if (isZoomingOut == false && isZoomingIn == true)
		{
			// Initial hop
			if (cameraDistance < origCameraDistance + 1f)
			{
				cameraDistance = origCameraDistance;
				zoomSpeed = 0f;
				isZoomingIn = false;
				playerCamera.fieldOfView = FOVForHeightAndDistance((float)initHeightAtDist, cameraDistance);
				playerCamera.transform.localPosition = new Vector3(0, cameraHeightOffset, -cameraDistance);
			}

			if (isZoomingIn)
			{
				float zoomBackSpeed = 0.5f;
				zoomSpeed -= 10000f * Time.deltaTime;
				cameraDistance += zoomSpeed * (Time.deltaTime * zoomBackSpeed);
				playerCamera.fieldOfView = FOVForHeightAndDistance((float)initHeightAtDist, cameraDistance);
				playerCamera.transform.localPosition = new Vector3(0, cameraHeightOffset, -cameraDistance);
			}
		}
		else
		{
			zoomSpeed = 0;
		}
		
		// Distance is held between the resting distance and 2500.
		if (cameraDistance > 2500f)
		{
			cameraDistance = 2500f;
		}
		if (cameraDistance < origCameraDistance)
		{
			cameraDistance = origCameraDistance;
		}
	}

	/// <summary>
	/// Pulls the camera back in to 60. Each frame lerps from the current distance, so the approach
	/// speeds up as t grows; under 63 it snaps to 60. It ends by turning off the super-shifter
	/// follow and returning to idle.
	/// </summary>
	public System.Collections.IEnumerator superShiftZoomOut()
	{
		float aTime = 2.05f;
		
		blockUpdateColours = true;
		StartCoroutine("blockTimer");
		
		float t = 0;
		while (t < 1.0f)
		{
			if (cameraDistance < 63f) {
				cameraDistance = 60f;
				playerCamera.fieldOfView = FOVForHeightAndDistance((float)initHeightAtDist, cameraDistance);
				playerCamera.transform.localPosition = new Vector3(0, cameraHeightOffset, -cameraDistance);
				break;
			}
			
			// The field of view uses last frame's distance, so it trails by one frame; the lines
			// after the loop resynchronise it.
			playerCamera.fieldOfView =  FOVForHeightAndDistance((float)initHeightAtDist, cameraDistance);
			cameraDistance = Mathf.Lerp(cameraDistance, 60f, t);
			playerCamera.transform.localPosition = new Vector3(0, cameraHeightOffset, -cameraDistance);
			yield return null;
			t += Time.deltaTime / aTime;
		}
		cameraDistance = 60f;
		playerCamera.fieldOfView =  FOVForHeightAndDistance((float)initHeightAtDist, cameraDistance);
		playerCamera.transform.localPosition = new Vector3(0, cameraHeightOffset, -cameraDistance);
		usingSuperShifter = false;
		currentPonchoState = ponchoState.STATE_IDLE;
	}

	/// <summary>
	/// Pushes the camera out to 6000, then flips between the near and far layer, teleports the body
	/// to z -100 or 20, and starts superShiftZoomOut. Because each frame lerps from the current
	/// distance, the 5830 cut-off comes much sooner than the 80.35 time base suggests.
	/// </summary>
	public System.Collections.IEnumerator superShiftZoom()
	{
		float aTime = 80.35f;

		usingSuperShifter = true;

		float t = 0;
		while (t < 1.0f)
		{
			if (cameraDistance > 5830f) {
				cameraDistance = 6000f;
				playerCamera.fieldOfView = FOVForHeightAndDistance((float)initHeightAtDist, cameraDistance);
				playerCamera.transform.localPosition = new Vector3(0, cameraHeightOffset, -cameraDistance);
				break;
			}
			
			playerCamera.fieldOfView = FOVForHeightAndDistance((float)initHeightAtDist, cameraDistance);
			cameraDistance = Mathf.Lerp(cameraDistance, 6000f, t);
			playerCamera.transform.localPosition = new Vector3(0, cameraHeightOffset, -cameraDistance);
			yield return null;
			t += Time.deltaTime / aTime;
		}
		cameraDistance = 6000f;
		playerCamera.fieldOfView =  FOVForHeightAndDistance((float)initHeightAtDist, cameraDistance);
		playerCamera.transform.localPosition = new Vector3(0, cameraHeightOffset, -cameraDistance);
		
		isInFarLayer = !isInFarLayer;

		StartCoroutine("superShiftZoomOut");

		if (isInFarLayer)
		{
			transform.position = new Vector3(transform.position.x, transform.position.y, -100f);
		}
		else
		{
			transform.position = new Vector3(transform.position.x, transform.position.y, 20f);
		}
	}

	/// <summary>
	/// Zooms to 45 on a fixed 1.35 time base, whatever aTime is passed, after stopping the other
	/// shift zooms.
	/// </summary>
	private System.Collections.IEnumerator planeShiftZoomOut(float aTime, bool buttonPressed)
	{
		aTime = 1.35f;
			
		StopCoroutine("planeShiftZoomIn");
		StopCoroutine("planeShiftZoomInSmall");
		StopCoroutine("planeShiftZoomOutSmall");
		
		float t = 0;
		while (t < 1.0f)
		{
			if (cameraDistance < 45.3f) {
				cameraDistance = 45f;
				playerCamera.fieldOfView = FOVForHeightAndDistance((float)initHeightAtDist, cameraDistance);
				playerCamera.transform.localPosition = new Vector3(0, cameraHeightOffset, -cameraDistance);
				break;
			}
			
			playerCamera.fieldOfView =  FOVForHeightAndDistance((float)initHeightAtDist, cameraDistance);
			cameraDistance = Mathf.Lerp(cameraDistance, 45f, t);
			playerCamera.transform.localPosition = new Vector3(0, cameraHeightOffset, -cameraDistance);
			yield return null;
			t += Time.deltaTime / aTime;
		}
		cameraDistance = 45;
		playerCamera.fieldOfView =  FOVForHeightAndDistance((float)initHeightAtDist, cameraDistance);
		playerCamera.transform.localPosition = new Vector3(0, cameraHeightOffset, -cameraDistance);
	}
	
	/// <summary>
	/// Pulls out toward 10000 on a 17.15 time base; once past 1890 it clears shiftViewActive, which
	/// gives control back.
	/// </summary>
	private System.Collections.IEnumerator planeShiftZoomIn(float aTime)
	{
		aTime = 17.15f;
		
		StopCoroutine("planeShiftZoomOut");
		
		float t = 0;
		while (t < 1.0f)
		{
			if(cameraDistance > 9890f)
				break;
			
			if(cameraDistance > 1890f)
				shiftViewActive = false;
			
			playerCamera.fieldOfView =  FOVForHeightAndDistance((float)initHeightAtDist, cameraDistance);
			cameraDistance = Mathf.Lerp(cameraDistance, 10000f, t);
			playerCamera.transform.localPosition = new Vector3(0, cameraHeightOffset, -cameraDistance);
			yield return null;
			t += Time.deltaTime / aTime;
		}
		StopCoroutine("planeShiftZoomOut");

		cameraDistance = 10000f;
		playerCamera.fieldOfView =  FOVForHeightAndDistance((float)initHeightAtDist, cameraDistance);
		playerCamera.transform.localPosition = new Vector3(0, cameraHeightOffset, -cameraDistance);
	}

	/// <summary>
	/// Zooms to 100 on a time base of 1; used by the scene 19 loop.
	/// </summary>
	private System.Collections.IEnumerator planeShiftZoomOutSmall(float aTime, bool buttonPressed)
	{
		aTime = 1f;

		float t = 0;
		while (t < 1.0f)
		{
			if (cameraDistance < 102f) {
				cameraDistance = 100;
				playerCamera.fieldOfView = FOVForHeightAndDistance((float)initHeightAtDist, cameraDistance);
				playerCamera.transform.localPosition = new Vector3(0, cameraHeightOffset, -cameraDistance);
				break;
			}
			
			playerCamera.fieldOfView =  FOVForHeightAndDistance((float)initHeightAtDist, cameraDistance);
			cameraDistance = Mathf.Lerp(cameraDistance, 100f, t);
			playerCamera.transform.localPosition = new Vector3(0, cameraHeightOffset, -cameraDistance);
			yield return null;
			t += Time.deltaTime / aTime;
		}
		cameraDistance = 100;
		playerCamera.fieldOfView =  FOVForHeightAndDistance((float)initHeightAtDist, cameraDistance);
		playerCamera.transform.localPosition = new Vector3(0, cameraHeightOffset, -cameraDistance);
	}
	
	/// <summary>
	/// Zooms out to 1000, then clears isShifting.
	/// </summary>
	private System.Collections.IEnumerator planeShiftZoomInSmall(float aTime)
	{
		aTime = 1f;
		
		float t = 0;
		while (t < 1.0f)
		{
			if(cameraDistance > 998f)
				break;
			
			playerCamera.fieldOfView =  FOVForHeightAndDistance((float)initHeightAtDist, cameraDistance);
			cameraDistance = Mathf.Lerp(cameraDistance, 1000f, t);
			playerCamera.transform.localPosition = new Vector3(0, cameraHeightOffset, -cameraDistance);
			yield return null;
			t += Time.deltaTime / aTime;
		}
		cameraDistance = 1000;
		playerCamera.fieldOfView =  FOVForHeightAndDistance((float)initHeightAtDist, cameraDistance);
		playerCamera.transform.localPosition = new Vector3(0, cameraHeightOffset, -cameraDistance);
		isShifting = false;
	}
	
	/// <summary>
	/// Brings the camera in toward 280 and down toward height 1 while keeping the framed height; it
	/// stops once under 281.
	/// </summary>
	public System.Collections.IEnumerator cameraSceneZoom()
	{
		float aTime = 325f;
		
		float t = 0;
		while (t < 1.0f)
		{
			if (cameraDistance < 281f)
				break;

			cameraDistance = Mathf.Lerp(cameraDistance, 280f, t);
			cameraHeightOffset = Mathf.Lerp(cameraHeightOffset, 1f, t);
			playerCamera.transform.localPosition = new Vector3(0, cameraHeightOffset, -cameraDistance);
			playerCamera.fieldOfView = FOVForHeightAndDistance((float)initHeightAtDist, cameraDistance);
			yield return null;
			t += Time.deltaTime / aTime;
		}
	}
	
	/// <summary>
	/// Stops cameraSceneZoom and pulls out toward 2500 with the framed height kept.
	/// </summary>
	private System.Collections.IEnumerator cameraSceneZoomOut()
	{
		StopCoroutine("cameraSceneZoom");

		float aTime = 1205f;
		
		float t = 0;
		while (t < 1.0f)
		{
			if(cameraDistance > 2495f)
				break;
			
			cameraDistance = Mathf.Lerp(cameraDistance, 2500f, t);
			playerCamera.transform.localPosition = new Vector3(0, cameraHeightOffset, -cameraDistance);
			playerCamera.fieldOfView = FOVForHeightAndDistance((float)initHeightAtDist, cameraDistance);
			yield return null;
			t += Time.deltaTime / aTime;
		}
	}

	/// <summary>
	/// Moves out toward 980 without touching the field of view, so the visible height grows. It
	/// then recaptures that height as the new baseline, so the cameraSceneZoom it starts keeps the
	/// wider view.
	/// </summary>
	public System.Collections.IEnumerator cameraSceneZoomOutNoPerspective()
	{
		float aTime = 2200f;

		float t = 0;
		while (t < 1.0f)
		{
			if(cameraDistance > 968f)
				break;

			cameraDistance = Mathf.Lerp(cameraDistance, 980f, t);
			playerCamera.transform.localPosition = new Vector3(0, cameraHeightOffset, -cameraDistance);
			yield return null;
			t += Time.deltaTime / aTime;
		}
		initHeightAtDist = FrustumHeightAtDistance(cameraDistance);

		StartCoroutine("cameraSceneZoom");
	}

	/// <summary>
	/// Intro pull-back from 5 to about 60 with a fixed field of view. Example at 60 fps: t gains
	/// 1/12000 per frame and the 55-unit gap shrinks by (1 - t) each frame, so it drops under 1
	/// after about 310 frames, roughly 5.2 s.
	/// </summary>
	public System.Collections.IEnumerator cameraSceneZoomOutGameStart()
	{
		float aTime = 200f;

		cameraHeightOffset = 0f;

		float t = 0;
		while (t < 1.0f)
		{
			if (cameraDistance > 59f) {
				break;
			}

			cameraDistance = Mathf.Lerp(cameraDistance, 60f, t);
			cameraHeightOffset = Mathf.Lerp(cameraHeightOffset, 1.6f, t);
			playerCamera.transform.localPosition = new Vector3(0, cameraHeightOffset, -cameraDistance);
			yield return null;
			t += Time.deltaTime / aTime;
		}

		cameraHeightOffset = 1.6f;

		// The height at the final distance with the unchanged field of view becomes the baseline
		// for later zooms.
		initHeightAtDist = FrustumHeightAtDistance(cameraDistance);
		

		// Reset the camera limits
		maxCameraY = cameraRoot.transform.position.y + 1.8f;
		minCameraY = cameraRoot.transform.position.y - 1.8f;
		maxCameraX = cameraRoot.transform.position.x + 1.8f;
		minCameraX = cameraRoot.transform.position.x - 1.8f;
	}

	/// <summary>
	/// Lerps toward 50 with no early exit, so the loop runs until t reaches 1, about 200 s of
	/// frames.
	/// </summary>
	public System.Collections.IEnumerator cameraSceneZoomTeleporter()
	{
		float aTime = 200f;
		
		float t = 0;
		while (t < 1.0f)
		{
			cameraDistance = Mathf.Lerp(cameraDistance, 50f, t);
			playerCamera.transform.localPosition = new Vector3(0, cameraHeightOffset, -cameraDistance);
			yield return null;
			t += Time.deltaTime / aTime;
		}
	}

	/// <summary>
	/// After 4 s, lowers the raised camera toward 1.6, stopping under 1.7, then fades the music
	/// muted in Start back in.
	/// </summary>
	public System.Collections.IEnumerator cameraSceneZoomGameStart()
	{
		yield return new WaitForSeconds(4f);

		float aTime = 240f;
		
		float t = 0;
		while (t < 1.0f)
		{
			if (cameraHeightOffset < 1.7f) {
				break;
			}
			
			cameraHeightOffset = Mathf.Lerp(cameraHeightOffset, 1.6f, t);
			playerCamera.transform.localPosition = new Vector3(0, cameraHeightOffset, -cameraDistance);
			yield return null;
			t += Time.deltaTime / aTime;
		}
		
		cameraHeightOffset = 1.6f;
		playerCamera.transform.localPosition = new Vector3(0, cameraHeightOffset, -cameraDistance);
		StartCoroutine (MusicManager.theMusicManager.fadeMusicInEnum ());
	}

	/// <summary>
	/// Repeats the scene 30 water entry and exit check 0.1 s later, restarting itself only when the
	/// water state changes.
	/// </summary>
	private System.Collections.IEnumerator waterZoomWait()
	{
		yield return new WaitForSeconds(.1f);

		if (transform.position.y <= 8f && Time.timeSinceLevelLoad > 7f)
		{
			if (theRigidbody.velocity.y < 0f)
			{
				if (!isInWater)
				{
					StartCoroutine(waterZoomWait());
					theRigidbody.velocity = new Vector3(theRigidbody.velocity.x, 0f, 0f);
					StopCoroutine("planeShiftZoomInWater");
					StopCoroutine("planeShiftZoomOutWater");
					StartCoroutine("planeShiftZoomInWater");
					isInWater = true;
					Physics.gravity = new Vector3(0, -7.5f, 0);
					jumpForce = 3.2f;
				}
			}
		}
		
		if (transform.position.y > 8f)
		{
			if (theRigidbody.velocity.y > 1f)
			{
				if (isInWater)
				{
					StartCoroutine(waterZoomWait());
					StopCoroutine("planeShiftZoomInWater");
					StopCoroutine("planeShiftZoomOutWater");
					StartCoroutine("planeShiftZoomOutWater");
					isInWater = false;
					Physics.gravity = new Vector3(0, -33.0F, 0);
					theRigidbody.velocity = new Vector3(theRigidbody.velocity.x, theRigidbody.velocity.y + 7.5f, 0f);
					jumpForce = 7.85f;
				}
			}
		}
	}

	/// <summary>
	/// Zooms in toward 90 for the X-held view; it stops at under 94 or as soon as X is released.
	/// </summary>
	private System.Collections.IEnumerator planeShiftZoomOutWater()
	{
		float aTime = 3f;
		currentlyWaterZooming = true;

		float t = 0;
		while (t < 1.0f)
		{
			if (cameraDistance < 94f) {
				cameraDistance = 90;
				playerCamera.fieldOfView = FOVForHeightAndDistance((float)initHeightAtDist, cameraDistance);
				playerCamera.transform.localPosition = new Vector3(0, cameraHeightOffset, -cameraDistance);
				break;
			}

			if (WiiUInput.xReleased)
			{
				currentlyWaterZooming = false;
				break;
			}
			
			playerCamera.fieldOfView =  FOVForHeightAndDistance((float)initHeightAtDist, cameraDistance);
			cameraDistance = Mathf.Lerp(cameraDistance, 90f, t);
			playerCamera.transform.localPosition = new Vector3(0, cameraHeightOffset, -cameraDistance);
			yield return null;
			t += Time.deltaTime / aTime;
		}
	}
	
	/// <summary>
	/// Zooms out toward 1000; pressing X while grounded stops it and marks the close view as
	/// active.
	/// </summary>
	private System.Collections.IEnumerator planeShiftZoomInWater()
	{
		float aTime = 3f;
		currentlyWaterZooming = false;

		float t = 0;
		while (t < 1.0f)
		{
			if (cameraDistance > 990f) {
				cameraDistance = 1000;
				playerCamera.fieldOfView = FOVForHeightAndDistance((float)initHeightAtDist, cameraDistance);
				playerCamera.transform.localPosition = new Vector3(0, cameraHeightOffset, -cameraDistance);
				break;
			}

			if (WiiUInput.xPressed && grounded)
			{
				currentlyWaterZooming = true;
				break;
			}
			
			playerCamera.fieldOfView =  FOVForHeightAndDistance((float)initHeightAtDist, cameraDistance);
			cameraDistance = Mathf.Lerp(cameraDistance, 1000f, t);
			playerCamera.transform.localPosition = new Vector3(0, cameraHeightOffset, -cameraDistance);
			yield return null;
			t += Time.deltaTime / aTime;
		}
	}

	#region Death

	/// <summary>
	/// Respawns the player: picks a checkpoint, nudges it onto ground, sets the layer, re-applies
	/// the scene 30 water state, restores the checkpoint plane and clears shift state.
	/// </summary>
	public void death()
	{
		theRigidbody.velocity = new Vector3 (0, 0, 0);
		
		Vector3 deathPosition;

		// Last attempt to give players the furthest checkpoint without too many complications
		if (timeSinceLastDeath < 1f && Vector3.Distance(checkPointPosition, prevCheckPointPosition) > 2f)
		{
			checkPointPosition = prevCheckPointPosition;
			deathPosition = checkPointPosition;
		}
		else if (timeSinceLastDeath < 1f && Vector3.Distance(checkPointPosition, prevCheckPointPosition2) > 2f)
		{
			checkPointPosition = prevCheckPointPosition2;
			deathPosition = checkPointPosition;
		}
		else if (timeSinceLastDeath < 1f && Vector3.Distance(checkPointPosition, prevCheckPointPosition3) > 2f || GameManager.theGameManager.currentScene == 19)
		{
			checkPointPosition = prevCheckPointPosition3;
			deathPosition = checkPointPosition;
		}
		else if (timeSinceLastDeath < 1f && Vector3.Distance(checkPointPosition, prevCheckPointPosition4) > 2f || GameManager.theGameManager.currentScene == 19)
		{
			checkPointPosition = prevCheckPointPosition4;
			deathPosition = checkPointPosition;
		}
		else if (timeSinceLastDeath < .8f || GameManager.theGameManager.currentScene == 19)
		{
			checkPointPosition = originalStartingPosition;
			deathPosition = checkPointPosition;
		}
		else
		{
			deathPosition = checkPointPosition;
		}
		
		// With no ground within 0.65 below, the spawn moves 0.3 along x, toward +x when facing
		// right.
		if (facingRight)
		{
			if(!Physics.Raycast(deathPosition, new Vector3(0.0f, -1.0f, 0.0f), 0.65f, whatIsGround))
			{
				deathPosition = new Vector3(deathPosition.x + 0.3f, deathPosition.y, deathPosition.z);
			}
		}
		else
		{
			if (!Physics.Raycast(deathPosition, new Vector3(0.0f, -1.0f, 0.0f), 0.65f, whatIsGround))
			{
				deathPosition = new Vector3(deathPosition.x - 0.3f, deathPosition.y, deathPosition.z);
			}
		}

		// Layer follows the respawn depth, with -40 as the boundary.
		if (deathPosition.z > -40)
		{
			isInFarLayer = false;
		}
		else
		{
			isInFarLayer = true;
		}

		transform.position = deathPosition;

		if (GameManager.theGameManager.currentScene == 30)
		{
			if (transform.position.y <= 8f)
			{
				if (!isInWater)
				{
					theRigidbody.velocity = new Vector3(theRigidbody.velocity.x, -.1f, 0f);
					StopCoroutine("planeShiftZoomInWater");
					StopCoroutine("planeShiftZoomOutWater");
					StartCoroutine("planeShiftZoomInWater");
					isInWater = true;
					Physics.gravity = new Vector3(0, -7.5f, 0);
					jumpForce = 3.2f;
				}
			}
			
			if (transform.position.y > 8f)
			{
				if (isInWater)
				{
					StopCoroutine("planeShiftZoomInWater");
					StopCoroutine("planeShiftZoomOutWater");
					StartCoroutine("planeShiftZoomOutWater");
					isInWater = false;
					Physics.gravity = new Vector3(0, -33.0F, 0);
					jumpForce = 7.85f;
				}
			}
		}

		// The plane reverts to the one recorded with the checkpoint, and any pending or locked
		// shift is cleared.
		currentPlane = checkpointPlane;
		isPlaneJumping = false;
		planeJumpCount = 0;
		currentPonchoState = ponchoState.STATE_IDLE;
			
		StartCoroutine("canShiftAfterDeath");
		landingSoundVolume = 0f;
		timeSinceLastDeath = 0f;
	}

	/// <summary>
	/// Lets z snapping and shift input resume 0.3 s after the respawn.
	/// </summary>
	private System.Collections.IEnumerator canShiftAfterDeath()
	{
		yield return new WaitForSeconds(0.3f);
		canUpdateZ = true;
	}
	
	private System.Collections.IEnumerator slowMoCounter()
	{
		yield return new WaitForSeconds(0.4f);
		Time.timeScale = 1f;
	}
	
	/// <summary>
	/// Ends the brief gravity suspension and the isShifting flag set by planeshift.
	/// </summary>
	private System.Collections.IEnumerator otherShiftTimer()
	{
		yield return new WaitForSeconds(0.065f);
		theRigidbody.useGravity = true;
		isShifting = false;
	}
	
	/// <summary>
	/// Blocks jumping for 0.03 s.
	/// </summary>
	private System.Collections.IEnumerator pauseJumpTimer()
	{
		canJump = false;
		yield return new WaitForSeconds(0.03f);
		canJump = true;
	}

	private System.Collections.IEnumerator canSaveTimer()
	{
		yield return new WaitForSeconds(0.75f);
		canSavePosition = true;
	}

	/// <summary>
	/// Runs once per 70 s cycle: applies the save lockouts, then, if grounded and allowed, stores
	/// level, checkpoint and plane in PlayerPrefs and commits storage. The commit runs even when
	/// nothing new was stored.
	/// </summary>
	private System.Collections.IEnumerator savePonchoData()
	{
		yield return new WaitForSeconds(70f);

		// Do not allow saving of position on specific levels
		if (GameManager.theGameManager.currentScene == 25 || GameManager.theGameManager.currentScene == 8 || GameManager.theGameManager.currentScene == 51 || GameManager.theGameManager.currentScene == 56 || GameManager.theGameManager.currentScene == 49)
		{
			// On these scenes positions are never stored; the flag stays cleared until a shift's
			// canSaveTimer sets it again.
			canSavePosition = false;
		}

		// dont save in those bugged cs: spots
		if (GameManager.theGameManager.currentGameState != GameManager.gameState.STATE_PLAYING_LEVEL)
		{
			// Outside active play, a body sitting exactly on a plane depth is not stored.
			if (transform.position.z == 20 || transform.position.z == 0 || transform.position.z == -20 || transform.position.z == -100 || transform.position.z == -120 || transform.position.z == -140) 
			{
				canSavePosition = false;
			}
		}

		if (GameManager.theGameManager.currentScene == 25)
		{
			canSavePosition = false;
		}
		
		// Save checkpoint data
		if (grounded && canSavePosition)
		{
			PlayerPrefs.SetInt("currentLevel", GameManager.theGameManager.currentScene);
			PlayerPrefs.SetFloat("currentPonchoX", checkPointPosition.x);
			PlayerPrefs.SetFloat("currentPonchoY", checkPointPosition.y);
			PlayerPrefs.SetFloat("currentPonchoZ", checkPointPosition.z);
			PlayerPrefs.SetInt("currentPonchoPlane", checkpointPlane);
		}
		
		DoSave();
		shouldSave = true;
	}

	/// <summary>
	/// Commits PlayerPrefs to the save account. It returns false when the free-space query fails,
	/// when free space is under the larger of 0x100000 bytes (1 MiB) and the raw prefs size, or
	/// when the commit fails; it returns true only if all three pass.
	/// </summary>
	public bool DoSave()
	{
		// Calculate how much space we need to save the game
		SaveCommand saveCommand = Save.SaveCommand(Save.accountNo);
		long freeSize = 0;
		Save.FSStatus status = saveCommand.GetFreeSpaceSize(out freeSize);
		if (status != Save.FSStatus.FS_STATUS_OK)
		{
			return false;
		}
		long minSize = Mathf.Max(0x100000, PlayerPrefsHelper.rawData.Length);
		if (freeSize < minSize)
		{
			return false;
		}

		// Flush player prefs to file
		PlayerPrefs.Save();
		
		// Try to commit the save, this can still fail if the system is holding onto too many other save commands that need
		// to be flushed, almost impossible with just one save though
		status = saveCommand.FlushQuota();
		if (status != Save.FSStatus.FS_STATUS_OK)
		{
			return false;
		}
		
		return true;
	}

	#endregion

	/// <summary>
	/// Re-arms checkpoint probing 0.65 s after a shift.
	/// </summary>
	private System.Collections.IEnumerator shiftCheckpointCounter()
	{
		yield return new WaitForSeconds(0.65f);
		shouldUpdateCheckpoint = true;
	}

	/// <summary>
	/// After 0.2 s, accepts the spot only if the body is grounded, touching no wall or shift block,
	/// a straight-down ray of 0.68 hits ground, and the first object directly below on any layer is
	/// not a ShiftBlock; it re-arms probing either way.
	/// </summary>
	private System.Collections.IEnumerator updateCheckpointCounter()
	{
		yield return new WaitForSeconds(0.2f);

		bool dontsave = false;
		if (!Physics.Raycast(transform.position, new Vector3(0.0f, -1.0f, 0.0f), 0.68f, whatIsGround))
		{
			dontsave = true;
		}
		
		RaycastHit theHit;
		if (Physics.Raycast(transform.position, new Vector3(0.0f, -1f, 0.0f), out theHit))
		{
			if (theHit.transform.gameObject.GetComponent<ShiftBlock>())
			{
				dontsave = true;
			}
		}
		
		if (grounded && !touchingShiftBlock && !touchingLeftWall && !touchingRightWall && !dontsave)
		{
			#region Checkpoints
			// Dont update checkpoints too often (0.5, 2, 6, 12, 24)
			
			if (Vector3.Distance(checkPointPosition, transform.position) > 0.5f)
			{
				checkPointPosition = transform.position;
			}
			if (Vector3.Distance(prevCheckPointPosition, transform.position) > 2f)
			{
				prevCheckPointPosition = transform.position;
			}
			if (Vector3.Distance(prevCheckPointPosition2, transform.position) > 6f)
			{
				prevCheckPointPosition2 = transform.position;
			}
			if (Vector3.Distance(prevCheckPointPosition3, transform.position) > 12f)
			{
				prevCheckPointPosition3 = transform.position;
			}
			if (Vector3.Distance(prevCheckPointPosition4, transform.position) > 24f)
			{
				prevCheckPointPosition4 = transform.position;
			}
			
			checkpointPlane = currentPlane;
			
			#endregion
		}
		
		shouldUpdateCheckpoint = true;
	}

	#region Camera Math

	/// <summary>
	/// Visible height at a distance: h = 2 d tan(fov / 2). Example: 9.5 degrees at 60 gives about
	/// 9.97.
	/// </summary>
	private float FrustumHeightAtDistance(float distance)
	{
		return 2.0f * distance * Mathf.Tan(playerCamera.fieldOfView * 0.5f * Mathf.Deg2Rad);
	}
		
	/// <summary>
	/// Inverse of the above. Example: keeping height 9.97 at distance 45 needs 2 atan(4.985 / 45),
	/// about 12.6 degrees.
	/// </summary>
	private float FOVForHeightAndDistance(float height, float distance)
	{
        return 2f * Mathf.Atan(height * 0.5f / distance) * Mathf.Rad2Deg;
    }

	#endregion

	/// <summary>
	/// Clears the shift-block contact flag after 0.5 s.
	/// </summary>
	private IEnumerator shouldntSaveWait()
	{
		yield return new WaitForSeconds(0.5f);

		touchingShiftBlock = false;
	}

	/// <summary>
	/// Recaptures the baseline framed height at the current distance.
	/// </summary>
	private void StartDZ()
	{
		initHeightAtDist = FrustumHeightAtDistance(cameraDistance);
	}

	/// <summary>
	/// Ends the short jump grace after leaving the ground.
	/// </summary>
	private System.Collections.IEnumerator groundedTimer()
	{
		yield return new WaitForSeconds(0.024f);
		canJump = false;
	}

	/// <summary>
	/// Every 2 s, stops the small zooms, resyncs the camera, then toggles between zooming out to
	/// 1000 and in to 100, restarting itself.
	/// </summary>
	private IEnumerator danceZoomTimer()
	{
		yield return new WaitForSeconds(2f);

		StopCoroutine("planeShiftZoomInSmall");
		StopCoroutine("planeShiftZoomOutSmall");
		playerCamera.fieldOfView =  FOVForHeightAndDistance((float)initHeightAtDist, cameraDistance);
		playerCamera.transform.localPosition = new Vector3(0, cameraHeightOffset, -cameraDistance);

		danceZooming = !danceZooming;

		if (danceZooming)
		{
			StartCoroutine(planeShiftZoomInSmall(1.0f));
		}
		else
		{
			StartCoroutine(planeShiftZoomOutSmall(1.0f, false));
		}

		StartCoroutine("danceZoomTimer");
	}

	/// <summary>
	/// Leaves camera-move mode 0.35 s later if it is still active.
	/// </summary>
	IEnumerator CameraMoveWait()
	{
		yield return new WaitForSeconds(.35f);

		if (currentPonchoState == ponchoState.STATE_CAMERA_MOVE)
		{
			currentPonchoState = ponchoState.STATE_IDLE;
		}
	}
}
