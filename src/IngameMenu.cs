/*
 * Runs the in-game pause menu. Escape or the Wii U plus button toggles pause in eligible levels,
 * which sets Time.timeScale and triggers a transition in the music manager. While paused, Update
 * reads the axes and the Jump or B button to move and confirm a selection. Three screens (main,
 * settings and quit confirmation) are drawn in OnGUI through the currentMenuComponent delegate,
 * and Update picks the matching input handler by comparing that same delegate.
 * currentlySelectedMenuItem is the shared cursor: input handlers move it and act on it, and the
 * draw methods turn it into keyboard focus by control name, while mouse clicks only set the cursor
 * and focus.
 */
using UnityEngine;

public class IngameMenu : MonoBehaviour {
	/// <summary>
	/// Maps GUIManager's current language onto eLanguage, whose int values index the rows of
	/// MenuStrings and the quitStrings, yesStrings and noStrings arrays. ENGLISH and any unlisted
	/// value fall to English, so the index stays in 0..6.
	/// </summary>
	public static IngameMenu.eLanguage GetLanguage()
	{
		switch(GUIManager.theGuiManager.currentLanguage)
		{
		case GUIManager.Languages.FRENCH:
			return eLanguage.French;		
			
		case GUIManager.Languages.GERMAN:
			return eLanguage.German;			
			
		case GUIManager.Languages.ITALIAN:
			return eLanguage.Italian;			
			
		case GUIManager.Languages.SPANISH:
			return eLanguage.Spanish;			
			
		case GUIManager.Languages.DUTCH:
			return eLanguage.Dutch;			
			
		case GUIManager.Languages.PORTUGEUSE:
			return eLanguage.Portugeuse;
			
		default:
			return eLanguage.English;			
		}
	}
	
	/// <summary>
	/// Shared cursor for the active screen. Values 0..3 index menuOptions on the main screen, 0..4
	/// index settingsOptions in settings, and 0..1 index menuQuit on the quit screen.
	/// </summary>
	private int currentlySelectedMenuItem;	
	private delegate void MenuComponentMethod();			
	/// <summary>
	/// The screen OnGUI draws. Update compares it with MainMenuComponent and QuitMenuComponent to
	/// choose an input handler, and treats any other value as the settings screen.
	/// </summary>
	private MenuComponentMethod currentMenuComponent;
	
	private static float volume;
	const int theDisplayIndex = 0;
	
	public GUISkin menuSkin;
	public AudioClip buttonClickSfx;
	/// <summary>
	/// Static, so it is shared by every instance and visible to other scripts; true while the game
	/// is paused and the menu is drawn and driven.
	/// </summary>
	public static bool pauseEnabled;
	
	/// <summary>
	/// English keys used as GUI control names for SetNextControlName and FocusControl, not as
	/// visible text. Their order fixes what each cursor value means, and their count bounds the
	/// wrap-around in menuSelection.
	/// </summary>
	private string[] menuOptions = new string[4] { "Resume", "World Map", "Options", "Main Menu" };
	/// <summary>
	/// Control names for the five settings rows; indices 0..4 match the cases in
	/// updateSettingsElements (game volume, music volume, language, reset, back).
	/// </summary>
	private string[] settingsOptions = new string[5] { "GameVolume", "MusicVolume", "Language", "Reset", "Back" };	


	/// <summary>
	/// One entry per eLanguage value in enum order; yesStrings and noStrings follow the same order.
	/// </summary>
	private string[] quitStrings = new string[7] {
		"Quit Game. Are you Sure?",
		"Quitter partie. VRAIMENT\u00A0?",
		"Spiel verlassen. BIST DU SICHER?",
		"Abbandona partita. SEI SICURO?",
		"Salir del juego. ¿SEGURO?",
		"Spel stoppen. WEET JE HET ZEKER?",
		"Sair do jogo. VOCÊ TEM CERTEZA?"
	};
	private string[] yesStrings = new string[7] { 
		"Yes", "Oui", "Ja", "sì", "Sí", "ja", "sim" 
	};
	private string[] noStrings = new string[7] { 
		"No", "Non", "Nein", "No", "No", "Nee", "Não" 
	};
	
	public AudioClip mouseOverSound;
	public AudioClip clickSound;
	public AudioClip pauseSound;
	public AudioClip unpauseSound;
	
	
	/// <summary>
	/// Inspector defaults; Start overwrites both from PlayerPrefs.
	/// </summary>
	public float gameVolume = 0.3f;
	public float musicVolume = 0.3f;
	
	/// <summary>
	/// Rows follow eLanguage order and columns follow menuOptions order, so MenuStrings[language,
	/// i] is the visible label of control menuOptions[i].
	/// </summary>
	private string[,] MenuStrings = new string[7, 4] { 
		{  "Resume", "World Map", "Options", "Main Menu" },
		{  "Reprendre", "Carte du Monde", "Options", "Menu principal" },
		{  "Fortsetzen", "Weltkarte", "Optionen", "Hauptmenü" },
		{  "Riprendi", "Mappa del mondo", "Opzioni", "Menu principale" },
		{  "Reanudar", "Mapa del mundo", "Opciones", "Menú principal" },
		{  "Hervatten", "Wereldkaart", "Opties", "Hoofdmenu" },
		{  "Retomar", "Mapa do Mundo", "Opções", "Menu principal" }
	};
	
	/// <summary>
	/// Order matters: GetLanguage casts these values to int to index the localized string tables.
	/// </summary>
	public enum eLanguage
	{
		English,
		French,
		German,
		Italian,
		Spanish,
		Dutch,
		Portugeuse
	}
	
	
	/// <summary>
	/// Control names for the quit screen. Index 0 is No, so resetting the cursor to 0 when the
	/// screen opens defaults to No.
	/// </summary>
	private string[] menuQuit = new string[2] { "No", "Yes" };	
	/// <summary>
	/// Edge-trigger latch for analog input. It is set while a watched axis is non-zero, so holding
	/// the stick moves the cursor or a volume by one step only, and the stick must return to rest
	/// before the next step.
	/// </summary>
	private bool hasMoved = false;
	
	// Use this for initialization
	void Start () 
	{		
		// Turns off Unity's layout pass for OnGUI, which works here because only GUI calls with
		// explicit Rects are used, with no GUILayout.
		useGUILayout = false;
		currentMenuComponent = MainMenuComponent; 
		currentlySelectedMenuItem = 0;
		
		// Saved values win over the inspector defaults; without saved keys, effects start at 1.0
		// and music at 0.7.
		gameVolume = PlayerPrefs.GetFloat("savedEffectsVolume", 1.0f);		
		musicVolume = PlayerPrefs.GetFloat("savedMusicVolume", 0.7f);
		
	}
		
	/// <summary>
	/// Gates only the pause toggle below; if the game is already paused, menu input still runs when
	/// this is false.
	/// </summary>
	public static bool canPause = true;
	
	/// <summary>
	/// Counts presses of the Reset row. The first press makes it 1, which switches the row label to
	/// the confirmation text; the next press with a non-zero count performs the reset. Cleared on
	/// pause, unpause and Back.
	/// </summary>
	int buttonCount = 0;
	
	// Update is called once per frame
	void Update () 
	{
		// Ignores all input for the first two seconds after a scene loads.
		if(Time.timeSinceLevelLoad < 2.0f)
			return;
		
		// In gamepad-camera mode this component handles no input at all.
		if(GamepadCam.usingGamePad)
			return;
		
		if(canPause)
		{
			if(WiiUInput.plusUp || Input.GetKeyDown(KeyCode.Escape))
			{
				// Pausing needs both a scene index outside this list and the game manager in
				// STATE_PLAYING_LEVEL.
				if(Application.loadedLevel != 0 && Application.loadedLevel != 25 && Application.loadedLevel != 54 && Application.loadedLevel != 55 && Application.loadedLevel != 56 && Application.loadedLevel != 51 && Application.loadedLevel != 5 && Application.loadedLevel != 6&& Application.loadedLevel != 7 && GameManager.theGameManager.currentGameState == GameManager.gameState.STATE_PLAYING_LEVEL)//Level Exclusion List
				{
					// Resets the menu to its main screen with the cursor on Resume before setting
					// pauseEnabled, so a previous session's screen or cursor is not reused.
					if(!pauseEnabled)
					{				
						currentMenuComponent = MainMenuComponent; 
						currentlySelectedMenuItem = 0;
						buttonCount = 0;
						GetComponent<AudioSource>().PlayOneShot(pauseSound, gameVolume);
						pauseEnabled = true;
						// A tiny non-zero time scale that all but stops scaled time; unpausing
						// restores 1.
						Time.timeScale = 0.00000001f;
						if(PlatformerPlayerPlus.thePlayer)
						{
							//Called here so that the player's jump cannot be spammed while the game is paused.
							PlatformerPlayerPlus.thePlayer.StartCoroutine("pauseJumpTimer");	
						}
						// The music transition is skipped while
						// PlatformerPlayerPlus.isBehindSomething is set; the transition back on
						// unpause is skipped under the same condition.
						if(!PlatformerPlayerPlus.isBehindSomething)
						{
							MusicManager.theMusicManager.behind.TransitionTo(0.01f);
						}
						// This return matters: without it, the next if would see pauseEnabled now
						// true and unpause in the same frame.
						return;
					}
				
					if(pauseEnabled)
					{
						buttonCount = 0;
						GetComponent<AudioSource>().PlayOneShot(unpauseSound, gameVolume);
						pauseEnabled = false;
						Time.timeScale = 1.0f;
						currentMenuComponent = MainMenuComponent;				
						if(!PlatformerPlayerPlus.isBehindSomething)
						{
							MusicManager.theMusicManager.normal.TransitionTo(0.01f);
						}					
						// Disabling the component stops Unity from calling its Update and OnGUI.
						enabled = false;
						// Skips menu navigation on the frame the menu closes.
						return;
					}
				}
			}
		}
		
		// Sends input to the handler for the screen that currentMenuComponent will draw.
		if(pauseEnabled)
		{
			
			if(currentMenuComponent == this.MainMenuComponent)
			{
				updateMenuElements();
			}
			else if(currentMenuComponent == this.QuitMenuComponent)
			{
				updateQuitMenuElements();
			}
			else
			{
				updateSettingsElements();
			}
		}
	}

	/// <summary>
	/// Draws the main screen: one 200×50 button per menuOptions entry, centered, starting 250 px
	/// above mid-screen and stepping 60 px. On a 1080 px screen the rows sit at y 290, 350, 410 and
	/// 470. A click only moves the cursor and focus through handleSelection; the action runs in
	/// updateMenuElements on the confirm press.
	/// </summary>
	public void MainMenuComponent()
	{
				
		GUI.skin = menuSkin;
		GUI.BeginGroup(new Rect(0,0, Screen.width, Screen.height));	
		int currentLanguageIndex = (int)GetLanguage();
		
		int buttonY = Screen.height/2-250;
		
		for(int i=0; i<menuOptions.Length; i++)
		{
			GUI.SetNextControlName(menuOptions[i]);
			
			// The World Map row is drawn only once the world map has been seen, and buttonY
			// advances only when it is drawn, so the rows below close the gap. updateMenuElements
			// skips index 1 in the same case.
			if(i==1)
			{
				if(GameManager.theGameManager.worldMapSeen)
				{
					if(GUI.Button(new Rect(Screen.width /2 -100, buttonY, 200, 50), MenuStrings[currentLanguageIndex, i]))
					{
						GUI.contentColor = Color.red;
						currentlySelectedMenuItem = i;			
						// Always true in this branch because i is 1; Resume (i 0) below plays no
						// click sound.
						if(i > 0)
						{
							InitiateButtonClickSfx();
						}				
						handleSelection();				
					}
					
					buttonY+=60;					
				}				
				continue;
			}
			
			if(GUI.Button(new Rect(Screen.width /2 - 100, buttonY, 200, 50), MenuStrings[currentLanguageIndex, i]))
			{				
				GUI.contentColor = Color.red;
				currentlySelectedMenuItem = i;
				
				if(i > 0)
				{
					InitiateButtonClickSfx();
				}
				
				handleSelection();				
			}
			
			buttonY+=60;
		}
		
		// Gives keyboard focus to the cursor's control name, so the highlighted button follows
		// gamepad navigation.
		GUI.FocusControl(menuOptions[currentlySelectedMenuItem]);
				
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Draws the settings screen: a localized header and labels, then buttons for game volume,
	/// music volume, language, reset and back, with control names matching settingsOptions. Each
	/// language case draws the same layout with its own text. A language outside the seven cases
	/// gets none of the labels and no Language, Reset or Back button. Clicks only set the cursor
	/// and focus.
	/// </summary>
	public void SettingsComponent()
	{
		GUI.skin = menuSkin;
		GUI.BeginGroup(new Rect(0,0, Screen.width, Screen.height));

		switch(GUIManager.theGuiManager.currentLanguage)
		{
		case GUIManager.Languages.ENGLISH:
		{
			GUI.Box(new Rect(Screen.width /2 - 200, Screen.height/2 - 300, 400, 25), "Settings Menu");
			GUI.Box(new Rect(Screen.width /2 - 200, Screen.height/2 - 255, 400, 25), "Game Volume");
			
			GUI.Box(new Rect(Screen.width /2 - 200, Screen.height/2 - 205, 400, 25), "Music Volume");

			GUI.Box(new Rect(Screen.width /2 - 200, Screen.height/2 - 135, 400, 25), "Language");
			
			break;
		}

		case GUIManager.Languages.FRENCH:
		{
			GUI.Box(new Rect(Screen.width /2 - 200, Screen.height/2 - 300, 400, 25), "Menu des paramètres");
			GUI.Box(new Rect(Screen.width /2 - 200, Screen.height/2 - 255, 400, 25), "Volume du jeu");
			
			GUI.Box(new Rect(Screen.width /2 - 200, Screen.height/2 - 205, 400, 25), "Volume de la musique");

			GUI.Box(new Rect(Screen.width /2 - 200, Screen.height/2 - 135, 400, 25), "langue");
			
			break;
		}

		case GUIManager.Languages.GERMAN:
		{
			GUI.Box(new Rect(Screen.width /2 - 200, Screen.height/2 - 300, 400, 25), "Einstellungen");
			GUI.Box(new Rect(Screen.width /2 - 200, Screen.height/2 - 255, 400, 25), "Spiellautstärke");
			
			GUI.Box(new Rect(Screen.width /2 - 200, Screen.height/2 - 205, 400, 25), "Musiklautstärke");

			GUI.Box(new Rect(Screen.width /2 - 200, Screen.height/2 - 135, 400, 25), "Sprache");
			
			break;
		}

		case GUIManager.Languages.ITALIAN:
		{
			GUI.Box(new Rect(Screen.width /2 - 200, Screen.height/2 - 300, 400, 25), "Menu impostazioni");
			GUI.Box(new Rect(Screen.width /2 - 200, Screen.height/2 - 255, 400, 25), "Volume gioco");
			
			GUI.Box(new Rect(Screen.width /2 - 200, Screen.height/2 - 205, 400, 25), "Volume musica");

			GUI.Box(new Rect(Screen.width /2 - 200, Screen.height/2 - 135, 400, 25), "lingua");
			
			break;
		}

		case GUIManager.Languages.SPANISH:
		{
			GUI.Box(new Rect(Screen.width /2 - 200, Screen.height/2 - 300, 400, 25), "Menú de ajustes");
			GUI.Box(new Rect(Screen.width /2 - 200, Screen.height/2 - 255, 400, 25), "Volumen del juego");
			
			GUI.Box(new Rect(Screen.width /2 - 200, Screen.height/2 - 205, 400, 25), "Volumen de la música");

			GUI.Box(new Rect(Screen.width /2 - 200, Screen.height/2 - 135, 400, 25), "idioma");
			
			break;
	}

		case GUIManager.Languages.DUTCH:
		{
			GUI.Box(new Rect(Screen.width /2 - 200, Screen.height/2 - 300, 400, 25), "Instellingen");
			GUI.Box(new Rect(Screen.width /2 - 200, Screen.height/2 - 255, 400, 25), "Spelvolume");
			
			GUI.Box(new Rect(Screen.width /2 - 200, Screen.height/2 - 205, 400, 25), "Muziekvolume");

			GUI.Box(new Rect(Screen.width /2 - 200, Screen.height/2 - 135, 400, 25), "taal");
			
			break;
		}

		case GUIManager.Languages.PORTUGEUSE:
		{
			GUI.Box(new Rect(Screen.width /2 - 200, Screen.height/2 - 300, 400, 25), "Menu de configurações");
			GUI.Box(new Rect(Screen.width /2 - 200, Screen.height/2 - 255, 400, 25), "Volume do jogo");
			
			GUI.Box(new Rect(Screen.width /2 - 200, Screen.height/2 - 205, 400, 25), "Volume da música");

			GUI.Box(new Rect(Screen.width /2 - 200, Screen.height/2 - 135, 400, 25), "língua");
			
			break;
		}

		default:
			break;
		}
		
		
		
		// The empty-label button is the focusable row; the slider drawn over it shows gameVolume,
		// which changes only through updateSettingsElements.
		GUI.SetNextControlName("GameVolume");
		
		if(GUI.Button(new Rect(Screen.width /2 - 200, Screen.height/2 - 230, 400, 25), string.Empty))
		{
			InitiateButtonClickSfx();
			GUI.contentColor = Color.red;
			currentlySelectedMenuItem = 0;
			handleSelection();
		}
			
		// Slider rect: 95 px in from the row's left edge and 5 px down, inside the row button.
		GUI.HorizontalSlider(new Rect(Screen.width /2 - 200 + 95, Screen.height/2 - 230 + 5, 200, 25), gameVolume, 0, 1); 	
				
		GUI.SetNextControlName("MusicVolume");
			
		if(GUI.Button(new Rect(Screen.width /2 - 200, Screen.height/2 - 180, 400, 25), string.Empty))
		{
			InitiateButtonClickSfx();
			GUI.contentColor = Color.red;
			currentlySelectedMenuItem = 1;
			handleSelection();
		}
		
		GUI.HorizontalSlider(new Rect(Screen.width /2 - 200 + 95, Screen.height/2 - 180 + 5, 200, 25), musicVolume, 0, 1); 	
		
		GUI.SetNextControlName("Language");

		switch(GUIManager.theGuiManager.currentLanguage)
		{
		case GUIManager.Languages.ENGLISH:
		{
			if(GUI.Button(new Rect(Screen.width /2 - 200, Screen.height/2 - 110, 400, 25), "English"))
			{
				GUI.contentColor = Color.red;
				currentlySelectedMenuItem = 2;
				handleSelection();
				InitiateButtonClickSfx();
			}			
			break;
		}
		case GUIManager.Languages.FRENCH:
		{
			if(GUI.Button(new Rect(Screen.width /2 - 200, Screen.height/2 - 110, 400, 25), "Français"))
			{
				GUI.contentColor = Color.red;
				currentlySelectedMenuItem = 2;
				handleSelection();
				InitiateButtonClickSfx();
			}			
			break;
		}
		case GUIManager.Languages.GERMAN:
		{
			if(GUI.Button(new Rect(Screen.width /2 - 200, Screen.height/2 - 110, 400, 25), "Deutsch"))
			{
				GUI.contentColor = Color.red;
				currentlySelectedMenuItem = 2;
				handleSelection();
				InitiateButtonClickSfx();
			}			
			break;
		}
		case GUIManager.Languages.ITALIAN:
		{
			if(GUI.Button(new Rect(Screen.width /2 - 200, Screen.height/2 - 110, 400, 25), "Italiano"))
			{
				GUI.contentColor = Color.red;
				currentlySelectedMenuItem = 2;
				handleSelection();
				InitiateButtonClickSfx();
			}			
			break;
		}

		case GUIManager.Languages.SPANISH:
		{
			if(GUI.Button(new Rect(Screen.width /2 - 200, Screen.height/2 - 110, 400, 25), "Español"))
			{
				GUI.contentColor = Color.red;
				currentlySelectedMenuItem = 2;
				handleSelection();
				InitiateButtonClickSfx();
			}			
			break;
		}

		case GUIManager.Languages.DUTCH:
		{
			if(GUI.Button(new Rect(Screen.width /2 - 200, Screen.height/2 - 110, 400, 25), "Nederlands"))
			{
				GUI.contentColor = Color.red;
				currentlySelectedMenuItem = 2;
				handleSelection();
				InitiateButtonClickSfx();
			}			
			break;
		}
		case GUIManager.Languages.PORTUGEUSE:
		{
			if(GUI.Button(new Rect(Screen.width /2 - 200, Screen.height/2 - 110, 400, 25), "Português"))
			{
				GUI.contentColor = Color.red;
				currentlySelectedMenuItem = 2;
				handleSelection();
				InitiateButtonClickSfx();
			}			
			break;
		}
		default:
			break;
		}
		
		// A buttonCount above zero means Reset was pressed once; the row then asks for
		// confirmation in the same slot, under the same control name.
		if(buttonCount > 0)
		{
			GUI.SetNextControlName("Reset");
			
			switch(GUIManager.theGuiManager.currentLanguage)
			{
			case GUIManager.Languages.ENGLISH:
			{
				if(GUI.Button(new Rect(Screen.width /2 - 200, Screen.height/2 - 15, 400, 25), "Are you sure?"))
				{
					GUI.contentColor = Color.red;
					currentlySelectedMenuItem = 3;
					handleSelection();
					InitiateButtonClickSfx();
				}					
				break;
			}
			case GUIManager.Languages.FRENCH:
			{
				if(GUI.Button(new Rect(Screen.width /2 - 200, Screen.height/2 - 15, 400, 25), "Es-tu sûr?"))
				{
					GUI.contentColor = Color.red;
					currentlySelectedMenuItem = 3;
					handleSelection();
					InitiateButtonClickSfx();
				}					
				break;
			}
			case GUIManager.Languages.GERMAN:
			{
				if(GUI.Button(new Rect(Screen.width /2 - 200, Screen.height/2 - 15, 400, 25), "Bist du sicher?"))
				{
					GUI.contentColor = Color.red;
					currentlySelectedMenuItem = 3;
					handleSelection();
					InitiateButtonClickSfx();
				}					
				break;
			}
			case GUIManager.Languages.ITALIAN:
			{
				if(GUI.Button(new Rect(Screen.width /2 - 200, Screen.height/2 - 15, 400, 25), "Sei sicuro?"))
				{
					GUI.contentColor = Color.red;
					currentlySelectedMenuItem = 3;
					handleSelection();
					InitiateButtonClickSfx();
				}					
				break;
			}
			case GUIManager.Languages.SPANISH:
			{
				if(GUI.Button(new Rect(Screen.width /2 - 200, Screen.height/2 - 15, 400, 25), "¿Estas seguro?"))
				{
					GUI.contentColor = Color.red;
					currentlySelectedMenuItem = 3;
					handleSelection();
					InitiateButtonClickSfx();
				}					
				break;
			}
			case GUIManager.Languages.DUTCH:
			{
				if(GUI.Button(new Rect(Screen.width /2 - 200, Screen.height/2 - 15, 400, 25), "Weet je het zeker?"))
				{
					GUI.contentColor = Color.red;
					currentlySelectedMenuItem = 3;
					handleSelection();
					InitiateButtonClickSfx();
				}					
				break;
			}
			case GUIManager.Languages.PORTUGEUSE:
			{
				if(GUI.Button(new Rect(Screen.width /2 - 200, Screen.height/2 - 15, 400, 25), "Você tem certeza?"))
				{
					GUI.contentColor = Color.red;
					currentlySelectedMenuItem = 3;
					handleSelection();
					InitiateButtonClickSfx();
				}					
				break;
			}
			default:
				break;
			}						
		}
		else
		{
			GUI.SetNextControlName("Reset");
			
			switch(GUIManager.theGuiManager.currentLanguage)
			{
			case GUIManager.Languages.ENGLISH:
			{
				if(GUI.Button(new Rect(Screen.width /2 - 200, Screen.height/2 - 15, 400, 25), "Reset Game"))
				{
					GUI.contentColor = Color.red;
					currentlySelectedMenuItem = 3;
					handleSelection();
					InitiateButtonClickSfx();
				}					
				break;
			}
			case GUIManager.Languages.FRENCH:
			{
				if(GUI.Button(new Rect(Screen.width /2 - 200, Screen.height/2 - 15, 400, 25), "Réinitialiser partie"))
				{
					GUI.contentColor = Color.red;
					currentlySelectedMenuItem = 3;
					handleSelection();
					InitiateButtonClickSfx();
				}					
				break;
			}
			case GUIManager.Languages.GERMAN:
			{
				if(GUI.Button(new Rect(Screen.width /2 - 200, Screen.height/2 - 15, 400, 25), "Spiel zurücksetzen"))
				{
					GUI.contentColor = Color.red;
					currentlySelectedMenuItem = 3;
					handleSelection();
					InitiateButtonClickSfx();
				}					
				break;
			}
			case GUIManager.Languages.ITALIAN:
			{
				if(GUI.Button(new Rect(Screen.width /2 - 200, Screen.height/2 - 15, 400, 25), "Azzera partita"))
				{
					GUI.contentColor = Color.red;
					currentlySelectedMenuItem = 3;
					handleSelection();
					InitiateButtonClickSfx();
				}					
				break;
			}
			case GUIManager.Languages.SPANISH:
			{
				if(GUI.Button(new Rect(Screen.width /2 - 200, Screen.height/2 - 15, 400, 25), "Restablecer"))
				{
					GUI.contentColor = Color.red;
					currentlySelectedMenuItem = 3;
					handleSelection();
					InitiateButtonClickSfx();
				}					
				break;
			}
			case GUIManager.Languages.DUTCH:
			{
				if(GUI.Button(new Rect(Screen.width /2 - 200, Screen.height/2 - 15, 400, 25), "Spel resetten"))
				{
					GUI.contentColor = Color.red;
					currentlySelectedMenuItem = 3;
					handleSelection();
					InitiateButtonClickSfx();
				}					
				break;
			}
			case GUIManager.Languages.PORTUGEUSE:
			{
				if(GUI.Button(new Rect(Screen.width /2 - 200, Screen.height/2 - 15, 400, 25), "Reiniciar jogo"))
				{
					GUI.contentColor = Color.red;
					currentlySelectedMenuItem = 3;
					handleSelection();
					InitiateButtonClickSfx();
				}					
				break;
			}
			default:
				break;
			}			
			
		}
		
		GUI.SetNextControlName("Back");

		switch(GUIManager.theGuiManager.currentLanguage)
		{
		case GUIManager.Languages.ENGLISH:
		{
			if(GUI.Button(new Rect(Screen.width /2 - 200, Screen.height/2 + 10, 400, 25), "Back"))
			{
				InitiateButtonClickSfx();
				GUI.contentColor = Color.red;
				currentlySelectedMenuItem = 4;
				handleSelection();							
			}					
			break;
		}
		case GUIManager.Languages.FRENCH:
		{
			if(GUI.Button(new Rect(Screen.width /2 - 200, Screen.height/2 + 10, 400, 25), "Retour"))
			{
				InitiateButtonClickSfx();
				GUI.contentColor = Color.red;
				currentlySelectedMenuItem = 4;
				handleSelection();							
			}						
			break;
		}
		case GUIManager.Languages.GERMAN:
		{
			if(GUI.Button(new Rect(Screen.width /2 - 200, Screen.height/2 + 10, 400, 25), "Zurück"))
			{
				InitiateButtonClickSfx();
				GUI.contentColor = Color.red;
				currentlySelectedMenuItem = 4;
				handleSelection();							
			}						
			break;
		}
		case GUIManager.Languages.ITALIAN:
		{
			if(GUI.Button(new Rect(Screen.width /2 - 200, Screen.height/2 + 10, 400, 25), "Indietro"))
			{
				InitiateButtonClickSfx();
				GUI.contentColor = Color.red;
				currentlySelectedMenuItem = 4;
				handleSelection();							
			}						
			break;
		}
		case GUIManager.Languages.SPANISH:
		{
			if(GUI.Button(new Rect(Screen.width /2 - 200, Screen.height/2 + 10, 400, 25), "Volver"))
			{
				InitiateButtonClickSfx();
				GUI.contentColor = Color.red;
				currentlySelectedMenuItem = 4;
				handleSelection();							
			}						
			break;
		}
		case GUIManager.Languages.DUTCH:
		{
			if(GUI.Button(new Rect(Screen.width /2 - 200, Screen.height/2 + 10, 400, 25), "Terug"))
			{
				InitiateButtonClickSfx();
				GUI.contentColor = Color.red;
				currentlySelectedMenuItem = 4;
				handleSelection();							
			}						
			break;
		}
		case GUIManager.Languages.PORTUGEUSE:
		{
			if(GUI.Button(new Rect(Screen.width /2 - 200, Screen.height/2 + 10, 400, 25), "Voltar"))
			{
				InitiateButtonClickSfx();
				GUI.contentColor = Color.red;
				currentlySelectedMenuItem = 4;
				handleSelection();							
			}						
			break;
		}
		default:
			break;
		}
								
		// Indexes settingsOptions, whose five names cover the cursor values 0..4 that
		// updateSettingsElements clamps to.
		GUI.FocusControl(settingsOptions[currentlySelectedMenuItem]);		
		GUI.EndGroup();		
	}
	
	/// <summary>
	/// Plays the click sound through this object's AudioSource, scaled by gameVolume.
	/// </summary>
	private void InitiateButtonClickSfx()
	{
		GetComponent<AudioSource>().PlayOneShot(buttonClickSfx, gameVolume);
	}
	
	/// <summary>
	/// GUITarget(0) limits OnGUI calls to display 0. Inside, Camera.current is checked, and the
	/// active screen is drawn when its target display is 0 or 1.
	/// </summary>
	[GUITarget(0)]
	void OnGUI () 
	{
		if(pauseEnabled)
		{
			// Camera.current can be null during OnGUI; returning here keeps the targetDisplay read
			// from throwing.
			if(!Camera.current)
				return;
			
			if(Camera.current.targetDisplay == theDisplayIndex)
			{
				currentMenuComponent();
			}			
			else if(Camera.current.targetDisplay == 1)
			{
				currentMenuComponent();
			}
		}
	}
	
	/// <summary>
	/// Moves a cursor one step with wrap-around over menuItems: with 4 items, "up" from 0 gives 3
	/// and "down" from 3 gives 0. Any other direction string leaves the cursor unchanged. Plays the
	/// hover sound on every call while paused, and returns 0 when not paused.
	/// </summary>
	int menuSelection(string[] menuItems, int selectedItem, string direction)
	{
		if(!pauseEnabled)
		{
			return 0;
		}
		
		if(direction == "up")  
		{
			if(selectedItem == 0)
			{
				selectedItem = menuItems.GetLength(0) - 1;
			} 
			else 
			{
				selectedItem -= 1;	
			}
		}	
		
		if(direction == "down")  
		{
			if(selectedItem == menuItems.GetLength(0) - 1)
			{
				selectedItem = 0;
			} 
			else 
			{
				selectedItem += 1;	
			}
		}
		
		GetComponent<AudioSource>().PlayOneShot(mouseOverSound, gameVolume);
		
		return selectedItem;
	}
	
	/// <summary>
	/// Main-screen input: one cursor step per stick push (positive vertical is up), then the
	/// confirm button (Wii U B or Jump) acts on the cursor.
	/// </summary>
	void updateMenuElements()
	{
		float gamepadAim = Input.GetAxis("Vertical");
		
		if(gamepadAim > 0 && !hasMoved) 
		{
			currentlySelectedMenuItem = menuSelection(menuOptions, currentlySelectedMenuItem, "up");
			// With World Map hidden, landing on 1 pushes one more step in the same direction: up
			// from 2 gives 0, and down from 0 gives 2.
			if(!GameManager.theGameManager.worldMapSeen)
			{
				if(currentlySelectedMenuItem == 1)
				{
					currentlySelectedMenuItem--;
				}
			}			
		}
		else if(gamepadAim< 0 && !hasMoved) 
		{
			currentlySelectedMenuItem = menuSelection(menuOptions, currentlySelectedMenuItem, "down");     
			if(!GameManager.theGameManager.worldMapSeen)
			{
				if(currentlySelectedMenuItem == 1)
				{
					currentlySelectedMenuItem++;
				}
			}			
		}
		
		// Must run after the move checks, so this frame's move is tested against the previous
		// frame's latch.
		if(gamepadAim!= 0)
		{
			hasMoved = true;
		} else {
			hasMoved = false;
		}
		
		if(WiiUInput.BPressed || Input.GetButtonDown("Jump"))
		{
			if(pauseEnabled)
			{
				switch(currentlySelectedMenuItem)
				{
				// Same unpause steps as the Escape path, plus restarting the player's jump timer.
				case 0: //resume
					if(pauseEnabled)
					{
						if(PlatformerPlayerPlus.thePlayer)
						{
							PlatformerPlayerPlus.thePlayer.StartCoroutine("pauseJumpTimer");	
						}						
						pauseEnabled = false;						
						Time.timeScale = 1.0f;
						if(!PlatformerPlayerPlus.isBehindSomething)
						{
							MusicManager.theMusicManager.normal.TransitionTo(0.01f);
						}															
						enabled = false;						
					}
					break;
				case 3: //quit game
					OpenQuitMenu();
					break;
				// The cursor stays at 2, so the settings screen opens with the Language row
				// selected.
				case 2: //settings
					currentMenuComponent = SettingsComponent;
					break;
				// Unpauses and hands the scene change to the game manager: next scene 6, the
				// player's position saved in ponchoEntryPosition, and state STATE_ENDING_LEVEL.
				// This requires PlatformerPlayerPlus.thePlayer to exist.
				case 1: //load WorldMap 	
					if(pauseEnabled)
					{						
						pauseEnabled = false;						
						Time.timeScale = 1.0f;
					}
					if(!PlatformerPlayerPlus.isBehindSomething)
					{
						MusicManager.theMusicManager.normal.TransitionTo(0.01f);
					}
					GameManager theGameManagerScript = GameManager.theGameManager;
					theGameManagerScript.nextScene = 6;						
					theGameManagerScript.ponchoEntryPosition = PlatformerPlayerPlus.thePlayer.transform.position;
					theGameManagerScript.currentGameState = GameManager.gameState.STATE_ENDING_LEVEL;
					break;
				default:
					break;
				}				
				// Plays for any confirm press on this screen, whatever the cursor.
				GetComponent<AudioSource>().PlayOneShot(clickSound, gameVolume);
			}						
		}
	}
	
	/// <summary>
	/// Applies an effects volume to the music manager's limit and its SFX source, then asks the
	/// manager to save.
	/// </summary>
	private void SetSFXVolume(float volume)
	{
		MusicManager.theMusicManager.maxSFXVolume = volume;
		MusicManager.theMusicManager.sfxAudio.volume = volume;
		MusicManager.theMusicManager.saveSettings();		
	}
	
	/// <summary>
	/// Stores the music volume as the manager's maximum and saves it. Outside scenes 19, 7, 25 and
	/// 30, it also cancels any fade and sets the playing music source's volume at once.
	/// </summary>
	private void SetMusicVolume(float volume)
	{	
		if(GameManager.theGameManager.currentScene != 19 && GameManager.theGameManager.currentScene != 7 && GameManager.theGameManager.currentScene != 25 && GameManager.theGameManager.currentScene != 30)	
		{			
			MusicManager.theMusicManager.isFadingIn = false;
			MusicManager.theMusicManager.isFadingOut = false;
			MusicManager.theMusicManager.musicAudio.volume = volume;		
		}
				
		MusicManager.theMusicManager.maxMusicVolume = volume;
		MusicManager.theMusicManager.saveSettings();
	}

	/// <summary>
	/// Sign that returns 0 for 0. Mathf.Sign returns 1 for 0, which would raise the selected volume
	/// on every frame the stick rests.
	/// </summary>
	float MySign(float s)
	{
		if (s > 0)
  			return 1.0f;
     	else if (s < 0)
     		return -1.0f;
  		else
     		return 0.0f;
	}

	/// <summary>
	/// Settings input: the vertical axis moves the cursor over five rows, the horizontal axis
	/// nudges the selected volume by 0.1 per push, and the confirm button acts on the current row.
	/// </summary>
	void updateSettingsElements()
	{
		
		float gamepadAim = Input.GetAxis("Horizontal");
		float gamepadVertAim = Input.GetAxis("Vertical");
		
		if(gamepadVertAim > 0 && !hasMoved) 
		{
			currentlySelectedMenuItem = menuSelection(settingsOptions, currentlySelectedMenuItem, "up");
		}
		else if(gamepadVertAim< 0 && !hasMoved) 
		{
			currentlySelectedMenuItem = menuSelection(settingsOptions, currentlySelectedMenuItem, "down");
		}
		
		// Keeps the cursor within the five rows that index settingsOptions.
		if(currentlySelectedMenuItem > 4)
		{
			currentlySelectedMenuItem = 4;
		}
		
		if(currentlySelectedMenuItem < 0)
		{
			currentlySelectedMenuItem = 0;
		}
		
		if(currentlySelectedMenuItem == 0 && !hasMoved) //effects volume
		{
			// Example: at 0.95, a push right gives 1.05, clamped to 1.0. At rest MySign is 0 and
			// nothing changes. Pushing past a limit yields the same value and skips the setter and
			// its save.
			float newGameVolume = Mathf.Clamp01(gameVolume + (MySign(gamepadAim) * 0.1f));			
			
			if(newGameVolume != gameVolume)
			{
				gameVolume = newGameVolume;
				SetSFXVolume(gameVolume);
			}			
		}
		
		if(currentlySelectedMenuItem == 1 && !hasMoved) //music volume
		{
			float newMusicVolume = Mathf.Clamp01(musicVolume + (MySign(gamepadAim) * 0.1f));			
				
			if(newMusicVolume != musicVolume)
			{
				musicVolume = newMusicVolume;
				SetMusicVolume(musicVolume);
			}			
		}
		
		// Either axis sets the latch, so a sideways push also blocks a vertical step until the
		// stick is released, and the reverse.
		if(gamepadVertAim != 0 || gamepadAim != 0)
		{
			hasMoved = true;
		} else {
			hasMoved = false;
		}
		
		if((WiiUInput.BPressed || Input.GetButtonDown("Jump")) && pauseEnabled)
		{
			switch(currentlySelectedMenuItem)
			{
			// Each confirm press adds 0.1 and wraps to 0 once the value passes 1.05: 0.9 gives
			// about 1.0 (clamped to 1.0), and the next press gives 1.1, which wraps to 0. The 0.05
			// margin keeps float drift near 1.0 from wrapping early.
			case 0: //effects volume				
				gameVolume += 0.1f;					
					
				if(gameVolume > 1.05f)
				{						
					gameVolume = 0.0f;						
				}
					
				gameVolume = Mathf.Clamp01(gameVolume);
				SetSFXVolume(gameVolume);
				break;
					
			case 1: //music volume					
				musicVolume += 0.1f;
		
				if(musicVolume > 1.05f)
				{
					musicVolume = 0.0f;
				}
				
				musicVolume = Mathf.Clamp01(musicVolume);
				SetMusicVolume(musicVolume);
				break;
					
			// Steps GUIManager's language to the next enum value, wrapping from PORTUGEUSE to
			// ENGLISH, and saves it as an int under "theLanguage".
			case 2: //language				
				if(GUIManager.theGuiManager.currentLanguage == GUIManager.Languages.PORTUGEUSE)
				{
					GUIManager.theGuiManager.currentLanguage = GUIManager.Languages.ENGLISH;
				}
				else
				{
					GUIManager.theGuiManager.currentLanguage++;
				}					
				
				PlayerPrefs.SetInt("theLanguage", (int)GUIManager.theGuiManager.currentLanguage);
					
				// Glib and BrokenRobot objects in the scene rebuild their sentences, so their text
				// follows the new language at once.
				Glib[] glibs = FindObjectsOfType<Glib>();
				for(int i=0; i<glibs.Length; i++)
				{
					glibs[i].initSentences();
				}
									
				BrokenRobot[] robots = FindObjectsOfType<BrokenRobot>();
				for(int i=0; i<robots.Length; i++)
				{
					robots[i].initSentences();
				}					
				break;
					
			// Reset takes two presses: the first only bumps buttonCount. The second clears all
			// PlayerPrefs and the inventory, unpauses, fades to scene 0, sets both volumes to 1
			// and saves them, and resets the game manager's scene fields and world-map flag.
			case 3: //reset					
				if(buttonCount > 0)
				{
					PlayerPrefs.DeleteAll();
						
					InventoryManager.theInventoryManager.resetItems();
						
					pauseEnabled = false;
					Time.timeScale = 1.0f;
					currentMenuComponent = MainMenuComponent;
					
					AutoFade.LoadLevel(0, 0.1f, 0.1f, Color.black);
					
					gameVolume = 1.0f;
					musicVolume = 1.0f;
					
					MusicManager.theMusicManager.maxSFXVolume = gameVolume;
					MusicManager.theMusicManager.sfxAudio.volume = gameVolume;
					MusicManager.theMusicManager.maxMusicVolume = musicVolume;
					MusicManager.theMusicManager.musicAudio.volume = musicVolume;
					MusicManager.theMusicManager.saveSettings();
					
					GameManager.theGameManager.currentScene = 0;
					GameManager.theGameManager.previousScene = -1;
					GameManager.theGameManager.nextScene = 0;
					GameManager.theGameManager.worldMapSeen = false;
				}
				// Also runs after a reset, so the count keeps growing until Back or the next pause
				// clears it.
				buttonCount++;
				break;
					
			// Returns to the main screen on Resume and cancels any pending reset confirmation.
			case 4: //back
				currentMenuComponent = MainMenuComponent;
				buttonCount = 0;
				currentlySelectedMenuItem = 0;
				break;
					
			default:
				currentMenuComponent = MainMenuComponent;					
				break;
			}
				
			GetComponent<AudioSource>().PlayOneShot(clickSound, gameVolume);
		}		
	}
	
	/// <summary>
	/// Moves keyboard focus to the cursor's control name, taken from settingsOptions on the
	/// settings screen and from menuOptions otherwise.
	/// </summary>
	void handleSelection()
	{
		if(currentMenuComponent == SettingsComponent)
		{
			GUI.FocusControl(settingsOptions[currentlySelectedMenuItem]);
		}
		else
		{
			GUI.FocusControl(menuOptions[currentlySelectedMenuItem]);
		}

		
	}

	/// <summary>
	/// Opens the quit confirmation with the cursor on No.
	/// </summary>
	void OpenQuitMenu()
	{
		currentlySelectedMenuItem = 0;		
		currentMenuComponent = QuitMenuComponent;		
	}
	
	/// <summary>
	/// Draws the quit confirmation: a localized question, then No above Yes, with focus on the
	/// cursor's button. The buttons' click results are not read; the choice is confirmed in
	/// updateQuitMenuElements.
	/// </summary>
	void QuitMenuComponent()
	{
		int currentLanguageIndex = (int)GetLanguage();

		GUI.skin = menuSkin;
		GUI.BeginGroup(new Rect(0,0, Screen.width, Screen.height));	
		
		GUI.Box(new Rect(Screen.width /2 - 150, Screen.height/2 -120, 300, 50), quitStrings[currentLanguageIndex]);

	      GUI.SetNextControlName(menuQuit[0]);
	      GUI.Button(new Rect(Screen.width /2 - 100, Screen.height/2 -60, 200, 50), noStrings[currentLanguageIndex]);
	      
	      GUI.SetNextControlName(menuQuit[1]);
			GUI.Button(new Rect(Screen.width /2 - 100, Screen.height/2 , 200, 50), yesStrings[currentLanguageIndex]);	
		        
		GUI.FocusControl(menuQuit[currentlySelectedMenuItem]);

		GUI.EndGroup();				
	}
	
	/// <summary>
	/// Quit-screen input: the vertical axis toggles between No (0) and Yes (1) with wrap-around,
	/// and the confirm button acts on the cursor.
	/// </summary>
	void updateQuitMenuElements()
	{
		float gamepadAim = Input.GetAxis("Vertical");
		
		
		if(gamepadAim > 0 && !hasMoved) 
		{
			currentlySelectedMenuItem = menuSelection(menuQuit, currentlySelectedMenuItem, "up");
		}
		else if(gamepadAim< 0 && !hasMoved) 
		{
			currentlySelectedMenuItem = menuSelection(menuQuit, currentlySelectedMenuItem, "down");
		}
		
		if(gamepadAim!= 0)
		{
			hasMoved = true;
		} else {
			hasMoved = false;
		}
		
		if((WiiUInput.BPressed || Input.GetButtonDown("Jump")) && pauseEnabled)
		{			
			switch(currentlySelectedMenuItem)
			{
			case 0: //no, back to the pause menu					
				currentlySelectedMenuItem = 0;					
				currentMenuComponent = MainMenuComponent;					
				break;
					
			// Unpauses, mutes all audio through AudioListener.volume, sets the next scene to 0,
			// and advances the game manager's state to the next value of its enum.
			case 1: //load MainMenu						
				if(pauseEnabled)
				{		
					pauseEnabled = false;				
					Time.timeScale = 1.0f;
				}
					
				AudioListener.volume = 0;
								
				GameManager.theGameManager.nextScene = 0;
				GameManager.theGameManager.currentGameState++;
					
				if(!PlatformerPlayerPlus.isBehindSomething)
				{						
					MusicManager.theMusicManager.normal.TransitionTo(0.01f);
				}
				break;					
			}
		}
	}
	
}
