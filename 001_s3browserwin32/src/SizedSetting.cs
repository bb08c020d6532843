using System;
using System.Xml;

public class SizedSetting : SerializableItem
{
	public int Enabled;

	public int Size;

	public int Offset;

	/// <summary>
	/// The parsing body exists in neither part; the fields keep their defaults.
	/// </summary>
	public SizedSetting(XmlNode node)
	{
	}
}
