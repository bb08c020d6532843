using System;

/// <summary>
/// A role, one of its inline policies and that policy's document (null when only the names are
/// needed), handed to RenameMessage and ReportRequest by BookmarkEditorForm. Missing in both parts;
/// written from its callers.
/// </summary>
public class RenameInfo
{
	public String roleName;

	public String policyName;

	public String document;

	public RenameInfo(String roleName, String policyName, String document)
	{
		this.roleName = roleName;
		this.policyName = policyName;
		this.document = document;
	}
}
