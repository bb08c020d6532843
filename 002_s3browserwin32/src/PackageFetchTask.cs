/*
 * Lists the package files for a bucket, page by page. The constructor sets three fixed query
 * parameters: one with an empty value and two from its arguments. On each pass Execute adds two
 * continuation parameters from the previous page's Url and Hash, or removes them when they are
 * empty. Each response is parsed with PackageInfo.Parse and its Files are appended. The loop
 * repeats while IsActive is true and the task is not cancelled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

public class PackageFetchTask : AsyncOperation
{
    /// <summary>
    /// Returns a copy of the gathered list.
    /// </summary>
    public PackageFile[] Packages { get { return packages.ToArray(); } }

    public override string Status
    {
        get
        {
            return base.Status == null ? string.Format(StringTable.a(112315), BucketName) : base.Status;
        }
    }
    protected override void AssignStatus()
    {
        Status = null;
    }

    List<PackageFile> packages = new List<PackageFile>();

    public PackageFetchTask(string bucket, string first, string second)
    {
        BucketName = bucket;
        // Execute does not touch these three parameters itself, so every page request in its loop
        // is built with them.
        AddEmptyParameter(StringTable.a(25177));
        AddParameter(StringTable.a(102643), first);
        AddParameter(StringTable.a(102413), second);
    }

    public override bool Execute()
    {
        if (!base.Execute()) return false;
        if (isCancelled) return true;

        LogStatus();
        // Cleared on each Execute so a rerun does not duplicate earlier results.
        packages = new List<PackageFile>();
        PackageInfo page = new PackageInfo();
        do
        {
            // The two continuation values are handled independently. A page with a Url but no Hash
            // sends the new Url and drops any Hash left over from an earlier page.
            if (!string.IsNullOrEmpty(page.Url))
                AddParameter(StringTable.a(112338), page.Url);
            else
                RemoveParameter(StringTable.a(112338));
            if (!string.IsNullOrEmpty(page.Hash))
                AddParameter(StringTable.a(112367), page.Hash);
            else
                RemoveParameter(StringTable.a(112367));

            using (HttpWebResponse response = ProcessResponse(GetRequest(StringTable.a(39714))))
            {
                using (Stream stream = response.GetResponseStream())
                {
                    page = PackageInfo.Parse(stream);
                    packages.AddRange(page.Files);
                    stream.Close();
                }
                response.Close();
            }
        }
        while (page.IsActive && !isCancelled);

        SetStatusAndLogInfo(string.Format(StringTable.a(112382), packages.Count, BucketName));
        return true;
    }
}
