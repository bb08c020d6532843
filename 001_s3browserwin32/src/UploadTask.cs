using System;
using System.IO;
using System.Net;
using System.Text;

/// <summary>
/// One part of a multipart upload; all parts of a file share one UploadSession, and the part whose
/// completion fills the session sends the completion request.
/// </summary>
public class UploadTask : TransferJob
{
    private const string UploadingFormat = "Uploading (part {0} of {1}) {2} to {3}/{4}";
    private const string HashingFormat = "Calculating hashes ({0} of {1}) {2}";
    private const int completing = 2;
    private const int completed_failed = 6;
    private const int completed_ok = 7;
    public AsyncOperation.OperationHandler Completed;
    protected override void AssignStatus()
    {
        Status = null;
    }
    public override string Status
    {
        get
        {
            // When no explicit status is set, the text depends on IsTransferring; progressBytes
            // holds the part number and elapsedTicks the part count, so "part 3 of 8" reads from
            // them.
            return base.Status ?? (IsTransferring ? string.Format(HashingFormat, progressBytes, elapsedTicks, FilePath) : string.Format(UploadingFormat, progressBytes, elapsedTicks, FilePath, fl_, fm_));
        }
    }
    public UploadTask(string bucket, string key, string sourcePath, long offset,
        long length, long partNumber, long partCount, long partSize)
    {
        fl_ = bucket;
        fm_ = key;
        fo_ = sourcePath;
        cdt = offset;
        fz_ = length;
        progressBytes = partNumber;
        elapsedTicks = partCount;
        lastUpdateTicks = partSize;
        a += OnPartFinished;
    }
    public override bool Do()
    {
        UploadSession b;
        // The first part to enter starts the upload or loads parts already sent; the others wait
        // on this lock and then see IsAborted set.
        lock (b = options)
        {
            if (!options.IsStarted)
            {
                // When ShouldProcess is false the whole session is marked complete and every part
                // returns true at once.
                options.IsComplete = !ShouldProcess;
                options.IsStarted = true;
                if (options.IsComplete) x(string.Format("Using parallel mode to upload {0} to {1}", fl_, fm_));
            }
            if (options.IsComplete)
            {
                return true;
            }
            if (!options.IsAborted)
            {
                if (string.IsNullOrEmpty(Options.UploadUrl))
                {
                    u();
                    options.SetPartState(bwi);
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
                // Set even when starting or fetching failed, so the setup runs at most once per
                // session.
                options.IsAborted = true;
            }
        }
        // No upload URL after setup means starting failed; the part reports failure rather than
        // uploading.
        if (string.IsNullOrEmpty(Options.UploadUrl))
        {
            return false;
        }
        // A part already listed with the same number and size is skipped, which lets a resumed
        // upload avoid sending it again.
        if (options.HasChunk(progressBytes, fz_))
        {
            return true;
        }
        d(StringTable.a(26877), progressBytes.ToString());
        e(StringTable.a(26799), Options.UploadUrl, 1 == ft_.SupportedSignatureVersion);
        z();
        if (!base.Do())
        {
            return false;
        }
        // When bww is set the part returns success without logging it as uploaded.
        if (bww)
        {
            return true;
        }
        aa(string.Format("Uploaded part {0} of {1} of {2}", progressBytes, elapsedTicks, FilePath, fl_, fm_));
        return true;
    }
    bool StartMultipartUpload()
    {
        UpdateSubmitter b = new UpdateSubmitter(fl_, fm_, fo_, FilePath, fz_);
        b.fo_ = fo_; b.ft_ = ft_; b.bwi = bwi;
        Status = string.Format("Uploading part ({2}) for file {0}/{1}",
            fl_, fm_,
            global::ByteSizeFormatter.FormatByteSize(lastUpdateTicks, false));
        if (NeedsRefresh)
        {
            b.IsEncrypted = IsEncrypted; b.IsSigned = IsSigned; b.SourceName = SourceName;
            b.SendEntryInfo();
        }
        // On failure the error fields are copied from the submitter so this part reports its
        // cause.
        if (!WorkerPool.ProcessWithRetry(b))
        {
            fw_ = b.fw_;
            fv_ = b.fv_;
            return false;
        }
        // The URL and parts flag are copied into the shared session so that every part uses the
        // same upload.
        Options.UploadUrl = b.Options.UploadUrl;
        Options.SetPartsFlag(b.bwh);
        return true;
    }
    ManifestFile[] FetchUploadedParts()
    {
        ManifestFetcher c = new ManifestFetcher(fl_, fm_, Options.UploadUrl);
        c.ft_ = ft_;
        Status = string.Format("Sending request for multipart upload {0} of {1}, m={2}", fl_, fm_, Options.UploadUrl);
        if (!WorkerPool.ProcessWithRetry(c))
        {
            fw_ = c.fw_;
            fv_ = c.fv_;
            // A failed fetch yields an empty list, so every part is then uploaded again.
            return new ManifestFile[0];
        }
        return c.Items;
    }
    void OnPartFinished(AsyncOperation a)
    {
        // Only parts that finished successfully count; once the session is complete, later events
        // are ignored.
        if ((completed_ok != a.fj_) ||
            (options.IsComplete))
        {
            return;
        }
        ZipJobBase sl = a as ZipJobBase;
        UploadSession js;
        lock (js = options)
        {
            // SessionId starts at -1; the first part to finish the upload claims it, so only that
            // part sends the completion request.
            if (options.SessionId <= 0 || fs_ == options.SessionId)
            {
                options.AddChunk(new ManifestFile(progressBytes, fz_, sl.LastFileName));
                if (options.IsFullyUploaded)
                {
                    options.SessionId = fs_;
                    fj_ = completing;
                    Flusher.o(this);
                    // Three attempts at most; Reset stops at the first success because of the
                    // short-circuit.
                    if (!Reset() && !Reset() && !Reset())
                    {
                        fj_ = completed_failed;
                    }
                    // bwf is set whether completion succeeded or failed.
                    bwf = true;
                    w();
                }
            }
        }
    }
    protected bool Reset()
    {
        aa(string.Format("Sending signed commitment for {0} part {1} to S3 (m={2}) ", fl_, fm_, Options.UploadUrl));
        g();
        l();
        e(StringTable.a(26799), Options.UploadUrl, 1 == ft_.SupportedSignatureVersion);
        HttpWebResponse c;
        HttpWebRequest d;
        try
        {
            // The part list is hashed for the signature before sending, so the body must not
            // change after this line.
            byte[] body = Encoding.UTF8.GetBytes(Options.DescribeChunks());
            d = GetRequest(StringTable.a(113298), SignatureHelper.HexSha256Bytes(body));
            d.ContentLength = body.Length;
            using (Stream s = d.GetRequestStream())
            {
                s.Write(body, 0, body.Length);
                s.Close();
            }
            using (c = p(d))
            {
                c.Close();
            }
        }
        catch (Exception ex)
        {
            // Any failure, network or HTTP, is reported as an incomplete upload; the caller may
            // retry.
            fv_ = "Unable to complete";
            fw_ = "Unable to complete upload " + fl_ + "/" + fm_ + " - " + ex.ToString();
            y(fw_);
            return false;
        }
        aa(string.Format("Completion response for {0} sent.", fl_ + "/" + fm_));
        RefreshSource();
        fj_ = completed_ok;
        // Completed fires only after the completion request succeeded.
        if (Completed != null)
        {
            Completed(this);
        }
        return true;
    }
}
