/*
 * Requests a listing for the upload ID held in Options.UploadUrl and collects the ManifestFile
 * entries from every page into one list. Each pass of the loop sends the marker taken from the
 * previous reply's Download field and reads the reply with Manifest.Read. It repeats while the
 * reply's IsEnabled is true.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;

/// <summary>
/// Lists the stored parts of one upload, identified by the ID in Options.UploadUrl, across as many paged
/// replies as the service returns.
/// </summary>
public class ManifestFetcher : ZipJobBase
{
    List<ManifestFile> _ar = new List<ManifestFile>();
    public ManifestFile[] Items
    {
        get
        {
            return _ar.ToArray();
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
            // This text is shown only when no base status is set; AssignStatus clears the status
            // so that this fallback appears.
            return string.Format(StringTable.a(113894),Options.UploadUrl);
        }
    }

    public ManifestFetcher(string BucketName, string ObjectKey, string Key)
    {
        this.BucketName = BucketName;
        this.ObjectKey = ObjectKey;
        Options.UploadUrl = Key;
    }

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

        // The last argument is true only when signature version 1 is configured.
        AddParameterEncoded(StringTable.a(26799), Options.UploadUrl, 1 == ClientConfig.SupportedSignatureVersion);
        LogStatus();
        // The list is reset so that a second run does not append to the items of the first run.
        _ar = new List<ManifestFile>();

        // An empty Manifest has a null Download, so the first request is sent without a marker.
        Manifest rr = new Manifest();
        do
        {
            if (!string.IsNullOrEmpty(rr.Download))
            {
                AddParameter(StringTable.a(114446), rr.Download);
            }
            else
            {
                // Removing the parameter keeps a stale marker from being resent when a reply
                // carries none.
                RemoveParameter(StringTable.a(114446));
            }

            HttpWebResponse hw = ProcessResponse(GetRequest(StringTable.a(37369)));
            using (hw)
            {
                using (Stream aaa = hw.GetResponseStream()) 
                {
                    rr = Manifest.Read(aaa);
                    _ar.AddRange(rr.Items);
                    aaa.Close();
                }
                hw.Close();
            }


            // Cancellation is checked only when another page would follow. For example, with pages
            // A (IsEnabled true), B (true) and C (false), a cancel during B stops the loop before
            // C is requested, keeping the items of A and B.
            if (rr.IsEnabled)
            {
                if (isCancelled)
                {
                    break;
                }
            }
        } 
        while (rr.IsEnabled == true);
        SetStatusAndLogInfo(string.Format(StringTable.a(114491), _ar.Count, Options.UploadUrl));
        return true;
    }
    protected override void AssignStatus()
    {
        Status = null;
    }
}
