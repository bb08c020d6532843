/*
 * Holds one listed item (name, code, size, timestamp, integer kind, description and an optional
 * Grantee detail) and converts it between forms. An entry can be built from an ItemRecord2, from
 * an XML node through FromXml, or from a standalone XML string through Parse. FormatFull and
 * FormatBrief write it back out as XML text. Kind is text in XML and an integer here, mapped both
 * ways through StatusCodes. Equality compares field values, except Detail, which must be the same
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Security;
using System.Diagnostics.CodeAnalysis;

public class FileItem
{
    public string Name;
    public string Code;
    public long Size;
    public Grantee Detail;
    public int Kind;
    public string Description;
    /// <summary>
    /// MinValue marks a timestamp that was never set; FromXml leaves it there when the timestamp
    /// element is missing or empty.
    /// </summary>
    public DateTime Modified = DateTime.MinValue;

    public FileItem(string _name)
    {
        Name = _name;
    }

    public FileItem(string _name, string _description)
    {
        Name = _name;
        Description = _description;
    }

    /// <summary>
    /// Copies an ItemRecord2 into an entry. Detail is always rebuilt from Source and then has
    /// its Id set from Note, so Detail is never null here.
    /// </summary>
    public FileItem(ItemRecord2 cEntry)
    {
        Name = cEntry.Key;
        this.Modified = cEntry.Timestamp;
        this.Code = cEntry.Name;
        this.Size = cEntry.Size;
        this.Detail = new Grantee(cEntry.Source);
        this.Detail.XsiType = cEntry.Note;
        this.Kind = cEntry.Level;
        this.Description = cEntry.Label;
    }

    /// <summary>
    /// Only the first element is required: if it is missing, the indexer yields null and reading
    /// InnerText throws NullReferenceException. Every other element is optional, and timestamp and
    /// size are also skipped when empty, so those fields keep their defaults. DateTime.Parse and
    /// long.Parse throw FormatException on text they cannot read.
    /// </summary>
    public static FileItem FromXml(XmlNode cFolder)
    {
        FileItem cf;
        cf = new FileItem(cFolder[StringTable.a(21909)].InnerText);

        XmlElement contentElement;
        contentElement = cFolder[StringTable.a(34539)];
        if (contentElement != null)
        {
            cf.Code = contentElement.InnerText;
        }

        contentElement = cFolder[StringTable.a(24741)];
        if (contentElement != null)
        {
            if (!string.IsNullOrEmpty(contentElement.InnerText))
                cf.Modified = DateTime.Parse(contentElement.InnerText);
        }

        contentElement = cFolder[StringTable.a(14050)];
        if (contentElement != null)
        {
            if (!string.IsNullOrEmpty(contentElement.InnerText))
                cf.Size = long.Parse(contentElement.InnerText);
        }

        contentElement = cFolder[StringTable.a(22063)];
        if (contentElement != null)
        {
            cf.Kind = StatusCodes.GetStatusCode(contentElement.InnerText);
        }

        contentElement = cFolder[StringTable.a(29241)];
        if (contentElement != null)
        {
            // Detail is set only when this element exists; otherwise it stays null, unlike entries
            // built from an ItemRecord2.
            cf.Detail = Grantee.ParseGrantee(contentElement);
        }

        return cf;
    }

    /// <summary>
    /// Name goes through SecurityElement.Escape, so a name such as a&lt;b is written as a&amp;lt;b.
    /// A null Detail is passed to AppendFormat as null, which formats as an empty string. Modified
    /// is written with the current culture's format.
    /// </summary>
    public string FormatFull()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(StringTable.a(24752));

        sb.AppendFormat(StringTable.a(24593), System.Security.SecurityElement.Escape(Name));
        sb.AppendFormat(StringTable.a(24780), Code);
        sb.AppendFormat(StringTable.a(24818), Modified.ToString());
        sb.AppendFormat(StringTable.a(24610), Size.ToString());
        sb.AppendFormat(StringTable.a(24787), StatusCodes.GetStatusName(Kind));
        sb.AppendFormat(StringTable.a(24625), Detail != null ? Detail.ToXml() : null);

        sb.Append(StringTable.a(24646));

        return sb.ToString();
    }

    /// <summary>
    /// Writes only Name, Size, Kind and Description; Code, Modified and Detail are left out.
    /// </summary>
    public string FormatBrief()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(StringTable.a(24657));

        sb.AppendFormat(StringTable.a(24694), System.Security.SecurityElement.Escape(Name));
        sb.AppendFormat(StringTable.a(24660), Size.ToString());
        sb.AppendFormat(StringTable.a(24699), StatusCodes.GetStatusName(Kind));
        sb.AppendFormat(StringTable.a(26499), Description);

        sb.Append(StringTable.a(24673));

        return sb.ToString();
    }

    public static FileItem Parse(string _xml)
    {
        // 1. Load XML
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.LoadXml(_xml);

        // 2. Select root
        XmlNode root = doc.DocumentElement;
        // 3. Create entry
        FileItem cf;
        // All four elements are required, and a missing one throws NullReferenceException. Code,
        // Modified and Detail keep their defaults: null, DateTime.MinValue and null.
        cf = new FileItem(root[StringTable.a(32487)].InnerText);

        cf.Size = long.Parse(root[StringTable.a(16348)].InnerText);
        cf.Kind = StatusCodes.GetStatusCode(root[StringTable.a(26520)].InnerText);
        cf.Description = root[StringTable.a(32268)].InnerText;

        return cf;
    }

    public bool HasSuffix
    {
        get
        {
            if (string.IsNullOrEmpty(Name))
                return false;
            return Name.EndsWith(ApiContext.ApiSuffix);
        }
    }

    /// <summary>
    /// Example: Name "logs/app/a.txt" with otherPrefix "logs/" gives "app/a.txt". A null or empty
    /// prefix or name returns Name unchanged, as does a name that does not start with the prefix.
    /// </summary>
    public string StripPrefix(string otherPrefix)
    {
        if (string.IsNullOrEmpty(otherPrefix))
            return Name;

        if (string.IsNullOrEmpty(Name))
            return Name;

        if (Name.StartsWith(otherPrefix))
            return Name.Remove(0, otherPrefix.Length);

        return Name;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        FileItem other = obj as FileItem;
        if (Object.ReferenceEquals(other, null))
            return false;

        // Detail is compared by reference, so two entries whose Grantee objects hold equal values
        // still differ unless they share one instance.
        return this.Name == other.Name &&
            this.Modified == other.Modified &&
            this.Code == other.Code &&
            this.Size == other.Size &&
            Object.ReferenceEquals(this.Detail, other.Detail) &&
            this.Kind == other.Kind &&
            this.Description == other.Description;
    }

    public override int GetHashCode()
    {
        // Field hashes are summed, so field order does not matter and the sum may wrap past the
        // int range; equal entries still give equal sums.
        int res = 0;
        if (Name != null)
            res += Name.GetHashCode();
        res += this.Modified.GetHashCode();
        if (Code != null)
            res += Code.GetHashCode();
        res += this.Size.GetHashCode();
        if (Detail != null)
            res += Detail.GetHashCode();
        res += this.Kind.GetHashCode();
        if (Description != null)
            res += Description.GetHashCode();
        return res;
    }

    public static bool operator ==(FileItem set1, FileItem set2)
    {
        // A null left side equals only null; a null right side reaches Equals, which returns
        // false.
        if (Object.ReferenceEquals(set1, null))
            return (Object.ReferenceEquals(set2, null));
        return set1.Equals(set2);
    }
    public static bool operator !=(FileItem set1, FileItem set2)
    {
        return !(set1 == set2);
    }

    public bool HasSameName(FileItem set1)
    {
        // Compares names ordinally; a null set1 throws NullReferenceException.
        return string.Equals(this.Name, set1.Name);
    }
}
