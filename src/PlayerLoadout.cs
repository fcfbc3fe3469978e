/*
 * Keeps the player's persistent loadout: owned and equipped weapon lists, weapon slot count,
 * health and the coin doubler flag, stored through GameDataManager and PlayerPrefs. Callers reach
 * it through the Instance singleton, which finds or creates the component and keeps it across
 * scene loads. A caller uses HasPreexistingLoadout to choose between LoadExistingPlayer and
 * CreateNewPlayer; both read the slot count before building the equipped list, because the slot
 * count caps that list. Begin then sets health from the stored maximum, and Hero.OnHeroHit lowers
 * it. Weapon and slot purchases go through ScoreManager, and a currency shortfall is passed to
 * SKPurchaseCalculator.
 */
using UnityEngine;
using System.Collections.Generic;


public class PlayerLoadout: MonoBehaviour 
{
	private const string NULL_WEAPON = "__NULL_WEAPON";
	public const int START_HEALTH = 3;
	
	private int playerHealth;
	
	private List<WeaponDataVO> playerOwnedWeapons = null;
	private List<WeaponDataVO> playerEquippedWeapons = null;
	public PlayerScore playerScore;
	
	// OBJECT INSTANCE
	private static PlayerLoadout _instance;
	private int maxPlayerHealth = START_HEALTH;
	/// <summary>
	/// -1 marks a slot count not yet read from storage; GetAvailableWeaponSlots replaces it.
	/// </summary>
	private int availableWeaponSlotCount = -1;

	[HideInInspector()]
	public bool hasCoinDoubler;
	public static int START_WEAPONSLOTS = 1;
	public static int MAX_WEAPONSLOTS = 3;

	public static event OnPlayerHealthChangedHandler OnPlayerHealthChanged;
	public delegate void OnPlayerHealthChangedHandler(int remainingHealth);
	
	public static event OnWeaponPurchasedHandler OnWeaponPurchased;
	public delegate void OnWeaponPurchasedHandler();
	

	#region PROPERTIES
	public int MaxPlayerHealth{
		get{
			return maxPlayerHealth;
		}
	}
	
	// GET/SET
	public int AvailableWeaponSlotCount 
	{
		get 
		{
			return availableWeaponSlotCount;
		}
		set
		{
			// Clamps the value to 0..MAX_WEAPONSLOTS before storing it, e.g. assigning 5 stores 3
			// and assigning -2 stores 0.
			availableWeaponSlotCount = value;
			availableWeaponSlotCount = Mathf.Clamp(availableWeaponSlotCount, 0, MAX_WEAPONSLOTS);
			SetAvailableWeaponSlots(availableWeaponSlotCount);
		}
	}
	
	// GET
	public List<WeaponDataVO> PlayerOwnedWeapons 
	{
		get
		{
			return playerOwnedWeapons;
		}
	}

	/// <summary>
	/// Returns the highest HighestUnlockedTier among owned weapons, or 0 for an empty list or when
	/// every tier is 0 or lower; the owned list must already be built.
	/// </summary>
	public int GetMaxOwnedTier()
	{
		int currentMaxTier = 0;

		foreach(WeaponDataVO wdvo in playerOwnedWeapons )
		{
			if(wdvo.HighestUnlockedTier > currentMaxTier)
			{
				currentMaxTier = wdvo.HighestUnlockedTier;
			}
		}
		return currentMaxTier;
	}
	
	
	public int GetNumberOfMaxTierWeaponsOwned()
	{

		int numMax = 0;
		
		foreach(WeaponDataVO wdvo in playerOwnedWeapons )
		{
			// Counts only weapons whose tier is exactly 2.
			if(wdvo.HighestUnlockedTier == 2)
			{
				numMax++;
			}
		}
		
		return numMax;
	}


	public static PlayerLoadout Instance
	{
		get
		{
			// Unity's bool test also treats a destroyed component as missing, so a destroyed
			// instance is looked up again or recreated.
			if(!_instance)
			{
				// check if an PlayerLoadout is already available in the scene graph
				_instance = FindObjectOfType(typeof(PlayerLoadout)) as PlayerLoadout;
				
				// nope, create a new one
				if(!_instance)
				{
					var obj = new GameObject("__PlayerLoadout");
					_instance = obj.AddComponent(typeof (PlayerLoadout)) as PlayerLoadout;
				}
			}
			return _instance;
		}
	} // END Instance
	#endregion


	/// <summary>
	/// Keeps the singleton's object alive across scene loads, including an instance that Instance
	/// created.
	/// </summary>
	void Start () 
	{
		// OBJECT INSTANCE
		DontDestroyOnLoad(gameObject);
		// OBJECT INSTANCE
	}
	
	void OnEnable()
	{
		Hero.OnHeroHit += TakeHealth;
	}
	
	void OnDisable()
	{
		Hero.OnHeroHit -= TakeHealth;
	}
	
	

	#region PUBLIC
	public bool HasPreexistingLoadout()
	{
		return GameDataManager.HasPlayerRecord();
	}
	
	/// <summary>
	/// Slots are read before weapons because SetEquippedWeapons caps the equipped list by the slot
	/// count; while the count is still -1, its loop would equip nothing.
	/// </summary>
	public void LoadExistingPlayer()
	{
		CreatePlayerBankAccount();
		GetAvailableWeaponSlots();		
		RestorePlayerWeapons();		
		RestorePlayerHealth();
	}
	
	/// <summary>
	/// Resets the total score, sets default weapons and health, and then marks the player record as
	/// existing for later HasPreexistingLoadout calls.
	/// </summary>
	public void CreateNewPlayer()
	{
		CreateNewPlayerScore();
		CreatePlayerBankAccount();
		SetDefaultPlayerWeapons();		
		SetupNewPlayerHealth();
		
		GameDataManager.SetPlayerExist();
	}

	private void CreateNewPlayerScore()
	{
		GameDataManager.SetTotalScore(0);
	}
	
	private void CreatePlayerBankAccount()
	{
		// Writes back the currency already stored, so an existing balance is kept.
		GameDataManager.SetCurrency(GameDataManager.GetCurrency());
	}
	
	private void SetDefaultPlayerWeapons()
	{
		GetAvailableWeaponSlots();
		AddOwnedWeapons(WeaponsCatalog.Instance.GetDefaultWeaponsDataVOs());
		SetEquippedWeapons();
		SetEquippablesDefaults();
	}
	
	// DATA RECALLED
	private void RestorePlayerWeapons()
	{
		GetAvailableWeaponSlots();
		AddOwnedWeapons();		
		SetEquippedWeapons();

		RestoreEquippables();
	}

	private int GetAvailableWeaponSlots()
	{
		// Reads storage only while the count is -1; if storage also returns -1, the setter stores
		// START_WEAPONSLOTS (1).
		if(availableWeaponSlotCount == -1)
		{
			availableWeaponSlotCount = GameDataManager.GetWeaponSlotsAvailable();
			
			if(availableWeaponSlotCount == -1)
			{
				AvailableWeaponSlotCount = START_WEAPONSLOTS;
			}
		}
		return availableWeaponSlotCount;
	}
	private void SetAvailableWeaponSlots(int inAvailableSlots)
	{
		GameDataManager.SetWeaponSlotsAvailable(inAvailableSlots);
	}
	
	private void SetupNewPlayerHealth()
	{
		// SET LOCAL PLAYER HEALTH
		playerHealth = START_HEALTH;
		GameDataManager.SetPlayerMaxHealth(START_HEALTH);
	}
	
	private void RestorePlayerHealth()
	{
		// Writes the stored maximum back unchanged; playerHealth itself is set later by Begin.
		GameDataManager.SetPlayerMaxHealth(GameDataManager.GetPlayerMaxHealth());
	}

	public bool GetIsFullHealth()
	{
		Debug.Log("GetIsFullHealth playerHealth: " + playerHealth + ", " + START_HEALTH);
		// Full health here means exactly START_HEALTH (3).
		return playerHealth == START_HEALTH;
	}

	public List<Weapon> GetActiveWeapons()
	{
		return WeaponsCatalog.Instance.GetActiveWeaponsByVOs(playerEquippedWeapons);
	}

	public Weapon GetActiveWeaponAtIndex(int activeWeaponIndex)
	{
		List<Weapon> activeWeapons = Instance.GetActiveWeapons();
		
		// A null list, a negative index or an index past the end gives null instead of throwing.
		if(activeWeapons != null && activeWeaponIndex >= 0 && activeWeapons.Count > activeWeaponIndex)
		{
			return activeWeapons[activeWeaponIndex];
		}
		return null;

	}
	
	public List<WeaponsCatalog.WeaponTypes> GetActiveWeaponTypes()
	{
		return null;
	}
	
	public List<WeaponDataVO> GetEquippedWeapons()
	{
		
		// Rebuilds the equipped list from stored records on every call, which drops in-memory
		// additions such as those from SetNewlyEquippedWeapon.
		SetEquippedWeapons();
		return playerEquippedWeapons;
	}
	
	
	public void RemoveEquippedWeapon(WeaponDataVO inWeaponDataVO)
	{
		if(playerEquippedWeapons.Contains(inWeaponDataVO))
		{
			
			playerEquippedWeapons.Remove(inWeaponDataVO);
			
			PlayerPrefs.Save();
		}
	}
	
	
	public void AddOwnedWeapons()
	{
		// Replaces the owned list, then adds each catalog weapon whose HighestUnlockedTier is 0 or
		// more; weapons with negative tiers are skipped.
		playerOwnedWeapons = new List<WeaponDataVO>();
		
		Dictionary<string,WeaponDataVO> weapDict = WeaponsCatalog.Instance.WeaponDataVOs;
		
		foreach(KeyValuePair<string, WeaponDataVO> kvp in weapDict)
		{
			if(kvp.Value.HighestUnlockedTier >= 0)
			{
				AddWeaponToLoadout(kvp.Value);
			} else
			{
				continue;
			}
		}
	}
	
	public void AddOwnedWeapons(List<WeaponDataVO> inWeaponList)
	{
		// Replaces the owned list; AddWeaponToLoadout's Contains check drops duplicates, and
		// inWeaponList must be non-null.
		playerOwnedWeapons = new List<WeaponDataVO>(inWeaponList.Count);
		
		for(int i = 0; i < inWeaponList.Count; i++)
		{
			AddWeaponToLoadout(inWeaponList[i]);
		}
	}
	
	public void SetEquippedWeapons()
	{
		playerEquippedWeapons = new List<WeaponDataVO>();
		
		// Takes owned weapons in list order until the slots are full, e.g. with 2 slots and three
		// weapons stored as equipped, only the first two owned ones are equipped.
		for(int i =0; i < playerOwnedWeapons.Count && playerEquippedWeapons.Count < availableWeaponSlotCount; i ++)
		{
			WeaponDataVO w = playerOwnedWeapons[i];
			
			if(GameDataManager.HasEquippedWeaponRecord(w.id) && GameDataManager.GetEquippedWeapon(w.id) == true)
			{
				w.IsEquipped = true;
				playerEquippedWeapons.Add(w);
			}
		}
		
		// Orders equipped weapons by each name's saved loadout index, 0 when none is saved;
		// List.Sort is unstable, so weapons with equal indices may come out in any order.
		playerEquippedWeapons.Sort( delegate(WeaponDataVO x, WeaponDataVO y)
		                          {
			return PlayerPrefs.GetInt(x.name + " LOADOUT IDX", 0).CompareTo(PlayerPrefs.GetInt(y.name +  " LOADOUT IDX", 0));
			
		});
	}
	
	/// <summary>
	/// Adds the first owned weapon, or every catalog default when nothing is owned, to the current
	/// equipped list without checking slots or duplicates; playerEquippedWeapons must already
	/// exist.
	/// </summary>
	public List<WeaponDataVO> EquipDefaultWeapon()
	{
		
		if(playerOwnedWeapons != null && playerOwnedWeapons.Count > 0)
		{
			
			WeaponDataVO defaultWeaponData = playerOwnedWeapons[0];
			
			defaultWeaponData.IsEquipped = true;
			
			playerEquippedWeapons.Add(defaultWeaponData);
			
		}
		else
		{
			List<WeaponDataVO> templist = WeaponsCatalog.Instance.GetDefaultWeaponsDataVOs();
			
			foreach(WeaponDataVO wd in templist)
			{
				wd.IsEquipped = true;
				playerEquippedWeapons.Add(wd);
			}
		}
		
		return playerEquippedWeapons;
		
	}
	
	public void SetNewlyEquippedWeapon(WeaponDataVO inWeaponData)
	{
		
		if(!playerEquippedWeapons.Contains(inWeaponData))
		{	
			playerEquippedWeapons.Add(inWeaponData);
		}
		
	}
	

	public void AddWeapon(WeaponDataVO inWeaponVO, uint slotId)
	{
		if(playerOwnedWeapons != null)
		{
			
			if(playerOwnedWeapons.Count >= slotId)
			{
				Debug.LogError("HeroLoadout :: AddWeapon(WeaponDataVO, uint) | slotId specified is not valid! slotId= " +slotId + ", ");
			}
		}
		else
		{
			Debug.LogError("HeroLoadout :: AddWeapon(WeaponDataVO, uint) | _weaponList has not been initialized!");
		}
	}
	
	public void AddWeaponToLoadout(WeaponDataVO inWeaponVO)
	{
		// Does nothing when the owned list is null or already holds the weapon.
		if(playerOwnedWeapons != null && !playerOwnedWeapons.Contains(inWeaponVO))
		{
			
			playerOwnedWeapons.Add(inWeaponVO);
			
			PlayerPrefs.Save();

		}
	}
	
	#endregion
	
	#region MODEL MANIPULATION
	public void Init(int availableWeaponSlots)
	{
	}
	
	public void SaveLoadout()
	{
	}
	
	// USED IN INVENTORYSCENE
	public void PlaceWeaponData(WeaponDataVO inWeaponDataVO, int inIndex)
	{
	}
	#endregion
	
	#region HEALTH
	/// <summary>
	/// Starts a run at the stored maximum health and raises the change event so listeners get the
	/// starting value.
	/// </summary>
	public void Begin()
	{
		playerHealth = GameDataManager.GetPlayerMaxHealth();
		
		if(OnPlayerHealthChanged != null)
		{
			OnPlayerHealthChanged(playerHealth);
		}

	}
	
	public int TakeHealth()
	{
		// Health never drops below 0; at 0 the call returns 0 and raises no event, and from 1 it
		// goes to 0 and listeners receive 0.
		if (playerHealth != 0)
		{
			playerHealth--;
			if(OnPlayerHealthChanged != null)
			{
				OnPlayerHealthChanged(playerHealth);
			}
		}
		
		return playerHealth;
	}
	
	public bool GiveHealth()
	{
		// Caps health at maxPlayerHealth, returning false when already there; unlike TakeHealth,
		// it raises no change event.
		if (playerHealth < maxPlayerHealth)
		{
			playerHealth++;
			
			return true;
		}
		return false;
	}
	
	public int GetPlayerHealth()
	{
		return playerHealth;
	}
	#endregion

	//PURCHASE WEAPON
	public int NextWeaponSlotCost()
	{
		// Asks for the cost of slot number count + 1, e.g. with 1 slot it asks for the cost of
		// slot 2.
		return ScoreManager.Instance.GetNextWeaponSlotCost(availableWeaponSlotCount + 1);
	}

	public bool CanUnlockWeaponSlot()
	{
		// False once the count equals MAX_WEAPONSLOTS (3), or when ScoreManager reports that the
		// next slot can't be afforded.
		if(availableWeaponSlotCount != MAX_WEAPONSLOTS && 
		   ScoreManager.Instance.CanPlayerAffordWeaponSlot(availableWeaponSlotCount + 1))
		{
			return true;
		}
		return false;
	}
	
	public bool UnlockWeaponSlot()
	{

		if(CanUnlockWeaponSlot())
		{
			// The slot cost gets a second affordability check before the purchase; the increment
			// goes through the property, which clamps and stores the count.
			if(ScoreManager.Instance.SKCanAfford( (uint)NextWeaponSlotCost()) )
			{
				ScoreManager.Instance.PurchaseWeaponSlot(AvailableWeaponSlotCount + 1);
				AvailableWeaponSlotCount ++;
				return true;
			}else{
				Debug.Log ("TODO: TRIGGER SPINSTON UPSELL");
			}


		}

		return false;

	}

	// PURCHASE WEAPON
	public delegate bool OnWeaponPurchaseRequestHandler(WeaponDataVO weaponDataVO);
	public bool OnWeaponPurchaseRequest(WeaponDataVO inWeaponDataVO)
	{
		// On success it deducts the cost, marks the weapon purchased, adds it to the owned list,
		// notifies listeners and logs the event. On failure the shortfall picks a currency pack,
		// e.g. a cost of 500 with 320 held gives 180.
		uint sKCost = inWeaponDataVO.CostToOwn();
		
		if(ScoreManager.Instance.SKCanAfford(sKCost))
		{
			ScoreManager.Instance.MakePurchase( sKCost );
			
			inWeaponDataVO.Purchase();
			
			AddWeaponToLoadout(inWeaponDataVO);
			
			if(OnWeaponPurchased != null)
			{
				OnWeaponPurchased();
			}

			AnalyticsManager.LogEvent("SK_Purchase", inWeaponDataVO.name, inWeaponDataVO.HighestUnlockedTier.ToString());

			return true;
		}
		else
		{
			SKPurchaseCalculator.CalculatePurchases( inWeaponDataVO.CostToOwn() - (ScoreManager.PlayerCurrency));

			return false;
		}
		
	}
	

	public delegate void OnNotEnoughSKHandler();
	public static event OnNotEnoughSKHandler OnNotEnoughSK;

	public void NotifyNotEnoughSK()
	{
		if(OnNotEnoughSK != null)
		{
			OnNotEnoughSK();
		}
	}


	private void SetEquippablesDefaults()
	{
		// Has no effect if the flag is already true in this instance, because SetHasCoinDoubler
		// never clears it.
		SetHasCoinDoubler(false);
	}

	private void RestoreEquippables()
	{
		RestoreCoinDoublerState();
	}

	public void AddPlayerEquippable()
	{
	}


	public List<PlayerEquippable> GetPlayerEquippables()
	{
		return null;
	}

	#region EQUIPPABLES
	public void RestoreCoinDoublerState()
	{
		// Loads the flag directly, skipping the one-way rule in SetHasCoinDoubler.
		hasCoinDoubler = GameDataManager.GetHasCoinDoubler();
	}

	public void SetHasCoinDoubler(bool inHasCoinDoubler)
	{
		//Once he has it, he has it for good
		if(hasCoinDoubler)
		{
			return;
		}

		// Every call that gets past the guard stores the flag, including a false value.
		hasCoinDoubler = inHasCoinDoubler;

		GameDataManager.SetHasCoinDoubler(hasCoinDoubler);
	}

	public bool HasCoinDoubler
	{
		get
		{
			return hasCoinDoubler;
		}
	}
	#endregion
	
} // END CLASS
