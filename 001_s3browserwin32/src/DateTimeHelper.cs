/*
 * Keeps a clock offset between a server-supplied time string and the local clock, and formats
 * times with string-table patterns for display or for UTC. Most formatters shift the time by that
 * offset first. Until ParseOffset succeeds once, ApplyOffset returns its input unchanged.
 */
using System;
using System.Globalization;

public static class DateTimeHelper
{
    private static string DisplayFormat = StringTable.Get(33948);
    private static string UtcFormat = StringTable.Get(33969);
    private static bool HasOffset = false;
    private static int HourOffset = 0;
    private static int MinuteOffset = 0;

    public static void ParseOffset(string serverTime)
    {
        try
        {
            // A parse failure throws here, before HasOffset or either offset changes. Any earlier
            // offset therefore stays in effect, and the failure is only logged.
            DateTime now = DateTime.Parse(serverTime);
            DateTime ct = DateTime.Now;
            HasOffset = true;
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

    public static DateTime ApplyOffset(DateTime time)
    {
        if (!HasOffset)
            return time;

        // The offset is applied with carry across minutes, hours and days, to the input time with
        // its seconds set to zero.
        return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, 0).AddHours(HourOffset).AddMinutes(MinuteOffset);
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

    public static string FormatDisplay(DateTime time)
    {
        // Unlike FormatAsUtc, FormatCurrentUtc and FormatLocalNow, this method and FormatUtc use
        // the time as given, without the server offset.
        return time.ToString(DisplayFormat, CultureInfo.InvariantCulture);
    }

    public static string FormatLocalAsUtc(DateTime time)
    {
        // The time is rebuilt with DateTimeKind.Local, so ToUniversalTime treats it as local clock
        // time whatever Kind the input had. No offset is applied.
        return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second, time.Millisecond, DateTimeKind.Local).ToUniversalTime().ToString(StringTable.Get(33915), CultureInfo.InvariantCulture);
    }
    
    public static string FormatUtc(DateTime time)
    {
        return time.ToUniversalTime().ToString(StringTable.Get(33940), CultureInfo.InvariantCulture);
    }
}
