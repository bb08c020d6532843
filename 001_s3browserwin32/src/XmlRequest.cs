using System;
using System.IO;
using System.Xml;
using System.Net;

/// <summary>
/// Reads an inline policy of a user (ObjectBrowserForm2, CredentialsDialog3): Source names the user
/// (Id) and the policy (Title); on success it is replaced by the reply's entry, whose Path is the
/// policy document.
/// Missing in both parts; written from its callers and the sibling requests (RecordLoader,
/// TagListLoader). The ids of its own strings (action, parameters, status texts, reply element)
/// appear in no copy; they are ids that no other code uses.
/// </summary>
public class XmlRequest : SignedApiRequest
{
	public Credentials Source;
	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.Get(109292), Source.Title, Source.Id);
	}
	public XmlRequest(Credentials source) : base(StringTable.Get(109296))
	{
		this.Source = source;
		AssignStatus();
	}
	public override bool Do()
	{
		if (!base.Do())
			return false;
		if (isCancelled)
			return true;
		LogStatus();
		string q = StringTable.Get(109420) + Source.Id + StringTable.Get(109180) + Source.Title;
		using (HttpWebResponse resp = ProcessResponse(GetRequest(StringTable.Get(37369), q)))
		{
			using (Stream s = resp.GetResponseStream())
			{
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.XmlResolver = null;
				xmlDoc.Load(s);
				XmlNode node = xmlDoc.DocumentElement[StringTable.Get(109300)];
				if (node != null)
				{
					this.Source = Credentials.FromXml(node);
					SetStatusAndLogInfo(String.Format(StringTable.Get(109304), Source.Title, Source.Id));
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
