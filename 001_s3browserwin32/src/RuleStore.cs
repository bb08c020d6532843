/*
 * Keeps two lists of file filters, an include list and an exclude list, and stores them as XML at
 * a path given by the subclass. The constructor loads the file once, ReplaceRules swaps a whole
 * list and rewrites the file, and Matches tests a path against both lists. Each list is guarded by
 * a lock on the list object itself, so readers, the matcher and the writer can run on different
 * threads.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

public abstract class RuleStore
{
    private string filePath;
    private static readonly string rootElementName;
    private static readonly string rulesElementName;
    private static readonly string fallbackRulesElementName;
    private List<FileFilter> rules = new List<FileFilter>();
    private List<FileFilter> fallbackRules = new List<FileFilter>();

    /// <summary>
    /// Returns a copy made under the lock, so callers can enumerate it without holding the lock,
    /// and later replacements do not change it.
    /// </summary>
    public FileFilter[] Rules
    {
        get
        {
            FileFilter[] result;
            lock ( rules )
            {
                result = rules.ToArray();
            }
            return result;
        }
    }

    public FileFilter[] FallbackRules
    {
        get
        {
            FileFilter[] result;
            lock ( fallbackRules )
            {
                result = fallbackRules.ToArray();
            }
            return result;
        }
    }

    /// <summary>
    /// The element names are fixed once here, before any constructor calls Load.
    /// </summary>
    static RuleStore()
    {
        rootElementName = StringTable.a(42094);
        fallbackRulesElementName = StringTable.a(34655);
        rulesElementName = StringTable.a(42091);
    }

    /// <summary>
    /// Load runs inside the base constructor, so a subclass constructor body sees the lists already
    /// filled; a missing file leaves both lists empty.
    /// </summary>
    public RuleStore(string path)
    {
        filePath = path;
        Load();
    }

    /// <summary>
    /// A listId of 1 selects Rules and 2 selects FallbackRules; any other value only logs a
    /// warning.
    /// </summary>
    public void ReplaceRules(int listId, FileFilter[] items)
    {
        switch ( listId )
        {
            case 1:
                lock ( rules )
                {
                    // Clear and AddRange share one lock, so readers never see a half-replaced
                    // list; a null items array throws after Clear, leaving the list empty and the
                    // file unwritten.
                    rules.Clear();
                    rules.AddRange(items);
                }
                break;
            case 2:
                lock ( fallbackRules )
                {
                    fallbackRules.Clear();
                    fallbackRules.AddRange(items);
                }
                break;
            default:
                Logger.Instance.LogWarning(StringTable.a(42037) + listId.ToString());
                break;
        }
        Save();
    }

    /// <summary>
    /// Rules act as an include list only when at least one of them is active, and the fallback
    /// rules then exclude. For example, one active rule that misses the path returns false at once.
    /// With no active rules, a path that hits an active fallback rule returns false, and any other
    /// path returns true.
    /// </summary>
    public bool Matches(string path)
    {
        lock ( rules )
        {
            bool matched = false;
            int activeCount = 0;
            foreach ( FileFilter rule in rules )
            {
                if ( rule.IsActive )
                {
                    activeCount++;
                }
                if ( rule.IsActive && rule.IsMatch(path) )
                {
                    matched = true;
                    break;
                }
            }
            if ( activeCount > 0 && !matched )
            {
                return false;
            }
        }
        lock ( fallbackRules )
        {
            foreach ( FileFilter rule in fallbackRules )
            {
                if ( rule.IsActive && rule.IsMatch(path) )
                {
                    return false;
                }
            }
        }
        return true;
    }

    private void Save()
    {
        StringBuilder builder = new StringBuilder();
        builder.AppendFormat(StringTable.a(34028), rootElementName);
        builder.AppendFormat(StringTable.a(34028), rulesElementName);
        lock ( rules )
        {
            foreach ( FileFilter rule in rules )
            {
                builder.Append(rule.ToXml());
            }
        }
        builder.AppendFormat(StringTable.a(34023), rulesElementName);
        builder.AppendFormat(StringTable.a(34028), fallbackRulesElementName);
        lock ( fallbackRules )
        {
            foreach ( FileFilter rule in fallbackRules )
            {
                builder.Append(rule.ToXml());
            }
        }
        builder.AppendFormat(StringTable.a(34023), fallbackRulesElementName);
        builder.AppendFormat(StringTable.a(34023), rootElementName);
        ApiContext.SaveTextFile(filePath + StringTable.a(42072), filePath, builder.ToString());
    }

    private void Load()
    {
        if ( !LongPathFileSystem.FileExists(filePath) )
        {
            return;
        }
        try
        {
            XmlDocument document = new XmlDocument();
            // With no resolver set, external DTDs or entities referenced by the file are not
            // fetched.
            document.XmlResolver = null;
            document.Load(filePath);
            XmlNode rulesNode = document.DocumentElement[rulesElementName];
            if ( rulesNode != null && rulesNode.HasChildNodes )
            {
                foreach ( XmlNode child in rulesNode.ChildNodes )
                {
                    lock ( rules )
                    {
                        rules.Add(FileFilter.FromXml(child));
                    }
                }
            }
            XmlNode fallbackNode = document.DocumentElement[fallbackRulesElementName];
            if ( fallbackNode != null && fallbackNode.HasChildNodes )
            {
                foreach ( XmlNode child in fallbackNode.ChildNodes )
                {
                    lock ( fallbackRules )
                    {
                        fallbackRules.Add(FileFilter.FromXml(child));
                    }
                }
            }
        }
        catch ( Exception ex )
        {
            Logger.Instance.LogWarning(StringTable.a(42055) + ex.ToString());
        }
    }
}
