/// <summary>
/// Lists the names of the inline policies of a role (BookmarkEditorForm, before the role is
/// deleted); PolicyNames is a copy of the names read so far.
/// Missing in both parts; written from its callers and its sibling TagListLoader, which lists the
/// policies of a user the same way, page by page. The ids of its own strings (action, parameter,
/// status texts, reply element) appear in no copy; they are ids that no other code uses.
/// </summary>
public class ItemBatch : TagListLoader
{
	public string[] PolicyNames { get { return Tags.ToArray(); } }
	public ItemBatch(string roleName) : base(roleName, StringTable.Get(109344), StringTable.Get(109340), StringTable.Get(109260), StringTable.Get(109348), StringTable.Get(109352))
	{
	}
}
