/*
 * Parses one page of the package listing: scalar fields at root level, plus a PackageFile for each
 * direct child element with the file tag. PackageFetchTask sends Url and Hash back as continuation
 * values and uses IsActive to decide whether to request another page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

public class PackageInfo
{
    public string Id;
    public string Name;
    public string Version;
    public string Url;
    public string Hash;
    public int Size;
    public bool IsActive;
    /// <summary>
    /// Returns a copy of the parsed list.
    /// </summary>
    public PackageFile[] Files { get { return files.ToArray(); } }

    public static PackageInfo Parse(Stream stream)
    {
        XmlDocument xml = new XmlDocument();
        // With no resolver, Load does not fetch external resources such as DTDs that the response
        // refers to.
        xml.XmlResolver = null;
        xml.Load(stream);
        XmlElement el = xml.DocumentElement;
        PackageInfo v = new PackageInfo();

        if (el[StringTable.a(6724)] != null)
            v.Id = el[StringTable.a(6724)].InnerText;
        if (el[StringTable.a(26429)] != null)
            v.Name = el[StringTable.a(26429)].InnerText;
        if (el[StringTable.a(112498)] != null)
            v.Version = el[StringTable.a(112498)].InnerText;
        if (el[StringTable.a(26443)] != null)
            v.Url = el[StringTable.a(26443)].InnerText;
        if (el[StringTable.a(112259)] != null)
            v.Hash = el[StringTable.a(112259)].InnerText;
        // Size is an int, so a value above 2,147,483,647 makes int.Parse throw OverflowException.
        if (el[StringTable.a(112272)] != null)
            v.Size = int.Parse(el[StringTable.a(112272)].InnerText);
        if (el[StringTable.a(26481)] != null)
            v.IsActive = bool.Parse(el[StringTable.a(26481)].InnerText);

        // Only direct children whose names match exactly become files, in document order.
        foreach (XmlNode key in el.ChildNodes)
        {
            if (key.Name == StringTable.a(30546))
                v.files.Add(PackageFile.Parse(key));
        }
        return v;
    }

    List<PackageFile> files = new List<PackageFile>();
}
