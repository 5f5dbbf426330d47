using UnityEngine;

/// <summary>
/// The host's scene builders: each makes the scene's objects with the fields a scene would set. Textures are
/// blank placeholders with names; clips have names. Levels 1-3 share one layout along x (see the README).
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.AddScene("00_TitleScreen", Title);
        Engine.AddScene("01_GreenMeadow", () => Level(1, "02_GreenSpace"));
        Engine.AddScene("02_GreenSpace", () => Level(2, "03_GreenMarsh"));
        Engine.AddScene("03_GreenMarsh", () => Level(3, null));
        Engine.AddScene("00_CreditsScene", Credits);
        Engine.AddScene("00_GameOver", GameOver);
    }

    static Texture2D Tex(string name, int width, int height) { return new Texture2D(width, height) { name = name }; }
    static AudioClip Clip(string name) { return new AudioClip { name = name }; }

    static GUIStyle Style(string background, int width, int height)
    {
        GUIStyle style = new GUIStyle();
        style.normal.background = Tex(background, width, height);
        return style;
    }

    static GameObject Make(string name, float x, float y, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    static GameObject Child(GameObject parent, string name, string tag = "Untagged")
    {
        GameObject go = Make(name, parent.transform.position.x, parent.transform.position.y, tag);
        go.transform.parent = parent.transform;
        return go;
    }

    /// <summary> A box from (x0, y0) to (x1, y1); its size is its localScale. </summary>
    static GameObject Box(string name, float x0, float x1, float y0, float y1, bool trigger, string tag = "Untagged")
    {
        GameObject go = Make(name, (x0 + x1) / 2, (y0 + y1) / 2, tag);
        go.transform.localScale = new Vector3(x1 - x0, y1 - y0, 1);
        go.AddComponent<BoxCollider>().isTrigger = trigger;
        return go;
    }

    static GameObject MainCamera()
    {
        GameObject cam = Make("Main Camera", 0, 3, "MainCamera");
        cam.AddComponent<Camera>().backgroundColor = new Color(0.5f, 0.7f, 1f, 1f);
        return cam;
    }

    static void Title()
    {
        GameObject master = Make("GameMaster", 0, 0, "GameController");
        master.AddComponent<ScreenFade>();
        DisplayText text = master.AddComponent<DisplayText>();
        text.background = Tex("text box", 500, 150);
        text.style = new GUIStyle();
        master.AddComponent<CheatCodes>();
        PlayerLives lives = master.AddComponent<PlayerLives>();
        lives.livesStyle = Style("lives", 100, 50);
        lives.position = new Rect(20, 80, 0, 0);
        ScoreTracker score = master.AddComponent<ScoreTracker>();
        score.scoreStyle = Style("score", 120, 50);
        score.position = new Rect(20, 20, 0, 0);
        OptionsMenuControls options = master.AddComponent<OptionsMenuControls>();
        options.pointerTexture = Tex("pointer", 32, 32);
        options.menuBoxTexture = Tex("options box", 700, 450);
        options.optionsStyle = new GUIStyle();
        options.commandsStyle = new GUIStyle();
        master.AddComponent<GameVolume>();
        DrawHudShadow shadow = master.AddComponent<DrawHudShadow>();
        shadow.hudBackground = Tex("hud shadow", 300, 230);
        shadow.hudBackgroundRectangle = new Rect(0, 0, 300, 230);
        master.AddComponent<GameMaster>();

        TitleMenuControls title = new GameObject("Title Menu").AddComponent<TitleMenuControls>();
        title.bkgTexture = Tex("title", 800, 600);
        title.start = Item("start", 220);
        title.levelSelect = Item("level select", 300);
        title.options = Item("options", 240);
        title.credits = Item("credits", 240);
        title.exit = Item("exit", 160);
        title.accept = Clip("accept");

        LevelMenuControls levels = new GameObject("Level Menu").AddComponent<LevelMenuControls>();
        levels.level1 = new LevelMenuControls.LevelMenuItem { levelTexture = Tex("level 1", 400, 300) };
        levels.level2 = new LevelMenuControls.LevelMenuItem { levelTexture = Tex("level 2", 400, 300) };
        levels.level3 = new LevelMenuControls.LevelMenuItem { levelTexture = Tex("level 3", 400, 300) };
        levels.backTextureInactive = Tex("back", 150, 50);
        levels.backTextureActive = Tex("back active", 150, 50);
        levels.accept = Clip("accept");

        new GameObject("Game Save").AddComponent<GameSave>();
        MainCamera();
    }

    static TitleMenuControls.MenuItem Item(string name, int width)
    {
        return new TitleMenuControls.MenuItem { inactiveTexture = Tex(name, width, 60), activeTexture = Tex(name + " active", width, 60) };
    }

    /// <summary> The player's movement, with the float bar HUD. </summary>
    static PlayerMovement Movement(GameObject player)
    {
        player.AddComponent<CharacterController>();
        PlayerMovement move = player.AddComponent<PlayerMovement>();
        move.speed = 20;
        move.maxSpeed = 10;
        move.jumpPower = 12;
        move.gravity = 30;
        move.maxGrav = 30;
        move.maxFloatTime = 2;
        move.facing = PlayerMovement.Facing.RIGHT;
        player.transform.Rotate(0, 90, 0);
        move.barIcon = Tex("float icon", 48, 48);
        move.barTexture = Tex("float bar", 1, 16);
        move.barBkg = Tex("float bar back", 200, 24);
        move.barFrg = Tex("float bar frame", 200, 24);
        move.barIconPos = new Rect(20, 140, 0, 0);
        move.barTexturePos = new Rect(75, 152, 190, 16);
        move.barBkgPos = new Rect(70, 148, 0, 0);
        move.barFrgPos = new Rect(70, 148, 200, 24);
        move.bounce = Clip("bounce");
        player.AddComponent<Animator>();
        player.AddComponent<PlayerAnimation>().footsteps = new[] { Clip("step 1"), Clip("step 2") };
        return move;
    }

    static void Level(int number, string next)
    {
        RenderSettings.ambientLight = new Color(0.4f, 0.4f, 0.4f, 1f);

        GameObject player = Make("Player", 0, 1, "Player");
        Movement(player);
        PlayerTakeDamage damage = player.AddComponent<PlayerTakeDamage>();
        damage.sound = Clip("hit");
        damage.health = 3;
        damage.maxHealth = 3;
        damage.mercyDuration = 2;
        damage.barIcon = Tex("health icon", 48, 48);
        damage.barTexture = Tex("health bar", 1, 16);
        damage.barBkg = Tex("health bar back", 200, 24);
        damage.barFrg = Tex("health bar frame", 200, 24);
        damage.barIconPos = new Rect(20, 190, 48, 48);
        damage.barTexturePos = new Rect(75, 202, 190, 16);
        damage.barBkgPos = new Rect(70, 198, 200, 24);
        damage.barFrgPos = new Rect(70, 198, 200, 24);
        Child(player, "Bandanna").AddComponent<InteractiveCloth>();
        Child(player, "Model").AddComponent<SkinnedMeshRenderer>();

        MainCamera().AddComponent<CameraMovement>().distance = new Vector3(0, 2, -12);
        GameObject sun = Make("Directional Light", 0, 20);
        sun.AddComponent<Light>().color = new Color(1f, 0.95f, 0.8f, 1f);
        sun.transform.Rotate(50, -30, 0);

        // The ground's top is y = 0; the hazards fill gaps in it, and a pit lies left of the start.
        Box("Ground", -13, -10, -2, 0, false);
        Box("Ground", -8, 21.5f, -2, 0, false);
        Box("SphereSpring", 21.5f, 22.5f, -0.5f, 0, false).AddComponent<SpringBehaviour>().springPower = 20;
        Box("Ground", 22.5f, 25.5f, -2, 0, false);
        Box("Spikes", 25.5f, 26.5f, -0.5f, 0, false);
        Box("Ground", 26.5f, 29.5f, -2, 0, false);
        Box("Water Damage", 29.5f, 30.5f, -0.5f, 0, false);
        Box("Ground", 30.5f, 151, -2, 0, false);
        Box("Left Wall", -14, -13, 0, 12, false);
        Box("Right Wall", 150, 151, 0, 12, false);
        Box("InstantDeathPlane", -14, 151, -9, -7, true);

        Box("Recharge Area", -2, 2, 0, 3, true).AddComponent<RechargeFloat>().rechargeRate = 1;
        GameObject pop = new GameObject("Pop");
        pop.AddComponent<AudioSource>().clip = Clip("pop");
        pop.AddComponent<PelletParticle>();
        Engine.Prefab(pop);
        foreach (float x in new[] { 4f, 5f, 6f })
        {
            GameObject pellet = Box("Pellet", x - 0.3f, x + 0.3f, 0.7f, 1.3f, true);
            pellet.AddComponent<CollectibleRespawn>();
            pellet.AddComponent<Pellet>().popReference = pop;
        }
        Box("Checkpoint", 9.5f, 10.5f, 0, 4, true).AddComponent<Checkpoint>();
        Box("Text Trigger", 13, 15, 0, 4, true).AddComponent<TextDisplayTrigger>().text = "Hold Float to glide";
        Box("Life Powerup", 17.5f, 18.5f, 0.5f, 1.5f, true).AddComponent<PowerupLife>().sound = Clip("life");

        Box("Ladder", 33.5f, 34.5f, 0, 4, true, "Climbable");
        GameObject bar = Box("Bar", 36, 40, 4.75f, 5.25f, true, "HorizontalClimbable");
        bar.transform.localScale = new Vector3(4, 1, 1);
        bar.GetComponent<BoxCollider>().size = new Vector3(1, 0.5f, 1);

        GameObject passable = Box("Passable Platform", 42, 46, 2.75f, 3.25f, true, "PassablePlatform");
        passable.GetComponent<BoxCollider>().size = new Vector3(1, 8, 1);
        Box("Passable Box", 42, 46, 2.75f, 3.25f, false).transform.parent = passable.transform;

        GameObject platform = Box("MovingPlatform", 52.5f, 55.5f, 3.25f, 3.75f, false);
        platform.AddComponent<Rigidbody>();
        MovingPlatform moving = platform.AddComponent<MovingPlatform>();
        moving.movementType = new[] { MovingPlatform.MovementType.LINE, MovingPlatform.MovementType.CIRCULAR_CLOCKWISE, MovingPlatform.MovementType.PENDULAR }[number - 1];
        moving.speed = 1;
        moving.magnitudeX = 2;
        moving.magnitudeY = 1;
        moving.pendularOffset = 0.4f;
        moving.pendularMagnitude = 0.6f;

        Box("Wind Area", 62, 66, 0, 4, true).AddComponent<WindArea>().windForce = new Vector3(10, 0, 0);
        Box("Wind Area 2", 64, 68, 0, 4, true).AddComponent<WindArea>().windForce = new Vector3(10, 0, 0);
        Box("Push Player", 71, 73, -0.5f, 0.5f, true).AddComponent<PushPlayer>();

        GameObject bridge = Box("Bridge", 74, 78, 7.75f, 8.25f, false);
        bridge.SetActive(false);
        Box("Enable Trigger", 75.5f, 76.5f, 0, 4, true).AddComponent<ObjectEnableTrigger>().objects = new[] { bridge };
        GameObject barrier = Box("Barrier", 80, 80.5f, 0, 3, false);
        Box("Disable Trigger", 77.5f, 78.5f, 0, 4, true).AddComponent<ObjectDisableTrigger>().objects = new[] { barrier };
        Box("Sky Trigger", 83.5f, 84.5f, 0, 4, true).AddComponent<SkyColorChange>().newColor = new Color(0.9f, 0.5f, 0.3f, 1f);

        GameObject quest1 = Box("Quest Trigger 1", 87.5f, 88.5f, 0, 4, true);
        quest1.AddComponent<QuestTrigger>().sound = Clip("quest");
        GameObject quest2 = Box("Quest Trigger 2", 89.5f, 90.5f, 0, 4, true);
        quest2.AddComponent<QuestTrigger>().sound = Clip("quest");
        Make("Quest Object", 92, 8).AddComponent<QuestActivated>().triggerObjects = new[] { quest1, quest2 };

        PlatformFixCutscene cutscene = Box("Cutscene Trigger", 95.5f, 96.5f, 0, 4, true).AddComponent<PlatformFixCutscene>();
        cutscene.platform = Box("Fixed Platform", 98, 102, 5.75f, 6.25f, false);
        cutscene.brokenPlatform = Box("Broken Platform", 98, 100, 5.75f, 6.25f, false);
        cutscene.piece1 = Box("Piece 1", 100.5f, 101, 5, 5.5f, false);
        cutscene.piece2 = Box("Piece 2", 101.5f, 102, 5, 5.5f, false);

        Box("Drone Shelf", 104, 112, 2.5f, 3, false);
        Box("Drone Wall", 104, 104.5f, 3, 4.5f, false);
        GameObject drone = Make("Drone", 108, 3.5f);
        CharacterController droneBody = drone.AddComponent<CharacterController>();
        droneBody.height = 1;
        drone.AddComponent<Animator>();
        EnemyDrone enemy = drone.AddComponent<EnemyDrone>();
        enemy.state = EnemyDrone.EnemyState.WALKING;
        enemy.direction = EnemyDrone.EnemyDirection.RIGHT;
        enemy.speed = 10;
        enemy.maxSpeed = 3;
        enemy.gravity = 30;
        enemy.health = 2;
        enemy.detectionRange = 1;
        enemy.walk = Clip("drone walk");
        SphereCollider hurt = Child(drone, "Enemy Damage", "Enemy").AddComponent<SphereCollider>();
        hurt.isTrigger = true;
        hurt.radius = 0.75f;

        GameObject bulb = Make("Lightbulb", 116, 3);
        CompanionLightbulbBehaviour companion = bulb.AddComponent<CompanionLightbulbBehaviour>();
        companion.speed = 20;
        companion.maxSpeed = 8;
        DarknessEvent enter = Box("Darkness Entrance", 115.5f, 116.5f, 0, 4, true).AddComponent<DarknessEvent>();
        enter.directionalLight = sun;
        enter.companionLightBulb = companion;
        DarknessEvent exit = Box("Darkness Exit", 123.5f, 124.5f, 0, 4, true).AddComponent<DarknessEvent>();
        exit.directionalLight = sun;
        exit.companionLightBulb = companion;
        exit.action = DarknessEvent.DarknessEventAction.EXIT;

        GameObject terrain = Make("Terrain", 128, 0);
        Make("Quality Settings", 128, 0).AddComponent<QualitySettingsObject>().terrain = terrain.AddComponent<Terrain>();
        Make("Windmill", 130, 5).AddComponent<WindmillRotation>().speed = 45;
        Make("Auto Rotate", 132, 3).AddComponent<MC_AutoRotate>().rotation = new Vector3(0, 90, 0);
        GameObject water = Make("Water", 136, -1);
        water.AddComponent<FluvioWaterBase>().sharedMaterial = new Material { name = "water" };
        water.AddComponent<FluvioPlanarReflection>();
        water.AddComponent<FluvioSpecularLighting>().specularLight = sun.transform;
        Child(water, "Water Tile").AddComponent<FluvioWaterTile>();

        Make("Savepoint", 0, 0).AddComponent<GameSavepoint>().levelNumber = number;
        GameObject end = Box("Level End", 143, 145, 0, 4, true);
        if (next != null) end.AddComponent<SceneTransition>().sceneName = next;
        else end.AddComponent<GameComplete>();
    }

    static void Credits()
    {
        GameObject runner = Make("Runner", 0, 1, "Player");
        Movement(runner);
        runner.AddComponent<EndSceneControl>();
        Box("Ground", -10, 50, -2, 0, false);
        Box("Ender", -4.5f, -3.5f, 0, 4, true);
        Box("Jumper", 7.5f, 8.5f, 0, 4, true);
        Box("Stopper", 23.5f, 24.5f, 0, 4, true);
        Box("Inverter", 31.5f, 32.5f, 0, 4, true);
        MainCamera();
    }

    static void GameOver()
    {
        GameObject control = Make("GameOver", 0, 0);
        GameOverSceneControl gameOver = control.AddComponent<GameOverSceneControl>();
        gameOver.GameOverAudio = Clip("game over");
        gameOver.AudioDelay = 1;
        Child(control, "GameOver Text").AddComponent<Animator>();
        MainCamera();
    }
}
