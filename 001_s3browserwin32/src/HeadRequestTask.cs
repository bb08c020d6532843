/*
 * Sends a single request for one object and discards the response. The object is identified by the
 * bucket, the FileItem's Name as key and its Description as RegionName. Success is logged only
 * after ProcessResponse returns, and the versioning step in VersionedResourceTask.Do runs first.
 */
using System.Net;

public class HeadRequestTask : VersionedResourceTask
{
    public override string Status
    {
        get
        {
            if (base.Status != null)
                return base.Status;

            // Unlike HeaderFetchTask, RegionName is passed as is, with no suffix added.
            return string.Format(StringTable.a(111211), BucketName, ObjectKey, RegionName);
        }
    }

    protected override void AssignStatus()
    {
        // Leaving Status null makes the getter build the text from bucket, key and region each
        // time it is read.
        Status = null;
    }

    public HeadRequestTask(string key, FileItem item)
    {
        BucketName = key;

        if (item != null)
        {
            ObjectKey = item.Name;
            RegionName = item.Description;
        }
        else
        {
            ObjectKey = null;
            RegionName = null;
        }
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

        SetStatusAndLogInfo(string.Format(StringTable.a(111285), BucketName, ObjectKey));
        return true;
    }
}
