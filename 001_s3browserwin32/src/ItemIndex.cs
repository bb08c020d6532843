/*
 * Groups cache items by the Text of their TextSetting content, so a lookup by that text returns
 * every item that shares it. Items with other content are skipped. Each AddItems call clears the
 * index and rebuilds it, and both methods lock the shared dictionary.
 */
using System.Collections.Generic;

internal static class ItemIndex
{
	public static void AddItems(CacheItem2[] items)
	{
		lock (index)
		{
			index.Clear();

			for (int k = 0; k < items.Length; k ++)
			{
				CacheItem2 item = items[k];

				if (item.Content is TextSetting)
				{
					string key = (item.Content as TextSetting).Text;

					if (index.ContainsKey(key))
					{
						index[key].Add(item);
					}
					else
					{
						List<CacheItem2> list = new List<CacheItem2>();

						list.Add(item);

						index.Add(key, list);
					}
				}
			}
		}
	}

	public static CacheItem2[] GetItems(string key)
	{
		lock (index)
		{
			// Returns a new array copied from the list, or null when the key is absent.
			return (index.ContainsKey(key))
				? index[key].ToArray()
				: null;
		}
	}

	private static Dictionary<string, List<CacheItem2>> index = new Dictionary<string, List<CacheItem2>>();
}
