/*
 * Wraps the DataStore key-value store in static getters and setters for player progress and
 * settings, such as health, currency, planet unlocks and scores, weapon tiers, equip flags,
 * objectives, achievements and audio toggles. Each key is built by joining fixed suffix constants,
 * most of them behind the PRINORIA_PLAYER prefix, so a reader and its writer must build the same
 * string to meet. Most getters check hasKey first and fall back to 0, -1, false or an empty
 * string. The music and sound getters instead write true on first read.
 */
using UnityEngine;

public class GameDataManager : MonoBehaviour {

	/// <summary>
	/// These suffixes are joined to build store keys; changing any value orphans data already saved
	/// under the old key.
	/// </summary>
	private const string PLAYER_MAXHEALTH = "PLAYERMAXHEALTH";
	private const string PLANET_SCORE_PREFIX = "planetScore_";
	private const string PLAYER_ENTRY = "PRINORIA_PLAYER";
	private const string TSCORE = "_TOTAL_SCORE";
	private const string PSCORE = "_PLANET_SCORE";
	private const string PSCORETIER = "_PLANET_SCORETIER";
	private const string CURRENCY = "_CURRENCY";
	private const string PLANET = "_PLANET_";
	private const string LASTPLANET = "_LASTPLANET";
	private const string CANPLAY = "_CANPLAY";
	private const string PREV_PLAY = "_PREVPLAY_";
	private const string WEAP = "_WEAP_";
	private const string WEAP_TIER = "_TIER_";
    private const string WEAP_SLOTS_AVAILBLE = "WEAPONSLOTSAVAILABLE";
    private const string WEAP_SLOT_ = "WEAPONSLOT";
    private const string CURRENT_VALUE = "_CurrentValue";
	private const string MUSIC_ON = "_Music";
	private const string SOUND_ON = "_Sound";
    private const string ACHIEVEMENT = "_Achievement_";
    private const string PROMO = "_Promo";

    private const string EARNED_STARS = "_EARNED_STARS";
    private const string EARNED_OBJECTIVES = "_EARNED_OBJECTIVES";

	private const string UNLOCKED = "_UNLOCKED";
	private const string OWNED = "_OWNED";
	private const string TIER = "_TIER";
	private const string EQUIP = "_EQUIP";

	/// <summary>
	/// This key has no player prefix, so the found-enemy list is stored under the bare name.
	/// </summary>
	private static string ENEMY_TYPES = "ENEMY_TYPES";

	private static GameDataManager _instance;

	/// <summary>
	/// Returns the scene's existing GameDataManager, or creates a GameObject named
	/// __GameDataManager carrying one, and caches it. Unity's object truth test fails for a
	/// destroyed component, so a destroyed cached instance triggers a fresh lookup.
	/// </summary>
	public static GameDataManager Instance {
		get {
			if (!_instance) {
				_instance = FindObjectOfType(typeof(GameDataManager)) as GameDataManager;
				
				if (!_instance) {
					GameObject obj = new GameObject(); 
					obj.name = "__GameDataManager";
					_instance = obj.AddComponent(typeof(GameDataManager)) as GameDataManager;
				}
			}
			
			return _instance;
		}
	}

	public static void SetPlayerExist() {
		DataStore.setBool(PLAYER_ENTRY, true);
	}

	/// <summary>
	/// Only the key's presence is checked, so a stored false still counts as an existing record.
	/// </summary>
	public static bool HasPlayerRecord() {
		if(DataStore.hasKey(PLAYER_ENTRY))
			return true;

		return false;
	}

	/// <summary>
	/// Removes only the existence flag; health, score and other prefixed keys stay stored.
	/// </summary>
	public static void RemovePlayerRecord() {
		DataStore.removeObjectForKey(PLAYER_ENTRY);
	}
	
	#region PLAYER HEALTH METHODS

	public static void SetPlayerMaxHealth(int inMaxHealth) {
		DataStore.setInt(PLAYER_ENTRY+PLAYER_MAXHEALTH, inMaxHealth);
	}
	public static int GetPlayerMaxHealth() {
		return DataStore.getInt(PLAYER_ENTRY+PLAYER_MAXHEALTH);
	}

	public static void RemovePlayerHealthKey() {
		DataStore.removeObjectForKey(PLAYER_ENTRY+PLAYER_MAXHEALTH);
	}

	#endregion
	#region PLAYER DATA - SCORE/CURRENCY

	public static void SetTotalScore(uint inScore) {
		// The uint is cast to int for storage. In the default unchecked context, values above
		// int.MaxValue wrap to negative, and GetCurrency's cast back to uint restores them.
		DataStore.setInt(PLAYER_ENTRY+TSCORE, (int)inScore);
	}

	public static void SetCurrency(uint inCurrency) {
		DataStore.setInt(PLAYER_ENTRY+CURRENCY, (int)inCurrency);
	}

	/// <summary>
	/// Returns 0 when no currency has been saved yet.
	/// </summary>
	public static uint GetCurrency() {
		if(DataStore.hasKey(PLAYER_ENTRY+CURRENCY))
			return (uint)DataStore.getInt(PLAYER_ENTRY+CURRENCY);
		else return 0;
	}

    #endregion

    #region PLANET /PLANET SCOREKEY METHODS

    /// <summary>
    /// Example: sector S1 and planet P2 give PRINORIA_PLAYER_PLANET_S1_P2_PLANET_SCORE.
    /// </summary>
    public static string MakeLevelScoreKey(string inSectorId, string inPlanetId) {
		return PLAYER_ENTRY + PLANET + MakeSectorPlanetKey(inSectorId, inPlanetId) + PSCORE;
	}

	/// <summary>
	/// Takes an already joined sector_planet key, so given MakeSectorPlanetKey's output it yields
	/// the same string as the two-argument overload.
	/// </summary>
	public static string MakeLevelScoreKey(string inPlanetKey) {
		return PLAYER_ENTRY + PLANET + inPlanetKey + PSCORE;
	}

	/// <summary>
	/// Same layout as the score key but ending in _PLANET_SCORETIER, which holds the star count
	/// written by SetLevelScore.
	/// </summary>
	public static string MakeLevelScoreTierKey(string inPlanetKey) {
		return PLAYER_ENTRY + PLANET + inPlanetKey + PSCORETIER;
	}

	public static void SetPlanetUnlock(string inSectorId, string inPlanetId, bool inCanPlay) {
		if(inCanPlay == false)
			Debug.Log("setting planetid: " + inPlanetId + " to NOT can play");
		DataStore.setBool(MakePlanetCanPlayKey(inSectorId, inPlanetId), inCanPlay);
	}

	public static bool GetPlanetUnlock(string inSectorId, string inPlanetId) {
		return DataStore.getBool(MakePlanetCanPlayKey( inSectorId,  inPlanetId));
	}

	public static bool HasCompletedPlanet(string inSectorId, string inPlanetId) {
		// A planet counts as completed once its score key exists. RemoveLevelScore therefore makes
		// it incomplete again, even though the tier entry stays.
		return DataStore.hasKey(MakeLevelScoreKey(inSectorId, inPlanetId));
	}

	#endregion
	#region LAST PLANET METHODS

	public static bool HasLastPlanet() {
		return DataStore.hasKey(PLAYER_ENTRY+LASTPLANET);
	}

	public static string GetLastPlanet() {
		return DataStore.getString(PLAYER_ENTRY+LASTPLANET);
	}

	public static void SetLastPlanet(string inPlanetId) {
		DataStore.setString(PLAYER_ENTRY + LASTPLANET, inPlanetId);
	}

	public static void SetPlanetPreviousPlayState(string inPlanetId, bool hasPreviousPlay) {
		// This key has no player prefix: planet P2 maps to _LASTPLANET_PREVPLAY_P2.
		string previousPlayKey = LASTPLANET + PREV_PLAY + inPlanetId;
		DataStore.setBool(previousPlayKey, hasPreviousPlay);
	}

	#endregion
	#region CAN PLAY METHOD

	private static string MakeSectorPlanetKey(string inSectorId, string inPlanetId) {
		// Ids are joined with one underscore, so ids that contain underscores can collide: A_B
		// with C and A with B_C both give A_B_C.
		return inSectorId + "_" + inPlanetId;
	}
	
	public static string MakePlanetCanPlayKey(string inSectorId, string inPlanetId) {
		return PLAYER_ENTRY + PLANET + MakeSectorPlanetKey(inSectorId, inPlanetId) + CANPLAY;
	}

	#endregion
	#region PLANET LEVEL SCORE METHODS

	public static bool HasLevelScore(string inSectorId, string inPlanetId) {
        return DataStore.hasKey(MakeLevelScoreKey(inSectorId, inPlanetId));
    }

	/// <summary>
	/// Expects a complete store key, not a planet id; a bare sector_planet string will not match
	/// the score key.
	/// </summary>
	public static bool HasLevelScore(string inSectorPlanetStr) {
		return DataStore.hasKey(inSectorPlanetStr);
	}

    public static uint GetLevelScore(string inSectorId, string inPlanetId) {
        // Unlike GetCurrency, this reads without a presence check, so the result for an unplayed
        // planet depends on DataStore's default.
        return (uint)DataStore.getInt(MakeLevelScoreKey(inSectorId, inPlanetId));
    }

	public static void SetLevelScore(string inSectorId, string inPlanetId, uint inPlanetHighScore, int totalStars) {
		// Builds the joined key once and reuses it for the analytics event and both writes, so
		// score and star tier are stored together.
		string planetKey = MakeSectorPlanetKey(inSectorId, inPlanetId);
		AnalyticsManager.LogEvent("Score", planetKey, inPlanetHighScore.ToString() );
		
		DataStore.setInt(MakeLevelScoreKey(planetKey), (int)inPlanetHighScore);
		DataStore.setInt(MakeLevelScoreTierKey(planetKey), totalStars);
	}

	public static int GetLevelScoreTier(string inSectorId, string inPlanetId) {
		string planetKey = MakeSectorPlanetKey(inSectorId, inPlanetId);
		return DataStore.getInt(MakeLevelScoreTierKey(planetKey));
	}

	public static void RemoveLevelScore(string inSectorId, string inPlanetId) {
		DataStore.removeObjectForKey(MakeLevelScoreKey(inSectorId, inPlanetId));
	}

	#endregion

	#region WEAP METHODS

	public static int GetWeaponTierByKey(string inWeaponKey) {
		// Reads the key exactly as given, without the _TIER suffix that GetWeaponTier appends; -1
		// means nothing is stored.
		if(DataStore.hasKey(inWeaponKey))	return DataStore.getInt(inWeaponKey);
		return -1;
	}
    #endregion

    #region WEAPON SLOT METHODS

    public static void SetWeaponSlotsAvailable(int inWeaponSlots) {
        DataStore.setInt(PLAYER_ENTRY + WEAP_SLOTS_AVAILBLE, inWeaponSlots);
    }

    public static int GetWeaponSlotsAvailable() {
        if(DataStore.hasKey(PLAYER_ENTRY + WEAP_SLOTS_AVAILBLE))
            return DataStore.getInt(PLAYER_ENTRY + WEAP_SLOTS_AVAILBLE);
        return -1;
    }

    public static void ClearWeaponSlotsAvailable() {
        DataStore.removeObjectForKey(PLAYER_ENTRY + WEAP_SLOTS_AVAILBLE);
    }
    #endregion

    #region OBJECTIVE METHODS
    /// <summary>
    /// The completion flag lives under the bare objective key and progress under the same key plus
    /// _CurrentValue, so both can coexist; missing progress reads as 0.
    /// </summary>
    public static bool GetObjectiveCompleted(string key) {
        if (DataStore.hasKey(key)) {
            return DataStore.getBool(key);
        }

        return false;
    }

    public static void SetObjectiveCompleted(string key, bool completed) {
        Debug.Log("************************************* SET OBJECTIVE COMPLETE: " + key + ": " + completed);
        DataStore.setBool(key, completed);
    }

    public static int GetObjectiveCurrentValue(string key) {
        if (DataStore.hasKey(key+CURRENT_VALUE)) {
            return DataStore.getInt(key+CURRENT_VALUE);
        }

        return 0;
    }

    public static void SetObjectiveCurrentValue(string key, int value) {
        DataStore.setInt(key+CURRENT_VALUE, value);
    }
    #endregion

    #region WEAPON METHODS
    /// <summary>
    /// Returns the stored tier. For a weapon unlocked by default it persists tier 0 and returns it,
    /// so later calls find the key even without the flag. Otherwise it returns -1.
    /// </summary>
    public static int GetWeaponTier(string key, bool unlockedByDefault = false) {
        if(DataStore.hasKey(key + TIER)) {
            return DataStore.getInt(key + TIER);
        } else if (unlockedByDefault) {
            SetWeaponTier(key, 0);
            return 0;
        }
        return -1;
    }

    public static void SetWeaponTier(string key, int value) {
        DataStore.setInt(key + TIER, value);
    }

    /// <summary>
    /// Tells a stored false apart from having no record at all; GetEquippedWeapon returns false in
    /// both cases.
    /// </summary>
    public static bool HasEquippedWeaponRecord(string key) {
        if(DataStore.hasKey(key + EQUIP)) 
            return true;
        return false;
    }

    public static bool GetEquippedWeapon(string key) {
        if(DataStore.hasKey(key + EQUIP)) {
            return DataStore.getBool(key + EQUIP);
        }
        return false;
    }

    public static void SetEquippedWeapon(string key, bool isEquipped) {
        DataStore.setBool(key + EQUIP, isEquipped);
    }
	#endregion

	#region OTHER ITEM METHODS
	public static void SetHasCoinDoubler(bool hasCoinDoubler) {
		// Here the _EQUIP prefix precedes the item name, the reverse of the weapon equip keys.
		// This matches GetEquippablePurchased, which reads this same flag when given the coin
		// doubler's name.
		string key = EQUIP + MarketCatalog.COINDOUBLER_NAME;
		DataStore.setBool(key, hasCoinDoubler);
	}

	public static bool GetHasCoinDoubler() {
		string key = EQUIP + MarketCatalog.COINDOUBLER_NAME;
		if(DataStore.hasKey(key))
			return DataStore.getBool(key);

		return false;
	}

	public static bool GetEquippablePurchased(string id) {
		string key = EQUIP + id;
		if(DataStore.hasKey(key))
			return DataStore.getBool(key);

		return false;
	}
		
		#endregion

		#region ENEMY/Discovered

		public static string GetFoundEnemyTypes() {
			// Empty when no enemy types are stored; UpdateFoundEnemyTypes replaces the whole
			// string rather than appending.
			string foundEnemyTypes = string.Empty;
			if(DataStore.hasKey(ENEMY_TYPES))		foundEnemyTypes = DataStore.getString(ENEMY_TYPES);
			return foundEnemyTypes;
		}

		public static void UpdateFoundEnemyTypes(string foundEnemyTypes) {
			DataStore.setString(ENEMY_TYPES, foundEnemyTypes);
		}

		#endregion

		#region MUSIC/SOUND METHODS

	//MUSIC OPTION
	public static bool GetMusicState() {

		// The first read stores true, so music defaults to on and the key exists afterwards.
		if(DataStore.hasKey(MUSIC_ON)) {
			return DataStore.getBool(MUSIC_ON);
		}else {
			SetMusicState(true);
			return true;
		}

	}

	public static void SetMusicState(bool isOn) {
		DataStore.setBool(MUSIC_ON, isOn);
	}

	//SOUND OPTION
	public static bool GetAudioState() {
		// Same first-read default as music: the sound flag is written as true when absent.
		if(DataStore.hasKey(SOUND_ON)) {
			return DataStore.getBool(SOUND_ON);
		}else {
			SetAudioState(true);
			return true;
		}

	}

	public static void SetAudioState(bool isOn) {
		DataStore.setBool(SOUND_ON, isOn);
	}

    #endregion

    #region ACHIEVEMENT METHODS

    //----------------------------------------------------
    public static int GetAchievementCount(string id) {


        if (DataStore.hasKey(ACHIEVEMENT + id)) {
            return DataStore.getInt(ACHIEVEMENT + id);
        }

        return 0;
    }

    public static void SetAchievementCount(string id, int count) {
        DataStore.setInt(ACHIEVEMENT + id, count);
    }
    #endregion

    // Promotion Status
    //----------------------------------------------------

    public static bool GetPromotionStatus() {
        // Unlike the neighbouring getters, this reads without a hasKey check, so an unset status
        // relies on DataStore's default.
        return DataStore.getBool(PROMO);
    }

    public static void SetPromotionStatus(bool inValue) {
        DataStore.setBool(PROMO, inValue);
    }
    
    // Earned Stars/Objectives
    //----------------------------------------------------
    public static void SetEarnedStars(int earnedStars) {
        DataStore.setInt(EARNED_STARS, earnedStars);
    }

    public static int GetEarnedStars() {
        if (DataStore.hasKey(EARNED_STARS)) {
            return DataStore.getInt(EARNED_STARS);
        }

        // set to 0 by default.
        return 0;
    }

    public static void SetEarnedObjectives(int earnedObjectives) {
        DataStore.setInt(EARNED_OBJECTIVES, earnedObjectives);
    }

    public static int GetEarnedObjectives() {
        if (DataStore.hasKey(EARNED_OBJECTIVES)) {
            return DataStore.getInt(EARNED_OBJECTIVES);
        }

        // set to 0 by default.
        return 0;
    }
    
}
