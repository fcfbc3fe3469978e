/*
 * Checks that StartGame builds the galaxy, the weapon and market catalogues, the tips and the
 * objectives from the config. Also checks that a first start creates the player's profile, and
 * that RestartGame reads changes to it back.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Start-up from the config and the player's profile.
public class SetupTests : CoreTest
{
    [Fact]
    public void SetupBuildsTheGameFromTheConfig()
    {
        bool setupComplete = false;
        // The handler is attached before StartGame so that the completion event raised during
        // start-up is caught.
        GameSettings.OnSetupComplete += () => setupComplete = true;
        StartGame();

        Assert.True(setupComplete);
        Assert.Equal("FUT0", Galaxy.CurrentPlanetData.id);
        Assert.True(Galaxy.CurrentPlanetData.CanPlay);
        // Single() also asserts that FUT0 has exactly one connection.
        Assert.Equal("FUT1", Galaxy.CurrentPlanetData.connections.Single().id);
        Assert.Equal(new[] { "Single Scoop", "Rocket Pop", "Boomsicle", "Rapid Pop", "Hot Fudge Stundaze", "Brain Freeze" },
            WeaponsCatalog.Instance.WeaponDataVOs.Values.Select(w => w.name));
        Assert.Equal(1000, MarketCatalog.Instance.currencyDataVOs["IAPsk1000"].value); // read from the sibling <value>
        // GetRandomTip picks one tip at random, so the test can only check that the result is one
        // of the config's four tips.
        Assert.Contains(GameSettings.Instance.GetRandomTip(), new[] { "Visit the store to buy and upgrade weapons!",
            "Tap the jump button to leap over gloop.", "Keep the combo going for more points.", "Stop Spinstons before they carry citizens away." });

        ObjectiveManager.Instance.BeginLevelObjectives("FUT0", 3);
        Assert.Equal(new[] { "foil 3 captures", "save everyone", "avoid the gloop" }, ObjectiveManager.Instance.ActiveObjectives.Select(o => o.title));
    }

    [Fact]
    public void NewPlayerIsCreatedAndReturningPlayerRestored()
    {
        StartGame();
        PlayerLoadout loadout = PlayerLoadout.Instance;
        // The first start writes a new player record with these defaults: SingleScoop owned, one
        // slot, 3 health, 0 SK and no coin doubler.
        Assert.True(GameDataManager.HasPlayerRecord());
        Assert.Equal(new[] { "SingleScoop" }, loadout.PlayerOwnedWeapons.Select(w => w.id));
        Assert.Equal(1, loadout.AvailableWeaponSlotCount);
        Assert.Equal(3, GameDataManager.GetPlayerMaxHealth());
        Assert.Equal(0u, ScoreManager.PlayerCurrency);
        Assert.False(loadout.HasCoinDoubler);

        WeaponsCatalog.Instance.WeaponDataVOs["Boomsicle"].Purchase();
        loadout.AvailableWeaponSlotCount = 2;
        loadout.SetHasCoinDoubler(true);
        GameDataManager.SetCurrency(300);

        // The purchase, the second slot, the doubler and the 300 SK all survive this restart
        // because it reads the saved profile back.
        RestartGame();
        loadout = PlayerLoadout.Instance;
        Assert.Equal(new[] { "SingleScoop", "Boomsicle" }, loadout.PlayerOwnedWeapons.Select(w => w.id));
        Assert.Equal(2, loadout.AvailableWeaponSlotCount);
        Assert.True(loadout.HasCoinDoubler);
        Assert.Equal(300u, ScoreManager.PlayerCurrency);
    }
}
