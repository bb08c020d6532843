/*
 * Hashes the ASCII bytes of a string with MD5 and returns the 16 digest bytes as text, each
 * formatted with one shared format string, or null for null or empty input.
 */
using Newtonsoft.Json;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

public class HashHelper
{
    public static string ComputeMd5Hex(string input)
    { 
        if (string.IsNullOrEmpty(input)) return null;

        byte[] hash;
        byte[] bytes = System.Text.Encoding.ASCII.GetBytes(input);

        hash = MD5.Create().ComputeHash(bytes);
        System.Text.StringBuilder builder = new System.Text.StringBuilder();

        for (int i = 0; i < hash.Length; i++)
        {
            builder.Append(hash[i].ToString(ScriptResources.ads));
        }

        return builder.ToString();
    }
}
