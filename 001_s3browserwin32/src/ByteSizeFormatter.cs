/*
 * Turns a byte count into short text using 1024-based units. The unit is picked by the largest
 * threshold the size reaches, and an exact-byte suffix can be added.
 */
using System;

public static class ByteSizeFormatter
{
    private static long Kilobyte = 1024L;
    private static long Megabyte = Kilobyte * 1024L;
    private static long Gigabyte = Megabyte * 1024L;
    private static long Terabyte = Gigabyte * 1024L;

    private static float ToKilobytes(long size)
    {
        return (float)size / (float)Kilobyte;
    }

    private static float ToMegabytes(long size)
    {
        return (float)size / (float)Megabyte;
    }

    private static float ToGigabytes(long size)
    {
        return (float)size / (float)Gigabyte;
    }

    private static float ToTerabytes(long size)
    {
        return (float)size / (float)Terabyte;
    }

    public static string FormatByteSize(long size, bool appendExactSize)
    {
        // Holds the scaled text for sizes of one kilobyte or more. Smaller sizes return early, so
        // they never get the exact-byte suffix.
        string function = null;

        if (size < Kilobyte)
            return String.Format(StringTable.Get(33431), size);
        else if (size < Megabyte)
            function = String.Format(StringTable.Get(33433), ToKilobytes(size));
        else if (size < Gigabyte)
            function = String.Format(StringTable.Get(33421), ToMegabytes(size));
        else if (size < Terabyte)
            function = String.Format(StringTable.Get(33457), ToGigabytes(size));
        else
            function = String.Format(StringTable.Get(33445), ToTerabytes(size));
        
        if (appendExactSize)
            return function + String.Format(StringTable.Get(33449), size);

        return function;
    }
}
