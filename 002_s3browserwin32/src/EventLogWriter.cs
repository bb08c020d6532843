/*
 * Writes an error entry to the Windows event log under a source named after the product,
 * registering that source when it is absent and swallowing any failure, so error paths are not
 * interrupted.
 */
using System.Windows.Forms;
using System.Diagnostics;
using System.Management;
using Microsoft.Win32;
using Ionic.Zip;

public static class EventLogWriter
{
    /// <summary>
    /// Writing error event to the event log
    /// </summary>
    public static void WriteEventLog(string a)
    {
        try
        {

            if (!EventLog.SourceExists(EventLogWriter.EventSourceName))
            {
                EventLog.CreateEventSource(EventLogWriter.EventSourceName, EventLogWriter.EventSourceName);
            }

            if (EventLog.SourceExists(EventLogWriter.EventSourceName))
            {
                EventLog.WriteEntry(EventLogWriter.EventSourceName, a, EventLogEntryType.Error, 0, (short)0);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Reading Endpoints.ProductName here runs the Endpoints static constructor first if it has not
    /// yet run.
    /// </summary>
    public static readonly string EventSourceName = Endpoints.ProductName + StringTable.a(34751);
}
