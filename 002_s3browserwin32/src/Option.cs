/*
 * Holds a tag and a kind; IsDefault compares the kind with one fixed string.
 */
using System;

public class Option
{
	public String Tag;
	public String Kind;

	public bool IsDefault
	{
		get
		{
			return StringTable.a(119802) == this.Kind;
		}
	}

	public Option()
	{
	}
}
