/*
 * Holds a grantee and the distinct integer ids recorded for it; AddId skips duplicates with a
 * linear check.
 */
using System.Collections.Generic;

public class IdTracker
{
	public Grantee owner;
	public List<int> ids = new List<int>();

	public IdTracker(Grantee owner)
	{
		this.owner = owner;
	}

	public bool ContainsId(int id)
	{
		return ids.Contains(id);
	}

	public void AddId(int id)
	{
		if (!ContainsId(id))
		{
			ids.Add(id);
		}
	}
}
