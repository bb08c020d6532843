/*
 * Three process-wide static tables, each guarding its own collection by locking on that
 * collection: a list of distinct strings, a string-to-string dictionary and a
 * string-to-ModeSetting dictionary. Lookups of missing entries return false or null instead of
 * throwing, and Set replaces any existing value.
 */
using System.Collections.Generic;
using System;

public static class StringRegistry
{
    static private System.Collections.Generic.List<string> syncList = new System.Collections.Generic.List<string>();
    static public bool Contains(string text)
    {
        lock (syncList)
            return syncList.Contains(text);

    }
    static public void Add(string text)
    {
        // A repeated Add of text already in the list returns here, so a second call adds nothing.
        if (Contains(text)) return;

        lock(syncList)
            syncList.Add(text);
    }
    static public void Remove(string text)
    {
        if (!Contains(text)) return;


        lock (syncList)
            syncList.Remove(text);
    }
}


public static class StringMap
{
    static Dictionary<string, string> resources = new Dictionary<string, string>();
    static public string Get(string outFileName)
    {
        // An unknown key yields null rather than a KeyNotFoundException.
        lock (resources)
            return resources.ContainsKey(outFileName) ? resources[outFileName] : null;
        
    }
    static public void Set(string outFileName, string zipName)
    {
        lock (resources)
        {
            // Set("a","x") followed by Set("a","y") leaves Get("a") returning "y".
            if (resources.ContainsKey(outFileName))
                resources[outFileName] = zipName;
            else
                resources.Add(outFileName, zipName);
        }
    }
}

public static class ObjectMap
{
    static Dictionary<string, ModeSetting> treeNodes = new Dictionary<string, ModeSetting>();
    static public ModeSetting Get(string name)
    {
        lock (treeNodes)
            return treeNodes.ContainsKey(name) ? treeNodes[name] : null;
        
    }
    static public void Set(string name, ModeSetting node)
    {
        lock (treeNodes)
        {
            if (treeNodes.ContainsKey(name))
                treeNodes[name] = node;
            else
                treeNodes.Add(name, node);
        }
    }
}
