/// <summary>
/// Base task that reports success only after the inherited checks pass; a failed versioning lookup
/// is logged but does not fail the job.
/// </summary>
public class VersionedResourceTask : AsyncOperation
{
    protected bool completed;

    public bool Completed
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

        if (bww)
            return true;

        if (!ft_.VersioningSupported)
            return true;

        // Use the cached setting first and fall back to a fresh download, retried through the
        // worker pool, only on a cache miss.
        ModeSetting setting = ObjectMap.Get(fl_);
        if (setting == null)
        {
            DownloadTask job = new DownloadTask(fl_);
            job.ft_ = ft_;
            if (WorkerPool.ProcessWithRetry(job))
                setting = job.Result;
        }

        // The |= keeps a completed flag set by a subclass constructor even when the stored
        // setting's flag is off.
        if (setting != null)
            completed |= setting.Flag;
        else
            y(StringTable.a(111383));

        if (!completed)
            return true;

        string location = AsyncOperation.af();
        if (string.IsNullOrEmpty(location))
        {
            fv_ = StringTable.a(99287);
            fw_ = StringTable.a(111445);
            return false;
        }

        h(AsyncOperation.@as, ft_.qe + StringTable.a(37499) + location);
        return true;
    }
}
