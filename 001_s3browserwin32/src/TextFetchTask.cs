/// <summary>
/// Background job that issues one request for the named item and keeps the whole reply as text in
/// Body.
/// </summary>
public class TextFetchTask : AsyncOperation
{
    /// <summary>
    /// Stays empty when the fetch is skipped, so readers never see null.
    /// </summary>
    public string Body = string.Empty;

    public TextFetchTask(string name)
    {
        this.fl_ = name;
        this.c(StringTable.a(26761));
        this.fq_ = AppSettings.Instance.RetryLimit.gz_;
        this.AssignStatus();
    }

    protected override void AssignStatus()
    {
        this.Status = string.Format(StringTable.a(102509), (object) this.fl_);
    }

    public override bool Do()
    {
        if (false == base.Do())
            return false;
        // When bww is set the request is skipped but Do still reports success.
        if (false == this.bww)
        {
            // Only this one fv_ value skips the network call; every other value fetches.
            if (StringTable.a(102531) != this.fv_)
            {
                this.z();
                System.Net.HttpWebResponse response = this.p(this.GetRequest(StringTable.a(37369)));
                try
                {
                    System.IO.Stream responseStream = response.GetResponseStream();
                    try
                    {
                        // The reader decodes with its default encoding, UTF-8 unless the stream
                        // carries a byte-order mark.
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
            // Runs whether or not the fetch happened.
            this.aa(string.Format(StringTable.a(102588), (object) this.fl_));
        }
        return true;
    }
}
