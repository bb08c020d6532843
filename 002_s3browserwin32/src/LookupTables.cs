/*
 * Three shared static tables map string keys to integers; each stays null until assigned.
 */
using System.Collections.Generic;
using Microsoft.Win32;
using s3browser_win32.Properties;

internal sealed class LookupTables {
	internal static Dictionary<string, int> CodeIndex;
	internal static Dictionary<string, int> DataIndex;
	internal static Dictionary<string, int> EntryIndex;
}
