using System.Collections.Generic;

/// <summary>
/// Thread-safe map of strings
/// </summary>
public static class SyncStringMap
{
    #region Variables
    private static Dictionary<string, string> m_dicValues = new Dictionary<string, string>();
    #endregion

    #region Interface
    /// <summary>
    /// Get the value stored for a key, or null
    /// </summary>
    public static string GetValue(string a_strKey)
    {
        lock (m_dicValues)
        {
            // A missing key returns null, the same as a key stored with a null value. A null key
            // throws.
            return m_dicValues.ContainsKey(a_strKey) ? m_dicValues[a_strKey] : null;
        }
    }

    /// <summary>
    /// Set the value for a key
    /// </summary>
    public static void SetValue(string a_strKey, string a_strValue)
    {
        lock (m_dicValues)
        {
            // Setting a value replaces an existing key or adds a new one, so it never throws for
            // duplicates.
            if (m_dicValues.ContainsKey(a_strKey))
            {
                m_dicValues[a_strKey] = a_strValue;
            }
            else
            {
                m_dicValues.Add(a_strKey, a_strValue);
            }
        }
    }

    #endregion
}
