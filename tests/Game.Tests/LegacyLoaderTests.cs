using UnityEngine;
using Xunit;

// The prototype loaders: an IMGUI play button, a loading screen that loads a level beside itself.
public class LegacyLoaderTests : GameTest
{
    [Fact]
    public void PlayButtonLeadsThroughTheLoadingScreenToTheLevel()
    {
        EngineHost.LoadScene("PlayLevelScreen");
        EngineHost.Step();
        Assert.Contains("[GUI button] PLAY THIS LEVEL!", EngineHost.GuiLines);

        Do("tap 640 460"); // the button's centre, 100 pixels above the middle of the screen
        EngineHost.Run(0.1f);
        Assert.True(Logged("[scene] LoadingScreenTest"));

        EngineHost.Run(2f);
        Assert.True(Logged("Loading complete"));
        Assert.Equal("GameLevel_TEMPLATE", Application.loadedLevelName);
        Assert.Null(GameObject.Find("LoadingScreen"));
        Assert.NotNull(GameObject.Find("GameLevel_TEMPLATE"));
    }

    [Fact]
    public void StopgapTransitionPassesOnToTheMainMenu()
    {
        EngineHost.LoadScene("StopgapSceneTransition");
        EngineHost.Run(0.1f);
        Assert.Equal("__MainMenu", Application.loadedLevelName); // build index 1
    }
}
