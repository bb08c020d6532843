/*
 * Keeps one IdTracker per grantee, holding that grantee's permission values, and converts between
 * this form and an AccessControlList. Both constructors first add empty trackers for the key
 * grantee and three predefined groups; grants are then merged by grantee Identifier. ToConfig
 * flattens the trackers into one grant per permission, while Validate inspects the list stored at
 * construction.
 */
using System.Linq;
using System.Collections.Generic;

public class RuleSet
{
	private AccessControlList acl;

	public void AddRule(Grant a)
	{
		// Only the first tracker with a matching Identifier receives the permission; a grantee
		// seen for the first time gets a new tracker at the end.
		foreach (IdTracker tracker in trackers)
		{
			if (a.Grantee.Identifier == tracker.owner.Identifier)
			{
				tracker.AddId(a.Permission);
				return;
			}
		}

		IdTracker added = new IdTracker(a.Grantee);
		added.AddId(a.Permission);
		trackers.Add(added);
	}

	public void RemoveRule(Grant a)
	{
		foreach (IdTracker tracker in trackers)
		{
			if (a.Grantee.Identifier == tracker.owner.Identifier)
			{
				tracker.ids.Remove(a.Permission);
				break;
			}
		}
	}

	public void RemoveKey(Grantee a)
	{
		foreach (IdTracker tracker in trackers)
		{
			if (a.Identifier == tracker.owner.Identifier)
			{
				// Leaving the loop right after Remove avoids continuing to enumerate a changed
				// List, which would throw.
				trackers.Remove(tracker);
				break;
			}
		}
	}

	public void ClearAll()
	{
		foreach (IdTracker tracker in trackers)
		{
			tracker.ids.Clear();
		}
	}

	private void AddDefaultGrantees()
	{
		trackers.Add(new IdTracker(Key));
		trackers.Add(new IdTracker(new AuthenticatedUsersGrantee()));
		trackers.Add(new IdTracker(new AllUsersGrantee()));
		trackers.Add(new IdTracker(new LogDeliveryGrantee()));
	}

	public Grantee Key = new Grantee();

	/// <summary>
	/// Field initializers run before either constructor body, so this list exists by the time
	/// AddDefaultGrantees fills it.
	/// </summary>
	private List<IdTracker> trackers = new List<IdTracker>();

	public RuleSet(AccessControlList a)
	{
		acl = a;
		Key = a.bza;
		AddDefaultGrantees();

		Grant[] grants = a.bzb;
		for (int i = 0; i < grants.Length; i++)
		{
			AddRule(grants[i]);
		}
	}

	public RuleSet(Grantee a)
	{
		Key = a;
		AddDefaultGrantees();
		// The default trackers hold no permissions yet, so the stored list has no grants and
		// Validate on this object returns null.
		acl = ToConfig();
	}

	public AccessControlList ToConfig()
	{
		AccessControlList result = new AccessControlList();
		result.bza = Key;

		List<Grant> list = new List<Grant>();

		foreach (IdTracker tracker in trackers)
		{
			foreach (int id in tracker.ids)
			{
				list.Add(new Grant(tracker.owner, id));
			}
		}

		result.bzb = list.ToArray();

		return result;
	}

	public NamedItem Validate()
	{
		Grant[] grants = acl.bzb;

		// Example: a single grant for the key grantee with Permission 4 returns the first item. A
		// pair whose GranteeType 2 grant has Permission 0 and whose other grant matches Key with
		// Permission 4 returns the second item. Any other shape gives null.
		if (1 == grants.Length && MatchesKey(grants[0].Grantee) && 4 == grants[0].Permission)
		{
			return new NamedItem(StringTable.a(39051), StringTable.a(39041));
		}

		if (2 != grants.Length)
		{
			return null;
		}

		foreach (Grant grant in grants)
		{
			if (2 == grant.Grantee.GranteeType)
			{
				if (grant.Permission != 0)
				{
					return null;
				}
			}
			else
			{
				if (!MatchesKey(grant.Grantee))
				{
					return null;
				}

				if (4 != grant.Permission)
				{
					return null;
				}
			}
		}

		return new NamedItem(StringTable.a(39051), StringTable.a(39065));
	}

	public string Describe()
	{
		string Columns = string.Empty;
		string Rows = string.Empty;

		foreach (IdTracker tracker in trackers)
		{
			foreach (int id in tracker.ids)
			{
				if (2 == tracker.owner.GranteeType)
				{
					Columns = Columns + PermissionConverter.PermissionName(id) + StringTable.a(39061);
				}

				if (1 == tracker.owner.GranteeType)
				{
					Rows = Rows + PermissionConverter.PermissionName(id) + StringTable.a(39061);
				}
			}
		}

		string result = string.Empty;

		if (!string.IsNullOrEmpty(Columns))
		{
			result = result + StringTable.a(39083) + Columns;
		}

		// The joining string is added only when the GranteeType 2 part exists, so with only type 1
		// permissions the result starts with that part's prefix.
		if (!string.IsNullOrEmpty(result))
		{
			result += StringTable.a(39072);
		}

		if (!string.IsNullOrEmpty(Rows))
		{
			result = result + StringTable.a(39078) + Rows;
		}

		return result;
	}

	public void RemoveEmptyGroups()
	{
		List<IdTracker> removeList = new List<IdTracker>();

		foreach (IdTracker tracker in trackers)
		{
			// Trackers are chosen by owner type alone, whatever their permissions. They are
			// gathered first and removed in a second loop so the list is not changed
			// mid-enumeration.
			if (2 == tracker.owner.GranteeType)
			{
				removeList.Add(tracker);
			}

			if (1 == tracker.owner.GranteeType)
			{
				removeList.Add(tracker);
			}
		}

		foreach (IdTracker tracker in removeList)
		{
			trackers.Remove(tracker);
		}
	}

	public bool MatchesKey(Grantee a)
	{
		return Key.Identifier == a.Identifier;
	}
}
