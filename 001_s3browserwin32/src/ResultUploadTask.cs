using System;
using System.Text;
using System.Net;
using System.IO;

/// <summary>
/// Writes the given access list to a bucket or object version.
/// </summary>
public class ResultUploadTask : AsyncOperation
{
    public override String Status
    {
        get
        {
            if (base.Status != null)
                return base.Status;

            return String.Format(StringTable.a(111828), fl_, fm_, String.IsNullOrEmpty(fn_) ? null : StringTable.a(98678) + fn_);
        }
    }

    protected override void AssignStatus()
    {
        Status = null;
    }

    public ResultUploadTask(String bucketName, FileItem file, AccessControlPolicy resource)
    {
        fl_ = bucketName;

        // A null file leaves fm_ and fn_ null, which targets the bucket rather than an object.
        if (null != file)
        {
            fm_ = file.bye;
            fn_ = file.g;
        }
        else
        {
            fm_ = null;
            fn_ = null;
        }

        payload = resource;

        this.c(StringTable.a(16448));
    }

    AccessControlPolicy payload;
    public AccessControlPolicy Payload { get { return payload; } }

    public override bool Do()
    {
        if (!base.Do())
            return false;

        if (bww)
            return true;

        this.z();

        // The serialised policy is encoded once so the hashed bytes, the content length and the
        // sent body are identical.
        byte[] dataToPost = System.Text.UTF8Encoding.UTF8.GetBytes(payload.ToXml());

        // A null payload throws here before any request is sent.
        HttpWebRequest request = this.GetRequest(StringTable.a(105929), SignatureHelper.HexSha256Bytes(dataToPost));
        request.ContentLength = dataToPost.Length;

        using (Stream outStream = request.GetRequestStream())
        {
            outStream.Write(dataToPost, 0, dataToPost.Length);
            outStream.Close();
        }

        using (HttpWebResponse resp = this.p(request))
        {
            resp.Close();
        }

        this.aa(String.Format(StringTable.a(111856), fl_, fm_, String.IsNullOrEmpty(fn_) ? null : StringTable.a(98678) + fn_));
        return true;
    }
}
