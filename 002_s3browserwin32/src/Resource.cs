using System;
using System.IO;

public class CacheItem2 : BaseEntry
{
	public String Label;
	public String Id;
	public String Title;
	public bool IsEnabled;
	public String Description;
	public SerializableItem Content;

	public CacheItem2()
	{
	}

	/// <summary>
	/// The code is stored in the inherited Kind field.
	/// </summary>
	public CacheItem2(int code, String label)
	{
		Kind = code;
		Label = label;
	}

	/// <summary>
	/// The stream is never read; the result always carries default field values.
	/// </summary>
	public static CacheItem2 FromStream(Stream input)
	{
		return new CacheItem2();
	}
}
