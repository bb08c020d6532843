using System;

/// <summary>
/// Sets the state of one access key of a user (ObjectListForm toggle): the entry holds the user
/// name, the key id and the new state.
/// Missing in both parts; written from its callers and the sibling requests (RecordLoader,
/// TagListLoader). The ids of its own strings (action, parameters, status texts) appear in no
/// copy; they are ids that no other code uses.
/// </summary>
public class AccessKeyStateRequest : SignedApiRequest
{
	private readonly ArticleEntry entry;
	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.Get(109104), entry.Value, entry.Category);
	}
	public AccessKeyStateRequest(ArticleEntry entry) : base(StringTable.Get(109108))
	{
		this.entry = entry;
		AssignStatus();
	}
	public override bool Do()
	{
		return SendCommand(StringTable.Get(109420) + entry.Name + StringTable.Get(109112) + entry.Value + StringTable.Get(109116) + entry.Category, String.Format(StringTable.Get(109120), entry.Value, entry.Category));
	}
}
