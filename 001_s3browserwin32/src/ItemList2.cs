/*
 * Holds an ordered list of paths under an Id and serializes it to XML. A new list gets a fresh
 * GUID as its Id. The XmlNode constructor instead reads the Id and the paths from matching child
 * elements, sending each path through AddItem so it gets the same prefix handling. ToXml writes
 * every path URL-encoded, followed by the Id.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

public class ItemList2
{
	public string Id;

	public string[] Items
	{
		get
		{
			// ToArray returns a new array, so later AddItem calls do not change an array a caller
			// already holds.
			return itemList.ToArray();
		}
	}

	public void AddItem(string path)
	{
		// Because of this check, the XmlNode constructor throws if a path element is empty.
		if (string.IsNullOrEmpty(path))
		{
			throw new ArgumentNullException(StringTable.a(122236));
		}
		path = ApiContext.EnsurePrefix(path);
		lock (itemList)
		{
			itemList.Add(path);
		}
	}

	private List<string> itemList = new List<string>();

	public ItemList2()
	{
		Id = Guid.NewGuid().ToString();
	}

	public ItemList2(XmlNode node)
	{
		foreach (XmlNode item in node)
		{
			if (StringTable.a(121280) == item.Name)
			{
				// If several id elements appear, the last one wins.
				Id = item.InnerText;
			}
			else if (StringTable.a(62011) == item.Name)
			{
				AddItem(item.InnerText);
			}
		}
	}

	public string ToXml()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(StringTable.a(25479));
		stringBuilder.Append(StringTable.a(122292));
		foreach (string text in Items)
		{
			stringBuilder.AppendFormat(StringTable.a(122245), ApiContext.UrlEncodeSegment(text));
		}
		stringBuilder.AppendFormat(StringTable.a(121763), Id);
		stringBuilder.Append(StringTable.a(122272));
		return stringBuilder.ToString();
	}
}
