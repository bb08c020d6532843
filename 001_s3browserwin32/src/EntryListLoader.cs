/*
 * Fetches a paged list of entries through a signed GET request and turns each child of the reply's
 * list element into a CacheItem. Do first runs the base request step. It then requests pages in a
 * loop, parsing each reply as XML and appending its items. A truncation flag and a continuation
 * token in each reply decide whether another page is fetched.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Net;

public class EntryListLoader : SignedApiRequest
{
	/// <summary>
	/// Returns a new array copy, so callers cannot change the collected list.
	/// </summary>
	public CacheItem[] Entries { get { return entries.ToArray(); } }
	protected override void AssignStatus()
	{
		Status = StringTable.Get(108712);
	}
	private readonly List<CacheItem> entries = new List<CacheItem>();
	public EntryListLoader() : base(StringTable.Get(108762)) 
	{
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
		while (true)
		{
			string q = null;
			if (!String.IsNullOrEmpty(continueToken))
			{
				// On the first pass q stays null and the request carries no query; later passes
				// build q from the token, with the null left side treated as empty.
				q += StringTable.Get(108748) + continueToken;
			}
			using (HttpWebResponse resp = ProcessResponse(GetRequest(StringTable.Get(37369), q)))
			{
				using (Stream s = resp.GetResponseStream())
				{
					XmlDocument xmlDoc = new XmlDocument();
					xmlDoc.XmlResolver = null;
					xmlDoc.Load(s);
					XmlNode node = xmlDoc.DocumentElement[StringTable.Get(108791)];
					if (node != null)
					{
						if (node[StringTable.Get(18884)] != null)
						{
							foreach (XmlNode n in node[StringTable.Get(18884)].ChildNodes)
							{
								entries.Add(CacheItem.FromXml(n));
							}
						}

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
		SetStatusAndLogInfo(String.Format(StringTable.Get(108780), entries.Count));

		return true;
	}
}
