/*
 * XML shape of the name data: a citizen_names root holding three lists of name elements, for male
 * first, female first and last names.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

[XmlRoot(ElementName = "citizen_names")]
public class CitizenNamesVO
{
    [XmlArray("first_names_male")]
    [XmlArrayItem("name")]
    public List<string> firstNamesMale;
    
    [XmlArray("first_names_female")]
    [XmlArrayItem("name")]
    public List<string> firstNamesFemale;
    
    [XmlArray("last_names")]
    [XmlArrayItem("name")]
    public List<string> lastNames;
}
