/// <summary>
/// Requests a bucket-level resource and parses the response body into ConnectionSettings, which it
/// stores in Result. The constructor sets BucketName, adds one empty parameter and fills Status. Do
/// returns false only when base.Do does. Cancellation or one particular ErrorCode skips the request
/// but still returns true, and in those cases Result stays null.
/// </summary>
public class ObjectFetchTask : AsyncOperation
{
    public ConnectionSettings Result;

    public ObjectFetchTask(string name)
    {
        this.BucketName = name;
        this.AddEmptyParameter(StringTable.a(47313));
        this.AssignStatus();
    }

    protected override void AssignStatus()
    {
        this.Status = string.Format(StringTable.a(103066), (object) this.BucketName);
    }

    public override bool Do()
    {
        if (false == base.Do())
            return false;
        if (false == this.isCancelled)
        {
            // This one ErrorCode value skips the request, leaving Result unset.
            if (StringTable.a(7595) != this.ErrorCode)
            {
                this.LogStatus();
                System.Net.HttpWebResponse response = this.ProcessResponse(this.GetRequest(StringTable.a(37369)));
                try
                {
                    System.IO.Stream responseStream = response.GetResponseStream();
                    try
                    {
                        // If FromXml throws, the exception leaves Do, and the finally blocks still
                        // dispose the stream and the response.
                        this.Result = ConnectionSettings.FromXml(responseStream);
                        responseStream.Close();
                        // Disposing again in the finally block is harmless, because a stream
                        // ignores repeated Dispose calls.
                        responseStream.Dispose();
                    }
                    finally
                    {
                        if (responseStream != null)
                            responseStream.Dispose();
                    }
                    response.Close();
                }
                finally
                {
                    if (response != null)
                        response.Dispose();
                }
            }
            // The completion status is set even when the ErrorCode check skipped the fetch.
            this.SetStatusAndLogInfo(string.Format(StringTable.a(103072), (object) this.BucketName));
        }
        return true;
    }
}
