using UnityEngine;
using System.Collections;
#if UNITY_WIIU
using UnityEngine.Wii;
using UnityEngine.WiiU;
#endif

public class GameManager : MonoBehaviour
{
    const int MainMenuScene = 0;
    const int UpgradeMenuScene = 5;
    const int IntroScene = 7;

    public enum gameState
    {
        STATE_SETUP_LEVEL,
        STATE_PLAYING_LEVEL,
        STATE_ENDING_LEVEL,
    }

    public int currentScene;
    public int nextScene;
    public int previousScene = -1;

    public MusicManager originalMusic;

    public static GameManager theGameManager;

    public Vector3 ponchoEntryPosition;
    public Vector3 ponchoEntryVelocity;
    public int ponchoTargetPlane;

    public PlatformerPlayerPlus originalPoncho;
    public GameObject inventoryManager;
    public GameObject guiObjects;

    public bool isTeleportingScene;

    public bool worldMapSeen;

    public gameState currentGameState;

    bool blackSnapStarted;

    PlatformerPlayerPlus clonePoncho;
    MusicManager cloneMusic;
    GUIManager gui;

    bool nextLevelLoading;
    bool fadeOutBegun;
    Camera mainMenuCamera;

    public bool shouldSlowMo;
    bool slowMoStarted;

    public GameObject logo;

    public bool graphicsQualityHigh;

    //Sets variables for custom RenderSettings options
    public Color ambientColour = Color.black;
    public int fogStart = 180;
    public int fogEnd = 300;
    public bool fogOn = true;
    public FogMode fogType = FogMode.Linear;
    public Color theFogColour = Color.black;


    void Awake()
    {
        theGameManager = this;
        currentGameState = gameState.STATE_SETUP_LEVEL;
        clonePoncho = null;

        Instantiate(guiObjects); 
        Instantiate(logo);

        DontDestroyOnLoad(this);

        //Turns off the volume on awake so people wont accidentally hear music during splash screens
        AudioListener.volume = 0f;

        if (PlayerPrefs.GetInt("MapSeen", 0) == 1)
        {
            worldMapSeen = true;
        }
        else
        {
            worldMapSeen = false;
        }

        if (!cloneMusic)
        {
            cloneMusic = FindObjectOfType(typeof(MusicManager)) as MusicManager;

            if (!cloneMusic)
            {
                cloneMusic = Instantiate(originalMusic) as MusicManager;
            }
        }

        if (PlayerPrefs.GetInt("resolutionSet", 0) == 0)
        {
            PlayerPrefs.SetInt("resolutionSet", 1);
            if (SystemInfo.graphicsMemorySize > 512)
            {
                setResolutionHigh();
            }
            else
            {
                setResolutionLow();
            }
        }
    }

    public void setResolutionHigh()
    {
        if (graphicsQualityHigh == false)
        {
            graphicsQualityHigh = true;
            Screen.SetResolution(1920, 1080, true);
        }
    }

    public void setResolutionLow()
    {
        if (graphicsQualityHigh == true)
        {
            graphicsQualityHigh = false;
            Screen.SetResolution(1280, 720, true);
        }
    }

    public bool DoSave()
    {
        #if UNITY_WIIU
        SaveCommand sc = Save.SaveCommand(Save.accountNo);

        long freeSpace = 0L;
        var status = sc.GetFreeSpaceSize(out freeSpace);
        if (status != FSStatus.OK)
            return false;

        //PlayerPrefs.rawData.Length will grow as the saved data grows and eventually exceed the default 1 MB set in wiiu.yml, which is why max is used here
        long requiredSpace = System.Math.Max(1048576, PlayerPrefsHelper.rawData.Length);
        if (freeSpace < requiredSpace)
            return false;

        PlayerPrefs.Save();

        status = sc.FlushQuota();

        if (status != FSStatus.OK)
            return false;
        #endif

        return true;
    }
    
    void LateUpdate()
    {   
        switch(currentGameState)
        {
            case gameState.STATE_SETUP_LEVEL:               
                GetComponent<AudioListener>().enabled = false;

                currentScene = Application.loadedLevel;
                fadeOutBegun = false;

                if (currentScene != MainMenuScene && currentScene != UpgradeMenuScene && currentScene != IntroScene && currentScene != 6 && currentScene != 7 && currentScene != 23 && currentScene != 54 && currentScene != 55 && currentScene != 56 && currentScene != 51)
                {
                    if(!clonePoncho)
                    Instantiate(originalPoncho);

                    if(!cloneMusic)
                    cloneMusic = Instantiate(originalMusic) as MusicManager;

                    setupManagers();

                    if (!clonePoncho)
                        clonePoncho = FindObjectOfType(typeof(PlatformerPlayerPlus)) as PlatformerPlayerPlus;

                    clonePoncho.transform.position = ponchoEntryPosition;
                    PlatformerPlayerPlus.currentPlane = ponchoTargetPlane;
                    clonePoncho.GetComponent<Rigidbody>().velocity = ponchoEntryVelocity;
                    ponchoEntryVelocity = new Vector3(0,0,0);
                    

                    if (!cloneMusic)
                        cloneMusic = FindObjectOfType(typeof(MusicManager)) as MusicManager;

                    if (!gui)
                        gui = FindObjectOfType(typeof(GUIManager)) as GUIManager;

                    if (currentScene != 8)
                    {
                        if(isTeleportingScene)
                            GUIManager.whiteTexture.color = Color.white;
                        else
                            GUIManager.blackTexture.color = Color.black;
                    }
    
                    if (clonePoncho && gui && cloneMusic)
                    {
                        if (currentScene == 9 && previousScene == 8)
                        {
                            cloneMusic.playNewMusic(false);
                           
                        }

                        if (previousScene == 18 || currentScene == 18)
                        {
                            cloneMusic.playNewMusic(false);
                        }

                        if (previousScene == IntroScene && currentScene == 1)
                        {
                            cloneMusic.playNewMusic(false);
                        }

                        if (previousScene == MainMenuScene)
                        {
                            cloneMusic.playNewMusic(false);
                        }

                        if (previousScene == 6)
                        {
                            cloneMusic.playNewMusic(false);
                        }

                        if (previousScene == UpgradeMenuScene)
                        {
                            cloneMusic.playNewMusic(false);
                        }

				        if(previousScene == 47 && currentScene == 48)
					    {
					        cloneMusic.playNewMusic(false);
				        }

                        if (previousScene == 32 || previousScene == 38 || previousScene == 39 || previousScene == 10 || previousScene == 9)
                        {
                            if (currentScene == 33 || currentScene == 35 || currentScene == 36 || currentScene == 37 || currentScene == 20)
                            {
                                cloneMusic.playNewMusic(false);
                            }
                        }
                        if (previousScene == 33 || previousScene == 35 || previousScene == 36 || previousScene == 37 || previousScene == 20)
                        {
                            if (currentScene != 33 && currentScene != 35 && currentScene != 36 && currentScene != 37 && currentScene != 20)
                            {
                                cloneMusic.playNewMusic(false);
                            }
                        }

                        nextLevelLoading = false;

                        if (previousScene == MainMenuScene)
                        {
                            cloneMusic.playNewMusic(true);
                        }

                        currentGameState++;
						AudioListener.volume = 1f;
						GetComponent<AudioListener>().enabled = true;
                    }
                }
                //If we're just loading a menu scene - no poncho or room required!
                else
                {
                    if (currentScene == UpgradeMenuScene)
                    {
                        cloneMusic.playNewMusic(false);
                    }
                    if (currentScene == 6)
                    {
                        cloneMusic.playNewMusic(false);
                        PlayerPrefs.SetInt("MapSeen", 1);
                        worldMapSeen = true;
                    }

                    if (!gui)
                        gui = FindObjectOfType(typeof(GUIManager)) as GUIManager;
                    else
                    {
                        nextLevelLoading = false;
                        currentGameState++;
						GetComponent<AudioListener>().enabled = true;
                    }
                }

                break;

            case gameState.STATE_PLAYING_LEVEL:
                if(currentScene==MainMenuScene || currentScene==UpgradeMenuScene || currentScene==6)
                {
                    AudioListener.volume += Time.deltaTime * 0.15f;
                        
                    if(AudioListener.volume > 1f)
                        AudioListener.volume = 1f;
                }

                if (currentScene != MainMenuScene && currentScene != UpgradeMenuScene && currentScene != IntroScene && currentScene != 6 && currentScene != 7 && currentScene != 23 && currentScene != 54 && currentScene != 56 && currentScene != 55 && currentScene != 51)
                {
                    transform.position = new Vector3(clonePoncho.transform.position.x + 1, clonePoncho.transform.position.y + 1, clonePoncho.transform.position.z + 1);
                }

                if (currentScene == MainMenuScene)
                {
                    if (mainMenuCamera == null)
                    {
                        mainMenuCamera = FindObjectOfType(typeof(Camera)) as Camera;
                    }
                    transform.position = mainMenuCamera.transform.position;
                }

                if(shouldSlowMo)
                {
                    Time.timeScale = 0.3f;
                    if (!slowMoStarted)
                    {
                        StartCoroutine("slowMoCounter");
                    }

                    slowMoStarted = true;
                }

                if (!blackSnapStarted)
                {
                    GUIManager.theGuiManager.StartCoroutine("checkBlack");
                    blackSnapStarted = true;
                    StartCoroutine("checkBlackTimer");
                }

                //If we've just loaded a previous scene
                if (!fadeOutBegun)
                {
                    GamepadCam.theCam.StopAllCoroutines();
                    GamepadCam.theCam.shouldUpdate = true;
                    GamepadCam.theCam.canSwitch = true;

                    if (isTeleportingScene)
                    {
                        GUIManager.theGuiManager.fadeOutWhite();
                    }
                    else
                    {
                        GUIManager.theGuiManager.fadeOutBlack();
                    }

                    isTeleportingScene = false;
                    fadeOutBegun = true;
                    if(cloneMusic)
                        cloneMusic.useLowPass(false);

                    StartCoroutine("saveTimer");

                    StartCoroutine(FindObjectOfType<GamepadCam>().checkTimer());
                    GamepadCam.theCam.updateCameras();
                }

                if (currentScene == MainMenuScene && !fadeOutBegun)
                {
                    fadeOutBegun = true; 
                }

                break;


            case gameState.STATE_ENDING_LEVEL:
                if(fadeOutBegun)
                {
                    GamepadCam.theCam.StopAllCoroutines();

                    StopCoroutine("checkBlackTimer");

                    GUIManager.theGuiManager.StopCoroutine("checkBlack");
                    blackSnapStarted = false;

                    GroundCritterGenerator.waitTime = 0;
                    fadeOutBegun = false;
                
                    if (nextScene != UpgradeMenuScene && clonePoncho)
                    {
                        ponchoTargetPlane = PlatformerPlayerPlus.currentPlane;
                    }
                    clonePoncho = null;
                    previousScene = Application.loadedLevel;

                    //Setup whether this is a teleport or not
                    if ((previousScene == 4 && nextScene == 25) || previousScene == 25 && currentScene != MainMenuScene || (nextScene == 54 || nextScene == 55 || nextScene == 56))
                    {
                        isTeleportingScene = true;
                    }

                    if (Application.loadedLevel == MainMenuScene || nextScene == MainMenuScene)
                    {
                        GUIManager.theGuiManager.snapBlackTexture(Color.black);
                    }
                    else if(nextScene != 8 && isTeleportingScene == false)
                    {
                        GUIManager.theGuiManager.fadeInBlack();    
                    }
					else if(nextScene != 8)
					{
						GUIManager.theGuiManager.fadeInWhite();
					}
                }

                if (isTeleportingScene==false)
                {
                    if (GUIManager.blackTexture.color == Color.black && !nextLevelLoading && nextScene == UpgradeMenuScene){
						Application.LoadLevel(nextScene);
                        nextLevelLoading = true;
                    }
                    else if (GUIManager.blackTexture.color == Color.black || nextScene == 8)
                    {
                        if(!nextLevelLoading)
                        {
                            Application.LoadLevel(nextScene);
                            nextLevelLoading = true;
                        }
                    }
                }
                else
                {
                    if (GUIManager.whiteTexture.color == Color.white && !nextLevelLoading && nextScene == UpgradeMenuScene)
                    {
						Application.LoadLevel(nextScene);
                        nextLevelLoading = true;
                    }
                    else if (GUIManager.whiteTexture.color == Color.white || nextScene == 8)
                    {
                        if(!nextLevelLoading)
                        {
                            Application.LoadLevel(nextScene);
                            nextLevelLoading = true;
                        }
                    }
                }
                
               
                if(Application.loadedLevel == nextScene)
                {
                    currentGameState = gameState.STATE_SETUP_LEVEL;
                }

                break;
        }
    }

    IEnumerator checkBlackTimer()
    {
        yield return new WaitForSeconds(3);
        GUIManager.theGuiManager.StartCoroutine("checkBlack");
        StartCoroutine("checkBlackTimer");
    }
	
	IEnumerator saveTimer()
    {
        yield return new WaitForSeconds(2);
		bool notOnLevel = false;
        if (theGameManager.currentScene == 25 || theGameManager.currentScene == 8 || theGameManager.currentScene == 51 || theGameManager.currentScene == 56 || theGameManager.currentScene == 49)
        {
            notOnLevel = true;
        }
        if (PlatformerPlayerPlus.thePlayer && !notOnLevel && PlatformerPlayerPlus.thePlayer.grounded)
        {
            PlayerPrefs.SetInt("currentLevel", currentScene);
            PlayerPrefs.SetFloat("currentPonchoX", PlatformerPlayerPlus.thePlayer.checkPointPosition.x);
            PlayerPrefs.SetFloat("currentPonchoY", PlatformerPlayerPlus.thePlayer.checkPointPosition.y);
            PlayerPrefs.SetFloat("currentPonchoZ", PlatformerPlayerPlus.thePlayer.checkPointPosition.z);
            PlayerPrefs.SetInt("currentPonchoPlane", PlatformerPlayerPlus.thePlayer.checkpointPlane);
        }

        DoSave();
    }

    void setupManagers()
    {
        if (!FindObjectOfType(typeof(InventoryManager)))
            Instantiate(inventoryManager);

        if (!FindObjectOfType(typeof(GUIManager)))
            Instantiate(guiObjects);

        if (gui == null)
        {
            gui = FindObjectOfType(typeof(GUIManager)) as GUIManager;
        }
    }

    void setupRenderSettings()
    {
        RenderSettings.ambientLight = ambientColour;
        RenderSettings.fog = fogOn;
        RenderSettings.fogColor = theFogColour;
        RenderSettings.fogMode = fogType;
        RenderSettings.fogStartDistance = fogStart;
        RenderSettings.fogEndDistance = fogEnd;
        RenderSettings.fogDensity = 0.01f;
    }

    public void unlockWorldMapNode(int nodeScene)
    {
        PlayerPrefs.SetInt("MapNode" + nodeScene, 1);
    }

    IEnumerator slowMoCounter()
    {
        yield return new WaitForSeconds(0.5f);
        shouldSlowMo = false;
        slowMoStarted = false;
        Time.timeScale = 1f;
    }
}
