/*
 * Builds an entry from an XML node, reading a text id, a 64-bit size and a level code from named
 * child elements after the base constructor has processed the same node. Equality compares the
 * inherited fields plus these three, and the hash sums the same fields, so equal objects hash
 * alike.
 */
using System;
using System.Xml;

public class ExtendedGrantee : EntryBase
{
    public string Id;
    public long Size;
    /// <summary>
    /// The constructor always overwrites this default with the converted value.
    /// </summary>
    public int Level = 3;

    public ExtendedGrantee(XmlNode node) : base(node)
    {
        // A missing child element makes the indexer return null, so reading InnerText throws.
        Id = node[StringTable.a(34539)].InnerText;
        // long.Parse throws on text that is not an integer or does not fit in 64 bits.
        Size = long.Parse(node[StringTable.a(14050)].InnerText);
        Level = ModeConverter.ParseModeCode(node[StringTable.a(22063)].InnerText);
    }

    public override bool Equals(Object obj)
    {
        if (obj == null)
        {
            return false;
        }
        ExtendedGrantee set = obj as ExtendedGrantee;
        if (Object.ReferenceEquals(set, null))
        {
            // Objects that are not ExtendedGrantee are judged by the base class comparison.
            return base.Equals(obj);
        }
        if (Identifier == set.Identifier && Category == set.Category && Enabled == set.Enabled && Created == set.Created && Source == set.Source && Note == set.Note && Id == set.Id && Size == set.Size && Level == set.Level)
        {
            return true;
        }
        return false;
    }

    public override int GetHashCode()
    {
        int hash = 0;
        // Null strings add nothing, and the sum ignores field order.
        if (Identifier != null) hash += Identifier.GetHashCode();
        if (Category != null) hash += Category.GetHashCode();
        hash += Enabled.GetHashCode();
        hash += Created.GetHashCode();
        if (Source != null) hash += Source.GetHashCode();
        if (Note != null) hash += Note.GetHashCode();
        if (Id != null) hash += Id.GetHashCode();
        hash += Size.GetHashCode();
        hash += Level.GetHashCode();
        return hash;
    }

    public static bool operator ==(ExtendedGrantee set1, ExtendedGrantee set2)
    {
        if (Object.ReferenceEquals(set1, null))
        {
            return Object.ReferenceEquals(set2, null);
        }

        // The cast picks the Equals(Object) override, which returns false when the right side is
        // null.
        return set1.Equals((object)set2);
    }

    public static bool operator !=(ExtendedGrantee set1, ExtendedGrantee set2)
    {
        return !(set1 == set2);
    }
}
