/*
 * Routes exceptions from the Windows Forms UI thread and from the AppDomain into LogException.
 * LogException builds a text report and gives a shorter form of it to Logger. It then appends a
 * system report, writes everything to a timestamped file, and shows the report to a present user,
 * who can send it through PayloadPoster by answering OK. When logging or the file write fails, the
 * error goes to the Windows event log instead.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Management;
using Microsoft.Win32;

public class CrashReporter
{
    public static string LogFolder
    {
        get
        {
            // Each read recomputes this folder under Logger.EntriesWritten and creates it if it is
            // missing, so callers can write into it at once.
            string path = FileSystemPaths.CombinePath(Logger.EntriesWritten, StringTable.a(32777));

            if (!FileSystemPaths.DirectoryExists(path))
            {
                FileSystemPaths.EnsureDirectoryExists(path);
            }

            return path;
        }
    }

    public static string LogFilePath
    {
        get
        {
            DateTime dt = DateTime.Now;
            // DateTime.Now is read on every access, so each call builds a name from the current
            // time's seven fields.
            return FileSystemPaths.CombinePath(LogFolder, String.Format(StringTable.a(32774), dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, dt.Millisecond));
        }
    }

    public static void RegisterHandlers()
    {
        Application.ThreadException += new ThreadExceptionEventHandler(OnThreadException);
        AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);
    }

    private static void OnThreadException(object sender, ThreadExceptionEventArgs t)
    {
        LogException(t.Exception);

    }

    private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs t)
    {
        LogException((Exception)t.ExceptionObject);

    }

    public static void LogException(Exception ex)
    {
        System.Text.StringBuilder text = new System.Text.StringBuilder();

        text.AppendFormat(StringTable.a(32859), Endpoints.ProductName, Endpoints.ClientId, Endpoints.LanguageSuffix);
        text.AppendFormat(StringTable.a(32879), ex.GetType());
        text.AppendFormat(StringTable.a(32806), ex.Message);
        text.AppendFormat(StringTable.a(32823), ex.StackTrace);
        if (ex.InnerException != null)
        {
            text.AppendFormat(StringTable.a(32894), ex.InnerException.ToString());
        }

        try
        {
            // The log entry gets the text before the system report is appended below, so only the
            // file and the dialog carry that report.
            Logger.Instance.Warn(text.ToString());
        }
        catch (Exception f)
        {
            EventLogWriter.WriteEventLog(f.ToString());
        }

        text.AppendFormat(StringTable.a(34693), SystemReporter.BuildReport(false));

        try
        {
            string path = LogFilePath;
            File.WriteAllText(path, text.ToString());

        }
        catch (Exception f)
        {
            EventLogWriter.WriteEventLog(f.ToString());
        }

        // This is false in services and other non-interactive sessions, where nobody could answer
        // a modal dialog.
        if (Environment.UserInteractive)
        {
            ShowErrorDialog(text.ToString());
        }
    }

    private static void ShowErrorDialog(string a)
    {
        // Cancel is the default, so the report is posted only on an explicit OK from either the
        // viewer or the fallback message box.
        DialogResult result = DialogResult.Cancel;

        try
        {
            TextViewerDialog textform = new TextViewerDialog(a.ToString());
            result = textform.ShowDialog();
        }
        catch
        {
            // Reached if building or showing the viewer throws: the report goes to the clipboard,
            // and a message box assembled from resource strings takes the viewer's place.
            ClipboardHelper.CopyToClipboard(a.ToString());

            string path = s3browser_win32.Properties.Resources.cg;
            path += StringTable.a(34725);
            path += String.Format(s3browser_win32.Properties.Resources.cf, StringTable.a(34719));
            path += StringTable.a(34746);
            path += String.Format(s3browser_win32.Properties.Resources.ch, Endpoints.ProductName);

            result = MessageBox.Show(path, StringTable.a(34709), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
        }

        if (result == DialogResult.OK)
        {
            new PayloadPoster(a.ToString()).Execute();
        }
    }
}
