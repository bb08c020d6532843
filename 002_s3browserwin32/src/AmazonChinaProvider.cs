/*
 * Describes a fixed single-region endpoint: the API address is constant, and its setter throws
 * NotSupportedException. Each of the four region maps is built fresh on every call and holds one
 * entry under the same region code. The flags report versioning, bulk delete, extended bucket
 * features and virtual-hosted/path style as supported, CloudFront as not, and signature version 1.
 */
using System;
using System.Collections.Generic;
using s3browser_win32;

public class AmazonChinaProvider : StorageProvider
{
	public const string AmazonChinaHost = "s3.cn-north-1.amazonaws.com.cn";

	public override StorageType StorageType
	{
		get { return StorageType.AmazonChina; }
	}

	public override string ApiEndpoint
	{
		get { return StringTable.Get(38261); }
		// The endpoint cannot be overridden by configuration or the UI; any assignment throws.
		set { throw new NotSupportedException(StringTable.Get(38038)); }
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
		map.Add(StringTable.Get(38090), StringTable.Get(38087));
		return map;
	}

	public override Dictionary<string, string> GetRegionCodeToApiEndpointMap()
	{
		Dictionary<string, string> map = new Dictionary<string, string>();
		// Reads ApiEndpoint rather than repeating its value, so this map always matches the
		// property.
		map.Add(StringTable.Get(38090), ApiEndpoint);
		return map;
	}

	public override Dictionary<string, string> GetRegionCodeToWebsiteEndpointMap()
	{
		Dictionary<string, string> map = new Dictionary<string, string>();
		map.Add(StringTable.Get(38090), StringTable.Get(38103));
		return map;
	}

	public override Dictionary<string, int> GetRegionCodeToSupportedSignatureMap()
	{
		Dictionary<string, int> map = new Dictionary<string, int>();
		// Matches SupportedSignatureVersion for the single region.
		map.Add(StringTable.Get(38090), 1);
		return map;
	}
}
