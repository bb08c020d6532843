/*
 * Describes a storage provider whose capabilities are all fixed constants, and builds four region
 * maps from one shared region list. Each map method creates a new dictionary on every call, so a
 * caller can change the result without affecting later calls.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The default account type: Amazon S3 itself, signed with signature version 4. Each region has its
/// own API and website host; the API endpoint is fixed and cannot be edited.
/// </summary>
public class AmazonS3Provider : StorageProvider
{
    /// <summary>
    /// Every map is keyed by this list, so a duplicate entry would make Dictionary.Add throw
    /// ArgumentException in all four map methods.
    /// </summary>
    private static readonly string[] Regions =
    {
        "us-east-1", "us-east-2", "us-west-1", "us-west-2", "ca-central-1", "sa-east-1",
        "eu-west-1", "eu-west-2", "eu-west-3", "eu-central-1", "eu-north-1",
        "ap-south-1", "ap-northeast-1", "ap-northeast-2", "ap-southeast-1", "ap-southeast-2",
    };

    public override s3browser_win32.StorageType StorageType { get { return s3browser_win32.StorageType.AmazonS3; } }
    /// <summary>
    /// Reading always gives the global host, and assigning throws, so settings code must not write
    /// this property for this type.
    /// </summary>
    public override string ApiEndpoint { get { return "s3.amazonaws.com"; } set { throw new NotImplementedException("Not editable for this storage type."); } }
    public override bool CloudFrontSupported { get { return true; } }
    public override bool VersioningSupported { get { return true; } }
    public override bool BulkDeleteSupported { get { return true; } }
    public override bool ExtendedBucketFeatures { get { return true; } }
    public override bool VirtualHostedPathStyleSupported { get { return true; } }
    public override int SupportedSignatureVersion { get { return 1; } }

    public override Dictionary<string, string> GetRegionCodeToNameMap()
    {
        var dic = new Dictionary<string, string>();
        foreach (string region in Regions) dic.Add(region, region);
        return dic;
    }

    public override Dictionary<string, string> GetRegionCodeToApiEndpointMap()
    {
        var dic = new Dictionary<string, string>();
        // us-east-1 reuses ApiEndpoint, giving s3.amazonaws.com, while any other region, such as
        // eu-west-1, becomes s3.eu-west-1.amazonaws.com.
        foreach (string region in Regions) dic.Add(region, region == "us-east-1" ? ApiEndpoint : "s3." + region + ".amazonaws.com");
        return dic;
    }

    public override Dictionary<string, string> GetRegionCodeToWebsiteEndpointMap()
    {
        var dic = new Dictionary<string, string>();
        foreach (string region in Regions) dic.Add(region, "s3-website-" + region + ".amazonaws.com");
        return dic;
    }

    public override Dictionary<string, int> GetRegionCodeToSupportedSignatureMap()
    {
        var dic = new Dictionary<string, int>();
        // Each region gets 1, the same value SupportedSignatureVersion returns.
        foreach (string region in Regions) dic.Add(region, 1);
        return dic;
    }
}
