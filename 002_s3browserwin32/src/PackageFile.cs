/*
 * Builds one file description from an XML node. A field is set only when its child element exists.
 * Unlike ItemEntry.Parse, a missing element is not logged and the field stays null or
 * DateTime.MinValue. Two wrapper elements use the same two sub-element names: the first fills
 * Checksum and ChecksumAlgorithm, the second fills Signature and SignatureAlgorithm.
 */
using System;
using System.Xml;

public class PackageFile
{
    public string Path;
    public string Title;
    public string Checksum;
    public string ChecksumAlgorithm;
    public string Signature;
    public string SignatureAlgorithm;
    public string Type;
    public DateTime Modified = DateTime.MinValue;
    /// <summary>
    /// The class has no constructor of its own, so the default one is used here.
    /// </summary>
    public static PackageFile Parse(XmlNode node)
    {
        PackageFile v = new PackageFile();
        if (node[StringTable.a(21909)] != null)
        {
            v.Path = node[StringTable.a(21909)].InnerText;
        }
        if (node[StringTable.a(112419)] != null)
        {
            v.Title = node[StringTable.a(112419)].InnerText;
        }
        // The wrapper is looked up again for each sub-element. If several children share a name,
        // the indexer uses only the first.
        if (node[StringTable.a(112301)] != null)
        {
            if (node[StringTable.a(112301)][StringTable.a(37223)] != null)
            {
                v.Checksum = node[StringTable.a(112301)][StringTable.a(37223)].InnerText;
            }
            if (node[StringTable.a(112301)][StringTable.a(26277)] != null)
            {
                v.ChecksumAlgorithm = node[StringTable.a(112301)][StringTable.a(26277)].InnerText;
            }
        }
        if (node[StringTable.a(29241)] != null)
        {
            if (node[StringTable.a(29241)][StringTable.a(37223)] != null)
            {
                v.Signature = node[StringTable.a(29241)][StringTable.a(37223)].InnerText;
            }
            if (node[StringTable.a(29241)][StringTable.a(26277)] != null)
            {
                v.SignatureAlgorithm = node[StringTable.a(29241)][StringTable.a(26277)].InnerText;
            }
        }
        if (node[StringTable.a(22063)] != null)
        {
            v.Type = node[StringTable.a(22063)].InnerText;
        }
        if (node[StringTable.a(21936)] != null)
        {
            // There is no catch here, so unparseable date text makes DateTime.Parse throw out of
            // this method. The default stays only when the element is absent.
            v.Modified = DateTime.Parse(node[StringTable.a(21936)].InnerText);
        }
        return v;
    }
}
