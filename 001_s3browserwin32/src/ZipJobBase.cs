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
    private CompressionLevel compressionLevel;
    private string note;
    protected bool IsTransferring;
    protected bool IsUpdating;
    protected bool IsReadOnly;
    protected bool IsInvalid;
    public bool NeedsRefresh;
    public string SourceName;
    public string FilePath;

    public override string Status
    {
        get
        {
            string status = base.Status;
            // A status already set on the base class wins over every flag-based message below.
            if (status != null) return base.Status;

            // Checks run in order, and the update/read-only combinations come before IsInvalid, so
            // an invalid job that is also updating shows the update message.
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

    private static object lockZFile = new Object();    
    /// <summary>
    /// The cache path is named from the MD5 of the input path, so the same path always maps to the
    /// same file name.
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
            SetHeader(BucketItem.RootPrefix, String.Format(StringTable.Get(100084), (IsEncrypted ? StringTable.Get(100090) : StringTable.Get(100088)), (IsSigned ? StringTable.Get(100090) : StringTable.Get(100088)), SourceName));
        }
        catch (Exception e)
        {
            throw new Exception(StringTable.Get(100068) + e.ToString());
        }
    }

    public void Reset()
    {
        RefreshSource();
        NeedsRefresh = false;
        SourceName = null;
    }

    public void RefreshSource()
    {
        // This does nothing unless both paths are set, so FileSize is left unchanged.
        if (string.IsNullOrEmpty(SourcePath) || string.IsNullOrEmpty(this.FilePath))
            return;
        if (SourcePath != this.FilePath)
        {
            // The previous source differs from FilePath, so it is queued before it is replaced.
            PendingFileQueue.QueuePath(SourcePath);
        }
        SourcePath = this.FilePath;
        // FileSize is refreshed only if the file exists; otherwise it keeps its old value.
        if (LongPathFileSystem.FileExists(SourcePath))
            FileSize = LongPathFileSystem.GetFileSize(SourcePath);
    }

    protected void ProcessEntries(string dpath)
    {
        // Every enabled entry whose bucket and key patterns match is applied in order, so the last
        // match sets the final compression level. Matching ignores case.
        foreach (AuthEntry item in ItemStore.Load()) {
            if (!item.Enabled) continue;
            if (!new WildcardRegex(item.BucketPattern.ToLower()).IsMatch(BucketName.ToLower())) continue;
            if (!new WildcardRegex(item.KeyPattern.ToLower()).IsMatch(ObjectKey.ToLower())) continue;
            ApplyCompressionLevel(item.Level);
        }
        if (AppSettings.Instance.Debug.Value)
        {
            SetHeader(AsyncOperation.EncodingHeader, StringTable.Get(35974));
        }
        // The disposition header is set only for the two extensions checked below.
        if (string.IsNullOrEmpty(dpath))
            return;
        try {
            string dstr = LongPathFileSystem.GetExtension(dpath);
            if (!(dstr.Equals(StringTable.Get(112948), StringComparison.InvariantCultureIgnoreCase) ||
                dstr.Equals(StringTable.Get(112947), StringComparison.InvariantCultureIgnoreCase)))
                return;
            string fileName = LongPathFileSystem.GetFileName(dpath);
            if (string.IsNullOrEmpty(fileName))
            {
                ReportFailure(StringTable.Get(112958));
                return; 
            }
            // The file name is URL-encoded before it goes into the header value.
            SetHeader(AsyncOperation.DispositionHeader, String.Format(StringTable.Get(112970), ApiContext.UrlEncodeSegment(fileName)));
        }
        catch (Exception e)
        {
            errorMsg(StringTable.Get(113007) + e.ToString());
        }
    }

    public override void Cancel()
    {
        cancelling = true;
        // This locks on the SourcePath string instance, and RefreshSource may replace that
        // instance while the lock is held.
        lock (SourcePath)
        {
            RefreshSource();
        }
        base.Cancel();
    }

    protected UploadSession options = new UploadSession(new ZipJobBase[0], 0L);

    protected ZipJobBase()
    {
    }

    /// <summary>
    /// Setting e.Cancel from the cancelling flag lets the save stop partway once Cancel has been
    /// called.
    /// </summary>
    void zipFile_Info(object sender, SaveProgressEventArgs e)
    {
        TransferredBytes = e.BytesTransferred;
        e.Cancel = cancelling;
    }
}
