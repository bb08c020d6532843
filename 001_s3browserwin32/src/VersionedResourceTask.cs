/// <summary>
/// Base class for object tasks that follow a bucket's versioning mode. When the client supports
/// versioning, Do reads the bucket's ModeSetting from ObjectMap, or fetches it with a DownloadTask.
/// If completed is true afterwards, Do requires a non-empty GetErrorText value and sends it,
/// prefixed by ClientConfig.Remarks, in the checksum header.
/// </summary>
public class VersionedResourceTask : AsyncOperation
{
    protected bool completed;

    public bool IsSucceeded
    {
        get { return completed; }
    }

    protected override void AssignStatus()
    {
        Status = null;
    }

    public override bool Do()
    {
        if (!base.Do())
            return false;

        if (isCancelled)
            return true;

        if (!ClientConfig.VersioningSupported)
            return true;

        ModeSetting setting = ObjectMap.Get(BucketName);
        if (setting == null)
        {
            DownloadTask job = new DownloadTask(BucketName);
            job.ClientConfig = ClientConfig;
            if (WorkerPool.ProcessWithRetry(job))
                setting = job.Result;
        }

        if (setting != null)
            completed |= setting.Flag;
        else
            LogError(StringTable.a(111383));

        // When completed is still false, no header is added and Do succeeds.
        if (!completed)
            return true;

        string location = AsyncOperation.GetErrorText();
        if (string.IsNullOrEmpty(location))
        {
            ErrorCode = StringTable.a(99287);
            ErrorMessage = StringTable.a(111445);
            return false;
        }

        AddHeaderIfAllowed(AsyncOperation.ChecksumHeader, ClientConfig.Remarks + StringTable.a(37499) + location);
        return true;
    }
}
