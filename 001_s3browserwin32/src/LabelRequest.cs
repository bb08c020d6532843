using System;

/// <summary>
/// Reads the login profile of a user (ObjectBrowserForm2, EntryEditDialog). Callers only ask
/// whether it exists: a user without one fails with the error code they test (StringTable.Get(21767)).
/// Missing in both parts; written from its callers and the sibling requests (RecordLoader,
/// TagListLoader). The ids of its own strings (action, parameters, status texts) appear in no
/// copy; they are ids that no other code uses.
/// </summary>
public class LabelRequest : SignedApiRequest
{
	private readonly string name;
	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.Get(109160), name);
	}
	public LabelRequest(string name) : base(StringTable.Get(109164))
	{
		this.name = name;
		AssignStatus();
	}
	public override bool Do()
	{
		return SendCommand(StringTable.Get(109420) + name, String.Format(StringTable.Get(109168), name));
	}
}
