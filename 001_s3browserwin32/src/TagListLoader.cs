using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Net;

public class TagListLoader : SignedApiRequest
{
	private readonly string name;
	public string Name { get { return name; } }
	/// <summary>
	/// Unlike the other loaders, this returns the live list rather than a copy, so callers see
	/// later additions.
	/// </summary>
	public List<string> Tags { get { return tags; } }
	protected override void AssignStatus()
	{
		Status = string.Format(statusFormat, name);
	}
	private readonly List<string> tags = new List<string>();
	// The strings of the request and reply; ItemBatch lists a role's policy names with its own.
	private readonly string statusFormat, nameParameter, resultElement, doneFormat;
	public TagListLoader(string name) : this(name, StringTable.Get(109437), StringTable.Get(109395), StringTable.Get(109420), StringTable.Get(109457), StringTable.Get(109490))
	{
	}
	protected TagListLoader(string name, string action, string statusFormat, string nameParameter, string resultElement, string doneFormat) : base(action)
	{
		this.name = name;
		this.statusFormat = statusFormat;
		this.nameParameter = nameParameter;
		this.resultElement = resultElement;
		this.doneFormat = doneFormat;
		// This runs after the fields are set because it formats statusFormat with name.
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
			string q = nameParameter + name;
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
					XmlNode node = xmlDoc.DocumentElement[resultElement];
					if (node != null)
					{
						if (node[StringTable.Get(109454)] != null)
						{
							foreach (XmlNode n in node[StringTable.Get(109454)].ChildNodes)
							{
								// Only the text is kept; any attributes or nested structure of the
								// child are dropped.
								tags.Add(n.InnerText);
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
		SetStatusAndLogInfo(String.Format(doneFormat, name, tags.Count));

		return true;
	}
}
