using System.Collections.Generic;

/// <summary>
/// Thread-safe list of strings
/// </summary>
public static class SyncStringList
{
    #region Variables
    private static List<string> m_lstValues = new List<string>();
    #endregion

    #region Interface

    /// <summary>
    /// Check whether the list contains a value.
    /// </summary>
    public static bool Contains(string a_strValue)
    {
        lock (m_lstValues)
        {
            return m_lstValues.Contains(a_strValue);
        }
    }

    /// <summary>
    /// Add a value to the list.
    /// </summary>
    public static void Add(string a_strValue)
    {
        /// Check whether the value is already in the list.
        if (true == Contains(a_strValue)) return;

        /// Add the value.
        lock (m_lstValues)
        {
            m_lstValues.Add(a_strValue);
        }
    }

    /// <summary>
    /// Remove a value from the list.
    /// </summary>
    public static void Remove(string a_strValue)
    {
        /// Check whether the value is in the list.
        if (false == Contains(a_strValue)) return;

        /// Remove the value.
        lock (m_lstValues)
        {
            m_lstValues.Remove(a_strValue);
        }
    }
    #endregion
}
