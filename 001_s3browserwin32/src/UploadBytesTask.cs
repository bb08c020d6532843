/// <summary>
/// Uploads a fixed text body to the bucket resource named by its parameter. The text is encoded
/// once when the task is built. Do computes the hex SHA-256 of those exact bytes for GetRequest,
/// sets ContentLength, writes the body, and only then reads the response. Cancellation skips all of
/// this and returns true.
/// </summary>
public class UploadBytesTask : AsyncOperation
{
    private byte[] data;

    public UploadBytesTask(string name, string content)
    {
        this.BucketName = name;
        // ContentLength counts bytes, not characters. For example, "é" encodes to 2 bytes, so a
        // 1-character string sends a length of 2.
        this.data = System.Text.Encoding.UTF8.GetBytes(content);
        this.AddEmptyParameter(StringTable.a(26761));
        this.AssignStatus();
    }

    protected override void AssignStatus()
    {
        this.Status = string.Format(StringTable.a(102592), (object) this.BucketName);
    }

    public override bool Do()
    {
        if (false == base.Do())
            return false;
        if (false == this.isCancelled)
        {
            this.LogStatus();
            System.Net.HttpWebRequest request = this.GetRequest(StringTable.a(105929), SignatureHelper.HexSha256Bytes(this.data));
            // HttpWebRequest requires ContentLength before GetRequestStream. It must equal the
            // bytes written, or the request fails.
            request.ContentLength = (long) this.data.Length;
            System.IO.Stream requestStream = request.GetRequestStream();
            try
            {
                requestStream.Write(this.data, 0, this.data.Length);
                requestStream.Close();
                requestStream.Dispose();
            }
            finally
            {
                if (requestStream != null)
                    requestStream.Dispose();
            }
            // The response is requested only after the body stream has been closed, which
            // completes the upload.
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
            this.SetStatusAndLogInfo(string.Format(StringTable.a(102625), (object) this.BucketName));
        }
        return true;
    }
}
