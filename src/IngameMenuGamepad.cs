/*
 * Runs a gamepad-driven pause menu with three screens: main, settings and quit confirmation.
 * Update reads the pause button and stick or B-button input, and routes that input to the handler
 * for the current screen. OnGUI draws whichever screen the currentMenuComponent delegate points
 * at. Both paths share currentlySelectedMenuItem, hasMoved and buttonCount, so every screen change
 * has to leave the selection index valid for the new screen's name array. Pausing sets the time
 * scale close to zero, and resuming turns this component off.
 */
using UnityEngine;

public class IngameMenuGamepad : MonoBehaviour
{
	private const int theDisplayIndex = 0;
	public GUISkin menuSkin;
	public AudioClip buttonClickSfx;
	public AudioClip mouseOverSound;
	public AudioClip clickSound;
	public AudioClip pauseSound;
	public AudioClip unpauseSound;
	/// <summary>
	/// Static gate checked before the plus button may toggle pause; while false, pressing plus
	/// neither opens nor closes the menu.
	/// </summary>
	public static bool canPause = true;
	/// <summary>
	/// Index into the current screen's control-name array: menuOptions (0–3), settingsOptions (0–4)
	/// or menuQuit (0–1). It is also the key for the B-button switch in each update handler.
	/// </summary>
	private int currentlySelectedMenuItem;
	/// <summary>
	/// Update compares this against the method groups to pick an input handler, and OnGUI invokes
	/// it to draw, so input handling and drawing always follow the same screen.
	/// </summary>
	private IngameMenuGamepad.MenuComponentMethod currentMenuComponent;
	private static float volume;
	public static bool pauseEnabled;
	/// <summary>
	/// Edge flag for stick input: a held stick moves the selection or changes a volume only once,
	/// until the axis returns to exactly zero.
	/// </summary>
	private bool hasMoved;
	/// <summary>
	/// Counts presses on the settings Reset entry. The first press only raises it and swaps the
	/// label to the confirmation text; a press made while it is above zero performs the reset.
	/// Pausing, unpausing and Back set it to zero.
	/// </summary>
	private int buttonCount;
	/// <summary>
	/// Used as control names for SetNextControlName and FocusControl, and as the wrap length for
	/// selection. The visible text comes from MenuStrings.
	/// </summary>
	private string[] menuOptions = new string[] { "Resume", "World Map", "Options", "Main Menu" };
	/// <summary>
	/// Control names in SettingsComponent; their positions match the case numbers in
	/// updateSettingsElements.
	/// </summary>
	private string[] settingsOptions = new string[] { "GameVolume", "MusicVolume", "Language", "Reset", "Back" };
	/// <summary>
	/// Indexed by the int value of eLanguage, so the entry order must follow that enum. The same
	/// holds for yesStrings and noStrings.
	/// </summary>
	private string[] quitStrings = new string[]
	{
		"Quit Game. Are you Sure?",
		"Quitter partie. VRAIMENT\u00A0?",
		"Spiel verlassen. BIST DU SICHER?",
		"Abbandona partita. SEI SICURO?",
		"Salir del juego. ¿SEGURO?",
		"Spel stoppen. WEET JE HET ZEKER?",
		"Sair do jogo. VOCÊ TEM CERTEZA?"
	};
	private string[] yesStrings = new string[] { "Yes", "Oui", "Ja", "sì", "Sí", "ja", "sim" };
	private string[] noStrings = new string[] { "No", "Non", "Nein", "No", "No", "Nee", "Não" };
	public float gameVolume = 0.3f;
	public float musicVolume = 0.3f;
	/// <summary>
	/// One row per eLanguage value and one column per menuOptions index, read as
	/// MenuStrings[language, i].
	/// </summary>
	private string[,] MenuStrings = new string[,]
	{
		{ "Resume", "World Map", "Options", "Main Menu" },
		{ "Reprendre", "Carte du Monde", "Options", "Menu principal" },
		{ "Fortsetzen", "Weltkarte", "Optionen", "Hauptmenü" },
		{ "Riprendi", "Mappa del mondo", "Opzioni", "Menu principale" },
		{ "Reanudar", "Mapa del mundo", "Opciones", "Menú principal" },
		{ "Hervatten", "Wereldkaart", "Opties", "Hoofdmenu" },
		{ "Retomar", "Mapa do Mundo", "Opções", "Menu principal" }
	};
	/// <summary>
	/// Control names for the quit screen: index 0 is No and index 1 is Yes, matching the cases in
	/// updateQuitMenuElements.
	/// </summary>
	private string[] menuQuit = new string[] { "No", "Yes" };

	/// <summary>
	/// Converts GUIManager's language into the eLanguage index used by the string tables. ENGLISH
	/// and any language not listed fall to English, index 0.
	/// </summary>
	public static IngameMenuGamepad.eLanguage GetLanguage()
	{
		switch (GUIManager.theGuiManager.currentLanguage)
		{
			case GUIManager.Languages.FRENCH:
				return IngameMenuGamepad.eLanguage.French;
			case GUIManager.Languages.GERMAN:
				return IngameMenuGamepad.eLanguage.German;
			case GUIManager.Languages.ITALIAN:
				return IngameMenuGamepad.eLanguage.Italian;
			case GUIManager.Languages.SPANISH:
				return IngameMenuGamepad.eLanguage.Spanish;
			case GUIManager.Languages.DUTCH:
				return IngameMenuGamepad.eLanguage.Dutch;
			case GUIManager.Languages.PORTUGEUSE:
				return IngameMenuGamepad.eLanguage.Portugeuse;
			default:
				return IngameMenuGamepad.eLanguage.English;
		}
	}

	private void Start()
	{
		useGUILayout = false;
		currentMenuComponent = MainMenuComponent;
		currentlySelectedMenuItem = 0;
		// Saved values replace the inspector defaults of 0.3. When nothing is saved, the defaults
		// are 1 for effects and 0.7 for music.
		gameVolume = PlayerPrefs.GetFloat("savedEffectsVolume", 1f);
		musicVolume = PlayerPrefs.GetFloat("savedMusicVolume", 0.7f);
	}

	private void Update()
	{
		// Ignores all menu input during the first two seconds after a level loads.
		if (Time.timeSinceLevelLoad < 2f)
		{
			return;
		}
		if (!GamepadCam.usingGamePad)
		{
			return;
		}
		int scene = GameManager.theGameManager.currentScene;
		// Pause toggles only on plus release, only during STATE_PLAYING_LEVEL, and only outside
		// the listed scene indices. After toggling, the method returns, so the same frame does no
		// menu navigation.
		if (canPause && WiiUInput.plusUp
			&& scene != 0 && scene != 25 && scene != 54 && scene != 55 && scene != 56
			&& scene != 51 && scene != 5 && scene != 6 && scene != 7
			&& GameManager.theGameManager.currentGameState == GameManager.gameState.STATE_PLAYING_LEVEL)
		{
			if (!pauseEnabled)
			{
				currentMenuComponent = MainMenuComponent;
				currentlySelectedMenuItem = 0;
				buttonCount = 0;
				GetComponent<AudioSource>().PlayOneShot(pauseSound, gameVolume);
				pauseEnabled = true;
				// A tiny positive time scale rather than zero, so scaled time still advances,
				// though very slowly.
				Time.timeScale = 1e-08f;
				if (PlatformerPlayerPlus.thePlayer)
				{
					PlatformerPlayerPlus.thePlayer.StartCoroutine("pauseJumpTimer");
				}
				if (!PlatformerPlayerPlus.isBehindSomething)
				{
					MusicManager.theMusicManager.behind.TransitionTo(0.01f);
				}
				return;
			}
			else
			{
				buttonCount = 0;
				GetComponent<AudioSource>().PlayOneShot(unpauseSound, gameVolume);
				pauseEnabled = false;
				Time.timeScale = 1f;
				currentMenuComponent = MainMenuComponent;
				if (!PlatformerPlayerPlus.isBehindSomething)
				{
					MusicManager.theMusicManager.normal.TransitionTo(0.01f);
				}
				// Unpausing turns this component off, so Update stops running until something
				// enables it again.
				enabled = false;
				return;
			}
		}
		if (pauseEnabled)
		{
			// Any delegate that is neither the main screen nor the quit screen is handled as the
			// settings screen.
			if (currentMenuComponent == MainMenuComponent)
			{
				updateMenuElements();
			}
			else if (currentMenuComponent == QuitMenuComponent)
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
	/// A click only moves focus through handleSelection. The menu action itself runs only on a B
	/// press in updateMenuElements.
	/// </summary>
	public void MainMenuComponent()
	{
		GUI.skin = menuSkin;
		GUI.BeginGroup(new Rect(0f, 0f, Screen.width, Screen.height));
		int language = (int)GetLanguage();
		// Buttons stack 60 px apart, starting 150 px above the centre; at a screen height of 720
		// they sit at y 210, 270, 330 and so on.
		int buttonY = Screen.height / 2 - 150;
		for (int i = 0; i < menuOptions.Length; i++)
		{
			GUI.SetNextControlName(menuOptions[i]);
			// World Map (index 1) is drawn only once worldMapSeen is true. buttonY advances only
			// for drawn buttons, so a hidden entry leaves no gap.
			if ((i == 1 && GameManager.theGameManager.worldMapSeen) || i != 1)
			{
				if (GUI.Button(new Rect(Screen.width / 2 - 100, buttonY, 200f, 50f), MenuStrings[language, i]))
				{
					GUI.contentColor = Color.red;
					currentlySelectedMenuItem = i;
					if (i != 0)
					{
						InitiateButtonClickSfx();
					}
					handleSelection();
				}
				buttonY += 60;
			}
		}
		// Focus is set again every frame from the index, so the highlighted button always follows
		// the gamepad selection.
		GUI.FocusControl(menuOptions[currentlySelectedMenuItem]);
		GUI.EndGroup();
	}

	public void SettingsComponent()
	{
		GUI.skin = menuSkin;
		GUI.BeginGroup(new Rect(0f, 0f, Screen.width, Screen.height));

		string title = null;
		string gameVolumeLabel = null;
		string musicVolumeLabel = null;
		string languageLabel = null;
		string languageName = null;
		string confirmText = null;
		string resetText = null;
		string backText = null;
		// Goes false for a language not in the switch. The labels and the Language, Reset and Back
		// buttons are then left out, while the two volume rows are still drawn.
		bool knownLanguage = true;

		switch (GUIManager.theGuiManager.currentLanguage)
		{
			case GUIManager.Languages.ENGLISH:
				title = "Settings Menu";
				gameVolumeLabel = "Game Volume";
				musicVolumeLabel = "Music Volume";
				languageLabel = "Language";
				languageName = "English";
				confirmText = "Are you sure?";
				resetText = "Reset Game";
				backText = "Back";
				break;
			case GUIManager.Languages.FRENCH:
				title = "Menu des paramètres";
				gameVolumeLabel = "Volume du jeu";
				musicVolumeLabel = "Volume de la musique";
				languageLabel = "langue";
				languageName = "Français";
				confirmText = "Es-tu sûr?";
				resetText = "Réinitialiser partie";
				backText = "Retour";
				break;
			case GUIManager.Languages.GERMAN:
				title = "Einstellungen";
				gameVolumeLabel = "Spiellautstärke";
				musicVolumeLabel = "Musiklautstärke";
				languageLabel = "Sprache";
				languageName = "Deutsch";
				confirmText = "Bist du sicher?";
				resetText = "Spiel zurücksetzen";
				backText = "Zurück";
				break;
			case GUIManager.Languages.ITALIAN:
				title = "Menu impostazioni";
				gameVolumeLabel = "Volume gioco";
				musicVolumeLabel = "Volume musica";
				languageLabel = "lingua";
				languageName = "Italiano";
				confirmText = "Sei sicuro?";
				resetText = "Azzera partita";
				backText = "Indietro";
				break;
			case GUIManager.Languages.SPANISH:
				title = "Menú de ajustes";
				gameVolumeLabel = "Volumen del juego";
				musicVolumeLabel = "Volumen de la música";
				languageLabel = "idioma";
				languageName = "Español";
				confirmText = "¿Estas seguro?";
				resetText = "Restablecer";
				backText = "Volver";
				break;
			case GUIManager.Languages.DUTCH:
				title = "Instellingen";
				gameVolumeLabel = "Spelvolume";
				musicVolumeLabel = "Muziekvolume";
				languageLabel = "taal";
				languageName = "Nederlands";
				confirmText = "Weet je het zeker?";
				resetText = "Spel resetten";
				backText = "Terug";
				break;
			case GUIManager.Languages.PORTUGEUSE:
				title = "Menu de configurações";
				gameVolumeLabel = "Volume do jogo";
				musicVolumeLabel = "Volume da música";
				languageLabel = "língua";
				languageName = "Português";
				confirmText = "Você tem certeza?";
				resetText = "Reiniciar jogo";
				backText = "Voltar";
				break;
			default:
				knownLanguage = false;
				break;
		}

		int centerX = Screen.width / 2;
		int centerY = Screen.height / 2;

		if (knownLanguage)
		{
			GUI.Box(new Rect(centerX - 200, centerY - 200, 400f, 25f), title);
			GUI.Box(new Rect(centerX - 200, centerY - 155, 400f, 25f), gameVolumeLabel);
			GUI.Box(new Rect(centerX - 200, centerY - 105, 400f, 25f), musicVolumeLabel);
			GUI.Box(new Rect(centerX - 200, centerY - 35, 400f, 25f), languageLabel);
		}

		GUI.SetNextControlName("GameVolume");
		// A blank button serves as the focusable, highlightable row. The slider drawn over it only
		// shows the value, because its return value is ignored; volume changes come from
		// updateSettingsElements.
		if (GUI.Button(new Rect(centerX - 200, centerY - 130, 400f, 25f), string.Empty))
		{
			InitiateButtonClickSfx();
			GUI.contentColor = Color.red;
			currentlySelectedMenuItem = 0;
			handleSelection();
		}
		GUI.HorizontalSlider(new Rect(centerX - 105, centerY - 125, 200f, 25f), gameVolume, 0f, 1f);

		GUI.SetNextControlName("MusicVolume");
		if (GUI.Button(new Rect(centerX - 200, centerY - 80, 400f, 25f), string.Empty))
		{
			InitiateButtonClickSfx();
			GUI.contentColor = Color.red;
			currentlySelectedMenuItem = 1;
			handleSelection();
		}
		GUI.HorizontalSlider(new Rect(centerX - 105, centerY - 75, 200f, 25f), musicVolume, 0f, 1f);

		GUI.SetNextControlName("Language");
		if (knownLanguage)
		{
			if (GUI.Button(new Rect(centerX - 200, centerY - 10, 400f, 25f), languageName))
			{
				GUI.contentColor = Color.red;
				currentlySelectedMenuItem = 2;
				handleSelection();
				InitiateButtonClickSfx();
			}

			GUI.SetNextControlName("Reset");
			// Shows the confirmation text once Reset has been pressed at least once.
			if (GUI.Button(new Rect(centerX - 200, centerY + 85, 400f, 25f), buttonCount > 0 ? confirmText : resetText))
			{
				GUI.contentColor = Color.red;
				currentlySelectedMenuItem = 3;
				handleSelection();
				InitiateButtonClickSfx();
			}

			GUI.SetNextControlName("Back");
			if (GUI.Button(new Rect(centerX - 200, centerY + 110, 400f, 25f), backText))
			{
				InitiateButtonClickSfx();
				GUI.contentColor = Color.red;
				currentlySelectedMenuItem = 4;
				handleSelection();
			}
		}

		GUI.FocusControl(settingsOptions[currentlySelectedMenuItem]);
		GUI.EndGroup();
	}

	private void InitiateButtonClickSfx()
	{
		GetComponent<AudioSource>().PlayOneShot(buttonClickSfx, gameVolume);
	}

	/// <summary>
	/// GUITarget limits this OnGUI to display index 1.
	/// </summary>
	[GUITarget(1)]
	private void OnGUI()
	{
		if (pauseEnabled)
		{
			currentMenuComponent();
		}
	}

	/// <summary>
	/// Moves the index one step with wraparound. With 4 items, up from 0 gives 3 and down from 3
	/// gives 0. Any other direction string leaves the index unchanged but still plays the move
	/// sound. When the game is not paused, it returns 0.
	/// </summary>
	private int menuSelection(string[] menuItems, int selectedItem, string direction)
	{
		if (!pauseEnabled)
		{
			return 0;
		}
		if (direction == "up")
		{
			if (selectedItem == 0)
			{
				selectedItem = menuItems.GetLength(0) - 1;
			}
			else
			{
				selectedItem--;
			}
		}
		if (direction == "down")
		{
			if (selectedItem == menuItems.GetLength(0) - 1)
			{
				selectedItem = 0;
			}
			else
			{
				selectedItem++;
			}
		}
		GetComponent<AudioSource>().PlayOneShot(mouseOverSound, gameVolume);
		return selectedItem;
	}

	private void updateMenuElements()
	{
		float vertical = Input.GetAxis("Vertical");
		if (vertical > 0f && !hasMoved)
		{
			currentlySelectedMenuItem = menuSelection(menuOptions, currentlySelectedMenuItem, "up");
			// Skips the hidden World Map entry. Up from 2 lands on 1 and is lowered to 0; down
			// from 0 lands on 1 and is raised to 2.
			if (!GameManager.theGameManager.worldMapSeen && currentlySelectedMenuItem == 1)
			{
				currentlySelectedMenuItem--;
			}
		}
		else if (vertical < 0f && !hasMoved)
		{
			currentlySelectedMenuItem = menuSelection(menuOptions, currentlySelectedMenuItem, "down");
			if (!GameManager.theGameManager.worldMapSeen && currentlySelectedMenuItem == 1)
			{
				currentlySelectedMenuItem++;
			}
		}
		hasMoved = vertical != 0f;

		if (WiiUInput.BPressed && pauseEnabled)
		{
			// Cases 0–3 match the menuOptions order: resume, go to the world map, open settings,
			// open quit confirmation.
			switch (currentlySelectedMenuItem)
			{
				case 0:
					if (pauseEnabled)
					{
						if (PlatformerPlayerPlus.thePlayer)
						{
							PlatformerPlayerPlus.thePlayer.StartCoroutine("pauseJumpTimer");
						}
						pauseEnabled = false;
						Time.timeScale = 1f;
						if (!PlatformerPlayerPlus.isBehindSomething)
						{
							MusicManager.theMusicManager.normal.TransitionTo(0.01f);
						}
						enabled = false;
					}
					break;
				case 1:
					if (pauseEnabled)
					{
						pauseEnabled = false;
						Time.timeScale = 1f;
					}
					if (!PlatformerPlayerPlus.isBehindSomething)
					{
						MusicManager.theMusicManager.normal.TransitionTo(0.01f);
					}
					// Leaves through the level-ending state with next scene 6, and keeps the
					// player's current position in ponchoEntryPosition. Unlike resume, this path
					// does not turn the component off.
					GameManager gameManager = GameManager.theGameManager;
					gameManager.nextScene = 6;
					gameManager.ponchoEntryPosition = PlatformerPlayerPlus.thePlayer.transform.position;
					gameManager.currentGameState = GameManager.gameState.STATE_ENDING_LEVEL;
					break;
				case 2:
					// The index stays at 2, so the settings screen opens with Language focused.
					currentMenuComponent = SettingsComponent;
					break;
				case 3:
					OpenQuitMenu();
					break;
			}
			// The click sound plays for every B press on this screen, including presses that match
			// no case.
			GetComponent<AudioSource>().PlayOneShot(clickSound, gameVolume);
		}
	}

	/// <summary>
	/// Updates both the effects ceiling and the live effects volume, then saves through
	/// saveSettings.
	/// </summary>
	private void SetSFXVolume(float volume)
	{
		MusicManager.theMusicManager.maxSFXVolume = volume;
		MusicManager.theMusicManager.sfxAudio.volume = volume;
		MusicManager.theMusicManager.saveSettings();
	}

	private void SetMusicVolume(float volume)
	{
		int scene = GameManager.theGameManager.currentScene;
		// In the listed scenes, only the stored maximum changes; the playing music's volume and
		// fade flags are left as they are.
		if (scene != 19 && scene != 7 && scene != 25 && scene != 30)
		{
			MusicManager.theMusicManager.isFadingIn = false;
			MusicManager.theMusicManager.isFadingOut = false;
			MusicManager.theMusicManager.musicAudio.volume = volume;
		}
		MusicManager.theMusicManager.maxMusicVolume = volume;
		MusicManager.theMusicManager.saveSettings();
	}

	/// <summary>
	/// Unlike Mathf.Sign, which returns 1 for zero, this returns 0 for zero, so a centred stick
	/// adds nothing to the volume.
	/// </summary>
	private float MySign(float s)
	{
		if (s > 0f)
		{
			return 1f;
		}
		if (s < 0f)
		{
			return -1f;
		}
		return 0f;
	}

	private void updateSettingsElements()
	{
		float horizontal = Input.GetAxis("Horizontal");
		float vertical = Input.GetAxis("Vertical");
		if (vertical > 0f && !hasMoved)
		{
			currentlySelectedMenuItem = menuSelection(settingsOptions, currentlySelectedMenuItem, "up");
		}
		else if (vertical < 0f && !hasMoved)
		{
			currentlySelectedMenuItem = menuSelection(settingsOptions, currentlySelectedMenuItem, "down");
		}
		// Keeps the index inside 0–4 so that settingsOptions lookups stay in range.
		if (currentlySelectedMenuItem > 4)
		{
			currentlySelectedMenuItem = 4;
		}
		if (currentlySelectedMenuItem < 0)
		{
			currentlySelectedMenuItem = 0;
		}
		if (currentlySelectedMenuItem == 0 && !hasMoved)
		{
			// Each separate horizontal push moves the volume by 0.1, kept within 0..1. At 0.95 a
			// right push gives 1.0; another push leaves 1.0, so no new value is written or saved.
			float newGameVolume = Mathf.Clamp01(gameVolume + MySign(horizontal) * 0.1f);
			if (newGameVolume != gameVolume)
			{
				gameVolume = newGameVolume;
				SetSFXVolume(gameVolume);
			}
		}
		if (currentlySelectedMenuItem == 1 && !hasMoved)
		{
			float newMusicVolume = Mathf.Clamp01(musicVolume + MySign(horizontal) * 0.1f);
			if (newMusicVolume != musicVolume)
			{
				musicVolume = newMusicVolume;
				SetMusicVolume(musicVolume);
			}
		}
		// Either axis being off-centre counts as moved, so vertical and horizontal steps share one
		// edge flag.
		hasMoved = vertical != 0f || horizontal != 0f;

		if (WiiUInput.BPressed && pauseEnabled)
		{
			switch (currentlySelectedMenuItem)
			{
				case 0:
					// B raises the volume by 0.1 and wraps to 0 once it passes 1.05. From 1.0 it
					// becomes 1.1 and then 0; from 0.9 it becomes about 1.0 and is clamped to 1.
					gameVolume += 0.1f;
					if (gameVolume > 1.05f)
					{
						gameVolume = 0f;
					}
					gameVolume = Mathf.Clamp01(gameVolume);
					SetSFXVolume(gameVolume);
					break;
				case 1:
					musicVolume += 0.1f;
					if (musicVolume > 1.05f)
					{
						musicVolume = 0f;
					}
					musicVolume = Mathf.Clamp01(musicVolume);
					SetMusicVolume(musicVolume);
					break;
				case 2:
					// Cycles languages by incrementing the enum. This relies on
					// GUIManager.Languages having consecutive values with PORTUGEUSE last, which
					// wraps back to ENGLISH.
					if (GUIManager.theGuiManager.currentLanguage == GUIManager.Languages.PORTUGEUSE)
					{
						GUIManager.theGuiManager.currentLanguage = GUIManager.Languages.ENGLISH;
					}
					else
					{
						GUIManager.theGuiManager.currentLanguage++;
					}
					PlayerPrefs.SetInt("theLanguage", (int)GUIManager.theGuiManager.currentLanguage);
					// After the new language is stored, every Glib and BrokenRobot in the scene
					// rebuilds its sentences in that language.
					Glib[] glibs = FindObjectsOfType<Glib>();
					for (int i = 0; i < glibs.Length; i++)
					{
						glibs[i].initSentences();
					}
					BrokenRobot[] robots = FindObjectsOfType<BrokenRobot>();
					for (int i = 0; i < robots.Length; i++)
					{
						robots[i].initSentences();
					}
					break;
				case 3:
					// The first press only increments buttonCount. The second erases all
					// PlayerPrefs, resets inventory, unpauses, fades to scene 0, sets both volumes
					// to 1, saves them through saveSettings, and resets the scene tracking and the
					// worldMapSeen flag.
					if (buttonCount > 0)
					{
						PlayerPrefs.DeleteAll();
						InventoryManager.theInventoryManager.resetItems();
						pauseEnabled = false;
						Time.timeScale = 1f;
						currentMenuComponent = MainMenuComponent;
						AutoFade.LoadLevel(0, 0.1f, 0.1f, Color.black);
						gameVolume = 1f;
						musicVolume = 1f;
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
					buttonCount++;
					break;
				case 4:
					currentMenuComponent = MainMenuComponent;
					// Clearing the counter means a later Reset needs two presses again.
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
	/// Chooses the name array by screen, so the index is looked up only against the array of the
	/// screen being drawn.
	/// </summary>
	private void handleSelection()
	{
		if (currentMenuComponent == SettingsComponent)
		{
			GUI.FocusControl(settingsOptions[currentlySelectedMenuItem]);
		}
		else
		{
			GUI.FocusControl(menuOptions[currentlySelectedMenuItem]);
		}
	}

	private void OpenQuitMenu()
	{
		// Resetting to 0 selects No and keeps the index inside the two-entry menuQuit array.
		currentlySelectedMenuItem = 0;
		currentMenuComponent = QuitMenuComponent;
	}

	/// <summary>
	/// The button results are ignored; the quit choice is made only by B in updateQuitMenuElements.
	/// </summary>
	private void QuitMenuComponent()
	{
		int language = (int)GetLanguage();
		GUI.skin = menuSkin;
		GUI.BeginGroup(new Rect(0f, 0f, Screen.width, Screen.height));
		GUI.Box(new Rect(Screen.width / 2 - 150, Screen.height / 2 - 20, 300f, 50f), quitStrings[language]);
		GUI.SetNextControlName(menuQuit[0]);
		GUI.Button(new Rect(Screen.width / 2 - 100, Screen.height / 2 + 40, 200f, 50f), noStrings[language]);
		GUI.SetNextControlName(menuQuit[1]);
		GUI.Button(new Rect(Screen.width / 2 - 100, Screen.height / 2 + 100, 200f, 50f), yesStrings[language]);
		GUI.FocusControl(menuQuit[currentlySelectedMenuItem]);
		GUI.EndGroup();
	}

	private void updateQuitMenuElements()
	{
		float vertical = Input.GetAxis("Vertical");
		if (vertical > 0f && !hasMoved)
		{
			currentlySelectedMenuItem = menuSelection(menuQuit, currentlySelectedMenuItem, "up");
		}
		else if (vertical < 0f && !hasMoved)
		{
			currentlySelectedMenuItem = menuSelection(menuQuit, currentlySelectedMenuItem, "down");
		}
		hasMoved = vertical != 0f;

		if (WiiUInput.BPressed && pauseEnabled)
		{
			switch (currentlySelectedMenuItem)
			{
				case 0:
					currentlySelectedMenuItem = 0;
					currentMenuComponent = MainMenuComponent;
					break;
				case 1:
					if (pauseEnabled)
					{
						pauseEnabled = false;
						Time.timeScale = 1f;
					}
					// Yes mutes the global listener, sets the next scene to 0 and moves
					// currentGameState to the following enum value, so it depends on the order of
					// GameManager.gameState.
					AudioListener.volume = 0f;
					GameManager.theGameManager.nextScene = 0;
					GameManager.theGameManager.currentGameState++;
					if (!PlatformerPlayerPlus.isBehindSomething)
					{
						MusicManager.theMusicManager.normal.TransitionTo(0.01f);
					}
					break;
			}
		}
	}

	/// <summary>
	/// The int values index quitStrings, yesStrings, noStrings and the rows of MenuStrings, so any
	/// reorder must be applied to all of those tables.
	/// </summary>
	public enum eLanguage : int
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
	/// The signature shared by the three screen-drawing methods that currentMenuComponent can hold.
	/// </summary>
	private delegate void MenuComponentMethod();
}
