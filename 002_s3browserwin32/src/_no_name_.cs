/*
 * Keeps two small lookup tables and an MD5 hex helper. TextTable maps keys 0 to 8 to strings: key
 * 0 is the constructor argument, key 5 is an MD5 hex of the current time's text, and the rest come
 * from StringTable.a. FindKey maps text back to its key. StorageRegistry builds a static map from
 * five StorageType values to display names and reads it under a lock on the dictionary, turning
 * names back into types or into StorageType.Unknown.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using s3browser_win32;

public class TextTable
{
    /// <summary>
    /// Filled once by the constructor with keys 0 through 8 and not changed afterward.
    /// </summary>
    private Dictionary<int, string> entries = new Dictionary<int, string>();

    public TextTable(string text)
    {
        entries.Add(0, text);
        entries.Add(1, StringTable.a(37660));
        entries.Add(2, StringTable.a(37784));
        entries.Add(3, StringTable.a(37714));
        entries.Add(4, StringTable.a(37823));
        // Depends on the clock when the instance is built, so instances made at different moments
        // differ here.
        entries.Add(5, HashHelper.ComputeMd5Hex(DateTime.Now.ToString()));
        entries.Add(6, StringTable.a(37885));
        entries.Add(7, StringTable.a(37683));
        entries.Add(8, StringTable.a(37854));
    }

    public string GetText(int key)
    {
        // Throws KeyNotFoundException for any key outside 0 to 8.
        return entries[key];
    }

    public int FindKey(string text)
    {
        foreach (int key in entries.Keys)
        {
            if (text == entries[key])
            {
                return key;
            }
        }
        // A miss returns 5, the same key as the time hash, so a caller cannot tell a miss from a
        // match on that entry.
        return 5;
    }
}

public class HashHelper
{
    public static string ComputeMd5Hex(string text)
    {
        // Null or empty input gives null rather than a hash.
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }
        MD5 md5 = MD5.Create();
        // Encoding.ASCII turns non-ASCII characters into '?', so such texts can hash alike.
        byte[] input = Encoding.ASCII.GetBytes(text);
        byte[] hash = md5.ComputeHash(input);
        StringBuilder builder = new StringBuilder();
        // MD5 yields 16 bytes, each formatted with the same format string and appended in order.
        for (int i = 0; i < hash.Length; i++)
        {
            builder.Append(hash[i].ToString(StringTable.a(37745)));
        }
        return builder.ToString();
    }
}

public static class StorageRegistry
{
    private static Dictionary<StorageType, string> names;

    static StorageRegistry()
    {
        names = new Dictionary<StorageType, string>();
        lock (names)
        {
            names.Add(StorageType.AmazonS3, StringTable.a(37750));
            names.Add(StorageType.S3Compatible, StringTable.a(37579));
            names.Add(StorageType.AmazonChina, StringTable.a(37508));
            names.Add(StorageType.AmazonGovCloud, StringTable.a(37597));
            names.Add(StorageType.AmazonS3ViaIAMRole, StringTable.a(37545));
        }
    }

    public static StorageType FirstStorageType
    {
        get
        {
            lock (names)
            {
                // The registry always holds five entries, so index 0 exists.
                return StorageTypes[0];
            }
        }
    }

    public static string FirstStorageName
    {
        get
        {
            return GetStorageName(FirstStorageType);
        }
    }

    public static StorageType[] StorageTypes
    {
        get
        {
            lock (names)
            {
                // Each call returns a fresh array, so callers may change it without touching the
                // registry.
                StorageType[] types = new StorageType[names.Count];
                names.Keys.CopyTo(types, 0);
                return types;
            }
        }
    }

    public static string[] StorageNames
    {
        get
        {
            lock (names)
            {
                string[] values = new string[names.Count];
                names.Values.CopyTo(values, 0);
                return values;
            }
        }
    }

    public static string GetStorageName(StorageType type)
    {
        lock (names)
        {
            // Throws for a type that was never registered, such as StorageType.Unknown.
            return names[type];
        }
    }

    public static StorageType GetStorageType(string name)
    {
        lock (names)
        {
            foreach (StorageType type in names.Keys)
            {
                if (name == names[type])
                {
                    return type;
                }
            }
        }
        // Only reached when no registered name matches exactly; the log call runs after the lock
        // is released.
        Logger.Instance.Error(StringTable.a(37626) + name);
        return StorageType.Unknown;
    }
}
