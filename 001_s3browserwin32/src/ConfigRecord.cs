using System;
using System.Text;
using System.Xml;

public class ConfigRecord
{
	public class DetailsInfo
	{
		public String Bucket;

		public String Prefix;
	}

	public int Mode;

	public bool Active;

	public bool Visible;

	public bool Locked;

	public SerializableItem Body;

	public String[] Lines = new String[0];

	public DetailsInfo Details;

	public String Title;

	public String Caption;

	public String Note;

	public String Label;

	/// <summary>
	/// The caller reference of a distribution read back (ItemDetail); an update must send the one
	/// the distribution was created with.
	/// </summary>
	public String Reference;

	public ConfigRecord(int mode)
	{
		Mode = mode;
	}

	/// <summary>
	/// The distribution configuration document (Mode 1: a streaming one) with the fields the
	/// distribution dialog and its wizard set. The element names that ListFetchTask2 and TextSetting
	/// read are theirs; the default root object and the HTTPS-only flag apply to Mode 0 only.
	/// </summary>
	public String Render()
	{
		StringBuilder builder = new StringBuilder();
		XmlWriterSettings settings = new XmlWriterSettings();
		settings.OmitXmlDeclaration = true;
		using (XmlWriter writer = XmlWriter.Create(builder, settings))
		{
			writer.WriteStartElement(0 == Mode ? "DistributionConfig" : "StreamingDistributionConfig");
			writer.WriteRaw(Body.Serialize());
			// A new distribution gets a new reference.
			writer.WriteElementString("CallerReference", Reference ?? DateTime.Now.Ticks.ToString());
			foreach (String line in Lines)
				writer.WriteElementString("CNAME", line);
			writer.WriteElementString(StringTable.a(53282), Title);
			writer.WriteElementString(StringTable.a(34607), XmlConvert.ToString(Visible));
			if (0 == Mode)
				writer.WriteElementString("DefaultRootObject", Caption);
			if (Details != null)
			{
				writer.WriteStartElement("Logging");
				writer.WriteElementString("Bucket", Details.Bucket);
				writer.WriteElementString("Prefix", Details.Prefix);
				writer.WriteEndElement();
			}
			if (0 == Mode && Locked)
			{
				writer.WriteStartElement("RequiredProtocols");
				writer.WriteElementString("Protocol", "https");
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}
		return builder.ToString();
	}
}
