using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owns the persistent HUD: the powercell and key counters, the plane layer icon, and the
/// full-screen black and white fade textures. The static fields let other scripts reach it without
/// a reference.
/// </summary>
public class GUIManager : MonoBehaviour
{
    public bool guiCurrentlyVisible; // whether the gui is currently visible.
    //The textures used for each platform layer
    public Texture planeLayer1;
    public Texture planeLayer2;
    public Texture planeLayer3;
    

    private GUITexture powercellTexture; //the powercell texture in the gui.
    private GUITexture blueKeyTexture;
    private GUITexture greenKeyTexture;
    private GUITexture redKeyTexture;
    private GUITexture planeLayerTexture;

    //black texture used to fade out each level.
    public static GUITexture blackTexture;

	//white texture used to be flashed onscreen when the player dies.
	public static GUITexture whiteTexture;

    /// <summary>
    /// Set in Start, so it is null until the first GUIManager has started. A later instance
    /// overwrites it.
    /// </summary>
    public static GUIManager theGuiManager; // the current gui manager.

    private GUIText ingamePowercellText; // the text that displays the powercells the player has collected.
    private GUIText blueKeyText;
    private GUIText greenKeyText;
    private GUIText redKeyText;

    Color currentLightingColor;

    //Fonts used for the main and small langauge resolutions
    public Font largeFont;
    public Font smallFont;

    public enum Languages {ENGLISH,FRENCH,GERMAN,ITALIAN,SPANISH,DUTCH,PORTUGEUSE} // the languages the game supports.

    // the language currently in use.
    public Languages currentLanguage;

    //Called on start-up.
    void Start()
    {
        theGuiManager = this;

        //Set the game language
        //If the language hasn't been set before, set it to whichever language is the system language.
        //Otherwise simply set it to the value stored in player prefs.
        if (!PlayerPrefs.HasKey("theLanguage"))
        {
            switch(Application.systemLanguage)
            {
                case SystemLanguage.French:
                    currentLanguage = Languages.FRENCH;
                    break;
                case SystemLanguage.German:
                    currentLanguage = Languages.GERMAN;
                    break;
                case SystemLanguage.Italian:
                    currentLanguage = Languages.ITALIAN;
                    break;
                case SystemLanguage.Spanish:
                    currentLanguage = Languages.SPANISH;
                    break;
                case SystemLanguage.Dutch:
                    currentLanguage = Languages.DUTCH;
                    break;
                case SystemLanguage.Portuguese:
                    currentLanguage = Languages.PORTUGEUSE;
                    break;
                default:
                    currentLanguage = Languages.ENGLISH;
                    break;
            }
        }
        else
        {
            // The stored int follows the enum order, from 0 = ENGLISH to 6 = PORTUGEUSE. Any other
            // value leaves currentLanguage at its serialized value.
            switch(PlayerPrefs.GetInt("theLanguage", 0))
            {
                case 0:
                    currentLanguage = Languages.ENGLISH;
                break;
			case 1:
			currentLanguage = Languages.FRENCH;
                break;
			case 2:
			currentLanguage = Languages.GERMAN;
                break;
			case 3:
			currentLanguage = Languages.ITALIAN;
                break;
			case 4:
			currentLanguage = Languages.SPANISH;
                break;
			case 5:
			currentLanguage = Languages.DUTCH;
                break;
			case 6:
			currentLanguage = Languages.PORTUGEUSE;
                break;
            }
        }

       

        //Find the GUI objects (Text and Texture2Ds) in the scene. THis only needs to happen
        //once during start-up, since the GUI objects persist. Which you should know if you've
        //already read the other GUI and menu scripts.
        if(blueKeyText == null)
        {
            blueKeyText = GameObject.FindGameObjectWithTag("blueKeyCounter").GetComponent<GUIText>();
        }
        if(greenKeyText == null)
        {
            greenKeyText = GameObject.FindGameObjectWithTag("greenKeyCounter").GetComponent<GUIText>();
        }
        if (redKeyText == null)
        {
            redKeyText = GameObject.FindGameObjectWithTag("redKeyCounter").GetComponent<GUIText>();
        }
        if (ingamePowercellText == null) 
		{
			ingamePowercellText = GameObject.FindGameObjectWithTag ("PowercellCounter").GetComponent<GUIText> ();
		}
		// The fade textures are static, so only the first instance looks them up and later ones
		// reuse them. Every tag here must exist in the scene, since GetComponent is called
		// straight on the search result.
		if(blackTexture == null)
		{
			blackTexture = GameObject.FindGameObjectWithTag ("BlackTexture").GetComponent<GUITexture> ();
		}
		if(whiteTexture == null)
		{
			whiteTexture = GameObject.FindGameObjectWithTag("WhiteTexture").GetComponent<GUITexture>();
		}
        if (powercellTexture == null)
        {
            powercellTexture = GameObject.FindGameObjectWithTag("PowercellTexture").GetComponent<GUITexture>();
        }
        if (blueKeyTexture == null)
        {
            blueKeyTexture = GameObject.FindGameObjectWithTag("blueKeyTexture").GetComponent<GUITexture>();
        }
        if (greenKeyTexture == null)
        {
            greenKeyTexture = GameObject.FindGameObjectWithTag("greenKeyTexture").GetComponent<GUITexture>();
        }
        if (redKeyTexture == null)
        {
            redKeyTexture = GameObject.FindGameObjectWithTag("redKeyTexture").GetComponent<GUITexture>();
        }
        if (planeLayerTexture == null)
        {
            planeLayerTexture = GameObject.FindGameObjectWithTag("PlaneLayerTexture").GetComponent<GUITexture>();
        }

        //Since the Unity UI is resolution-dependent, set the text's fonts based on the current resolution.
        //Do this by checking for resolutions larger than this value.
        if (Screen.width > 800)
        {
			ingamePowercellText.font = largeFont;
            redKeyText.font = largeFont;
            blueKeyText.font = largeFont;
            greenKeyText.font = largeFont;
            ingamePowercellText.material = largeFont.material;
            redKeyText.material = largeFont.material;
            blueKeyText.material = largeFont.material;
            greenKeyText.material = largeFont.material;
        }
        //Otherwise use the small font.
        else
        {
			ingamePowercellText.font = smallFont;
            redKeyText.font = smallFont;
            blueKeyText.font = smallFont;
            greenKeyText.font = smallFont;
            ingamePowercellText.material = smallFont.material;
            redKeyText.material = smallFont.material;
            blueKeyText.material = smallFont.material;
            greenKeyText.material = smallFont.material;
        }

        //Setup the GUI into its pre-game state, where the black and white texture is clear
        //and the Texts and Texture2Ds are also clear. (aka re-set them.)
        blackTexture.color = Color.clear;
		whiteTexture.color = Color.clear;
		// The colour goes on the font's material, so it applies to every text that draws with that
		// font, not only this one.
		ingamePowercellText.font.material.color = Color.clear;
        powercellTexture.color = Color.clear;
        blueKeyTexture.color = Color.clear;
        greenKeyTexture.color = Color.clear;
        redKeyTexture.color = Color.clear;
        redKeyText.font.material.color = Color.clear;
        greenKeyText.font.material.color = Color.clear;
        blueKeyText.font.material.color = Color.clear;
        planeLayerTexture.color = Color.clear;

        //Make GUI persist across levels.
        DontDestroyOnLoad(this);		
    }

    //Called every frame
    void Update()
    {
        //If the current scene is one of the pre-game sequences, set the GUI
        //to be completely transparent.
        if (GameManager.theGameManager.currentScene == 0 || GameManager.theGameManager.currentScene == 5 ||
            GameManager.theGameManager.currentScene == 7 || GameManager.theGameManager.currentScene == 6)
        {
            // Scenes 0, 5 and 7 are the main menu, upgrade menu and intro in GameManager, and
            // scene 6 is handled the same way. The flag makes the clearing run once per entry
            // rather than every frame.
            if (guiCurrentlyVisible)
            {
                guiCurrentlyVisible = false;
                ingamePowercellText.font.material.color = Color.clear;
                powercellTexture.color = Color.clear;
                blueKeyTexture.color = Color.clear;
                greenKeyTexture.color = Color.clear;
                redKeyTexture.color = Color.clear;
                redKeyText.font.material.color = Color.clear;
                greenKeyText.font.material.color = Color.clear;
                blueKeyText.font.material.color = Color.clear;
            }
        }

        //While the GUI is visible, constantly update the text displaying the powercells and the key amounts.
        if (guiCurrentlyVisible)
        {
            ingamePowercellText.text = " " + InventoryManager.theInventoryManager.getPowercells().ToString();
            redKeyText.text = " " + InventoryManager.theInventoryManager.getRedKeys().ToString();
            blueKeyText.text = " " + InventoryManager.theInventoryManager.getBlueKeys().ToString();
            greenKeyText.text = " " + InventoryManager.theInventoryManager.getGreenKeys().ToString();
        }

        //If the scene is a gameplay scene, and the player holds down the X button, make the 
        //GUI visible.
        if (Time.timeSinceLevelLoad > 2 && GameManager.theGameManager.currentScene != 0 && GameManager.theGameManager.currentScene != 5 &&
            GameManager.theGameManager.currentScene != 7 && GameManager.theGameManager.currentScene != 6 && GameManager.theGameManager.currentScene != 51 &&
            GameManager.theGameManager.currentGameState == GameManager.gameState.STATE_PLAYING_LEVEL)
        {
            // The HUD can only be shown more than two seconds after a load, outside the listed
            // scenes, during play, and while the player is grounded.
            if (WiiUInput.xHeld && PlatformerPlayerPlus.thePlayer.grounded)
            {
                isVisible(true);
            }
            //While if the player releases the X button, set the GUI to fade away.
            if (WiiUInput.xReleased)
            {
                isVisible(false);
            }
        }

        //If the player hits pause, and the game is in a gameplaying state, enable the
        //correct type of pause-screen, either gamepad or off-screen controller.
        if (WiiUInput.plusPressed && Application.loadedLevel != 0 && Application.loadedLevel != 25 && Application.loadedLevel != 54 && Application.loadedLevel != 55 && Application.loadedLevel != 56 && Application.loadedLevel != 51 && Application.loadedLevel != 5 && Application.loadedLevel != 6 && Application.loadedLevel != 7)
        {
            if (GameManager.theGameManager.currentGameState == GameManager.gameState.STATE_PLAYING_LEVEL)
            {
                // The gamepad pause menu is used when GamepadCam reports a gamepad. Each menu's
                // pauseEnabled flag keeps it from being re-enabled while already open.
                if (GamepadCam.usingGamePad && !IngameMenuGamepad.pauseEnabled)
                {
                    GetComponent<IngameMenuGamepad>().enabled = true;
                }
                else if (!IngameMenu.pauseEnabled)
                {
                    //Enable the pause screen.
                    GetComponent<IngameMenu>().enabled = true;
                }

            }
        }

    }

    //function for the GUI to set itself to be visible or not.
    //Used during gameplay only.
    public void isVisible(bool visible)
    {
        //if its visible
        if (visible)
        {
            //stop the GUI fading away.
            StopCoroutine("textFadeToAlpha");
            // Both fades must be stopped before the colours are set, or a running fade would
            // overwrite them on its next frame. Stopping by name only affects coroutines started
            // by name, as these are.
            StopCoroutine("fadeTextureColourToAlpha");

            //set text and textures to be completely visible.
            ingamePowercellText.font.material.color = Color.white;
            redKeyText.font.material.color = Color.white;
            greenKeyText.font.material.color = Color.white;
            blueKeyText.font.material.color = Color.white;
            powercellTexture.color = Color.grey;
            blueKeyTexture.color = Color.grey;
            greenKeyTexture.color = Color.grey;
            redKeyTexture.color = Color.grey;
            guiCurrentlyVisible = true;

            //make the GUI fade away again if player is not holding down X.
            if (!WiiUInput.xHeld)
            {
               // When X is not held, the HUD that was just shown fades out again after two
               // seconds.
               StartCoroutine("Wait", 2);
            }
        }
        //otherwise, start fading away to clear.
        else
        {
            StartCoroutine("textFadeToAlpha");
            StartCoroutine("fadeTextureColourToAlpha");
        }
    }

    #region fadingFunctions

    //Begin to fade the black texture back to alpha.
    public void fadeOutBlack()
    {
        // Stopping first keeps two fades from fighting over the same texture.
        StopCoroutine("fadeBlackTextureColourToAlpha");
        StartCoroutine("fadeBlackTextureColourToAlpha", Color.clear);
    }

    //Begin to fade the texture towards black.
    public void fadeInBlack()
    {
        StopCoroutine("fadeBlackTextureColourToAlpha");
        StartCoroutine("fadeBlackTextureColourToAlpha", Color.black);
    }

    public void fadeOutWhite()
    {
        StopCoroutine("fadeWhiteTextureColourToAlpha");
        StartCoroutine("fadeWhiteTextureColourToAlpha", new Color(1, 1, 1, 0));
    }

    public void fadeInWhite()
    {
        StopCoroutine("fadeWhiteTextureColourToAlpha");
        StartCoroutine("fadeWhiteTextureColourToAlpha", Color.white);
    }



    //checks that there's no error when fading to black, and the texture is set to clear.
    public IEnumerator checkBlack()
    {
        // Clears the black texture after three seconds even if a fade is still running.
        // GameManager restarts this every three seconds during play.
        yield return new WaitForSeconds(3);
        StopCoroutine("fadeBlackTextureColourToAlpha");
        blackTexture.color = Color.clear;
    }

    //coroutine function for fading the GUI away.
    IEnumerator textFadeToAlpha()
    {
        //make the fade take 1 second
        float aTime = 1;
        float t = 0;

        //loop for 1 second
        while (t < 1)
        {
            //fade the texture to clear.
            Color newColor = Color.Lerp(Color.white, Color.clear, t);
            ingamePowercellText.font.material.color = newColor;
            greenKeyText.font.material.color = newColor;
            blueKeyText.font.material.color = newColor;
            redKeyText.font.material.color = newColor;
            yield return null;
            // t advances after the yield, so the first frame draws full white, and t reaches 1
            // after about aTime seconds.
            t += Time.deltaTime / aTime;
        }
        //When done, set the GUI to not be visible.
        guiCurrentlyVisible = false;
    }

    /// <summary>
    /// Either fade finishing clears guiCurrentlyVisible, so the counters stop updating as soon as
    /// the first of the two ends.
    /// </summary>
    IEnumerator fadeTextureColourToAlpha()
    {
        //Make the fade take one second.
        float aTime = 1;
        float t = 0;

        //Loop while the fade is going.
        while (t < 1)
        {
            //Lerp the colour to clear.
            Color newColor = Color.Lerp(Color.grey, Color.clear, t);
            powercellTexture.color = newColor;
            redKeyTexture.color = newColor;
            blueKeyTexture.color = newColor;
            greenKeyTexture.color = newColor;
            yield return null;
            t += Time.deltaTime / aTime;
        }
        //set the GUI to not be visible when done.
        guiCurrentlyVisible = false;
    }
    

    //Another fading function for the black texture; this one takes the 
    //Colour of black as a parameter, meaning it can be used to fade both towards
    //or away from black.
    IEnumerator fadeBlackTextureColourToAlpha(Color aValue)
    {
        //Wait a fifth of a second
        yield return new WaitForSeconds(0.2f);

        //If the player is on the credits scene, wait a little longer
        //(this is so that the credits don't fade away immediately)
        if (Application.loadedLevel == 6)
        {
            // The delays add up: on scene 6, a fade to clear starts after 0.2 + 1.1 + 0.3 = 1.6
            // seconds.
            yield return new WaitForSeconds(1.1f);
        }

        //If the game is trying to fade it towards clear,
        //wait a little longer.
        if (aValue == Color.clear)
        {
            
            yield return new WaitForSeconds(0.3f);
        }

        //set up the fade to take six seconds.
        float aTime = 6;
        float t = 0;

        //loop for six seconds.
        while (t < 1)
        {
            //lerp from the current colour to the passed in colour.
            Color newColor = Color.Lerp(blackTexture.color, aValue, t);
            // Each step lerps from the current colour rather than a fixed start, so it covers a
            // growing share of the remaining gap. Most of the change happens early, and the loop
            // ends without a final step at t = 1.
            blackTexture.color = newColor;
            yield return null;
            t += Time.deltaTime / aTime;
        }
    }

    //As above but for the White colour.
    IEnumerator fadeWhiteTextureColourToAlpha(Color aValue)
    {
        // Twice as long as the black fade, and it starts with no delay.
        float aTime = 12;
        float t = 0;
        while (t < 1)
        {
            Color newColor = Color.Lerp(whiteTexture.color, aValue, t);
            whiteTexture.color = newColor;
            yield return null;
            t += Time.deltaTime / aTime;
        }

    }
    #endregion

    //Standard wait function.
    IEnumerator Wait(float delay)
    {
        yield return new WaitForSeconds(delay);
        isVisible(false);
    }

    IEnumerator blackTextureWait(Color theColour )
    {
        // Snaps the black texture to the given colour after eight seconds.
        yield return new WaitForSeconds(8);
        snapBlackTexture(theColour);
    }


    //These snap functions are for if you want to snap the black and white
    //textures with one, single colour.
	public void snapBlackTexture(Color color)
	{
		blackTexture.color = color;
	}

	public void snapWhiteTexture(Color color)
	{
		whiteTexture.color = color;
	}

    //Used for setting all the lights of the scene to one colour.
    public void setLightsToColor(Color color)
    {
        // Moves each light a deltaTime fraction toward the target, so it must be called every
        // frame to get there. At 60 fps each call covers about 1.7% of the remaining gap. The
        // light search runs again on every call.
        Light[] theLights = FindObjectsOfType(typeof(Light)) as Light[];

        for(int i = 0; i < theLights.Length; i++)
        {
            theLights[i].color = Color.Lerp(theLights[i].color, color, Time.deltaTime);
        }

    }
    
}
