using System;

/// <summary>
/// Deletes a role (BookmarkEditorForm, after its inline policies are deleted).
/// Missing in both parts; written from its callers and the sibling requests (RecordLoader,
/// TagListLoader). The ids of its own strings (action, parameters, status texts) appear in no
/// copy; they are ids that no other code uses.
/// </summary>
public class CommitMessage : SignedApiRequest
{
	private readonly string roleName;
	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.Get(109280), roleName);
	}
	public CommitMessage(string roleName) : base(StringTable.Get(109284))
	{
		this.roleName = roleName;
		AssignStatus();
	}
	public override bool Do()
	{
		return SendCommand(StringTable.Get(109260) + roleName, String.Format(StringTable.Get(109288), roleName));
	}
}
