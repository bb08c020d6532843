using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Net;

/// <summary>
/// Lists the names of the inline policies of a role (BookmarkEditorForm, before the role is
/// deleted); b is a copy of the names read so far.
/// Missing in both parts; written from its callers and its sibling TagListLoader, which lists the
/// policies of a user. The ids of its own strings (action, parameter, status texts, reply element)
/// appear in no copy; they are ids that no other code uses.
/// </summary>
public class ItemBatch : SignedApiRequest
{
	private readonly string roleName;
	private readonly List<string> names = new List<string>();
	public string[] b { get { return names.ToArray(); } }
	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.Get(109340), roleName);
	}
	public ItemBatch(string roleName) : base(StringTable.Get(109344))
	{
		this.roleName = roleName;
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
			string q = StringTable.Get(109260) + roleName;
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
					XmlNode node = xmlDoc.DocumentElement[StringTable.Get(109348)];
					if (node != null)
					{
						if (node[StringTable.Get(109454)] != null)
						{
							foreach (XmlNode n in node[StringTable.Get(109454)].ChildNodes)
							{
								names.Add(n.InnerText);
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
		SetStatusAndLogInfo(String.Format(StringTable.Get(109352), roleName, names.Count));
		return true;
	}
}
