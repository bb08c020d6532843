/*
 * Describes a generic S3-compatible storage type whose API endpoint is set by the user and stored
 * per instance. Every optional feature is reported as unsupported, and each region map holds a
 * single "default" entry. Both the API and website endpoint maps return the stored endpoint, and
 * the signature map agrees with SupportedSignatureVersion.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Ionic.Zip;
using Newtonsoft.Json;
using System.Security.AccessControl;
using System.Security.Principal;

using System.Web;

public class S3CompatibleProvider : StorageProvider
{
    string apiEndpoint;

    public override s3browser_win32.StorageType StorageType { get { return s3browser_win32.StorageType.S3Compatible; } }
    /// <summary>
    /// Until it is assigned, the endpoint is null, and both endpoint maps then carry null for the
    /// default region.
    /// </summary>
    public override string ApiEndpoint { get { return apiEndpoint; } set { apiEndpoint = value; } }
    public override bool CloudFrontSupported { get { return false; } }
    public override bool VersioningSupported { get { return false; } }
    public override bool BulkDeleteSupported { get { return false; } }
    public override bool ExtendedBucketFeatures { get { return false; } }
    public override bool VirtualHostedPathStyleSupported { get { return false; } }
    public override int SupportedSignatureVersion { get { return 0; } }

    public override Dictionary<string, string> GetRegionCodeToNameMap()
    {
        var dic = new Dictionary<string, string>();
        dic.Add("default", "Default");
        return dic;
    }

    public override Dictionary<string, string> GetRegionCodeToApiEndpointMap()
    {
        var dic = new Dictionary<string, string>();
        dic.Add("default", ApiEndpoint);
        return dic;
    }

    /// <summary>
    /// No separate website host is kept, so the API endpoint also serves as the website endpoint.
    /// </summary>
    public override Dictionary<string, string> GetRegionCodeToWebsiteEndpointMap()
    {
        var dic = new Dictionary<string, string>();
        dic.Add("default", ApiEndpoint);
        return dic;
    }

    public override Dictionary<string, int> GetRegionCodeToSupportedSignatureMap()
    {
        var dic = new Dictionary<string, int>();
        dic.Add("default", 0);
        return dic;
    }
}
