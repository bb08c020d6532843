using System;
using System.IO;
using System.Net;
using System.Collections.Generic;

/// <summary>
/// Lists a bucket's unfinished uploads, following paged replies until the service says no more
/// pages remain.
/// </summary>
public class UpdateChecker : AsyncOperation
{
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
            return string.Format(StringTable.a(113766),fl_);
        }
    }

    public UpdateChecker(string BucketName, string Key, string ObjectKey)
    {
        fl_ = BucketName;
        c(StringTable.a(27423));
        d(StringTable.a(105134), Key);
        d(StringTable.a(105180), ObjectKey);
    }

    /// <summary>
    /// Results from every page are gathered into one list, which is rebuilt on each run so a
    /// repeated Do does not double entries.
    /// </summary>
    public override bool Do()
    {
        if (!base.Do())
        {
            return false;
        }
        if (bww)
        {
            return true;
        }
        z();
        _result = new List<PackageDependency>();

        PackageInfo rr = new PackageInfo();
        do
        {
            // The first pass has empty markers, so the parameters are removed and the first page
            // is requested; later passes carry the markers from the previous page.
            if (!string.IsNullOrEmpty(rr.Summary))
            {
                d(StringTable.a(113801), rr.Summary);
            }
            else
            {
                f(StringTable.a(113801));
            }

            if (!string.IsNullOrEmpty(rr.Url))
            {
                d(StringTable.a(113842), rr.Url);
            }
            else
            {
                f(StringTable.a(113842));
            }
            
            HttpWebResponse hw = p(GetRequest(StringTable.a(37369)));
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


            // Cancellation is only checked between pages; a page already requested is always read
            // and added first.
            if (rr.IsEnabled)
            {
                if (bww)
                {
                    break;
                }
            }
        } 
        while (rr.IsEnabled == true);
        aa(string.Format(StringTable.a(113837), _result.Count, fl_));
        return true;
    }
    protected override void AssignStatus()
    {
        Status = null;
    }
}
