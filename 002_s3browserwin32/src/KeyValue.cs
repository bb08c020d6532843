/*
 * Holds one name/value pair and converts it to and from an XML fragment: Parse reads two named
 * child elements of a node, and Serialize writes them back.
 */
using System.Security;
using System.Text;
using System.Xml;

public class Pair
{
	public string Name;

	public string Value;

	public Pair(string name, string value)
	{
		Name = name;
		Value = value;
	}

	/// <summary>
	/// Name and Value are XML-escaped before being formatted into the text.
	/// </summary>
	public string Serialize()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(StringTable.a(105573));
		stringBuilder.AppendFormat(StringTable.a(24593), SecurityElement.Escape(Name));
		stringBuilder.AppendFormat(StringTable.a(105552), SecurityElement.Escape(Value));
		stringBuilder.Append(StringTable.a(105599));
		return stringBuilder.ToString();
	}

	public static Pair Parse(XmlNode node)
	{
		// Starting with empty strings means a node missing either child element gives "" for that
		// field rather than null.
		Pair pair = new Pair(string.Empty, string.Empty);
		XmlElement xmlElement = node[StringTable.a(21909)];
		if (xmlElement != null)
		{
			pair.Name = node[StringTable.a(21909)].InnerText;
		}
		if (node[StringTable.a(1780)] != null)
		{
			pair.Value = node[StringTable.a(1780)].InnerText;
		}
		return pair;
	}
}
