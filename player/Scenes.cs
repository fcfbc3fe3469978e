// The scenes of the build, registered by name in build order: each builds its objects as the scene file would hold them.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Pairs each scene name with the delegate that builds it. Main calls this before it checks the
    /// --scene name against EngineHost.SceneNames, so a name missing here is refused with exit code
    /// 2.
    /// </summary>
    public static void RegisterAll()
    {
        EngineHost.RegisterScene("StopgapSceneTransition", () => new GameObject("StopgapSceneTransition").AddComponent<StopgapSceneTransition>());
        // __MainMenu is the scene Main loads when no --scene is given.
        EngineHost.RegisterScene("__MainMenu", MainMenu);
        EngineHost.RegisterScene("__LoadingScreen", LoadingScreen);
        EngineHost.RegisterScene("__SectorMap", SectorMapScene);
        EngineHost.RegisterScene("__Store", Store);
        EngineHost.RegisterScene("PlayLevelScreen", () => new GameObject("PlayLevelScreen").AddComponent<PlayLevelScreen>());
        // The object is named LoadingScreen rather than after the scene, so tap and message
        // commands find it by that name.
        EngineHost.RegisterScene("LoadingScreenTest", () => new GameObject("LoadingScreen").AddComponent<LoadingScreen>());
        // Builds one empty object with no components.
        EngineHost.RegisterScene("GameLevel_TEMPLATE", () => new GameObject("GameLevel_TEMPLATE"));
        EngineHost.RegisterScene("DebugButtonHandler", DebugScreen);
        EngineHost.RegisterScene("OMG_Zalvano", ZalvanoPanel);
        EngineHost.RegisterScene("Will_Test_Scene", WillTestScene);
        EngineHost.RegisterScene("AttackTest", AttackTestScene);
        EngineHost.RegisterScene("PunkRockIT_AnimationFireTest", PunkRockITFireTest);
        EngineHost.RegisterScene("PutOnPathExample", PutOnPathScene);
        // These three are the Action fields made by Level. Their static initialisers have run
        // before this method can be called.
        EngineHost.RegisterScene("__GameLevel_FUT_00", Fut00);
        EngineHost.RegisterScene("__GameLevel_FUT_01", Fut01);
        EngineHost.RegisterScene("__GameLevel_ZALVANO_01", Zalvano01);
    }
}
