/*
 * Uploads one local file to a bucket and key. The constructor records the paths and tries to read
 * the size. `Do` skips the work when `ShouldProcess` is false, loads the ACL, and packs the file
 * when the flags ask for it. It then sets content-type and rule headers and runs `TransferJob.Do`.
 * After a successful upload it restores the source with `RefreshSource`.
 */
using System;
using Newtonsoft.Json.Linq;
using Ionic.Zip;
using Ionic.Zlib;

public class ZipSaveJob : TransferJob
{
    /// <summary>
    /// Both formats are read from the table once per type.
    /// </summary>
    private static readonly string objSCUploading = StringTable.Get(113471);
    private static readonly string objInfo = StringTable.Get(113501);
    public override string Status
    {
        get
        {
            string status = base.Status;
            if (status != null) return base.Status;
            // Before and after hashing, the text names path, bucket and key; while hashing, only
            // the path.
            if (this.IsTransferring != true)
                return String.Format(objSCUploading, FilePath, BucketName, ObjectKey);
            return String.Format(objInfo, FilePath);
        }
    }

    public ZipSaveJob(string bucket, string key, string path)
    {
        BucketName = bucket;
        ObjectKey = key;
        FilePath = path;
        AuxiliaryText = path;
        // A failed size read is ignored here; `Do` reads the size again without a catch.
        try
        {
            TimeoutTicks = LongPathFileSystem.GetFileSize(path);
        }
        catch
        {
        }
    }

    public override bool Do()
    {
        LogStatus();
        if (!ShouldProcess)
        {
            string msg = string.Format(StringTable.Get(112880), BucketName, ObjectKey);
            LogInfo(msg);
            return true;
        }
        skipAclInherit = true;

        FetchAcl();
        TimeoutTicks = LongPathFileSystem.GetFileSize(FilePath);
        // An empty file is never packed and is sent as zero bytes.
        if (TimeoutTicks > 0)
        {
            if (!ResetCounters())
            {
                Reset();
                return false;
            }
            if (isCancelled) return true;
            if (NeedsRefresh)
            {
                SendEntryInfo();
                // SendEntryInfo may change the source, so the size is taken from AuxiliaryText here,
                // not from FilePath.
                TimeoutTicks = LongPathFileSystem.GetFileSize(AuxiliaryText);
            }
        }

        SetHeader(AsyncOperation.ContentTypeHeader, MimeTypeMap.GetContentType(ObjectKey));
        ProcessEntries(FilePath);

        if (!base.Do()) return false;
        if (isCancelled) return true;

        // Switches the source back to `FilePath` and queues the cache zip path when one was used.
        RefreshSource();
        SetStatusAndLogInfo(string.Format(StringTable.Get(113424), FilePath, BucketName, ObjectKey));
        return true;
    }
}
