// The game's scenes, built in code: Unity's scene files are engine assets and are not part of these scripts.
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds every scene in code as it loads: Load hooks Build to sceneLoaded, and Build picks a
/// layout by the loaded scene's name, using helpers that make placed objects, boxes, sounds, text
/// and buttons.
/// </summary>
public static class Scenes
{
    // the indices match FadeControl's fixed exits: 0 the title, 1 chapter select, 2 changelog, 4 settings and statistics
    public static readonly string[] BuildList =
    {
        "Main Menu", "Select Chapter", "Changelog", "Credits", "Settings", "Level 1.1", "Level 1.2",
        "Chapter 2", "Level 2.1", "Chapter 3", "Level 3.1", "Chapter 4", "Level 4.1", "Coming Soon"
    };

    /// <summary>
    /// These are Unity layer numbers, and masks are made by shifting them, so the ground mask is 1
    /// &lt;&lt; 8 = 256 and the metal mask 1 &lt;&lt; 9 = 512.
    /// </summary>
    public const int GroundLayer = 8, MetalLayer = 9;

    // the build list and the scene builders, then the scene itself: as the program starts, so the tests start
    public static void Load(string sceneName)
    {
        // The build list must be set before LoadScene, which finds the scene's index by looking up
        // its name in this list; a name not in it gives -1, and the load is refused with an error.
        SceneManager.buildList = BuildList;
        // Removing Build before adding it keeps it attached once, so a second call to Load does
        // not build each scene twice.
        SceneManager.sceneLoaded -= Build;
        SceneManager.sceneLoaded += Build;
        // This only queues the load. The RunFrame call that follows carries it out, so sceneLoaded
        // calls Build, and in that same frame the new scripts get Awake and, if enabled, Start.
        SceneManager.LoadScene(sceneName);
        Engine.RunFrame();
    }

    public static void Build(Scene scene, LoadSceneMode mode)
    {
        // Every scene named "Level ..." gets the one layout. The return skips the menu fade,
        // because Level makes its own fade under Level End.
        if (scene.name.StartsWith("Level "))
        {
            Level();
            return;
        }
        // One unparented fade serves all of this scene's buttons, whose listeners set its exit and
        // start its fade-out.
        FadeControl fade = Fade(null);
        switch (scene.name)
        {
            case "Main Menu":
                // Listeners are added in the order given, so each button sets its exit before the
                // fade-out starts. The y values make a column, from Play at 2 down to Sure at -2.
                MenuButton("Play", 2, fade.SetExitToChapterSelect, fade.FadeOutToTarget);
                MenuButton("Changelog", 1, fade.SetExitToChangelog, fade.FadeOutToTarget);
                MenuButton("Settings", 0, fade.SetExitToSettings, fade.FadeOutToTarget);
                // Sure is made before Quit so it can be handed to Quit's AreYouSureButton, and it
                // is the only button here that sets the quit exit.
                GameObject sure = MenuButton("Sure", -2, fade.SetExitToQuit, fade.FadeOutToTarget);
                // Quit gets no listeners from MenuButton; its one click action, added two lines
                // below, toggles Sure's visibility.
                AreYouSureButton areYouSure = MenuButton("Quit", -1).AddComponent<AreYouSureButton>();
                areYouSure.buttonObject = sure;
                areYouSure.GetComponent<Button>().onClick.AddListener(areYouSure.ToggleButtonVisibility);
                break;
            case "Select Chapter":
                // Chapter places each button at y = 2 - chapterNumber: Chapter 1, given 0, lands
                // at 2, Continue (1) at 1, Chapter 2 at 0, Chapter 3 at -1 and Chapter 4 at -2,
                // all under the text at y 3.
                Chapter("Continue", 1, fade.SetExitToNewestChapter).continueButton = true;
                Text("CHAPTER TEXT", 0, 3, "");
                Chapter("Chapter 1", 0, fade.SetExitToChapter1);
                Chapter("Chapter 2", 2, fade.SetExitToChapter2);
                Chapter("Chapter 3", 3, fade.SetExitToChapter3);
                Chapter("Chapter 4", 4, fade.SetExitToChapter4);

                // A local function can be called above its declaration. This one captures the
                // scene's fade, so every chapter button sets its exit and then fades out.
                ChapterButton Chapter(string name, int chapterNumber, Action exit)
                {
                    ChapterButton chapter = MenuButton(name, 2 - chapterNumber, exit, fade.FadeOutToTarget).AddComponent<ChapterButton>();
                    chapter.chapterNumber = chapterNumber;
                    return chapter;
                }
                break;
            case "Changelog":
                GameObject changelog = Text("Changelog Text", 0, 0, "");
                ChangelogInGame changelogInGame = changelog.AddComponent<ChangelogInGame>();
                // The text is read from Assets/Changelog.txt under the program's base directory
                // while the scene is built. If the file is absent, File.ReadAllText throws, and
                // since nothing between sceneLoaded and RunFrame catches it, the exception leaves
                // the frame that loads this scene.
                changelogInGame.changelogAsset = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Assets", "Changelog.txt")));
                changelogInGame.changelogObject = changelog.GetComponent<TextMeshProUGUI>();
                // The scrollbar stands at x 8, to the right of the text.
                changelogInGame.scrollbar = Make("Scrollbar", 8, 0).AddComponent<Scrollbar>();
                changelogInGame.end = new Vector2(0, 20);
                break;
            case "Credits":
                Credits credits = Text("Credits Text", 0, -10, "Scripts: Weltefen and the team").AddComponent<Credits>();
                // Start and stop are both set to the text's own y of -10.
                credits.start = credits.stop = -10;
                credits.speed = 1;
                break;
            case "Settings":
                // Each display reads the pref of its own name as the given type, and the three are
                // listed downward at y 3, 2 and 1.
                Display("ch1collectibles", 3, CollectibleDisplay.TypeOfPref.stringOfText);
                Display("currentChapter", 2, CollectibleDisplay.TypeOfPref.integer);
                Display("currentLevel", 1, CollectibleDisplay.TypeOfPref.stringOfText);
                // Audio is made with no click action; its toggle is added only once its
                // EnableBasedOnSetting has been given the pref and the mark.
                GameObject audio = MenuButton("Audio", -1);
                EnableBasedOnSetting audioSetting = audio.AddComponent<EnableBasedOnSetting>();
                audioSetting.pref = "settingAudioOn";
                // The "X" mark is a child of the Audio button, two units to its left at the same y
                // of -1, and its text component is handed to the setting.
                audioSetting.enableBasedOnSetting = Text("Audio Check", -2, -1, "X", audio).GetComponent<TextMeshProUGUI>();
                audio.GetComponent<Button>().onClick.AddListener(audioSetting.ToggleSetting);
                break;
            default:
                // Chapter title scenes and Coming Soon show only their own name.
                Text("Title", 0, 0, scene.name);
                break;
        }
    }

    /// <summary>
    /// The pref key doubles as the text object's name.
    /// </summary>
    static void Display(string pref, float y, CollectibleDisplay.TypeOfPref type)
    {
        CollectibleDisplay display = Text(pref, 0, y, "").AddComponent<CollectibleDisplay>();
        display.playerPref = pref;
        display.typeOfPlayerPref = type;
    }

    // one builder for every "Level C.L": walk, jump, metal, spikes, deleter, button and stake, toggle and panel, platform, collectible, goal
    static void Level()
    {
        // The ground box, centred at (17, -0.5) with size 50 by 1, spans x -8 to 42 with its top
        // at y 0. So an object placed at y equal to half its height rests on it.
        Make("Ground", 17, -0.5f, null, GroundLayer).AddComponent<BoxCollider2D>().size = new Vector2(50, 1);
        // Level End is made first so the player's movement can refer to it; its LevelEnd component
        // is added only after the goal exists.
        GameObject levelEnd = Make("Level End", 0, 0);

        GameObject players = Make("Players", 0, 0);
        players.AddComponent<OneDieAllDie>();
        // The player, a child of Players, starts at y 0.5, standing on the ground, and is tagged
        // Player.
        GameObject player = Make("Player", 0, 0.5f, players, 0, "Player");
        player.AddComponent<Rigidbody2D>().gravityScale = 3;
        player.AddComponent<BoxCollider2D>();
        // Once the animator's respawning value is 1, Respawning is sent at once, Respawn after 0.5
        // seconds and DoneRespawning after 1 second.
        Animator respawn = player.AddComponent<Animator>();
        respawn.AddEvent("respawning", 1, 0, "Respawning");
        respawn.AddEvent("respawning", 1, 0.5f, "Respawn");
        respawn.AddEvent("respawning", 1, 1, "DoneRespawning");
        MetalInteraction metalInteraction = player.AddComponent<MetalInteraction>();
        // Only layer 9, the metal layer, is in this mask (512), while the ground mask below holds
        // only layer 8 (256).
        metalInteraction.metal = 1 << MetalLayer;
        metalInteraction.metalDistanceCheck = 0.1f;
        metalInteraction.ceilingDistanceCheck = 0.3f;
        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        movement.horizontalAxis = "Horizontal";
        movement.jumpAxis = "Jump";
        movement.magnetismAxis = "Magnetism";
        movement.ground = new LayerMask[] { 1 << GroundLayer };
        movement.walkSpeed = 5;
        movement.jumpSpeed = 12;
        movement.ceilingIncrement = 0.02f;
        movement.groundCheckDistance = 0.1f;
        movement.ceilingCheckDistance = 0.1f;
        movement.levelEndController = levelEnd;
        movement.magnetAnimationsObject = Make("Magnet", 0, 0.5f, player);
        movement.magnetAnimationsObject.AddComponent<Animator>();
        movement.jumpSound = Sound("Jump Sound", player);
        movement.landSound = Sound("Land Sound", player);
        movement.moveSound = Sound("Move Sound", player);
        // The move sound starts at volume 0; the fade of 0.5 is set on the next line.
        movement.moveSound.GetComponent<AudioSource>().volume = 0;
        movement.moveSoundFade = 0.5f;

        // The wall, 1 wide and 1.5 high at (6.5, 0.75), stands on the ground from x 6 to 7. The
        // ceiling below spans x 10 to 14 and y 2.2 to 2.7. Both are on the metal layer.
        Solid("Metal Wall", 6.5f, 0.75f, 1, 1.5f).layer = MetalLayer;
        Solid("Metal Ceiling", 12, 2.45f, 4, 0.5f).layer = MetalLayer;
        // The spikes are a trigger, not a solid, from x -4 to -3 and 0.5 high, behind the player's
        // start; the Hazard tag marks them.
        Trigger("Spikes", -3.5f, 0.25f, 1, 0.5f).tag = "Hazard";

        // The deleter's own object also serves as its animator. Delete is sent once its state
        // value has been 1 for one second.
        GameObject deleterObject = Trigger("Deleter", 17.5f, 0.75f, 1, 1.5f);
        Deleter deleter = deleterObject.AddComponent<Deleter>();
        deleter.objectToRestart = player;
        deleter.animations = deleterObject;
        deleterObject.AddComponent<Animator>().AddEvent("state", 1, 1, "Delete");
        deleter.deletingSound = Sound("Deleting Sound", deleterObject);
        deleter.deletedSound = Sound("Deleted Sound", deleterObject);

        GameObject buttonObject = Trigger("Button", 21.5f, 0.25f, 1, 0.5f);
        ButtonBehavior button = buttonObject.AddComponent<ButtonBehavior>();
        button.standardPress = true;
        // A chained assignment sets both times to 0.5 seconds.
        button.secondsToPress = button.secondsToDepress = 0.5f;
        button.animatorObject = buttonObject;
        buttonObject.AddComponent<Animator>();
        button.pressingSound = Sound("Pressing Sound", buttonObject);
        button.pressedSound = Sound("Pressed Sound", buttonObject);
        // The stake starts at its unactivated point (21.5, 6), above the button, and is given
        // (21.5, 4.5), 1.5 lower, as its activated point.
        GameObject stakeObject = Solid("Stake", 21.5f, 6, 1, 1);
        Stake stake = stakeObject.AddComponent<Stake>();
        stake.activationObject = buttonObject;
        stake.unactivated = new Vector2(21.5f, 6);
        stake.activated = new Vector2(21.5f, 4.5f);
        stakeObject.AddComponent<StakeValueSetter>();

        GameObject toggleObject = Trigger("Toggle", 25.5f, 0.25f, 1, 0.5f);
        ToggleBehavior toggle = toggleObject.AddComponent<ToggleBehavior>();
        toggle.secondsToActivate = 0.5f;
        toggle.secondsToDeactivate = 1;
        toggle.animatorObject = toggleObject;
        toggleObject.AddComponent<Animator>();
        toggle.activeSound = Sound("Active Sound", toggleObject);
        toggle.inactiveSound = Sound("Inactive Sound", toggleObject);
        // The panel starts at its unactivated point (25.5, 6), above the toggle; its activated
        // point is 3 to the right.
        ShiftingPanel panel = Solid("Panel", 25.5f, 6, 2, 0.5f).AddComponent<ShiftingPanel>();
        panel.activationObject = toggleObject;
        panel.unactivated = new Vector2(25.5f, 6);
        panel.activated = new Vector2(28.5f, 6);

        // The platform is on the ground layer, which the player's ground mask covers. Its start
        // (31, 6) is one radius above the circle's origin (31, 5).
        GameObject platform = Solid("Platform", 31, 6, 2, 0.5f);
        platform.tag = "Dynamic Object";
        platform.layer = GroundLayer;
        MoveInCircle circle = platform.AddComponent<MoveInCircle>();
        circle.origin = new Vector2(31, 5);
        circle.radius = circle.speed = 1;

        GameObject collectibleObject = Trigger("Collectible", 34, 0.75f, 0.5f, 0.5f);
        // Both events go on the same Animator, which the next line fetches again. Once collected
        // is 1, StopParticles is sent at once and DestroyCollectible after 0.5 seconds.
        collectibleObject.AddComponent<Animator>().AddEvent("collected", 1, 0, "StopParticles");
        collectibleObject.GetComponent<Animator>().AddEvent("collected", 1, 0.5f, "DestroyCollectible");
        Collectible collectible = collectibleObject.AddComponent<Collectible>();
        collectible.speed = collectible.distance = 0.5f;
        collectible.notCollectedSprite = new Sprite { name = "not collected" };
        collectible.collectedSprite = new Sprite { name = "collected" };
        // The sprite child and both particle children sit at the collectible's own point, (34,
        // 0.75).
        Make("Collectible", 34, 0.75f, collectibleObject).AddComponent<SpriteRenderer>();
        collectible.particleSystems = new[] { Make("Particle 1", 34, 0.75f, collectibleObject), Make("Particle 2", 34, 0.75f, collectibleObject) };
        Array.ForEach(collectible.particleSystems, particles => particles.AddComponent<ParticleSystem>());
        collectible.collectedSound = Sound("Collected Sound", collectibleObject);

        // The goal trigger spans x 37.5 to 38.5 and y 0 to 2, on the ground near its right end.
        GameObject goalObject = Trigger("Goal", 38, 1, 1, 2);
        goalObject.AddComponent<Goal>();
        Make("Goal Light", 38, 1, goalObject).AddComponent<Animator>();
        LevelEnd end = levelEnd.AddComponent<LevelEnd>();
        end.goals = new[] { goalObject };
        // The level's fade is a child of Level End, unlike the menus' unparented fade.
        end.fade = Fade(levelEnd).gameObject;

        // The MainCamera tag is how Camera.main finds this camera.
        GameObject cameraObject = Make("Main Camera", 0, 0, null, 0, "MainCamera");
        cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        CameraFollow follow = cameraObject.AddComponent<CameraFollow>();
        follow.objectsToFollow = new[] { player };
        follow.LeftLimit = 0;
        follow.RightLimit = 34;
        follow.LowerLimit = 2;
        follow.UpperLimit = 5;
        follow.ZOffset = -10;
        follow.smoothTime = 0.1f;
        follow.maxSpeed = 200;
        follow.multiplier = 1.5f;
        follow.speed = 1;
        cameraObject.AddComponent<PostProcessVolume>();
        Pulse pulse = cameraObject.AddComponent<Pulse>();
        pulse.pulseSpeed = 2;
        pulse.min = 0.5f;
        pulse.max = 1;
        cameraObject.AddComponent<FullscreenSetter>();
    }

    /// <summary>
    /// Each event is sent to the fade object half a second after the animator's fadeState takes
    /// that FadeState's number, calling the matching method.
    /// </summary>
    static FadeControl Fade(GameObject parent)
    {
        GameObject fadeObject = Make("Fade", 0, 0, parent);
        FadeControl fade = fadeObject.AddComponent<FadeControl>();
        fade.animationObject = fadeObject;
        Animator animator = fadeObject.AddComponent<Animator>();
        animator.AddEvent("fadeState", (int)FadeControl.FadeState.fadingOut, 0.5f, "ToTarget");
        animator.AddEvent("fadeState", (int)FadeControl.FadeState.fadingOutToTitle, 0.5f, "ToTitleScreen");
        animator.AddEvent("fadeState", (int)FadeControl.FadeState.credits, 0.5f, "ToCredits");
        return fade;
    }

    /// <summary>
    /// With the defaults, the object sits at the root, on layer 0 and untagged; a null parent
    /// likewise leaves it at the root.
    /// </summary>
    static GameObject Make(string name, float x, float y, GameObject parent = null, int layer = 0, string tag = "Untagged")
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.position = new Vector2(x, y);
        gameObject.transform.parent = parent?.transform;
        gameObject.layer = layer;
        gameObject.tag = tag;
        return gameObject;
    }

    /// <summary>
    /// Makes a solid box collider of the given size centred on (x, y); Trigger below turns the same
    /// box into a trigger.
    /// </summary>
    static GameObject Solid(string name, float x, float y, float width, float height)
    {
        GameObject gameObject = Make(name, x, y);
        gameObject.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return gameObject;
    }

    static GameObject Trigger(string name, float x, float y, float width, float height)
    {
        GameObject gameObject = Solid(name, x, y, width, height);
        gameObject.GetComponent<BoxCollider2D>().isTrigger = true;
        return gameObject;
    }

    /// <summary>
    /// A sound is a child placed at its parent's position, holding one AudioSource.
    /// </summary>
    static GameObject Sound(string name, GameObject parent)
    {
        GameObject sound = Make(name, parent.transform.position.x, parent.transform.position.y, parent);
        sound.AddComponent<AudioSource>();
        return sound;
    }

    static GameObject Text(string name, float x, float y, string text, GameObject parent = null)
    {
        GameObject gameObject = Make(name, x, y, parent);
        gameObject.AddComponent<TextMeshProUGUI>().text = text;
        return gameObject;
    }

    // a button: a Button and a child text holding its label
    static GameObject MenuButton(string name, float y, params Action[] onClick)
    {
        GameObject gameObject = Make(name, 0, y);
        Button button = gameObject.AddComponent<Button>();
        // Each action becomes a listener in the order given. With none, as for Quit and Audio, the
        // button does nothing until listeners are added.
        Array.ForEach(onClick, button.onClick.AddListener);
        // The label is a child placed at the button's own position.
        Text(name + " Label", 0, y, name, gameObject);
        return gameObject;
    }
}
