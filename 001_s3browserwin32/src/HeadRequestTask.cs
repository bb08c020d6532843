using System.Net;

/// <summary>
/// Sends a header request after the inherited versioning checks; the response body is discarded,
/// and only success or failure counts.
/// </summary>
public class HeadRequestTask : VersionedResourceTask
{
    public override string Status
    {
        get
        {
            if (base.Status != null)
                return base.Status;

            // Unlike HeaderFetchTask, fn_ is passed as is, with no suffix added.
            return string.Format(StringTable.a(111211), fl_, fm_, fn_);
        }
    }

    protected override void AssignStatus()
    {
        Status = null;
    }

    public HeadRequestTask(string key, FileItem item)
    {
        fl_ = key;

        if (item != null)
        {
            fm_ = item.bye;
            fn_ = item.g;
        }
        else
        {
            fm_ = null;
            fn_ = null;
        }
    }

    public override bool Do()
    {
        if (!base.Do())
            return false;

        if (bww)
            return true;

        z();
        using (HttpWebResponse response = p(GetRequest(StringTable.a(103211))))
        {
            response.Close();
        }

        aa(string.Format(StringTable.a(111285), fl_, fm_));
        return true;
    }
}
