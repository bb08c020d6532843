/*
 * Records unhandled exceptions and sends outgoing web requests through a configured proxy.
 * RegisterHandlers hooks both the WinForms thread exception event and the app-domain unhandled
 * exception event to ReportException. ReportException writes a short report to Logger, writes a
 * longer one with a system report to a timestamped file, and shows the long one to an interactive
 * user. EventLogWriter catches failures of either write. ProxyHelper reads AppSettings on each
 * call to decide whether a request gets a WebProxy and which one.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Threading;
using System.Windows.Forms;

public class CrashReporter
{
	public static string LogDirectory
	{
		get
		{
			// Reading this property creates the folder if it is missing, so LogFilePath can be
			// written to without further checks.
			string string_ = LongPathFileSystem.ResolveRelativePath(Logger.LogDirectory, StringTable.Decode(35536));
			if (!LongPathFileSystem.DirectoryExists(string_))
			{
                LongPathFileSystem.EnsureDirectoryExists(string_);
			}
			return string_;
		}
	}

	public static string LogFilePath
	{
		get
		{
			DateTime now = DateTime.Now;
			// The current local time, down to milliseconds, goes into a decoded pattern to form a
			// new file name on each get.
			return LongPathFileSystem.ResolveRelativePath(CrashReporter.LogDirectory, string.Format(StringTable.Decode(35525), now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second, now.Millisecond));
		}
	}

	public static void RegisterHandlers()
	{
		Application.ThreadException += new ThreadExceptionEventHandler(CrashReporter.OnThreadException);
		AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CrashReporter.OnUnhandledException);
	}

	private static void OnThreadException(object sender, ThreadExceptionEventArgs e)
	{
		CrashReporter.ReportException(e.Exception);
	}

	private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
	{
		CrashReporter.ReportException((Exception)e.ExceptionObject);
	}

	public static void ReportException(Exception exception)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendFormat(StringTable.Decode(35557), exception.Message);
		stringBuilder.AppendFormat(StringTable.Decode(35562), exception.GetType());
		stringBuilder.AppendFormat(StringTable.Decode(36101), AppStrings.ProductName, AppStrings.ProductVersion, AppStrings.PlatformSuffix);
        stringBuilder.AppendFormat(StringTable.Decode(36145), exception.StackTrace);
		if (exception.InnerException != null)
		{
            stringBuilder.AppendFormat(StringTable.Decode(36141), exception.InnerException.ToString());
		}
		try
		{
			// The logger receives the report before the system report is appended; if logging
			// throws, the error goes to the event log and reporting carries on.
			Logger.Instance.LogError(stringBuilder.ToString());
		}
		catch (Exception ex)
		{
            EventLogWriter.WriteEventLog(ex.ToString());
		}
		// Appended only after logging, so just the crash file and the dialog carry the system
		// report.
		stringBuilder.AppendFormat(StringTable.Decode(36164), SystemReport.BuildReport(false));
		try
		{
			System.IO.File.WriteAllText(CrashReporter.LogFilePath, stringBuilder.ToString());
		}
		catch (Exception ex)
		{
            EventLogWriter.WriteEventLog(ex.ToString());
		}
		// Skipped when the process has no interactive session in which a dialog could appear.
		if (Environment.UserInteractive)
		{
			CrashReporter.ShowReport(stringBuilder.ToString());
		}
	}

	private static void ShowReport(string text)
	{
		DialogResult result = DialogResult.Cancel;
		// If the viewer cannot be shown, the report is copied to the clipboard and a message box
		// asks the same OK or Cancel question; only OK hands the text to RawBodyCommand.
		try
		{
			TextViewerDialog form = new TextViewerDialog(text);
			result = form.ShowDialog();
		}
		catch
		{
			ClipboardHelper.CopyToClipboard(text);
			string message = s3browser_win32.Properties.Resources.Text13 + StringTable.Decode(36212) + string.Format(s3browser_win32.Properties.Resources.Text12, StringTable.Decode(36162)) + StringTable.Decode(36193) + string.Format(s3browser_win32.Properties.Resources.Text14, AppStrings.ProductName);
			result = MessageBox.Show(message, StringTable.Decode(36209), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
		}
		if (DialogResult.OK == result)
		{
			new RawBodyCommand(text).Do();
		}
	}
}

public static class EventLogWriter
{
	// Write to event log
	public static void WriteEventLog(string string_)
	{
		// Every failure is swallowed, because this runs inside ReportException's catch blocks. The
		// second SourceExists check makes sure an entry is written only when the source really
		// exists.
		try
		{
			if (!EventLog.SourceExists(EventLogWriter.EventSourceName))
			{
				EventLog.CreateEventSource(EventLogWriter.EventSourceName, EventLogWriter.EventSourceName);
			}
			if (EventLog.SourceExists(EventLogWriter.EventSourceName))
			{
				EventLog.WriteEntry(EventLogWriter.EventSourceName, string_, EventLogEntryType.Error, 0, 0);
			}
		}
		catch
		{
		}
	}
	public static readonly string EventSourceName = AppStrings.ProductName + StringTable.Decode(36194);
}

public static class ProxyHelper
{
	public static void ApplyProxy(System.Net.WebRequest webRequest)
	{
		if (!AppSettings.Instance.Sandboxed.BoolValue) // Do we use a proxy?
		{
			// With the setting off, the request keeps whatever proxy it already had.
			return;
		}
		webRequest.Proxy = ProxyHelper.CreateProxy();
	}

	// Loads web proxy - Will throw an exception of the addresss is not formatted correctly.
	public static System.Net.WebProxy CreateProxy()
	{
		System.Net.WebProxy webProxy = new System.Net.WebProxy(AppSettings.Instance.ProxyHost.Value, AppSettings.Instance.ServerPort.IntValue);

		// Credentials are attached only when this setting is on and ClientId is not empty.
		// ClientId, ClientSecret and Token fill NetworkCredential's user name, password and
		// domain, in that order.
		if (AppSettings.Instance.Silent.BoolValue)
		{
			if (!string.IsNullOrEmpty(AppSettings.Instance.ClientId.Value))
			{
				// Load proxy creds
				webProxy.Credentials = new System.Net.NetworkCredential(AppSettings.Instance.ClientId.Value, AppSettings.Instance.ClientSecret.Value, AppSettings.Instance.Token.Value);
			}
		}
		return webProxy;
	}
}
