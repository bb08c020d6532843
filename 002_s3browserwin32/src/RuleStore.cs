/*
 * Keeps the list of archive rules in an XML file in the settings folder and caches it in a static
 * list after the first Load. Serialize and Deserialize wrap each rule's ToXml and FromXml in an
 * outer root element. Save replaces the cache and rewrites the file. Resolve walks the cached
 * rules to decide, for one name and path, whether to compress, at what level, and which folder to
 * use.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using Ionic.Zlib;

public static class DriverCollector
{
    private static List<ArchiveSettings> rules;

    private static string RulesFilePath
    {
        get
        {
            return LongPathFileSystem.ResolveRelativePath(XmlSettingsBase.SettingsFolder, StringTable.Get(36224));
        }
    }

    public static string Serialize(ArchiveSettings[] items)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(StringTable.Get(36269));
        for (int i = 0; i < items.Length; i++)
        {
            builder.Append(items[i].ToXml());
        }
        builder.Append(StringTable.Get(36257));
        return builder.ToString();
    }

    public static ArchiveSettings[] Deserialize(string xml)
    {
        XmlDocument document = new XmlDocument();
        // A null resolver stops the parser from fetching external resources that the document
        // refers to.
        document.XmlResolver = null;
        document.LoadXml(xml);
        List<ArchiveSettings> result = new List<ArchiveSettings>();
        // Each child of the root is read as one rule, and a root with no children yields an empty
        // array.
        if (document.DocumentElement.HasChildNodes)
        {
            foreach (XmlNode node in document.DocumentElement)
            {
                result.Add(ArchiveSettings.FromXml(node));
            }
        }
        return result.ToArray();
    }

    public static ArchiveSettings[] Load()
    {
        // Only the first call reads the disk. Later calls return a new array copied from the
        // cache, and a missing file gives an empty list.
        if (rules == null)
        {
            if (File.Exists(RulesFilePath))
            {
                rules = new List<ArchiveSettings>(Deserialize(File.ReadAllText(RulesFilePath)));
            }
            else
            {
                rules = new List<ArchiveSettings>();
            }
        }
        return rules.ToArray();
    }

    public static void Save(ArchiveSettings[] items)
    {
        rules = new List<ArchiveSettings>(items);
        File.WriteAllText(RulesFilePath, Serialize(items));
    }

    public static void Resolve(string name, string path, out bool compress, out bool useFolder, out CompressionLevel level, out string folder)
    {
        compress = false;
        useFolder = false;
        folder = null;
        level = (CompressionLevel)0;
        ArchiveSettings[] items = Load();
        for (int i = 0; i < items.Length; i++)
        {
            ArchiveSettings rule = items[i];
            if (!rule.Enabled)
            {
                continue;
            }
            // This check runs only when an enabled rule is reached. Matching continues, and later
            // matches overwrite the level or folder, until both are set. Example: rule 1 gives
            // level 5 and rule 2 gives level 9 plus a folder, so the next enabled rule returns
            // with level 9.
            if (compress && useFolder)
            {
                return;
            }
            // An empty pattern matches anything. Both sides are lowercased, so the match ignores
            // case.
            if (!string.IsNullOrEmpty(rule.Pattern) && !new WildcardRegex(rule.Pattern.ToLower()).IsMatch(name.ToLower()))
            {
                continue;
            }
            if (!string.IsNullOrEmpty(rule.PathPattern) && !new WildcardRegex(rule.PathPattern.ToLower()).IsMatch(path.ToLower()))
            {
                continue;
            }
            if ((int)rule.Level > 0)
            {
                compress = true;
                level = rule.Level;
            }
            if (!string.IsNullOrEmpty(rule.Folder))
            {
                useFolder = true;
                folder = rule.Folder;
            }
        }
    }

    public static bool IsMatch2(string name, string path)
    {
        bool compress = false;
        bool useFolder = false;
        CompressionLevel level = (CompressionLevel)0;
        string folder = null;
        Resolve(name, path, out compress, out useFolder, out level, out folder);
        if (compress)
        {
            return true;
        }
        return useFolder;
    }
}
