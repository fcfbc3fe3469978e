// The scenes of the build, registered by name in build order: each builds its objects as the scene file would hold them.
using UnityEngine;

public static partial class Scenes
{
    public static void RegisterAll()
    {
        EngineHost.RegisterScene("__MainMenu", MainMenu);
        EngineHost.RegisterScene("PlayLevelScreen", () => new GameObject("PlayLevelScreen").AddComponent<PlayLevelScreen>());
        EngineHost.RegisterScene("LoadingScreenTest", () => new GameObject("LoadingScreen").AddComponent<LoadingScreen>());
        EngineHost.RegisterScene("GameLevel_TEMPLATE", () => new GameObject("GameLevel_TEMPLATE"));
        EngineHost.RegisterScene("__GameLevel_FUT_00", Level("FUT", "FUT0", "invaders are after the town's folk! tap to defend them", TutorialWave));
        EngineHost.RegisterScene("__GameLevel_FUT_01", Level("FUT", "FUT1", null, Wave(Minor("LilChip", 2, 0f, 44f),
            Minor("Spinston", 1, 40f, 40f, new Seq { capture = 1 }), Minor("Spinston", 1, 260f, 40f, new Seq { capture = 3 }),
            Minor("LilChip", 2, 100f, 44f, new Seq { firing = "t|0_1|1_2", repeats = 10 })), WheelBossWave));
        EngineHost.RegisterScene("__GameLevel_ZALVANO_01", Level("FUT", "ARB1", null, Wave(Minor("Spinston", 1, 40f, 40f, new Seq { capture = 1 }),
            Minor("Spinston", 1, 144f, 40f, new Seq { capture = 2 }), Minor("Spinston", 1, 260f, 40f, new Seq { capture = 3 })), PrototypeBossWave));
        EngineHost.RegisterScene("StopgapSceneTransition", () => new GameObject("StopgapSceneTransition").AddComponent<StopgapSceneTransition>());
    }

    static void MainMenu()
    {
        var camera = new GameObject("Main Camera").AddComponent<Camera>();
        camera.tag = "MainCamera";
        new GameObject("LoadOBB").AddComponent<LoadOBB>();
    }
}
