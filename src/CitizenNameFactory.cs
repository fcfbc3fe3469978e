/*
 * Hands out random citizen names built from lists loaded from XML, and records every full name the
 * unique getters return so that none is given twice. Instance creates a hidden GameObject on first
 * use; its Awake loads the data and resets the static tracking collections, and the name methods
 * depend on that having run.
 */
using System.Collections.Generic;
using UnityEngine;

public class CitizenNameFactory : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every instance and reset only when some instance's Awake runs.
    /// </summary>
    public static List<string> uniqueNamesInUse;

    private static Dictionary<string, int> namesInUseCount = new Dictionary<string, int>();
    
    private CitizenNamesVO citizenNamesVO;
    private static CitizenNameFactory instance;
    
    /// <summary>
    /// Returns an empty list whose capacity is numNames; no names are added.
    /// </summary>
    public static List<string> GetRandomNames(int numNames)
    {
        List<string> nameList = new List<string>(numNames);
        
        return nameList;
    }
    
    /// <summary>
    /// AddComponent runs Awake immediately, so the returned object already has its data loaded.
    /// </summary>
    public static CitizenNameFactory Instance
    {
        get
        {
            if (instance == null)
            {
                instance =
                    new GameObject("__CitizenNameFactory").AddComponent(typeof (CitizenNameFactory)) as
                        CitizenNameFactory;
            }

            return instance;
        }
    }

    void Awake()
    {
        LoadXML();
        InitializeCollections();
    }

    void LoadXML()
    {
        citizenNamesVO = WelralinUtils.DeserializeTextAsset<CitizenNamesVO>("Config/CitizenNameData");
    }

    void InitializeCollections()
    {
        // Replaces the collections rather than clearing them, which drops any names handed out
        // before.
        uniqueNamesInUse = new List<string>();
        namesInUseCount = new Dictionary<string, int>();
    }

    public string GetUniqueMaleName()
    {
        string fullName = string.Empty;
        
        string firstName = string.Empty;
        string lastName = string.Empty;
        
        // Draws a first and last name until the pair is not in use. With 2 male first names and 3
        // last names only 6 names exist, and the loop has no other exit, so it returns only while
        // some pair is still free.
        while (true)
        {
            firstName = GetNameFromList(citizenNamesVO.firstNamesMale);
            lastName = GetNameFromList(citizenNamesVO.lastNames);

            fullName = firstName + " " + lastName;
            
            if (!uniqueNamesInUse.Contains(fullName))
            {
                break;
            }
        }
        
        // Add to unique names in use
        uniqueNamesInUse.Add(fullName);
        
        return fullName;
    }
    
    public string GetUniqueFemaleName()
    {
        string fullName = string.Empty;
        
        string firstName = string.Empty;
        string lastName = string.Empty;
        
        while (true)
        {
            firstName = GetNameFromList(citizenNamesVO.firstNamesFemale);
            lastName = GetNameFromList(citizenNamesVO.lastNames);

            fullName = firstName + " " + lastName;
            
            if (!uniqueNamesInUse.Contains(fullName))
            {
                break;
            }
        }
        
        // Add to unique names in use
        uniqueNamesInUse.Add(fullName);
        
        return fullName;
    }

    public string GetNameFromList(List<string> inNameList)
    {
        // The int Random.Range excludes its upper bound, so any index from 0 to Count - 1 can be
        // picked; an empty list throws.
        return inNameList[Random.Range(0, inNameList.Count)];
    }
    
    public string GetUniqueNeutralName()
    {
        string fullName = string.Empty;
        
        string firstName = string.Empty;
        string lastName = string.Empty;

        // Range(0, 2) yields 0 or 1, and 0 picks the male list. The choice is made once, before
        // the retry loop.
        bool isMale = ((Random.Range(0,2)%2)==0) ? true : false;
        
        while (true)
        {
            if (isMale)
            {
                firstName = GetNameFromList(citizenNamesVO.firstNamesMale);
            }
            else
            {
                firstName = GetNameFromList(citizenNamesVO.firstNamesFemale);
            }
            
            lastName = GetNameFromList(citizenNamesVO.lastNames);

            fullName = firstName + " " + lastName;
            
            if (!uniqueNamesInUse.Contains(fullName))
            {
                break;
            }
        }
        
        // Add to unique names in use
        uniqueNamesInUse.Add(fullName);
        
        return fullName;
    }

    public string GetRandomName()
    {
        if(uniqueNamesInUse == null)
            uniqueNamesInUse = new List<string>();
        
        // Returns a fixed literal and does not record it in uniqueNamesInUse.
        return "Leeroy Jenkins";
    }
    
    public string GetRandomGuyName()
    {
        if(uniqueNamesInUse == null)
            uniqueNamesInUse = new List<string>();
        
        return null;
    }
    
    public int GetUniqueNamesInUseCount()
    {
        // Throws if neither Awake nor GetRandomName has created the list yet.
        return uniqueNamesInUse.Count;
    }
}
