/*
 * Describes the AWS GovCloud (US) storage type. It reports a fixed API endpoint that cannot be
 * edited, enables versioning, bulk delete, extended bucket features and virtual-hosted addressing,
 * and disables CloudFront. Each region map holds only the us-gov-west-1 region, and the API
 * endpoint map reads its value back from the ApiEndpoint property.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ionic.Zip;
using Newtonsoft.Json;
using System.Security.AccessControl;
using System.Security.Principal;

using System.Web;

public class AmazonGovCloudProvider : StorageProvider
{
    public const string GovCloudHost = "s3-us-gov-west-1.amazonaws.com";

    public override s3browser_win32.StorageType StorageType { get { return s3browser_win32.StorageType.AmazonGovCloud; } }
    /// <summary>
    /// Setting the endpoint throws, so settings code must not assign ApiEndpoint for this storage
    /// type.
    /// </summary>
    public override string ApiEndpoint { get { return "s3.amazonaws.com"; } set { throw new NotImplementedException("Not editable for this storage type."); } }
    public override bool CloudFrontSupported { get { return false; } }
    public override bool VersioningSupported { get { return true; } }
    public override bool BulkDeleteSupported { get { return true; } }
    public override bool ExtendedBucketFeatures { get { return true; } }
    public override bool VirtualHostedPathStyleSupported { get { return true; } }
    /// <summary>
    /// Matches the value that the signature map assigns to the single region.
    /// </summary>
    public override int SupportedSignatureVersion { get { return 1; } }

    public override Dictionary<string, string> GetRegionCodeToNameMap()
    {
        var dic = new Dictionary<string, string>();
        dic.Add("us-gov-west-1", "GovCloud (US)");
        return dic;
    }

    /// <summary>
    /// A new dictionary is built on every call, so callers may modify it freely.
    /// </summary>
    public override Dictionary<string, string> GetRegionCodeToApiEndpointMap()
    {
        var dic = new Dictionary<string, string>();
        dic.Add("us-gov-west-1", ApiEndpoint);
        return dic;
    }

    public override Dictionary<string, string> GetRegionCodeToWebsiteEndpointMap()
    {
        var dic = new Dictionary<string, string>();
        dic.Add("us-gov-west-1", "s3-website-us-gov-west-1.amazonaws.com");
        return dic;
    }

    public override Dictionary<string, int> GetRegionCodeToSupportedSignatureMap()
    {
        var dic = new Dictionary<string, int>();
        dic.Add("us-gov-west-1", 1);
        return dic;
    }
}
