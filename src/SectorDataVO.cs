/*
 * XML shape of one sector: id and name attributes, a ppref_id element and a list of planet
 * elements.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlInclude(typeof(PlanetDataVO))]
[XmlType("sector")]
public class SectorDataVO 
{
	[XmlAttribute("id")]
	public string id;
	[XmlAttribute("name")]
	public string name;
    [XmlElement("ppref_id")]
    public string playerPrefId; // playerpref id
    [XmlArray("planets")]
    [XmlArrayItem("planet")]
	public List<PlanetDataVO> tempPlanetList;
	/// <summary>
	/// Not read from XML; Galaxy.Initialize fills it from tempPlanetList, keyed by planet id.
	/// </summary>
	[XmlIgnore]
	public Dictionary<string, PlanetDataVO> planets = new Dictionary<string, PlanetDataVO>();
}
