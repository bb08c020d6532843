using System.Collections.Generic;

/// <summary>
/// Thread-safe map of cache entries
/// </summary>
public static class SyncObjectMap
{
    #region Variables
    private static Dictionary<string, CacheEntry> m_dicEntries = new Dictionary<string, CacheEntry>();
    #endregion

    #region Interface

    /// <summary>
    /// Get the entry stored for a key, or null
    /// </summary>
    public static CacheEntry GetValue(string a_strKey)
    {
        lock (m_dicEntries)
        {
            // A missing key yields null, so callers cannot tell it from a stored null entry.
            return m_dicEntries.ContainsKey(a_strKey) ? m_dicEntries[a_strKey] : null;
        }
    }

    /// <summary>
    /// Set the entry for a key
    /// </summary>
    public static void SetValue(string a_strKey, CacheEntry a_entry)
    {
        lock (m_dicEntries)
        {
            /// Replace or add the entry.
            if (m_dicEntries.ContainsKey(a_strKey))
            {
                m_dicEntries[a_strKey] = a_entry;
            }
            else
            {
                m_dicEntries.Add(a_strKey, a_entry);
            }
        }
    }
    #endregion
}
