/*
 * Checks a proposed name against length, first and last character, character set and dotted-number
 * rules. It returns 0 when the name passes, or a nonzero code for the first rule it breaks.
 * GetStatusIcon turns each nonzero code into a resource string for display.
 */
using System;

public class HostnameValidator
{
	private static bool IsDigit(char c)
	{
		return '0' <= c && c <= '9';
	}

	private static bool IsLetter(char c)
	{
		return ('a' <= c && c <= 'z') || ('A' <= c && c <= 'Z');
	}

	/// <summary>
	/// The checks run in a fixed order and the first failure wins, so "-ab" returns 2 before the
	/// trailing-hyphen check runs. A null or empty name, or one outside 3 to 63 characters, returns
	/// 3.
	/// </summary>
	public static int ValidateHostname(string name, string region)
	{
		if (!string.IsNullOrEmpty(name))
		{
			if (name.Length >= 3 && name.Length <= 63)
			{
				if (IsLetter(name[0]) || IsDigit(name[0]))
				{
					if (name[name.Length - 1] == '-')
					{
						return 5;
					}
					if (name.Contains(StringTable.a(262)) || name.Contains(StringTable.a(283)))
					{
						return 6;
					}
					// When region equals the provider's k_ value, uppercase letters and '_' are
					// both allowed.
					bool isStandardRegion = AccountStore.SelectedProvider.k_ == region;
					if (name.ToLower() != name && !isStandardRegion)
					{
						return 7;
					}
					bool hasNonNumeric = false;
					int num = 0;
					while (num < name.Length)
					{
						char c = name[num];
						if (IsLetter(c) || c == '-')
						{
							hasNonNumeric = true;
						}
						else if (!IsDigit(c) && c != '.')
						{
							if (!isStandardRegion || c != '_')
							{
								return 1;
							}
						}
						num++;
					}
					if (!hasNonNumeric && name.Split(new char[]
					{
						'.'
					}).Length == 4)
					{
						return 4;
					}
					return 0;
				}
				return 2;
			}
		}
		return 3;
	}

	public static string GetStatusIcon(int code)
	{
		if (1 == code)
		{
			return global::s3browser_win32.Properties.Resources.ag;
		}
		if (6 == code)
		{
			return global::s3browser_win32.Properties.Resources.ah;
		}
		if (5 == code)
		{
			return global::s3browser_win32.Properties.Resources.ai;
		}
		if (4 == code)
		{
			return global::s3browser_win32.Properties.Resources.aj;
		}
		if (2 == code)
		{
			return global::s3browser_win32.Properties.Resources.ak;
		}
		if (3 == code)
		{
			return global::s3browser_win32.Properties.Resources.al;
		}
		if (7 == code)
		{
			return global::s3browser_win32.Properties.Resources.am;
		}
		return null;
	}
}
