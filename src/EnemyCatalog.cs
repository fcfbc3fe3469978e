/*
 * Tracks which enemy types the player has met. At construction it loads a "|"-separated list of
 * type names from saved game data, and during gameplay it listens for newly deployed types. The
 * first sighting of a type appends it to the saved string, records it, and raises OnNewEnemyFound
 * with that type's details, which ProcessConfigData must have loaded first. The last catalog
 * constructed becomes Instance, and level start and completion add and remove the wave listener.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyCatalog
{
	public delegate void OnNewEnemyFoundHandler(EnemyBehavior.EnemyType enemyType, EnemyDetails enemyDetails);
	public static OnNewEnemyFoundHandler OnNewEnemyFound;

	private List<EnemyBehavior.EnemyType> enemyTypes;
	/// <summary>
	/// Mirrors the saved string, so appending here and saving keeps the two in step.
	/// </summary>
	private string foundEnemyTypes;
	private Dictionary<string, EnemyBehavior.EnemyType> enemyDictionary;
	private Dictionary<string, EnemyDetails> enemyDetails;


	private static EnemyCatalog instance;
	public static EnemyCatalog Instance { 
		get { 
			return instance; 
		} 
	}


	#region Init
	public EnemyCatalog() {
		enemyTypes = new List<EnemyBehavior.EnemyType>();
		foundEnemyTypes = string.Empty;

		// Saved names are enum names, because new finds are stored with ToString. An enum value
		// missing here is dropped with an error when the save is loaded again.
		enemyDictionary = new Dictionary<string, EnemyBehavior.EnemyType>{
			{"LilChip", EnemyBehavior.EnemyType.LilChip},
			{"LilChip2", EnemyBehavior.EnemyType.LilChip2},

			{"Peaboty", EnemyBehavior.EnemyType.Peaboty},
			{"Peaboty2", EnemyBehavior.EnemyType.Peaboty2},

			{"PunkRockit", EnemyBehavior.EnemyType.PunkRockit},
			{"Ray", EnemyBehavior.EnemyType.Ray},
			{"Scrambles", EnemyBehavior.EnemyType.Scrambles},

			{"Spinston", EnemyBehavior.EnemyType.Spinston},
			{"Spinston2", EnemyBehavior.EnemyType.Spinston2},

			{"Zippy", EnemyBehavior.EnemyType.Zippy}

		};

		enemyDetails = new Dictionary<string, EnemyDetails> ();

		// Assigned on every construction, so the most recent catalog wins.
		instance = this;

		foundEnemyTypes = GameDataManager.GetFoundEnemyTypes();

		// An empty save is skipped, since Split on an empty string yields one empty name, which
		// would log a lookup error.
		if (foundEnemyTypes.Length > 0) {
			ParseEnemyTypes(foundEnemyTypes);
		}


		// The catalog stays subscribed to these static events, which keep it referenced.
		PRINORIA_GameController.OnGameplayStart += BeginLevel;
		PRINORIA_GameController.OnLevelComplete += EndLevel;



	}

	private void ParseEnemyTypes(string enemyTypesDataString) {

		// "LilChip|Zippy" yields two entries. Unknown names are logged and skipped, and a repeated
		// name is added twice.
		string[] enemyTypesArray = enemyTypesDataString.Split('|');

		foreach (string enemyTypeName in enemyTypesArray) {

			if (enemyDictionary.ContainsKey(enemyTypeName)) {
				enemyTypes.Add(enemyDictionary[enemyTypeName]);
			}else{
				Debug.LogError("Type: " + enemyTypeName + " not found in EnemyCatalog's enemyDictionary!");
			}
		}
	}


	public void ProcessConfigData(List<EnemyDetails> enemies) {
		for(int i=0; i<enemies.Count; ++i) {
			EnemyDetails ed = enemies[i];
			// Dictionary.Add throws on a repeated id. Ids must equal the enum names, because
			// lookups use enemyType.ToString().
			enemyDetails.Add(ed.id, ed);
		}
	}

	public bool GetIsNewType(EnemyBehavior.EnemyType inEnemyType) {
		return !enemyTypes.Contains(inEnemyType);
	}
	#endregion


	#region Notifications
	private void BeginLevel() {
		MinorWave.OnNewEnemyFound += HandleOnNewEnemyTypeDeployed;
	}

	private void EndLevel() {
		MinorWave.OnNewEnemyFound -= HandleOnNewEnemyTypeDeployed;
	}

	private void HandleOnNewEnemyTypeDeployed (EnemyBehavior.EnemyType inEnemyType)
	{
		Debug.Log("HandleOnNewEnemyTypeDeployed: inEnemyType: " + inEnemyType);

		EnemyBehavior.EnemyType enemyType = inEnemyType;

		// player has not fought this enemy before, game will pause and open codex at some point to Invader page
		if (!enemyTypes.Contains(inEnemyType)) {
			Debug.Log("Player just discovered " + inEnemyType + " for the first time!");

			// The separator goes in only after the first entry: a first find gives "Zippy", and a
			// second gives "Zippy|Ray".
			if (enemyTypes.Count > 0) {
				foundEnemyTypes += "|" + inEnemyType.ToString();
			}else{
				foundEnemyTypes += inEnemyType.ToString();
			}

			enemyTypes.Add(inEnemyType);
			GameDataManager.UpdateFoundEnemyTypes(foundEnemyTypes);

			// Throws KeyNotFoundException if no config entry has this id. By then the find has
			// already been saved.
			EnemyDetails ed = enemyDetails[enemyType.ToString()];

			// notify reveal to do its stuff (animation, UI, pause)
			if (OnNewEnemyFound != null)
				OnNewEnemyFound(enemyType, ed);
		}
	}
	#endregion


	#region Debug
	/// <summary>
	/// Raises the reveal notice without checking or saving whether the type was already found.
	/// </summary>
	public void ForceShowCodex(EnemyBehavior.EnemyType inEnemyType) {
		EnemyBehavior.EnemyType enemyType = inEnemyType;
		EnemyDetails ed = enemyDetails[enemyType.ToString()];
		
		// notify reveal to do its stuff (animation, UI, pause)
		if (OnNewEnemyFound != null)
			OnNewEnemyFound(enemyType, ed);
	}
	#endregion
}
