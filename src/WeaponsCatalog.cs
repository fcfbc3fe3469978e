/*
 * Keeps one persistent catalogue of weapon data and loaded weapon objects. ProcessConfigData must
 * run first: it fills the id-keyed dictionary of WeaponDataVO, the shared asset directory and the
 * slot cost list that the other lookups read. GetWeaponByWeaponId picks a prefab name from the
 * highest unlocked tier, instantiates it from Resources once and caches it by id.
 * GetActiveWeaponsByVOs turns a list of data entries into their Weapon components.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponsCatalog : MonoBehaviour 
{
	private string[] weaponNames = {
		"Single Scoop",
		"Rocket Pop", 
		"Boomsicle", 
		"Rapid Pop", 
		"Hot Fudge Stundaze",
		"Brain Freeze"
	};

	public enum WeaponTypes
	{
        SingleScoop,
        RocketPop,
		Boomsicle, 
		RapidPop, 
		Stundaze,
		BrainFreeze,

		/// <summary>
		/// Count equals the number of types listed before it, 6, and is not itself a weapon.
		/// </summary>
		Count,
	};


	// This will store the list of Weapon Data VOs that we pull in from configuration data
	private Dictionary<string, WeaponDataVO> weaponDataVOs = new Dictionary<string, WeaponDataVO>();
    public static string weaponAssetDirectory = string.Empty;

	public Dictionary<string, WeaponDataVO> WeaponDataVOs
	{
		get
		{
			return weaponDataVOs;
		}
	}



	private static WeaponsCatalog _instance;
	
	public static WeaponsCatalog Instance
	{
		get 
		{
			if(!_instance)
			{
				// Reuses a catalogue already in the scene or creates one on a new object; Awake
				// then keeps it across scene loads.
				_instance = GameObject.FindObjectOfType(typeof(WeaponsCatalog)) as WeaponsCatalog;
				if(!_instance)
				{
					_instance = new GameObject("__WeaponsCatalog").AddComponent(typeof(WeaponsCatalog)) as WeaponsCatalog;
				}
			}
			return _instance;
		}
	}
	
	public static int WeaponsAvailableForPurchase()
	{
		int count = 0;
        foreach (string weaponId in Instance.WeaponDataVOs.Keys)
		{
			// Counts every loaded weapon whose CostToOwn ScoreManager says can be afforded, giving
			// zero before config data is loaded.
			if (ScoreManager.Instance.SKCanAfford(Instance.WeaponDataVOs[weaponId].CostToOwn()))
			{
				count++;
			}
		}
		return count;
	}
	
	private void Awake ()
	{
		DontDestroyOnLoad(this);
	}

	public void ProcessConfigData(AllWeaponsDataVO allWeaponsData)
	{
        // Set the static path to the weapon assets so that we don't have to store it in each individual VO
        weaponAssetDirectory = allWeaponsData.weaponAssetDirectory;
        
        foreach (WeaponDataVO wDataVO in allWeaponsData.tempWeaponsList)
		{
			wDataVO.Init();	// This will parse all of the string values into proper enums and flags
			// Add throws on a repeated id, so loading the same data twice fails at the first
			// duplicate.
			weaponDataVOs.Add(wDataVO.id, wDataVO);
        }
        // Read the slot costs from data. 
        weaponSlotCost = allWeaponsData.weaponSlotData.slotCost;
	}

	public List<WeaponDataVO> GetDefaultWeaponsDataVOs()
	{
		List<WeaponDataVO> wDataVOs = new List<WeaponDataVO>();
        foreach (KeyValuePair<string, WeaponDataVO> wepData in weaponDataVOs)
		{
			if (wepData.Value.unlockedByDefault)
			{
				wDataVOs.Add(wepData.Value);
			}
		}
		return wDataVOs;
	}


	public Dictionary<string, GameObject> weaponGOs = new Dictionary<string, GameObject>();


    private static List<int> weaponList = new List<int>();

	public GameObject GetWeaponByWeaponId(string weaponId)
	{

        // Get the Prefab name from the weapondDataVO for this weapon
        string weaponPrefabName = GetPrefabNameByWeaponId(weaponId);

        if (weaponPrefabName == string.Empty)
        {
            Debug.LogError(string.Format("Unable to establish prefab name for weaponId {0}", weaponId));
            return null;
        }

        GameObject weapon = null;

		if (weaponGOs.ContainsKey(weaponId))
		{
			weapon = weaponGOs[weaponId];
		}

		// If we get back a null value, we don't already have this weapon loaded, so go create it.
		if (weapon == null)
		{
            // A cached object that Unity destroyed compares equal to null, so it is instantiated
            // again and its cache entry is replaced.
            GameObject newWeapon = (GameObject)Instantiate(Resources.Load(weaponPrefabName), Vector3.zero, Quaternion.identity);
			if (weaponGOs.ContainsKey(weaponId))
			{
				weaponGOs[weaponId] = newWeapon;
			}
			else
			{
				weaponGOs.Add(weaponId, newWeapon);
			}

			weapon = newWeapon;
		}

		
		
		return weapon;
	}

    public string GetPrefabNameByWeaponId(string weaponId)
    {
        // Sanity check to make sure the weapon exists
        if (this.weaponDataVOs.ContainsKey(weaponId))
        {
            // The tier index is clamped to 0..2: HighestUnlockedTier 5 uses tiers[2] and -1 uses
            // tiers[0]. tiers needs an entry at the clamped index.
            int unlockedTier = Mathf.Clamp(weaponDataVOs[weaponId].HighestUnlockedTier, 0, 2);
            return weaponDataVOs[weaponId].tiers[unlockedTier].prefabName;
        }
        else
        {
            return string.Empty;
        }
    }

    public List<WeaponTierAttributeDataVO> GetTierAtttributesByWeaponId(string weaponId)
    {
        // Unlike GetPrefabNameByWeaponId, this has no id check, so an unknown id throws
        // KeyNotFoundException.
        int unlockedTier = Mathf.Clamp(weaponDataVOs[weaponId].HighestUnlockedTier, 0, 2);
        return weaponDataVOs[weaponId].tiers[unlockedTier].tierAttributes;
    }

	public List<Weapon> GetActiveWeaponsByVOs(List<WeaponDataVO> weapondDataVOs)
	{
		List<Weapon> activeWeapons = new List<Weapon>();

		for (int i = 0; i < weapondDataVOs.Count; i++)
        {
			string weaponId = weapondDataVOs[i].id;

            GameObject weapon = null;
            weapon = GetWeaponByWeaponId(weaponId);

            // Ids with no prefab name give null and are skipped. Objects without a Weapon
            // component are logged and skipped, so the result can be shorter than the input.
            if (weapon != null)
            {
            	Weapon wepComp = weapon.GetComponent<Weapon>();

                if(wepComp != null)
                {
                    activeWeapons.Add(wepComp);
                }
                else
                {
                   Debug.LogError("Could not find Weapon Component on " + weapon.name);
                }
            }
        }

		return activeWeapons;
	}

    //*****SLOTS*****
	private static List<int> weaponSlotCost = new List<int>();
    public int GetWeaponSlotCostAtIndex(int weaponSlotIndex)
    {
        int cost = -1;
        // Returns -1 when the index is past the loaded list, for example index 3 with three costs.
        if (weaponSlotCost != null && weaponSlotIndex < weaponSlotCost.Count)
        {
            cost = weaponSlotCost[weaponSlotIndex];
        }
        return cost;
    }
}
