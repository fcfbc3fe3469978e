using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

public class WelralinUtils
{
	public static T DeserializeTextAsset<T>(string path)
	{
		TextAsset textAsset = Resources.Load<TextAsset>(path);
		XmlSerializer serializer = new XmlSerializer(typeof(T));

		// The elements a type does not declare are kept by the object they were read into; afterwards they are put
		// back beside that object's XmlNode members, in one parent element, so that code walking a node's ParentNode
		// finds its sibling elements (the serializer hands an XmlNode member over without its parent).
		Dictionary<object, List<XmlElement>> unknownElements = new Dictionary<object, List<XmlElement>>();
		serializer.UnknownElement += delegate(object sender, XmlElementEventArgs e)
		{
			if (!unknownElements.ContainsKey(e.ObjectBeingDeserialized))
				unknownElements[e.ObjectBeingDeserialized] = new List<XmlElement>();
			unknownElements[e.ObjectBeingDeserialized].Add(e.Element);
		};

		T result;
		using (StringReader reader = new StringReader(textAsset.text))
		{
			result = (T)serializer.Deserialize(reader);
		}

		foreach (KeyValuePair<object, List<XmlElement>> pair in unknownElements)
		{
			foreach (FieldInfo field in pair.Key.GetType().GetFields())
			{
				XmlNode node = field.GetValue(pair.Key) as XmlNode;
				if (node == null || node.ParentNode != null)
					continue;
				XmlElement parent = node.OwnerDocument.CreateElement(field.Name);
				parent.AppendChild(node);
				foreach (XmlElement element in pair.Value)
					parent.AppendChild(parent.OwnerDocument.ImportNode(element, true));
			}
		}
		return result;
	}

	public static float Remap(float value, float fromMin, float fromMax, float toMin, float toMax)
	{
		return toMin + (value - fromMin) / (fromMax - fromMin) * (toMax - toMin);
	}

	public static string TimeFormatSecondsToMinutesSeconds(float seconds)
	{
		int wholeSeconds = Mathf.FloorToInt(seconds);
		return (wholeSeconds / 60) + ":" + (wholeSeconds % 60).ToString("00");
	}
}
