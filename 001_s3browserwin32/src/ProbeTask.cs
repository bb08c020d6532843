/// <summary>
/// Sends the same request verb as PingTask, but with a different parameter key and different status
/// text. It discards the response body and reports completion for the bucket. Do returns false only
/// when base.Do fails, and cancellation returns true without sending.
/// </summary>
public class ProbeTask : AsyncOperation
{
    public ProbeTask(string name)
    {
        this.BucketName = name;
        this.AddEmptyParameter(StringTable.a(47313));
        this.AssignStatus();
    }

    protected override void AssignStatus()
    {
        this.Status = string.Format(StringTable.a(103766), (object) this.BucketName);
    }

    public override bool Do()
    {
        if (false == base.Do())
            return false;
        // A set isCancelled skips the request while Do still reports success.
        if (false == this.isCancelled)
        {
            this.LogStatus();
            System.Net.HttpWebResponse response = this.ProcessResponse(this.GetRequest(StringTable.a(103211)));
            try
            {
                response.Close();
            }
            finally
            {
                if (response != null)
                    response.Dispose();
            }
            this.SetStatusAndLogInfo(string.Format(StringTable.a(103807), (object) this.BucketName));
        }
        return true;
    }
}
