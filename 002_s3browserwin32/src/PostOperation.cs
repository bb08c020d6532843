/// <summary>
/// Sends one request for the bucket and key taken from a DocumentEntry, with a body formatted from
/// a count. The constructor adds an empty query parameter. Execute encodes the body, hands it to
/// SetContentMd5Header, passes its SignatureUtil.HashSha256Bytes result to GetRequest, writes the
/// body, and then records a status.
/// </summary>
public class PostOperation : AsyncOperation {
    public override string Status {
        get {
            if (base.Status != null) {
                return base.Status;
            }
            // The default text built from bucket, key and count is shown only while no explicit
            // status is set, and AssignStatus clears it.
            return string.Format(StringTable.a(113710), (object)BucketName, (object)ObjectKey, (object)count);
        }
    }
    private string RequestBody {
        get {
            return string.Format(StringTable.a(113756), (object)count);
        }
    }
    protected override void AssignStatus() {
        Status = null;
    }
    private int count = 1;
    public PostOperation(string bucketName, DocumentEntry entry, int count) {
        BucketName = bucketName;
        ObjectKey = entry.Name;
        RegionName = entry.Description;
        this.count = count;
        AddEmptyParameter(StringTable.a(25122));
    }
    public override bool Execute() {
        if (!base.Execute()) {
            return false;
        }
        if (isCancelled) {
            // A cancelled operation sends nothing and still returns true.
            return true;
        }
        LogStatus();
        byte[] body = System.Text.Encoding.UTF8.GetBytes(RequestBody);
        SetContentMd5Header(body);
        System.Net.HttpWebRequest request = GetRequest(StringTable.a(110799), SignatureUtil.HashSha256Bytes(body));
        // The length comes from the encoded byte array and not from the string, because non-ASCII
        // characters take more than one UTF-8 byte.
        request.ContentLength = (long)body.Length;
        using (System.IO.Stream stream = request.GetRequestStream()) {
            stream.Write(body, 0, body.Length);
            stream.Close();
            stream.Dispose();
        }
        using (System.Net.HttpWebResponse response = ProcessResponse(request)) {
            response.Close();
        }
        SetStatusAndLogInfo(string.Format(StringTable.a(107394), (object)BucketName, (object)ObjectKey));
        return true;
    }
}
