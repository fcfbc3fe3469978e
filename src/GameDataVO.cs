/*
 * Defines XML-serializable value objects for the game's static data, rooted at a gamedata element
 * holding gameplay settings, score bonuses, galaxy sectors, weapons, currency, items, enemies,
 * achievements, leaderboard and tips. Each field is bound to the element name in its attribute, so
 * changing an attribute string changes which XML element is read.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

[XmlInclude (typeof(SectorDataVO))]
[XmlInclude (typeof(AllWeaponsDataVO))]
[XmlInclude (typeof(GameplaySettingsParameters))]
[XmlRoot(ElementName = "gamedata")]
public class GameDataVO
{
	[XmlElement("gameplay_data")]
	public GameplaySettingsParameters gameParameters;

	[XmlElement("score_data")]
	public ScoreDataVO scoreData;
	
	[XmlElement("galaxy_data")]
	public GalaxyDataVO galaxy;

	[XmlElement("weapon_data")]
	public AllWeaponsDataVO allWeapons;

	[XmlElement("game_currency")]
	public AllGameCurrencyData gameCurrency;

	[XmlElement("all_game_items")]
	public AllGameItemsData gameItems;

	/// <summary>
	/// Read as an enemies wrapper element containing one enemy element per entry.
	/// </summary>
	[XmlArray("enemies")]
	[XmlArrayItem("enemy")]
	public List<EnemyDetails> enemies;

	[XmlElement("all_achievements")]
	public AchievementsVO allAchievements;

    [XmlElement("leaderboard")]
    public LeaderboardVO leaderboard;

	[XmlArray("tips")]
	[XmlArrayItem("tip")]
	public List<string> tips;
}

[XmlType("gameplay_data")]
public class GameplaySettingsParameters
{
	[XmlElement("level_cooldowntime")]
	public float levelCooldown;
	
	[XmlElement("sectormap_showallplanets")]
	public bool sectorMap_ShowAllPlanets;
}

[XmlInclude (typeof(ComboDataVO))]
[XmlType("score_data")]
public class ScoreDataVO
{
	[XmlElement("combo_data")]
	public ComboDataVO comboData;
	
	[XmlElement("health_bonus")]
	public uint healthBonus;

	[XmlElement("citizen_bonus")]
	public uint citizenBonus;

	[XmlElement("time_bonus")]
	public uint timeBonus;
}

[XmlType("combo_data")]
public class ComboDataVO
{
	[XmlElement("combo_point_value")]
	public int comboPointValue;
	
	[XmlElement("combo_timeout")]
	public int comboTimeout;
	
	[XmlElement("combo_max")]
	public int comboMax;
}

[XmlInclude (typeof(SectorDataVO))]
[XmlType("galaxy_data")]
public class GalaxyDataVO
{
	[XmlArray("sectors")]
	[XmlArrayItem("sector")]
	public List<SectorDataVO> tempSectorList;
	
	/// <summary>
	/// The serializer skips this dictionary, so after deserialization it stays empty until other
	/// code fills it.
	/// </summary>
	[XmlIgnore()]
	public Dictionary<string, SectorDataVO> sectors = new Dictionary<string, SectorDataVO>();
	
	[XmlElement("default_planet")]
	public string defaultPlanet;

}
