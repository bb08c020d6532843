using System;
using System.Text;
using System.Xml;

/// <summary>
/// A custom origin of a distribution: its host in a, Size and Offset its HTTP and HTTPS ports, and
/// Enabled its protocol policy (0 HTTP only, 1 the viewer's protocol).
/// </summary>
public class SizedSetting : SerializableItem
{
	public int Enabled;

	public int Size;

	public int Offset;

	public SizedSetting(XmlNode node)
	{
		foreach (XmlNode child in node.ChildNodes)
		{
			if (StringTable.a(109896) == child.Name)
			{
				base.Value = child.InnerText;
			}
			else if ("HTTPPort" == child.Name)
			{
				Size = int.Parse(child.InnerText);
			}
			else if ("HTTPSPort" == child.Name)
			{
				Offset = int.Parse(child.InnerText);
			}
			else if ("OriginProtocolPolicy" == child.Name)
			{
				Enabled = "match-viewer" == child.InnerText ? 1 : 0;
			}
		}
	}

	/// <summary>
	/// The origin element as ListFetchTask2 and the constructor read it, with the host element
	/// TextSetting uses.
	/// </summary>
	public override String Serialize()
	{
		StringBuilder builder = new StringBuilder();
		builder.AppendFormat("<{0}><{1}>{2}</{1}>", StringTable.a(121309), StringTable.a(109896), base.Value);
		builder.AppendFormat("<HTTPPort>{0}</HTTPPort><HTTPSPort>{1}</HTTPSPort>", Size, Offset);
		builder.AppendFormat("<OriginProtocolPolicy>{0}</OriginProtocolPolicy></{1}>", 0 == Enabled ? "http-only" : "match-viewer", StringTable.a(121309));
		return builder.ToString();
	}
}
