/// <summary>
/// Holds one file record read from an XML node and writes it back out as escaped markup text. The
/// constructor sets -1 and DateTime.MinValue as "not present" markers. Parse replaces a marker only
/// when the matching child element exists. Describe tests against those same markers to decide
/// which optional parts to write, so the two methods must agree on them. IsEnabled treats Flag as a
/// two-state value keyed by two fixed strings.
/// </summary>
public class FileEntry
{
    public string Name;
    public string Description;
    public string Flag;
    public long Length;
    public System.DateTime Modified;
    public long CompressedLength;
    public System.DateTime CompressedModified;
    public long Checksum;
    public long Offset;

    /// <summary>
    /// Reads true only when Flag equals the first string exactly, so any other text, including null
    /// or a parsed unexpected value, reads false. Setting always overwrites Flag with one of the
    /// two strings.
    /// </summary>
    public bool IsEnabled
    {
        get
        {
            return StringTable.a(34607) == this.Flag;
        }
        set
        {
            this.Flag = value ? StringTable.a(34607) : StringTable.a(34596);
        }
    }

    public FileEntry()
    {
        // These sentinels mean "absent" throughout the class, so a genuine length, checksum or
        // offset of -1 would be treated as missing by Describe.
        this.Length = -1L;
        this.Modified = System.DateTime.MinValue;
        this.CompressedLength = -1L;
        this.CompressedModified = System.DateTime.MinValue;
        this.Checksum = -1L;
        this.Offset = -1L;
    }

    /// <summary>
    /// Every child element is optional, and a missing one leaves the constructor default in place.
    /// long.Parse and DateTime.Parse throw on malformed text, which aborts the whole parse with no
    /// partial entry returned.
    /// </summary>
    public static FileEntry Parse(System.Xml.XmlNode node)
    {
        FileEntry entry = new FileEntry();
        if (node[StringTable.a(39482)] != null)
        {
            entry.Name = node[StringTable.a(39482)].InnerText;
        }
        if (node[StringTable.a(28135)] != null)
        {
            entry.Description = node[StringTable.a(28135)].InnerText;
        }
        if (node[StringTable.a(54472)] != null)
        {
            entry.Flag = node[StringTable.a(54472)].InnerText;
        }
        // The plain and compressed sizes share the same inner child keys and differ only in their
        // parent element, so a change to one key affects both pairs.
        if (node[StringTable.a(62251)] != null)
        {
            if (node[StringTable.a(62251)][StringTable.a(57121)] != null)
            {
                entry.Length = long.Parse(node[StringTable.a(62251)][StringTable.a(57121)].InnerText);
            }
            if (node[StringTable.a(62251)][StringTable.a(36062)] != null)
            {
                // AdjustToUniversal together with the invariant culture converts a timestamp that
                // carries an offset to UTC. For example, 12:00 at +02:00 is stored as 10:00.
                entry.Modified = System.DateTime.Parse(node[StringTable.a(62251)][StringTable.a(36062)].InnerText, (System.IFormatProvider) System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal);
            }
        }
        if (node[StringTable.a(37288)] != null)
        {
            if (node[StringTable.a(37288)][StringTable.a(57121)] != null)
            {
                entry.CompressedLength = long.Parse(node[StringTable.a(37288)][StringTable.a(57121)].InnerText);
            }
            if (node[StringTable.a(37288)][StringTable.a(36062)] != null)
            {
                entry.CompressedModified = System.DateTime.Parse(node[StringTable.a(37288)][StringTable.a(36062)].InnerText, (System.IFormatProvider) System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal);
            }
        }
        // Checksum and Offset read the same inner child key under different parent elements.
        System.Xml.XmlNode xmlNode1 = node[StringTable.a(103816)];
        if (xmlNode1 != null)
        {
            System.Xml.XmlNode xmlNode2 = xmlNode1[StringTable.a(103852)];
            if (xmlNode2 != null)
            {
                entry.Checksum = long.Parse(xmlNode2.InnerText);
            }
        }
        System.Xml.XmlNode n = node[StringTable.a(103901)];
        if (n != null && n[StringTable.a(103852)] != null)
        {
            entry.Offset = long.Parse(n[StringTable.a(103852)].InnerText);
        }
        return entry;
    }

    public string Describe()
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        stringBuilder.Append(StringTable.a(103517));
        stringBuilder.AppendFormat(StringTable.a(39761), (object) System.Security.SecurityElement.Escape(this.Name));
        stringBuilder.AppendFormat(StringTable.a(103444), (object) System.Security.SecurityElement.Escape(this.Description));
        stringBuilder.AppendFormat(StringTable.a(28022), (object) System.Security.SecurityElement.Escape(this.Flag));
        // Length wins over Modified. With Length 500 and a known Modified, only the length part is
        // written, and the time appears only when Length is -1. The compressed pair follows the
        // same rule.
        if (-1L != this.Length)
        {
            stringBuilder.AppendFormat(StringTable.a(103921), (object) this.Length);
            // The same trailing piece closes whichever branch of the first pair ran, while the
            // compressed pair appends none.
            stringBuilder.Append(StringTable.a(103427));
        }
        else if (System.DateTime.MinValue != this.Modified)
        {
            stringBuilder.AppendFormat(StringTable.a(103514), (object) DateTimeHelper.FormatDisplay(this.Modified));
            stringBuilder.Append(StringTable.a(103427));
        }
        if (-1L != this.CompressedLength)
            stringBuilder.AppendFormat(StringTable.a(103545), (object) this.CompressedLength);
        else if (System.DateTime.MinValue != this.CompressedModified)
            stringBuilder.AppendFormat(StringTable.a(103555), (object) DateTimeHelper.FormatDisplay(this.CompressedModified));
        if (-1L != this.Checksum)
        {
            stringBuilder.AppendFormat(StringTable.a(103637), (object) this.Checksum);
            stringBuilder.Append(StringTable.a(104215));
        }
        if (-1L != this.Offset)
            stringBuilder.AppendFormat(StringTable.a(104272), (object) this.Offset);
        // The closing piece is appended after all the optional parts, whichever of them were
        // written.
        stringBuilder.Append(StringTable.a(104368));
        return stringBuilder.ToString();
    }
}
