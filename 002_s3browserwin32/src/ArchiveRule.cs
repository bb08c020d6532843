/*
 * Holds one archiving rule and converts it to and from an XML element. The rule has a name
 * pattern, a path pattern, a compression level, a target folder and an enabled flag. ToXml writes
 * child elements named by the static tag fields, and FromXml reads them back by the same names, so
 * the two must change together. Description and ToString build display text from the same fields.
 */
using System.Security;
using System.Text;
using System.Xml;
using Ionic.Zlib;

public class ArchiveSettings
{
    public string Pattern;

    public string PathPattern;

    public CompressionLevel Level;

    public string Folder;

    private static readonly string ElementTag;

    private static readonly string EnabledTag;

    private static readonly string PatternTag;

    private static readonly string PathPatternTag;

    private static readonly string LevelTag;

    private static readonly string FolderTag;

    public bool Enabled = true;

    static ArchiveSettings()
    {
        ElementTag = StringTable.Get(36468);
        EnabledTag = StringTable.Get(36238);
        PatternTag = StringTable.Get(36236);
        PathPatternTag = StringTable.Get(36234);
        LevelTag = StringTable.Get(36232);
        FolderTag = StringTable.Get(36226);
    }

    public ArchiveSettings()
    {
    }

    public ArchiveSettings(bool enabled, string pattern, string pathPattern, CompressionLevel level, string folder)
    {
        Enabled = enabled;
        Pattern = pattern;
        PathPattern = pathPattern;
        Level = level;
        Folder = folder;
    }

    public string ToXml()
    {
        StringBuilder builder = new StringBuilder();
        // Text fields go through SecurityElement.Escape so characters such as < or & cannot break
        // the markup. Enabled and Level are written as bool and integer text, which FromXml reads
        // back with bool.Parse and int.Parse.
        builder.AppendFormat(StringTable.Get(36413), ElementTag);
        builder.AppendFormat(StringTable.Get(36395), EnabledTag, Enabled);
        builder.AppendFormat(StringTable.Get(36395), PatternTag, SecurityElement.Escape(Pattern));
        builder.AppendFormat(StringTable.Get(36395), PathPatternTag, SecurityElement.Escape(PathPattern));
        builder.AppendFormat(StringTable.Get(36395), LevelTag, (int)Level);
        builder.AppendFormat(StringTable.Get(36395), FolderTag, SecurityElement.Escape(Folder));
        builder.AppendFormat(StringTable.Get(36388), ElementTag);
        return builder.ToString();
    }

    public static ArchiveSettings FromXml(XmlNode node)
    {
        // The node indexer returns the first child element with that name, so a missing element
        // gives null and reading its InnerText throws. Unparseable Enabled or Level text throws
        // FormatException.
        return new ArchiveSettings(
            bool.Parse(node[EnabledTag].InnerText),
            node[PatternTag].InnerText,
            node[PathPatternTag].InnerText,
            (CompressionLevel)int.Parse(node[LevelTag].InnerText),
            node[FolderTag].InnerText);
    }

    public string Description
    {
        get
        {
            string description = string.Empty;
            // A level above zero means compression is on. With level zero and no folder, the
            // result is an empty string.
            if ((int)Level > 0)
            {
                description += StringTable.Get(36407);
            }
            if (!string.IsNullOrEmpty(Folder))
            {
                description += StringTable.Get(36418);
            }
            return description.Trim();
        }
    }

    public override string ToString()
    {
        return string.Format(
            StringTable.Get(36445),
            Enabled ? StringTable.Get(36476) : StringTable.Get(36453),
            Pattern,
            PathPattern,
            Description);
    }
}
