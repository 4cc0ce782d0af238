/*
 * Manages music and sound effects through a persistent instance reached as theMusicManager. Update
 * picks a localized water message, forces silence in some scenes, and moves musicAudio's volume
 * toward maxMusicVolume or zero according to the isFadingIn and isFadingOut flags. playNewMusic
 * chooses a clip by scene number and loads it from Resources, and the ShouldPlayNewTrack coroutine
 * calls it again once a clip's length has passed. Every frame, switchAudio routes this object's
 * audio sources to the Wii U gamepad or the TV. Volume limits are read from and saved to
 * PlayerPrefs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.WiiU;

public class MusicManager : MonoBehaviour
{
  public float maxMusicVolume = 0.6f;
  public float maxSFXVolume = 1f;
  private float currentMusicSecondsLength;
  private float currentSecondsPlayed;
  public AudioSource musicAudio;
  public AudioSource musicAudio2;
  public AudioSource musicAudio3;
  public AudioSource musicAudio4;
  public AudioSource musicAudio5;
  public AudioSource sfxAudio;
  public AudioSource collectionAudio;
  public AudioClip[] forestClips;
  public AudioMixerSnapshot normal;
  public AudioMixerSnapshot behind;
  private GameManager theGameManager;
  private PlatformerPlayerPlus player;
  public bool isFadingIn;
  public bool isFadingOut;
  public static MusicManager theMusicManager;
  private bool firstTimeInWater;
  public GameObject waterMessage;
  private GameObject waterMessageController;
  public GameObject waterMessageEnglish;
  public GameObject waterMessagePortuguese;
  public GameObject waterMessageFrench;
  public GameObject waterMessageGerman;
  public GameObject waterMessageItalian;
  public GameObject waterMessageDutch;
  public GameObject waterMessageSpanish;
  private int audioCheckCount;
  public AudioClip[] m_AllAudioClips;

  private void Start()
  {
    MusicManager.theMusicManager = this;
    // DontDestroyOnLoad keeps this object, and the state below, alive across scene loads.
    Object.DontDestroyOnLoad(this);
    this.theGameManager = GameManager.theGameManager;
    // Scene 1 starts music at once. Other scenes wait for the current clip's length, or 5 to 14
    // seconds if no clip is set.
    if (this.theGameManager.currentScene == 1)
      this.playNewMusic(false);
    else
      this.StartCoroutine("ShouldPlayNewTrack", Random.Range(5, 15));
    this.isFadingIn = true;
    // A spatialBlend of 0 makes both sources fully 2D, so their level does not depend on where the
    // listener is.
    this.collectionAudio.spatialBlend = 0.0f;
    this.sfxAudio.spatialBlend = 0.0f;
    // Saved volumes replace the inspector values. saveSettings writes the same keys.
    this.maxMusicVolume = PlayerPrefs.GetFloat("savedMusicVolume", 0.6f);
    this.maxSFXVolume = PlayerPrefs.GetFloat("savedEffectsVolume", 1f);
  }

  public void switchAudio()
  {
    // Only AudioSources on this GameObject are rerouted. Each is assigned to one output and
    // removed from the other, so after this call it plays on exactly one of them.
    AudioSource[] audioSources = this.GetComponents<AudioSource>();
    if (GamepadCam.usingGamePad)
    {
      for (int index = 0; index < audioSources.Length; ++index)
      {
        AudioSourceOutput.Assign(audioSources[index], AudioOutput.GamePad);
        AudioSourceOutput.Unassign(audioSources[index], AudioOutput.TV);
      }
    }
    else
    {
      for (int index = 0; index < audioSources.Length; ++index)
      {
        AudioSourceOutput.Assign(audioSources[index], AudioOutput.TV);
        AudioSourceOutput.Unassign(audioSources[index], AudioOutput.GamePad);
      }
    }
    if (!PlatformerPlayerPlus.thePlayer)
      return;
    PlatformerPlayerPlus.thePlayer.audioSwitch();
  }

  private void Update()
  {
    // Any language not listed, including English, uses the English message.
    switch (GUIManager.theGuiManager.currentLanguage)
    {
      case GUIManager.Languages.PORTUGEUSE:
        this.waterMessageController = this.waterMessagePortuguese;
        break;
      case GUIManager.Languages.FRENCH:
        this.waterMessageController = this.waterMessageFrench;
        break;
      case GUIManager.Languages.GERMAN:
        this.waterMessageController = this.waterMessageGerman;
        break;
      case GUIManager.Languages.ITALIAN:
        this.waterMessageController = this.waterMessageItalian;
        break;
      case GUIManager.Languages.DUTCH:
        this.waterMessageController = this.waterMessageDutch;
        break;
      case GUIManager.Languages.SPANISH:
        this.waterMessageController = this.waterMessageSpanish;
        break;
      default:
        this.waterMessageController = this.waterMessageEnglish;
        break;
    }
    // While paused, fading and output routing stop, but the language choice above still updates.
    if (IngameMenu.pauseEnabled || IngameMenuGamepad.pauseEnabled)
      return;
    // These scenes zero the volume every frame. A running fade-in can then add at most one frame's
    // step, which keeps the music near silent.
    if (GameManager.theGameManager.currentScene == 19 || GameManager.theGameManager.currentScene == 54 || GameManager.theGameManager.currentScene == 55 || GameManager.theGameManager.currentScene == 51 || GameManager.theGameManager.currentScene == 56)
      this.musicAudio.volume = 0.0f;
    if (GameManager.theGameManager.currentScene == 0 || GameManager.theGameManager.currentScene == 8)
      this.musicAudio.volume = 0.0f;
    // previousScene stays set, so this re-arms the fade-in every frame until the volume reaches
    // its limit, overriding any fade-out.
    if (this.theGameManager.previousScene == 0 && this.theGameManager.currentScene == 1 && this.musicAudio.volume < this.maxMusicVolume)
    {
      this.isFadingOut = false;
      this.isFadingIn = true;
    }
    else if (this.theGameManager.previousScene == 19 && this.musicAudio.volume < this.maxMusicVolume)
    {
      this.isFadingOut = false;
      this.isFadingIn = true;
    }
    if (this.isFadingIn)
    {
      // At 0.155 per second, a fade from 0 to the default limit of 0.6 takes about 3.9 seconds.
      this.musicAudio.volume += 0.155f * Time.deltaTime;
      if (this.musicAudio.volume >= this.maxMusicVolume)
        this.isFadingIn = false;
    }
    else if (this.isFadingOut)
    {
      this.musicAudio.volume -= 0.155f * Time.deltaTime;
      if (this.musicAudio.volume <= 0.0f)
        this.isFadingOut = false;
    }
    // In scene 30 the music depends on the player's height: below y 8 it fades in, and above it
    // fades out.
    if (GameManager.theGameManager.currentScene == 30)
    {
      if (PlatformerPlayerPlus.thePlayer && PlatformerPlayerPlus.thePlayer.transform.position.y <= 8f)
      {
        if (!this.firstTimeInWater)
        {
          // firstTimeInWater is still false here, so playNewMusic picks the GREAT LAKE (A) clip
          // and queues the next track. When that call fires with the flag now true, the (B) loop
          // follows.
          this.playNewMusic(false);
          this.firstTimeInWater = true;
          // Zeroing the volume makes the new clip fade in from silence.
          this.musicAudio.volume = 0.0f;
          // The water message appears only until the beenInWater preference is set. The localized
          // prefab is used when usingXboxController is set.
          if (PlayerPrefs.GetInt("beenInWater", 0) != 1)
          {
            if (InventoryManager.theInventoryManager.usingXboxController)
              Object.Instantiate<GameObject>(this.waterMessageController);
            else
              Object.Instantiate<GameObject>(this.waterMessage);
            PlayerPrefs.SetInt("beenInWater", 1);
          }
        }
        if (this.musicAudio.volume < this.maxMusicVolume)
        {
          this.isFadingOut = false;
          this.isFadingIn = true;
        }
      }
      else if (this.musicAudio.volume > 0.0f)
      {
        this.isFadingOut = true;
        this.isFadingIn = false;
      }
    }
    else
      this.firstTimeInWater = false;
    this.switchAudio();
    // The counter runs from 0 to 30 and the clamp fires on the frame after that, so the limits are
    // enforced every 31 frames.
    if (this.audioCheckCount < 30)
    {
      ++this.audioCheckCount;
    }
    else
    {
      this.audioCheckCount = 0;
      if (this.musicAudio.volume > this.maxMusicVolume)
        this.musicAudio.volume = this.maxMusicVolume;
      if (this.sfxAudio.volume <= this.maxSFXVolume)
        return;
      this.sfxAudio.volume = this.maxSFXVolume;
    }
  }

  private void updatePlaneVolume()
  {
    switch (GameManager.theGameManager.currentScene)
    {
      case 0:
      case 1:
      case 2:
      case 3:
      case 4:
      case 5:
      case 8:
      case 9:
        this.musicAudio2.volume = 0.0f;
        this.musicAudio3.volume = 0.0f;
        this.musicAudio4.volume = 0.0f;
        this.musicAudio5.volume = 0.0f;
        break;
      case 6:
        this.musicAudio2.volume = 0.0f;
        this.musicAudio3.volume = 0.0f;
        this.musicAudio4.volume = 0.0f;
        this.musicAudio5.volume = 0.0f;
        break;
      default:
        if (this.player == null)
          this.player = Object.FindObjectOfType(typeof (PlatformerPlayerPlus)) as PlatformerPlayerPlus;
        if (PlatformerPlayerPlus.isBehindSomething)
        {
          this.musicAudio2.volume -= 0.5f * Time.deltaTime;
          this.musicAudio3.volume -= 0.5f * Time.deltaTime;
          this.musicAudio4.volume -= 0.5f * Time.deltaTime;
          this.musicAudio5.volume -= 0.5f * Time.deltaTime;
          break;
        }
        switch (PlatformerPlayerPlus.currentPlane)
        {
          case -1:
            this.musicAudio2.volume = 0.25f;
            this.musicAudio3.volume = 0.0f;
            this.musicAudio4.volume = 0.1f;
            this.musicAudio5.volume = 0.45f;
            break;
          case 0:
            this.musicAudio2.volume = 0.25f;
            this.musicAudio3.volume = 0.1f;
            this.musicAudio4.volume = 0.45f;
            this.musicAudio5.volume = 0.1f;
            break;
          case 1:
            this.musicAudio2.volume = 0.25f;
            this.musicAudio3.volume = 0.45f;
            this.musicAudio4.volume = 0.1f;
            this.musicAudio5.volume = 0.0f;
            break;
        }
        break;
    }
  }

  /// <summary>
  /// shouldFade only queues a change, after the current clip's length or 5 to 14 seconds. False
  /// switches immediately.
  /// </summary>
  public void playNewMusic(bool shouldFade)
  {
    if (shouldFade)
    {
      this.StartCoroutine("ShouldPlayNewTrack", Random.Range(5, 15));
    }
    else
    {
      // Cancelling queued calls first keeps an older timer from replacing the track chosen here.
      this.StopCoroutine("ShouldPlayNewTrack");
      this.StopCoroutine("songEnd");
      int trackChoice = (int) (4.0 * Random.value);
      if (trackChoice < 1)
        trackChoice = 1;
      if (trackChoice > 3)
        trackChoice = 3;
      string path;
      switch (GameManager.theGameManager.currentScene)
      {
        // These scenes play nothing: the volume is zeroed and no clip is loaded.
        case 0:
        case 7:
        case 34:
        case 49:
          this.musicAudio.volume = 0.0f;
          return;
        case 1:
        case 2:
        case 3:
        case 4:
        case 24:
          path = "PonchoAssets/Sound/Music/HEARTBEAT";
          break;
        case 5:
          path = "PonchoAssets/Sound/Music/OGG/Merchant Shop";
          break;
        case 6:
          path = "PonchoAssets/Sound/Music/map";
          break;
        case 9:
        case 10:
        case 11:
        case 15:
        case 50:
          path = "PonchoAssets/Sound/Music/OGG/FOREST 1 (B) LOOP";
          break;
        case 12:
        case 16:
        case 17:
        case 26:
        case 53:
          path = "PonchoAssets/Sound/Music/OGG/FOREST 3";
          break;
        case 13:
        case 14:
        case 21:
        case 27:
        case 28:
          path = "PonchoAssets/Sound/Music/OGG/DORMANT FOREST (B) LOOP";
          break;
        case 18:
        case 25:
          path = "PonchoAssets/Sound/Music/WIND 1";
          break;
        case 20:
        case 33:
        case 35:
        case 36:
        case 37:
          path = "PonchoAssets/Sound/Music/OGG/THE CAVES";
          break;
        case 22:
          path = "PonchoAssets/Sound/Music/OGG/MANNEQUIN TRIBE (B) LOOP";
          break;
        case 29:
        case 40:
        case 41:
        case 42:
        case 43:
        case 44:
          path = "PonchoAssets/Sound/Music/OGG/FOREST 4 (B) LOOP";
          break;
        case 30:
          // Outside the water the current music is left as it is and nothing is queued.
          if (PlatformerPlayerPlus.thePlayer && PlatformerPlayerPlus.thePlayer.transform.position.y <= 8f)
          {
            path = !this.firstTimeInWater ? "PonchoAssets/Sound/Music/OGG/GREAT LAKE (A)" : "PonchoAssets/Sound/Music/OGG/GREAT LAKE (B) LOOP";
            this.switchAudio();
            break;
          }
          return;
        case 32:
        case 38:
        case 39:
          path = "PonchoAssets/Sound/Music/OGG/Forest 5";
          break;
        case 45:
        case 46:
        case 47:
        case 52:
          path = "PonchoAssets/Sound/Music/OGG/RUINS 2 (B) LOOP";
          break;
        case 48:
          path = "PonchoAssets/Sound/Music/OGG/Tower 10";
          break;
        default:
          // Unlisted scenes use a random forest clip, so forestClips must not be empty.
          this.musicAudio.clip = this.forestClips[Random.Range(0, this.forestClips.Length)];
          this.isFadingIn = true;
          this.isFadingOut = false;
          this.musicAudio.Play();
          this.musicAudio.loop = true;
          return;
      }
      this.musicAudio.clip = Resources.Load(path, typeof (AudioClip)) as AudioClip;
      this.musicAudio.Play();
      this.musicAudio.loop = true;
      // Moving from scene 8 to 9 keeps the existing fade flags instead of forcing a fade-in.
      if (GameManager.theGameManager.previousScene == 8 && GameManager.theGameManager.currentScene == 9)
        return;
      this.isFadingIn = true;
      this.isFadingOut = false;
      // Of the scenes that reach this point, only scene 30 queues a follow-up track, which waits
      // for this clip's length.
      if (GameManager.theGameManager.currentScene != 0 && GameManager.theGameManager.currentScene != 30)
        return;
      this.StartCoroutine("ShouldPlayNewTrack", Random.Range(5, 15));
    }
  }

  public void playSoundEffect(string audioFile)
  {
    string path = "PonchoAssets/Sound/SFX/" + audioFile;
    AudioClip clip = Resources.Load(path, typeof (AudioClip)) as AudioClip;
    // Pitch stays set on the shared sfxAudio, so this overload resets it to 1 after a pitched
    // call.
    this.sfxAudio.pitch = 1f;
    this.sfxAudio.PlayOneShot(clip);
  }

  public void playSoundEffect(string audioFile, float pitch)
  {
    string path = "PonchoAssets/Sound/SFX/" + audioFile;
    AudioClip clip = Resources.Load(path, typeof (AudioClip)) as AudioClip;
    this.sfxAudio.pitch = pitch;
    this.sfxAudio.PlayOneShot(clip);
  }

  public void playCollectionSoundEffect(string audioFile, float pitch)
  {
    string path = "PonchoAssets/Sound/SFX/" + audioFile;
    AudioClip clip = Resources.Load(path, typeof (AudioClip)) as AudioClip;
    this.collectionAudio.pitch = pitch;
    // Collection sounds are scaled by maxSFXVolume.
    this.collectionAudio.PlayOneShot(clip, this.maxSFXVolume);
  }

  private IEnumerator ShouldPlayNewTrack(int time)
  {
    // With a clip assigned, the wait is its full length from now, whatever its current playback
    // point. The time argument is used only when there is no clip.
    if (this.musicAudio.clip)
      yield return new WaitForSeconds(this.musicAudio.clip.length);
    else
      yield return new WaitForSeconds(time);
    this.playNewMusic(false);
  }

  private IEnumerator songEnd(int time)
  {
    yield return new WaitForSeconds(time);
    this.playNewMusic(false);
  }

  public void saveSettings()
  {
    PlayerPrefs.SetFloat("savedMusicVolume", this.maxMusicVolume);
    PlayerPrefs.SetFloat("savedEffectsVolume", this.maxSFXVolume);
  }

  public void fadeMusicOut()
  {
    // Each call closes Time.deltaTime/2 of the remaining gap, so callers must repeat it every
    // frame. At 60 fps that is under 1% per call.
    this.musicAudio.volume = Mathf.Lerp(this.musicAudio.volume, 0.0f, Time.deltaTime / 2f);
  }

  public void fadeMusicIn()
  {
    this.musicAudio.volume = Mathf.Lerp(this.musicAudio.volume, this.maxMusicVolume, Time.deltaTime / 2f);
  }

  public IEnumerator fadeMusicInEnum()
  {
    // StopCoroutine by name halts the opposite fade only if that fade was started by name.
    this.StopCoroutine("fadeMusicOutEnum");
    // i grows by deltaTime/150, so the loop may last up to 150 seconds. It stops earlier once the
    // volume is within 0.1 of the limit, then snaps to the limit.
    float aTime = 150f;
    float i = 0.0f;
    while (i < 1f)
    {
      if (this.musicAudio.volume > this.maxMusicVolume - 0.1f)
        break;
      this.musicAudio.volume = Mathf.Lerp(this.musicAudio.volume, this.maxMusicVolume, i);
      yield return null;
      i += Time.deltaTime / aTime;
    }
    this.musicAudio.volume = this.maxMusicVolume;
  }

  public IEnumerator fadeMusicOutEnum()
  {
    this.StopCoroutine("fadeMusicInEnum");
    float aTime = 150f;
    float i = 0.0f;
    while (i < 1f)
    {
      // Below 0.03 the loop ends and the volume snaps to zero.
      if (this.musicAudio.volume < 0.03)
        break;
      this.musicAudio.volume = Mathf.Lerp(this.musicAudio.volume, 0.0f, i);
      yield return null;
      i += Time.deltaTime / aTime;
    }
    this.musicAudio.volume = 0.0f;
  }

  public void useLowPass(bool lowPassOn)
  {
    // Either snapshot is blended in over 0.9 seconds.
    if (!lowPassOn)
      this.normal.TransitionTo(0.9f);
    else
      this.behind.TransitionTo(0.9f);
  }
}
