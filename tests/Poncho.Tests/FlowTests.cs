using System.Collections.Generic;
using Stubs;
using UnityEngine;
using UnityEngine.WiiU;
using Xunit;

// The game's flow from the main menu (JOBS.md F1, F2, F3, F5, F7), built by the example.
public class FlowTests
{
    [Fact]
    public void F1_Boot()
    {
        Host.Reset();
        Host.GraphicsMemory = 1024;
        Host.SceneBuilder = Scenes.Build;
        Host.Load(0);

        Assert.NotNull(GameManager.theGameManager);
        Assert.Equal(0f, AudioListener.volume);
        Assert.NotNull(GameObject.Find("GUI(Clone)"));
        Assert.NotNull(GameObject.Find("Logo(Clone)"));
        Assert.NotNull(GameObject.Find("MusicManager(Clone)"));
        Assert.Equal(1920, Screen.width);
        Assert.Equal(1, PlayerPrefs.GetInt("resolutionSet"));
        Host.Run(1f);
        Assert.Equal(GameManager.gameState.STATE_PLAYING_LEVEL, GameManager.theGameManager.currentGameState);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void F2_LevelSetup()
    {
        PlatformerPlayerPlus poncho = Scenes.Play(3, new Vector3(2f, 5f, -20f), 1);

        Assert.NotNull(poncho);
        Assert.Equal(GameManager.gameState.STATE_PLAYING_LEVEL, GameManager.theGameManager.currentGameState);
        Assert.Equal(1, PlatformerPlayerPlus.currentPlane);
        Assert.Equal(2f, poncho.transform.position.x, 2);
        Assert.Equal(-20f, poncho.transform.position.z, 2);
        Assert.Equal(1f, AudioListener.volume);
        Host.Run(1f);
        Assert.Equal(5f, poncho.transform.position.y, 1);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void F3_LevelChange()
    {
        Scenes.Play(1, new Vector3(0f, 3f, 0f));
        List<int> loads = new List<int>();
        Host.SceneBuilder = level => { loads.Add(level); Scenes.Build(level); };
        GameManager gm = GameManager.theGameManager;
        Host.Run(3f);
        gm.nextScene = 2;
        gm.ponchoEntryPosition = new Vector3(1f, 4f, 0f);
        gm.currentGameState = GameManager.gameState.STATE_ENDING_LEVEL;
        Host.Run(1f);
        Assert.Equal(1, Host.Level);
        Assert.True(GUIManager.blackTexture.color.a > 0f && GUIManager.blackTexture.color != Color.black);

        Assert.True(Scenes.WaitForLevel(2, 10f));
        Host.Run(2f);
        Assert.Equal(new[] { 2 }, loads);
        Assert.Equal(1, gm.previousScene);
        Assert.Equal(1f, PlatformerPlayerPlus.thePlayer.transform.position.x, 2);
    }

    static void SaveAt(int level, Vector3 position, int plane)
    {
        PlayerPrefs.SetInt("currentLevel", level);
        PlayerPrefs.SetFloat("currentPonchoX", position.x);
        PlayerPrefs.SetFloat("currentPonchoY", position.y);
        PlayerPrefs.SetFloat("currentPonchoZ", position.z);
        PlayerPrefs.SetInt("currentPonchoPlane", plane);
    }

    [Fact]
    public void F5_MainMenu()
    {
        // With a save: Continue goes to the saved level, position and plane.
        Host.Reset();
        SaveAt(3, new Vector3(4f, 5f, -20f), 1);
        Host.SceneBuilder = Scenes.Build;
        Host.Load(0);
        inputManagerMenuScript menu = Object.FindObjectOfType<inputManagerMenuScript>();
        Host.Run(1f);
        Assert.Equal("Continue", menu.startGameText.text);
        Host.Run(9f);
        Host.Press(GamePadButton.B);
        Assert.True(Scenes.WaitForLevel(3, 2f));
        Host.Frame();
        Assert.Equal(new Vector3(4f, 5f, -20f), PlatformerPlayerPlus.thePlayer.transform.position);
        Assert.Equal(1, PlatformerPlayerPlus.currentPlane);

        // New Game, up from Continue: the save is wiped and the intro starts.
        Host.Reset();
        SaveAt(3, new Vector3(4f, 5f, -20f), 1);
        Host.SceneBuilder = Scenes.Build;
        Host.Load(0);
        Host.Run(10f);
        Host.Axis("Vertical", 1f);
        Host.Frame();
        Host.Axis("Vertical", 0f);
        Host.Run(0.5f);
        Host.Press(GamePadButton.B);
        Assert.True(Scenes.WaitForLevel(7, 2f));
        Assert.False(PlayerPrefs.HasKey("currentLevel"));
    }

    [Fact]
    public void F5_WithoutSaveThePlayEntryStartsTheIntroAndNewGameIsNotOffered()
    {
        Scenes.Boot();
        inputManagerMenuScript menu = Object.FindObjectOfType<inputManagerMenuScript>();
        Host.Run(1f);
        Assert.Equal("Play", menu.startGameText.text);
        Assert.False(menu.newGameText.GetComponent<MeshRenderer>().enabled);
        Host.Run(9f);
        Host.Axis("Vertical", 1f);
        Host.Frame();
        Host.Axis("Vertical", 0f);
        Assert.Equal(1, menu.selectPosition);
        Host.Press(GamePadButton.B);
        Assert.True(Scenes.WaitForLevel(7, 2f));
    }

    [Fact]
    public void F7_Intro()
    {
        Scenes.Boot();
        PlayerPrefs.SetInt("Powercells", 5);
        Scenes.WaitForLevel(0, 1f);
        GameManager gm = GameManager.theGameManager;
        gm.nextScene = 7;
        gm.currentGameState = GameManager.gameState.STATE_ENDING_LEVEL;
        Assert.True(Scenes.WaitForLevel(7, 1f));
        DemoManager demo = Object.FindObjectOfType<DemoManager>();
        Host.Run(4.5f);
        Assert.True(demo.GetComponent<AudioSource>().isPlaying);
        Assert.NotNull(GameObject.Find("KingText(Clone)"));
        Host.Run(19f);
        Assert.False(PlayerPrefs.HasKey("Powercells"));
        Assert.True(Scenes.WaitForLevel(1, 10f));
        Host.Frame();
        Assert.Equal(new Vector3(0f, 3f, 0f), PlatformerPlayerPlus.thePlayer.transform.position);
    }
}
