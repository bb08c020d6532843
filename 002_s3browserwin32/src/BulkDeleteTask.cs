/*
 * Deletes a set of bucket entries, each a name with an optional description, either one at a time
 * or in a single request. When the client config lacks bulk support or only one entry is present,
 * Execute hands each entry to its own CacheProbeTask. Otherwise it builds one XML body listing
 * every entry, sends it, and reads the reply for failure elements. ParseItems turns XML back into
 * entries. BuildSummary renders the same list as text.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Xml;

public class BulkDeleteTask : CacheTask
{
	/// <summary>
	/// A status set on the base class wins; otherwise the text is built from the item count, so
	/// three queued entries format the number 3 into the message.
	/// </summary>
	public override string Status
	{
		get
		{
			string result;
			if (base.Status != null)
			{
				result = base.Status;
			}
			else
			{
				result = string.Format(StringTable.a(112881), new object[]
				{
					this.items.Count
				});
			}
			return result;
		}
	}

	/// <summary>
	/// Setting Status to null leaves base.Status null, so the getter above falls back to the
	/// count-based text.
	/// </summary>
	protected override void AssignStatus()
	{
		this.Status = null;
	}

	/// <summary>
	/// Entries in insertion order; Status, BuildSummary, Execute and BuildDeleteRequestXml all read
	/// this same list.
	/// </summary>
	private List<DocumentEntry> items = new List<DocumentEntry>();

	/// <summary>
	/// Writes a header, then for each entry its name, its description when non-empty, and a closing
	/// piece, then a footer; an empty list yields only header and footer.
	/// </summary>
	public string BuildSummary()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(StringTable.a(114473));
		foreach (DocumentEntry current in this.items)
		{
			stringBuilder.AppendFormat(StringTable.a(114467), current.Name);
			if (!string.IsNullOrEmpty(current.Description))
			{
				stringBuilder.AppendFormat(StringTable.a(26499), current.Description);
			}
			stringBuilder.Append(StringTable.a(114493));
		}
		stringBuilder.Append(StringTable.a(114480));
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Turns each child of the root element into one entry, so an empty or childless root gives an
	/// empty array. The name child is required, since a missing one makes the indexer return null
	/// and InnerText throw. The description child is optional and stays null when absent. The null
	/// XmlResolver keeps external resources from being fetched during loading.
	/// </summary>
	public static DocumentEntry[] ParseItems(string xml)
	{
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.XmlResolver = null;
		xmlDocument.LoadXml(xml);
		List<DocumentEntry> list = new List<DocumentEntry>();
		if (xmlDocument.DocumentElement != null && xmlDocument.DocumentElement.HasChildNodes)
		{
			foreach (XmlNode xmlNode in xmlDocument.DocumentElement.ChildNodes)
			{
				string text = null;
				string text3 = xmlNode[StringTable.a(32487)].InnerText;
				if (xmlNode[StringTable.a(32268)] != null)
				{
					text = xmlNode[StringTable.a(32268)].InnerText;
				}
				list.Add(new DocumentEntry(text3, text));
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// AddRange throws ArgumentNullException when entries is null.
	/// </summary>
	public BulkDeleteTask(string bucketName, DocumentEntry[] entries)
	{
		this.BucketName = bucketName;
		this.items.AddRange(entries);
	}

	/// <summary>
	/// Maps Identifier to the entry name and Category to its description.
	/// </summary>
	public BulkDeleteTask(string bucketName, EntryBase[] entries)
	{
		this.BucketName = bucketName;
		int num = 0;
		while (num < entries.Length)
		{
			EntryBase entry = entries[num];
			this.items.Add(new DocumentEntry(entry.Identifier, entry.Category));
			num++;
		}
	}

	/// <summary>
	/// Returns false if base.Execute fails; a cancelled task returns true without sending anything.
	/// </summary>
	public override bool Execute()
	{
		bool flag = base.Execute();
		if (!flag)
		{
			return false;
		}
		if (this.isCancelled)
		{
			return true;
		}
		this.LogStatus();
		if (this.items.Count == 0)
		{
			this.SetStatusAndLogInfo(StringTable.a(112667));
			return true;
		}
		// On this path the method returns true once every entry has been passed on, without
		// looking at what those tasks report.
		if (!this.ClientConfig.BulkDeleteSupported || 1 == this.items.Count)
		{
			foreach (DocumentEntry current in this.items)
			{
				CacheProbeTask task = new CacheProbeTask(this.BucketName, current);
				task.ClientConfig = this.ClientConfig;
				AccountController.d(task);
			}
			return true;
		}
		this.AddEmptyParameter(StringTable.a(25335));
		// These same bytes feed the Content-MD5 header, the SHA-256 hash, ContentLength and the
		// written body, so any change to the body after this line would make them disagree.
		byte[] bytes = Encoding.UTF8.GetBytes(this.BuildDeleteRequestXml());
		this.SetContentMd5Header(bytes);
		HttpWebRequest request = this.GetRequest(StringTable.a(110799), SignatureUtil.HashSha256Bytes(bytes));
		request.ContentLength = (long)bytes.Length;
		using (Stream requestStream = request.GetRequestStream())
		{
			requestStream.Write(bytes, 0, bytes.Length);
			requestStream.Close();
			requestStream.Dispose();
		}
		bool result = false;
		HttpWebResponse httpWebResponse = this.ProcessResponse(request);
		using (httpWebResponse)
		{
			using (Stream responseStream = httpWebResponse.GetResponseStream())
			{
				// The outcome of the bulk path comes from ParseDeleteResult alone, and that method
				// also sets ErrorMessage on failure.
				result = this.ParseDeleteResult(responseStream);
				if (result)
				{
					this.SetStatusAndLogInfo(StringTable.a(112695));
				}
				else
				{
					this.SetStatusAndLogInfo(StringTable.a(112737));
				}
				responseStream.Close();
				responseStream.Dispose();
			}
			httpWebResponse.Close();
		}
		return result;
	}

	/// <summary>
	/// SecurityElement.Escape turns &lt;, &gt;, &amp;, " and ' into entities, so a name such as
	/// a&amp;b is written as a&amp;amp;b and the XML stays well formed.
	/// </summary>
	private string BuildDeleteRequestXml()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(StringTable.a(27087));
		stringBuilder.Append(StringTable.a(114580));
		foreach (DocumentEntry current in this.items)
		{
			stringBuilder.Append(StringTable.a(114608));
			stringBuilder.AppendFormat(StringTable.a(24593), SecurityElement.Escape(current.Name));
			if (!string.IsNullOrEmpty(current.Description))
			{
				stringBuilder.AppendFormat(StringTable.a(114639), SecurityElement.Escape(current.Description));
			}
			stringBuilder.Append(StringTable.a(114644));
		}
		stringBuilder.Append(StringTable.a(114658));
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Counts the root's children whose name matches one table entry and appends formatted text
	/// from two of their child elements. With two such children, num is 2 and the method returns
	/// false with both texts in ErrorMessage; with none, it returns true. Appending to the initial
	/// null text is valid string concatenation.
	/// </summary>
	private bool ParseDeleteResult(Stream stream)
	{
		bool flag = true;
		string text = null;
		int num = 0;
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.XmlResolver = null;
		xmlDocument.Load(stream);
		foreach (XmlNode xmlNode in xmlDocument.DocumentElement.ChildNodes)
		{
			if (StringTable.a(31129) == xmlNode.Name)
			{
				num++;
				text += string.Format(StringTable.a(114680), xmlNode[StringTable.a(21909)].InnerText, xmlNode[StringTable.a(31105)].InnerText);
				flag = false;
			}
		}
		if (!flag)
		{
			this.ErrorMessage = string.Format(StringTable.a(114677), num, text);
			this.SetStatusAndLogError(this.ErrorMessage);
		}
		return flag;
	}
}
