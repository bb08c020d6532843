using System;
using System.Net;

/// <summary>
/// Sets the state of one access key of a user (ObjectListForm toggle): the entry holds the user
/// name, the key id and the new state.
/// Missing in both parts; written from its callers and the sibling requests (RecordLoader,
/// TagListLoader). The ids of its own strings (action, parameters, status texts) appear in no
/// copy; they are ids that no other code uses.
/// </summary>
public class kt : SignedApiRequest
{
	private readonly ArticleEntry entry;
	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.Get(109104), entry.Value, entry.Category);
	}
	public kt(ArticleEntry entry) : base(StringTable.Get(109108))
	{
		this.entry = entry;
		AssignStatus();
	}
	public override bool Do()
	{
		if (!base.Do())
			return false;
		if (isCancelled)
			return true;
		LogStatus();
		string q = StringTable.Get(109420) + entry.Name + StringTable.Get(109112) + entry.Value + StringTable.Get(109116) + entry.Category;
		// The reply carries nothing the callers read; the response is only closed.
		using (HttpWebResponse resp = ProcessResponse(GetRequest(StringTable.Get(37369), q)))
		{
			resp.Close();
		}
		SetStatusAndLogInfo(String.Format(StringTable.Get(109120), entry.Value, entry.Category));
		return true;
	}
}
