using System;
using System.IO;
using System.Net;

/// <summary>
/// Fetches the access list of a bucket or of one object version; Result stays null until Do
/// succeeds.
/// </summary>
public class ResultDownloadTask : AsyncOperation
{
    AccessControlPolicy policy;
    public AccessControlPolicy Result { get { return policy; } }

    public override String Status
    {
        get
        {
            if (base.Status != null)
                return base.Status;

            // The version suffix is added only when a version id exists; a null argument formats
            // as empty.
            return String.Format(StringTable.a(111727), fl_, fm_, String.IsNullOrEmpty(fn_) ? null : StringTable.a(98678) + fn_);
        }
    }

    protected override void AssignStatus()
    {
        Status = null;
    }

    public ResultDownloadTask(String bucketName, FileItem file)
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

        this.c(StringTable.a(16448));
    }

    public override bool Do()
    {
        if (!base.Do())
            return false;

        if (bww)
            return true;

        this.z();

        HttpWebRequest request = GetRequest(StringTable.a(37369));

        using (HttpWebResponse resp = this.p(request))
        {
            using (Stream stream = resp.GetResponseStream())
            {
                policy = AccessControlPolicy.FromStream(stream);

                stream.Close();
            }

            resp.Close();
        }

        this.aa(String.Format(StringTable.a(111752), fl_, fm_, String.IsNullOrEmpty(fn_) ? null : StringTable.a(98678) + fn_));
        return true;
    }
}
