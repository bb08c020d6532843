/*
 * Holds string settings in a process-wide in-memory dictionary, locked on the dictionary itself.
 * An empty value counts as absent, both when stored and when looked up.
 */
using System.Collections.Generic;
using System.Threading;

public static class Preferences
{
	private static Dictionary<string, string> values = new Dictionary<string, string>();

	public static string Lookup(string key, string defaultValue)
	{
		Monitor.Enter(values);
		try
		{
			if (values.ContainsKey(key))
			{
				string text = values[key];
				// An empty stored value also falls back to defaultValue.
				if (!string.IsNullOrEmpty(text))
				{
					return text;
				}
			}
			return defaultValue;
		}
		finally
		{
			Monitor.Exit(values);
		}
	}

	public static void Store(string key, string value)
	{
		Monitor.Enter(values);
		try
		{
			// A null or empty key is ignored without error.
			if (string.IsNullOrEmpty(key))
			{
				return;
			}
			// Storing null or empty deletes the key, so Lookup(key, "x") then returns "x".
			if (string.IsNullOrEmpty(value))
			{
				values.Remove(key);
			}
			else if (values.ContainsKey(key))
			{
				values[key] = value;
			}
			else
			{
				values.Add(key, value);
			}
		}
		finally
		{
			Monitor.Exit(values);
		}
	}
}
