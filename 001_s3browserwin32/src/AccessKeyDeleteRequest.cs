using System;

/// <summary>
/// Deletes one access key of a user (ObjectListForm); Entry keeps the entry so the caller can find
/// the row of the deleted key.
/// Missing in both parts; written from its callers and the sibling requests (RecordLoader,
/// TagListLoader). The ids of its own strings (action, parameters, status texts) appear in no
/// copy; they are ids that no other code uses.
/// </summary>
public class AccessKeyDeleteRequest : SignedApiRequest
{
	public readonly ArticleEntry Entry;
	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.Get(109124), Entry.Value);
	}
	public AccessKeyDeleteRequest(ArticleEntry entry) : base(StringTable.Get(109128))
	{
		this.Entry = entry;
		AssignStatus();
	}
	public override bool Do()
	{
		return SendCommand(StringTable.Get(109420) + Entry.Name + StringTable.Get(109112) + Entry.Value, String.Format(StringTable.Get(109132), Entry.Value));
	}
}
