using System;
using System.IO;

public class Resource : ItemBase
{
	public String Label;
	public String Id;
	public String Title;
	public bool IsEnabled;
	public String Description;
	public SerializableItem Content;

	public Resource()
	{
	}

	/// <summary>
	/// The code is stored in the inherited cgo field.
	/// </summary>
	public Resource(int code, String label)
	{
		cgo = code;
		Label = label;
	}

	/// <summary>
	/// The stream is never read; the result always carries default field values.
	/// </summary>
	public static Resource FromStream(Stream input)
	{
		Resource resource = new Resource();
		return resource;
	}
}
