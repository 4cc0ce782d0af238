using System;
using System.Linq;
using Stubs;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.WiiU;
using Xunit;
using Object = UnityEngine.Object;

// Story scenes, endings, characters and decoration (JOBS.md S1 to S15).
public class StoryTests
{
    // Goes from the main menu into a level as the menu's Continue does; build adds the
    // objects of the job's own scene when a level loads.
    static PlatformerPlayerPlus Enter(int level, float x = 0f, SystemLanguage language = SystemLanguage.English, Action<int> build = null)
    {
        Scenes.Boot();
        Host.Language = language;
        if (build != null)
            Host.SceneBuilder = l => { Scenes.Build(l); build(l); };
        Host.Run(6f);
        GameManager gm = GameManager.theGameManager;
        gm.nextScene = level;
        gm.ponchoEntryPosition = new Vector3(x, 3f, 0f);
        gm.currentGameState = GameManager.gameState.STATE_ENDING_LEVEL;
        Assert.True(Scenes.WaitForLevel(level, 10f));
        return PlatformerPlayerPlus.thePlayer;
    }

    static GameObject Make(string name, params Type[] parts)
    {
        GameObject go = new GameObject(name);
        foreach (Type t in parts)
            go.AddComponent(t);
        return go;
    }

    static GameObject Prefab(string name, params Type[] parts)
    {
        using (Host.Prefabs())
            return Make(name, parts);
    }

    static T Part<T>(string name, params Type[] parts) where T : Component
    {
        return (T)Make(name, parts.Concat(new[] { typeof(T) }).ToArray()).GetComponent(typeof(T));
    }

    static int Clones(string name)
    {
        return Object.FindObjectsOfType<Transform>().Count(t => t.name == name + "(Clone)");
    }

    static AudioClip Clip(string name) { return Scenes.Blank<AudioClip>(name); }

    static string Played(Component c) { return c.GetComponent<AudioSource>().lastOneShot.name; }

    static void Press(GamePadButton button)
    {
        Host.Press(button);
        Host.Frame();
    }

    static void Move(Component c, float x) { c.transform.position = new Vector3(x, c.transform.position.y, c.transform.position.z); }

    [Fact]
    public void S1_ForestOpening()
    {
        PlatformerPlayerPlus poncho = Enter(1);
        ForestBeginningStory story = Part<ForestBeginningStory>("Story", typeof(Animator), typeof(AudioSource));
        story.openingMusicClip = Clip("opening");
        Host.Run(4f);
        Assert.Equal("Placeholder/opening", Played(story));
        Host.Run(12f);
        Press(GamePadButton.Plus);
        Assert.False(IngameMenu.pauseEnabled);
        Host.Axis("Horizontal", 1f);
        Host.Run(6f);
        Assert.Equal(PlatformerPlayerPlus.ponchoState.STATE_CANNOT_MOVE, PlatformerPlayerPlus.currentPonchoState);
        Assert.Equal(0f, poncho.transform.position.x, 1);
        Host.Run(2f);
        Assert.True(poncho.transform.position.x < -1f);
        Host.Axis("Horizontal", 0f);
        Press(GamePadButton.Plus);
        Assert.True(IngameMenu.pauseEnabled);
        Assert.Empty(Host.Errors);
    }

    static lab1Story Hint()
    {
        lab1Story story = Part<lab1Story>("Lab1Story");
        story.gamepadInfo = Prefab("Controls");
        story.gamepadInfoFrench = Prefab("ControlsFrench");
        return story;
    }

    [Fact]
    public void S2_Lab1Intro()
    {
        Enter(2);
        Hint();
        Lab1Light light = Part<Lab1Light>("Light", typeof(MeshRenderer), typeof(AudioSource));
        Light bulb = Scenes.Make("Bulb", Vector3.zero, light.transform).AddComponent<Light>();
        light.audio2 = Part<AudioSource>("Flicker");
        light.brokenLight = Make("Broken", typeof(MeshRenderer));
        light.brokenLight.GetComponent<Renderer>().enabled = false;
        Light broken = Scenes.Make("BrokenBulb", Vector3.zero, light.brokenLight.transform).AddComponent<Light>();
        broken.enabled = false;
        light.breakSound = Clip("break");
        light.breakFizz = Prefab("Fizz");
        Host.Run(2f);
        Assert.True(bulb.intensity > 2f && light.audio2.pitch > 3f);
        Assert.Equal(0, Clones("Controls"));
        Host.Run(1.5f);
        Assert.False(light.GetComponent<Renderer>().enabled || bulb.enabled);
        Assert.True(light.brokenLight.GetComponent<Renderer>().enabled && broken.enabled);
        Assert.Equal("Placeholder/break", Played(light));
        Assert.Equal(2f, GameObject.Find("Fizz(Clone)").transform.position.z);
        Assert.Equal(1, Clones("Controls"));
        Host.Run(5f);
        Assert.Equal(1, Clones("Controls"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void S2_TheForestHintWaitsLongerAndFollowsTheLanguage()
    {
        Enter(1, 0f, SystemLanguage.French);
        Hint();
        Host.Run(6f);
        Assert.Equal(0, Clones("ControlsFrench"));
        Host.Run(3f);
        Assert.Equal(1, Clones("ControlsFrench"));
        Assert.Equal(0, Clones("Controls"));
    }

    // Lab 4 (scene 4), past the door intro: the alarm starts at x -2, glitches at -10 and -20.
    static Lab4Story Alarm(out PlatformerPlayerPlus poncho)
    {
        poncho = Enter(4);
        Lab4Story story = Part<Lab4Story>("Alarm", typeof(AudioSource));
        story.AlarmTimerText = Part<GUIText>("AlarmText");
        story.xPositionStartAlarm = -2;
        story.timerChangePosition1 = -10;
        story.timerChangePosition2 = -20;
        story.textMaterial = new Material { name = "text" };
        story.glitchMaterial = new Material { name = "glitch" };
        story.tickSound = Clip("tick");
        story.glitchSound = Clip("glitch");
        story.redSprite = Make("Red", typeof(SpriteRenderer));
        story.laser = Part<ParticleSystem>("Laser");
        story.flash = Prefab("Flash");
        Host.Run(7.5f);
        return story;
    }

    [Fact]
    public void S3_Lab4Alarm()
    {
        PlatformerPlayerPlus poncho;
        Lab4Story story = Alarm(out poncho);
        AudioSource tube = Part<waterTubeSound>("Tube", typeof(AudioSource)).GetComponent<AudioSource>();
        Move(poncho, -3f);
        Host.Frame();
        Assert.Equal("10:00", story.AlarmTimerText.text);
        Host.Run(1.6f);
        Assert.Equal("09:59", story.AlarmTimerText.text);
        Assert.Equal("Placeholder/tick", Played(story));
        Assert.False(story.laser.enableEmission);
        Assert.True(story.redSprite.GetComponent<Renderer>().material.color.a > 0.2f);
        Move(poncho, -11f);
        Host.Frame();
        Assert.Equal("06:53", story.AlarmTimerText.text);
        Assert.Equal("glitch", story.AlarmTimerText.material.name);
        Host.Run(0.5f);
        Assert.Equal("text", story.AlarmTimerText.material.name);
        Move(poncho, -21f);
        Host.Frame();
        Assert.Equal("01:33", story.AlarmTimerText.text);
        Assert.True(tube.enabled);

        story.startFlashFadeOut();
        Host.Run(3f);
        Assert.Equal("00:08", story.AlarmTimerText.text);
        Assert.Equal(1, Clones("Flash"));
        Assert.Equal(PlatformerPlayerPlus.ponchoState.STATE_CANNOT_MOVE, PlatformerPlayerPlus.currentPonchoState);
        Assert.False(tube.enabled || story.GetComponent<AudioSource>().enabled);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void S3_TheAlarmWaitsForPonchoAndNeverRunsOut()
    {
        PlatformerPlayerPlus poncho;
        Lab4Story story = Alarm(out poncho);
        Move(poncho, -1f);
        Host.Run(2f);
        Assert.Equal("", story.AlarmTimerText.text);
        Move(poncho, -21f);
        Host.Run(100f);
        Assert.InRange(story.alarmTimer, 18f, 24f);
    }

    static GameObject Speech(string name) { return Prefab(name, typeof(TextMesh), typeof(DreamText)); }

    [Fact]
    public void S4_Dream()
    {
        Enter(25, 0f, SystemLanguage.German);
        Dream1Story dream = Part<Dream1Story>("Dream", typeof(AudioSource));
        dream.makersSpeech = Speech("Maker");
        dream.makersSpeechGerman = Speech("MakerDE");
        dream.ponchoSpeechGerman = Speech("PonchoDE");
        dream.otherSpeechGerman = new[] { Speech("OtherDE") };
        dream.glitchParticles = Prefab("Glitch");
        dream.fadeObject = Prefab("Fade");
        dream.normal = new AudioMixerSnapshot();
        dream.makerSpeechAudio = Part<AudioSource>("MakerVoice");
        dream.musicAudio = Part<AudioSource>("DreamMusic");
        Host.Run(2.5f);
        Assert.Equal(1, Clones("MakerDE"));
        Assert.Equal(0, Clones("Maker"));
        Assert.InRange(GameObject.Find("MakerDE(Clone)").GetComponent<TextMesh>().color.r, 0.41f, 0.99f);
        Host.Run(14f);
        Assert.Equal(0, Clones("MakerDE"));
        Host.Run(18f);
        Assert.Equal(1, Clones("PonchoDE"));
        Host.Run(12f);
        Assert.True(Clones("OtherDE") > 0);
        Host.Run(18f);
        Assert.True(Clones("Fade") == 1 && Clones("Glitch") > 0 && dream.musicAudio.pitch < 1f);
        Assert.Equal(25, Host.Level);
        Assert.True(Scenes.WaitForLevel(8, 8f));
        Host.Run(1f);
        Assert.True(dream == null);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void S4_DreamLandAndTowerFollowPoncho()
    {
        PlatformerPlayerPlus poncho = Enter(25);
        LandBlock land = Part<LandBlock>("Land");
        DreamTower tower = Part<DreamTower>("Tower");
        Host.Run(1f);
        Assert.Equal(Vector3.zero, land.transform.position);
        Assert.Equal(Vector3.one, tower.transform.localScale);
        poncho.transform.position = new Vector3(0f, 3f, -90f);
        Host.Frame();
        Assert.Equal(new Vector3(0f, -8f, -190f), land.transform.position);
        Host.Run(1f);
        Assert.Equal(new Vector3(0f, 0f, -190f), land.transform.position);
        Assert.Equal(1.09f, tower.transform.localScale.x, 3);
    }

    // The maker's room: Poncho enters at x 40; the scene starts below x 10.
    static MakerScene Maker(out PlatformerPlayerPlus poncho)
    {
        poncho = Enter(50, 40f);
        Host.Run(7.5f);
        MakerScene scene = Part<MakerScene>("MakerScene", typeof(AudioSource));
        scene.walkingNearSpeech = Prefab("NearSpeech");
        scene.makerSpeech = Prefab("MakerSpeech", typeof(TextMesh), typeof(Typewriter));
        scene.makerSpeech.GetComponent<TextMesh>().text = "Your heart?";
        scene.choiceOverlay = Prefab("Choice", typeof(Text), typeof(MakerOverlayScript));
        scene.choiceOverlay.GetComponent<Text>().color = Color.clear;
        scene.choiceOverlay.GetComponent<MakerOverlayScript>().isText = true;
        scene.makerSpeechGiveHeart = Prefab("GiveHeart");
        scene.makerSpeechKeepHeart = Prefab("KeepHeart");
        scene.heart = Prefab("Heart");
        scene.flash = Prefab("Flash");
        scene.longFlash = Prefab("LongFlash");
        scene.endingAudio = Prefab("EndingAudio");
        scene.effect = Clip("effect");
        scene.maker = Prefab("Maker", typeof(Rigidbody), typeof(Animator), typeof(MakerNPC));
        scene.maker.GetComponent<Rigidbody>().useGravity = false;
        scene.machineAnim = Part<Animator>("MachineAnim");
        Make("Machine", typeof(AudioSource), typeof(Animator), typeof(makerMachine));
        Move(poncho, 30f);
        Host.Run(1f);
        Assert.Equal(1, Clones("NearSpeech"));
        Move(poncho, 5f);
        Host.Frame();
        return scene;
    }

    [Fact]
    public void S5_MakersHeartChoice()
    {
        PlatformerPlayerPlus poncho;
        Maker(out poncho);
        Host.Run(4f);
        Assert.False(IngameMenu.canPause);
        Assert.Equal(PlatformerPlayerPlus.ponchoState.STATE_CANNOT_MOVE, PlatformerPlayerPlus.currentPonchoState);
        Assert.Equal("Your heart?", GameObject.Find("MakerSpeech(Clone)").GetComponent<TextMesh>().text);
        Text choice = GameObject.Find("Choice(Clone)").GetComponent<Text>();
        Assert.True(choice.color.a > 0.2f);
        Host.Axis("Horizontal", 1f);
        Host.Run(25f);
        Assert.Equal(0f, choice.color.a, 2);
        Assert.Equal(6f, GameObject.Find("Heart(Clone)").transform.position.x, 2);
        Assert.True(Object.FindObjectOfType<makerMachine>().GetComponent<Animator>().GetBool("breakdown"));
        Assert.True(Object.FindObjectOfType<MakerNPC>().GetComponent<Animator>().GetBool("kneeling"));
        Assert.Equal(1, Clones("GiveHeart"));
        Assert.True(Scenes.WaitForLevel(54, 50f));
        Assert.True(IngameMenu.canPause);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void S5_TheChoiceWaitsForTheQuestionAndLeftKeepsTheHeart()
    {
        PlatformerPlayerPlus poncho;
        MakerScene scene = Maker(out poncho);
        Host.Axis("Horizontal", -1f);
        Host.Run(0.5f);
        Host.Axis("Horizontal", 0f);
        Host.Run(12.5f);
        Assert.True(GameObject.Find("Choice(Clone)").GetComponent<Text>().color.a > 0.9f);
        Assert.Equal(0, Clones("EndingAudio"));
        Host.Axis("Horizontal", -1f);
        Host.Run(12f);
        Assert.True(Clones("KeepHeart") == 1 && Clones("EndingAudio") == 1 && Clones("Heart") == 0);
        Assert.Equal(0f, scene.GetComponent<AudioSource>().volume);
        Assert.True(Scenes.WaitForLevel(56, 90f));
    }

    static readonly string[] Cast = { "Glib1New", "Merchant", "king", "brokenRobotWalker", "BlockCritter", "Tribe1" };
    static readonly string[] Risen = { "glibHuman", "merchant", "humanking", "minion", "fatty", "tribe" };

    // The ending scenes' own objects: the tower (54), the forest (55, 56) and the credits (51).
    static void Ending(int level)
    {
        if (level == 54)
        {
            endingTower tower = Part<endingTower>("EndingTower", typeof(AudioSource));
            tower.beam = Make("Beam", typeof(SpriteRenderer));
            tower.theParticles = Part<ParticleSystem>("TowerParticles");
            tower.playerCamera = Camera.main;
            tower.clip = Clip("tower");
        }
        else if (level == 55 || level == 56)
        {
            EndingForest forest = Part<EndingForest>("EndingForest", typeof(AudioSource));
            forest.characters = Cast.Select(n => Make(n, typeof(BoxCollider), typeof(SpriteRenderer))).ToArray();
            Type[] sprite = { typeof(SpriteRenderer) };
            forest.glib = Prefab(Risen[0], sprite);
            forest.theMerchant = Prefab(Risen[1], sprite);
            forest.king = Prefab(Risen[2], sprite);
            forest.Minion = Prefab(Risen[3], sprite);
            forest.Rusty = Prefab(Risen[4], sprite);
            forest.tribe = Prefab(Risen[5], sprite);
            forest.makerAnim = Part<Animator>("MakerStatue", sprite);
            forest.makerSprites = new[] { forest.makerAnim.GetComponent<SpriteRenderer>() };
            forest.plinths = Enumerable.Range(0, 9).Select(i => Part<SpriteRenderer>("Plinth" + i)).ToArray();
            forest.theVegetation = Make("Vegetation");
            Scenes.Make("Bush", Vector3.zero, forest.theVegetation.transform).AddComponent<SpriteRenderer>();
            forest.theParticles = Prefab("Spores");
            forest.shortFlash = Prefab("ShortFlash");
            forest.theClip = Clip("rise");
            forest.playerCamera = Camera.main;
            Part<LightbeamFader>("Lightbeam", sprite).GetComponent<SpriteRenderer>().color = Color.clear;
        }
        else if (level == 51)
        {
            creditsscript credits = Part<creditsscript>("Credits");
            for (int i = 1; i <= 11; i++)
                typeof(creditsscript).GetField("credits" + i).SetValue(credits, Prefab("Credits" + i));
        }
    }

    // An ending scene, reached from the maker's room as MakerScene reaches it.
    static void Reach(int level)
    {
        Enter(50, 0f, SystemLanguage.English, Ending);
        GameManager.theGameManager.nextScene = level;
        GameManager.theGameManager.currentGameState++;
        Assert.True(Scenes.WaitForLevel(level, 10f));
    }

    static float Alpha(string name) { return GameObject.Find(name).GetComponent<SpriteRenderer>().color.a; }

    [Fact]
    public void S6_Endings()
    {
        Reach(54);
        endingTower tower = Object.FindObjectOfType<endingTower>();
        Host.Run(15f);
        Assert.True(tower.theParticles.enableEmission);
        Assert.Equal("Placeholder/tower", Played(tower));
        Assert.True(tower.beam.transform.localScale.y > 1.5f && Camera.main.transform.localPosition.z > 40f);
        Assert.True(Scenes.WaitForLevel(55, 15f));
        Host.Run(30f);
        Assert.True(Risen.All(n => GameObject.Find(n + "(Clone)")));
        Assert.False(GameObject.Find("king").GetComponent<SpriteRenderer>().enabled);
        Assert.True(Alpha("glibHuman(Clone)") < 1f && Alpha("Lightbeam") > 0.05f && Alpha("Bush") == 0f);
        Host.Run(30f);
        Assert.True(Alpha("Plinth0") < 1f && Alpha("Bush") > 0f);
        Assert.True(GameObject.Find("Lightbeam") == null);
        Assert.True(Scenes.WaitForLevel(51, 25f));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void S6_KeepingTheHeartEndsInTheEmptyForest()
    {
        Reach(56);
        Host.Run(22f);
        Assert.Equal(0, Risen.Sum(Clones));
        Assert.True(Alpha("king") < 1f && Alpha("MakerStatue") < 1f && Alpha("Bush") > 0f);
        Assert.True(Scenes.WaitForLevel(51, 12f));
    }

    [Fact]
    public void S7_Credits()
    {
        Reach(56);
        GameObject music = Make("EndingMusic", typeof(AudioSource), typeof(DoNotDestroy), typeof(EndingMusic));
        Assert.True(Scenes.WaitForLevel(51, 35f));
        Host.Run(3f);
        Assert.Equal(1, Clones("Credits1"));
        Assert.Equal(0, Clones("Credits2"));
        Host.Run(86f);
        Assert.Equal(11, Enumerable.Range(1, 11).Sum(i => Clones("Credits" + i)));
        Press(GamePadButton.B);
        Host.Run(1f);
        Assert.Equal(51, Host.Level);
        Assert.True(music);
        Host.Run(2f);
        Press(GamePadButton.B);
        Assert.True(Scenes.WaitForLevel(0, 5f));
        Host.Frame();
        Assert.False(music);
        Assert.Empty(Host.Errors);
    }

    // A talking character standing on the floor, its words in a child TextMesh.
    static TextMesh Talker(float x, params Type[] parts)
    {
        GameObject go = Scenes.Make("NPC", new Vector3(x, 3f, 0f));
        Scenes.Box(go, Vector3.one);
        TextMesh words = Scenes.Make("Words", go.transform.position, go.transform).AddComponent<TextMesh>();
        foreach (Type t in parts.Concat(new[] { typeof(AudioSource), typeof(SpeechEntity) }))
            go.AddComponent(t);
        return words;
    }

    [Fact]
    public void S8_NpcChatter()
    {
        PlatformerPlayerPlus poncho = Enter(2);
        Host.Run(7.5f);
        TextMesh glib = Talker(2f, typeof(Rigidbody), typeof(WanderingCharacter), typeof(Glib));
        TextMesh robot = Talker(-8f, typeof(BrokenRobot));
        Host.Run(0.5f);
        Assert.NotEqual("", glib.text);
        Assert.True(Glib.isCurrentlySpeaking && glib.transform.parent.GetComponent<WanderingCharacter>().isIdle);
        Move(poncho, -7f);
        Host.Run(1f);
        Assert.Equal("", robot.text);
        Host.Run(6f);
        Assert.Equal("Can you... fix... me?", robot.text);
        GUIManager.theGuiManager.currentLanguage = GUIManager.Languages.FRENCH;
        robot.transform.parent.GetComponent<BrokenRobot>().initSentences();
        Host.Run(6f);
        Assert.Equal("ERREUR... \nSYSTÈME CASSÉ", robot.text);
        Assert.Empty(Host.Errors);
    }

    static readonly string[] Critters = { "frog", "glib1", "glib2", "grabber", "rusty", "popUp", "snail", "worm", "limpet", "smasher" };

    // Sixty generators along the floor of levels 2 and 3, each with every critter prefab.
    static void Generators(int level)
    {
        if (level != 2 && level != 3)
            return;
        for (int i = 0; i < 60; i++)
        {
            GroundCritterGenerator g = Part<GroundCritterGenerator>("Generator");
            g.transform.position = new Vector3(i - 30f, 3f, 0f);
            foreach (string name in Critters)
                typeof(GroundCritterGenerator).GetField(name).SetValue(g, Prefab(name));
        }
    }

    static int Large() { return Clones("glib1") + Clones("glib2") + Clones("rusty"); }

    [Fact]
    public void S9_Critters()
    {
        Enter(2, 0f, SystemLanguage.English, Generators);
        Host.Run(0.5f);
        Assert.Equal(0, Object.FindObjectsOfType<GroundCritterGenerator>().Length);
        Assert.Equal(60, Critters.Sum(Clones));
        Assert.Equal(3, Large());
        Host.Run(5f);
        GameManager.theGameManager.nextScene = 3;
        GameManager.theGameManager.currentGameState++;
        Assert.True(Scenes.WaitForLevel(3, 10f));
        Host.Run(0.5f);
        Assert.Equal(3, Large());
        Assert.Empty(Host.Errors);
    }

    static T Critter<T>(Vector3 at, params Type[] parts) where T : Component
    {
        T c = Part<T>(typeof(T).Name, parts);
        c.transform.position = at;
        Rigidbody body = c.GetComponent<Rigidbody>();
        if (body)
            body.useGravity = false;
        return c;
    }

    [Fact]
    public void S9_CrittersRoamInTheirOwnWays()
    {
        Enter(2);
        Blimp blimp = Critter<Blimp>(new Vector3(0f, 20f, 50f));
        BirdCritter bird = Critter<BirdCritter>(new Vector3(0f, 15f, 0f), typeof(Rigidbody));
        Grabberbot grabber = Critter<Grabberbot>(new Vector3(6f, 12f, 0f), typeof(Rigidbody));
        grabber.followTarget = Make("GrabberTarget");
        Type[] flyer = { typeof(SpriteRenderer), typeof(Animator) };
        LadyBird lady = Critter<LadyBird>(new Vector3(5f, 6f, 0f), flyer);
        lady.followTarget = Make("LadyTarget");
        FlyingCharacter fish = Critter<FlyingCharacter>(new Vector3(-5f, 4f, 0f), flyer);
        fish.followTarget = Make("FishTarget");
        fish.isFish = true;
        Host.Run(2f);
        Assert.Equal(-0.6f, blimp.transform.position.x, 1);
        Assert.Equal(-1f, blimp.transform.localScale.x);
        Assert.NotEqual(Color.white, fish.GetComponent<SpriteRenderer>().color);
        Host.Run(3f);
        Assert.True(Math.Abs(bird.transform.position.z) > 30f);
        Host.Run(5f);
        Assert.NotEqual(new Vector3(5f, 6f, 0f), lady.transform.position);
        Assert.NotEqual(new Vector3(-5f, 4f, 0f), fish.transform.position);
        Assert.Equal(PlatformerPlayerPlus.thePlayer.transform.position.y + 1.2f, grabber.followTarget.transform.position.y, 3);
        Assert.True(grabber.transform.position.y < 12f);
        Assert.Empty(Host.Errors);
    }
}
