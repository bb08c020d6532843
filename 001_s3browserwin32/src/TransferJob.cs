/*
 * Uploads the job's source file (`AuxiliaryText`) as the body of one HTTP request, reading from
 * offset `insStrmPos`. `Do` first runs the base task's `Do`. It then rejects sizes at or above a
 * fixed limit. Next it may hash the bytes to be sent, putting an MD5 digest in headers and a
 * SHA-256 payload hash into the request. Finally it streams the file through a `ThrottledStream`
 * and stores one response header in `LastFileName`. Each stage checks `isCancelled` and returns
 * true when it is set, so a cancel is not reported as a failure.
 */
using System;
using System.IO;
using System.Net;
using Newtonsoft.Json.Linq;
using Ionic.Zip;
using Ionic.Zlib;

public abstract class TransferJob : ZipJobBase
{
    /// <summary>
    /// Offset where every read of the source starts; the MD5, SHA-256 and upload streams all seek
    /// here, so the hashes cover the same bytes that are sent.
    /// </summary>
    protected long insStrmPos;

    /// <summary>
    /// Returns false with `ErrorCode`/`ErrorMessage` set on a failure it catches, and true on
    /// success or cancellation.
    /// </summary>
    public override bool Do()
    {
        if (!base.Do()) return false;
        if (isCancelled) return true;

        // `TimeoutTicks` holds the byte count to send (`ZipSaveJob` sets it from the file size);
        // any value at or above `lmax` fails before the file is opened.
        long lres = TimeoutTicks;
        long lmax = 5368709120;
        if (lres >= lmax)
        {
            ErrorCode = StringTable.Get(99165);
            ErrorMessage = StringTable.Get(113065);
            SetStatusAndLogError(String.Format(StringTable.Get(113131), FilePath));
            return false;
        }
        // Stays the empty-payload value when nothing is hashed, e.g. for a zero-length file or
        // when the signature version is not 1.
        string payloadHash = AsyncOperation.EmptyPayloadHash;

        if (TimeoutTicks > 0)
        {
            if (AppSettings.Instance.Locale.BoolValue)
            {
                // `IsTransferring` is true only while hashing; `finally` clears it even on
                // failure, and `ZipSaveJob.Status` uses it to pick its text.
                this.IsTransferring = true;
                byte[] md5 = null;
                try
                {
                    using (FileStream md5Stream = LongPathFileSystem.OpenRead(AuxiliaryText))
                    {
                        md5Stream.Position = insStrmPos;
                        // Hashes `TimeoutTicks` bytes from `insStrmPos`; the base64 digest goes in
                        // the `DefaultPrefix` header.
                        md5 = ComputeMd5(md5Stream, TimeoutTicks);
                        SetHeader(BucketItem.DefaultPrefix, Convert.ToBase64String(md5));
                        md5Stream.Close();
                        md5Stream.Dispose();
                    }
                    // An MD5 digest is 16 bytes; anything else is thrown into the catch below and
                    // ends `Do` with false.
                    if (md5 == null || 16 != md5.Length)
                    {
                        throw new Exception(StringTable.Get(99911));
                    }
                    // The hex form of the digest is added only when the session has no upload URL.
                    if (!Options.HasUploadUrl)
                    {
                        if (md5 != null)
                        {
                            SetHeader(BucketItem.DefaultSuffix, HexConverter.ToHexString(md5));
                        }
                    }
                }
                catch (Exception e)
                {
                    ErrorCode = StringTable.Get(99287);
                    ErrorMessage = StringTable.Get(112709) + e.ToString();
                    LogError(ErrorMessage);
                    return false;
                }
                finally
                {
                    this.IsTransferring = false;
                }
            }

            if (isCancelled)
                return true;

            // SHA-256 is computed only for signature version 1; otherwise `payloadHash` keeps the
            // empty-payload value.
            if (1 == ClientConfig.SupportedSignatureVersion)
            {
                this.IsTransferring = true;
                try
                {
                    using (FileStream hashStream = LongPathFileSystem.OpenRead(AuxiliaryText))
                    {
                        hashStream.Position = insStrmPos;
                        payloadHash = HexConverter.ToHexString(ComputeSha256(hashStream, TimeoutTicks));
                        hashStream.Close();
                        hashStream.Dispose();
                    }
                }
                catch (Exception e)
                {
                    ErrorCode = StringTable.Get(99287);
                    ErrorMessage = StringTable.Get(112745) + e.ToString();
                    LogError(ErrorMessage);
                    return false;
                }
                finally
                {
                    this.IsTransferring = false;
                }
            }

            if (isCancelled)
                return true;
        }

        // `payloadHash` is handed to `GetRequest` together with a method string from the table.
        HttpWebRequest httpRequest = GetRequest(StringTable.Get(105929), payloadHash);
        // ContentLength must equal the number of bytes copied, which is why the length check below
        // rejects a file whose size changed after TimeoutTicks was read.
        httpRequest.ContentLength = TimeoutTicks;
        // With no timeout, neither `GetRequestStream` nor `GetResponse` is cut off during a long
        // upload.
        httpRequest.Timeout = System.Threading.Timeout.Infinite;
        using (FileStream putFileStream = LongPathFileSystem.OpenRead(AuxiliaryText))
        {
            putFileStream.Position = insStrmPos;
            using (ThrottledStream requestStream = new ThrottledStream(httpRequest.GetRequestStream(), (long)BufferSize))
            {
                if (!Options.HasUploadUrl)
                {
                    // Example: `TimeoutTicks` read as 1000, file now 1200 bytes, so `Length` 1200
                    // ≠ 1000 and `Do` fails; this check is skipped when the stream cannot seek or
                    // an upload URL is set.
                    if (putFileStream.CanSeek && putFileStream.Length != TimeoutTicks)
                    {
                        ErrorCode = StringTable.Get(99165);
                        ErrorMessage = StringTable.Get(112830);
                        LogError(ErrorMessage);
                        return false;
                    }
                }
                CopyStream(putFileStream, requestStream, true);
                requestStream.Close();
                requestStream.Dispose();
            }
            putFileStream.Close();
            putFileStream.Dispose();
        }

        // A cancel after the body is sent returns true without reading the response.
        if (isCancelled)
            return true;

        // There is no catch here, so an exception from `GetResponse` leaves `Do` instead of
        // returning false.
        using (WebResponse httpReply = httpRequest.GetResponse())
        {
            LastFileName = httpReply.Headers[StringTable.Get(36022)];
            httpReply.Close();
        }

        return true;
    }

    protected TransferJob()
    {
    }
}
