/*
 * Maps one XML element into a PackageDependency; PackageInfo.Read calls Parse for each matching
 * child of its reply. The element names match those Manifest.Read uses for Title, Author, the two
 * nested groups and Note. The same shape of element therefore fills Name, Label, Kind/Source,
 * Target/Detail and Note here.
 */
using System;
using System.Xml;

public class PackageDependency
{
    public string Name;
    public string Label;
    public string Kind;
    public string Source;
    public string Target;
    public string Detail;
    public string Note;
    /// <summary>
    /// Stays DateTime.MinValue when the element has no timestamp child.
    /// </summary>
    public DateTime Timestamp = DateTime.MinValue;

    public static PackageDependency Parse(XmlNode node)
    {
        PackageDependency lo = new PackageDependency();
        // An absent element leaves its field null; unlike ManifestFile.Parse, nothing is logged.
        if (node[StringTable.a(23742)] != null)
        {
            lo.Name = node[StringTable.a(23742)].InnerText;
        }
        if (node[StringTable.a(114174)] != null)
        {
            lo.Label = node[StringTable.a(114174)].InnerText;
        }
        if (node[StringTable.a(113788)] != null)
        {
            if (node[StringTable.a(113788)][StringTable.a(39482)] != null)
            {
                lo.Kind = node[StringTable.a(113788)][StringTable.a(39482)].InnerText;
            }
            if (node[StringTable.a(113788)][StringTable.a(27748)] != null)
            {
                lo.Source = node[StringTable.a(113788)][StringTable.a(27748)].InnerText;
            }
        }
        if (node[StringTable.a(30944)] != null)
        {
            if (node[StringTable.a(30944)][StringTable.a(39482)] != null)
            {
                lo.Target = node[StringTable.a(30944)][StringTable.a(39482)].InnerText;
            }
            if (node[StringTable.a(30944)][StringTable.a(27748)] != null)
            {
                lo.Detail = node[StringTable.a(30944)][StringTable.a(27748)].InnerText;
            }
        }
        if (node[StringTable.a(24494)] != null)
        {
            lo.Note = node[StringTable.a(24494)].InnerText;
        }
        // The timestamp is optional, but text that DateTime.Parse cannot read throws out of Parse.
        if (node[StringTable.a(23786)] != null)
            lo.Timestamp = DateTime.Parse(node[StringTable.a(23786)].InnerText);
        return lo;
    }
}
