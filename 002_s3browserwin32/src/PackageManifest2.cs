/*
 * Reads a package description from an XML stream, filling name, version, author and an info list
 * from the root's child elements.
 */
using System;
using System.IO;
using System.Xml;

public class ResponseParser
{
	public String Name;
	public String Version;
	public String Author;

	public ItemList2 Info;

	public ResponseParser(Stream input)
	{
		XmlDocument document = new XmlDocument();
		// With no resolver, the load does not fetch external DTDs or entities.
		document.XmlResolver = null;
		document.Load(input);
		XmlNode root = document[StringTable.a(118864)];
		// A missing root element throws, and the message includes the whole parsed XML.
		if (root == null || root.ChildNodes == null)
		{
			throw new InvalidDataException(StringTable.a(120718) + document.InnerXml);
		}
		// Fields whose elements are absent stay null, and a later duplicate element overwrites an
		// earlier one.
		foreach (XmlNode child in root.ChildNodes)
		{
			if (StringTable.a(119004) == child.Name)
			{
				this.Name = child.InnerText;
			}
			else if (StringTable.a(56849) == child.Name)
			{
				this.Version = child.InnerText;
			}
			else if (StringTable.a(118883) == child.Name)
			{
				this.Author = child.InnerText;
			}
			else if (StringTable.a(118904) == child.Name)
			{
				this.Info = new ItemList2(child);
			}
		}
	}
}
