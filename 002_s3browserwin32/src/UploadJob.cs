/*
 * Sends a metadata update request for one bucket, then records the new value under the bucket name
 * in StringMap and reports the change in the status. The request carries an XML body only when the
 * value differs from the client's default region code.
 */
using System.Text;
using System.Net;
using System.IO;

public class PostRequestTask : AsyncOperation
{
    private string Value;
    /// <summary>
    /// The {0} placeholder takes Value, so "x" becomes
    /// "&lt;Metadata&gt;&lt;Header&gt;x&lt;/Header&gt;&lt;/Metadata&gt;".
    /// </summary>
    private string Header = "<Metadata><Header>{0}</Header></Metadata>";
    public PostRequestTask(string bucketName, string value)
    {
        this.BucketName = bucketName;
        this.Value = value;

        this.AssignStatus();
    }

    protected override void AssignStatus()
    {
        this.Status = string.Format("Updating {0}'s metadata to {1}", this.BucketName, this.Value);
    }

    public override bool Do()
    {
        if (base.Do())
        {
            if (this.isCancelled)
            {
                // A cancelled task still reports success, but sends nothing and leaves StringMap
                // unchanged.
                return true;
            }

            this.LogStatus();
            HttpWebRequest Request = null;
            if (this.ClientConfig.DefaultRegionCode != this.Value)
            {
                byte[] RequestAsBytes = Encoding.UTF8.GetBytes(string.Format(this.Header, this.Value));
                // The hash is taken over the exact bytes written below, so the body and
                // ContentLength must stay these bytes.
                Request = this.GetRequest("metadata", SignatureHelper.HexSha256Bytes(RequestAsBytes));
                Request.ContentLength = RequestAsBytes.Length;

                using (Stream RequestStream = Request.GetRequestStream())
                {
                    RequestStream.Write(RequestAsBytes, 0, RequestAsBytes.Length);
                }
            }
            else
            {
                Request = this.GetRequest("metadata");
            }

            // The response is disposed unread, and if ProcessResponse throws, StringMap and the
            // status are not updated.
            using (HttpWebResponse Response = this.ProcessResponse(Request)) { }

            StringMap.Set(this.BucketName, this.Value);

            this.SetStatusAndLogInfo(string.Format("{0} metadata updated to {1}", this.BucketName, this.Value));
            return true;
        }
        return false;
    }
}
