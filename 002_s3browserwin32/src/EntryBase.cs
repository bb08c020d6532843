/*
 * Base type for entries read from XML. Each entry carries an identifier, a category, an enabled
 * flag, a creation time, and two optional strings taken from a nested element. The XML constructor
 * fills these six fields. Equals, GetHashCode and the operators treat two entries as equal when
 * all six fields match.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Security;
using System.Diagnostics.CodeAnalysis;

public abstract class EntryBase
{
    public string Identifier;
    public string Category;
    public bool Enabled;
    public string Source;
    public string Note;
    public DateTime Created = DateTime.MinValue;

    public EntryBase()
    {
    }

    /// <summary>
    /// The four top-level elements are required: a missing one throws NullReferenceException, and
    /// bool.Parse or DateTime.Parse throw FormatException on text they cannot read. The nested
    /// element and both of its children are optional, so Source and Note can stay null.
    /// </summary>
    public EntryBase(XmlNode node)
    {
        Identifier = node[StringTable.a(21909)].InnerText;
        this.Category = node[StringTable.a(26256)].InnerText;
        this.Enabled = bool.Parse(node[StringTable.a(26286)].InnerText);
        this.Created = DateTime.Parse(node[StringTable.a(24741)].InnerText);

        if (node[StringTable.a(29241)] != null)
        {
            XmlNode n0 = node[StringTable.a(29241)];
            if (n0[StringTable.a(37223)] != null)
                this.Source = n0[StringTable.a(37223)].InnerText;
            if (n0[StringTable.a(26277)] != null)
                this.Note = n0[StringTable.a(26277)].InnerText;
        }
    }

    public bool HasSuffix
    {
        get
        {
            if (string.IsNullOrEmpty(Identifier))
                return false;
            // False for a null or empty Identifier; otherwise true when it ends with
            // LinkHelper.Delimiter.
            return Identifier.EndsWith(LinkHelper.Delimiter);
        }
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        // The cast accepts any subclass, so two entries of different derived types with the same
        // six fields compare equal.
        EntryBase other = obj as EntryBase;
        if (Object.ReferenceEquals(other, null))
            return false;

        return this.Identifier == other.Identifier &&
            this.Category == other.Category &&
            this.Enabled == other.Enabled &&
            this.Created == other.Created &&
            this.Source == other.Source &&
            this.Note == other.Note;
    }

    public override int GetHashCode()
    {
        int res = 0;
        if (Identifier != null)
            res += Identifier.GetHashCode();
        if (this.Category != null)
            res += this.Category.GetHashCode();
        res += this.Enabled.GetHashCode();
        res += this.Created.GetHashCode();
        if (this.Source != null)
            res += this.Source.GetHashCode();
        if (this.Note != null)
            res += this.Note.GetHashCode();
        return res;
    }

    public static bool operator ==(EntryBase set1, EntryBase set2)
    {
        if (Object.ReferenceEquals(set1, null))
            return (Object.ReferenceEquals(set2, null));
        return set1.Equals(set2);
    }
    public static bool operator !=(EntryBase set1, EntryBase set2)
    {
        return !(set1 == set2);
    }
}
