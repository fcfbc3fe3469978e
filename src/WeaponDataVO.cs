/*
 * XML shapes for the weapon catalogue: weapons with ordered tiers and per-tier attributes, plus
 * slot data. Each WeaponDataVO keeps its progress as the highest unlocked tier index, where -1
 * means nothing is unlocked. Init loads that index, and every change is written through
 * GameDataManager. Equipping is stored the same way and followed by PlayerPrefs.Save. Purchase
 * moves up one tier, CostToOwn prices that next step, and IsMaxTier reports when the last tier is
 * reached.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlType("weapon_data")]
[XmlInclude(typeof(WeaponDataVO))]
public class AllWeaponsDataVO
{
    [XmlElement("weaponasset_directory")]
    public string weaponAssetDirectory;
    [XmlArray("weapons")]
    [XmlArrayItem("weapon")]
    public List<WeaponDataVO> tempWeaponsList;
    [XmlElement("slot_data")]
    public WeaponSlotData weaponSlotData;
}

[XmlType("slot_data")]
public class WeaponSlotData
{
    [XmlElement("starting_slots")]
    public int numStartingSlots;
    [XmlElement("max_slots")]
    public int numMaxSlots;
    [XmlArray("slots")]
    [XmlArrayItem("slot")]
    public List<int> slotCost;
}

[XmlType("weapon")]
[XmlInclude(typeof(WeaponTierDataVO))]
public class WeaponDataVO
{
    [XmlAttribute("id")]
    public string id;
    [XmlAttribute("name")]
    public string name;
    [XmlAttribute("order")]
    public int order;
    [XmlElement("description")]
    public string description;
    [XmlAttribute("unlockedbydefault")]
    public bool unlockedByDefault;
    [XmlAttribute("equippedbydefault")]
    public bool equippedByDefault;
    /// <summary>
    /// Private, so XmlSerializer skips it; Init loads it from saved data.
    /// </summary>
    private bool isEquipped;
    [XmlElement("ppref_id")]
    public string playerPrefId;
    [XmlArray("tiers")]
    [XmlArrayItem("tier")]
    public List<WeaponTierDataVO> tiers;
    public bool owned;
    [XmlAttribute("showiOS")]
    public bool showiOS = true;
    [XmlAttribute("showAndroid")]
    public bool showAndroid = true;
    /// <summary>
    /// Stays -1 until Init loads a saved tier; after that it is an index into tiers.
    /// </summary>
    private int _highestUnlockedTier = -1;

    public bool IsEquipped
    {
        get { return isEquipped; }
        set
        {
            isEquipped = value;
            GameDataManager.SetEquippedWeapon(id, value);
            PlayerPrefs.Save();
        }
    }

    public void Init()
    {
        // Must run before tier or equipped state is read; until then both hold their defaults.
        _highestUnlockedTier = GameDataManager.GetWeaponTier(playerPrefId, unlockedByDefault);
        isEquipped = GameDataManager.GetEquippedWeapon(id);
    }

    public int HighestUnlockedTier
    {
        get { return _highestUnlockedTier; }
        set
        {
            // Any value below tiers.Count is accepted and saved. Larger values are ignored without
            // an error, so Purchase at the last tier leaves the tier unchanged.
            if (value < tiers.Count)
            {
                _highestUnlockedTier = value;
                GameDataManager.SetWeaponTier(playerPrefId, _highestUnlockedTier);
            }
        }
    }

    public uint CostToOwn()
    {
        // With three tiers and tier 0 unlocked, the cost of tier 1 is returned. At tier 2 there is
        // no next tier, so int.MaxValue is returned.
        if (HighestUnlockedTier + 1 < tiers.Count)
        {
            return tiers[HighestUnlockedTier + 1].cost;
        }

        return (uint)int.MaxValue;
    }

    public bool IsMaxTier()
    {
        return HighestUnlockedTier == tiers.Count - 1;
    }

    public void Purchase()
    {
        // owned is set only on the step from -1 to 0; Init does not load it.
        if (HighestUnlockedTier == -1)
        {
            owned = true;
        }

        // Goes through the property, so the new tier is saved unless it would go past the last
        // tier.
        HighestUnlockedTier++;
    }
}

[XmlType("tiers")]
public class WeaponTierDataVO
{
    [XmlAttribute("tier_number")]
    public uint tier_number;
    [XmlElement("cost")]
    public uint cost;
    [XmlElement("icon_path")]
    public string iconPath;
    [XmlElement("card_path")]
    public string cardPath;
    [XmlElement("prefab_name")]
    public string prefabName;
    public bool unlocked;
    [XmlArray("tier_attributes")]
    [XmlArrayItem("tier_attribute")]
    public List<WeaponTierAttributeDataVO> tierAttributes = new List<WeaponTierAttributeDataVO>();
}

[XmlType("tier_attribute")]
public class WeaponTierAttributeDataVO
{
    [XmlAttribute("name")]
    public string name;
    [XmlAttribute("value")]
    public float value;
}
