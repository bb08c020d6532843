/*
 * Fetches the entries for the id kept in Items.cec, one page per request, and exposes everything
 * gathered through Items2. Each pass sends the previous page's Homepage value as a parameter, or
 * removes that parameter when it is empty. The response is parsed with ItemInfo.Parse and its
 * Entries are appended. The loop stops when a page's IsFeatured is false or the task is cancelled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

public class ItemFetchTask : TransferTask2
{
    /// <summary>
    /// ToArray hands callers a copy, so they cannot change the internal list.
    /// </summary>
    public ItemEntry[] Items2 { get { return entries.ToArray(); } }

    public override string Status
    {
        get
        {
            return base.Status == null ? string.Format(StringTable.a(112187), base.Items.cec) : base.Status;
        }
    }
    protected override void AssignStatus()
    {
        Status = null;
    }

    List<ItemEntry> entries = new List<ItemEntry>();

    public ItemFetchTask(string bucket, string key, string id)
    {
        BucketName = bucket;
        ObjectKey = key;
        base.Items.cec = id;
    }

    public override bool Execute()
    {
        if (!base.Execute()) return false;
        if (isCancelled) return true;

        // The third argument is true only when ClientConfig.SupportedSignatureVersion equals 1.
        AddParameterEncoded(StringTable.a(25138), base.Items.cec, 1 == ClientConfig.SupportedSignatureVersion);
        LogStatus();
        // Resetting here stops a repeated Execute from adding entries twice.
        entries = new List<ItemEntry>();
        // A new ItemInfo has a null Homepage, so the first request is sent without the
        // continuation parameter.
        ItemInfo page = new ItemInfo();
        do
        {
            if (!string.IsNullOrEmpty(page.Homepage))
                AddParameter(StringTable.a(112211), page.Homepage);
            else
                ((AsyncOperation)this).RemoveParameter(StringTable.a(112211));

            using (HttpWebResponse response = ProcessResponse(GetRequest(StringTable.a(39714))))
            {
                using (Stream stream = response.GetResponseStream())
                {
                    page = ItemInfo.Parse(stream);
                    entries.AddRange(page.Entries);
                    stream.Close();
                }
                response.Close();
            }
        }
        while (page.IsFeatured && !isCancelled);

        SetStatusAndLogInfo(string.Format(StringTable.a(112224), entries.Count, base.Items.cec));
        return true;
    }
}
