/*
 * Manages entries in the shared ItemStore list. An entry belongs to a store when its label equals
 * a fixed string-table value and its address name and title match the store's cookie name and
 * domain. Every call reloads the whole list.
 */
using System;
using System.Collections.Generic;

public class StoreBase
{
	protected string cookieName;
	protected string cookieDomain;

	private AuthEntry FindEntry(string key)
	{
		AuthEntry[] entries = ItemStore.Load();

		for (int i = 0; i < entries.Length; i ++)
		{
			AuthEntry entry = entries[i];

			// The entry's name works as a wildcard pattern against the key, so one stored entry
			// can match many keys, and the first match wins.
			if (new WildcardRegex(entry.Name).IsMatch(key) 
				&& 
				entry.Label == StringTable.a(34000) 
				&& 
				entry.Address.Name == cookieName 
				&& 
				entry.Address.Title == cookieDomain)
			{
				return entry;
			}
		}

		return null;
	}

	public bool HasEntry(string key)
	{
		return this.FindEntry(key) != null;
	}

	public void UpdateEntry(string key, bool enabled)
	{
		AuthEntry existing = this.FindEntry(key);

		List<AuthEntry> entries = new List<AuthEntry>(ItemStore.Load());

		if (enabled)
		{
			if (existing != null)
			{
				// When the store already agrees with the requested state, the method returns
				// without saving.
				return;
			}

			entries.Add(new AuthEntry(key, StringTable.a(34000), cookieName, cookieDomain));
		}
		else
		{
			if (existing == null)
			{
				return;
			}

			entries.Remove(existing);
		}

		ItemStore.Save(entries.ToArray());
	}

	/// <summary>
	/// Matches names exactly and ignores label and address, so it can remove entries of any store.
	/// Errors are logged as warnings.
	/// </summary>
	public static void RemoveEntries(string key)
	{
		try
		{
			List<AuthEntry> entries = new List<AuthEntry>(ItemStore.Load());

			AuthEntry[] stored = ItemStore.Load();

			for (int i = 0; i < stored.Length; i ++)
			{
				AuthEntry entry = stored[i];

				if (entry.Name == key)
				{
					entries.Remove(entry);
				}
			}

			ItemStore.Save(entries.ToArray());
		}
		catch (Exception ex)
		{
			Logger.Instance.LogWarning(StringTable.a(34002) + ex);
		}
	}
}
