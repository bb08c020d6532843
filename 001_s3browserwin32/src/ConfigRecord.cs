using System;

public class ConfigRecord
{
	public class DetailsInfo
	{
		public String cgi;

		public String b;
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

	public ConfigRecord(int mode)
	{
		Mode = mode;
	}

	/// <summary>
	/// The body of this method exists in neither part; it returns an empty document.
	/// </summary>
	public String Render()
	{
		return String.Empty;
	}
}
