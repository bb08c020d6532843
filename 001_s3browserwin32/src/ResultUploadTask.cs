/*
 * Writes an AccessControlPolicy to a bucket or object. The constructor stores the target and the
 * policy. Do serializes the policy to UTF-8 XML, passes its SHA-256 hex to GetRequest, posts the
 * bytes and ignores the reply body.
 */
using System;
using System.Text;
using System.Net;
using System.IO;

public class ResultUploadTask : AsyncOperation
{
    public override String Status
    {
        get
        {
            if (base.Status != null)
                return base.Status;

            return String.Format(StringTable.a(111828), BucketName, ObjectKey, String.IsNullOrEmpty(RegionName) ? null : StringTable.a(98678) + RegionName);
        }
    }

    protected override void AssignStatus()
    {
        Status = null;
    }

    public ResultUploadTask(String bucketName, FileItem file, AccessControlPolicy resource)
    {
        BucketName = bucketName;

        // A null file leaves ObjectKey and RegionName null, which targets the bucket rather than an object.
        if (null != file)
        {
            ObjectKey = file.Name;
            RegionName = file.Description;
        }
        else
        {
            ObjectKey = null;
            RegionName = null;
        }

        // The policy is not checked here; if it is null, Do throws when it calls ToXml.
        payload = resource;

        this.AddEmptyParameter(StringTable.a(16448));
    }

    AccessControlPolicy payload;
    public AccessControlPolicy Payload { get { return payload; } }

    public override bool Do()
    {
        if (!base.Do())
            return false;

        if (isCancelled)
            return true;

        this.LogStatus();

        // The bytes are hashed and then written unchanged, so the hash given to GetRequest matches
        // what is sent. ContentLength comes from the same array and is set before the request
        // stream opens.
        byte[] dataToPost = System.Text.UTF8Encoding.UTF8.GetBytes(payload.ToXml());

        HttpWebRequest request = this.GetRequest(StringTable.a(105929), SignatureHelper.HexSha256Bytes(dataToPost));
        request.ContentLength = dataToPost.Length;

        using (Stream outStream = request.GetRequestStream())
        {
            outStream.Write(dataToPost, 0, dataToPost.Length);
            outStream.Close();
        }

        using (HttpWebResponse resp = this.ProcessResponse(request))
        {
            // The reply is closed unread; success is reported once ProcessResponse returns.
            resp.Close();
        }

        this.SetStatusAndLogInfo(String.Format(StringTable.a(111856), BucketName, ObjectKey, String.IsNullOrEmpty(RegionName) ? null : StringTable.a(98678) + RegionName));
        return true;
    }
}
