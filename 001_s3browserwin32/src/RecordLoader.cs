using System;
using System.IO;
using System.Xml;
using System.Net;

public class RecordLoader : SignedApiRequest
{
	private readonly string name;
	private ArticleEntry record;
	public ArticleEntry Record { get { return this.record; } }
	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.Get(110032), name);
	}
	public RecordLoader(string name) : base(StringTable.Get(110065)) 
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
		string q = StringTable.Get(110049) + this.name;
		using (HttpWebResponse resp = ProcessResponse(GetRequest(StringTable.Get(37369), q)))
		{
			using (Stream s = resp.GetResponseStream())
			{
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.XmlResolver = null;
				xmlDoc.Load(s);
				XmlNode node = xmlDoc.DocumentElement[StringTable.Get(110059)];
				if (node != null)
				{
					if (node[StringTable.Get(39465)] != null)
					{
						this.record = ArticleEntry.FromXml(node[StringTable.Get(39465)]);
						SetStatusAndLogInfo(String.Format(StringTable.Get(109569), name));
						// Returning inside the using blocks still disposes the stream and the
						// response, so the Close calls below run only when no record was found.
						return true;
					}
				}
				s.Close();
			}
			resp.Close();
		}
		// This is reached when the reply lacks the expected element. Do then reports failure
		// through the error fields instead of throwing.
		ErrorCode = StringTable.Get(99287);
		ErrorMessage = StringTable.Get(109886);
		return false;
	}
}
