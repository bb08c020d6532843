/*
 * Two public string fields and no behaviour.
 */
using System;

public class ListItem2
{
	public String cgx;

	public String b;
}
