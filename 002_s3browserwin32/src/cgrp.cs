/*
 * Defines six tasks on the SignedApiRequest base, each of which sends a request through
 * GetRequest, parses the XML reply and keeps what it finds for callers to read after Execute
 * returns. Four of them page through results: they repeat the request with a marker taken from the
 * previous reply until the reply is not truncated, the task is cancelled, or no marker comes back.
 * The other two fetch one element and report failure through ErrorCode and ErrorMessage when it is
 * absent. Each constructor passes a fixed name to the base and calls AssignStatus at once, so
 * Status is set before Execute runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml;

/// <summary>
/// Gathers entries from every page into items, which only grows while Execute runs.
/// </summary>
public class ItemListTask : SignedApiRequest
{
	/// <summary>
	/// Returns a fresh array built from items, so callers cannot change the internal list and each
	/// read allocates a copy.
	/// </summary>
	public ContentEntry[] Items
	{
		get { return items.ToArray(); }
	}
	
	protected override void AssignStatus()
	{
		Status = StringTable.a(107249);
	}
	
	private List<ContentEntry> items = new List<ContentEntry>();
	
	public ItemListTask() : base(StringTable.a(107015))
	{
		AssignStatus();
	}

	public override bool Execute()
	{
		// A false from the base step aborts; a cancellation after a successful base step still
		// counts as success, with nothing fetched.
		if(!base.Execute()) return false;
		if(isCancelled) return true;
		LogStatus();
	
		bool truncated = false;
		string marker = null;
		while(true) {
			string query = null;
			// query starts as null, and appending to null in C# yields just the appended text, so
			// the first page sends no query and later pages send only the marker part.
			if(!string.IsNullOrEmpty(marker)) query += StringTable.a(107037) + marker;
			
			using(HttpWebResponse response = ProcessResponse(GetRequest(StringTable.a(39714), query)))
			using(Stream stream = response.GetResponseStream()) {
				XmlDocument document = new XmlDocument();
				document.Load(stream);
				XmlNode resultNode = document.DocumentElement[StringTable.a(107028)];
				// A reply without the expected child node ends paging and keeps whatever earlier
				// pages added; Execute still returns true.
				if(resultNode == null) break;
				if(resultNode[StringTable.a(23611)] != null) {
					foreach(XmlNode node in resultNode[StringTable.a(23611)].ChildNodes) {
						items.Add(ContentEntry.FromXml(node));
					}
				}
				if(resultNode[StringTable.a(26481)] != null) {
					// truncated changes only when this element is present, so otherwise it keeps
					// the previous page's value; bool.Parse accepts "true" or "false" in any
					// letter case and throws FormatException on other text.
					truncated = bool.Parse(resultNode[StringTable.a(26481)].InnerText);
				}
				if(truncated) {
					// The marker read here becomes part of the next iteration's query.
					marker = resultNode[StringTable.a(107044)].InnerText;
				}
				stream.Close();
				response.Close();
			}
			// Example: page one is truncated with marker "m1", so a second request carries "m1";
			// page two is not truncated, so the loop stops after two requests.
			if(!truncated) break;
			if(isCancelled) break;
			if(string.IsNullOrEmpty(marker)) break;
		}
		// The summary uses the total count across all pages.
		SetStatusAndLogInfo(string.Format(StringTable.a(107069), items.Count));
		return true;
	}
}

public class NameListTask : SignedApiRequest
{
	private string name;
	public string Name
	{
		get { return name; }
	}
	
	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.a(106888), (name));
	}
	
	private List<string> versions = new List<string>();
	/// <summary>
	/// Unlike the array-returning properties of the other list tasks, this hands out the live list,
	/// so changes by a caller show up here.
	/// </summary>
	public List<string> Headers
	{
		get { return versions; }
	}
	
	public NameListTask(string name) : base(StringTable.a(106926))
	{
		this.name = name;
		AssignStatus();
	}
	
	public override bool Execute()
	{
		if(!base.Execute()) return false;
		if(isCancelled) return true;
		LogStatus();
		
		bool truncated = false;
		string marker = null;
		while(true) {
			// Every request starts from the name part, and the marker, when present, is appended
			// after it.
			string query = StringTable.a(106941) + name;
			if(!string.IsNullOrEmpty(marker)) query += StringTable.a(107037) + marker;
			
			using(HttpWebResponse response = ProcessResponse(GetRequest(StringTable.a(39714), query)))
			using(Stream stream = response.GetResponseStream()) {
				XmlDocument document = new XmlDocument();
				document.Load(stream);
				XmlNode resultNode = document.DocumentElement[StringTable.a(106954)];
				if(resultNode == null) break;
				if(resultNode[StringTable.a(106963)] != null) {
					foreach(XmlNode node in resultNode[StringTable.a(106963)].ChildNodes) {
						// Only the inner text of each child is kept, not a parsed entry.
						versions.Add(node.InnerText);
					}
				}
				if(resultNode[StringTable.a(26481)] != null) {
					truncated = bool.Parse(resultNode[StringTable.a(26481)].InnerText);
				}
				if(truncated) {
					marker = resultNode[StringTable.a(107044)].InnerText;
				}
				stream.Close();
				response.Close();
			}
			if(!truncated) break;
			if(isCancelled) break;
			if(string.IsNullOrEmpty(marker)) break;
		}
		SetStatusAndLogInfo(string.Format(StringTable.a(106991), name, versions.Count));
		return true;
	}
}
public class RecordListTask : SignedApiRequest
{
	private string name;
	public MediaEntry[] Records
	{
		// Returns a fresh array copy of the collected entries.
		get { return listDeleteMarkers.ToArray(); }
	}
	
	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.a(106787), (name));
	}
	
	private List<MediaEntry> listDeleteMarkers = new List<MediaEntry>();
	
	public RecordListTask(string name) : base(StringTable.a(106831))
	{
		this.name = name;
		AssignStatus();
	}
	
	public override bool Execute()
	{
		if(!base.Execute()) return false;
		if(isCancelled) return true;
		LogStatus();
	
		bool truncated = false;
		string marker = null;
		while(true) {
			string query = StringTable.a(106941) + name;
			if(!string.IsNullOrEmpty(marker)) query += StringTable.a(107037) + marker;
			
			using(HttpWebResponse response = ProcessResponse(GetRequest(StringTable.a(39714), query)))
			using(Stream stream = response.GetResponseStream()) {
				XmlDocument document = new XmlDocument();
				document.Load(stream);
				XmlNode resultNode = document.DocumentElement[StringTable.a(106845)];
				if(resultNode == null) break;
				if(resultNode[StringTable.a(106853)] != null) {
					foreach(XmlNode node in resultNode[StringTable.a(106853)].ChildNodes) {
						// Each child node becomes one MediaEntry through MediaEntry.FromXml.
						listDeleteMarkers.Add(MediaEntry.FromXml(node));
					}
				}
				if(resultNode[StringTable.a(26481)] != null) {
					truncated = bool.Parse(resultNode[StringTable.a(26481)].InnerText);
				}
				if(truncated) {
					marker = resultNode[StringTable.a(107044)].InnerText;
				}
				stream.Close();
				response.Close();
			}
			if(!truncated) break;
			if(isCancelled) break;
			if(string.IsNullOrEmpty(marker)) break;
		}
		// Reports the name and the total count gathered across pages.
		SetStatusAndLogInfo(string.Format(StringTable.a(106878), name, listDeleteMarkers.Count));
		return true;
	}
}
public class SingleItemTask : SignedApiRequest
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
	
	public SingleItemTask(string name, string versionId) : base(StringTable.a(106734))
	{
		this.name = name;
		// A null or empty versionId is replaced by LinkHelper.Separator, so both the status text
		// and the query always have a value in that slot.
		this.versionId = string.IsNullOrEmpty(versionId) ? LinkHelper.Separator : versionId;
		AssignStatus();
	}
	
	public override bool Execute()
	{
		if(!base.Execute()) return false;
		if(isCancelled) return true;
		LogStatus();
	
		// A single request with no paging; name and versionId fill the format string.
		string query = string.Format(StringTable.a(106747), (name), (versionId));

		using(HttpWebResponse response = ProcessResponse(GetRequest(StringTable.a(39714), query)))
		using(Stream stream = response.GetResponseStream()) {
			XmlDocument document = new XmlDocument();
			document.Load(stream);
			XmlNode resultNode = document.DocumentElement[StringTable.a(106509)];
			if(resultNode != null) {
				if(resultNode[StringTable.a(106524)] != null) {
					// The entry is used only to build the status message; it is not stored on the
					// task.
					ContentEntry rm = ContentEntry.FromXml(resultNode[StringTable.a(106524)]);
					SetStatusAndLogInfo(string.Format(StringTable.a(106519), (rm.Code), (rm.Name), (rm.Value), (rm.Extra)));
					// Returning from inside the using blocks still disposes the stream and the
					// response.
					return true;
				}
			}
			stream.Close();
			response.Close();
		}
		
		// Reached when the reply lacks either the outer or the inner node; the task then reports
		// failure.
		ErrorCode = StringTable.a(100852);
		ErrorMessage = StringTable.a(106595);
		return false;
	}
}
public class JobListTask : SignedApiRequest
{
	private string name;
	public ResourceEntry[] Jobs
	{
		// Returns a fresh array copy of the gathered entries.
		get { return data.ToArray(); }
	}
	
	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.a(108430), (name));
	}
	
	private List<ResourceEntry> data = new List<ResourceEntry>();
	
	public JobListTask(string name) : base(StringTable.a(108461))
	{
		this.name = name;
		AssignStatus();
	}
	
	
	public override bool Execute()
	{
		if(!base.Execute()) return false;
		if(isCancelled) return true;
		LogStatus();
	
		bool truncated = false;
		string marker = null;
		while(true) {
			string query = StringTable.a(106941) + name;
			if(!string.IsNullOrEmpty(marker)) query += StringTable.a(107037) + marker;
			
			using(HttpWebResponse response = ProcessResponse(GetRequest(StringTable.a(39714), query)))
			using(Stream stream = response.GetResponseStream()) {
				XmlDocument document = new XmlDocument();
				document.Load(stream);
				XmlNode resultNode = document.DocumentElement[StringTable.a(108478)];
				if(resultNode == null) break;
				if(resultNode[StringTable.a(108481)] != null) {
					foreach(XmlNode node in resultNode[StringTable.a(108481)].ChildNodes) {
						data.Add(ResourceEntry.FromXml(node));
					}
				}
				if(resultNode[StringTable.a(26481)] != null) {
					truncated = bool.Parse(resultNode[StringTable.a(26481)].InnerText);
				}
				if(truncated) {
					marker = resultNode[StringTable.a(107044)].InnerText;
				}
				stream.Close();
				response.Close();
			}
			if(!truncated) break;
			if(isCancelled) break;
			if(string.IsNullOrEmpty(marker)) break;
		}
		// This format takes the count first and the name second.
		SetStatusAndLogInfo(string.Format(StringTable.a(108503), data.Count, name));
		return true;
	}
}
public class JobTask : SignedApiRequest
{
	private string name;
	/// <summary>
	/// Stays null until a reply with the expected node arrives, so Job is null after a failed
	/// Execute.
	/// </summary>
	private ResourceEntry version;
	public ResourceEntry Job
	{
		get { return version; }
	}
	
	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.a(108297), (name));
	}

	public JobTask(string name) : base(StringTable.a(108330))
	{
		this.name = name;
		AssignStatus();
	}
	
	public override bool Execute()
	{
		if(!base.Execute()) return false;
		if(isCancelled) return true;
		LogStatus();
	
		// Built once from a fixed prefix and the name; there is no marker or paging here.
		string query = StringTable.a(108346) + name;
		
		using(HttpWebResponse response = ProcessResponse(GetRequest(StringTable.a(39714), query)))
		using(Stream stream = response.GetResponseStream()) {
			XmlDocument document = new XmlDocument();
			document.Load(stream);
			XmlNode resultNode = document.DocumentElement[StringTable.a(108336)];
			if(resultNode != null) {
				if(resultNode[StringTable.a(37234)] != null) {
					version = ResourceEntry.FromXml(resultNode[StringTable.a(37234)]);
					// Success is reported only after version has been set.
					SetStatusAndLogInfo(string.Format(StringTable.a(108378), (name)));
					return true;
				}
			}
			stream.Close();
			response.Close();
		}
		
		// Same error values as SingleItemTask when the expected nodes are missing.
		ErrorCode = StringTable.a(100852);
		ErrorMessage = StringTable.a(106595);
		return false;
	}
}
