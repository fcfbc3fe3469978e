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
        EngineHost.RegisterScene("StopgapSceneTransition", () => new GameObject("StopgapSceneTransition").AddComponent<StopgapSceneTransition>());
        EngineHost.RegisterScene("__Store", Store);
    }

    static void MainMenu()
    {
        var camera = new GameObject("Main Camera").AddComponent<Camera>();
        camera.tag = "MainCamera";
        new GameObject("LoadOBB").AddComponent<LoadOBB>();
    }
}
