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
        EngineHost.RegisterScene("__GameLevel_FUT_00", Fut00);
        EngineHost.RegisterScene("__GameLevel_FUT_01", Fut01);
        EngineHost.RegisterScene("__GameLevel_ZALVANO_01", Zalvano01);
        EngineHost.RegisterScene("StopgapSceneTransition", () => new GameObject("StopgapSceneTransition").AddComponent<StopgapSceneTransition>());
    }

    static void MainMenu()
    {
        var camera = new GameObject("Main Camera").AddComponent<Camera>();
        camera.tag = "MainCamera";
        new GameObject("LoadOBB").AddComponent<LoadOBB>();
        new GameObject("PRINORIAPlayground").AddComponent<PRINORIAPlayground>(); // the native side's messages go to it by name
        new GameObject("MainMenu").AddComponent<PRINORIA_MainMenu>().guiCamera = camera;
    }
}
