using System;
using System.Net;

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
		if (!base.Do())
			return false;
		if (isCancelled)
			return true;
		LogStatus();
		string q = StringTable.Get(109260) + roleName;
		// The reply carries nothing the callers read; the response is only closed.
		using (HttpWebResponse resp = ProcessResponse(GetRequest(StringTable.Get(37369), q)))
		{
			resp.Close();
		}
		SetStatusAndLogInfo(String.Format(StringTable.Get(109288), roleName));
		return true;
	}
}
