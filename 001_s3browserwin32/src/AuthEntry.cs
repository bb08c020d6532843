using System;
using System.Security;
using System.Text;
using System.Xml;

/// <summary>
/// One saved network endpoint. Port is kept as text exactly as entered and is not checked for being
/// a number.
/// </summary>
public class AuthEntry
{
	public string Name;

	public string Label;

	public string Host;

	public string Port;

	/// <summary>
	/// Builds a new pair from Host and Port on every read, so it always reflects the current field
	/// values.
	/// </summary>
	public BucketItem Address
	{
		get
		{
			return new BucketItem(Host, Port);
		}
	}

	/// <summary>
	/// New endpoints start enabled; FromXml keeps this when the stored element has no enabled
	/// child.
	/// </summary>
	public bool Enabled = true;

	public AuthEntry(string name, string label, string host, string port)
	{
		Name = name;
		Label = label;
		Host = host;
		Port = port;
	}

	/// <summary>
	/// Writes one endpoint element. Each text value goes through SecurityElement.Escape so
	/// characters such as "&lt;" or "&amp;" in a name cannot break the surrounding XML. Enabled is
	/// written through its ToString form, which bool.Parse in FromXml reads back.
	/// </summary>
	public string ToXml()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(StringTable.a(42463));
		stringBuilder.AppendFormat(StringTable.a(42261), (object)Enabled);
		stringBuilder.AppendFormat(StringTable.a(42382), (object)SecurityElement.Escape(Name));
		stringBuilder.AppendFormat(StringTable.a(42467), (object)SecurityElement.Escape(Label));
		stringBuilder.AppendFormat(StringTable.a(42409), (object)SecurityElement.Escape(Host));
		stringBuilder.AppendFormat(StringTable.a(42484), (object)SecurityElement.Escape(Port));
		stringBuilder.Append(StringTable.a(42420));
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Reads an element written by ToXml. The four text children are required: if one is missing,
	/// its indexer returns null and reading InnerText throws, which stops the whole Deserialize
	/// call.
	/// </summary>
	public static AuthEntry FromXml(XmlNode node)
	{
		AuthEntry result = new AuthEntry(node[StringTable.a(42302)].InnerText, node[StringTable.a(42315)].InnerText, node[StringTable.a(42307)].InnerText, node[StringTable.a(42328)].InnerText);
		// The enabled child is optional so that elements without it still load, staying enabled by
		// default.
		XmlElement enabledNode = node[StringTable.a(36476)];
		if (enabledNode != null)
		{
			// bool.Parse throws on anything other than true or false (case is ignored), so a
			// hand-edited value such as "1" makes loading fail.
			result.Enabled = bool.Parse(node[StringTable.a(36476)].InnerText);
		}
		return result;
	}
}
