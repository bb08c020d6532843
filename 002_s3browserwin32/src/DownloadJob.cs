/*
 * Runs a transfer tied to a local file path. It first waits for a slot in a shared registry, then
 * lets the base task transfer, then measures the local file again. When the result is compressed,
 * it writes a header and measures the file once more. The Status getter puts a busy format or a
 * waiting prefix over the base status.
 */
using System.Threading;
using Ionic.Zlib;

public class DownloadJob : TransferTask2
{
    private bool waiting;

    public override string Status
    {
        get
        {
            if (IsBusy)
            {
                return string.Format(BusyStatusFormat, DisplayName2);
            }

            if (base.Status == null)
            {
                return null;
            }

            if (waiting)
            {
                return StringTable.a(111840) + base.Status;
            }

            return base.Status;
        }
    }

    public DownloadJob(string bucketName, string objectKey, string localPath)
    {
        BucketName = bucketName;
        ObjectKey = objectKey;
        DisplayName2 = localPath;
        AuxiliaryText = localPath;
        try
        {
            // Takes the size of the local file when it already exists; any failure from
            // GetFileSize is swallowed so construction never fails, and TimeoutTicks is left
            // unchanged.
            TimeoutTicks = FileSystemPaths.GetFileSize(localPath);
        }
        catch
        {
        }

        CompressionLevel level;
        string rule;
        RuleStore.Resolve(BucketName, ObjectKey, out HasSource, out IsRemote, out level, out rule);
        AssignStatus();
    }

    public override bool Execute()
    {
        waiting = true;
        // Checks every 100 ms while the shared primary item's a is greater than its b; meanwhile
        // the waiting flag makes Status show its prefix.
        while (ItemRegistry.Instance.PrimaryItem.a > ItemRegistry.Instance.PrimaryItem.b)
        {
            Thread.Sleep(100);
        }

        waiting = false;
        if (!base.Execute())
        {
            return false;
        }

        if (isCancelled)
        {
            return true;
        }

        TimeoutTicks = FileSystemPaths.GetFileSize(DisplayName2);
        if (TimeoutTicks <= 0L)
        {
            return true;
        }

        if (!ResetCounters())
        {
            Reset2();
            return false;
        }

        if (isCancelled)
        {
            return true;
        }

        if (IsCompressed)
        {
            WriteHeader();
            TimeoutTicks = FileSystemPaths.GetFileSize(AuxiliaryText);
        }

        return true;
    }

    private static readonly string BusyStatusFormat = StringTable.a(110990);
}
