/*
 * Describes another fixed single-region endpoint with the same capabilities as the China variant:
 * a constant API address whose setter throws, versioning, bulk delete, extended bucket features
 * and virtual-hosted/path style supported, CloudFront not, signature version 1. Each region map is
 * built on every call with one entry, keyed by the one region code used in all four maps.
 */
using System;
using System.Collections.Generic;
using s3browser_win32;

public class AmazonGovCloudProvider : StorageProvider
{
	public const string AmazonGovCloudHost = "s3-us-gov-west-1.amazonaws.com";

	public override StorageType StorageType
	{
		get { return StorageType.AmazonGovCloud; }
	}

	public override string ApiEndpoint
	{
		get { return StringTable.Get(37896); }
		// Assigning throws, because this endpoint is not configurable.
		set { throw new NotSupportedException(StringTable.Get(37929)); }
	}

	public override bool CloudFrontSupported
	{
		get { return false; }
	}

	public override bool VersioningSupported
	{
		get { return true; }
	}

	public override bool BulkDeleteSupported
	{
		get { return true; }
	}

	public override bool ExtendedBucketFeatures
	{
		get { return true; }
	}

	public override bool VirtualHostedPathStyleSupported
	{
		get { return true; }
	}

	public override int SupportedSignatureVersion
	{
		get { return 1; }
	}

	public override Dictionary<string, string> GetRegionCodeToNameMap()
	{
		Dictionary<string, string> map = new Dictionary<string, string>();
		map.Add(StringTable.Get(37954), StringTable.Get(37980));
		return map;
	}

	public override Dictionary<string, string> GetRegionCodeToApiEndpointMap()
	{
		Dictionary<string, string> map = new Dictionary<string, string>();
		// Built from the ApiEndpoint property, so the map and the property cannot disagree.
		map.Add(StringTable.Get(37954), ApiEndpoint);
		return map;
	}

	public override Dictionary<string, string> GetRegionCodeToWebsiteEndpointMap()
	{
		Dictionary<string, string> map = new Dictionary<string, string>();
		map.Add(StringTable.Get(37954), StringTable.Get(37986));
		return map;
	}

	public override Dictionary<string, int> GetRegionCodeToSupportedSignatureMap()
	{
		Dictionary<string, int> map = new Dictionary<string, int>();
		// The value 1 matches SupportedSignatureVersion.
		map.Add(StringTable.Get(37954), 1);
		return map;
	}
}
