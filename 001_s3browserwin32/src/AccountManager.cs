/*
 * Keeps the list of storage accounts and the currently selected one, stored as an XML file in the
 * settings folder. Accounts reads the list from disk on its first access and caches it under
 * accountsLock. The selection is guarded by selectionLock, and assigning it writes a
 * DefaultAccountName attribute on the document root. SaveAccounts replaces the cache, picks the
 * selection again by name, and writes the whole list to a temporary file before copying it over
 * the real file. LoadDocument falls back to that temporary copy when the main file fails to parse,
 * and AddAccount and ReloadAccounts both end in SaveAccounts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Security;
using System.Text;
using System.Windows.Forms;
using s3browser_win32;


public static class AccountManager
{
    static readonly string accountsFileName = "accounts.xml";
    /// <summary>
    /// Full path of the accounts file inside the settings folder; it is recomputed on every access,
    /// so it follows any change of XmlSettingsBase.SettingsFolder.
    /// </summary>
    static string AccountsPath { get { return LongPathFileSystem.ResolveRelativePath(XmlSettingsBase.SettingsFolder, accountsFileName); } }
    /// <summary>
    /// Sibling file that SaveAccounts writes first; File.Copy leaves it in place, so LoadDocument
    /// can read it as a recovery copy when the main file will not parse.
    /// </summary>
    static string TempPath { get { return AccountsPath + ".tmp"; } }
    /// <summary>
    /// Set only by ReadAccounts from the root attribute; the selection getter matches it against
    /// account names.
    /// </summary>
    private static string defaultAccountName = null;
    private static List<StorageProvider> accounts = null;
    static readonly object accountsLock = new object();
    static readonly object selectionLock = new object();
    static StorageProvider selectedAccount = null;

    /// <summary>
    /// Loads from disk once, then returns a new array copied from the cache on every call, so
    /// callers can iterate without holding the lock and do not see later changes.
    /// </summary>
    public static StorageProvider[] Accounts { get { lock (accountsLock) { if (accounts == null) accounts = new List<StorageProvider>(ReadAccounts()); } return accounts.ToArray(); } }
    /// <summary>
    /// Linear, case-sensitive search by name: the first match wins when names repeat, and null is
    /// returned when nothing matches.
    /// </summary>
    public static StorageProvider FindAccount(string name) { foreach (var ac in Accounts) if (ac.Name == name) return ac; return null; }
    public static StorageProvider SelectedAccount
    {
        get
        {
            lock (selectionLock)
            {
                // Selection order is the saved default name, then the first account, then a dialog
                // asking for a new account, on the UI thread only (the workers are background threads
                // and get null). A cancelled dialog leaves the selection null.
                if (selectedAccount == null)
                {
                    var all = Accounts;
                    foreach (var ac in all)
                    {
                        // There is no break, so when several accounts share the default name the
                        // last one is selected; calling the setter while holding selectionLock
                        // works because C# locks are reentrant on the same thread.
                        if (defaultAccountName == ac.Name)
                            SelectedAccount = ac;
                    }
                    if (selectedAccount == null && all.Length > 0)
                        SelectedAccount = all[0];
                    if (selectedAccount == null && !System.Threading.Thread.CurrentThread.IsBackground)
                    {
                        var dialog = new S3SettingsDialog(null);
                        if (DialogResult.OK == dialog.ShowDialog())
                        {
                            AddAccount(dialog.Profile);
                            SelectedAccount = dialog.Profile;
                        }
                    }
                }
                return selectedAccount;
            }
        }
        set
        {
            lock (selectionLock)
            {
                // The in-memory selection changes even when the early returns below skip writing
                // it to disk, for example before the file exists or when the file cannot be
                // loaded.
                selectedAccount = value;
                if (!File.Exists(AccountsPath)) return;
                if (selectedAccount == null) return;
                var doc = LoadDocument();
                if (doc == null) return;
                // Updates the attribute in place when it is present and appends it otherwise, so
                // the root never ends up with two DefaultAccountName attributes.
                if (doc.DocumentElement.HasAttributes && doc.DocumentElement.Attributes[@"DefaultAccountName"] != null)
                {
                    doc.DocumentElement.Attributes[@"DefaultAccountName"].Value = value.Name;
                }
                else
                {
                    var attr = doc.CreateAttribute(@"DefaultAccountName");
                    attr.Value = value.Name;
                    doc.DocumentElement.Attributes.Append(attr);
                }
                // Saves straight to the accounts file, not through the temporary file.
                doc.Save(AccountsPath);
            }
        }
    }
    public static bool HasSelectedAccount { get { lock (selectionLock) return null != selectedAccount; } }
    /// <summary>
    /// Returns false when the getter yields no account (for example on a background thread with no
    /// accounts) and when the selected account's keys fail to decrypt.
    /// </summary>
    public static bool CanDecryptCredentials()
    {
        if (SelectedAccount == null) return false;
        if (SelectedAccount.TryToDecryptAccessKeys() == false) return false;
        return true;
    }

    /// <summary>
    /// Returns an empty array when the file is missing or its root has no children. Each child
    /// element is parsed separately, so a bad entry is logged and skipped while the rest still
    /// load. A failure outside the per-entry loop is caught, logged and reported, and whatever was
    /// read so far is returned.
    /// </summary>
    private static StorageProvider[] ReadAccounts()
    {
        var accs = new List<StorageProvider>();
        try
        {
            if (File.Exists(AccountsPath) == false) return accs.ToArray();
            XmlDocument xd = LoadDocument();

            if (xd.DocumentElement == null || xd.DocumentElement.HasChildNodes == false)
                return accs.ToArray();
            // Read before the account loop so that the selection getter can match it once Accounts
            // is populated.
            if (xd.DocumentElement.Attributes[@"DefaultAccountName"] != null)
                defaultAccountName = xd.DocumentElement.Attributes[@"DefaultAccountName"].InnerText;

            foreach (XmlNode n in xd.DocumentElement)
            {
                try
                {
                    accs.Add(StorageProvider.FromXml(n));
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogWarning(@"Fail to read account informaions." + ex.ToString());
                    ShowDamagedMessage();
                }
            }
        }
        catch (Exception ex)
        {
            Logger.Instance.LogWarning(@"Fail to read account informaions." + ex.ToString());
            ShowDamagedMessage();
        }
        return accs.ToArray();
    }

    private static XmlDocument LoadDocument()
    {
        var xd = new XmlDocument();
        // Disables resolution of external entities and DTDs referenced by the file.
        xd.XmlResolver = null;
        try
        {
            xd.Load(AccountsPath);
        }
        catch (XmlException)
        {
            Logger.Instance.LogWarning(string.Format("{0} file is broken.", accountsFileName));
            if (LongPathFileSystem.FileExists(TempPath) == false)
            {
                ShowDamagedMessage();
                return null;
            }
            Logger.Instance.LogInfo(string.Format("{0} may be damaged.", accountsFileName));
            try
            {
                // The temporary copy holds the last list that SaveAccounts wrote, so recovery
                // restores the most recent save.
                xd.Load(TempPath);
                return xd;
            }
            catch
            {
                Logger.Instance.LogError("Cannot recover previous account informations.");
                ShowDamagedMessage();
            }
            return null;
        }
        return xd;
    }

    private static void ShowDamagedMessage()
    {
        // Skips the message box when the process has no interactive desktop, as when it runs as a
        // service.
        if (Environment.UserInteractive == false)
            return;
        MessageBox.Show(string.Format("{0} may be damaged.", accountsFileName), AppStrings.DetailsText, MessageBoxButtons.OK, MessageBoxIcon.Error);
    }

    /// <summary>
    /// The cache becomes a copy of the given array, so later changes to the caller's array do not
    /// reach it. The selection is kept by name and switched to the matching new instance; otherwise
    /// it falls to the first account, or to null for an empty list.
    /// </summary>
    public static void SaveAccounts(StorageProvider[] accountList)
    {
        var sb = new StringBuilder();
        var changed = false;
        lock (accountsLock)
        {
            accounts = new List<StorageProvider>(accountList);
            foreach (var ac in accounts)
                sb.Append(ac.ToXml());
        }
        foreach (var ac in accountList)
        {
            if (SelectedAccount.Name == ac.Name)
            { changed = true; SelectedAccount = ac; }
        }
        if (!changed) { if (accountList.Length > 0) SelectedAccount = accountList[0]; else SelectedAccount = null; }
        // The header is prepended after the selection is settled, so DefaultAccountName names the
        // final choice; the name is XML-escaped (a & b becomes a &amp; b) and left empty when
        // nothing is selected.
        sb.Insert(0, string.Format(@"<?xml version=""1.0"" ?><root DefaultAccountName=""{0}"">", HasSelectedAccount ? SecurityElement.Escape(SelectedAccount.Name) : ""));
        sb.Append(@"</root>");
        // Writing the temporary file first means a failed write leaves the existing accounts file
        // untouched; the copy then overwrites it.
        File.WriteAllText(TempPath, sb.ToString());
        File.Copy(TempPath, AccountsPath, true);
    }

    /// <summary>
    /// Appends under accountsLock, then writes the whole list through ReloadAccounts, which also
    /// picks the selection again by name.
    /// </summary>
    public static void AddAccount(StorageProvider ac)
    {
        lock (accountsLock)
        {
            if (accounts == null)
                accounts = new List<StorageProvider>();
            accounts.Add(ac);
        }
        ReloadAccounts();
    }

    /// <summary>
    /// Writes the cached list back to disk, loading it first if it has not been read yet.
    /// </summary>
    public static void ReloadAccounts()
    {
        SaveAccounts(Accounts);
    }
}
