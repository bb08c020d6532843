using System;

/// <summary>
/// Deletes a user (ObjectBrowserForm2); Name is the deleted user, for the caller to find its row.
/// Missing in both parts; written from its callers and the sibling requests (RecordLoader,
/// TagListLoader). The ids of its own strings (action, parameters, status texts) appear in no
/// copy; they are ids that no other code uses.
/// </summary>
public class DeleteOperation : SignedApiRequest
{
	private readonly string name;
	public string Name { get { return name; } }
	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.Get(109136), name);
	}
	public DeleteOperation(string name) : base(StringTable.Get(109140))
	{
		this.name = name;
		AssignStatus();
	}
	public override bool Do()
	{
		return SendCommand(StringTable.Get(109420) + name, String.Format(StringTable.Get(109144), name));
	}
}
