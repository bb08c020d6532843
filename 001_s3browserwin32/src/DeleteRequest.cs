using System;

/// <summary>
/// Deletes an inline policy of a user (ObjectBrowserForm2): Source.Id is the user, Source.Title
/// the policy.
/// Missing in both parts; written from its callers and the sibling requests (RecordLoader,
/// TagListLoader). The ids of its own strings (action, parameters, status texts) appear in no
/// copy; they are ids that no other code uses.
/// </summary>
public class DeleteRequest : SignedApiRequest
{
	public readonly Credentials Source;
	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.Get(109172), Source.Title, Source.Id);
	}
	public DeleteRequest(Credentials source) : base(StringTable.Get(109176))
	{
		this.Source = source;
		AssignStatus();
	}
	public override bool Do()
	{
		return SendCommand(StringTable.Get(109420) + Source.Id + StringTable.Get(109180) + Source.Title, String.Format(StringTable.Get(109184), Source.Title, Source.Id));
	}
}
