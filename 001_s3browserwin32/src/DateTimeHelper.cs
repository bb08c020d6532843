using System;
using System.Globalization;

public static class DateTimeHelper
{
    private static string DisplayFormat = StringTable.Get(33948);
    private static string UtcFormat = StringTable.Get(33969);
    private static bool HasOffset = false;
    private static DateTime ServerTime = new DateTime();
    private static int HourOffset = 0;
    private static int MinuteOffset = 0;

    /// <summary>
    /// Stores the hour and minute difference between the server clock and the local clock. A string
    /// that fails to parse is logged and leaves the previous offset unchanged.
    /// </summary>
    public static void ParseOffset(string serverTime)
    {
        try
        {
            DateTime now = DateTime.Parse(serverTime);
            DateTime ct = DateTime.Now;
            HasOffset = true;
            ServerTime = now;
            // Hours (a day apart counting as 24) and minutes are subtracted separately. Example:
            // server 10:05 and local 09:55 give +1 hour and -50 minutes.
            HourOffset = (int)(now.Date - ct.Date).TotalHours + now.Hour - ct.Hour;
            MinuteOffset = now.Minute - ct.Minute;
        }
        catch (Exception ex)
        {
            Logger.Instance.LogWarning(StringTable.Get(33860) + ex.ToString());
        }
    }

    /// <summary>
    /// Without a parsed offset the time is returned unchanged.
    /// </summary>
    public static DateTime ApplyOffset(DateTime time)
    {
        if (!HasOffset)
            return time;

        DateTime now = new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, 0).AddHours(HourOffset).AddMinutes(MinuteOffset);

        int hour = now.Hour;
        int minute = now.Minute;

        // The offset is applied with carry across minutes, hours and days, so the shifted hour
        // and minute stay within 0..23 and 0..59.
        if (hour < 0 || hour > 23)
        {
            hour = time.Hour;
            HourOffset = 0;
        }

        if (minute < 0 || minute > 59)
        {
            minute = time.Minute;
            MinuteOffset = 0;
        }

        // The date comes from the shifted input time, and seconds are always
        // zero.
        return new DateTime(now.Year, now.Month, now.Day, hour, minute, 0);
    }

    public static string FormatAsUtc(DateTime time)
    {
        return ApplyOffset(time).ToUniversalTime().ToString(UtcFormat, CultureInfo.InvariantCulture);
    }
    
    public static string FormatCurrentUtc()
    {
        return ApplyOffset(DateTime.Now).ToUniversalTime().ToString(UtcFormat, CultureInfo.InvariantCulture);
    }

    public static string FormatLocalNow()
    {
        return ApplyOffset(DateTime.Now).ToString(DisplayFormat, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Formats the time as given, with no server offset applied.
    /// </summary>
    public static string FormatDisplay(DateTime time)
    {
        return time.ToString(DisplayFormat, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The value is rebuilt with Local kind so ToUniversalTime treats it as local time whatever its
    /// original kind.
    /// </summary>
    public static string FormatLocalAsUtc(DateTime time)
    {
        return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second, time.Millisecond, DateTimeKind.Local).ToUniversalTime().ToString(StringTable.Get(33915), CultureInfo.InvariantCulture);
    }
    
    public static string FormatUtc(DateTime time)
    {
        return time.ToUniversalTime().ToString(StringTable.Get(33940), CultureInfo.InvariantCulture);
    }
}
