/*
 * Maps fixed keys 0 to 8 to strings: key 0 holds the constructor's message, key 5 an MD5 of the
 * current time, and the rest resource strings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

public class MessageTable
{
    private Dictionary<int, string> pr = new Dictionary<int, string>();

    public MessageTable(string message)
    {
        pr.Add(0, message);
        pr.Add(6, ScriptResources.aim);
        pr.Add(2, ScriptResources.ail);
        pr.Add(3, ScriptResources.ain);
        pr.Add(7, ScriptResources.aik);
        pr.Add(4, ScriptResources.aio);
        pr.Add(8, ScriptResources.ais);
        pr.Add(1, ScriptResources.san);
        pr.Add(5, HashHelper.ComputeMd5Hex(DateTime.Now.ToString()));
    }

    public string GetValue(int key)
    {
        // Keys outside 0 to 8 throw KeyNotFoundException.
        return pr[key];
    }

    public int FindKey(string value)
    {
        foreach (int key in pr.Keys)
        {
            if (value == pr[key]) return key;
        }
        // An unmatched value yields 5, the time-hash key.
        return 5;
    }
}
