// The front end's scenes (the main menu, the loading screen, the sector map) and the scenes of the debug and legacy components.
using UnityEngine;

public static partial class Scenes
{
    const int MenuLayer = 18, FlatLayer = 5;

    // An orthographic camera that draws one layer at one unit a pixel, the screen's centre at (0, 0).
    static Camera MenuCamera(string name, int layer, Transform parent = null)
    {
        var cam = new GameObject(name).AddComponent<Camera>();
        cam.transform.parent = parent;
        cam.orthographic = true;
        cam.orthographicSize = 360f;
        cam.cullingMask = 1 << layer;
        cam.transform.position = new Vector3(0f, 0f, -10f);
        return cam;
    }

    static GameObject MenuChild(string name, Transform parent, Vector3 at)
    {
        var go = new GameObject(name) { layer = parent.gameObject.layer };
        go.transform.parent = parent;
        go.transform.localPosition = at;
        return go;
    }

    static T MenuWidget<T>(string name, Transform parent, Vector3 at) where T : Component { return MenuChild(name, parent, at).AddComponent<T>(); }

    static void MainMenu()
    {
        new GameObject("LoadOBB").AddComponent<LoadOBB>();
        new GameObject("PRINORIAPlayground").AddComponent<PRINORIAPlayground>(); // the native side's messages go to it by name
        Camera gui = MenuCamera("GUI Camera", MenuLayer);
        gui.gameObject.AddComponent<FingerGestures>();
        var go = new GameObject("PRINORIA_MainMenu");
        go.AddComponent<PRINORIA_LevelLoadStarter>().destination = GameSceneDirectory.SECTOR_MAP;
        var menu = go.AddComponent<PRINORIA_MainMenu>();
        menu.guiCamera = gui;
        menu.rankingsButton = MenuButton("RankingsButton", -500f, "rankings");
        menu.achievementsButton = MenuButton("AchievementsButton", -250f, "achievements");
        menu.playButton = MenuButton("PlayButton", 0f, "play");
        menu.settingsButton = MenuButton("SettingsButton", 250f, "settings");
        menu.aboutButton = MenuButton("AboutButton", 500f, "about");
    }

    // A button of the menu's row: a collider on layer 18 with its background and icon sprites.
    static MainMenuButton MenuButton(string name, float x, string icon)
    {
        var go = new GameObject(name) { layer = MenuLayer };
        go.transform.position = new Vector3(x, -200f, 0f);
        go.AddComponent<BoxCollider>().size = new Vector3(200f, 100f, 1f);
        var button = go.AddComponent<MainMenuButton>();
        button.background = MenuWidget<UISprite>("Background", go.transform, Vector3.zero);
        button.background.spriteName = "button_bg";
        button.background.color = new Color(0.3f, 0.3f, 0.3f);
        button.icon = MenuWidget<UISprite>("Icon", go.transform, Vector3.zero);
        button.icon.spriteName = "icon_" + icon;
        button.icon.color = button.buttonMainColor = new Color(1f, 0.5f, 0f);
        button.pressed = new Vector3(0.9f, 0.9f, 1f);
        return button;
    }

    // The loading screen is one tree, with its own camera, so that removing itself leaves only the scene it loaded.
    static void LoadingScreen()
    {
        var root = new GameObject("PRINORIA_LoadingScreen") { layer = FlatLayer };
        var screen = root.AddComponent<PRINORIA_LoadingScreen>();
        MenuCamera("Loading Camera", FlatLayer, root.transform).depth = 10f;
        screen.anchor = MenuChild("Anchor", root.transform, Vector3.zero);
        screen.tipsLabel = MenuWidget<UILabel>("TipsLabel", screen.anchor.transform, new Vector3(0f, -150f, 0f));
        screen.progressIndicator = MenuWidget<UISlider>("LoadingSlider", screen.anchor.transform, new Vector3(0f, -250f, 0f));
        UISprite bar = MenuWidget<UISprite>("Foreground", screen.progressIndicator.transform, Vector3.zero);
        bar.spriteName = "loading_bar";
        screen.progressIndicator.foreground = bar.transform;
        screen.progressIndicator.sliderValue = 0f;
        screen.cherryDropAnimation = MenuWidget<Animation>("Cherry", screen.anchor.transform, new Vector3(0f, 100f, 0f));
        var clip = new AnimationClip { name = "LoadingCherryOnTop", length = 0.5f };
        screen.cherryDropAnimation.AddClip(clip, clip.name);
        screen.cherryDropAnimation.clip = clip;
        screen.cherryDropAnimation.playAutomatically = false;
        screen.cherryDropAnimation.gameObject.AddComponent<UISprite>().spriteName = "cherry";
    }

    // The sector map: it counts the stars kept for the galaxy's planets when it opens, and shows the planets as buttons
    // that the UI camera's touches reach; a planet that can be played loads through the loading screen.
    static void SectorMapScene()
    {
        MenuCamera("Main Camera", 0).gameObject.AddComponent<SectorMap_PlanetDebugCamera>();
        MenuCamera("UI Camera", FlatLayer).gameObject.AddComponent<UICamera>();
        var map = new GameObject("SectorMap") { layer = FlatLayer };
        map.AddComponent<PRINORIA_LevelLoadStarter>();
        map.AddComponent<SectorMap>();
    }

    // A debug screen: NGUI buttons that reset the saved game, give 1000 SK and unlock every planet.
    static void DebugScreen()
    {
        MenuCamera("UI Camera", FlatLayer).gameObject.AddComponent<UICamera>();
        var handler = new GameObject("DebugButtonHandler") { layer = FlatLayer }.AddComponent<DebugButtonHandler>();
        DebugButton(handler, "ResetButton", 150f, "reset", "resetButtonClicked");
        DebugButton(handler, "SKButton", 0f, "free sk", "SKButtonClicked");
        DebugButton(handler, "UnlockButton", -150f, "unlock all planets", "unlockButtonClicked");
    }

    static void DebugButton(DebugButtonHandler handler, string name, float y, string text, string function)
    {
        UILabel label = MenuWidget<UILabel>(name, handler.transform, new Vector3(0f, y, 0f));
        label.text = text;
        label.gameObject.AddComponent<BoxCollider>().size = new Vector3(400f, 100f, 1f);
        var message = label.gameObject.AddComponent<UIButtonMessage>();
        message.target = handler.gameObject;
        message.functionName = function;
    }

    // The promotion and achievements debug panel, drawn with OnGUI.
    static void ZalvanoPanel()
    {
        var panel = new GameObject("OMG_Zalvano").AddComponent<OMG_Zalvano>();
        panel.button1Position = new Vector2(880f, 200f);
        panel.button2Position = new Vector2(880f, 350f);
        panel.buttonWidth = 300;
        panel.buttonHeight = 100;
        panel.WinAchievementID = "ach_perfectrun";
        panel.IncrementalAchievementID = "ach_chipsahoy";
        panel.debugTextPosition = new Vector2(450f, 200f);
    }

    // An enemy that fires its shot every two seconds, for as long as the scene runs.
    static void AttackTestScene()
    {
        EnemyShotPool();
        var enemy = new GameObject("Enemy");
        enemy.transform.position = new Vector3(0f, 5f, 0f);
        var attack = enemy.AddComponent<EnemyBehavior_Attack>();
        attack.childMesh = MenuWidget<Animation>("Mesh", enemy.transform, Vector3.zero).transform;
        attack.childMesh.animation.AddClip(new AnimationClip { name = "fire" }, "fire");
        attack.childMesh.gameObject.AddComponent<MeshRenderer>();
        attack.firingAnimationName = "fire";
        attack.mixingTransformName = "";
        attack.projectilePrefab = Resources.Load<GameObject>("EnemyProjectiles/EnemyShot").transform;
        enemy.AddComponent<AttackTest>();
    }

    // The enemy shots' pool, and a camera that shows the shots and what fires them.
    static void EnemyShotPool()
    {
        MenuCamera("Main Camera", 0);
        new GameObject("EnemyProjectiles").AddComponent<SpawnPool>();
    }

    // PunkRockIT's firing animation test: E plays the next firing step; each step fires a missile from either side,
    // and the third reloads.
    static void PunkRockITFireTest()
    {
        EnemyShotPool();
        var punk = new GameObject("PunkRockIT");
        punk.transform.position = new Vector3(0f, 5f, 0f);
        var test = punk.AddComponent<PunkRockIT_AnimationFireTest>();
        var mesh = MenuWidget<Animation>("PunkRockIT_A", punk.transform, Vector3.zero);
        foreach (string clip in new[] { "idle", "fire", "reload", "fire_1", "fire_2", "fire_3" })
            mesh.AddClip(new AnimationClip { name = clip }, clip);
        mesh.gameObject.AddComponent<MeshRenderer>();
        Transform headcap = MenuChild("headcap", MenuChild("root", mesh.transform, Vector3.zero).transform, Vector3.zero).transform;
        test.weaponPoint_L = MenuChild("weaponPoint_L", headcap, new Vector3(-1f, 0f, 0f)).transform;
        test.weaponPoint_R = MenuChild("weaponPoint_R", headcap, new Vector3(1f, 0f, 0f)).transform;
        test.missileTransform = Resources.Load<GameObject>("EnemyProjectiles/PunkMissile").transform;
    }

    // iTween's path sample: the slider puts the object at that share of a path of four points.
    static void PutOnPathScene()
    {
        var example = new GameObject("PutOnPathExample").AddComponent<PutOnPathExample>();
        example.item = example.gameObject;
        example.path = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            example.path[i] = new GameObject("Point" + i).transform;
            example.path[i].position = new Vector3(i * 4f - 6f, i % 2 * 3f, 0f);
        }
    }

    // The gameplay UI's test harness, set up by the game as a level is: the jump button completes the first open objective
    // of the harness's planet, the fire button shows a level complete with a made-up score.
    static void WillTestScene()
    {
        _ = GameSettings.Instance;
        GameplayUI();
        new GameObject("Will_Test_Scene").AddComponent<Will_Test_Scene>();
    }
}
