using System;

/// <summary>
/// Deletes the login profile (console password) of a user (ObjectBrowserForm2).
/// Missing in both parts; written from its callers and the sibling requests (RecordLoader,
/// TagListLoader). The ids of its own strings (action, parameters, status texts) appear in no
/// copy; they are ids that no other code uses.
/// </summary>
public class CloseRequest : SignedApiRequest
{
	private readonly string name;
	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.Get(109148), name);
	}
	public CloseRequest(string name) : base(StringTable.Get(109152))
	{
		this.name = name;
		AssignStatus();
	}
	public override bool Do()
	{
		return SendCommand(StringTable.Get(109420) + name, String.Format(StringTable.Get(109156), name));
	}
}
