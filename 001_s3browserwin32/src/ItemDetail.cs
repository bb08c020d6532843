using System;
using System.Xml;

public class ItemDetail : BaseEntry
{
	public new String a;

	public new String b;

	public int c;

	public String d;

	public ConfigRecord f;

	/// <summary>
	/// The parsing body exists in neither part; only the kind is kept and f starts empty.
	/// </summary>
	public ItemDetail(int kind, XmlDocument document)
	{
		cgo = kind;
		f = new ConfigRecord(kind);
	}
}
