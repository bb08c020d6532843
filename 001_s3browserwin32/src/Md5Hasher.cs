/*
 * Returns the MD5 digest of a string's ASCII bytes as text, each byte formatted with a
 * string-table pattern and appended in order. Null or empty input returns null.
 */
using System;
using System.Text;
using System.Security.Cryptography;

public static class Md5Hasher
{
    public static string ComputeMd5Hash(string text)
    {
        if (String.IsNullOrEmpty(text))
            return null;

        MD5 md5Hasher = MD5.Create();
        byte[] buf = Encoding.ASCII.GetBytes(text);
        byte[] lol = md5Hasher.ComputeHash(buf);
        StringBuilder km = new StringBuilder();

        for (int i = 0; i < lol.Length; i++)
            km.Append(lol[i].ToString(StringTable.Get(38952)));

        return km.ToString();
    }
}
