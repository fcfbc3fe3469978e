/*
 * XML shapes for achievements and leaderboard ids. The achievements lookup is not read from XML,
 * so Init must build it after deserialization. Init keys each achievement by its ID, which is the
 * Android id.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlType("all_achievements")]
[XmlInclude(typeof(AchievementVO))]
public class AchievementsVO
{
    [XmlArray("achievements")]
    [XmlArrayItem("achievement")]
    public List<AchievementVO> achievementVOS;
    [XmlIgnore]
    public Dictionary<string, AchievementVO> achievements;

    public void Init()
    {
        achievements = new Dictionary<string, AchievementVO>();
        foreach (AchievementVO achievement in achievementVOS)
        {
            // Two achievements with the same Android id make Add throw ArgumentException, and a
            // null id throws ArgumentNullException.
            achievements.Add(achievement.ID, achievement);
        }
    }
}

[XmlType("achievement")]
public class AchievementVO
{
    [XmlAttribute("name")]
    public string name;
    [XmlAttribute("id")]
    public string id;
    [XmlAttribute("ios")]
    public string iosID;
    [XmlAttribute("android")]
    public string androidID;

    /// <summary>
    /// Reads and writes androidID.
    /// </summary>
    public string ID
    {
        get { return androidID; }
        set { androidID = value; }
    }
}

[XmlType("leaderboard")]
public class LeaderboardVO
{
    [XmlAttribute("ios")]
    public string iosID;
    [XmlAttribute("android")]
    public string androidID;
}
