/// <summary>
/// Sends one request for the bucket and closes the response without reading its body, so the
/// outcome rests on whatever ProcessResponse does. Do returns false only if base.Do fails. The
/// completion status is logged only when the request actually ran.
/// </summary>
public class PingTask : AsyncOperation
{
    public PingTask(string name)
    {
        this.BucketName = name;
        this.AddEmptyParameter(StringTable.a(26761));
        this.AssignStatus();
    }

    protected override void AssignStatus()
    {
        this.Status = string.Format(StringTable.a(103178), (object) this.BucketName);
    }

    public override bool Do()
    {
        if (false == base.Do())
            return false;
        // A set isCancelled skips the request while Do still returns true.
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
            this.SetStatusAndLogInfo(string.Format(StringTable.a(103248), (object) this.BucketName));
        }
        return true;
    }
}
