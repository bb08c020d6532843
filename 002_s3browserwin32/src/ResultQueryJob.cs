/*
 * Copies one byte range of a source object as one part of an upload session, and every part job
 * shares itemList. The first job to take the lock either starts a new session and stores its id,
 * or, when an id is already set, loads the parts already recorded; IsDone makes later jobs skip
 * this. Each job then sends its range request unless its part is already listed, and keeps the
 * returned text in DisplayName. When a finished part makes the list complete, that job takes
 * ownership and sends the completion request that Reset2 builds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

public class ResultQueryJob : TransferTask2
{
    public AsyncOperation.OperationHandler UploadCompleted;
    public AsyncOperation.OperationHandler ProcessCompleted;
    private string sourceBucket;
    private string sourceKey;
    private long rangeStart;
    private long rangeEnd;
    private SortedDictionary<string, string> headers;

    public override string Status
    {
        get
        {
            if (base.Status != null)
            {
                return base.Status;
            }

            return string.Format(StringTable.a(111638), StartOffset, SentBytes, sourceBucket, sourceKey, BucketName, ObjectKey);
        }
    }

    protected override void AssignStatus()
    {
        Status = null;
    }

    public ResultQueryJob(string sourceBucket, string sourceKey, long rangeStart, long rangeEnd, long startOffset, long sentBytes, string bucketName, string objectKey, SortedDictionary<string, string> headers)
    {
        this.sourceBucket = sourceBucket;
        this.sourceKey = sourceKey;
        this.rangeStart = rangeStart;
        this.rangeEnd = rangeEnd;
        // Ranges are inclusive, so rangeStart 0 and rangeEnd 1048575 give a size of 1048576.
        TimeoutTicks = rangeEnd - rangeStart + 1L;
        StartOffset = startOffset;
        SentBytes = sentBytes;
        BucketName = bucketName;
        ObjectKey = objectKey;
        this.headers = headers;
        a += new AsyncOperation.OperationHandler(OnPartFinished);
    }

    public override bool Execute()
    {
        // The lock together with IsDone makes the session setup or the part fetch happen once for
        // all jobs sharing itemList; the other jobs wait, then find IsDone set.
        lock (itemList)
        {
            if (!itemList.IsDone)
            {
                if (string.IsNullOrEmpty(Items.SessionId))
                {
                    FetchAcl();
                    itemList.AssignCallback(parentAcl);
                    InitiateUpload();
                }
                else
                {
                    foreach (ItemEntry part in FetchParts())
                    {
                        itemList.EnqueuePart(part);
                    }
                }

                itemList.IsDone = true;
            }
        }

        if (string.IsNullOrEmpty(Items.SessionId))
        {
            return false;
        }

        // A part already recorded with this StartOffset and size, such as one loaded from an
        // existing session, is not sent again and counts as success.
        if (itemList.ContainsPart(StartOffset, TimeoutTicks))
        {
            return true;
        }

        if (!base.Execute())
        {
            return false;
        }

        if (isCancelled)
        {
            return true;
        }

        LogStatus();
        // StartOffset is sent as a query parameter next to the session id; the two headers are
        // formatted from the source bucket and key and from the inclusive byte range.
        AddParameter(StringTable.a(25164), StartOffset.ToString());
        AddParameterEncoded(StringTable.a(25138), Items.SessionId, 1 == ClientConfig.SupportedSignatureVersion);
        AddHeaderIfAllowed(AsyncOperation.TokenHeader, string.Format(StringTable.a(111681), sourceBucket, sourceKey));
        AddHeaderIfAllowed(AsyncOperation.SignatureVersionHeader, string.Format(StringTable.a(100447), rangeStart, rangeEnd));
        using (HttpWebResponse response = ProcessResponse(GetRequest(StringTable.a(104210))))
        {
            using (Stream stream = response.GetResponseStream())
            {
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                document.Load(stream);
                // The text of the named element in the response becomes DisplayName, which
                // OnPartFinished stores with the part.
                DisplayName = document.DocumentElement[StringTable.a(34539)].InnerText;
                stream.Close();
            }

            response.Close();
        }

        SetStatusAndLogInfo(string.Format(StringTable.a(111705), StartOffset, SentBytes, sourceBucket, sourceKey, BucketName, ObjectKey));
        return true;
    }

    private bool InitiateUpload()
    {
        Status = string.Format(StringTable.a(113536), BucketName, ObjectKey, SizeFormatter.e(TotalBytes, false));
        ArchiveUploadTask task = new ArchiveUploadTask(BucketName, ObjectKey, null, null, TimeoutTicks);
        task.ClientConfig = ClientConfig;
        task.parentAcl = parentAcl;
        if (headers != null)
        {
            task.HeaderStore = headers;
        }

        // When AccountController.d returns false for the task, its error code and message are
        // copied to this job and no session id is stored.
        if (!AccountController.d(task))
        {
            ErrorCode = task.ErrorCode;
            ErrorMessage = task.ErrorMessage;
            return false;
        }

        Items.SessionId = task.Items.SessionId;
        Items.SetFlag(task.aclInherited);
        if (ProcessCompleted != null)
        {
            ProcessCompleted(this);
        }

        return true;
    }

    private ItemEntry[] FetchParts()
    {
        Status = string.Format(StringTable.a(113588), BucketName, ObjectKey, Items.SessionId);
        ItemFetchTask task = new ItemFetchTask(BucketName, ObjectKey, Items.SessionId);
        task.ClientConfig = ClientConfig;
        if (AccountController.d(task))
        {
            return task.Items2;
        }

        ErrorCode = task.ErrorCode;
        ErrorMessage = task.ErrorMessage;
        return new ItemEntry[0];
    }

    private void OnPartFinished(AsyncOperation task)
    {
        // Only tasks that reached State 7 are recorded; in any other state the shared list is left
        // untouched.
        if (7 != task.State)
        {
            return;
        }

        TransferTask2 part = task as TransferTask2;
        lock (itemList)
        {
            // Once another job has claimed the list through OwnerId, this job neither records its
            // part nor sends the completion request again.
            if (itemList.OwnerId > 0 && TaskId != itemList.OwnerId)
            {
                return;
            }

            itemList.EnqueuePart(new ItemEntry(StartOffset, TimeoutTicks, part.DisplayName));
            if (!itemList.IsComplete)
            {
                return;
            }

            // Setting OwnerId under the lock means only the first job to see the list complete
            // sends the completion request.
            itemList.OwnerId = TaskId;
            State = 2;
            TransferQueue.o(this);
            bool completed = true;
            // The completion request is tried up to three times and stops at the first success;
            // State then becomes 7 and the ACL is saved, or 6 after three failures.
            if (!Reset2())
            {
                if (!Reset2())
                {
                    if (!Reset2())
                    {
                        completed = false;
                    }
                }
            }

            if (completed)
            {
                State = 7;
                skipAclInherit = true;
                SaveAcl();
            }
            else
            {
                State = 6;
            }
        }
    }

    protected new bool Reset2()
    {
        SetStatusAndLogInfo(string.Format(StringTable.a(113663), BucketName, ObjectKey, Items.SessionId));
        ClearParameters();
        ClearHeaders();
        AddParameterEncoded(StringTable.a(25138), Items.SessionId, 1 == ClientConfig.SupportedSignatureVersion);
        try
        {
            // The SHA-256 hash of the body is passed to GetRequest, and ContentLength is set to
            // the exact number of bytes written to the stream.
            byte[] body = Encoding.UTF8.GetBytes(Items.BuildSummary());
            HttpWebRequest request = GetRequest(StringTable.a(110799), SignatureUtil.HashSha256Bytes(body));
            request.ContentLength = body.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
                stream.Close();
            }

            using (HttpWebResponse response = ProcessResponse(request))
            {
                response.Close();
            }
        }
        catch (Exception ex)
        {
            // Any exception, including one from ProcessResponse, becomes this job's error and a
            // false result, and a false result lets OnPartFinished try again.
            ErrorCode = StringTable.a(100852);
            ErrorMessage = string.Format(StringTable.a(113428), BucketName, ObjectKey, ex.ToString());
            LogError(ErrorMessage);
            return false;
        }

        SetStatusAndLogInfo(string.Format(StringTable.a(113493), BucketName, ObjectKey));
        if (UploadCompleted != null)
        {
            UploadCompleted(this);
        }

        return true;
    }
}
