using System;

/// <summary>
/// Deletes an inline policy of a role (BookmarkEditorForm, before the role is deleted).
/// Missing in both parts; written from its callers and the sibling requests (RecordLoader,
/// TagListLoader). The ids of its own strings (action, parameters, status texts) appear in no
/// copy; they are ids that no other code uses.
/// </summary>
public class ReportRequest : SignedApiRequest
{
	private readonly RenameInfo info;
	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.Get(109268), info.policyName, info.roleName);
	}
	public ReportRequest(RenameInfo info) : base(StringTable.Get(109272))
	{
		this.info = info;
		AssignStatus();
	}
	public override bool Do()
	{
		return SendCommand(StringTable.Get(109260) + info.roleName + StringTable.Get(109180) + info.policyName, String.Format(StringTable.Get(109276), info.policyName, info.roleName));
	}
}
