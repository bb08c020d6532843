using System.Collections.Generic;
using System.Net;

public class HeaderFetchTask : AsyncOperation
{
    /// <summary>
    /// A status set explicitly wins; otherwise the text is built from the current key and item
    /// fields.
    /// </summary>
    public override string Status
    {
        get
        {
            if (base.Status != null)
                return base.Status;

            // The suffix is added only when fn_ has text; for a null or empty fn_ the placeholder
            // gets null.
            return string.Format(StringTable.a(111165), fl_, fm_, string.IsNullOrEmpty(fn_) ? null : StringTable.a(98678) + fn_);
        }
    }

    protected override void AssignStatus()
    {
        Status = null;
    }

    private List<BucketItem> items = new List<BucketItem>();
    public Dictionary<string, string> headers = new Dictionary<string, string>();

    public HeaderFetchTask(string key, FileItem item)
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

    public BucketItem[] HeaderArray
    {
        get { return items.ToArray(); }
    }

    public override bool Do()
    {
        if (!base.Do())
            return false;

        if (bww)
            return true;

        z();
        // A value of -1 means no size was read; it stays that way if the request throws before a
        // response.
        fz_ = -1;
        using (HttpWebResponse response = p(GetRequest(StringTable.a(111173))))
        {
            // ContentLength is -1 when the response has no length header.
            fz_ = response.ContentLength;

            if (response.Headers != null)
            {
                foreach (string name in response.Headers.Keys)
                {
                    items.Add(new BucketItem(name, response.Headers[name]));
                    // Add throws on a repeated header name, so running Do twice on one instance
                    // fails unless headers is cleared.
                    headers.Add(name, response.Headers[name]);
                }
            }
            response.Close();
        }

        aa(string.Format(StringTable.a(111168), fl_, fm_, string.IsNullOrEmpty(fn_) ? null : StringTable.a(98678) + fn_));
        return true;
    }
}
