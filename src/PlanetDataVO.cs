/*
 * Describes one planet as read from XML and carries its runtime state: the playable flag, resolved
 * connections and score. Galaxy.Initialize sets sectorId and sectorName first and then calls Init,
 * which reads the stored unlock and the saved high score. The high score is kept in PlayerPrefs
 * under a fixed prefix followed by the planet id. Writing CanPlay sends the new unlock state
 * straight to GameDataManager.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlType("planet")]
[System.Serializable]
public class PlanetDataVO
{
	[XmlAttribute("id")]
	public string id;
	/// <summary>
	/// Not from XML; Galaxy.Initialize copies these from the parent sector.
	/// </summary>
	public string sectorId,sectorName;
	[XmlAttribute("name")]
	public string name;
    [XmlElement("description")]
    public string description;
    [XmlElement("available")]
    public bool available;
	[XmlAttribute("promo")]
	public bool promo;
    
    [XmlArray("objectives")]
    [XmlArrayItem("objective")]
    public List<ObjectiveVO> objectives = new List<ObjectiveVO>();

    [XmlArray("connections")]
	[XmlArrayItem("connection")]
	public List<string> connection_strings;
    /// <summary>
    /// Filled from connection_strings by Galaxy.Initialize; entries can be null.
    /// </summary>
    [XmlIgnore]
    public List<PlanetDataVO> connections = new List<PlanetDataVO>();

    [XmlArray("score-targets")]
    [XmlArrayItem("score-target")]
    public List<ScoreTargetVO> scoreTargets = new List<ScoreTargetVO>();

    [XmlElement("type")]
    public string type;
	[XmlElement("scene")]
	public string scene;

    public PlanetScoreVO planetScore = new PlanetScoreVO();

    /// <summary>
    /// Key prefix: a planet with id p03 stores its score under planetPlayerHighScore_p03.
    /// </summary>
    public static string PLANET_PLAYERHIGHSCORE = "planetPlayerHighScore_";
	/// <summary>
	/// Public field. Writing it directly, as Init does, skips the GameDataManager write that the
	/// CanPlay setter makes.
	/// </summary>
	public bool canPlay;
    public bool hasDrawn = true;

    public bool CanPlay
    {
        get { return canPlay; }
        set { 
            canPlay = value;
			GameDataManager.SetPlanetUnlock(sectorId, id, canPlay);
        }
    }

    //test only
    public void ScorePlayerPrefsUnitTest()
    {
        if (!PlayerPrefs.HasKey(PLANET_PLAYERHIGHSCORE + id))
        {
            uint testScore = (uint)UnityEngine.Random.Range(0, 1000000);
            Debug.Log("Setting planet " + id + "highscore to " + testScore);
            planetScore.PlanetHighScore = testScore;
            SetScoreSavedData();
            GetScoreSavedData();
            Debug.Log("Planet " + id + " current highscore is now " + planetScore.PlanetHighScore);

            Debug.Log("Setting planet " + id + "highscore to 0");
            planetScore.PlanetHighScore = 0;
            Debug.Log("Planet " + id + " current highscore is now " + planetScore.PlanetHighScore);
            GetScoreSavedData();
            Debug.Log("After getting planet highscore from PlayerPrefs, planet " + id + " highscore is " + planetScore.PlanetHighScore);
        }
        else
        {
            Debug.Log("Deleting key this time");
            PlayerPrefs.DeleteKey(PLANET_PLAYERHIGHSCORE + id);
        }
    }

	public void Init()
	{
		canPlay = GameDataManager.GetPlanetUnlock(sectorId, id);
        GetScoreSavedData();
	}
	
	public void  SetScoreSavedData()
	{
        // Unchecked cast: a score above int.MaxValue is stored as a negative int, and the uint
        // cast in GetScoreSavedData restores the same value.
        int toInt = (int)planetScore.PlanetHighScore;

        PlayerPrefs.SetInt(PLANET_PLAYERHIGHSCORE + id, toInt);
	}

	public void GetScoreSavedData()
	{
        // A missing key reads as 0 from PlayerPrefs.GetInt.
        planetScore.PlanetHighScore = (uint)PlayerPrefs.GetInt(PLANET_PLAYERHIGHSCORE + id);
    }

    public override string ToString ()
    {
        return "id: " + id + ", sectorId: " + sectorId + ", name: " + name + ", connections.Count: " + connections.Count;
    }

    public string NumericID
    {
        get
        {
            // Drops the first three characters, so "xyz07" gives "07". An id shorter than three
            // characters throws ArgumentOutOfRangeException.
            string numeralOnly = id.Remove(0, 3);
            return numeralOnly;
        }
    }
}
