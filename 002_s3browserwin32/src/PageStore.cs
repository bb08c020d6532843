using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

/// <summary>
/// Keeps two lists of file filters and stores them in an XML file.
/// </summary>
public abstract class PageStore
{
    /// <summary>
    /// The path of the settings file.
    /// </summary>
    private string filePath;

    /// <summary>
    /// The name of the root element.
    /// </summary>
    private static readonly string rootElementName = StringTable.a(44723);

    /// <summary>
    /// The name of the element holding the active filters.
    /// </summary>
    private static readonly string activeElementName = StringTable.a(44720);

    /// <summary>
    /// The name of the element holding the staged filters.
    /// </summary>
    private static readonly string stagedElementName = StringTable.a(36232);

    /// <summary>
    /// The active filters.
    /// </summary>
    private List<FileFilter> activePages = new List<FileFilter>();

    /// <summary>
    /// The staged filters.
    /// </summary>
    private List<FileFilter> stagedPages = new List<FileFilter>();

    /// <summary>
    /// Initializes a new instance of the <see cref="PageStore" /> class.
    /// </summary>
    /// <param name="path">
    /// The path of the settings file.
    /// </param>
    public PageStore(string path)
    {
        // The path must be set before loading, because the load reads from it.
        filePath = path;
        // A missing or unreadable file leaves both lists empty instead of throwing.
        this.Load();
    }

    /// <summary>
    /// Gets a copy of the active filters.
    /// </summary>
    public FileFilter[] ActivePages
    {
        get
        {
            lock (activePages)
            {
                // The caller gets a snapshot array, so it can iterate while the list is replaced.
                return activePages.ToArray();
            }
        }
    }

    /// <summary>
    /// Gets a copy of the staged filters.
    /// </summary>
    public FileFilter[] StagedPages
    {
        get
        {
            lock (stagedPages)
            {
                return stagedPages.ToArray();
            }
        }
    }

    /// <summary>
    /// Replaces one of the lists and saves the file.
    /// </summary>
    /// <param name="listKind">
    /// 1 for the active list, 2 for the staged list.
    /// </param>
    /// <param name="pages">
    /// The new filters.
    /// </param>
    public void ReplacePages(int listKind, FileFilter[] pages)
    {
        // An unknown list kind is logged and neither list changes. The file is still rewritten
        // with the current contents.
        switch (listKind)
        {
            case 1:
                lock (activePages)
                {
                    activePages.Clear();
                    // The clear and the refill sit inside one lock, so readers never see a
                    // half-filled list. A null array throws here, before anything is saved.
                    activePages.AddRange(pages);
                }
                break;
            case 2:
                lock (stagedPages)
                {
                    stagedPages.Clear();
                    stagedPages.AddRange(pages);
                }
                break;
            default:
                Logger.Log.Error(StringTable.a(44886) + listKind.ToString());
                break;
        }

        this.Save();
    }

    /// <summary>
    /// Checks whether a path passes the filters.
    /// </summary>
    /// <param name="path">
    /// The path to check.
    /// </param>
    /// <returns>
    /// True if the path passes.
    /// </returns>
    public bool MatchesPath(string path)
    {
        // Only inclusive active filters count. With none of them, every path passes this stage.
        // With one or more, the path must match at least one.
        lock (activePages)
        {
            bool matched = false;
            int inclusiveCount = 0;
            foreach (FileFilter filter in activePages)
            {
                if (filter.IsInclusive)
                {
                    // The count keeps rising after a match is skipped past, but the loop breaks on
                    // the first match. Only a zero or nonzero count matters.
                    inclusiveCount++;
                }

                if (!filter.IsInclusive)
                {
                    continue;
                }

                if (filter.IsMatch(path))
                {
                    matched = true;
                    break;
                }
            }

            if (inclusiveCount > 0 && !matched)
            {
                return false;
            }
        }

        // An inclusive staged filter that matches rejects the path even when the active list
        // accepted it. Staged filters that are not inclusive are ignored here.
        lock (stagedPages)
        {
            foreach (FileFilter filter in stagedPages)
            {
                if (filter.IsInclusive && filter.IsMatch(path))
                {
                    return false;
                }
            }
        }

        // With both lists empty, every path passes.
        return true;
    }

    /// <summary>
    /// Writes both lists to the settings file.
    /// </summary>
    private void Save()
    {
        // Elements open and close in nested order: the root, then the active block, then the
        // staged block, then the root closes. Load finds the blocks by these same names.
        StringBuilder builder = new StringBuilder();
        builder.AppendFormat(StringTable.a(36413), rootElementName);
        builder.AppendFormat(StringTable.a(36413), activeElementName);
        lock (activePages)
        {
            foreach (FileFilter filter in activePages)
            {
                builder.Append(filter.ToXml());
            }
        }

        builder.AppendFormat(StringTable.a(36388), activeElementName);
        builder.AppendFormat(StringTable.a(36413), stagedElementName);
        lock (stagedPages)
        {
            foreach (FileFilter filter in stagedPages)
            {
                builder.Append(filter.ToXml());
            }
        }

        builder.AppendFormat(StringTable.a(36388), stagedElementName);
        builder.AppendFormat(StringTable.a(36388), rootElementName);
        // The text goes to a file with an extra suffix alongside the target path.
        // LinkHelper.SaveText receives both paths.
        LinkHelper.SaveText(filePath + StringTable.a(44673), filePath, builder.ToString());
    }

    /// <summary>
    /// Reads both lists from the settings file.
    /// </summary>
    private void Load()
    {
        if (!FileSystemPaths.FileExists(filePath))
        {
            return;
        }

        try
        {
            XmlDocument document = new XmlDocument();
            // With the resolver off, external entities and DTDs are not fetched while parsing.
            document.XmlResolver = null;
            document.Load(filePath);

            XmlNode activeNode = document.DocumentElement[activeElementName];
            // A missing or empty element leaves that list unchanged, so the other list can still
            // load.
            if (activeNode != null && activeNode.HasChildNodes)
            {
                foreach (XmlNode child in activeNode.ChildNodes)
                {
                    lock (activePages)
                    {
                        activePages.Add(FileFilter.FromXml(child));
                    }
                }
            }

            XmlNode stagedNode = document.DocumentElement[stagedElementName];
            if (stagedNode != null && stagedNode.HasChildNodes)
            {
                foreach (XmlNode child in stagedNode.ChildNodes)
                {
                    lock (stagedPages)
                    {
                        stagedPages.Add(FileFilter.FromXml(child));
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Any parse or filter error is logged and swallowed. Filters added before the failure
            // stay in the lists.
            Logger.Log.Error(StringTable.a(44676) + ex.ToString());
        }
    }
}
