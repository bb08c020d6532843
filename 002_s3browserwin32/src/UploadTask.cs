/*
 * Serializes the ResourceSet given to the constructor as UTF-8 and sends it as the body of one
 * request for the bucket. The request carries a Content-MD5 header, and GetRequest receives the
 * body's SHA-256 hash; the response is then closed and the bucket name logged.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Net;
using System.Text;
using System.Web;

public class UploadTask : AsyncOperation
{
    private ResourceSet resources;

    protected override void AssignStatus()
    {
        Status = String.Format(StringTable.a(99956), BucketName);
    }

    public UploadTask(String bucket, ResourceSet resources)
    {
        BucketName = bucket;
        this.resources = resources;
        AddEmptyParameter(StringTable.a(25093));
        AssignStatus();
    }

    public override bool Execute()
    {
        if (!base.Execute()) return false;
        if (true == isCancelled) return true;
        LogStatus();
        byte[] data;
        data = System.Text.Encoding.UTF8.GetBytes(resources.Serialize());
        SetContentMd5Header(data);
        HttpWebRequest request = GetRequest(StringTable.a(104210), SignatureUtil.HashSha256Bytes(data));
        // HttpWebRequest needs ContentLength before GetRequestStream is called. The value is the
        // encoded byte count, which can exceed the character count because UTF-8 may use several
        // bytes per character.
        request.ContentLength = data.Length;
        using (Stream requestStream = request.GetRequestStream())
        {
            requestStream.Write(data, 0, data.Length);
            requestStream.Close();
            requestStream.Dispose();
        }
        using (HttpWebResponse response = ProcessResponse(request))
        {
            response.Close();
        }
        SetStatusAndLogInfo(String.Format(StringTable.a(99768), BucketName));
        return true;
    }

}
