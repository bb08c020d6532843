/*
 * Defines two AsyncOperation tasks that each send a single request for the name held in
 * BucketName. ContentUploadTask turns its ValueSet into UTF-8 text and sends it as the request
 * body, while PingTask2 sends a request with no body. Each first runs base.Do, returns true
 * without sending when cancelled, and records a status message once the response is processed.
 */
using System.IO;
using System.Net;
using System.Text;

//////////////////////////////
//  Web requests class  //
//////////////////////////////

public class ContentUploadTask : AsyncOperation
{
    private ValueSet content;

    protected override void AssignStatus()
    {
        Status = string.Format("Putting '{0}'...", BucketName);
    }

    public ContentUploadTask(string _file, ValueSet _content)
    {
        BucketName = _file;
        content = _content;
        AddEmptyParameter(StringTable.a(26847));

        AssignStatus();
    }

    public override bool Do()
    {
        if (!base.Do())
            return false;

        // A cancelled task counts as finished rather than failed.
        if (isCancelled)
            return true;

        LogStatus();

        // The MD5 header and the SHA-256 value passed to GetRequest are both computed from these
        // exact bytes, so the body must not change after this point.
        byte[] postData = Encoding.UTF8.GetBytes(content.BuildText());
        SetContentMd5Header(postData);

        HttpWebRequest request = GetRequest(StringTable.a(105929), SignatureHelper.HexSha256Bytes(postData));
        // ContentLength must be set before GetRequestStream, because HttpWebRequest fixes the
        // headers once the stream is opened.
        request.ContentLength = postData.Length;

        Stream str = request.GetRequestStream();

        try
        {
            str.Write(postData, 0, postData.Length);
            str.Close();
            str.Dispose();
        }
        finally
        {
            if (str != null)
                str.Dispose();
        }

        // The response is only disposed; success is reported once ProcessResponse returns.
        using (HttpWebResponse response = ProcessResponse(request))
        {
            response.Close();
        }

        SetStatusAndLogInfo(string.Format(StringTable.a(102243), BucketName));
        return true;
    }
}

public class PingTask2 : AsyncOperation
{
    protected override void AssignStatus()
    {
        Status = string.Format(StringTable.a(102305), BucketName);
    }

    public PingTask2(string _file)
    {
        BucketName = _file;
        AddEmptyParameter(StringTable.a(26847));

        AssignStatus();
    }

    public override bool Do()
    {
        if (!base.Do())
            return false;

        if (isCancelled)
            return true;

        LogStatus();

        using (HttpWebResponse response = ProcessResponse(GetRequest(StringTable.a(103211))))
        {
            response.Close();
        }

        SetStatusAndLogInfo(string.Format(StringTable.a(102397), BucketName));
        return true;
    }
}
