/*
 * Describes a generic endpoint whose API address is set from outside, with every capability flag
 * off and signature version 0. Each region map is built on every call with one entry under a
 * single region code. The API and website maps both use the current ApiEndpoint, so they reflect
 * the value at call time.
 */
using System.Collections.Generic;
using s3browser_win32;

public class S3CompatibleProvider : StorageProvider
{
	/// <summary>
	/// Null until assigned; before that, the endpoint maps contain a null value.
	/// </summary>
	private string apiEndpoint;

	public override StorageType StorageType
	{
		get { return StorageType.S3Compatible; }
	}

	public override string ApiEndpoint
	{
		get { return apiEndpoint; }
		set { apiEndpoint = value; }
	}

	public override bool CloudFrontSupported
	{
		get { return false; }
	}

	public override bool VersioningSupported
	{
		get { return false; }
	}

	public override bool BulkDeleteSupported
	{
		get { return false; }
	}

	public override bool ExtendedBucketFeatures
	{
		get { return false; }
	}

	public override bool VirtualHostedPathStyleSupported
	{
		get { return false; }
	}

	public override int SupportedSignatureVersion
	{
		get { return 0; }
	}

	public override Dictionary<string, string> GetRegionCodeToNameMap()
	{
		Dictionary<string, string> map = new Dictionary<string, string>();
		map.Add(StringTable.Get(38245), StringTable.Get(38269));
		return map;
	}

	public override Dictionary<string, string> GetRegionCodeToApiEndpointMap()
	{
		Dictionary<string, string> map = new Dictionary<string, string>();
		map.Add(StringTable.Get(38245), ApiEndpoint);
		return map;
	}

	public override Dictionary<string, string> GetRegionCodeToWebsiteEndpointMap()
	{
		Dictionary<string, string> map = new Dictionary<string, string>();
		// No separate website address exists, so the API endpoint is used here too.
		map.Add(StringTable.Get(38245), ApiEndpoint);
		return map;
	}

	public override Dictionary<string, int> GetRegionCodeToSupportedSignatureMap()
	{
		Dictionary<string, int> map = new Dictionary<string, int>();
		// The value 0 matches SupportedSignatureVersion.
		map.Add(StringTable.Get(38245), 0);
		return map;
	}
}
