using System;

/// <summary>
/// Writes an inline policy of a role (BookmarkEditorForm): the info names the role, the policy
/// and its document.
/// Missing in both parts; written from its callers and the sibling requests (RecordLoader,
/// TagListLoader). The ids of its own strings (action, parameters, status texts) appear in no
/// copy; they are ids that no other code uses.
/// </summary>
public class RenameMessage : SignedApiRequest
{
	private readonly RenameInfo info;
	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.Get(109252), info.policyName, info.roleName);
	}
	public RenameMessage(RenameInfo info) : base(StringTable.Get(109256))
	{
		this.info = info;
		AssignStatus();
	}
	public override bool Do()
	{
		return SendCommand(StringTable.Get(109260) + info.roleName + StringTable.Get(109180) + info.policyName + StringTable.Get(109196) + info.document, String.Format(StringTable.Get(109264), info.policyName, info.roleName));
	}
}
