/*
 * Groups resources by the text of their LocalizedString content so Find can look them up by that
 * text. Both methods lock the dictionary, so a lookup never sees a half-built index.
 */
using System.Collections.Generic;

internal static class TagIndex
{
    private static Dictionary<string, List<Resource>> index = new Dictionary<string, List<Resource>>();

    public static void Rebuild(Resource[] resources)
    {
        lock (index)
        {
            index.Clear();
            for (int i = 0; i < resources.Length; i++)
            {
                Resource resource = resources[i];
                // Resources whose content is not a LocalizedString are left out, and resources
                // sharing a text share one list in input order.
                LocalizedString title = resource.Content as LocalizedString;
                if (title == null)
                {
                    continue;
                }
                string key = title.Text;
                if (index.ContainsKey(key))
                {
                    index[key].Add(resource);
                }
                else
                {
                    List<Resource> list = new List<Resource>();
                    list.Add(resource);
                    index.Add(key, list);
                }
            }
        }
    }

    public static Resource[] Find(string key)
    {
        lock (index)
        {
            // Returns a copy of the list, or null when the key is absent.
            return index.ContainsKey(key) ? index[key].ToArray() : null;
        }
    }
}
