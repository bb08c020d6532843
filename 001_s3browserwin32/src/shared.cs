/*
 * Holds shared helpers for the program: a lock-guarded list of file items that is read back in
 * batches of at most 1000, a route that maps an item path onto a prefix, and an encrypted XML
 * settings store. XmlSettingsBase uses reflection to find every public SettingEntry field of its
 * subclass. On construction it reads a .cfg file under the roaming application data folder,
 * decrypts it with TextCipher and hands each element to the matching entry's LoadFromXml.
 * WriteToDisk runs the reverse path: ToXml, then TextCipher.Encrypt, then the file. AppSettings is
 * the process-wide singleton built on this store, with typed accessors that default or clamp the
 * raw values.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;
using Newtonsoft.Json;
using Ionic.Zip;
using System.Reflection;
using System.Security.Cryptography;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;

/// <summary>
/// Gathers FileItems under a name (the local path) and a tag (the remote location); Add, AddRange
/// and Batches all lock the same list, so items can be added from several threads while another
/// thread reads batches.
/// </summary>
public class ChunkedItemSet
{
    public string Name;
    public string Tag;
    /// <summary>
    /// Copies the list under the lock, then splits the copy outside the lock into arrays of at most
    /// 1000 in insertion order; 2500 items give batches of 1000, 1000 and 500, and an empty set
    /// gives an empty array. Each read builds new arrays.
    /// </summary>
    public FileItem[][] Batches
    {
        get
        {
            List<FileItem[]> out_ = new List<FileItem[]>();

            FileItem[] items;
            lock (list)
                items = list.ToArray();
            int iter = items.Length;
            int iterator = 0;
            if (iter > iterator)
            {
                List<FileItem> temp = new List<FileItem>();
                foreach (FileItem obj in items)
                {
                    // The size check comes before the add, so a full batch is flushed only when
                    // another item follows; with exactly 2000 items the second batch is left to
                    // the trailing flush and no empty batch is produced.
                    if (temp.Count == 1000)
                    {
                        out_.Add(temp.ToArray());
                        temp.Clear();
                    }
                    temp.Add(obj);
                }

                if (temp.Count > 0)
                {
                    out_.Add(temp.ToArray());
                    temp.Clear();
                }
            }
            return out_.ToArray();
        }
    }
    private List<FileItem> list = new List<FileItem>();
    /// <summary>
    /// Private, so outside code must supply a name and tag.
    /// </summary>
    private ChunkedItemSet()
    {
    }
    public ChunkedItemSet(string localpath, string remoteLocation)
    {
        Name = localpath;
        Tag = remoteLocation;

    }
    public void Add(FileItem pathname)
    {
        lock (list)
            list.Add(pathname);
    }
    public void AddRange(FileItem[] pathname)
    {
        lock (list)
            list.AddRange(pathname);
    }

}

public class HostRoute
{
    public string Origin;
    public string Path;
    public string Target;
    public string Prefix;
    public bool IsActive;
    /// <summary>
    /// True only when Origin equals Target and Path equals Prefix, using ordinal, case-sensitive
    /// string equality; two nulls compare equal.
    /// </summary>
    public bool Matches
    {
        get
        {
            if (Origin != Target)
            {
                return false;
            }
            else if (Path != Prefix)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }
    /// <summary>
    /// Parameters map in order to Origin, Path, Target, Prefix and IsActive.
    /// </summary>
    public HostRoute(string remote, string bucket, string policy, string prefix, bool create)
    {
        Origin = remote;
        Path = bucket;
        Target = policy;
        Prefix = prefix;
        IsActive = create;
    }

    /// <summary>
    /// Passes Path to the item's StripPrefix and puts Prefix in front of what it returns.
    /// </summary>
    public string Resolve(FileItem path)
    {
        return Prefix + path.StripPrefix(Path);
    }
}

//Class to handle confgiuration

public abstract class XmlSettingsBase
{
    /// <summary>
    /// Set in the constructor before Load runs, because fileName is built from it.
    /// </summary>
    private string configName;
    /// <summary>
    /// Every read rebuilds the path (application data folder plus the product name with spaces
    /// removed) and creates the folder if it is missing, so even a read can touch the disk.
    /// </summary>
    public static string SettingsFolder
    {
        get
        {
            string direcotryPath = LongPathFileSystem.ResolveRelativePath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AppStrings.ProductName.Replace(" ", ""));
            if (!LongPathFileSystem.DirectoryExists(direcotryPath))
            {
                LongPathFileSystem.CreateDirectory(direcotryPath);
            }
            return direcotryPath;
        }
    }
    private string fileName
    {
        get { return LongPathFileSystem.ResolveRelativePath(SettingsFolder, configName + ".cfg"); }
    }
    /// <summary>
    /// In C#, a subclass's field initializers run before this base constructor, so the SettingEntry
    /// fields already hold their defaults when Load reflects over them. Any exception from reading,
    /// decrypting or parsing is written to the event log and swallowed, leaving those defaults in
    /// place.
    /// </summary>
    protected XmlSettingsBase(string configName)
    {
        try
        {
            this.configName = configName;
            this.Load();
        }
        catch (Exception e)
        {
            EventLogWriter.WriteEventLog(e.ToString());
        }

    }
    /// <summary>
    /// For each public instance field holding a SettingEntry, looks up the root's first child
    /// element with that entry's Name. A missing element yields null, which LoadFromXml ignores, so
    /// that entry keeps its default.
    /// </summary>
    public void ApplyXml(string xml)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml);

        foreach (FieldInfo fi in this.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            object obj = fi.GetValue(this);
            if (obj is SettingEntry)
            {
                SettingEntry ci = obj as SettingEntry;
                ci.LoadFromXml(doc.DocumentElement[ci.Name]);
            }
        }
    }
    /// <summary>
    /// Entries are found by name when loading, so the order reflection returns fields in does not
    /// matter. An entry whose ToXmlString returns null adds nothing, because StringBuilder.Append
    /// ignores a null string.
    /// </summary>
    public string ToXml()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("<settings>");
        foreach (FieldInfo fi in this.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            object obj = fi.GetValue(this);
            if (obj is SettingEntry)
            {
                sb.Append((obj as SettingEntry).ToXmlString());
            }
        }
        sb.Append("</settings>");
        return sb.ToString();
    }
    /// <summary>
    /// Uses the same salt and type 1 that Load decrypts with; the whole file is overwritten on each
    /// call.
    /// </summary>
    public virtual void WriteToDisk()
    {
        File.WriteAllText(fileName, TextCipher.Encrypt(ToXml(), salt, 1));
    }
    /// <summary>
    /// With no file present, nothing is applied and all entries keep their initial values.
    /// </summary>
    protected void Load()
    {
        if (File.Exists(fileName))
        {
            ApplyXml(TextCipher.Decrypt(File.ReadAllText(fileName), salt, 1));
        }
    }
    /// <summary>
    /// Shared by WriteToDisk and Load, so it must stay the same for files already written to be
    /// read back.
    /// </summary>
    private static readonly string salt = "<settings-encryption-key>";
    public delegate void VoidHandler();
}

/// <summary>
/// A named string value, or a container of uniquely named child entries. The typed properties parse
/// or format RawValue. Only the property setters raise Changed; assigning RawValue directly or
/// loading from XML does not.
/// </summary>
public class SettingEntry
{
    private void OnValueChanged()
    {
        if (m_OnValueChanged != null)
            m_OnValueChanged();
    }
    public delegate void ChangedHandler();
    private ChangedHandler m_OnValueChanged;
    /// <summary>
    /// Both accessors are synchronized on the instance so that concurrent subscriptions do not
    /// overwrite each other's delegate combination.
    /// </summary>
    public event ChangedHandler Changed
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            m_OnValueChanged = m_OnValueChanged + value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            m_OnValueChanged = m_OnValueChanged - value;
        }
    }
    public string Name;
    public string RawValue;
    private List<SettingEntry> m_items = new List<SettingEntry>();
    private SettingEntry() { }

    public SettingEntry(string pname, string pvalue)
    {
        Name = pname;
        RawValue = pvalue;
    }

    public SettingEntry(string pname, bool pvalue)
    {
        Name = pname;
        RawValue = pvalue.ToString();
    }

    public SettingEntry(string pname, int pvalue)
    {
        Name = pname;
        RawValue = pvalue.ToString();
    }
    /// <summary>
    /// Entries with a null or empty name are ignored. An existing child with the same name is
    /// removed before the new one is appended at the end, which keeps child names unique. The break
    /// is needed because removing from m_items while the foreach continues would throw.
    /// </summary>
    public void AddChild(SettingEntry item)
    {
        if (string.IsNullOrEmpty(item.Name))
        {
            return;
        }
        foreach (SettingEntry i in m_items)
        {
            if (i.Name == item.Name)
            {
                m_items.Remove(i);
                break;
            }
        }
        m_items.Add(item);
    }
    /// <summary>
    /// Returns the first child whose name matches exactly, or null.
    /// </summary>
    public SettingEntry FindChild(string name)
    {
        foreach (SettingEntry item in m_items)
        {
            if (name == item.Name)
            {
                return item;
            }
        }
        return null;
    }

    public string Value
    {
        get
        {
            return RawValue;
        }
        set
        {
            RawValue = value;
            OnValueChanged();
        }
    }
    /// <summary>
    /// Int32.Parse throws when RawValue is null or not a number, such as for an entry created with
    /// a null string or a hand-edited file value like "abc".
    /// </summary>
    public int IntValue
    {
        get
        {
            return Int32.Parse(RawValue);
        }
        set
        {
            RawValue = value.ToString();
            OnValueChanged();
        }
    }
    public UInt32 UintValue
    {
        get
        {
            return UInt32.Parse(RawValue);
        }
        set
        {
            RawValue = value.ToString();
            OnValueChanged();
        }
    }
    public long LongValue
    {
        get
        {
            return Int64.Parse(RawValue);
        }
        set
        {
            RawValue = value.ToString();
            OnValueChanged();
        }
    }
    /// <summary>
    /// The bool constructor and setter store "True" or "False", which Boolean.Parse reads back; it
    /// also accepts other letter cases of those words.
    /// </summary>
    public bool BoolValue
    {
        get
        {
            return Boolean.Parse(RawValue);
        }
        set
        {
            RawValue = value.ToString();
            OnValueChanged();
        }
    }
    /// <summary>
    /// A value takes precedence over any children. RawValue is escaped, so Name "Region" with value
    /// "a&lt;b" gives "&lt;Region&gt;a&amp;lt;b&lt;/Region&gt;", but Name is inserted as is and
    /// must be a valid element name. An empty string counts as no value: such an entry is left out
    /// of the file and keeps its default after reload.
    /// </summary>
    public string ToXmlString()
    {
        if (!string.IsNullOrEmpty(RawValue))
            return String.Format("<{0}>{1}</{0}>", Name, System.Security.SecurityElement.Escape(RawValue));
        if (m_items.Count > 0)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("<{0}>", Name);
            foreach (SettingEntry i in m_items)
            {
                sb.Append(i.ToXmlString());
            }
            sb.AppendFormat("</{0}>", Name);
            return sb.ToString();
        }
        return null;
    }



    /// <summary>
    /// A null node changes nothing. Otherwise the first attribute's text wins, then a lone text
    /// child. Any other child nodes each become a child entry named after the node and are loaded
    /// recursively. An empty element such as &lt;X/&gt; has no children and leaves the entry
    /// unchanged.
    /// </summary>
    public void LoadFromXml(System.Xml.XmlNode node)
    {
        if (node == null)
        {
            return;
        }
        if (node.Attributes != null && node.Attributes.Count > 0)
        {
            RawValue = node.Attributes[0].InnerText;
            return;
        }
        // An element that holds only text, as ToXmlString writes a value, gets that text back.
        if (node.ChildNodes.Count == 1 && node.FirstChild is XmlText)
        {
            RawValue = node.InnerText;
            return;
        }
        if (node.ChildNodes != null)
        {
            foreach (XmlNode n in node.ChildNodes)
            {
                SettingEntry item = new SettingEntry(n.Name, (string)null);
                item.LoadFromXml(n);
                AddChild(item);
            }
        }
    }
}

/// <summary>
/// Stored under the lowercased product name. Any public SettingEntry field added here is saved and
/// loaded automatically through reflection.
/// </summary>
public sealed class AppSettings : XmlSettingsBase
{
    private AppSettings()
        : base(AppStrings.ProductName.ToLower())
    {
    }
    private static volatile AppSettings instance;

    /// <summary>
    /// Double-checked locking: the volatile field lets readers skip the lock once the instance
    /// exists, and the lock ensures only one instance is built. The first call loads settings from
    /// disk.
    /// </summary>
    public static AppSettings Instance
    {
        get
        {
            if (instance == null)
            {
                lock (syncRoot)
                {
                    if (instance == null)
                        instance = new AppSettings();
                }
            }

            return instance;
        }
    }

    private static Object syncRoot = new Object();
    /// <summary>
    /// The string passed to each entry, not the field name, is the element name in the file.
    /// Renaming a field keeps saved values; changing the string stops the old value from loading.
    /// </summary>
    public SettingEntry hideConsole = new SettingEntry("HideConsole", false);
    public SettingEntry ThreadCount = new SettingEntry("CompressionBufferSize", 32);
    public SettingEntry DefaultFlag = new SettingEntry("DefaultFlag", true);
    public SettingEntry BufferSize = new SettingEntry("SleepDurationOnBackOff", 8388608);
    public SettingEntry Overwrite = new SettingEntry("CheckDate", true);
    public SettingEntry MaxFileSize = new SettingEntry("PartSize", 104857600);
    public SettingEntry Debug = new SettingEntry("VerifyServerCertificate", false);
    public SettingEntry Sandboxed = new SettingEntry("Sandboxed", false);
    public SettingEntry ProxyHost = new SettingEntry("ProxyHost", (string)null);
    public SettingEntry ServerPort = new SettingEntry("MaxAggregationLength", 8080);
    public SettingEntry Silent = new SettingEntry("CloseAfterCompletion", false);
    public SettingEntry ClientId = new SettingEntry("ProxyAddress", (string)null);
    public SettingEntry ClientSecret = new SettingEntry("ProxyPassword", (string)null);
    public SettingEntry Token = new SettingEntry("ProxyPort", (string)null);
    public SettingEntry UserName = new SettingEntry("ProxyUsername", (string)null);
    public SettingEntry Password = new SettingEntry("SaveProxyPassword", (string)null);
    public SettingEntry Enabled = new SettingEntry("SaveProxySettings", true);
    public SettingEntry ModeValue = new SettingEntry("ChunkMultiplier", 1);
    public SettingEntry Notify = new SettingEntry("Notify", true);
    public SettingEntry RetryCount = new SettingEntry("DefaultRedundancyStorageClass", 0);
    public SettingEntry Persist = new SettingEntry("HttpProtocol", true);
    public SettingEntry Legacy = new SettingEntry("UseProxyAuth", false);
    public SettingEntry Endpoint = new SettingEntry("Endpoint", (string)null);
    public SettingEntry Revision = new SettingEntry("Revision", 1);
    public SettingEntry MaxWidthValue = new SettingEntry("MaxWidthValue", -1);
    public SettingEntry MaxHeightValue = new SettingEntry("MaxHeightValue", -1);
    public SettingEntry MaxDepthValue = new SettingEntry("MaxDepthValue", -1);
    public SettingEntry Autosave = new SettingEntry("Autosave", true);
    public SettingEntry RetryLimit = new SettingEntry("MaxRetryCount", 3);
    public SettingEntry Format = new SettingEntry("Nagle", 1);
    public SettingEntry Theme = new SettingEntry("ReadBufferSize", (string)null);
    public SettingEntry Language = new SettingEntry("ReadWriteTimeout", (string)null);
    public SettingEntry Region = new SettingEntry("Region", (string)null);
    public SettingEntry Tracking = new SettingEntry("ShowMultiPartDialog", true);
    public SettingEntry Analytics = new SettingEntry("ShowUploadFailureDialog", true);
    public SettingEntry Beta = new SettingEntry("UseMultipart", false);
    public SettingEntry Preview = new SettingEntry("ShowEncrpytionDialog", false);
    public SettingEntry Channel = new SettingEntry("OperationForFilenameClash", 1);
    public SettingEntry Signature = new SettingEntry("WriteBufferSize", (string)null);
    public SettingEntry Certificate = new SettingEntry("accounts", (string)null);
    public SettingEntry Shared = new SettingEntry("Shared", false);
    public SettingEntry Hidden = new SettingEntry("Hidden", false);
    public SettingEntry Locked = new SettingEntry("Locked", false);
    public SettingEntry Alias = new SettingEntry("Alias", (string)null);
    public SettingEntry Indexed = new SettingEntry("Indexed", true);
    public SettingEntry Cached = new SettingEntry("Cached", true);
    public SettingEntry Compressed = new SettingEntry("Compressed", true);
    public SettingEntry Encrypted = new SettingEntry("Encrypted", false);
    public SettingEntry LevelValue = new SettingEntry("LogFeature", 1);
    public SettingEntry Dirty = new SettingEntry("Dirty", false);
    public SettingEntry Locale = new SettingEntry("Locale", false);
    public SettingEntry Strict = new SettingEntry("Strict", false);
    public SettingEntry OffsetValue = new SettingEntry("UpdateNotificationRead", 0);
    public SettingEntry RootPath = new SettingEntry("logFileLocation", (string)null);
    public SettingEntry UseCustomBufferSize = new SettingEntry("UseCustomBufferSize", true);
    public SettingEntry UseCustomThreadCount = new SettingEntry("UseCustomThreadCount", false);
    // The link generator's options (ApplyExtendedMode).
    public SettingEntry LinkHttps = new SettingEntry("LinkHttps", true);
    public SettingEntry LinkExpireIn = new SettingEntry("LinkExpireIn", false);
    public SettingEntry LinkExpireAt = new SettingEntry("LinkExpireAt", false);
    public SettingEntry LinkMinutes = new SettingEntry("LinkMinutes", 1);
    public SettingEntry LinkExpiryDate = new SettingEntry("LinkExpiryDate", (string)null);
    public SettingEntry LinkHost = new SettingEntry("LinkHost", (string)null);
    public SettingEntry LinkUseDistribution = new SettingEntry("LinkUseDistribution", false);

    /// <summary>
    /// Only 0, 1 and 2 are accepted. Any other stored value logs a warning and reads as 1, and
    /// setting 5 logs a warning and stores 1.
    /// </summary>
    public int Mode
    {
        get
        {
            switch (this.ModeValue.IntValue)
            {
                case 0:
                    return 0;
                case 1:
                    return 1;
                case 2:
                    return 2;
                default:
                    Logger.Instance.LogWarning("Unknown mode setting, using the default.");
                    return 1;
            }
        }
        set
        {
            switch (value)
            {
                case 0:
                    this.ModeValue.IntValue = 0;
                    return;
                case 1:
                    this.ModeValue.IntValue = 1;
                    return;
                case 2:
                    this.ModeValue.IntValue = 2;
                    return;
                default:
                    Logger.Instance.LogWarning("Unknown mode value, storing the default.");
                    this.ModeValue.IntValue = 1;
                    return;
            }
        }
    }

    /// <summary>
    /// The setter stores the raw number; LimitedValue applies only on read, so a stored 150 stays
    /// 150 in the file.
    /// </summary>
    public int MaxWidth
    {
        get { return LimitedValue(this.MaxWidthValue.IntValue); }
        set { this.MaxWidthValue.IntValue = value; }
    }

    public int MaxHeight
    {
        get { return LimitedValue(this.MaxHeightValue.IntValue); }
        set { this.MaxHeightValue.IntValue = value; }
    }

    public int MaxDepth
    {
        get { return LimitedValue(this.MaxDepthValue.IntValue); }
        set { this.MaxDepthValue.IntValue = value; }
    }

    /// <summary>
    /// -1 means unset and yields 2 in a trial or 8 otherwise. Values above the limit are capped at
    /// 2 in a trial or 100 otherwise: licensed 150 gives 100, trial 5 gives 2. Other negative
    /// values such as -5 pass through unchanged.
    /// </summary>
    private static int LimitedValue(int value)
    {
        int fallback = LicenseActivator.IsTrial ? 2 : 8;
        int limit = LicenseActivator.IsTrial ? 2 : 100;
        if (value == -1)
        {
            return fallback;
        }
        if (value <= limit)
        {
            return value;
        }
        return limit;
    }

    /// <summary>
    /// Only 0, 1 and 2 are accepted. Unlike Mode, an unknown stored value reads as 0, and setting
    /// an unknown value stores 0.
    /// </summary>
    public int Level
    {
        get
        {
            switch (this.LevelValue.IntValue)
            {
                case 0:
                    return 0;
                case 1:
                    return 1;
                case 2:
                    return 2;
                default:
                    Logger.Instance.LogWarning("Unknown log level setting, using the default.");
                    return 0;
            }
        }
        set
        {
            int level = 0;
            switch (value)
            {
                case 0:
                    level = 0;
                    break;
                case 1:
                    level = 1;
                    break;
                case 2:
                    level = 2;
                    break;
                default:
                    Logger.Instance.LogWarning("Unknown log level value, storing the default.");
                    break;
            }
            this.LevelValue.IntValue = level;
        }
    }

    public int Offset
    {
        get
        {
            return this.OffsetValue.IntValue;
        }
        set
        {
            this.OffsetValue.IntValue = value;
        }
    }

    /// <summary>
    /// Normalized both when read and when written, so reading can create the folder on disk.
    /// </summary>
    public string Directory
    {
        get
        {
            return NormalizeDirectory(this.RootPath.Value);
        }
        set
        {
            this.RootPath.Value = NormalizeDirectory(value);
        }
    }

    /// <summary>
    /// Appends the product name unless the path, with its outer separators trimmed, already ends
    /// with it. "D:\Logs" becomes "D:\Logs" plus the product name, while a path already ending in
    /// the product name is returned as given, trailing separator included. EndsWith here is
    /// case-sensitive. The result folder is created if missing.
    /// </summary>
    private string NormalizeDirectory(string tempPath)
    {
        string result;
        if (string.IsNullOrEmpty(tempPath))
        {
            // An empty setting falls back to the product folder under the common application
            // data folder (ProgramData).
            result = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), AppStrings.ProductName);
        }
        else if (tempPath.Trim(new char[] { Path.DirectorySeparatorChar }).EndsWith(AppStrings.ProductName))
        {
            result = tempPath;
        }
        else
        {
            result = Path.Combine(tempPath, AppStrings.ProductName);
        }
        if (!System.IO.Directory.Exists(result))
        {
            System.IO.Directory.CreateDirectory(result);
        }
        return result;
    }
}

/// <summary>
/// Type 1 selects PasswordCipher and any other value RijndaelCipher; failures return null instead
/// of throwing.
/// </summary>
public static class TextCipher
{
    public static string Encrypt(string encryptString, string salt, int type)
    {
        try
        {
            if (1 == type)
            {
                return PasswordCipher.Encrypt(encryptString, salt);
            }
            return RijndaelCipher.Encrypt(encryptString, salt);
        }
        catch (Exception ex)
        {
            Logger.Instance.LogWarning("Decryption failed." + ex.ToString());
        }
        return null;
    }

    /// <summary>
    /// A CryptographicException, such as from a wrong salt or a corrupted file, returns null
    /// without logging; other exceptions are logged first. With null, Load's LoadXml call throws,
    /// and the settings constructor's catch then keeps the defaults.
    /// </summary>
    public static string Decrypt(string cipherText, string salt, int type)
    {
        try
        {
            if (1 == type)
            {
                return PasswordCipher.Decrypt(cipherText, salt);
            }
            return RijndaelCipher.Decrypt(cipherText, salt);
        }
        catch (CryptographicException e)
        {
            return null;
        }
        catch (Exception ex)
        {
            Logger.Instance.LogWarning("Decryption failed." + ex.ToString());
        }
        return null;
    }
}
