/*
 * Serves as the base for transfer tasks. It builds a status line from its busy, source, remote and
 * verified flags, keeps the working path in AuxiliaryText in step with DisplayName2, and adds
 * request headers. RefreshSource queues the previous working path in PendingFileQueue when it
 * differs, then re-reads TimeoutTicks from the file size. RemoveParameter adds headers from
 * enabled endpoints whose wildcard patterns match the bucket and key, plus headers chosen by a
 * setting and by file extension. Cancel sets isCancelled first, then refreshes the source under a
 * lock and calls the base cancel.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using System.Security.Cryptography;
using Ionic.Zip;
using Ionic.Zlib;
using System.Threading;
using System.Web;

abstract public class TransferTask2 : TransferTaskBase
{
    public Int64 StartOffset;
    public Int64 SentBytes;
    public Int64 TotalBytes;
    public Boolean UseEncryption = false;
    public Boolean UseSigning = false;
    Ionic.Zlib.CompressionLevel CompressionLevel = Ionic.Zlib.CompressionLevel.None;

    private String UploadId;

    protected Boolean IsBusy = false;
    protected Boolean HasSource = false;
    protected Boolean IsRemote = false;
    protected Boolean IsVerified = false;
    public Boolean IsCompressed = false;
    public String Label;

    public String DisplayName2;
    /// <summary>
    /// A non-null base status always wins. Otherwise the first matching HasSource/IsRemote
    /// combination picks a format filled with DisplayName2. IsVerified is consulted only when both
    /// flags are false, and the getter returns null when nothing applies.
    /// </summary>
    public override String Status
    {
        get
        {
            if (base.Status != null)
            {
                return base.Status;
            }

            if (this.HasSource == true && this.IsRemote == false)
            {
                return string.Format(StringTable.a(101632), this.DisplayName2);
            }

            if (this.HasSource == false && this.IsRemote == true)
            {
                return string.Format(StringTable.a(101648), this.DisplayName2);
            }

            if (this.HasSource == true && this.IsRemote == true)
            {
                return string.Format(StringTable.a(101665), this.DisplayName2);
            }

            if (this.IsVerified == true)
            {
                return string.Format(StringTable.a(101698), this.DisplayName2);
            }

            return null;
        }
    }

    /// <summary>
    /// Clearing Status makes the getter fall through to the flag-based text.
    /// </summary>
    protected override void AssignStatus()
    {
        this.Status = null;
    }

    protected TransferTask2() {}

    protected UploadSession itemList = new UploadSession(new TransferTask2[0], 0L);

    public UploadSession Items
    {
        get { return this.itemList; }
        set { this.itemList = value; }
    }


    private static Object saveFolderLock = new Object();
    /// <summary>
    /// Copies the bytes transferred into StartTicks and sets e.Cancel from isCancelled, so a cancel
    /// stops the zip save at its next progress event.
    /// </summary>
    private void SaveProgress(object sender, SaveProgressEventArgs e)
    {
        this.StartTicks = e.BytesTransferred;
        e.Cancel = this.isCancelled;
    }


    static private string GetPartFileName(string FileID)
    {
        try
        {
            // The name is the MD5 of FileID formatted as hex inside folder AppSettings.hc_.h, so
            // the same FileID always maps to the same part file.
            return Path.Combine(AppSettings.hc_.h, string.Format("part{0:X}.dat", Md5Hasher.ComputeMd5Hash(FileID)));
        }
        catch (Exception ex)
        {
            // Any failure is rethrown as a plain Exception carrying "[006]" and the original
            // exception text.
            throw new Exception("[006] " + ex.ToString());
        }
    }

    public void WriteHeader() 
    {
        try
        {
            // Errors are rethrown with the "[007]" prefix and the original exception text.
            this.AddHeaderIfAllowed(NamedItem.DefaultSeparator, string.Format("IsReadOnly: {0}; IsHidden {1}; Path: {2}", UseEncryption ? "True" : "False", UseSigning ? "True" : "False", Label));
        }
        catch (Exception ex)
        {
            throw new Exception("[007] " + ex.ToString());
        }
    }

    public void Reset2() 
    {
        // The source is refreshed before the compression flag and label are cleared.
        this.RefreshSource();
        this.IsCompressed = false;
        this.Label = null;
    }


    public void RefreshSource()
    {
        // Leaves all state untouched when either path is null or empty.
        if (string.IsNullOrEmpty(AuxiliaryText) || string.IsNullOrEmpty(this.DisplayName2))
        {
            return;
        }
        // The old working path is queued only when it differs from DisplayName2.
        if (AuxiliaryText != this.DisplayName2)
        {
            PendingFileQueue.EnqueuePath(AuxiliaryText);
        }
        AuxiliaryText = this.DisplayName2;
        // TimeoutTicks changes only when the file exists; otherwise the previous size stays.
        if (FileSystemPaths.FileExists(AuxiliaryText))
        {
            TimeoutTicks = FileSystemPaths.GetFileSize(AuxiliaryText);
        }
    }

    protected void RemoveParameter(string path)
    {
        Endpoint[] endpoints = EndpointStore.Load();
        for (int index = 0; index < endpoints.Length; index++)
        {
            Endpoint endpoint = endpoints[index];
            if (endpoint.Enabled)
            {
                // Patterns and values are both lowercased, so matching ignores case. Every enabled
                // endpoint that matches adds its Address, so several headers can be added.
                if (new WildcardRegex(endpoint.Name.ToLower()).IsMatch(BucketName.ToLower())
                    && new WildcardRegex(endpoint.Label.ToLower()).IsMatch(ObjectKey.ToLower()))
                {
                    this.AddHeader(endpoint.Address);
                }
            }
        }

        if (AppSettings.hc_.i.hb_)
        {
            this.AddHeaderIfAllowed(AsyncOperation.ContentSha256Header, StringTable.a(34523));
        }

        if (!string.IsNullOrEmpty(path))
        {
            try
            {
                string extension = FileSystemPaths.GetExtension(path);
                // Only files with one of these two extensions, compared case-insensitively, get
                // the URL-encoded file name header.
                if (extension.Equals(StringTable.a(101461), StringComparison.InvariantCultureIgnoreCase)
                    || extension.Equals(StringTable.a(101480), StringComparison.InvariantCultureIgnoreCase))
                {
                    string fileName = FileSystemPaths.GetFileName(path);
                    if (string.IsNullOrEmpty(fileName))
                    {
                        // An empty file name sets an error status and stops before the header is
                        // added.
                        this.SetStatusAndLogError(StringTable.a(101475));
                        return;
                    }
                    this.AddHeaderIfAllowed(AsyncOperation.SignatureHeader, string.Format(StringTable.a(111511), LinkHelper.UrlEncode(fileName)));
                }
            }
            catch (Exception ex)
            {
                // Failures while reading the path are logged, not thrown, so header setup
                // continues.
                this.LogError(StringTable.a(111548) + ex.ToString());
            }
        }
    }

    public override void Cancel()
    {
        this.isCancelled = true;
        String syncRoot;
        // The lock is taken on the current AuxiliaryText object. The local keeps that same object
        // for Monitor.Exit even if RefreshSource reassigns AuxiliaryText.
        Monitor.Enter(syncRoot = AuxiliaryText);
        try
        {
            RefreshSource();
        }
        finally
        {
            Monitor.Exit(syncRoot);
        }
        base.Cancel();
    }
}
