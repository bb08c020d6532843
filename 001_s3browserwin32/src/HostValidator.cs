/*
 * Reports whether a host string is an IPv4 or IPv6 literal by parsing it as a Uri behind a
 * string-table prefix. Empty input or any exception yields false.
 */
using System;

public static class HostValidator
{
    public static bool IsIpAddress(string host)
    {
        try
        {
            if (String.IsNullOrEmpty(host))
                return false;

            switch (new Uri(StringTable.Get(33500) + host).HostNameType)
            {
                case UriHostNameType.IPv4:
                case UriHostNameType.IPv6:
                    return true;
                default:
                    return false;
            }
        }
        catch
        {
            return false;
        }
    }
}
