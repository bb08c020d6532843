using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Net;

public class RecordListLoader : SignedApiRequest
{
	private readonly string name;
	public ArticleEntry[] Records { get { return records.ToArray(); } }
	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.Get(109917), name);
	}
	private readonly List<ArticleEntry> records = new List<ArticleEntry>();
	public RecordListLoader(string name) : base(StringTable.Get(109948)) 
	{
		this.name = name;
		AssignStatus();
	}
	public override bool Do()
	{
		if (!base.Do())
			return false;
		if (isCancelled)
			return true;
		LogStatus();
		bool truncated = false;
		string continueToken = null;
		// Each pass adds one page. The records list is never cleared, so calling Do again appends
		// to the earlier results.
		while (true)
		{
			string q = StringTable.Get(109420) + name;
			if (!String.IsNullOrEmpty(continueToken))
			{
				q += StringTable.Get(108748) + continueToken;
			}
			using (HttpWebResponse resp = ProcessResponse(GetRequest(StringTable.Get(37369), q)))
			{
				using (Stream s = resp.GetResponseStream())
				{
					XmlDocument xmlDoc = new XmlDocument();
					xmlDoc.XmlResolver = null;
					xmlDoc.Load(s);
					XmlNode node = xmlDoc.DocumentElement[StringTable.Get(109933)];
					if (node != null)
					{
						if (node[StringTable.Get(109976)] != null)
						{
							foreach (XmlNode n in node[StringTable.Get(109976)].ChildNodes)
							{
								this.records.Add(ArticleEntry.FromXml(n));
							}
						}

						// Boolean.Parse accepts only true or false, in any letter case, and throws
						// on anything else. A reply without the flag leaves truncated unchanged.
						if (node[StringTable.Get(27688)] != null) { truncated = Boolean.Parse(node[StringTable.Get(27688)].InnerText); }

						if (truncated)
						{
							continueToken = node[StringTable.Get(108775)].InnerText;
						}
					}
					s.Close();
				}
				resp.Close();
			}
			if (!truncated) { break; }
			if (isCancelled) { break; }

			if (String.IsNullOrEmpty(continueToken))
				break;
		}
		SetStatusAndLogInfo(String.Format(StringTable.Get(109962), this.records.Count, name));

		return true;
	}
}
