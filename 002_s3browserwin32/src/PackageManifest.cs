/*
 * Reads a manifest XML document from a stream into header fields plus two lists of grantee
 * objects. Load is the only way items get into the lists, since both Add overloads are private.
 * Callers read the lists afterwards through Entries and Records, which copy them under a lock on
 * each list.
 */
using System.Xml.Serialization;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Diagnostics.CodeAnalysis;

public class PackageManifest
{
    public string Title;
    public string Publisher;
    public string Version;
    public string Url;
    public string Language;
    public string Encoding;
    public int Revision;
    public bool Enabled;

    /// <summary>
    /// Each call locks the list and copies it into a new array, so the caller gets a snapshot that
    /// later changes to the list do not touch.
    /// </summary>
    public ExtendedGrantee[] Entries { get { lock (_entries) return _entries.ToArray(); } }
    public bool HasEntries { get { lock (_entries) return _entries.Count > 0; } }
    private void Add(ExtendedGrantee value)
    {
        lock (_entries) _entries.Add(value);
    }

    public PlainGrantee[] Records { get { lock (_records) return _records.ToArray(); } }
    public bool HasRecords { get { lock (_records) return _records.Count > 0; } }
    private void Add(PlainGrantee value)
    {
        lock (_records) _records.Add(value);
    }

    public static PackageManifest Load(System.IO.Stream stream)
    {
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        // No resolver is set, so loading does not fetch external DTDs or entities.
        doc.Load(stream);

        XmlNode root = doc.DocumentElement;
        PackageManifest cResponse = new PackageManifest();
        if (root[StringTable.a(37011)] != null)
            cResponse.Title = root[StringTable.a(37011)].InnerText;
        if (root[StringTable.a(26404)] != null)
            cResponse.Publisher = root[StringTable.a(26404)].InnerText;
        if (root[StringTable.a(26429)] != null)
            cResponse.Version = root[StringTable.a(26429)].InnerText;
        if (root[StringTable.a(26443)] != null)
            cResponse.Url = root[StringTable.a(26443)].InnerText;
        if (root[StringTable.a(26437)] != null)
            cResponse.Language = root[StringTable.a(26437)].InnerText;
        if (root[StringTable.a(26453)] != null)
            cResponse.Encoding = root[StringTable.a(26453)].InnerText;
        // Each header element is optional, and a missing one leaves its field at its default. Text
        // that int.Parse or bool.Parse cannot read throws FormatException.
        if (root[StringTable.a(26489)] != null)
            cResponse.Revision = int.Parse(root[StringTable.a(26489)].InnerText);
        if (root[StringTable.a(26481)] != null)
            cResponse.Enabled = bool.Parse(root[StringTable.a(26481)].InnerText);

        // Only direct children of the root are scanned, in document order. A child whose name
        // matches neither key is ignored, and matching children are added in the order they
        // appear.
        foreach (XmlNode node in root.ChildNodes)
        {
            if (StringTable.a(26253) == node.Name)
                cResponse.Add(new ExtendedGrantee(node));

            if (StringTable.a(26245) == node.Name)
                cResponse.Add(new PlainGrantee(node));
        }

        return cResponse;
    }

    private List<ExtendedGrantee> _entries = new List<ExtendedGrantee>();
    private List<PlainGrantee> _records = new List<PlainGrantee>();
}
