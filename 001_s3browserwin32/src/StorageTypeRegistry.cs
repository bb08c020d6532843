using System;
using System.Collections.Generic;
using s3browser_win32;

/// <summary>
/// Static storage type metadata container
/// </summary>
public static class StorageTypeRegistry
{
    /// <summary>
    /// Contains key/values pairs: key = StorageType, value = short name of storage type
    /// </summary>
    static StorageTypeRegistry() // static constructor
    {
        // Built once by the static constructor; every member locks on this dictionary before
        // reading it.
        st = new Dictionary<StorageType, string>();
        lock (st)
        {
            st.Add(StorageType.AmazonS3, ScriptResources.aia);
            st.Add(StorageType.AmazonGovCloud, ScriptResources.ahz);
            st.Add(StorageType.S3Compatible, ScriptResources.ahw);
            st.Add(StorageType.AmazonChina, ScriptResources.ahv);
            st.Add(StorageType.AmazonS3ViaIAMRole, ScriptResources.ahx);
        }
    }

    /// <summary>
    /// Gets the default storage type (first element of dictionary)
    /// </summary>
    public static StorageType DefaultStorageType
    {
        get
        {
            lock (st)
            {
                // The first key is taken as the default, which relies on Dictionary enumerating in
                // insertion order when no entries are removed.
                return StorageTypes[0];
            }
        }
    }

    /// <summary>
    /// Gets the default name of storage type, for example "Amazon S3"
    /// </summary>
    public static string DefaultStorageName
    {
        get
        {
            return GetName(DefaultStorageType);
        }
    }

    /// <summary>
    /// Dictionary, which contains StorageType as key and short name ase value
    /// </summary>
    private static Dictionary<StorageType, string> st;

    /// <summary>
    /// Gets all storage types
    /// </summary>
    public static StorageType[] StorageTypes
    {
        get
        {
            lock (st)
            {
                StorageType[] rav = new StorageType[st.Count];
                // Returns a copy, so callers cannot change the registry through the array.
                st.Keys.CopyTo(rav, 0);
                return rav;
            }
        }
    }

    public static string[] StorageNames
    {
        get
        {
            lock (st)
            {
                string[] rav = new string[st.Count];
                // Values come in the same order as StorageTypes, so matching indexes pair a type
                // with its name.
                st.Values.CopyTo(rav, 0);
                return rav;
            }
        }
    }

    /// <summary>
    /// Return formatted storage name
    /// </summary>
    /// <param name="type">StorageType</param>
    /// <returns>formatted storage name</returns>
    public static string GetName(StorageType type)
    {
        string sn;

        lock (st)
        {
            // Throws KeyNotFoundException for a type with no entry, such as Unknown.
            sn = st[type];
        }

        return sn;
    }

    /// <summary>
    /// Return storage type by storage name
    /// </summary>
    /// <param name="name">short storage name</param>
    /// <returns>StorageType or StorageType.Unknown if unknown name</returns>
    public static StorageType GetStorageType(string name)
    {
        // To make the code thread safe we put here a lock object.
        Dictionary<StorageType, string> lstm = st;

        // Only one thread can execute this block of code at once now.
        lock (lstm)
        {
            foreach (StorageType type in st.Keys)
            {
                // The name must match exactly, including case.
                if (name == st[type]) return type;
            }
        }

        // Logged outside the lock so that logging does not hold it.
        Logger.Instance.LogWarning(ScriptResources.ahy + name);
        return StorageType.Unknown;
    }
}
