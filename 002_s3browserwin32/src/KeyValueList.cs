/*
 * Keeps a list of Pair objects, locking on the list itself, and converts it to and from XML. Load
 * parses each child of one container element into a new list, and ToText wraps every
 * Pair.Serialize result in fixed text.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

public class PairList
{
	private List<Pair> items = new List<Pair>();

	/// <summary>
	/// Returns a copy taken under the lock, so callers can enumerate it while other threads add or
	/// remove pairs.
	/// </summary>
	public Pair[] Items
	{
		get
		{
			Pair[] result;
			lock (items)
			{
				result = items.ToArray();
			}
			return result;
		}
	}

	public void AddPair(Pair pair)
	{
		lock (items)
		{
			items.Add(pair);
		}
	}

	/// <summary>
	/// Matches by Name only and removes just the first match. Breaking right after Remove stops the
	/// loop from enumerating the changed list.
	/// </summary>
	public void RemovePair(Pair pair)
	{
		lock (items)
		{
			foreach (Pair item in items)
			{
				if (item.Name == pair.Name)
				{
					items.Remove(item);
					break;
				}
			}
		}
	}

	public string ToText()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(StringTable.a(105584));
		stringBuilder.Append(StringTable.a(99214));
		lock (items)
		{
			foreach (Pair item in items)
			{
				stringBuilder.Append(item.Serialize());
			}
		}
		stringBuilder.Append(StringTable.a(99205));
		stringBuilder.Append(StringTable.a(99219));
		return stringBuilder.ToString();
	}

	public static PairList Load(Stream stream)
	{
		PairList list = new PairList();
		XmlDocument xmlDocument = new XmlDocument();
		// A null resolver keeps the parser from fetching external resources such as DTDs.
		xmlDocument.XmlResolver = null;
		xmlDocument.Load(stream);
		XmlElement documentElement = xmlDocument.DocumentElement;
		// An empty root or a missing container element yields an empty list instead of an error.
		if (documentElement == null || !documentElement.HasChildNodes)
		{
			return list;
		}
		XmlNode xmlNode = documentElement[StringTable.a(99240)];
		if (xmlNode == null || !xmlNode.HasChildNodes)
		{
			return list;
		}
		foreach (XmlNode childNode in xmlNode.ChildNodes)
		{
			list.AddPair(Pair.Parse(childNode));
		}
		return list;
	}
}
