using System;

/// <summary>
/// Renames a user and sets its path (CredentialsDialog4 in edit mode).
/// Missing in both parts; written from its callers and the sibling requests (RecordLoader,
/// TagListLoader). The ids of its own strings (action, parameters, status texts) appear in no
/// copy; they are ids that no other code uses.
/// </summary>
public class QueryRequest : SignedApiRequest
{
	private readonly string name;
	private readonly string newName;
	private readonly string newPath;
	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.Get(109204), name);
	}
	public QueryRequest(string name, string newName, string newPath) : base(StringTable.Get(109208))
	{
		this.name = name;
		this.newName = newName;
		this.newPath = newPath;
		AssignStatus();
	}
	public override bool Do()
	{
		return SendCommand(StringTable.Get(109420) + name + StringTable.Get(109212) + newName + StringTable.Get(109216) + newPath, String.Format(StringTable.Get(109220), name));
	}
}
