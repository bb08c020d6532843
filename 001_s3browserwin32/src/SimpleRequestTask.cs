using System;
using System.Net;
using System.IO;

/// <summary>
/// Creates a folder marker object in the bucket.
/// </summary>
public class SimpleRequestTask : ZipJobBase
{
    public override String Status
    {
        get
        {
            if (base.Status != null)
                return base.Status;

            return String.Format(StringTable.a(111632), fm_);
        }
    }

    public SimpleRequestTask(String bucketName, String folder)
    {
        fl_ = bucketName;
        // The folder name is normalised through EnsureSuffix before it is used in the status text
        // and request.
        fm_ = ApiContext.EnsureSuffix(folder);
    }

    protected override void AssignStatus()
    {
        Status = null;
    }

    public override bool Do()
    {
        if (!base.Do())
            return false;

        if (bww)
            return true;

        this.z();

        bwf = true;

        this.u();

        this.ProcessEntries(fm_);

        string resource = StringTable.a(111625);

        HttpWebRequest request = GetRequest(StringTable.a(105929), resource);

        // The declared length must match the single byte written below, or the request fails.
        request.ContentLength = 1;

        System.IO.Stream stream = request.GetRequestStream();
        stream.WriteByte(48);

        using (HttpWebResponse resp = this.p(request))
        {
            resp.Close();
        }

        this.aa(String.Format(StringTable.a(111688), fl_, fm_));
        return true;
    }
}
