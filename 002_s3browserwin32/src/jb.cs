/*
 * Uploads the local file at AuxiliaryText as a single HTTP request body, with an optional MD5 pass
 * and SHA-256 pass before the upload. ZipEntryTransferTask prepares the upload first: it fetches
 * the ACL, reads the size, handles compression and adds content-type and endpoint headers. After a
 * successful upload it refreshes the source and logs the result. Cancellation is checked between
 * stages and reported as success, and failures return false with ErrorCode and ErrorMessage set.
 */
using System;
using System.IO;
using System.Net;

abstract public class HttpTransferTask : TransferTask2
{
    protected Int64 ResumeOffset;

    /// <summary>
    /// Returns false when the base check or any stage fails. Returns true on success, and also when
    /// isCancelled is seen at any checkpoint.
    /// </summary>
    public override Boolean Execute() 
    {
        if (!base.Execute())
        {
            return false;
        }

        if (isCancelled)
        {
            return true;
        }

        // 5368709120 is 5 × 1024 × 1024 × 1024, so any file of 5 GiB or more is refused before any
        // hashing or network work.
        if (TimeoutTicks >= 5368709120L)
        {
            ErrorCode = StringTable.a(100750);
            ErrorMessage = StringTable.a(111602);
            this.SetStatusAndLogError(String.Format(StringTable.a(111408), this.DisplayName2));
            return false;
        }

        // The empty-payload hash stays in use for zero-length files or when the SHA-256 pass is
        // skipped.
        String payloadHash = AsyncOperation.EmptyPayloadHash;
        if (TimeoutTicks > 0)
        {
            if (AppSettings.hc_.ba.hb_)
            {
                // While hashing, IsBusy makes ZipEntryTransferTask show its busy status.
                this.IsBusy = true;
                byte[] md5 = null;
                try
                {
                    try
                    {
                        using (FileStream stream = FileSystemPaths.OpenRead(AuxiliaryText))
                        {
                            // Both hash passes start at ResumeOffset and cover TimeoutTicks bytes,
                            // matching the range later sent.
                            stream.Position = ResumeOffset;
                            md5 = this.ComputeMd5(stream, TimeoutTicks);
                            this.AddHeaderIfAllowed(NamedItem.DefaultPrefix, Convert.ToBase64String(md5));
                            stream.Close();
                        }
                        // Only a 16-byte digest is accepted; anything else takes the error path
                        // below.
                        if (md5 == null || 16 != md5.Length)
                        {
                            throw new Exception(StringTable.a(101508));
                        }
                        // The hex form of the MD5 is added only when the session has no id.
                        if (!Items.HasSessionId)
                        {
                            this.AddHeaderIfAllowed(NamedItem.DefaultSuffix, ByteArrayExtensions.ToHexString(md5));
                        }
                    }
                    catch (Exception ex)
                    {
                        ErrorCode = StringTable.a(100852);
                        ErrorMessage = StringTable.a(111238) + ex.ToString();
                        this.LogError(ErrorMessage);
                        return false;
                    }
                }
                finally
                {
                    this.IsBusy = false;
                }
            }

            if (isCancelled)
            {
                return true;
            }

            // SHA-256 runs only when SupportedSignatureVersion is 1. Its hex digest replaces the
            // empty-payload hash given to GetRequest.
            if (1 == ClientConfig.SupportedSignatureVersion)
            {
                this.IsBusy = true;
                try
                {
                    try
                    {
                        using (FileStream stream = FileSystemPaths.OpenRead(AuxiliaryText))
                        {
                            stream.Position = ResumeOffset;
                            payloadHash = ByteArrayExtensions.ToHexString(this.ComputeSha256(stream, TimeoutTicks));
                            stream.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        ErrorCode = StringTable.a(100852);
                        ErrorMessage = StringTable.a(111282) + ex.ToString();
                        this.LogError(ErrorMessage);
                        return false;
                    }
                }
                finally
                {
                    this.IsBusy = false;
                }
            }

            if (isCancelled)
            {
                return true;
            }
        }

        HttpWebRequest request = GetRequest(StringTable.a(104210), payloadHash);
        request.ContentLength = TimeoutTicks;
        // -1 disables the request timeout, so long uploads are not cut off.
        request.Timeout = -1;
        using (FileStream fileStream = FileSystemPaths.OpenRead(AuxiliaryText))
        {
            fileStream.Position = ResumeOffset;
            // The request stream is wrapped with ThrottleLimit as its limit, and the body is
            // copied through that wrapper.
            using (RequestStreamWrapper requestStream = new RequestStreamWrapper(request.GetRequestStream(), (long)this.ThrottleLimit))
            {
                if (!Items.HasSessionId)
                {
                    // Without a session id, a seekable file whose length no longer equals
                    // TimeoutTicks fails before any bytes are copied.
                    if (fileStream.CanSeek && fileStream.Length != TimeoutTicks)
                    {
                        ErrorCode = StringTable.a(100750);
                        ErrorMessage = StringTable.a(111331);
                        this.LogError(ErrorMessage);
                        return false;
                    }
                }
                this.CopyStream(fileStream, requestStream, true);
                requestStream.Close();
            }
            fileStream.Close();
        }

        if (isCancelled)
        {
            return true;
        }

        using (WebResponse response = request.GetResponse())
        {
            // A header from the response is stored in DisplayName.
            DisplayName = response.Headers[StringTable.a(34539)];
            response.Close();
        }
        return true;
    }

    protected HttpTransferTask() {}
}

public class ZipEntryTransferTask : HttpTransferTask
{
    public override String Status
    {
        get
        {
            if (base.Status != null)
            {
                return base.Status;
            }

            // When not hashing, the status shows the path, bucket and key; during hashing it shows
            // only the path.
            if (!this.IsBusy)
            {
                return String.Format(StatusFormat, this.DisplayName2, BucketName, ObjectKey);
            }

            return String.Format(BusyStatusFormat, this.DisplayName2);
        }
    }

    public ZipEntryTransferTask(string bucketName, string objectKey, string path)
    {
        BucketName = bucketName;
        ObjectKey = objectKey;
        this.DisplayName2 = path;
        AuxiliaryText = path;
        try
        {
            // A size lookup failure is ignored here and leaves TimeoutTicks at its default.
            // Execute reads the size again.
            TimeoutTicks = FileSystemPaths.GetFileSize(path);
        }
        catch
        {
        }
    }

    public override Boolean Execute() 
    {
        this.LogStatus();

        // When ShouldProcess is false, the item is logged and reported as done without uploading.
        if (!ShouldProcess)
        {
            String message = String.Format(StringTable.a(111145), BucketName, ObjectKey);
            this.LogInfo(message);
            return true;
        }

        // skipAclInherit is set before FetchAcl runs.
        skipAclInherit = true;
        this.FetchAcl();
        TimeoutTicks = FileSystemPaths.GetFileSize(this.DisplayName2);
        if (TimeoutTicks > 0)
        {
            // If ResetCounters fails, the task runs Reset2 and returns false.
            if (!this.ResetCounters())
            {
                this.Reset2();
                return false;
            }

            if (isCancelled)
            {
                return true;
            }

            if (this.IsCompressed)
            {
                this.WriteHeader();
                // For compressed items, the size is re-read from AuxiliaryText rather than
                // DisplayName2, so the body length follows the working file.
                TimeoutTicks = FileSystemPaths.GetFileSize(AuxiliaryText);
            }
        }

        this.AddHeaderIfAllowed(AsyncOperation.ContentTypeHeader, ContentTypeMap.GetContentType(ObjectKey));
        // Endpoint, setting and extension headers are added after the content type and before the
        // upload.
        this.RemoveParameter(this.DisplayName2);
        if (!base.Execute())
        {
            return false;
        }

        if (isCancelled)
        {
            return true;
        }

        // After the upload, RefreshSource points AuxiliaryText back at DisplayName2 and queues the
        // other path if they differed.
        this.RefreshSource();
        this.SetStatusAndLogInfo(String.Format(StringTable.a(111177), this.DisplayName2, BucketName, ObjectKey));
        return true;
    }

    private static readonly string StatusFormat = StringTable.a(111212);
    private static readonly string BusyStatusFormat = StringTable.a(110990);
}
