/*
 * Turns one XML response page into scalar fields plus a list of ItemEntry objects. Each field is
 * read from a direct child of the root only when that child exists, so absent elements leave null,
 * 0 or false. ItemFetchTask uses Homepage as the continuation value and IsFeatured to decide
 * whether to ask for another page. Entries gathers every direct child whose name matches the entry
 * tag, in document order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

public class ItemInfo
{
    public string Id;
    public string Name;
    public string Description;
    public string Publisher;
    public string PublisherUrl;
    public string Sponsor;
    public string SponsorUrl;
    public string Version;
    public string Channel;
    public string Homepage;
    public int Rank;
    public bool IsFeatured;
    /// <summary>
    /// Returns a copy of the parsed list.
    /// </summary>
    public ItemEntry[] Entries { get { return entries.ToArray(); } }

    public static ItemInfo Parse(Stream stream)
    {
        XmlDocument xml = new XmlDocument();
        xml.Load(stream);
        XmlElement el = xml.DocumentElement;
        ItemInfo v = new ItemInfo();

        if (el[StringTable.a(6724)] != null)
            v.Id = el[StringTable.a(6724)].InnerText;
        if (el[StringTable.a(21909)] != null)
            v.Name = el[StringTable.a(21909)].InnerText;
        if (el[StringTable.a(112419)] != null)
            v.Description = el[StringTable.a(112419)].InnerText;
        // Both this group and the next read their values from the same two sub-element names. Only
        // the wrapper element differs.
        if (el[StringTable.a(112301)] != null)
        {
            // XmlNode's string indexer returns the first child element with that name and ignores
            // later duplicates.
            if (el[StringTable.a(112301)][StringTable.a(37223)] != null)
                v.Publisher = el[StringTable.a(112301)][StringTable.a(37223)].InnerText;
            if (el[StringTable.a(112301)][StringTable.a(26277)] != null)
                v.PublisherUrl = el[StringTable.a(112301)][StringTable.a(26277)].InnerText;
        }
        if (el[StringTable.a(29241)] != null)
        {
            if (el[StringTable.a(29241)][StringTable.a(37223)] != null)
                v.Sponsor = el[StringTable.a(29241)][StringTable.a(37223)].InnerText;
            if (el[StringTable.a(29241)][StringTable.a(26277)] != null)
                v.SponsorUrl = el[StringTable.a(29241)][StringTable.a(26277)].InnerText;
        }
        if (el[StringTable.a(22063)] != null)
            v.Version = el[StringTable.a(22063)].InnerText;
        if (el[StringTable.a(112022)] != null)
            v.Channel = el[StringTable.a(112022)].InnerText;
        if (el[StringTable.a(112037)] != null)
            v.Homepage = el[StringTable.a(112037)].InnerText;
        // Text that is not a number, or is out of int range, makes int.Parse throw, and the
        // exception leaves Parse.
        if (el[StringTable.a(112072)] != null)
            v.Rank = int.Parse(el[StringTable.a(112072)].InnerText);
        // bool.Parse accepts only "true" or "false", in any letter case and with surrounding
        // whitespace. Text such as "1" throws.
        if (el[StringTable.a(26481)] != null)
            v.IsFeatured = bool.Parse(el[StringTable.a(26481)].InnerText);

        // ChildNodes holds only direct children, so entry elements nested deeper are not
        // collected. The name comparison is exact and case-sensitive.
        foreach (XmlNode key in el.ChildNodes)
        {
            if (key.Name == StringTable.a(112071))
                v.entries.Add(ItemEntry.Parse(key));
        }
        return v;
    }

    List<ItemEntry> entries = new List<ItemEntry>();
}
