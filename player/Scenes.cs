// The game's scenes and Resources, built in code from the game's own components with blank placeholder art,
// as the editor's scene and prefab files would hold them. Scene build order: 0 Splash, 1 MainMenu, 2 MainGame.
using DG.Tweening;
using ParticlePlayground;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class Scenes
{
    /// <summary>Every clip that the game plays, served from Resources as one second of silence.</summary>
    public static readonly string[] Clips =
    {
        "ButtonHover", "ButtonSelect", "CollectWhoosh", "Countdown", "BadMash", "PaperNoise", "Slap", "Steam Hit",
        "fart-2", "JumpScare", "FeatureCreepGrowl", "FeatureCreepBreathing", "FeatureCreepDeath", "IdeaFairyLaugh",
        "ElGlitchGrowl", "DownfishSound", "ProgressBarPositive", "Woosh", "FlySwatterWhoosh", "Typing",
        "PopGunAppear01", "PopGunAppear02", "PopGunShoot", "PopGunDisappear", "SplashScreenHorrorHit",
        "SplashScreenBiteChomp", "IntroVoice_01", "IntroVoice_02", "IntroVoice_03", "IntroVoice_04",
        "IntroVoice_05", "IntroVoice_06", "TitleScreenThemeMusic", "GamePlayMusic", "GamePlayAlternateMusic",
        "FeatureCreepMusic", "GameOverMusic", "YouWinMusic",
    };

    // Where each enemy waits once it has come in; the arm that hits it reaches exactly there.
    private static readonly Vector3 IdeaFairyPosition = new Vector3(-6, 0, 0);
    /// <summary>
    /// Each position serves twice in MainGame: as a spawner's place under EnemySpawnController and
    /// as the local offset of an arm's hit trigger under Player. Both roots sit at the origin, so
    /// the two agree only while those roots stay at 0,0,0.
    /// </summary>
    private static readonly Vector3 ElGlitchPosition = new Vector3(0, 6, 0);
    private static readonly Vector3 DownfishPosition = new Vector3(6, 0, 0);

    public static void Register()
    {
        Engine.AddScene("Splash", Splash);
        Engine.AddScene("MainMenu", MainMenu);
        Engine.AddScene("MainGame", MainGame);

        // The 44100 samples at 44100 Hz give the one second. Both the resource key and the clip
        // name are the name listed in Clips.
        foreach (string clip in Clips) Engine.AddResource(clip, AudioClip.Create(clip, 44100, 1, 44100, false));
        Engine.AddResource("Cursor", new Texture2D { name = "Cursor" });
        Engine.AddResource("Intro", Prefab("Intro", go =>
        {
            GameObject skip = ButtonObject(go, "m_SkipButton");
            // The skip button is built first, so IntroController gets its real Button and
            // CustomButton; its other references get placeholders from Add.
            Add<IntroController>(go, ("m_SkipButton", skip.GetComponent<Button>()), ("m_SkipCustomButton", skip.GetComponent<CustomButton>()));
        }));
        Engine.AddResource("Tutorial", Prefab("Tutorial", go =>
        {
            TutorialController tutorial = Add<TutorialController>(go);
            // The six modals are placeholders that Add created for the still-null fields. Get
            // throws if any of these names is not a field, and each modal object starts switched
            // off.
            foreach (string modal in new[] { "m_WelcomeIntro", "m_GameBoxIntro", "m_IdeaFairyIntro", "m_ElGlitchIntro", "m_DownfishIntro", "m_CreepIntro" })
                Get<TutorialModal>(tutorial, modal).gameObject.SetActive(false);
        }));
        Engine.AddResource("LevelCompleteModal", Prefab("LevelCompleteModal", go => Add<LevelCompleteModal>(go)));
        Engine.AddResource("Splat", Prefab("Splat", go => Add<SpriteRenderer>(go)));
        // SpriteType.PopGunCork.ToString() is "PopGunCork", so the resource key is the enum name.
        Engine.AddResource(SpriteType.PopGunCork.ToString(), Prefab("PopGunCork", go => Add<SpriteRenderer>(go)));
    }

    private static void Splash()
    {
        // Both roots wake in the one Activate below, SplashScreen first.
        Add<SplashScreen>(Root("SplashScreen"));
        Add<AspectRatioManager>(Root("AspectRatioManager"));
        Activate();
    }

    private static void MainMenu()
    {
        MainCamera(-10, titleScreen: true);

        GameObject menu = Root("MainMenu");
        GameObject play = ButtonObject(menu, "m_PlayButton");
        GameObject options = ButtonObject(menu, "m_OptionsButton");
        GameObject credits = ButtonObject(menu, "m_CreditsButton");
        GameObject quit = ButtonObject(menu, "m_QuitButton");
        // White at alpha 0, so the flicker starts invisible. The same Image goes to MainMenuModal
        // and to TitleScreenLightFlicker below.
        Image flicker = Add<Image>(Child(menu, "m_LightFlicker"), ("color", new Color(1f, 1f, 1f, 0f)));
        // The menu's slide markers sit 1080 below the menu's origin and at the origin itself.
        Add<MainMenuModal>(menu, ("m_PlayButton", play.GetComponent<Button>()),
            ("m_OptionsButton", options.GetComponent<Button>()), ("m_OptionsCustomButton", options.GetComponent<CustomButton>()),
            ("m_CreditsButton", credits.GetComponent<Button>()), ("m_CreditsCustomButton", credits.GetComponent<CustomButton>()),
            ("m_QuitButton", quit.GetComponent<Button>()), ("m_LightFlicker", flicker),
            ("m_MenuStartPosition", Point(menu, "m_MenuStartPosition", 0, -1080)), ("m_MenuEndPosition", Point(menu, "m_MenuEndPosition", 0, 0)));
        Add<TitleScreenLightFlicker>(Root("TitleScreenLightFlicker"), ("m_LightFlicker", flicker));
        Add<LightBulbSwing>(Root("LightBulb"));
        Activate();
    }

    private static void MainGame()
    {
        // MainCamera returns the Camera so its field of view can be set. This camera sits at z
        // -17, further back than the menu's -10.
        MainCamera(-17, titleScreen: false).fieldOfView = 40f;

        Add<LightingController>(Root("Lighting"), ("m_BossColor", Color.red));

        GameObject player = Root("Player");
        // Each arm's trigger sits where its enemy waits: punch at ElGlitch, spray can at Downfish,
        // fly swatter at IdeaFairy.
        Add<PlayerController>(player,
            ("m_ArmPunch", Arm(player, "m_ArmPunch", ElGlitchPosition)),
            ("m_ArmSprayCan", Arm(player, "m_ArmSprayCan", DownfishPosition)),
            ("m_ArmFlySwatter", Arm(player, "m_ArmFlySwatter", IdeaFairyPosition)),
            ("MotivationParticles", Particles(player, "MotivationParticles")),
            ("MotivationParticlesElGlitch", Particles(player, "MotivationParticlesElGlitch")),
            ("MotivationParticlesDownFish", Particles(player, "MotivationParticlesDownFish")));

        GameObject enemies = Root("EnemySpawnController");
        Add<EnemySpawnController>(enemies,
            ("IdeaFairySpawner", Spawner(enemies, "IdeaFairySpawner", IdeaFairyPosition, Enemy<IdeaFairy>("IdeaFairy", true))),
            ("ElGlitchSpawner", Spawner(enemies, "ElGlitchSpawner", ElGlitchPosition, Enemy<ElGlitch>("ElGlitch", true))),
            ("DownfishSpawner", Spawner(enemies, "DownfishSpawner", DownfishPosition, Enemy<Downfish>("Downfish", true))),
            ("FeatureCreepSpawner", Spawner(enemies, "FeatureCreepSpawner", new Vector3(-20, 0, 0), Enemy<FeatureCreep>("FeatureCreep", false))));

        GameObject collectables = Root("GameCollectableController");
        // Spawn points at x = -4 + 4i, so -4, 0 and 4, all at y -4.
        for (int i = 0; i < 3; i++) Child(collectables, "SpawnPoint" + i, -4 + 4 * i, -4, 0);
        Add<GameCollectableController>(collectables, ("m_Prefab", Prefab("GameCollectable", go =>
        {
            var sprites = new System.Collections.Generic.List<SpriteRenderer>();
            for (int i = 0; i < 3; i++)
            {
                GameObject sprite = Child(go, "Collectable");
                Add<Collider>(sprite);
                Add<GameCollect>(sprite);
                // Add returns the SpriteRenderer, which goes in the list; each child starts
                // inactive.
                sprites.Add(Add<SpriteRenderer>(sprite));
                sprite.SetActive(false);
            }
            // The list is set explicitly, so Fill makes no placeholders for m_Collectables. Its
            // type must match the field's for SetValue to accept it.
            Add<GameCollectableSpawner>(go, ("m_Collectables", sprites), ("m_Decay", 10f));
        })));

        Add<PopGunController>(Root("PopGun", -8, -6, 0));

        GameObject jumpScare = Root("JumpScare", 12, 12, 0);
        // Add<Collider> returns the collider it adds, which goes straight into the controller's
        // Collider field.
        Add<JumpScareController>(jumpScare, ("Collider", Add<Collider>(jumpScare)));
        Add<LightBulbSwing>(Root("LightBulb", 0, 8, 0));

        GameObject canvas = Root("Canvas");
        // A 1920 by 1080 canvas; the modal markers below sit 1080 above or below their panel.
        canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
        GameObject pause = Child(canvas, "PauseModal");
        Add<PauseModal>(pause, ("m_RectTransform", pause.transform),
            ("m_StartPosition", Point(pause, "m_StartPosition", 0, 1080)), ("m_EndPosition", Point(pause, "m_EndPosition", 0, -1080)));
        // Switched off before Activate, so the modal's components do not wake when the Canvas root
        // is activated and stay asleep until something enables it.
        pause.SetActive(false);
        GameObject gameOver = Child(canvas, "GameOverModal");
        Add<GameOverModal>(gameOver, ("m_ModalStartPos", Point(gameOver, "m_ModalStartPos", 0, 1080)));
        gameOver.SetActive(false);
        GameObject progress = Child(canvas, "ProgressSlider");
        // The Slider's minimum stays at its default of 0, so progress runs 0 to 100.
        Add<Slider>(progress, ("maxValue", 100f));
        // Field names are looked up exactly as written, so each must match UIController's own
        // field; a mismatch throws ArgumentException from Build.
        UIController hud = Add<UIController>(canvas, ("PauseModal", pause.GetComponent<PauseModal>()), ("GameOverMoadel", gameOver.transform),
            ("ProgressSlider", progress.GetComponent<Slider>()));
        // Both border effects are placeholders that Add made for the null fields; they start
        // hidden.
        Get<Image>(hud, "ProgressBorderEffectPositive").gameObject.SetActive(false);
        Get<Image>(hud, "ProgressBorderEffectNegative").gameObject.SetActive(false);
        Add<KeySpamController>(Child(canvas, "KeySpam"));
        Add<UIWorldPositionController>(Child(canvas, "WorldLabel"), ("m_WorldPosition", player.transform));
        // One Activate wakes every MainGame root in the order made, from Main Camera to Canvas.
        Activate();
    }

    private static Camera MainCamera(float z, bool titleScreen)
    {
        GameObject camera = Root("Main Camera", 0, 0, z);
        // The MainCamera tag is what Unity's Camera.main looks for.
        camera.tag = "MainCamera";
        Camera view = Add<Camera>(camera);
        Add<CameraController>(camera, ("m_IsTitleScreen", titleScreen));
        return view;
    }

    /// <summary>A marker that a panel slides to or from.</summary>
    private static RectTransform Point(GameObject parent, string name, float x, float y)
    {
        return (RectTransform)Child(parent, name, x, y).transform;
    }

    /// <summary>A Button with its CustomButton on the same object.</summary>
    private static GameObject ButtonObject(GameObject parent, string name)
    {
        GameObject go = Child(parent, name);
        Add<Button>(go);
        // Button comes first, then CustomButton with its hover colour, on the same object.
        Add<CustomButton>(go, ("HoverColor", new Color(1f, 0.8f, 0f, 1f)));
        return go;
    }

    /// <summary>An arm pose holding a HitCheck trigger where the enemy it hits waits.</summary>
    private static GameObject Arm(GameObject player, string name, Vector3 target)
    {
        GameObject arm = Child(player, name);
        // The trigger is named after the arm plus Hit, e.g. m_ArmPunchHit. It is placed at the
        // target as a local offset from the arm, which itself sits at the player's origin.
        GameObject hit = Child(arm, name + "Hit", target.x, target.y, target.z);
        hit.tag = "HitCheck";
        Add<Collider>(hit);
        return arm;
    }

    /// <summary>A particle set whose first manipulator is its absorber.</summary>
    private static PlaygroundParticlesC Particles(GameObject player, string name)
    {
        GameObject go = Child(player, name);
        PlaygroundParticlesC particles = Add<PlaygroundParticlesC>(go);
        // The absorber is a child named after the set plus Absorber, left at the set's origin.
        PlaygroundC.ManipulatorObject(Child(go, name + "Absorber").transform, particles);
        return particles;
    }

    private static EnemySpawner Spawner(GameObject parent, string name, Vector3 position, GameObject prefab)
    {
        return Add<EnemySpawner>(Child(parent, name, position.x, position.y, position.z), ("m_SpawnPrefab", prefab));
    }

    private static GameObject Enemy<T>(string name, bool hittable) where T : AbstractEnemy
    {
        return Prefab(name, go =>
        {
            // Only FeatureCreep is built with hittable false.
            if (hittable) Add<Collider>(go);
            Add<T>(go);
        });
    }
}
