using System;

/// <summary>
/// Creates the login profile of a user with a password (EntryEditDialog, when none exists).
/// Missing in both parts; written from its callers and the sibling requests (RecordLoader,
/// TagListLoader). The ids of its own strings (action, parameters, status texts) appear in no
/// copy; they are ids that no other code uses.
/// </summary>
public class EditRequest : SignedApiRequest
{
	private readonly string name;
	private readonly string password;
	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.Get(109240), name);
	}
	public EditRequest(string name, string password) : base(StringTable.Get(109244))
	{
		this.name = name;
		this.password = password;
		AssignStatus();
	}
	public override bool Do()
	{
		return SendCommand(StringTable.Get(109420) + name + StringTable.Get(109232) + password, String.Format(StringTable.Get(109248), name));
	}
}
