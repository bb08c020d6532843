/*
 * Fetches a listing page by page and adds each page's entries and records to lists, which Items
 * and Headers return as new arrays. Execute builds the query parameters again on every pass from
 * the prefix, the delimiter and two values carried over from the previous PackageManifest. It
 * loops while the last manifest's Enabled is set and the job isn't cancelled. ListingCompleted
 * fires once per page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

public class ListingJob : AsyncOperation
{
    public AsyncOperation.OperationHandler ListingCompleted;
    private string prefix;
    private string delimiter;

    public ExtendedGrantee[] Items
    {
        get
        {
            return entries.ToArray();
        }
    }

    public PlainGrantee[] Headers
    {
        get
        {
            return records.ToArray();
        }
    }

    protected override void AssignStatus()
    {
        Status = string.Format(StringTable.a(113284), BucketName, prefix);
    }

    private List<ExtendedGrantee> entries = new List<ExtendedGrantee>();
    private List<PlainGrantee> records = new List<PlainGrantee>();
    public PackageManifest Response = new PackageManifest();

    public ListingJob(string bucketName, string prefix, string delimiter)
    {
        BucketName = bucketName;
        this.prefix = prefix;
        this.delimiter = delimiter;
        // When a delimiter is given, the prefix is passed through LinkHelper.EnsureSuffix before
        // it is stored, so the status and every request use that form.
        if (!string.IsNullOrEmpty(this.delimiter))
        {
            this.prefix = LinkHelper.EnsureSuffix(this.prefix);
        }

        AssignStatus();
    }

    public override bool Execute()
    {
        if (!base.Execute())
        {
            return false;
        }

        if (isCancelled)
        {
            return true;
        }

        LogStatus();
        // The lists and Response are reset, so running Execute again starts from the first page
        // with no carried-over values or results.
        entries = new List<ExtendedGrantee>();
        records = new List<PlainGrantee>();
        int page = 0;
        Response = new PackageManifest();
        do
        {
            SetStatusAndLogInfo(string.Format(StringTable.a(113330), BucketName, prefix, ++page));
            AddEmptyParameter(StringTable.a(25336));
            if (!string.IsNullOrEmpty(prefix))
            {
                AddParameter(StringTable.a(102643), prefix);
            }
            else
            {
                RemoveParameter(StringTable.a(102643));
            }

            // Url and Encoding from the previous page's manifest become parameters of the next
            // request; when either is empty, any value left from an earlier pass is removed rather
            // than sent again.
            if (!string.IsNullOrEmpty(Response.Url))
            {
                AddParameter(StringTable.a(112338), Response.Url);
            }
            else
            {
                RemoveParameter(StringTable.a(112338));
            }

            if (!string.IsNullOrEmpty(Response.Encoding))
            {
                AddParameter(StringTable.a(113390), Response.Encoding);
            }
            else
            {
                RemoveParameter(StringTable.a(113390));
            }

            if (!string.IsNullOrEmpty(delimiter))
            {
                AddParameter(StringTable.a(102413), delimiter);
            }
            else
            {
                RemoveParameter(StringTable.a(102413));
            }

            using (HttpWebResponse response = ProcessResponse(GetRequest(StringTable.a(39714))))
            {
                using (Stream stream = response.GetResponseStream())
                {
                    Response = PackageManifest.Load(stream);
                    // The handler runs after the new manifest replaces Response but before its
                    // entries are added, so it sees the current page while Items still holds only
                    // earlier pages.
                    if (ListingCompleted != null)
                    {
                        ListingCompleted(this);
                    }

                    entries.AddRange(Response.Entries);
                    records.AddRange(Response.Records);
                    stream.Close();
                }

                response.Close();
            }
        }
        while (Response.Enabled && !isCancelled);

        SetStatusAndLogInfo(string.Format(StringTable.a(113404), BucketName, prefix, entries.Count, records.Count));
        return true;
    }
}
