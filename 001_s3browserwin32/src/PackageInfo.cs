/*
 * Parses one page of the reply that UpdateChecker requests. Header elements fill Code through
 * IsEnabled, and each direct child with a given name becomes a PackageDependency. Summary and Url
 * are the values UpdateChecker sends back on the next request, and IsEnabled tells it whether
 * another page follows.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;

public class PackageInfo
{
    public string Code;
    public string Title;
    public string Author;
    public string Summary;
    public string Url;
    public int Version;
    public bool IsEnabled;
    /// <summary>
    /// Each read copies the list into a new array.
    /// </summary>
    public PackageDependency[] Items
    {
        get
        {
            return Content.ToArray();
        }
    }

    public static PackageInfo Read(Stream st)
    {
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.Load(st);
        XmlNode root = doc.DocumentElement;
        PackageInfo lo = new PackageInfo();
        if (root[StringTable.a(4934)] != null)
            lo.Code = root[StringTable.a(4934)].InnerText;
        if (root[StringTable.a(28140)] != null)
            lo.Title = root[StringTable.a(28140)].InnerText;
        if (root[StringTable.a(113705)] != null)
            lo.Author = root[StringTable.a(113705)].InnerText;
        if (root[StringTable.a(27670)] != null)
            lo.Summary = root[StringTable.a(27670)].InnerText;
        if (root[StringTable.a(113758)] != null)
            lo.Url = root[StringTable.a(113758)].InnerText;
        // int.Parse and bool.Parse throw on text they cannot read, for example a boolean that is
        // not true or false, ignoring case.
        if (root[StringTable.a(113739)] != null)
            lo.Version = int.Parse(root[StringTable.a(113739)].InnerText);
        if (root[StringTable.a(27688)] != null)
            lo.IsEnabled = bool.Parse(root[StringTable.a(27688)].InnerText);
        foreach (XmlNode node in root.ChildNodes)
        {
            if (StringTable.a(32228) == node.Name)
                lo.Content.Add(PackageDependency.Parse(node));
        }
        return lo;
    }

    /// <summary>
    /// The field is declared after Read but initialized when the object is constructed, so Read can
    /// add to it right after new PackageInfo().
    /// </summary>
    List<PackageDependency> Content = new List<PackageDependency>();
}
