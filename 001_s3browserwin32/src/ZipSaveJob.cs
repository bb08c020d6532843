using System;
using Newtonsoft.Json.Linq;
using Ionic.Zip;
using Ionic.Zlib;

public class ZipSaveJob : TransferJob
{
    private static readonly string objSCUploading = StringTable.Get(113471);
    private static readonly string objInfo = StringTable.Get(113501);
    public override string Status
    {
        get
        {
            string status = base.Status;
            if (status != null) return base.Status;
            // When IsTransferring is set, which happens during the hash passes, the status shows
            // the hashing message instead of the upload message.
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
        SourcePath = path;
        try
        {
            // A size-read failure is ignored here, because Do reads the size again before
            // uploading.
            FileSize = LongPathFileSystem.GetFileSize(path);
        }
        catch
        {
        }
    }

    public override bool Do()
    {
        ResetStatus();
        if (!ShouldProcess)
        {
            string msg = string.Format(StringTable.Get(112880), BucketName, ObjectKey);
            ReportSkipped(msg);
            return true;
        }
        started = true;

        PrepareSource();
        // The size is re-read because PrepareSource may change the file.
        FileSize = LongPathFileSystem.GetFileSize(FilePath);
        if (FileSize > 0)
        {
            if (!ResetProgress())
            {
                Reset();
                return false;
            }
            if (cancelling) return true;
            if (NeedsRefresh)
            {
                SendEntryInfo();
                // SendEntryInfo may change the source, so the size is taken from SourcePath here,
                // not from FilePath.
                FileSize = LongPathFileSystem.GetFileSize(SourcePath);
            }
        }

        // The content type comes from the object key, not from the local file name.
        SetHeader(AsyncOperation.ContentTypeHeader, MimeTypeMap.GetMimeType(ObjectKey));
        ProcessEntries(FilePath);

        // The base step adds the size limit, the hashes and the upload itself.
        if (!base.Do()) return false;
        if (cancelling) return true;

        RefreshSource();
        ReportDone(string.Format(StringTable.Get(113424), FilePath, BucketName, ObjectKey));
        return true;
    }
}
