using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

// The front end: the main menu's buttons pressed by the player's touches, the loading screen with
// a tip and the sector map's stars.
public class MainMenuTests : GameTest
{
    static readonly Color Rest = new Color(0.3f, 0.3f, 0.3f), Main = new Color(1f, 0.5f, 0f);

    static PRINORIA_MainMenu Menu()
    {
        EngineHost.LoadScene("__MainMenu");
        EngineHost.Step();
        return Object.FindObjectOfType<PRINORIA_MainMenu>();
    }

    // Play, pressed and released, shows itself pressed and sends a first player to the tutorial.
    [Fact]
    public void PlayButtonPressedAndReleasedSendsAFirstPlayerToTheTutorial()
    {
        MainMenuButton play = Menu().playButton;

        Do("hold PlayButton 0.5");

        Assert.Equal(new Vector3(0.9f, 0.9f, 1f), play.transform.localScale);
        Assert.Equal(Main, play.background.color);
        Assert.Equal(Color.white, play.icon.color);
        Assert.True(PlayerPrefs.HasKey("PRINORIA_FIRST_INSTALL"));
        EngineHost.Run(2f);
        Assert.True(Logged("[scene] __LoadingScreen"));
        Assert.Equal(GameSceneDirectory.GAMELEVEL_TUTORIAL, Application.loadedLevelName);
    }

    // The menu's touches look only at the menu's layer: an object of another layer before Play (here a backdrop with
    // a collider, nearer the camera) does not take its tap.
    [Fact]
    public void PlayIsPressedThroughAnObjectOfAnotherLayer()
    {
        Menu();
        var backdrop = new GameObject("Backdrop");
        backdrop.transform.position = new Vector3(0f, -200f, -5f);
        backdrop.AddComponent<BoxCollider>().size = new Vector3(1280f, 720f, 1f);

        Do("tap PlayButton");

        Assert.True(PlayerPrefs.HasKey("PRINORIA_FIRST_INSTALL"));
    }

    [Fact]
    public void AFingerSlidingOffAButtonReleasesIt()
    {
        MainMenuButton play = Menu().playButton;

        Do("drag 640 160 640 560 0.5"); // from the button up and off it
        EngineHost.Run(0.5f);

        Assert.Equal(Vector3.one, play.transform.localScale);
        Assert.Equal(Rest, play.background.color);
        Assert.Equal(Main, play.icon.color);
        Assert.False(PlayerPrefs.HasKey("PRINORIA_FIRST_INSTALL"));
    }

    // After the first run, Play goes through the loading screen, which shows a tip of the config while it loads
    // the sector map beside itself, then removes itself.
    [Fact]
    public void PlayAfterTheFirstRunLoadsTheSectorMapThroughTheLoadingScreen()
    {
        PlayerPrefs.SetString("PRINORIA_FIRST_INSTALL", "Not the first run of this game.");
        Menu();

        Do("tap PlayButton");
        EngineHost.Step();

        var tips = XDocument.Parse(Resources.Load<TextAsset>("Config/GameData").text).Descendants("tip").Select(t => t.Value.ToLower());
        Assert.Contains(GameObject.Find("TipsLabel").GetComponent<UILabel>().text, tips);
        EngineHost.Run(2f);
        Assert.Equal(GameSceneDirectory.SECTOR_MAP, Application.loadedLevelName);
        Assert.Null(GameObject.Find("PRINORIA_LoadingScreen"));
        Assert.NotNull(GameObject.Find("SectorMap"));
    }

    // The sector map shows each planet with its stars; a returning player's tap on a planet that can be played
    // loads its level through the loading screen, and remembers it; a locked planet (the promotion's, off) does nothing.
    [Fact]
    public void TappingAPlanetThatCanBePlayedOnTheSectorMapLoadsItsLevel()
    {
        PlayerPrefs.SetString("PRINORIA_FIRST_INSTALL", "Not the first run of this game.");
        GameDataManager.SetPlanetUnlock("FUT", "FUT1", true);
        Menu();
        Do("tap PlayButton");
        EngineHost.Run(2f);
        Assert.Equal("FUT 1 0/3 stars", GameObject.Find("FUT 1").GetComponent<UILabel>().text);

        Do("tap Zalvano 1");
        EngineHost.Run(2f);
        Assert.Equal(GameSceneDirectory.SECTOR_MAP, Application.loadedLevelName);

        Do("tap FUT 1");
        EngineHost.Run(2f);
        Assert.Equal("__GameLevel_FUT_01", Application.loadedLevelName);
        Assert.Equal("FUT1", GameDataManager.GetLastPlanet());
    }

    // The debug unlock shows every planet as playable: the locked promotion planet loads too.
    [Fact]
    public void AfterTheDebugUnlockEveryPlanetOfTheSectorMapResponds()
    {
        PlayerPrefs.SetInt("UNLOCK_ALL_PLANETS", 1);
        EngineHost.LoadScene("__SectorMap");
        EngineHost.Step();

        Do("tap Zalvano 1");
        EngineHost.Run(2f);

        Assert.Equal("__GameLevel_ZALVANO_01", Application.loadedLevelName);
    }

    // The sector map counts the stars kept for the galaxy's planets (three a planet, none for the promotion's)
    // and the two star achievements report them.
    [Fact]
    public void SectorMapReportsTheKeptStarsToTheStarAchievements()
    {
        PlayerPrefs.SetString("v2_score_FUT_FUT0", "5000|3");

        EngineHost.LoadScene("__SectorMap");
        EngineHost.Step();

        Assert.Equal(3, GameDataManager.GetEarnedStars());
        Assert.True(Logged("[achievement] ach_brightfuture 100%"));
        Assert.True(Logged("[achievement] ach_starfilledsky 50%"));
    }
}
