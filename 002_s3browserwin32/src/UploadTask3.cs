/*
 * Runs the transfer with extra headers from the inherited lookup, then, if Split was set during
 * base.Execute, blocks the calling thread until a Completed2 callback sets partsFinished.
 */
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Threading;

public class UploadTask3 : TransferTask3
{
    bool partsFinished = false;

    public override string Status
    {
        get
        {
            if (null != base.Status) return base.Status;
            return string.Format(StringTable.a(114279), this.Id, this.Config.Name, BucketName, ObjectKey);
        }
    }

    protected override void AssignStatus()
    {
        Status = null;
    }

    public UploadTask3(string a, DocumentEntry on, string or, string tp) : base(a, on, or, tp) { }

    public override bool Execute()
    {
        if (isCancelled)
        {
            return true;
        }

        NamedItem[] array = this.UpdateAverageSpeed();

        for (int i = 0; i < array.Length; i++)
        {
            NamedItem item = array[i];
            this.AddHeader(item);
        }

        // Subscribing before base.Execute means a part that finishes during that call still sets
        // the flag.
        AsyncOperation.OperationHandler handler = OnSplitFinished;
        Completed2 += handler;
        if (false == base.Execute()) return false;

        if (Split)
        {
            // Polls every 100 ms; the loop ends on the first Completed2 call, and the success log
            // below is not written on this path.
            while (true)
            {
                if (partsFinished) break;
                System.Threading.Thread.Sleep(100);
            }

            return true;
        }

        this.SetStatusAndLogInfo(string.Format(StringTable.a(114074), Id, Config.Name, BucketName, ObjectKey));
        return true;
    }

    void OnSplitFinished(AsyncOperation a)
    {
        partsFinished = true;
    }
}
