/*
 * Parses one XML reply into a Manifest. Top-level elements fill the header fields, and two nested
 * groups fill Kind/Source and Target/Detail. Each direct child with a given element name becomes a
 * ManifestFile, added in document order. ManifestFetcher calls Read once per page and uses
 * Download and IsEnabled to decide whether to request another page. Absent elements leave fields
 * at their defaults: null, 0 or false.
 */
using System.IO;
using System.Xml;
using System.Collections.Generic;

public class Manifest
{
    public string Link;
    public string Title;
    public string Author;
    public string Note;
    public string Target;
    public string Detail;
    public string Kind;
    public string Source;
    public string Code;
    public string Download;
    public int Revision;
    public bool IsEnabled;
    /// <summary>
    /// Each read returns a new array copy, so callers cannot change the internal list through it.
    /// </summary>
    public ManifestFile[] Items
    {
        get
        {
            return _result.ToArray();
        }
    }

    List<ManifestFile> _result = new List<ManifestFile>();

    public static Manifest Read(Stream st)
    {
        XmlDocument doc = new XmlDocument();
        // With no resolver, the document loads without fetching any external DTD or entity it
        // references.
        doc.XmlResolver = null;
        doc.Load(st);

        XmlNode root = doc.DocumentElement;
        Manifest rr = new Manifest();
        // The element indexer returns the first child element with that name, or null, so each
        // field is set only when its element exists.
        if (root[StringTable.a(4934)] != null)
        {
            rr.Code = root[StringTable.a(4934)].InnerText;
        }
        if (root[StringTable.a(23742)] != null)
        {
            rr.Title = root[StringTable.a(23742)].InnerText;
        }
        if (root[StringTable.a(114174)] != null)
        {
            rr.Author = root[StringTable.a(114174)].InnerText;
        }
        // Both nested groups use the same pair of inner element names; only the outer element
        // decides whether the values land in Kind/Source or Target/Detail.
        if (root[StringTable.a(113788)] != null)
        {
            if (root[StringTable.a(113788)][StringTable.a(39482)] != null)
            {
                rr.Kind = root[StringTable.a(113788)][StringTable.a(39482)].InnerText;
            }
            if (root[StringTable.a(113788)][StringTable.a(27748)] != null)
            {
                rr.Source = root[StringTable.a(113788)][StringTable.a(27748)].InnerText;
            }
        }
        if (root[StringTable.a(30944)] != null)
        {
            if (root[StringTable.a(30944)][StringTable.a(39482)] != null)
            {
                rr.Target = root[StringTable.a(30944)][StringTable.a(39482)].InnerText;
            }
            if (root[StringTable.a(30944)][StringTable.a(27748)] != null)
            {
                rr.Detail = root[StringTable.a(30944)][StringTable.a(27748)].InnerText;
            }
        }
        if (root[StringTable.a(24494)] != null)
        {
            rr.Note = root[StringTable.a(24494)].InnerText;
        }
        if (root[StringTable.a(114549)] != null)
        {
            rr.Link = root[StringTable.a(114549)].InnerText;
        }
        if (root[StringTable.a(114532)] != null)
        {
            rr.Download = root[StringTable.a(114532)].InnerText;
        }
        if (root[StringTable.a(114579)] != null)
        {
            // int.Parse throws FormatException on non-numeric text, and the exception leaves Read
            // without returning a Manifest.
            rr.Revision = int.Parse(root[StringTable.a(114579)].InnerText);
        }
        if (root[StringTable.a(27688)] != null)
        {
            rr.IsEnabled = bool.Parse(root[StringTable.a(27688)].InnerText);
        }
        // Only direct children are scanned, and every matching one is kept, duplicates included,
        // so three matching elements give three items.
        foreach (XmlNode node in root.ChildNodes)
        {
            if (StringTable.a(114586) == node.Name)
            {
                rr._result.Add(ManifestFile.Parse(node));
            }
        }
        return rr;
    }
}
