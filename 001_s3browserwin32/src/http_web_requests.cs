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
        Status = string.Format("Putting '{0}'...", fl_);
    }

    public ContentUploadTask(string _file, ValueSet _content)
    {
        fl_ = _file;
        content = _content;
        c(StringTable.a(26847));

        AssignStatus();
    }

    public override bool Do()
    {
        if (!base.Do())
            return false;

        // An aborted task still reports success, without sending anything.
        if (bww)
            return true;

        z();

        // The body is UTF-8 encoded, and its SHA-256 hex signs the request, so the bytes sent must
        // be exactly these.
        byte[] postData = Encoding.UTF8.GetBytes(content.BuildText());
        m(postData);

        HttpWebRequest request = GetRequest(StringTable.a(105929), SignatureHelper.HexSha256Bytes(postData));
        request.ContentLength = postData.Length;

        // The stream is disposed in finally, so it is released even if the write throws. Disposing
        // it twice has no further effect.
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

        // The response is disposed only to free the connection. Its body is ignored.
        using (HttpWebResponse response = p(request))
        {
            response.Close();
        }

        aa(string.Format(StringTable.a(102243), fl_));
        return true;
    }
}

public class PingTask2 : AsyncOperation
{
    protected override void AssignStatus()
    {
        Status = string.Format(StringTable.a(102305), fl_);
    }

    public PingTask2(string _file)
    {
        fl_ = _file;
        c(StringTable.a(26847));

        AssignStatus();
    }

    public override bool Do()
    {
        if (!base.Do())
            return false;

        // Same as the upload: an aborted task returns true without sending the request.
        if (bww)
            return true;

        z();

        using (HttpWebResponse response = p(GetRequest(StringTable.a(103211))))
        {
            response.Close();
        }

        aa(string.Format(StringTable.a(102397), fl_));
        return true;
    }
}
