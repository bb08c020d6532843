using System;

/// <summary>
/// Writes an inline policy of a user (CredentialsDialog3, MainForm): Id is the user, Title the
/// policy and Path the policy document.
/// Missing in both parts; written from its callers and the sibling requests (RecordLoader,
/// TagListLoader). The ids of its own strings (action, parameters, status texts) appear in no
/// copy; they are ids that no other code uses.
/// </summary>
public class ProfileRequest : SignedApiRequest
{
	private readonly Credentials source;
	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.Get(109188), source.Title, source.Id);
	}
	public ProfileRequest(Credentials source) : base(StringTable.Get(109192))
	{
		this.source = source;
		AssignStatus();
	}
	public override bool Do()
	{
		return SendCommand(StringTable.Get(109420) + source.Id + StringTable.Get(109180) + source.Title + StringTable.Get(109196) + source.Path, String.Format(StringTable.Get(109200), source.Title, source.Id));
	}
}
