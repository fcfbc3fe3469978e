/*
 * Tests spending SK in the store and on weapon slots. Each test starts the game, awards SK, then
 * buys through a store weapon item or the loadout and checks the balance, ownership, tier and what
 * survives RestartGame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// What the player buys with SK: weapons and their tiers, refused when short, and weapon slots.
public class PurchaseTests : CoreTest
{
    static StoreWeaponItem WeaponItem(string weaponId)
    {
        // The item comes from its Resources prefab and must be given its catalog entry with Init
        // before its buy button is pressed.
        StoreWeaponItem item = ((GameObject)Object.Instantiate(Resources.Load<GameObject>("Store/StoreWeaponItem"))).GetComponent<StoreWeaponItem>();
        item.Init(WeaponsCatalog.Instance.WeaponDataVOs[weaponId]);
        return item;
    }

    [Fact]
    public void WeaponIsBoughtAndUpgradedWithSK()
    {
        StartGame();
        ScoreManager.Instance.AwardCurrency(1500);
        StoreWeaponItem rocketPop = WeaponItem("RocketPop");

        // The first click buys the weapon for 500 (1500 to 1000), and the second click upgrades
        // the owned weapon for 800 (1000 to 200).
        rocketPop.OnBuyClicked();
        Assert.Equal(1000u, ScoreManager.PlayerCurrency);
        Assert.Contains("RocketPop", PlayerLoadout.Instance.PlayerOwnedWeapons.Select(w => w.id));
        rocketPop.OnBuyClicked();
        Assert.Equal(200u, ScoreManager.PlayerCurrency);

        RestartGame();
        // Both the upgrade and the balance were saved, since they read back after the restart.
        Assert.Equal(1, WeaponsCatalog.Instance.WeaponDataVOs["RocketPop"].HighestUnlockedTier);
        Assert.Equal(200u, ScoreManager.PlayerCurrency);
    }

    [Fact]
    public void PurchaseIsRefusedWhenShortAndAPackOffered()
    {
        StartGame();
        ScoreManager.Instance.AwardCurrency(100);
        bool notEnough = false;
        PlayerLoadout.OnNotEnoughSK += () => notEnough = true;

        WeaponItem("Boomsicle").OnBuyClicked();
        Assert.True(notEnough);
        Assert.Equal(100u, ScoreManager.PlayerCurrency);
        // The refused click leaves the tier unchanged at -1.
        Assert.Equal(-1, WeaponsCatalog.Instance.WeaponDataVOs["Boomsicle"].HighestUnlockedTier);
        Assert.Equal("Would you like to purchase 1000 sprinkletonium for $0.99?", SKPurchaseCalculator.GetPurchaseString());
    }

    [Fact]
    public void WeaponSlotIsBoughtWhileAffordable()
    {
        StartGame();
        PlayerLoadout loadout = PlayerLoadout.Instance;
        ScoreManager.Instance.AwardCurrency(1200);

        Assert.Equal(500, loadout.NextWeaponSlotCost());
        // 1200 minus 500 leaves 700, which is short of the next slot's 1000.
        Assert.True(loadout.UnlockWeaponSlot());
        Assert.Equal(2, loadout.AvailableWeaponSlotCount);
        Assert.Equal(700u, ScoreManager.PlayerCurrency);

        Assert.False(loadout.UnlockWeaponSlot()); // the third costs 1000
        Assert.Equal(2, GameDataManager.GetWeaponSlotsAvailable());
    }
}
