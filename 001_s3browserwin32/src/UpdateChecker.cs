/*
 * Collects PackageDependency entries from every page of a listing request on BucketName. The
 * constructor fixes the query parameters. Do then loops, sending the previous page's Summary and
 * Url as two continuation parameters and parsing each reply with PackageInfo.Read. It appends each
 * page's items until a reply's IsEnabled is false or a cancel arrives between pages.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;

public class UpdateChecker : AsyncOperation
{
    /// <summary>
    /// Replaced at the start of each Do, so Items reflects only the last run.
    /// </summary>
    List<PackageDependency> _result = new List<PackageDependency>();
    public PackageDependency[] Items
    {
        get
        {
            return _result.ToArray();
        }
    }

    public override string Status
    {
        get
        {
            if (base.Status != null)
            {
                return base.Status;
            }
            return string.Format(StringTable.a(113766),BucketName);
        }
    }

    /// <summary>
    /// The first parameter is added with no value; the other two carry Key and ObjectKey unchanged
    /// across all pages.
    /// </summary>
    public UpdateChecker(string BucketName, string Key, string ObjectKey)
    {
        this.BucketName = BucketName;
        AddEmptyParameter(StringTable.a(27423));
        AddParameter(StringTable.a(105134), Key);
        AddParameter(StringTable.a(105180), ObjectKey);
    }

    /// <summary>
    /// Returns false only when the base step fails; a cancel before the first request returns true
    /// with no items.
    /// </summary>
    public override bool Do()
    {
        if (!base.Do())
        {
            return false;
        }
        if (isCancelled)
        {
            return true;
        }
        LogStatus();
        _result = new List<PackageDependency>();

        // Starting from an empty PackageInfo means both continuation values are null, so the first
        // request removes both parameters.
        PackageInfo rr = new PackageInfo();
        do
        {
            if (!string.IsNullOrEmpty(rr.Summary))
            {
                AddParameter(StringTable.a(113801), rr.Summary);
            }
            else
            {
                RemoveParameter(StringTable.a(113801));
            }

            // Each parameter is set or removed on its own, so a reply with only a Url sends only
            // that value next time.
            if (!string.IsNullOrEmpty(rr.Url))
            {
                AddParameter(StringTable.a(113842), rr.Url);
            }
            else
            {
                RemoveParameter(StringTable.a(113842));
            }
            
            HttpWebResponse hw = ProcessResponse(GetRequest(StringTable.a(37369)));
            using (hw)
            {
                using (Stream aaa = hw.GetResponseStream()) 
                {
                    rr = PackageInfo.Read(aaa);
                    _result.AddRange(rr.Items);
                    aaa.Close();
                }
                hw.Close();
            }


            // A cancel stops the loop only between pages, after the current page's items have
            // already been added.
            if (rr.IsEnabled)
            {
                if (isCancelled)
                {
                    break;
                }
            }
        } 
        while (rr.IsEnabled == true);
        SetStatusAndLogInfo(string.Format(StringTable.a(113837), _result.Count, BucketName));
        return true;
    }
    /// <summary>
    /// Clearing the status lets the Status getter fall back to its bucket message.
    /// </summary>
    protected override void AssignStatus()
    {
        Status = null;
    }
}
