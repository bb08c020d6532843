/// <summary>
/// Uploads a ConnectionSettings object as UTF-8 XML to the bucket resource named by its parameter.
/// That parameter is the same key ObjectFetchTask reads, so the two tasks form a save/load pair.
/// The settings reference is stored, not serialized, at construction. Do hashes the payload for
/// signing, sets ContentLength, writes the body and then reads the response.
/// </summary>
public class UploadObjectTask : AsyncOperation
{
    private ConnectionSettings settings;

    protected override void AssignStatus()
    {
        this.Status = string.Format(StringTable.a(103164), (object) this.BucketName);
    }

    public UploadObjectTask(string name, ConnectionSettings settings)
    {
        this.BucketName = name;
        this.settings = settings;
        this.AddEmptyParameter(StringTable.a(47313));
        this.AssignStatus();
    }

    public override bool Do()
    {
        if (false == base.Do())
            return false;
        if (false == this.isCancelled)
        {
            this.LogStatus();
            // Serializing at this point means any change made to the settings after construction
            // is included in the upload.
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(this.settings.ToXml());
            System.Net.HttpWebRequest request = this.GetRequest(StringTable.a(105929), SignatureHelper.HexSha256Bytes(bytes));
            request.ContentLength = (long) bytes.Length;
            System.IO.Stream requestStream = request.GetRequestStream();
            try
            {
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();
                requestStream.Dispose();
            }
            finally
            {
                if (requestStream != null)
                    requestStream.Dispose();
            }
            System.Net.HttpWebResponse response = this.ProcessResponse(request);
            try
            {
                response.Close();
            }
            finally
            {
                if (response != null)
                    response.Dispose();
            }
            this.SetStatusAndLogInfo(string.Format(StringTable.a(103685), (object) this.BucketName));
        }
        return true;
    }
}
