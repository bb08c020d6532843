using System.Collections.Generic;
using System.Text;

/// <summary>
/// The users MainForm loads (Add), and the inline policy MainForm gives a new user for one bucket
/// path (BuildMessage). Missing in both parts (002/ItemRegistry.cs is another class, built as
/// ConnectionManager); written from its caller. The ids of its strings (policy name, document
/// parts) appear in no copy; they are ids that no other code uses.
/// </summary>
public class ItemRegistry
{
	private readonly List<CacheItem> items = new List<CacheItem>();

	public void Add(CacheItem entry)
	{
		lock (items)
		{
			items.Add(entry);
		}
	}

	/// <summary>
	/// One statement per ticked permission box, each on the bucket and path of the credential;
	/// the result is the user (Id), the policy name (Title) and the document (Path) that
	/// ProfileRequest writes.
	/// </summary>
	public static Credentials BuildMessage(string userName, Credential bucket, bool first, bool second, bool third)
	{
		List<string> statements = new List<string>();
		if (first)
		{
			statements.Add(string.Format(StringTable.a(109572), bucket.UserName, bucket.Password));
		}
		if (second)
		{
			statements.Add(string.Format(StringTable.a(109578), bucket.UserName, bucket.Password));
		}
		if (third)
		{
			statements.Add(string.Format(StringTable.a(109584), bucket.UserName, bucket.Password));
		}
		StringBuilder document = new StringBuilder();
		document.Append(StringTable.a(109590));
		document.Append(string.Join(StringTable.a(109596), statements.ToArray()));
		document.Append(StringTable.a(109602));
		return new Credentials(userName, string.Format(StringTable.a(109608), bucket.UserName), document.ToString());
	}
}
