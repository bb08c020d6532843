/*
 * Lists permission entries for buckets (type 0) or objects (type 1) through signed GET requests,
 * one page at a time. Paging stops when a page is not truncated, when no next marker is returned,
 * or when the operation is cancelled. In each page, the children of the top-level element named by
 * chf are scanned for elements named by b. Each match becomes a Resource filled from its optional
 * child elements and tagged with the source type. Entries from all pages build up in d.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml;

public class ItemListRequest : SignedApiRequest2 {
	private List<Resource> d = new List<Resource>();
	private string chf;
	private string b;
	private int c;

	public Resource[] Items {
		get {
			return this.d.ToArray();
		}
	}

	protected override void AssignStatus() {
		this.Status = "Fetching " + this.Label + " permissions ...";
	}

	/// <summary>
	/// For any other source_type, chf and b stay null, so no element matches and the list stays
	/// empty; the base constructor logs an error for such values.
	/// </summary>
	public ItemListRequest(int source_type) : base(source_type) {
		this.c = source_type;
		switch (source_type) {
			case 0: {
				this.chf = "Buckets";
				this.b = "Bucket";
				break;
			}

			case 1: {
				this.chf = "Objects";
				this.b = "Object";
				break;
			}
		}

		this.AssignStatus();
	}

	public override bool Execute() {
		if (!base.Execute()) {
			return false;
		}

		if (this.isCancelled) {
			return true;
		}

		this.LogStatus();
		string nextMarker = null;
		bool flag = false;
		while (true) {
			string parameters = null;
			// The first request has no query string; each later page passes the previous page's
			// NextMarker, URI-escaped, as marker.
			if (!string.IsNullOrEmpty(nextMarker)) {
				parameters = "?marker=" + Uri.EscapeDataString(nextMarker);
			}

			using (System.Net.HttpWebResponse httpWebResponse = this.ProcessResponse(this.GetRequest("GET", parameters))) {
				using (Stream responseStream = httpWebResponse.GetResponseStream()) {
					XmlDocument xmlDocument = new XmlDocument();
					xmlDocument.XmlResolver = null;
					xmlDocument.Load(responseStream);
					if (xmlDocument.DocumentElement["IsTruncated"] != null) {
						// bool.Parse accepts only "true" or "false", ignoring case and surrounding
						// white space, and throws on any other text.
						flag = bool.Parse(xmlDocument.DocumentElement["IsTruncated"].InnerText);
					}

					// A page without NextMarker clears the marker, which ends paging.
					if (xmlDocument.DocumentElement["NextMarker"] != null) {
						nextMarker = xmlDocument.DocumentElement["NextMarker"].InnerText;
					} else {
						nextMarker = null;
					}

					// This looks up the document's top-level element, so entries are read only
					// when the root itself is named Buckets or Objects; otherwise the page adds
					// nothing but its paging fields.
					XmlNode innerXml = xmlDocument[this.chf];
					if (innerXml != null && innerXml.ChildNodes != null) {
						XmlNode xmlNode;
						Resource resource;
						foreach (XmlNode xmlNode2 in innerXml.ChildNodes) {
							xmlNode = xmlNode2;
							if (this.b == xmlNode.Name) {
								resource = new Resource();
								if (xmlNode["SourceName"] != null) {
									resource.Label = xmlNode["SourceName"].InnerText;
								}

								if (xmlNode["AccessType"] != null) {
									resource.cgp = xmlNode["AccessType"].InnerText;
								}

								if (xmlNode["Grantee"] != null) {
									resource.Id = xmlNode["Grantee"].InnerText;
								}

								if (xmlNode["Permission"] != null) {
									resource.Title = xmlNode["Permission"].InnerText;
								}

								if (xmlNode["Acl"] != null) {
									resource.Content = new LocalizedString(xmlNode["Acl"]);
								}

								// When both Acl and CustomPolicy are present, the CustomPolicy
								// value replaces the Acl value in Content.
								if (xmlNode["CustomPolicy"] != null) {
									resource.Content = new FileItem(xmlNode["CustomPolicy"]);
								}

								if (xmlNode["IsPublicPolicyNeeded"] != null) {
									resource.IsEnabled = bool.Parse(xmlNode["IsPublicPolicyNeeded"].InnerText);
								}

								if (xmlNode["Message"] != null) {
									resource.Description = xmlNode["Message"].InnerText;
								}

								resource.Kind = this.c;
								this.d.Add(resource);
							}
						}
					}

					responseStream.Close();
					responseStream.Dispose();
				}

				httpWebResponse.Close();
			}

			// A page that is not truncated ends paging even if it returned a marker; a truncated
			// page without NextMarker also ends it, because the marker was cleared above.
			if (!flag) {
				break;
			}

			if (this.isCancelled || string.IsNullOrEmpty(nextMarker)) {
				break;
			}
		}

		this.SetStatusAndLogInfo(string.Format("{0} permissions are fetched: {1}", this.Label, this.d.Count));
		return true;
	}
}
