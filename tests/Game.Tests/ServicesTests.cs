/*
 * Exercises the game's code that reaches the device and online services, checking three kinds of
 * evidence: lines the game logs, requests the GameServer recorded, and values saved in
 * PlayerPrefs. StartServer has to run before anything that makes a web request, because it is what
 * points EngineHost.WwwLoopback at the server's port. Dispose stops that server before the base
 * teardown runs. Received locks the server's Requests list and searches it for a substring of any
 * recorded request.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The device and the online services as the game's own code reaches them. The stand-in
// game server runs in the test on a free port, and WWW's loopback setting points every request at it.
public class ServicesTests : CoreTest
{
    GameServer server;

    void StartServer(bool promoLive, params string[] awardTokens)
    {
        // Passing 0 and then reading server.Port afterwards is how the chosen free port reaches
        // the loopback URL.
        server = new GameServer(0, promoLive, awardTokens);
        EngineHost.WwwLoopback = "http://127.0.0.1:" + server.Port;
    }

    public override void Dispose()
    {
        // The null-conditional call is needed because server stays null in a test that never calls
        // StartServer, such as the off-Android Playground test.
        server?.Stop();
        base.Dispose();
    }

    /// <summary>
    /// Matching is by substring, so a check such as "POST /startSession {\"api_key\"" only needs
    /// the start of the request body.
    /// </summary>
    bool Received(string text) { lock (server.Requests) return server.Requests.Any(r => r.Contains(text)); }

    [Fact]
    public void MainMenuStartsTheExpansionFileLoad()
    {
        StartServer(false);
        Galaxy.sectors.Clear();
        EngineHost.LoadScene("__MainMenu");
        EngineHost.Step();
        Assert.True(Logged("[obb] expansion file already on the device"));
    }

    [Fact]
    public void AWeaponPurchaseUnlocksAndSavesAnAchievement()
    {
        StartServer(false);
        StartGame();
        Assert.True(Logged("[sign-in]"));
        // Awarding 1000 SK first leaves enough to pay for RocketPop, so the purchase request
        // returns true.
        ScoreManager.Instance.AwardCurrency(1000);

        Assert.True(PlayerLoadout.Instance.OnWeaponPurchaseRequest(WeaponsCatalog.Instance.WeaponDataVOs["RocketPop"]));
        Assert.True(Logged("[achievement] ach_flavor 100%"));
        // After this single unlock, the saved archive string is exactly "ach_flavor".
        Assert.Equal("ach_flavor", PlayerPrefs.GetString("ACHIEVEMENTS_ARCHIVE"));
    }

    [Fact]
    public void ANewHighScoreIsReportedToTheLeaderboard()
    {
        StartServer(false);
        StartGame();
        var summary = new GameObject("ScoreSummary").AddComponent<UI_Gameplay_LevelComplete_ScoreSummary>();

        // Only newTotalPlanetScore is set, and its value of 1200 appears unchanged in the
        // leaderboard log line.
        summary.SetStats(new LevelStatsVO { newTotalPlanetScore = 1200 });
        Assert.True(Logged("[leaderboard] lb_total_score 1200"));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ThePromotionFlagIsReadAtStartSavedAndAppliedToPromoPlanets(bool live)
    {
        StartServer(live);
        StartGame();
        // Half a second of game time lets the start-up request to the promotion endpoint go out
        // and its answer get saved.
        EngineHost.Run(0.5f);
        Assert.True(Received("GET /zalvano/is-zalvano-live"));
        // The two InlineData cases give a saved flag of 1 when the server reports the promotion
        // live, and -1 when it does not.
        Assert.Equal(live ? 1 : -1, PlayerPrefs.GetInt("_Promo"));

        Galaxy.CurrentPlanetData = Galaxy.GetPlanetInformation("FUT", "FUT1"); // its connection is the promo planet
        GameSettings.Instance.OnLevelComplete(true);
        // ARB1 is reached from FUT1, so it becomes playable after FUT1 is completed only in the
        // live case; with live false, CanPlay stays false.
        Assert.Equal(live, Galaxy.GetPlanetInformation("FUT", "ARB1").CanPlay);
    }

    [Fact]
    public void BackOnTheMainMenuShowsAToastAndASecondPressQuits()
    {
        StartServer(false);
        Galaxy.sectors.Clear();
        EngineHost.LoadScene("__MainMenu");
        EngineHost.Step();

        Do("key Escape");
        Assert.True(Logged("[toast] Press \"back\" again to exit"));
        Assert.False(EngineHost.QuitRequested);
        // One second of game time passes between the two presses, and the second Escape still
        // counts as the second press and requests a quit.
        EngineHost.Run(1f);
        Do("key Escape");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void AnAwardLaunchArgumentGrantsFreeSKThroughTheServer()
    {
        StartServer(false, "TOKEN1");
        EngineHost.LaunchArguments = "prinoria://award/TOKEN1";
        Galaxy.sectors.Clear();
        EngineHost.LoadScene("__MainMenu");
        uint before = ScoreManager.PlayerCurrency;
        // The server was started knowing TOKEN1, and three seconds give the menu time to send the
        // award POST and apply its answer, which raises the balance by exactly 1000.
        EngineHost.Run(3f);

        Assert.True(Received("POST /award token=TOKEN1"));
        Assert.Equal(before + 1000, ScoreManager.PlayerCurrency);
    }

    [Fact]
    public void PlaygroundSessionUpdatesAndEventsReachTheServer()
    {
        StartServer(false);
        StartGame();
        RuntimeHelpers.RunClassConstructor(typeof(PlaygroundSDK).TypeHandle); // its first use makes its object, once a run
        // The component is added only when the class constructor has not already made the
        // PlaygroundSDK object, so a second one is not created.
        if (GameObject.Find("PlaygroundSDK") == null) new GameObject("PlaygroundSDK").AddComponent<PlaygroundSDK>();

        PlaygroundSDK.StartPlaygroundSession(10, 2, 1);
        EngineHost.Run(0.5f);
        PlaygroundSDK.UpdatePlaygroundSession(20, 2, 2);
        PlaygroundSDK.LogEvent("Level", "Start", "FUT1");
        EngineHost.Run(0.5f);

        Assert.True(Received("POST /startSession {\"api_key\""));
        // This update carries the latest values 20, 2 and 2, with progress2 and progress3 sent as
        // 0, and the same session-1 token that the register URL carries below.
        Assert.True(Received("POST /updateSession {\"softcurrency\":20,\"hardcurrency\":2,\"progress1\":2,\"progress2\":0,\"progress3\":0,\"session_token\":\"session-1\"}"));
        Assert.True(Received("POST /logEvent {\"type\":\"Level\",\"key\":\"Start\",\"value\":\"FUT1\",\"session_token\":\"session-1\"}"));

        PlaygroundSDK.RegisterWithPlayground(); // the session token leaves the device only over HTTPS
        Assert.True(Logged("[web view] https://robots.fenvilor.com/register?session_token=session-1"));
    }

    // Off Android the partner SDK's calls do nothing: on a desktop its object is gone at Awake, and on iOS, where no
    // Android activity is, coming back from the background does not ask one.
    [Fact]
    public void PlaygroundOffAndroidLeavesTheGameRunning()
    {
        foreach (string field in new[] { "mainActivity", "coroutineQueue", "sessionToken" }) // a new run of the app
            typeof(PlaygroundSDK).GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        EngineHost.Platform = RuntimePlatform.WindowsPlayer;
        new GameObject("PlaygroundSDK").AddComponent<PlaygroundSDK>();
        PlaygroundSDK.UpdatePlaygroundSession(20, 2, 2);
        PlaygroundSDK.LogEvent("Level", "Start", "FUT1");

        EngineHost.Platform = RuntimePlatform.IPhonePlayer;
        new GameObject("PlaygroundSDK").AddComponent<PlaygroundSDK>();
        Do("pause");
        Do("resume");
        // The test passes when no NullReferenceException is logged during the calls, the pause or
        // the resume.
        Assert.False(Logged("NullReferenceException"));
    }

    [Fact]
    public void StartUpPrintsTheAnalyticsSessionAndTheFirstRunsInstall()
    {
        StartServer(false);
        StartGame();
        Assert.True(Logged("[analytics] session started"));
        Assert.True(Logged("[analytics] INSTALL / INSTALL / INSTALL"));
    }

    [Fact]
    public void ACurrencyPackPurchaseIsLeftUnpaidAndRestoreFindsNothing()
    {
        StartServer(false);
        StartGame();
        uint before = ScoreManager.PlayerCurrency;

        // 800 SK is the amount asked for, and the billing log shows that request mapped to the
        // IAPsk1000 pack.
        SKPurchaseCalculator.CalculatePurchases(800);
        SKPurchaseCalculator.SendPurchases();
        new GameObject("Store").AddComponent<StoreMenu>().RestorePurchaseButtonClicked();

        Assert.True(Logged("[billing] purchase of IAPsk1000 asked: not paid, nothing credited"));
        Assert.True(Logged("[billing] restore: no purchases found"));
        // With no Spinston_Confirmed analytics event and an unchanged balance, nothing was
        // credited.
        Assert.False(Logged("Spinston_Confirmed"));
        Assert.Equal(before, ScoreManager.PlayerCurrency);
    }

    [Fact]
    public void APackIsCreditedWithItsValueOnceTheStoreCreditsIt()
    {
        StartServer(false);
        StartGame();
        uint before = ScoreManager.PlayerCurrency;
        SKPurchaseCalculator.CalculatePurchases(800);
        SKPurchaseCalculator.SendPurchases();

        // Only a test can credit: the app store raises CreditPurchaseById for a paid purchase.
        var credit = (MulticastDelegate)typeof(InAppPurchase).GetField("CreditPurchaseById", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        // DynamicInvoke runs each handler attached to the private static delegate with the pack
        // id, just as a paid purchase would.
        credit.DynamicInvoke("IAPsk1000");

        // IAPsk1000 is worth 1000, the value the setup test shows being read from the config.
        Assert.Equal(before + 1000, ScoreManager.PlayerCurrency);
        Assert.True(Logged("[analytics] IAP / Spinston_Confirmed / IAPsk1000"));
    }
}
