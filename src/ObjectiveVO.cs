/*
 * XML shapes for a planet's objectives and score targets. An objective keeps its value element as
 * a raw XmlNode to be interpreted elsewhere. A score target pairs the tier attribute, held in the
 * type field, with the value to reach.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

[XmlType("objective")]
public class ObjectiveVO
{
    [XmlAttribute("type")]
    public string type;
    [XmlAttribute("title")]
    public string title;
    [XmlElement("description")]
    public string description;
    [XmlElement("reward")]
    public int reward;
    [XmlElement("value")]
    public XmlNode objectiveData;
    [XmlElement("skip-cost")]
    public int skipCost;
}

[XmlType("score-target")]
public class ScoreTargetVO
{
    [XmlAttribute("tier")]
    public int type;
    [XmlElement("value")]
    public int value;
}
