using System;

/// <summary>
/// Deletes one access key of a user (ObjectListForm); a keeps the entry so the caller can find
/// the row of the deleted key.
/// Missing in both parts; written from its callers and the sibling requests (RecordLoader,
/// TagListLoader). The ids of its own strings (action, parameters, status texts) appear in no
/// copy; they are ids that no other code uses.
/// </summary>
public class ku : SignedApiRequest
{
	public readonly ArticleEntry a;
	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.Get(109124), a.Value);
	}
	public ku(ArticleEntry entry) : base(StringTable.Get(109128))
	{
		this.a = entry;
		AssignStatus();
	}
	public override bool Do()
	{
		return SendCommand(StringTable.Get(109420) + a.Name + StringTable.Get(109112) + a.Value, String.Format(StringTable.Get(109132), a.Value));
	}
}
