/*
 * Holds one entry's id, name, size and modification time, built either by the public constructor
 * or by Parse from an XML node. Parse looks for each of four child elements on its own. A missing
 * element is logged as an error and its field keeps the default (0, null or DateTime.MinValue), so
 * a partial node still gives an object.
 */
using System;
using System.Xml;

public class ItemEntry
{
    public long Id;
    public string Name;
    public long Size;
    public DateTime Modified = DateTime.MinValue;

    public ItemEntry(long id, long size, string name)
    {
        Id = id;
        Size = size;
        Name = name;
    }

    /// <summary>
    /// Lets Parse start from the field defaults.
    /// </summary>
    private ItemEntry()
    {
    }

    public static ItemEntry Parse(XmlNode node)
    {
        ItemEntry v = new ItemEntry();
        if (node[StringTable.a(112090)] != null)
        {
            // Only a missing element is logged. Non-numeric text makes long.Parse throw, and the
            // exception leaves Parse.
            v.Id = long.Parse(node[StringTable.a(112090)].InnerText);
        }
        else
        {
            Logger.Instance.Error(StringTable.a(112087));
        }
        if (node[StringTable.a(24741)] != null)
        {
            // DateTime.Parse reads the text with the current culture's formats.
            v.Modified = DateTime.Parse(node[StringTable.a(24741)].InnerText);
        }
        else
        {
            Logger.Instance.Error(StringTable.a(111872));
        }
        if (node[StringTable.a(34539)] != null)
        {
            v.Name = node[StringTable.a(34539)].InnerText;
        }
        else
        {
            Logger.Instance.Error(StringTable.a(111927));
        }
        if (node[StringTable.a(14050)] != null)
        {
            v.Size = long.Parse(node[StringTable.a(14050)].InnerText);
        }
        else
        {
            Logger.Instance.Error(StringTable.a(111982));
        }
        return v;
    }
}
