using System;
using System.IO;
using System.Xml;
using System.Net;

/// <summary>
/// Creates a role (BookmarkEditorForm): the item gives its name (title), path and trust policy
/// document; on success the role's address from the reply is stored in the item's kind, which the
/// form later passes on as the location.
/// Missing in both parts; written from its callers and the sibling requests (RecordLoader,
/// TagListLoader). The ids of its own strings (action, parameters, status texts, reply elements)
/// appear in no copy; they are ids that no other code uses.
/// </summary>
public class PromptMessage : SignedApiRequest
{
	public readonly FeedItem Role;
	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.Get(109308), Role.title);
	}
	public PromptMessage(FeedItem item) : base(StringTable.Get(109312))
	{
		this.Role = item;
		AssignStatus();
	}
	public override bool Do()
	{
		if (!base.Do())
			return false;
		if (isCancelled)
			return true;
		LogStatus();
		string q = StringTable.Get(109260) + Role.title + StringTable.Get(109316) + Role.path + StringTable.Get(109320) + Role.document;
		using (HttpWebResponse resp = ProcessResponse(GetRequest(StringTable.Get(37369), q)))
		{
			using (Stream s = resp.GetResponseStream())
			{
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.XmlResolver = null;
				xmlDoc.Load(s);
				XmlNode node = xmlDoc.DocumentElement[StringTable.Get(109324)];
				if (node != null && node[StringTable.Get(109328)] != null && node[StringTable.Get(109328)][StringTable.Get(109332)] != null)
				{
					Role.kind = node[StringTable.Get(109328)][StringTable.Get(109332)].InnerText;
					SetStatusAndLogInfo(String.Format(StringTable.Get(109336), Role.title));
					return true;
				}
				s.Close();
			}
			resp.Close();
		}
		ErrorCode = StringTable.Get(99287);
		ErrorMessage = StringTable.Get(109886);
		return false;
	}
}
