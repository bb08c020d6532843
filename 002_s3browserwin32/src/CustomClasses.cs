/*
 * Helpers for a WinForms client: element edits in a hosted web page, host-string checks, hex and
 * MD5 formatting, help-page launching, background file deletion, taskbar progress, and error
 * dialogs. PendingFileQueue and TransferStatistics keep static state behind locks, so any thread
 * may call them. Transfers should call RecordTransferStart before progress or end updates, because
 * those two only touch entries that start created. A once-per-second UI timer sums those entries
 * into one taskbar percentage, and ResetTransferSamples clears them.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Management;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;
using System.Web;


public class BrowserElementControl : WebBrowser
{
    /// <summary>
    /// Each element method looks the id up in the current Document and, if it is missing, logs an
    /// error and returns without throwing.
    /// </summary>
    public void SetElementText(string id, string text)
    {
        HtmlElement element = Document.GetElementById(id);
        if (null == element)
        {
            Logger.Instance.Error("设置文本出错，控件不存在：" + id);
            return;
        }
        element.InnerText = text;
    }
    public void SetElementAttribute(string id, string value)
    {
        HtmlElement element = Document.GetElementById(id);
        if (null == element)
        {
            Logger.Instance.Error("设置文本出错，控件不存在：" + id);
            return;
        }
        // Formatting with "{0}" turns a null value into an empty string, and the element is then
        // made visible.
        element.SetAttribute("value", String.Format("{0}", value));
        this.SetElementVisible(id, true);
    }
    public void SetElementVisible(string id, bool visible)
    {
        HtmlElement element = Document.GetElementById(id);
        if (null == element)
        {
            Logger.Instance.Error("设置style出错，控件不存在：" + id);
            return;
        }
        // Assigning Style replaces the whole inline style, so any other inline rules on the
        // element are lost.
        element.Style = visible ? "display:block;" : "display:none;";
    }
    public bool IsElementHidden(string id)
    {
        HtmlElement element = Document.GetElementById(id);
        if (null == element)
        {
            Logger.Instance.Error("获取style出错，控件不存在：" + id);
            return false;
        }
        // Only the exact text "display:none;" counts as hidden, ignoring case; a variant such as
        // "display: none" returns false.
        bool hidden = String.Equals("display:none;", element.Style, StringComparison.InvariantCultureIgnoreCase);
        this.SetElementVisible(id, hidden);
        return hidden;
    }
    public BrowserElementControl() { }
}

public static class HostAddressCheck
{
    public static bool IsIpAddress(string host)
    {
        try
        {
            if (String.IsNullOrEmpty(host))
            {
                return false;
            }
            Uri uri = new Uri("http://" + host);
            switch (uri.HostNameType)
            {
                case UriHostNameType.IPv4:
                    return true;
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

public static class ByteArrayExtensions
{
    public static string ToHexString(byte[] bytes)
    {
        // BitConverter yields text such as "0A-FF", so removing the dashes and lowercasing gives
        // "0aff".
        return BitConverter.ToString(bytes).Replace("-", String.Empty).ToLower();
    }
}

public static class HelpLauncher
{
    /// <summary>
    /// Passing a null parent control to Help.ShowHelp opens the URL with no owning window.
    /// </summary>
    public static void ShowHelp(string url)
    {
        Help.ShowHelp(null, url);
    }
    public static void ShowHelpPage(string keyword)
    {
        // The keyword is URL-encoded so spaces and symbols survive inside the path segment.
        HelpLauncher.ShowHelp(String.Format("https://www.reseller.example/search/{0}?type=member", HttpUtility.UrlEncode(keyword)));
    }
    public static void ShowHelpHome()
    {
        ShowHelp(String.Format("https://www.reseller.example/product/{0}", Endpoints.ProductName));
    }
}

public static class Md5Hasher
{
    /// <summary>
    /// Returns null for null or empty input, otherwise 32 lowercase hex characters. Encoding.ASCII
    /// turns non-ASCII characters into '?', so two inputs that differ only in those characters hash
    /// the same.
    /// </summary>
    public static string ComputeMd5Hash(string text)
    {
        if (String.IsNullOrEmpty(text))
        {
            return null;
        }
        MD5 md5 = MD5.Create();
        byte[] bytes = Encoding.ASCII.GetBytes(text);
        byte[] hash = md5.ComputeHash(bytes);
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            builder.Append(hash[i].ToString("x2"));
        }
        return builder.ToString();
    }
}

public static class PendingFileQueue
{
    private static object syncRoot = new object();
    private static Thread worker = null;
    private static List<String> pendingPaths = new List<string>();
    /// <summary>
    /// The first call starts the background worker, and that worker then lives for the whole
    /// process. Duplicate paths are ignored.
    /// </summary>
    public static void EnqueuePath(string path)
    {
        lock (syncRoot)
        {
            if (null == worker)
            {
                worker = new Thread(ProcessQueue);
                worker.IsBackground = true;
                worker.Start();
            }
            if (!pendingPaths.Contains(path))
            {
                pendingPaths.Add(path);
            }
        }
    }
    /// <summary>
    /// Every 500 ms it tries to delete each pending path and drops only the ones that no longer
    /// exist. An IOException leaves the path in the list for the next pass. The lock is held for
    /// the whole pass, so EnqueuePath waits while deletions run.
    /// </summary>
    private static void ProcessQueue()
    {
        List<String> deleted = new List<string>();
        while (true)
        {
            lock (syncRoot)
            {
                if (deleted.Count > 0)
                {
                    deleted.Clear();
                }
                foreach (string path in pendingPaths)
                {
                    try
                    {
                        FileSystemPaths.DeleteFile(path);
                        if (!FileSystemPaths.FileExists(path))
                        {
                            deleted.Add(path);
                        }
                    }
                    catch (IOException)
                    {
                    }
                }
                // Removal happens after the loop because changing the list during foreach would
                // throw.
                foreach (string path in deleted)
                {
                    pendingPaths.Remove(path);
                }
            }
            Thread.Sleep(500);
        }
    }
}

public static class TransferStatistics
{
    private static System.Windows.Forms.Timer refreshTimer = new System.Windows.Forms.Timer();
    private static Dictionary<Int32, long[]> progressByTask = new Dictionary<Int32, long[]>();
    private static EventHandler tickHandler = null;
    /// <summary>
    /// The static constructor runs on first use of the class. A Forms timer raises Tick on the
    /// thread whose message loop it is attached to, so this class should first be used from the UI
    /// thread.
    /// </summary>
    static TransferStatistics()
    {
        refreshTimer.Enabled = true;
        refreshTimer.Interval = 1000;
        // Storing the delegate in tickHandler means Tick only ever gets this one handler instance.
        refreshTimer.Tick += tickHandler == null ? tickHandler = new EventHandler(OnTimerTick) : tickHandler;
    }
    /// <summary>
    /// ICancellable tasks are left out of the totals. Each TaskId gets one two-slot entry: slot 0
    /// starts at zero and slot 1 holds TimeoutTicks. A second start for the same id is ignored.
    /// </summary>
    public static void RecordTransferStart(AsyncOperation task)
    {
        if (task is ICancellable)
        {
            return;
        }
        lock (progressByTask)
        {
            if (!progressByTask.ContainsKey(task.TaskId))
            {
                progressByTask.Add(task.TaskId, new long[2] {
                    0, task.TimeoutTicks
                });
            }
        }
    }
    public static void RecordTransferProgress(AsyncOperation task)
    {
        lock (progressByTask)
        {
            if (progressByTask.ContainsKey(task.TaskId))
            {
                progressByTask[task.TaskId][0] = task.StartTicks;
            }
        }
    }
    public static void RecordTransferEnd(AsyncOperation task)
    {
        lock (progressByTask)
        {
            if (progressByTask.ContainsKey(task.TaskId))
            {
                // Copying TimeoutTicks into slot 0 makes the finished task contribute the same
                // amount to both sums.
                progressByTask[task.TaskId][0] = task.TimeoutTicks;
            }
        }
    }
    public static void ResetTransferSamples()
    {
        lock (progressByTask)
        {
            progressByTask.Clear();
        }
        ClearTaskbarProgress();
    }
    private static IntPtr MainWindowHandle
    {
        get
        {
            return System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
        }
    }
    private static void UpdateProgress()
    {
        // Stopping the timer while the sums are computed keeps a new Tick from arriving during
        // this pass.
        refreshTimer.Stop();
        long total = 0, done = 0;
        lock (progressByTask)
        {
            foreach (Int32 taskId in progressByTask.Keys)
            {
                done += progressByTask[taskId][0];
                total += progressByTask[taskId][1];
            }
        }
        // The percentage is the sum of slot 0 over the sum of slot 1. For example, 300 and 1200
        // give 25. The bar is left unchanged while either sum is zero.
        if (done > 0 && total > 0)
        {
            SetTaskbarProgress((ulong)(done * 100 / total));
        }
        refreshTimer.Start();
    }
    private static void SetTaskbarProgress(ulong percent)
    {
        // Any exception from the native calls is swallowed, so taskbar updates never interrupt a
        // transfer.
        try
        {
            if (NativeFileMethods.x(MainWindowHandle))
            {
                NativeFileMethods.TaskbarProgress.b(MainWindowHandle, percent, 100);
            }
        }
        catch
        {
        }
    }
    private static void ClearTaskbarProgress()
    {
        try
        {
            if (NativeFileMethods.x(MainWindowHandle))
            {
                NativeFileMethods.TaskbarProgress.a(MainWindowHandle, 0);
            }
        }
        catch
        {
        }
    }
    private static void OnTimerTick(object sender, EventArgs e)
    {
        UpdateProgress();
    }
}

public static class TransferErrorReporter
{
    public static void ShowTransferError(AsyncOperation task)
    {
        ShowTransferErrorDetails(task, null, null);
    }
    public static void ShowTransferErrorInLabel(AsyncOperation task, ToolStripStatusLabel statusLabel)
    {
        ShowTransferErrorDetails(task, statusLabel, null);
    }
    /// <summary>
    /// The dialog shows the task's Status, then its error code and message, and then the optional
    /// details text. When a status label is given, its text is also set to the code and message.
    /// </summary>
    public static void ShowTransferErrorDetails(AsyncOperation task, ToolStripStatusLabel statusLabel, string details)
    {
        StringBuilder message = new StringBuilder();
        message.AppendLine("--- 调 用 栈 ---");
        message.AppendLine("------------------------------");
        message.AppendLine(task.Status);
        message.AppendLine("------------------------------");
        message.AppendLine();
        message.AppendLine("--- 附 加 信 息 ---");
        message.AppendLine("------------------------------");
        message.AppendFormat("错误码：{0}，提示：{1}", task.ErrorCode, task.ErrorMessage);
        message.AppendLine("------------------------------");
        message.AppendLine();
        message.AppendLine("--- 处 理 过 程 ---");
        if (!String.IsNullOrEmpty(details))
        {
            message.AppendLine(details);
        }
        MessageBox.Show(message.ToString(), Endpoints.ReportUrl, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        if (null != statusLabel)
        {
            statusLabel.Text = String.Format("错误码：{0}({1})", task.ErrorCode, task.ErrorMessage);
        }
    }
}
