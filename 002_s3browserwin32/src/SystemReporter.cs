/*
 * Builds a plain-text diagnostic report from OS and runtime versions, current-process properties,
 * WMI hardware data, settings, the selected account, stored entries, filters and rules. It can
 * also add recent event-log entries and a listing of log files, and always ends with the tail of
 * the application log. Each Get method fills its own StringBuilder and returns a string.
 * BuildReport calls them in a fixed order, with every call in its own try/catch, so a failing
 * section appends its exception text and the rest of the report still follows. All labels and
 * format strings come from StringTable.a by number.
 */
using System;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Management;
using System.Reflection;
using System.Xml;

public static class SystemReport
{ 
    /// <summary>
    /// The getter has a side effect: each read creates the folder under Logger.LogDirectory if it
    /// is missing, so callers can write to the returned path at once.
    /// </summary>
    static string ReportDirectory { get {

        string df = Logger.LogDirectory + Path.DirectorySeparatorChar + StringTable.a(42141);

        // make sure it exists
        if (!LongPathFileSystem.DirectoryExists(df))
            LongPathFileSystem.EnsureDirectoryExists(df);

        return df;
    } }
    /// <summary>
    /// Year, month and day are format arguments 2 to 4 after the folder and separator, so every
    /// report made on the same calendar day gets the same path. Reading this also runs
    /// ReportDirectory's folder creation.
    /// </summary>
    public static string	DatedReportPath { get { return string.Format(StringTable.a(42153), ReportDirectory, Path.DirectorySeparatorChar, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day); } }

    public static string GetOsInfo()
    {
        StringBuilder w = new StringBuilder();
        w.AppendFormat(StringTable.a(42165), System.Environment.OSVersion, AppStrings.PlatformSuffix);
		// Environment.Version is the common language runtime version, not the OS version printed
		// above.
		w.AppendFormat(StringTable.a(42197), System.Environment.Version);
	    return w.ToString();
    }
    public static string GetProcessInfo()
    {        
        StringBuilder w = new StringBuilder();

        // process info
        PropertyInfo[] propertyInfos = null;
        // Reflects over every public property of the Process type and reads each one from the
        // current process.
        propertyInfos = Process.GetCurrentProcess().GetType().GetProperties();
        for (int i = 0; i < propertyInfos.Length; i++)
            try
            {
                // Skips a property when the next property's name is longer than two characters and
                // ends with the same suffix tested below. Only the suffixed neighbour of such a
                // pair is printed.
                if (i + 1 < propertyInfos.Length && propertyInfos[i + 1].Name.Length > 2)
                    if (propertyInfos[i + 1].Name.EndsWith(StringTable.a(42226)))
                        continue;

                // Any property that throws on read is swallowed by the empty catch at the end of
                // the loop body, so only that one property is left out.
                object value = propertyInfos[i].GetValue(Process.GetCurrentProcess(), null);
                if (value is long)
                    if (propertyInfos[i].Name.EndsWith(StringTable.a(42226)))
                    {
                        // Divides the byte count by 2^20 to get mebibytes. For example, 52428800
                        // becomes 50 followed by the unit text from entry 42231.
                        float l = (long)value / 1048576f;
                        value = l + StringTable.a(42231);
                    }
                // A module is shown as its name and file version, and the thread collection as
                // just its count, instead of their type names.
                if (value is ProcessModule) value = string.Format(StringTable.a(41995), ((ProcessModule)value).ModuleName, ((ProcessModule)value).FileVersionInfo.FileVersion);
                if (value is ProcessThreadCollection) value = ((ProcessThreadCollection)value).Count;
                // Properties whose text is empty are omitted. A null value throws here and is
                // dropped by the catch.
                if (!string.IsNullOrEmpty(value.ToString()))
                    w.AppendFormat(StringTable.a(41985), propertyInfos[i].Name, value);
                if (value is ProcessModuleCollection)
                    foreach (ProcessModule pm in (ProcessModuleCollection)value)
                    {
                        string systemDir = Environment.GetEnvironmentVariable(StringTable.a(42012), EnvironmentVariableTarget.Machine);
                        if (!pm.FileName.StartsWith(systemDir, StringComparison.InvariantCultureIgnoreCase))
                            w.AppendFormat(StringTable.a(42005), pm.FileName, pm.FileVersionInfo.FileVersion);
                    }
            }
            catch { }

        return w.ToString();
    }
    public static string GetHardwareInfo()
    {
        StringBuilder w = new StringBuilder();

        // CPU
        ManagementObjectSearcher mgmt = new ManagementObjectSearcher(StringTable.a(42021));
        // Only the first CPU returned by WMI is described, because of the break. The logical
        // processor count comes from Environment instead.
        w.AppendFormat(StringTable.a(42055), Environment.ProcessorCount);
        foreach (ManagementObject o in mgmt.Get())
            using (o)
            {
                w.AppendFormat(StringTable.a(43907), o.Properties[StringTable.a(37011)].Value.ToString().Trim());
                w.AppendFormat(StringTable.a(42093), o.Properties[StringTable.a(43915)].Value.ToString().Trim());
                break;
            }

        // hard drives
        ManagementObjectSearcher hds = new ManagementObjectSearcher(StringTable.a(43946));
        // Writes two property lines for every drive the query returns. The using disposes each WMI
        // object after it is read.
        foreach (ManagementObject wmi_HD in hds.Get())
            using (wmi_HD)
            {
                w.AppendFormat(StringTable.a(43982), wmi_HD.Properties[StringTable.a(43989)].Value);
                w.AppendFormat(StringTable.a(44030), wmi_HD.Properties[StringTable.a(43782)].Value);
            }

        return w.ToString();
    }
    public static string GetRecentEventLogEntries()
    {
        StringBuilder w = new StringBuilder();

        // logs
        foreach (EventLog el in EventLog.GetEventLogs())
        {
            // Keeps only the two event logs named by table entries 43823 and 43835, plus any log
            // whose name contains the product name.
            if (StringTable.a(43823) != el.Log && StringTable.a(43835) != el.Log && el.Log.Contains(AppStrings.ProductName) == false) continue;
            w.AppendFormat(StringTable.a(43836), el.Log);
            foreach (EventLogEntry entry in el.Entries)
            {
                // Warnings and errors are kept for the whole current calendar month. Information
                // entries are kept only if logged today.
                if (DateTime.Now.Year != entry.TimeGenerated.Year) continue;
                if (DateTime.Now.Month != entry.TimeGenerated.Month) continue;
                if (EventLogEntryType.Information == entry.EntryType)
                    if (DateTime.Now.Day != entry.TimeGenerated.Day) continue;
                // An entry is kept only if its source or its message mentions the product name.
                if (entry.Source.Contains(AppStrings.ProductName) == false)
                    if (entry.Message.Contains(AppStrings.ProductName) == false)
                        continue;
                w.AppendFormat(StringTable.a(43828), entry.EntryType, entry.TimeGenerated, entry.Message.Replace(StringTable.a(34746), StringTable.a(39072)));
            }
            // A blank line follows every selected log, even one with no matching entries.
            w.AppendLine();
        }

        return w.ToString();
    }
    public static string ListReportFiles()
    {
        StringBuilder sb = new StringBuilder();
        // files
        foreach (string x in Directory.GetFiles(Logger.LogDirectory))
            sb.AppendFormat(StringTable.a(43836), x);

        return sb.ToString();
    }
    public static string GetXmlConfigSummary()
    {
        StringBuilder sb = new StringBuilder();
        XmlDocument x = new XmlDocument();
        // Round-trips the settings through their XML form. Each top-level element is reported by
        // its name and its first attribute's value, and elements without attributes are skipped.
        x.LoadXml(AppSettings.Instance.ToXml());
        foreach (XmlNode el in x.DocumentElement.ChildNodes)
        {
            if (StringTable.a(43865) == el.Name) continue;
            if (StringTable.a(43862) == el.Name) continue;
            if (el.Attributes.Count > 0)
                sb.AppendFormat(StringTable.a(41985), el.Name, el.Attributes[0].Value);
        }

        return sb.ToString();
    }
    public static string GetStorageConfig()
    {
        // With no selected account, returns fixed text instead of failing on SelectedAccount.
        if (!AccountManager.HasSelectedAccount) return StringTable.a(43879);
        StringBuilder sb = new StringBuilder();
        // storage
        sb.AppendFormat(StringTable.a(43836), StorageTypeRegistry.GetName(AccountManager.SelectedAccount.StorageType));
        sb.AppendFormat(StringTable.a(43836), AccountManager.SelectedAccount.ApiEndpoint);

        return sb.ToString();
    }
    public static string GetDetailSummary()
    {
        StringBuilder sb = new StringBuilder();

        // endpoints
        foreach (AuthEntry x in ItemStore.Load())
            sb.AppendFormat(StringTable.a(43891), x.Name, x.Label, x.Host, x.Port);

        return sb.ToString();
    }
    public static string GetPatternSummary()
    {
        StringBuilder sb = new StringBuilder();

        // filters
        sb.Append(StringTable.a(43655));
        // The active rule list is printed first and the fallback list second, after the header
        // from 43722. Each line marks IsActive with one of two table strings.
        FileFilter[] activePages = AppRuleStore.Instance.Rules;
        for (int i = 0; i < activePages.Length; i++)
            sb.AppendFormat(StringTable.a(43688), activePages[i].IsActive ? StringTable.a(36476) : StringTable.a(36453), activePages[i].FilterTypeName, activePages[i].ComparisonTypeName, activePages[i].HumanReadablePattern);
        sb.Append(StringTable.a(43722));

        FileFilter[] stagedPages = AppRuleStore.Instance.FallbackRules;
        for (int i = 0; i < stagedPages.Length; i++)
            sb.AppendFormat(StringTable.a(43688), stagedPages[i].IsActive ? StringTable.a(36476) : StringTable.a(36453), stagedPages[i].FilterTypeName, stagedPages[i].ComparisonTypeName, stagedPages[i].HumanReadablePattern);

        return sb.ToString();
    }
    public static string GetRuleSummary()
    {
        StringBuilder sb = new StringBuilder();

        // rules
        ArchiveSettings[] rules = DriverCollector.Load();
        for (int i = 0; i < rules.Length; i++)
            sb.AppendFormat(StringTable.a(43836), rules[i].ToString());

        return sb.ToString();
    }
    public static string GetFullReport()
    {
        // Same as BuildReport with the diagnostic sections turned on.
        return BuildReport(true);
    }
    public static string BuildReport(bool includeDiagnostics)
    {
        StringBuilder x = new StringBuilder();
        try { x.AppendFormat(StringTable.a(43731), SystemReport.GetOsInfo()); } catch (Exception e) { x.Append(e.ToString()); }
        try { x.AppendFormat(StringTable.a(43768), SystemReport.GetProcessInfo()); } catch (Exception e) { x.Append(e.ToString()); }
        try { x.AppendFormat(StringTable.a(43524), SystemReport.GetHardwareInfo()); } catch (Exception e) { x.Append(e.ToString()); }
        try { x.AppendFormat(StringTable.a(43557), SystemReport.GetXmlConfigSummary()); } catch (Exception e) { x.Append(e.ToString()); }
        try { x.AppendFormat(StringTable.a(43572), SystemReport.GetStorageConfig()); } catch (Exception e) { x.Append(e.ToString()); }
        try { x.AppendFormat(StringTable.a(43615), SystemReport.GetDetailSummary()); } catch (Exception e) { x.Append(e.ToString()); }
        try { x.AppendFormat(StringTable.a(43642), SystemReport.GetPatternSummary()); } catch (Exception e) { x.Append(e.ToString()); }
        try { x.AppendFormat(StringTable.a(43402), SystemReport.GetRuleSummary()); } catch (Exception e) { x.Append(e.ToString()); }

        // The event-log and log-file sections appear only when this flag is set.
        if (includeDiagnostics)
        {
            try { x.AppendFormat(StringTable.a(43437), SystemReport.GetRecentEventLogEntries()); } catch (Exception e) { x.Append(e.ToString()); }
            try { x.AppendFormat(StringTable.a(43444), SystemReport.ListReportFiles()); } catch (Exception e) { x.Append(e.ToString()); }
        }

        // The log tail is always the last section, whether or not diagnostics are included.
        try { x.Append(string.Format(StringTable.a(43482), Logger.Instance.ReadLogTail())); } catch (Exception e) { x.Append(e.ToString()); }

        return x.ToString();
    }
}
