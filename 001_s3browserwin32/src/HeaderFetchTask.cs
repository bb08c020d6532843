/*
 * Requests one object's headers and collects them. Do copies every response header's name and
 * value into two places: items, which callers read as a BucketItem array through HeaderArray, and
 * the public headers dictionary. Until something assigns Status, the status text is built on
 * demand from the bucket, the key and an optional region suffix.
 */
using System.Collections.Generic;
using System.Net;

public class HeaderFetchTask : AsyncOperation
{
    public override string Status
    {
        get
        {
            if (base.Status != null)
                return base.Status;

            // The suffix is added only when RegionName has text; for a null or empty RegionName the placeholder
            // gets null.
            return string.Format(StringTable.a(111165), BucketName, ObjectKey, string.IsNullOrEmpty(RegionName) ? null : StringTable.a(98678) + RegionName);
        }
    }

    protected override void AssignStatus()
    {
        Status = null;
    }

    /// <summary>
    /// Do adds to both collections without clearing them first. Dictionary.Add throws when a name
    /// is already present, so these collections are filled by a single Do per instance.
    /// </summary>
    private List<BucketItem> items = new List<BucketItem>();
    public Dictionary<string, string> headers = new Dictionary<string, string>();

    public HeaderFetchTask(string key, FileItem item)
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

    public BucketItem[] HeaderArray
    {
        // ToArray returns a new array, so changing it does not alter items.
        get { return items.ToArray(); }
    }

    public override bool Do()
    {
        if (!base.Do())
            return false;

        if (isCancelled)
            return true;

        LogStatus();
        // TimeoutTicks is set to -1 before the request. It is then replaced with ContentLength,
        // which HttpWebResponse also reports as -1 when the length is unknown.
        TimeoutTicks = -1;
        using (HttpWebResponse response = ProcessResponse(GetRequest(StringTable.a(111173))))
        {
            TimeoutTicks = response.ContentLength;

            if (response.Headers != null)
            {
                foreach (string name in response.Headers.Keys)
                {
                    items.Add(new BucketItem(name, response.Headers[name]));
                    headers.Add(name, response.Headers[name]);
                }
            }
            response.Close();
        }

        SetStatusAndLogInfo(string.Format(StringTable.a(111168), BucketName, ObjectKey, string.IsNullOrEmpty(RegionName) ? null : StringTable.a(98678) + RegionName));
        return true;
    }
}
