/*
 * Describes one update entry and maps it to and from XML. Parse fills fields from optional child
 * elements and leaves -1 or DateTime.MinValue where an element is missing. ToText treats those
 * same values as absent and writes nothing for them.
 */
using System;
using System.Globalization;
using System.Security;
using System.Text;
using System.Xml;

public class UpdateEntry
{
	public string Name;

	public string Path;

	public string State;

	/// <summary>
	/// True only when State equals one exact string, so any other State text reads as not enabled.
	/// Setting the property replaces State with one of two fixed strings.
	/// </summary>
	public bool IsEnabled
	{
		get
		{
			return StringTable.a(36476) == State;
		}
		set
		{
			State = ((!value) ? StringTable.a(36453) : StringTable.a(36476));
		}
	}

	public long Version = -1L;

	public DateTime VersionDate = DateTime.MinValue;

	public long Revision = -1L;

	public DateTime RevisionDate = DateTime.MinValue;

	public long Size = -1L;

	public long Length = -1L;

	public static UpdateEntry Parse(XmlNode node)
	{
		UpdateEntry entry = new UpdateEntry();
		if (node[StringTable.a(37223)] != null)
		{
			entry.Name = node[StringTable.a(37223)].InnerText;
		}
		if (node[StringTable.a(26404)] != null)
		{
			entry.Path = node[StringTable.a(26404)].InnerText;
		}
		if (node[StringTable.a(56849)] != null)
		{
			entry.State = node[StringTable.a(56849)].InnerText;
		}
		if (node[StringTable.a(64112)] != null)
		{
			if (node[StringTable.a(64112)][StringTable.a(54614)] != null)
			{
				// long.Parse throws on text that is not an integer, so one malformed value makes
				// the whole Parse fail instead of keeping the default.
				entry.Version = long.Parse(node[StringTable.a(64112)][StringTable.a(54614)].InnerText);
			}
			if (node[StringTable.a(64112)][StringTable.a(34383)] != null)
			{
				// Invariant culture makes the result independent of the machine's locale.
				// AdjustToUniversal converts a time that carries an offset to UTC.
				entry.VersionDate = DateTime.Parse(node[StringTable.a(64112)][StringTable.a(34383)].InnerText, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
			}
		}
		if (node[StringTable.a(39921)] != null)
		{
			if (node[StringTable.a(39921)][StringTable.a(54614)] != null)
			{
				entry.Revision = long.Parse(node[StringTable.a(39921)][StringTable.a(54614)].InnerText);
			}
			if (node[StringTable.a(39921)][StringTable.a(34383)] != null)
			{
				entry.RevisionDate = DateTime.Parse(node[StringTable.a(39921)][StringTable.a(34383)].InnerText, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
			}
		}
		// Size and Length read the same inner element name from inside two different outer
		// elements.
		XmlNode xmlNode = node[StringTable.a(106449)];
		if (xmlNode != null)
		{
			XmlNode xmlNode2 = xmlNode[StringTable.a(106493)];
			if (xmlNode2 != null)
			{
				entry.Size = long.Parse(xmlNode2.InnerText);
			}
		}
		XmlNode xmlNode3 = node[StringTable.a(106254)];
		if (xmlNode3 != null)
		{
			XmlNode xmlNode4 = xmlNode3[StringTable.a(106493)];
			if (xmlNode4 != null)
			{
				entry.Length = long.Parse(xmlNode4.InnerText);
			}
		}
		return entry;
	}

	/// <summary>
	/// Builds the XML text by string formatting; text values are escaped before insertion.
	/// </summary>
	public string ToText()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(StringTable.a(106339));
		stringBuilder.AppendFormat(StringTable.a(37248), SecurityElement.Escape(Name));
		stringBuilder.AppendFormat(StringTable.a(106328), SecurityElement.Escape(Path));
		stringBuilder.AppendFormat(StringTable.a(26545), SecurityElement.Escape(State));
		// Version takes precedence over VersionDate. For example, Version 3 writes only the
		// number, while Version -1 with a set VersionDate writes only the formatted date. Revision
		// and RevisionDate below follow the same rule.
		if (-1 != Version)
		{
			stringBuilder.AppendFormat(StringTable.a(106340), Version);
			stringBuilder.Append(StringTable.a(106282));
		}
		else if (DateTime.MinValue != VersionDate)
		{
			stringBuilder.AppendFormat(StringTable.a(106119), DateFormatter.f(VersionDate));
			stringBuilder.Append(StringTable.a(106282));
		}
		if (-1 != Revision)
		{
			stringBuilder.AppendFormat(StringTable.a(106146), Revision);
		}
		else if (DateTime.MinValue != RevisionDate)
		{
			stringBuilder.AppendFormat(StringTable.a(106200), DateFormatter.f(RevisionDate));
		}
		if (-1 != Size)
		{
			stringBuilder.AppendFormat(StringTable.a(106230), Size);
			stringBuilder.Append(StringTable.a(106036));
		}
		if (-1 != Length)
		{
			stringBuilder.AppendFormat(StringTable.a(105865), Length);
		}
		stringBuilder.Append(StringTable.a(105961));
		return stringBuilder.ToString();
	}
}
