/*
 * Checks a proposed bucket-style hostname against a fixed series of rules and returns a numeric
 * code, where 0 means valid and each other code names the first rule that failed; GetErrorMessage
 * turns that code into a resource message. Uppercase letters and underscores are accepted only
 * when the given region equals the selected account's default region code.
 */
using System;

public class HostnameValidator
{
    /// <summary>
    /// Accepts only the ASCII digits '0' through '9', so other Unicode digits fail.
    /// </summary>
    private static bool IsDigit(char value)
    {
        return value >= 48 && value <= 57;
    }

    /// <summary>
    /// Accepts only ASCII 'a'–'z' and 'A'–'Z'; accented or other Unicode letters are rejected.
    /// </summary>
    private static bool IsLetter(char value)
    {
        return value >= 97 && value <= 122 || value >= 65 && value <= 90;
    }

    /// <summary>
    /// Checks run in a fixed order and the first failure decides the code, so a name breaking
    /// several rules reports only the earliest one.
    /// </summary>
    public static int ValidateHostname(string name, string region)
    {
        bool allowLegacyChars = AccountManager.SelectedAccount.DefaultRegionCode == region;
        if (string.IsNullOrEmpty(name))
        {
            return 3;
        }

        if (name.Length < 3 || name.Length > 63)
        {
            return 3;
        }

        if (!HostnameValidator.IsLetter(name[0]) && !HostnameValidator.IsDigit(name[0]))
        {
            return 2;
        }

        if (name[name.Length - 1] == '-')
        {
            return 5;
        }

        if (name.Contains(StringTable.a(3013)) || name.Contains(StringTable.a(3014)))
        {
            return 6;
        }

        // Uppercase is the only thing this catches; the later loop accepts both cases.
        if (name.ToLower() != name && !allowLegacyChars)
        {
            return 7;
        }

        bool hasNonNumeric = false;
        int dotCount = 0;
        char[] chars = name.ToCharArray();
        for (int index = 0; index < chars.Length; index++)
        {
            char current = chars[index];
            if (HostnameValidator.IsLetter(current))
            {
                hasNonNumeric = true;
                continue;
            }

            if (HostnameValidator.IsDigit(current))
            {
                continue;
            }

            if (current == '.')
            {
                dotCount++;
                continue;
            }

            if (current == '-')
            {
                hasNonNumeric = true;
                continue;
            }

            // Any other character, including '_' outside the default region, fails with 1.
            if (!allowLegacyChars || current != '_')
            {
                return 1;
            }
        }

        if (!hasNonNumeric && dotCount == 3)
        {
            return 4;
        }

        return 0;
    }

    /// <summary>
    /// Code 0 and any unknown code return null.
    /// </summary>
    public static string GetErrorMessage(int code)
    {
        switch (code)
        {
            case 1:
                return s3browser_win32.Properties.Resources.Text3;
            case 6:
                return s3browser_win32.Properties.Resources.Text4;
            case 5:
                return s3browser_win32.Properties.Resources.Text5;
            case 4:
                return s3browser_win32.Properties.Resources.Text6;
            case 2:
                return s3browser_win32.Properties.Resources.Text7;
            case 3:
                return s3browser_win32.Properties.Resources.Text8;
            case 7:
                return s3browser_win32.Properties.Resources.Text9;
            default:
                return null;
        }
    }
}
