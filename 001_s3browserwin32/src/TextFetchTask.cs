/// <summary>
/// Downloads the bucket resource named by its parameter and keeps the whole response body as text
/// in Body. It is the only task here that sets MaxRetryCount, taking it from the application's
/// retry limit. When cancelled, nothing is fetched or logged. When the ErrorCode skip applies, Body
/// keeps its empty-string default.
/// </summary>
public class TextFetchTask : AsyncOperation
{
    public string Body = string.Empty;

    public TextFetchTask(string name)
    {
        this.BucketName = name;
        this.AddEmptyParameter(StringTable.a(26761));
        // The limit is read once at construction, so a later change to the setting does not affect
        // a task that already exists.
        this.MaxRetryCount = AppSettings.Instance.RetryLimit.UintValue;
        this.AssignStatus();
    }

    protected override void AssignStatus()
    {
        this.Status = string.Format(StringTable.a(102509), (object) this.BucketName);
    }

    public override bool Do()
    {
        if (false == base.Do())
            return false;
        // When isCancelled is set the request is skipped but Do still reports success.
        if (false == this.isCancelled)
        {
            // Only this one ErrorCode value skips the network call; every other value fetches.
            if (StringTable.a(102531) != this.ErrorCode)
            {
                this.LogStatus();
                System.Net.HttpWebResponse response = this.ProcessResponse(this.GetRequest(StringTable.a(37369)));
                try
                {
                    System.IO.Stream responseStream = response.GetResponseStream();
                    try
                    {
                        // The whole body is buffered in memory. StreamReader decodes it as UTF-8
                        // unless a byte-order mark says otherwise.
                        this.Body = new System.IO.StreamReader(responseStream).ReadToEnd();
                        responseStream.Close();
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
            // This runs even when the ErrorCode check skipped the fetch, so the completion message
            // alone does not prove data arrived.
            this.SetStatusAndLogInfo(string.Format(StringTable.a(102588), (object) this.BucketName));
        }
        return true;
    }
}
