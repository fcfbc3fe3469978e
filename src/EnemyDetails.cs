/*
 * XML shape of one enemy entry: id and display order as attributes, and name, type, description,
 * health, reward and card image path as child elements.
 */
using System.Xml.Serialization;

[XmlType("enemy")]
public class EnemyDetails  
{
	[XmlAttribute("id")]
	public string id;
	[XmlAttribute("order")]
	public int order;
	[XmlElement("name")]
	public string name;
	[XmlElement("type")]
	public string type;
	[XmlElement("description")]
	public string description;
	[XmlElement("health")]
	public int health;
	[XmlElement("reward")]
	public int reward;
	[XmlElement("front_card_path")]
	public string frontCardPath;

}
