/*
 * Holds one listed part with its numeric ID, timestamp, name and size, built either directly
 * through the public constructor or from an XML element by Parse.
 */
using System;
using System.Xml;

public class ManifestFile
{
    public DateTime Timestamp = DateTime.MinValue;
    public long Id;
    public string Name;
    public long Size;

    public ManifestFile(long id, long size, string name)
    {
        Id = id;
        Size = size;
        Name = name;
    }
    
    /// <summary>
    /// Used only by Parse, which fills the fields one by one.
    /// </summary>
    private ManifestFile()
    {
    }

    public static ManifestFile Parse(XmlNode node)
    {
        ManifestFile lo = new ManifestFile();
        // Each missing element logs a warning and leaves the default: Id 0, Timestamp
        // DateTime.MinValue, Name null, Size 0. Text that is present but malformed makes
        // long.Parse or DateTime.Parse throw instead.
        if (node[StringTable.a(114561)] != null)
        {
            lo.Id = long.Parse(node[StringTable.a(114561)].InnerText);
        }
        else
        {
            Logger.Instance.LogWarning(StringTable.a(114570));
        }

        if (node[StringTable.a(27236)] != null)
            lo.Timestamp = DateTime.Parse(node[StringTable.a(27236)].InnerText);
        else
            Logger.Instance.LogWarning(StringTable.a(114651));

        if (node[StringTable.a(36022)] != null)
            lo.Name = node[StringTable.a(36022)].InnerText;
        else
            Logger.Instance.LogWarning(StringTable.a(114666));

        if (node[StringTable.a(15837)] != null)
        {
            lo.Size = long.Parse(node[StringTable.a(15837)].InnerText);
        }
        else
        {
            Logger.Instance.LogWarning(StringTable.a(114237));
        }
        return lo;
    }
}
