/*
 * Holds a job id and its FileItem and decides how one object is transferred: Do checks
 * cancellation and ShouldProcess, fetches the ACL, then sends one request for sizes up to
 * 5368709120 or splits the size into ranged part tasks. The parts share one UploadSession and
 * report back through two handlers, one copying the session's UploadUrl into this task's options,
 * the other raising Completed2. ObtainParentACLIfNecessary and UpdateAverageSpeed each run a
 * helper task with retry and copy its error fields on failure.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography;

public abstract class ExtendedNode : ZipJobBase
{
    protected AsyncOperation.OperationHandler Completed2;
    protected bool Split = false;
    protected string JobId;
    protected FileItem Spec;

    public string Id
    {
        get
        {
            return JobId;
        }
    }

    public FileItem Config
    {
        get
        {
            return Spec;
        }
    }

    public ExtendedNode(string a, FileItem on, string or, string tp) : base()
    {
        JobId = a;
        // TimeoutTicks holds the file's size and serves below as the byte count for the
        // single-versus-split choice and the part ranges.
        TimeoutTicks = on.Size;
        Spec = on;
        BucketName = or;
        ObjectKey = tp;
        AddHeaderIfAllowed(ExpiresHeader, StringTable.a(114265));
        // Kind 2 skips the security-token header; every other kind adds its status name.
        if (2 != Spec.Kind)
        {
            AddHeaderIfAllowed(SecurityTokenHeader, StatusCodes.GetStatusName(Spec.Kind));
        }
        ProcessEntries(Spec.Name);
    }

    public override bool Do()
    {
        if (false == base.Do()) return false;
        if (isCancelled)
        {
            return true;
        }

        this.LogStatus();

        if (ShouldProcess)
        {
            skipAclInherit = true;
        }
        else
        {
            // When ShouldProcess is false the task is marked cancelled yet still returns true, so
            // it counts as done.
            isCancelled = true;
            this.LogInfo(string.Format(StringTable.a(111145), BucketName, ObjectKey));
            return true;
        }

        this.FetchAcl();

        // Example: a Size of 6000000000 exceeds the limit, so WriteHeader splits it and Split
        // records that the work went to part tasks.
        if (TimeoutTicks <= 5368709120L)
        {
            this.ResetCounters();
            return true;
        }

        this.WriteHeader();
        Split = true;
        return true;
    }

    protected override void ObtainParentACLIfNecessary()
    {
        if (!ShouldITryToInheritACL) return;
        // An ACL already obtained is reused; on fetch failure parentAcl stays null and only the
        // error fields are set.
        if (parentAcl != null) return;

        var fetchTask = new ResultDownloadTask(JobId, Spec);
        fetchTask.ClientConfig = ClientConfig;
        if (!WorkerPool.ProcessWithRetry(fetchTask))
        {
            ErrorMessage = fetchTask.ErrorMessage;
            ErrorCode = fetchTask.ErrorCode;
            return;
        }

        parentAcl = fetchTask.Result;
    }

    protected override bool ShouldITryToInheritACL
    {
        get
        {
            return true;
        }
    }

    protected BucketItem[] UpdateAverageSpeed()
    {
        HeaderFetchTask headerTask = new HeaderFetchTask(Id, Config);
        headerTask.ClientConfig = ClientConfig;
        if (false == WorkerPool.ProcessWithRetry(headerTask))
        {
            ErrorCode = headerTask.ErrorCode;
            ErrorMessage = headerTask.ErrorMessage;
            return new BucketItem[0];
        }
        List<BucketItem> grantList = new List<BucketItem>();
        BucketItem[] array = headerTask.HeaderArray;
        for (int i = 0; i < array.Length; i++)
        {
            BucketItem grant = array[i];
            // Only items whose IsKnown is false are returned; a failed fetch gives an empty array
            // plus the copied error.
            if (!grant.IsKnown) grantList.Add(grant);
        }
        return grantList.ToArray();

    }

    public void ResetCounters()
    {
        string text = ApiContext.UrlEncodeSegment(string.Format(StringTable.a(114268), Id, Config.Name));
        if (!string.IsNullOrEmpty(Config.Description))
        {
            // Description is appended after the URL encoding, so it reaches the header unencoded.
            text = text + StringTable.a(114283) + Config.Description;
        }
        AddHeaderIfAllowed(TokenHeader, text);

        using (HttpWebResponse httpWebResponse = ProcessResponse(GetRequest(StringTable.a(104210))))
        {
            httpWebResponse.Close();
        }
    }

    public void WriteHeader()
    {
        long num = AppController.ComputeChunkSize(TimeoutTicks);
        long num2 = TimeoutTicks / num;
        // Ceiling division: Size 12000000000 with chunk 5000000000 gives 2 remainder 2000000000,
        // so num2 becomes 3.
        if (TimeoutTicks % num > 0L) num2++;

        List<RangedTransferTask> list = new List<RangedTransferTask>();
        AsyncOperation.OperationHandler processedHandler = null;
        AsyncOperation.OperationHandler uploadedHandler = null;

        for (int part = 1; part <= num2; part++)
        {
            long startByte = (part - 1) * num;
            // The last part takes what is left; in that example part 3 starts at 10000000000 and
            // ends at 11999999999, since the end passed on is inclusive.
            long byteCount = part == num2
                ? TimeoutTicks - ((part - 1) * num)
                : num;

            RangedTransferTask job = new RangedTransferTask(Id, Config.Name, startByte, startByte + byteCount - 1, part, num2, BucketName, ObjectKey, HeaderStore);
            job.parentAcl = parentAcl;
            job.ClientConfig = ClientConfig;
            job.Context = Context;

            // Both delegates are created once and shared by every part.
            if (processedHandler == null) processedHandler = new AsyncOperation.OperationHandler(OnPartProcessed);
            job.ValidationFailed += processedHandler;

            if (uploadedHandler == null) uploadedHandler = new AsyncOperation.OperationHandler(OnPartUploaded);
            job.UploadCompleted += uploadedHandler;
            list.Add(job);
        }

        UploadSession session = new UploadSession(list.ToArray(), TimeoutTicks);
        session.UploadUrl = base.Options.UploadUrl;

        // Every part gets the session before any is enqueued, so none runs without it.
        foreach (RangedTransferTask item in list)
        {
            item.Options = session;
        }

        foreach (RangedTransferTask item2 in list)
        {
            ConnectionManager.TransferHubStore.Primary.Enqueue(item2);
        }
    }

    void OnPartProcessed(AsyncOperation a)
    {
        base.Options.UploadUrl = (a as RangedTransferTask).Options.UploadUrl;
    }

    void OnPartUploaded(AsyncOperation a)
    {
        // Subscribed to each part's UploadCompleted, so Completed2 is raised on every part's
        // completion event.
        if (this.Completed2 != null) this.Completed2.Invoke(this);
    }
}
