/*
 * Converts bytes to lowercase hex by removing a separator from BitConverter.ToString output.
 */
using System;

public static class HexConverter
{
    public static string ToHexString(byte[] data)
    {
        return BitConverter.ToString(data).Replace(StringTable.Get(33476), String.Empty).ToLower();
    }
}
