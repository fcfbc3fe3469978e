/*
 * A store row for one weapon, showing its next price, its tier and whether it is locked, equipped
 * or free to equip. Buying goes through PlayerLoadout and raises OnUpgrade on success; equipping
 * toggles the weapon in the loadout.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoreWeaponItem : StoreListItem
{
    public delegate void OnUpgradeHandler(WeaponDataVO weaponData);

    public static event OnUpgradeHandler OnUpgrade;

    public UILabel tierLabel;

    public UILabel equipLabel;

    [HideInInspector]
    public WeaponDataVO weaponDataVO;

    public void Init(WeaponDataVO inWeaponData)
    {
        weaponDataVO = inWeaponData;
        // Below 0 the weapon is locked; Max clamps the index to 0, so a locked weapon shows its
        // first tier's card.
        Show(weaponDataVO.name, string.Empty, weaponDataVO.tiers[Mathf.Max(0, weaponDataVO.HighestUnlockedTier)].cardPath);
        Refresh();
    }

    public void Refresh()
    {
        priceLabel.text = weaponDataVO.IsMaxTier() ? "max" : weaponDataVO.CostToOwn().ToString();
        // Tiers read from 1: a highest unlocked tier of 1 out of 3 shows "tier 2/3", and a locked
        // weapon (-1) shows "tier 0/3".
        tierLabel.text = "tier " + (weaponDataVO.HighestUnlockedTier + 1) + "/" + weaponDataVO.tiers.Count;
        equipLabel.text = weaponDataVO.HighestUnlockedTier < 0 ? "locked" : weaponDataVO.IsEquipped ? "equipped" : "equip";
    }

    public void OnBuyClicked()
    {
        if (weaponDataVO.IsMaxTier())
        {
            return;
        }
        // A false result is reported as not enough SK, and the row is left unchanged.
        if (!PlayerLoadout.Instance.OnWeaponPurchaseRequest(weaponDataVO))
        {
            PlayerLoadout.Instance.NotifyNotEnoughSK();
            return;
        }
        Refresh();
        if (OnUpgrade != null)
        {
            OnUpgrade(weaponDataVO);
        }
    }

    public void OnEquipClicked()
    {
        PlayerLoadout loadout = PlayerLoadout.Instance;
        if (weaponDataVO.IsEquipped)
        {
            weaponDataVO.IsEquipped = false;
            loadout.RemoveEquippedWeapon(weaponDataVO);
        }
        else if (weaponDataVO.HighestUnlockedTier >= 0)
        {
            // With every slot taken, the weapon equipped first makes room.
            List<WeaponDataVO> equipped = loadout.GetEquippedWeapons();
            if (equipped.Count > 0 && equipped.Count >= loadout.AvailableWeaponSlotCount)
            {
                equipped[0].IsEquipped = false;
                loadout.RemoveEquippedWeapon(equipped[0]);
            }
            weaponDataVO.IsEquipped = true;
            loadout.SetNewlyEquippedWeapon(weaponDataVO);
        }
        // Every weapon row in the scene is refreshed, since this click may also have unequipped
        // another weapon.
        foreach (StoreWeaponItem item in FindObjectsOfType<StoreWeaponItem>())
        {
            item.Refresh();
        }
    }
}
