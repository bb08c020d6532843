using System;
using System.IO;
using System.Net;
using System.Xml;

/// <summary>
/// Creates a user with a path (CredentialsDialog4, MainForm); Key is the user's name, for the
/// caller to load its record next.
/// Its twin is SingleItemTask in 002/cgrp.cs, whose other classes are twins of built 001 loaders
/// (ItemListLoader, TagListLoader, RecordListLoader, RecordLoader), so that file stays out of the
/// build and this is its body under the 001 names; the string ids are that copy's.
/// </summary>
public class AccountCreateRequest : SignedApiRequest
{
	private string name;
	public string Key
	{
		get { return name; }
	}

	string versionId;

	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.a(106685), (name), (versionId));
	}

	public AccountCreateRequest(string name, string versionId) : base(StringTable.a(106734))
	{
		this.name = name;
		// A null or empty path is replaced with the separator, so both the status text and the
		// query always have a second value.
		this.versionId = string.IsNullOrEmpty(versionId) ? ApiContext.ApiSuffix : versionId;
		AssignStatus();
	}

	public override bool Do()
	{
		if(!base.Do()) return false;
		if(isCancelled) return true;
		LogStatus();

		// The name and path are inserted unescaped into the query format.
		string query = string.Format(StringTable.a(106747), (name), (versionId));

		using(HttpWebResponse response = ProcessResponse(GetRequest(StringTable.a(39714), query)))
		using(Stream stream = response.GetResponseStream()) {
			XmlDocument document = new XmlDocument();
			document.Load(stream);
			XmlNode resultNode = document.DocumentElement[StringTable.a(106509)];
			// Success is returned only when both the result element and its nested entry are
			// present. Every other parsed reply falls through to the generic error below.
			if(resultNode != null) {
				if(resultNode[StringTable.a(106524)] != null) {
					CacheItem rm = CacheItem.FromXml(resultNode[StringTable.a(106524)]);
					SetStatusAndLogInfo(string.Format(StringTable.a(106519), (rm.Code), (rm.Name), (rm.Value), (rm.Extra)));
					// Returning here skips the explicit closes, but the using blocks still dispose
					// the response and stream.
					return true;
				}
			}
			stream.Close();
			response.Close();
		}

		// The same error code and message are used whenever the reply lacks the expected nodes, so
		// they do not tell which node was missing.
		ErrorCode = StringTable.a(100852);
		ErrorMessage = StringTable.a(106595);
		return false;
	}
}
