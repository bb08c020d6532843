/*
 * Reads an access control policy for a bucket or object. The constructor sets the target and an
 * empty query parameter. Do then sends the request and parses the reply with
 * AccessControlPolicy.FromStream into Result.
 */
using System;
using System.IO;
using System.Net;

public class ResultDownloadTask : AsyncOperation
{
    AccessControlPolicy policy;
    /// <summary>
    /// Stays null until Do has got past cancellation and received a response.
    /// </summary>
    public AccessControlPolicy Result { get { return policy; } }

    public override String Status
    {
        get
        {
            if (base.Status != null)
                return base.Status;

            // A null or empty RegionName passes null as the third argument, which String.Format
            // renders as empty text, so no region suffix appears.
            return String.Format(StringTable.a(111727), BucketName, ObjectKey, String.IsNullOrEmpty(RegionName) ? null : StringTable.a(98678) + RegionName);
        }
    }

    protected override void AssignStatus()
    {
        Status = null;
    }

    public ResultDownloadTask(String bucketName, FileItem file)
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

        // The empty parameter is added at construction, so the request that Do builds carries it.
        this.AddEmptyParameter(StringTable.a(16448));
    }

    public override bool Do()
    {
        if (!base.Do())
            return false;

        if (isCancelled)
            return true;

        this.LogStatus();

        HttpWebRequest request = GetRequest(StringTable.a(37369));

        using (HttpWebResponse resp = this.ProcessResponse(request))
        {
            using (Stream stream = resp.GetResponseStream())
            {
                policy = AccessControlPolicy.FromStream(stream);

                stream.Close();
            }

            resp.Close();
        }

        this.SetStatusAndLogInfo(String.Format(StringTable.a(111752), BucketName, ObjectKey, String.IsNullOrEmpty(RegionName) ? null : StringTable.a(98678) + RegionName));
        return true;
    }
}
