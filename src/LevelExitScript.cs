using UnityEngine;

public class LevelExitScript : MonoBehaviour

{

	/*This scripts sets the important variables needed to transition to the next level
	 * This script is applied to the LevelExit object in the world
	 */

	//The target scene to go to
	public int sceneTarget;
	//The target plane to go to
	public int planeTarget;
	//The next poncho position when changing scenes
	public Vector3 nextPonchoPosition;

	//The game manager
	public GameManager gameManager;
    private PlatformerPlayerPlus player;

	bool hasExited;

	BoxCollider theBox;

	// Use this for initialization
	void Start ()
	{
        // Any existing box collider is disabled so only the trigger added below reacts.
        if (GetComponent<BoxCollider>())
            GetComponent<BoxCollider>().enabled = false;

        gameObject.layer = 0;

        theBox = gameObject.AddComponent<BoxCollider>();
        theBox.isTrigger = true;
        // Thin trigger: 0.2 units along x, 3 high and 2 deep.
        theBox.size = new Vector3(0.2f, 3, 2);	
		
	}
	
	void OnTriggerEnter(Collider c)
	{
		//Reject if the player interaction is too early
		if (Time.timeSinceLevelLoad < 1)
			return;

		//Check if the player has collided
		if (c.gameObject.layer != 14)
			return;

		//If this is the first time the player has collided then pass on the next level data
		//to the GameManager
		if (!hasExited)
		{

			// Set first so later entries never advance the game state a second time.
			hasExited = true;

			GameManager.theGameManager.ponchoEntryPosition = nextPonchoPosition;
			GameManager.theGameManager.nextScene = sceneTarget;
			GameManager.theGameManager.ponchoTargetPlane = planeTarget;
			GameManager.theGameManager.currentGameState ++;
		}
	}
}
