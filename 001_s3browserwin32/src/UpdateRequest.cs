using System;

/// <summary>
/// Sets a new password on the existing login profile of a user (EntryEditDialog).
/// Missing in both parts; written from its callers and the sibling requests (RecordLoader,
/// TagListLoader). The ids of its own strings (action, parameters, status texts) appear in no
/// copy; they are ids that no other code uses.
/// </summary>
public class UpdateRequest : SignedApiRequest
{
	private readonly string name;
	private readonly string password;
	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.Get(109224), name);
	}
	public UpdateRequest(string name, string password) : base(StringTable.Get(109228))
	{
		this.name = name;
		this.password = password;
		AssignStatus();
	}
	public override bool Do()
	{
		return SendCommand(StringTable.Get(109420) + name + StringTable.Get(109232) + password, String.Format(StringTable.Get(109236), name));
	}
}
