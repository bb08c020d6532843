/*
 * Sends a one-byte request for a folder key that has been passed through ApiContext.EnsureSuffix.
 * Before that, Do sets skipAclInherit and runs FetchAcl and ProcessEntries on the key.
 */
using System;
using System.Net;
using System.IO;

public class SimpleRequestTask : ZipJobBase
{
    public override String Status
    {
        get
        {
            if (base.Status != null)
                return base.Status;

            return String.Format(StringTable.a(111632), ObjectKey);
        }
    }

    public SimpleRequestTask(String bucketName, String folder)
    {
        BucketName = bucketName;
        ObjectKey = ApiContext.EnsureSuffix(folder);
    }

    protected override void AssignStatus()
    {
        Status = null;
    }

    public override bool Do()
    {
        if (!base.Do())
            return false;

        if (isCancelled)
            return true;

        this.LogStatus();

        // The flag is set before FetchAcl and ProcessEntries, so both calls see it.
        skipAclInherit = true;

        this.FetchAcl();

        this.ProcessEntries(ObjectKey);

        string resource = StringTable.a(111625);

        HttpWebRequest request = GetRequest(StringTable.a(105929), resource);

        // The content length of 1 matches the single byte written next, so the two must stay
        // equal.
        request.ContentLength = 1;

        System.IO.Stream stream = request.GetRequestStream();
        stream.WriteByte(48);

        using (HttpWebResponse resp = this.ProcessResponse(request))
        {
            resp.Close();
        }

        this.SetStatusAndLogInfo(String.Format(StringTable.a(111688), BucketName, ObjectKey));
        return true;
    }
}
