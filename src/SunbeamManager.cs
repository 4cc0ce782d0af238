/*
 * Spawns sunbeams one at a time while their count is under the limit, with a short wait after
 * each. The static instance set in Awake lets each sunbeam add itself to sunbeamCount. Placement
 * depends on the scene: some scenes use a fixed height near the camera and stop there, others
 * place beams relative to the player.
 */
using UnityEngine;
using System.Collections;

public class SunbeamManager : MonoBehaviour 
{
    public static SunbeamManager	theSunbeamManager;

    public GameObject               sunbeam;
    public float                    sunbeamLimit = 25;
    public int                      sunbeamCount;
    public int                      levelMinWidth;
    public int                      levelMaxWidth;

    private bool                    shouldUpdate = true;
   
    void Awake()
    {
        // Widens the spawn range 10 to the left; with min 0 and max 100 the integer x then runs
        // from -10 to 99.
        levelMinWidth -= 10;
        theSunbeamManager = this;
        // Caps the limit at 21 whatever the inspector sets.
        if (sunbeamLimit > 21)
        {
            sunbeamLimit = 21;
        }        
    }
    void Update()
    {
        if (sunbeamCount < sunbeamLimit && shouldUpdate)
        {
            addSunbeam();
        }
    }

    private void addSunbeam()
    {
        // Blocks further spawns until waitUpdate resets it, so one beam is added per wait.
        shouldUpdate = false;

        StartCoroutine("waitUpdate");

        int 	rand = Random.Range(levelMinWidth, levelMaxWidth);
		// Gives 0 to 8; 0, 4 and 8 fall to the default case and place the beam at z 40.
		int		randomChoice = Random.Range(0, 9);
        
		// Scene 4 adds this beam and still carries on to the player-relative spawn below, so it
		// gets two per call.
		if(GameManager.theGameManager.currentScene == 4)
		{
			Instantiate(sunbeam, new Vector3(rand, 12.0f, Random.Range(5, -5)), Quaternion.Euler(0.0f, 0.0f, 22.0f));
		}

        if (GameManager.theGameManager.currentScene == 0 || GameManager.theGameManager.currentScene == 54 || GameManager.theGameManager.currentScene == 55 || GameManager.theGameManager.currentScene == 56)
		{
			Instantiate(sunbeam, new Vector3(rand, 6.0f, Camera.main.transform.position.z -10), Quaternion.Euler(0.0f, 0.0f, -22.0f));
			return;
		}
		
        // Unity's bool conversion is false for a missing or destroyed player, so player-relative
        // placement is skipped.
        if(PlatformerPlayerPlus.thePlayer == false)
        {
            return;
        }

        // Scene 25 likewise adds an extra beam 15 to 25 lower in z than the player, on top of the
        // switch below.
        if (GameManager.theGameManager.currentScene == 25)
        {
            Instantiate(sunbeam, new Vector3(rand, 12.0f, PlatformerPlayerPlus.thePlayer.transform.position.z - Random.Range(25, 15)), Quaternion.Euler(0.0f, 0.0f, -22.0f));
        }
        switch (randomChoice)
        {
           case 1:
                Instantiate(sunbeam, new Vector3(rand, PlatformerPlayerPlus.thePlayer.transform.position.y + 5.0f, 10.0f), Quaternion.Euler(0.0f, 0.0f, -22.0f));
                break;
            case 2:
                Instantiate(sunbeam, new Vector3(rand, PlatformerPlayerPlus.thePlayer.transform.position.y + 5.0f, 30.0f), Quaternion.Euler(0.0f, 0.0f, -22.0f));
                break;
            case 3:
                Instantiate(sunbeam, new Vector3(rand, PlatformerPlayerPlus.thePlayer.transform.position.y + 5.0f, 35.0f), Quaternion.Euler(0.0f, 0.0f, -22.0f));
                break;
            default:
                Instantiate(sunbeam, new Vector3(rand, PlatformerPlayerPlus.thePlayer.transform.position.y + 5.0f, 40.0f), Quaternion.Euler(0.0f, 0.0f, -22.0f));
                break;
            case 5:
                Instantiate(sunbeam, new Vector3(rand, PlatformerPlayerPlus.thePlayer.transform.position.y + 5.0f, 15.0f), Quaternion.Euler(0.0f, 0.0f, -22.0f));
                break;
            case 6:
                Instantiate(sunbeam, new Vector3(rand, PlatformerPlayerPlus.thePlayer.transform.position.y + 5.0f, -10.0f), Quaternion.Euler(0.0f, 0.0f, -22.0f));
                break;
            case 7:
                Instantiate(sunbeam, new Vector3(rand, PlatformerPlayerPlus.thePlayer.transform.position.y + 5.0f, 5.0f), Quaternion.Euler(0.0f, 0.0f, -22.0f));
                break;
        }
    }

    IEnumerator waitUpdate()
    {

        // Scene 18 waits an extra 0.0173 seconds before the shared short wait.
        if (GameManager.theGameManager.currentScene == 18)
            yield return new WaitForSeconds(0.0173f);
        yield return new WaitForSeconds(0.001f);    

        shouldUpdate = true;
    }
}
