using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Net;

public class ItemListLoader : SignedApiRequest
{
	private readonly string name;
	public ArticleSummary[] Items { get { return items.ToArray(); } }
	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.Get(109566), name);
	}
	private readonly List<ArticleSummary> items = new List<ArticleSummary>();
	public ItemListLoader(string name) : base(StringTable.Get(109074)) 
	{
		this.name = name;
		AssignStatus();
	}
	public override bool Do()
	{
		if (!base.Do())
			return false;
		// A cancelled request still reports success but leaves Items empty.
		if (isCancelled)
			return true;
		LogStatus();
		bool truncated = false;
		string continueToken = null;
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
					// Setting the resolver to null stops the parser from fetching external DTDs or
					// entities named in the reply.
					xmlDoc.XmlResolver = null;
					xmlDoc.Load(s);
					XmlNode node = xmlDoc.DocumentElement[StringTable.Get(109068)];
					if (node != null)
					{
						if (node[StringTable.Get(109092)] != null)
						{
							foreach (XmlNode n in node[StringTable.Get(109092)].ChildNodes)
							{
								this.items.Add(ArticleSummary.FromXml(n));
							}
						}

						if (node[StringTable.Get(27688)] != null) { truncated = Boolean.Parse(node[StringTable.Get(27688)].InnerText); }

						if (truncated)
						{
							// This is read only when truncated is true; if the token element is
							// absent, the indexer returns null and this line throws.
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
		SetStatusAndLogInfo(String.Format(StringTable.Get(109101), name, this.items.Count));

		return true;
	}
}
