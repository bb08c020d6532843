/*
 * Holds the shared state and steps for jobs that may pack a local file into a cached zip before
 * sending it. `FilePath` is the user's file, and `AuxiliaryText` is the file actually read.
 * `ResetCounters` points `AuxiliaryText` at the packed cache file. `RefreshSource` points it back
 * at `FilePath` and queues the cache path with `PendingFileQueue`. `Status` builds text from the
 * packing flags unless the base task already has one. `ProcessEntries` adds headers from stored
 * entries matching the bucket and key. `Cancel` sets the flag that the zip progress handler uses
 * to stop a save partway.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Ionic.Zip;
using Ionic.Zlib;

public abstract partial class ZipJobBase : FileTransferTask
{
    public long progressBytes;
    public long elapsedTicks;
    public long lastUpdateTicks;
    public bool IsEncrypted;
    public bool IsSigned;
    /// <summary>
    /// Filled by `MatchRules` in `ResetCounters`; `note` becomes the zip password when `IsReadOnly`
    /// is set.
    /// </summary>
    private CompressionLevel compressionLevel;
    private string note;
    protected bool IsTransferring;
    protected bool IsUpdating;
    protected bool IsReadOnly;
    protected bool IsInvalid;
    public bool NeedsRefresh;
    public string SourceName;
    public string FilePath;

    /// <summary>
    /// Order of precedence: the base status, then the three `IsUpdating`/`IsReadOnly` combinations,
    /// then `IsInvalid` only when neither flag is set, else null.
    /// </summary>
    public override string Status
    {
        get
        {
            string status = base.Status;
            if (status != null) return base.Status;

            if (IsUpdating == true && IsReadOnly != true)
                return String.Format(StringTable.Get(100315), FilePath);

            if (IsUpdating != true && IsReadOnly == true)
                return String.Format(StringTable.Get(100299), FilePath);

            if (IsUpdating == true && IsReadOnly == true)
                return String.Format(StringTable.Get(100344), FilePath);

            if (IsInvalid == true)
                return String.Format(StringTable.Get(99865), FilePath);

            return null;
        }
    }

    protected override void AssignStatus()
    {
        Status = null;
    }

    public UploadSession Options
    {
        get { return options; }
        set { options = value; }
    }

    /// <summary>
    /// Static, so only one zip save runs at a time across all jobs in the process.
    /// </summary>
    private static object lockZFile = new Object();    
    /// <summary>
    /// Maps a source path to a cache file in the app directory, named from the path's MD5 hash, so
    /// the same path always maps to the same cache file; failures are rethrown with a table prefix.
    /// </summary>
    private static string FullPath(string path) {
        try
        {
            return Path.Combine(AppSettings.Instance.Directory, String.Format(StringTable.Get(99854), Md5Hasher.ComputeMd5Hash(path)));
        }
        catch (Exception e)
        {
            throw new Exception(StringTable.Get(99873) + e.ToString());
        }
    }

    public void SendEntryInfo()
    {
        try
        { 
            // Each flag becomes one of two table strings; the header combines them with
            // `SourceName`.
            SetHeader(BucketItem.DefaultSeparator, String.Format(StringTable.Get(100084), (IsEncrypted ? StringTable.Get(100090) : StringTable.Get(100088)), (IsSigned ? StringTable.Get(100090) : StringTable.Get(100088)), SourceName));
        }
        catch (Exception e)
        {
            throw new Exception(StringTable.Get(100068) + e.ToString());
        }
    }

    /// <summary>
    /// Restores the source to `FilePath` first, then clears `NeedsRefresh` and `SourceName` so the
    /// packed entry is no longer described.
    /// </summary>
    public void Reset()
    {
        RefreshSource();
        NeedsRefresh = false;
        SourceName = null;
    }

    public void RefreshSource()
    {
        // This does nothing unless both paths are set, so TimeoutTicks is left unchanged.
        if (string.IsNullOrEmpty(AuxiliaryText) || string.IsNullOrEmpty(this.FilePath))
            return;
        // The paths differ only after packing has switched the source, so only a cache file is
        // queued, never `FilePath` itself.
        if (AuxiliaryText != this.FilePath)
        {
            PendingFileQueue.QueuePath(AuxiliaryText);
        }
        AuxiliaryText = this.FilePath;
        // TimeoutTicks is refreshed only if the file exists; otherwise it keeps its old value.
        if (LongPathFileSystem.FileExists(AuxiliaryText))
            TimeoutTicks = LongPathFileSystem.GetFileSize(AuxiliaryText);
    }

    /// <summary>
    /// Packs FilePath into the cache file when the rules ask for compression (IsUpdating) or
    /// encryption (IsReadOnly); the packed file becomes AuxiliaryText and is described by SendEntryInfo.
    /// </summary>
    protected bool ResetCounters()
    {
        // With neither flag set nothing is packed, and `AuxiliaryText` still points at the user's
        // file.
        if (!IsUpdating && !IsReadOnly)
            return true;
        bool compress = false, encrypt = false;
        // `compressionLevel` and `note` are filled by reference from the bucket and key.
        MatchRules(BucketName, ObjectKey, ref compress, ref encrypt, ref compressionLevel, ref note);
        string zipPath = FullPath(FilePath);
        try
        {
            lock (lockZFile)
            {
                using (ZipFile zip = new ZipFile())
                {
                    // Without `IsUpdating` the file is stored uncompressed, so a password-only job
                    // still produces a zip.
                    zip.CompressionLevel = IsUpdating ? compressionLevel : CompressionLevel.None;
                    if (IsReadOnly)
                        zip.Password = note;
                    zip.SaveProgress += zipFile_Info;
                    // An empty directory path puts the file at the archive root.
                    zip.AddFile(FilePath, string.Empty);
                    zip.Save(zipPath);
                }
            }
        }
        catch (Exception e)
        {
            // On failure `AuxiliaryText` is left unchanged; `ZipSaveJob` then calls `Reset`.
            ErrorCode = StringTable.Get(99287);
            ErrorMessage = e.ToString();
            LogError(ErrorMessage);
            return false;
        }
        // Reached only after a successful save; `NeedsRefresh` makes `ZipSaveJob` send entry info
        // and re-read the size from the zip.
        AuxiliaryText = zipPath;
        SourceName = LongPathFileSystem.GetFileName(FilePath);
        IsEncrypted = IsUpdating;
        IsSigned = IsReadOnly;
        NeedsRefresh = true;
        // A cancel during packing makes this return false, so `ZipSaveJob` resets and returns
        // false.
        return !isCancelled;
    }

    protected void ProcessEntries(string dpath)
    {
        // Disabled entries are skipped; bucket and key are matched case-insensitively by lowering
        // both pattern and value, and each match adds its `Address` as a header.
        foreach (AuthEntry item in ItemStore.Load()) {
            if (!item.Enabled) continue;
            if (!new WildcardRegex(item.Name.ToLower()).IsMatch(BucketName.ToLower())) continue;
            if (!new WildcardRegex(item.Label.ToLower()).IsMatch(ObjectKey.ToLower())) continue;
            AddHeader(item.Address);
        }
        if (AppSettings.Instance.Debug.BoolValue)
        {
            SetHeader(AsyncOperation.ContentSha256Header, StringTable.Get(35974));
        }
        if (string.IsNullOrEmpty(dpath))
            return;
        try {
            string dstr = LongPathFileSystem.GetExtension(dpath);
            // Only the two extensions from the table get the signature header; any other extension
            // returns without it.
            if (!(dstr.Equals(StringTable.Get(112948), StringComparison.InvariantCultureIgnoreCase) ||
                dstr.Equals(StringTable.Get(112947), StringComparison.InvariantCultureIgnoreCase)))
                return;
            string fileName = LongPathFileSystem.GetFileName(dpath);
            if (string.IsNullOrEmpty(fileName))
            {
                SetStatusAndLogError(StringTable.Get(112958));
                return; 
            }
            SetHeader(AsyncOperation.SignatureHeader, String.Format(StringTable.Get(112970), ApiContext.UrlEncodeSegment(fileName)));
        }
        catch (Exception e)
        {
            LogError(StringTable.Get(113007) + e.ToString());
        }
    }

    public override void Cancel()
    {
        isCancelled = true;
        // This locks on the AuxiliaryText string instance, and RefreshSource may replace that
        // instance while the lock is held.
        lock (AuxiliaryText)
        {
            RefreshSource();
        }
        base.Cancel();
    }

    /// <summary>
    /// The default session holds no jobs.
    /// </summary>
    protected UploadSession options = new UploadSession(new ZipJobBase[0], 0L);

    protected ZipJobBase()
    {
    }

    /// <summary>
    /// Setting e.Cancel from the isCancelled flag lets the save stop partway once Cancel has been
    /// called.
    /// </summary>
    void zipFile_Info(object sender, SaveProgressEventArgs e)
    {
        // `StartTicks` follows the bytes written so far by the zip save.
        StartTicks = e.BytesTransferred;
        e.Cancel = isCancelled;
    }
}
