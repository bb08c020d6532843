/*
 * Uploads one part of a large file as a job and coordinates with sibling part jobs through a
 * shared UploadSession. The first job to run under the session lock either marks the session
 * complete or sets it up. Setup means starting a new multipart upload or loading the parts already
 * on the server, and later jobs skip parts already recorded. When a part finishes, OnPartFinished
 * records it. The job whose part makes the sizes add up sends the completion request through
 * Reset, with up to three attempts.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

public class UploadTask : TransferJob
{
    private const string UploadingFormat = "Uploading (part {0} of {1}) {2} to {3}/{4}";
    private const string HashingFormat = "Calculating hashes ({0} of {1}) {2}";
    /// <summary>
    /// These are State values compared with AsyncOperation.State: completing while the final commit
    /// is sent, then failed or ok.
    /// </summary>
    private const int completing = 2;
    private const int completed_failed = 6;
    private const int completed_ok = 7;
    /// <summary>
    /// Reset raises this after the commit succeeds; it is separate from base.Completed, which the
    /// constructor wires to OnPartFinished.
    /// </summary>
    public AsyncOperation.OperationHandler Completed;
    protected override void AssignStatus()
    {
        Status = null;
    }
    public override string Status
    {
        get
        {
            // When no status was set, the reused fields fill the template: progressBytes is the
            // part number and elapsedTicks the part count.
            return base.Status ?? (IsTransferring ? string.Format(HashingFormat, progressBytes, elapsedTicks, FilePath) : string.Format(UploadingFormat, progressBytes, elapsedTicks, FilePath, BucketName, ObjectKey));
        }
    }
    /// <summary>
    /// Inherited fields are reused: insStrmPos holds the part's offset in the source, TimeoutTicks
    /// its byte length, progressBytes its number, elapsedTicks the part count and lastUpdateTicks
    /// the nominal part size.
    /// </summary>
    public UploadTask(string bucket, string key, string sourcePath, long offset,
        long length, long partNumber, long partCount, long partSize)
    {
        BucketName = bucket;
        ObjectKey = key;
        AuxiliaryText = sourcePath;
        insStrmPos = offset;
        TimeoutTicks = length;
        progressBytes = partNumber;
        elapsedTicks = partCount;
        lastUpdateTicks = partSize;
        base.Completed += OnPartFinished;
    }
    public override bool Do()
    {
        UploadSession b;
        // Every job shares one session object, so this lock makes the start-or-resume step below
        // run once for the whole upload.
        lock (b = options)
        {
            if (!options.IsStarted)
            {
                // The first job decides: if ShouldProcess is false, the session counts as
                // complete, and every job, this one included, returns true at once.
                options.IsComplete = !ShouldProcess;
                options.IsStarted = true;
                if (options.IsComplete) LogInfo(string.Format("Using parallel mode to upload {0} to {1}", BucketName, ObjectKey));
            }
            if (options.IsComplete)
            {
                return true;
            }
            if (!options.IsAborted)
            {
                // An empty UploadUrl means a new upload, so the ACL is read once and pushed to
                // every part before the upload starts; otherwise the parts already on the server
                // are loaded so they are not sent again.
                if (string.IsNullOrEmpty(Options.UploadUrl))
                {
                    FetchAcl();
                    options.SetPartState(parentAcl);
                    StartMultipartUpload();
                }
                else
                {
                    ManifestFile[] f = FetchUploadedParts();
                    foreach (ManifestFile g in f)
                    {
                        options.AddChunk(g);
                    }
                }
                // This is set whether or not the steps above succeeded, so no later job repeats
                // them.
                options.IsAborted = true;
            }
        }
        // If UploadUrl is still empty here, StartMultipartUpload failed, so this part cannot be
        // sent.
        if (string.IsNullOrEmpty(Options.UploadUrl))
        {
            return false;
        }
        // A recorded part with the same number and size, such as one listed by FetchUploadedParts,
        // is skipped and counted as done.
        if (options.HasChunk(progressBytes, TimeoutTicks))
        {
            return true;
        }
        AddParameter(StringTable.a(26877), progressBytes.ToString());
        AddParameterEncoded(StringTable.a(26799), Options.UploadUrl, 1 == ClientConfig.SupportedSignatureVersion);
        LogStatus();
        if (!base.Do())
        {
            return false;
        }
        // When isCancelled is set the part returns success without logging it as uploaded.
        if (isCancelled)
        {
            return true;
        }
        // The format has three placeholders, so the bucket and key arguments do not appear in the
        // text.
        SetStatusAndLogInfo(string.Format("Uploaded part {0} of {1} of {2}", progressBytes, elapsedTicks, FilePath, BucketName, ObjectKey));
        return true;
    }
    bool StartMultipartUpload()
    {
        // The initiating request runs as its own job; its UploadUrl and ACL inheritance flag are
        // copied to the session only when it succeeds.
        UpdateSubmitter b = new UpdateSubmitter(BucketName, ObjectKey, AuxiliaryText, FilePath, TimeoutTicks);
        b.AuxiliaryText = AuxiliaryText; b.ClientConfig = ClientConfig; b.parentAcl = parentAcl;
        Status = string.Format("Uploading part ({2}) for file {0}/{1}",
            BucketName, ObjectKey,
            global::ByteSizeFormatter.FormatByteSize(lastUpdateTicks, false));
        if (NeedsRefresh)
        {
            b.IsEncrypted = IsEncrypted; b.IsSigned = IsSigned; b.SourceName = SourceName;
            b.SendEntryInfo();
        }
        if (!WorkerPool.ProcessWithRetry(b))
        {
            ErrorMessage = b.ErrorMessage;
            ErrorCode = b.ErrorCode;
            return false;
        }
        Options.UploadUrl = b.Options.UploadUrl;
        Options.SetPartsFlag(b.aclInherited);
        return true;
    }
    /// <summary>
    /// On failure the error is copied to this job and an empty array is returned, so the caller
    /// records nothing and every part is uploaded.
    /// </summary>
    ManifestFile[] FetchUploadedParts()
    {
        ManifestFetcher c = new ManifestFetcher(BucketName, ObjectKey, Options.UploadUrl);
        c.ClientConfig = ClientConfig;
        Status = string.Format("Sending request for multipart upload {0} of {1}, m={2}", BucketName, ObjectKey, Options.UploadUrl);
        if (!WorkerPool.ProcessWithRetry(c))
        {
            ErrorMessage = c.ErrorMessage;
            ErrorCode = c.ErrorCode;
            return new ManifestFile[0];
        }
        return c.Items;
    }
    void OnPartFinished(AsyncOperation a)
    {
        // Only a successful part is recorded, and only while the session is not already complete.
        if ((completed_ok != a.State) ||
            (options.IsComplete))
        {
            return;
        }
        ZipJobBase sl = a as ZipJobBase;
        UploadSession js;
        lock (js = options)
        {
            // SessionId stays -1 until one job claims completion; after that, only that job may
            // add parts or finish, so a late report from another job is ignored.
            if (options.SessionId <= 0 || TaskId == options.SessionId)
            {
                // The finished job's LastFileName becomes this part's ETag in the commit XML.
                options.AddChunk(new ManifestFile(progressBytes, TimeoutTicks, sl.LastFileName));
                if (options.IsFullyUploaded)
                {
                    // Claiming the session before the commit keeps other jobs from sending a
                    // second completion.
                    options.SessionId = TaskId;
                    State = completing;
                    Flusher.AddTask(this);
                    // This makes up to three commit attempts, and && stops at the first success.
                    if (!Reset() && !Reset() && !Reset())
                    {
                        State = completed_failed;
                    }
                    // skipAclInherit is set whether completion succeeded or failed.
                    skipAclInherit = true;
                    SaveAcl();
                }
            }
        }
    }
    /// <summary>
    /// Sends the completion request: the part's own parameters and headers are cleared and the
    /// UploadUrl parameter is added back, and the body is the sorted part list, signed with its
    /// SHA-256 hex.
    /// </summary>
    protected bool Reset()
    {
        SetStatusAndLogInfo(string.Format("Sending signed commitment for {0} part {1} to S3 (m={2}) ", BucketName, ObjectKey, Options.UploadUrl));
        ClearParameters();
        ClearHeaders();
        AddParameterEncoded(StringTable.a(26799), Options.UploadUrl, 1 == ClientConfig.SupportedSignatureVersion);
        HttpWebResponse c;
        HttpWebRequest d;
        try
        {
            byte[] body = Encoding.UTF8.GetBytes(Options.DescribeChunks());
            d = GetRequest(StringTable.a(113298), SignatureHelper.HexSha256Bytes(body));
            d.ContentLength = body.Length;
            using (Stream s = d.GetRequestStream())
            {
                s.Write(body, 0, body.Length);
                s.Close();
            }
            using (c = ProcessResponse(d))
            {
                c.Close();
            }
        }
        catch (Exception ex)
        {
            // Any failure of the request or the response is caught and returned as false, so
            // OnPartFinished can try again.
            ErrorCode = "Unable to complete";
            ErrorMessage = "Unable to complete upload " + BucketName + "/" + ObjectKey + " - " + ex.ToString();
            LogError(ErrorMessage);
            return false;
        }
        SetStatusAndLogInfo(string.Format("Completion response for {0} sent.", BucketName + "/" + ObjectKey));
        RefreshSource();
        // The job is marked ok and Completed is raised only after the server has accepted the
        // commit.
        State = completed_ok;
        if (Completed != null)
        {
            Completed(this);
        }
        return true;
    }
}
