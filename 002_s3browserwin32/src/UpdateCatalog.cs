/*
 * Holds a list of entries and converts it between XML and text. Load parses only those direct
 * children of the root that carry one element name. ToText wraps each entry's Describe output in
 * fixed opening and closing text.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

public class UpdateCatalog
{
	private List<FileEntry> entries = new List<FileEntry>();

	public FileEntry[] Entries
	{
		get
		{
			// Copies the list to an array, so callers receive a snapshot.
			return entries.ToArray();
		}
	}

	public void Add(FileEntry entry)
	{
		lock (entries)
		{
			entries.Add(entry);
		}
	}

	public static UpdateCatalog Load(Stream stream)
	{
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.XmlResolver = null;
		xmlDocument.Load(stream);
		UpdateCatalog catalog = new UpdateCatalog();
		foreach (XmlNode xmlNode in xmlDocument.DocumentElement.ChildNodes)
		{
			if (StringTable.a(105953) == xmlNode.Name)
			{
				catalog.Add(FileEntry.Parse(xmlNode));
			}
		}
		return catalog;
	}

	public string ToText()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(StringTable.a(105956));
		lock (entries)
		{
			foreach (FileEntry item in entries)
			{
				stringBuilder.Append(item.Describe());
			}
		}
		stringBuilder.Append(StringTable.a(105731));
		return stringBuilder.ToString();
	}
}
