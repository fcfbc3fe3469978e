using System.Linq;
using UnityEngine;
using Xunit;

// The store: the player's __Store scene, loaded after the main menu through the loading screen
// as a level's quit loads it, and pressed through its UI camera as the player presses it.
public class StoreTests : GameTest
{
    StoreTruck truck;

    void OpenStore()
    {
        EngineHost.LoadScene("__MainMenu");
        EngineHost.Step();
        var quit = new GameObject("Level").AddComponent<PRINORIA_LevelLoadStarter>();
        quit.destination = GameSceneDirectory.STORE;
        quit.StartLoad();
        EngineHost.Run(3f);
        truck = Object.FindObjectOfType<StoreTruck>();
    }

    static string[] Items()
    {
        return Object.FindObjectsOfType<StoreListItem>().OrderBy(i => i.index).Select(i => i.nameLabel.text + " " + i.priceLabel.text).ToArray();
    }

    static StoreWeaponItem Item(WeaponDataVO weapon) { return Object.FindObjectsOfType<StoreWeaponItem>().First(i => i.weaponDataVO == weapon); }

    // The store opens when the loading screen is done; each tab lists its items from the catalogues.
    [Fact]
    public void TabsListTheirItems()
    {
        OpenStore();
        Assert.Equal("__Store", Application.loadedLevelName);
        Assert.Equal(new[] { "Single Scoop 300", "Rocket Pop 500", "Boomsicle 800", "Rapid Pop 1000", "Hot Fudge Stundaze 1200", "Brain Freeze 1500" }, Items());

        Do("tap SkinsTab");
        Assert.Equal(new[] { "Gold Truck 2000" }, Items());

        Do("tap CurrencyTab");
        Assert.Equal(new[] { "COIN|DOUBLER 199", "1000 sprinkletonium $0.99", "5000 sprinkletonium $3.99" }, Items());
        Assert.True(GameObject.Find("IAPdoubler(Clone)").activeInHierarchy);
        Assert.False(truck.gameObject.activeSelf);
    }

    // The next item is focused and the truck shows its weapon; bought with SK it goes up a tier and the
    // truck rebuilds it; equipped, it takes the loadout's one slot; a drag on the truck turns it.
    [Fact]
    public void WeaponBoughtAndEquippedFromTheStoreShowsOnTheTruck()
    {
        ScoreManager.Instance.AwardCurrency(600);
        OpenStore();
        Assert.Equal("600", GameObject.Find("SK").GetComponent<UILabel>().text);
        Do("tap NextArrow");
        EngineHost.Run(1f);
        Assert.True(truck.weapons["Rocket Pop"].activeSelf);
        Assert.False(truck.weapons["Single Scoop"].activeSelf);
        Assert.Equal("Locked", truck.weapons["Rocket Pop"].renderer.sharedMaterial.name);

        Do("tap 640 240"); // the focused item's buy button
        WeaponDataVO rocketPop = WeaponsCatalog.Instance.WeaponDataVOs["RocketPop"];
        Assert.Equal(0, rocketPop.HighestUnlockedTier);
        Assert.Equal(100u, ScoreManager.PlayerCurrency);
        Assert.Equal("800", Item(rocketPop).priceLabel.text);
        Assert.True(truck.weapons["Rocket Pop"].activeSelf);
        Assert.Equal("RocketPop", truck.weapons["Rocket Pop"].renderer.sharedMaterial.name);
        Assert.True(Logged("[analytics] SK_Purchase"));

        Do("tap 640 170"); // its equip button
        Assert.Equal(new[] { rocketPop }, PlayerLoadout.Instance.GetEquippedWeapons());
        Assert.Equal("equipped", Item(rocketPop).equipLabel.text);

        StoreMenu menu = Object.FindObjectOfType<StoreMenu>();
        float yaw = menu.IdealYaw;
        Do("drag 800 580 500 580 0.3");
        Assert.True(menu.IdealYaw - yaw > 300f);
    }

    // The slot button buys the second weapon slot with SK, and the next run finds it.
    [Fact]
    public void SlotButtonUnlocksASecondWeaponSlot()
    {
        ScoreManager.Instance.AwardCurrency(1000);
        OpenStore();
        Assert.Equal("weapon slot 500", GameObject.Find("SlotButton").GetComponent<UILabel>().text);

        Do("tap SlotButton");
        Assert.Equal(500u, ScoreManager.PlayerCurrency);

        Application.Quit();
        PlayerPrefs.FilePath = PrefsPath; // the next run
        Assert.Equal(2, GameDataManager.GetWeaponSlotsAvailable());
        Assert.Equal(500u, GameDataManager.GetCurrency());
    }

    // A tab opened while the 4th weapon is focused shows its own, shorter list focused on its first item.
    [Fact]
    public void TabSwitchFocusesTheNewListsFirstItem()
    {
        OpenStore();
        for (int i = 0; i < 3; i++)
        {
            Do("tap NextArrow");
            EngineHost.Run(0.5f);
        }
        Do("tap CurrencyTab");
        EngineHost.Run(1f);
        StoreListItem first = Object.FindObjectsOfType<StoreListItem>().First(i => i.index == 0);
        Assert.True(first.focusHighlight.activeSelf);
        Assert.Equal(640f, Object.FindObjectOfType<UICamera>().camera.WorldToScreenPoint(first.transform.position).x, 0);
    }

    // A weapon the player cannot afford brings up the alert with the pack that covers it; the player says no.
    [Fact]
    public void NotEnoughSKOffersAPack()
    {
        OpenStore();
        Do("tap NextArrow");
        EngineHost.Run(1f);
        Do("tap 640 240");
        Assert.Equal(-1, WeaponsCatalog.Instance.WeaponDataVOs["RocketPop"].HighestUnlockedTier);
        Assert.Equal("Would you like to purchase 1000 sprinkletonium for $0.99?", GameObject.Find("StoreMenu/Alert_NeedMoreSK(Clone)/Message").GetComponent<UILabel>().text);

        Do("tap CancelButton");
        Assert.Null(GameObject.Find("Alert_NeedMoreSK(Clone)"));
    }

    // A currency pack's buy button asks the app store, which leaves it unpaid; restore finds nothing.
    [Fact]
    public void CurrencyPackLeftUnpaidAndRestoreFindsNothing()
    {
        OpenStore();
        Do("tap CurrencyTab");
        Do("tap 640 240");
        Assert.True(Logged("[billing] purchase of IAPdoubler asked"));
        Assert.False(PlayerLoadout.Instance.HasCoinDoubler);

        Do("tap RestoreButton");
        Assert.True(Logged("[billing] restore: no purchases found"));
    }

    // The debug give button adds the amount in its label to the player's SK.
    [Fact]
    public void DebugGiveAddsSK()
    {
        OpenStore();
        Do("tap SKGiveButton");
        Assert.Equal(1000u, ScoreManager.PlayerCurrency);
    }

    // Continue goes through the loading screen to the current planet's level.
    [Fact]
    public void ContinueLoadsTheCurrentPlanetsLevel()
    {
        OpenStore();
        Do("tap ContinueButton");
        EngineHost.Step();
        Assert.Equal("__LoadingScreen", Application.loadedLevelName);
        Assert.True(Logged("the scene being loaded is: __GameLevel_FUT_00"));
    }
}
