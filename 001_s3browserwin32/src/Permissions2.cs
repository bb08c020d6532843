/*
 * Converts permission codes 0 to 4 to and from their names, which are fixed table strings.
 * Anything outside that range is logged as a warning and mapped to a fallback: a fallback name
 * when writing, and code 5 when parsing.
 */
using System;

public static class Permissions2
{
	public static String GetPermissionName(int permission)
	{
		switch (permission)
		{
			case 0:
				return StringTable.a(28324);
			case 1:
				return StringTable.a(28323);
			case 2:
				return StringTable.a(28329);
			case 3:
				return StringTable.a(28368);
			case 4:
				return StringTable.a(28378);
			// Codes outside 0 to 4, such as -1 or 7, log a warning and fall through to the
			// fallback name.
			default:
				Logger.Instance.LogWarning(StringTable.a(28361));
				break;
		}

		return StringTable.a(27195);
	}

	public static int ParsePermission(String value)
	{
		String i = value;

		// Null input and any unmatched name both return 5 after logging the warning text followed
		// by the value.
		if (i == null)
		{
            Logger.Instance.LogWarning(StringTable.a(24858) + value);
			return 5;
		}

		// Matching is exact and case-sensitive. For example, the name GetPermissionName gives for
		// 3 parses back to 3.
		if ((!(i == StringTable.a(28324)) ? 0 : 1) != 0)
		{
			return 0;
		}
		else if ((!(i == StringTable.a(28323)) ? 0 : 1) != 0)
		{
			return 1;
		}
		else if ((!(i == StringTable.a(28329)) ? 0 : 1) != 0)
		{
			return 2;
		}
		else if ((!(i == StringTable.a(28368)) ? 0 : 1) != 0)
		{
			return 3;
		}
		else if (i == StringTable.a(28378))
		{
			return 4;
		}

        Logger.Instance.LogWarning(StringTable.a(24858) + value);
		return 5;
	}
}
