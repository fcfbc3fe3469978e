/*
 * Keeps a master list of every citizen spawned and a second list of the citizens that are active,
 * meaning not captured. StartLevel copies the master list into the active list, CaptureCitizen
 * takes a citizen out of it, and ReturnCitizen puts one back, so comparing the two counts tells
 * whether everyone is present. Instance finds the scene's manager, or builds one, the first time
 * it is asked. Both lists are created in Awake, so no citizen can be created or captured before
 * that has run.
 */
using UnityEngine;
using System.Collections.Generic;
public class CitizenManager : MonoBehaviour 
{

    private List<Citizen> citizens;  //dont store citizen gameobjects
	private List<Citizen> activeCitizens;
    public List<GameObject> citizenPrefabs;
	private static CitizenManager instance;
    /// <summary>
    /// Several methods share these two fields as loop counters, so one loop must finish before
    /// another starts.
    /// </summary>
    private int i;  //for forloops
    private int len;

	public static CitizenManager Instance
	{
		get
		{
			if(!instance)
			{
				instance = FindObjectOfType(typeof(CitizenManager)) as CitizenManager;
				if(!instance)
				{
					GameObject obj = new GameObject();
					obj.name = "CitizenManagerContainer";
					// AddComponent runs Awake at once on an active object, so the lists of a
					// manager built here exist before Instance returns.
					instance = obj.AddComponent(typeof(CitizenManager)) as CitizenManager;
				}
			}
			return instance;
		}
	}
	
	public void Awake()
	{
		InitializeCitizenLists();
	}

    public void Start () 
	{
    }
	
	private void InitializeCitizenLists()
	{
		citizens = new List<Citizen>();
		activeCitizens = new List<Citizen>();
	}
	
	public void OnEnable() 
    {
    }
	
	public void OnDisable()
	{
	}
	
    public Citizen CreateNewCitizen(Transform spawnAtTransform)
    {
        Citizen _citizen = SpawnRandomCitizen(spawnAtTransform);
        // A new citizen joins only the master list and does not become active until StartLevel
        // runs.
        citizens.Add(_citizen);
        return _citizen;
    }
	
    public Citizen SpawnRandomCitizen(Transform spawnAtTransform)
    {
        GameObject g = (GameObject)Instantiate(GetRandomCitizenPrefab(), spawnAtTransform.position, spawnAtTransform.rotation);
        Citizen c = g.GetComponent<Citizen>();
        return c;
    }
	
    public GameObject GetRandomCitizenPrefab()
    {
        // The upper bound of the int overload of Random.Range is exclusive, so with 3 prefabs the
        // index is 0, 1 or 2; an empty list throws.
        return citizenPrefabs[Random.Range(0, citizenPrefabs.Count)];
    }
	
	public void StartLevel()
    {
        // Rebuilding from the master list brings every captured citizen back into the active list.
        activeCitizens.Clear();
        len = citizens.Count;
        for(i = 0; i < len; i++)
            activeCitizens.Add(citizens[i]);
	}
	
	public bool GetAreAllCitizensPresent()
	{
        Debug.Log("citizens count: " + citizens.Count + ", activeCitizens.Count: " + activeCitizens.Count);
            // For example, with 5 citizens and 1 captured, 5 is compared with 4 and the result is
            // false.
            return (citizens.Count == activeCitizens.Count);
	}
	
	public uint CitizenCount()
	{
		return (uint)citizens.Count;
	}
	
	public void RestartLevel()
	{
		StartLevel();
	}

    public void Step()
    {
    }
	
	public void CaptureCitizen(Citizen citizen)
    {
        len = activeCitizens.Count;
        for(i = 0; i < len; i++ )
        {
            // Only an active citizen can be captured. The loop stops right after Remove because
            // the list has shrunk and len no longer matches its count.
            if(activeCitizens[i] == citizen )
            {
				citizen.StartCapture();
                activeCitizens.Remove(citizen);
                break;
            }
        }
    }
	
	public void ReturnCitizen(Citizen citizen)
    {
        len = activeCitizens.Count;
        // The Contains check keeps a citizen from being added twice and from being told to stop a
        // capture it is not in.
        if(!activeCitizens.Contains(citizen))
        {
			citizen.StopCapture();
            activeCitizens.Add(citizen);
        }
    }
	
    public void SendCitizensToHeading()
    {
        len = activeCitizens.Count;
        for(i = 0; i < len; i++ )
        {
        }
    }
	
	public void SendCitizensOutside()
	{
	}
	
	public void SendCitizensInside()
	{
	}
	
	public int ActiveCitizenCount
	{
		get
		{
			return activeCitizens.Count;
		}
	}
}
