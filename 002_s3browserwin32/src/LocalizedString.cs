/*
 * Wraps a text value with an optional language: it is built from a string or from XML child
 * elements, and written back out as markup by Serialize.
 */
using System;
using System.Text;
using System.Xml;

public class TextSetting : SerializableItem
{
	public String Language;

	public String Text
	{
		get
		{
			// Removes every occurrence of the marker that the string constructor appends, so text
			// passed in there comes back without it.
			return base.Value.Replace(StringTable.a(57250), "");
		}
	}

	public TextSetting()
	{
	}

	public TextSetting(String text)
	{
		base.Value = text + StringTable.a(57250);
	}

	public TextSetting(XmlNode node)
	{
		foreach (XmlNode child in node.ChildNodes)
		{
			// Unrecognised children are ignored, and a repeated element overwrites the earlier
			// one.
			if (StringTable.a(109896) == child.Name)
			{
				base.Value = child.InnerText;
			}
			else if (StringTable.a(109661) == child.Name)
			{
				Language = child.InnerText;
			}
		}
	}

	public  override String Serialize()
	{
		StringBuilder builder = new StringBuilder();
		builder.Append(StringTable.a(109664));
		builder.AppendFormat(StringTable.a(109761), base.Value);
		// The language element is written only when Language is set.
		if (Language != null)
		{
			builder.AppendFormat(StringTable.a(109693), Language);
		}
		builder.Append(StringTable.a(119724));
		return builder.ToString();
	}
}
