/*
 * Keeps AuthEntry items cached in memory and stored as an XML file in the settings folder.
 * Serialize and Deserialize convert between entries and XML text, one entry per child of the root
 * element. Load reads the file only while the cache is empty; Save replaces the cache and rewrites
 * the file.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

public static class ItemStore
{
	/// <summary>
	/// Null until the first Load or Save call.
	/// </summary>
	private static List<AuthEntry> entries;
	private static string FilePath
	{
		get
		{
			return LongPathFileSystem.ResolveRelativePath(XmlSettingsBase.SettingsFolder, StringTable.a(44599));
		}
	}

	public static string Serialize(AuthEntry[] items)
	{
		StringBuilder builder = new StringBuilder();
		builder.Append(StringTable.a(44603));
		for (int i = 0; i < items.Length; i++)
		{
			builder.Append(items[i].ToXml());
		}

		builder.Append(StringTable.a(44630));
		return builder.ToString();
	}

	public static AuthEntry[] Deserialize(string xml)
	{
		List<AuthEntry> result = null;
		XmlDocument document = new XmlDocument();
		// With no resolver, external entities and DTDs are not fetched while parsing.
		document.XmlResolver = null;
		document.LoadXml(xml);
		result = new List<AuthEntry>();
		if (!document.DocumentElement.HasChildNodes)
		{
			return result.ToArray();
		}

		foreach (XmlNode node in document.DocumentElement)
		{
			result.Add(AuthEntry.FromXml(node));
		}

		return result.ToArray();
	}

	public static AuthEntry[] Load()
	{
		if (entries == null)
		{
			if (File.Exists(FilePath))
			{
				entries = new List<AuthEntry>(Deserialize(File.ReadAllText(FilePath)));
			}
			else
			{
				entries = new List<AuthEntry>();
			}
		}

		// ToArray returns a copy, so callers editing the array leave the cache unchanged.
		return entries.ToArray();
	}

	public static void Save(AuthEntry[] items)
	{
		entries = new List<AuthEntry>(items);
		File.WriteAllText(FilePath, Serialize(items));
	}
}
