/// <summary>
/// Buffers log messages in memory and drains them on a background thread. Every 900 ms the thread
/// hands the batch to EntriesLogged subscribers, appends it to a per-day log file and clears the
/// buffer. The singleton is created lazily with double-checked locking. Construction fixes the file
/// path, deletes log files older than seven days and starts the worker. The entries list doubles as
/// the lock for adding, formatting and draining, while fileLock serializes appends with
/// ReadLogTail. LogInfo and LogDebug pass through the mode filter in Write, but LogWarning and
/// LogError add entries directly.
/// </summary>
public sealed class Logger
{
    /// <summary>
    /// A message paired with a numeric level; LevelName turns levels 0 to 3 into display names, and
    /// the entry carries no timestamp of its own.
    /// </summary>
    public class LogEntry
    {
        public int Level;

        public string Message;

        public LogEntry(int level, string message)
        {
            this.Level = level;
            this.Message = message;
        }
    }

    public delegate void LogEntriesHandler(Logger.LogEntry[] entries);

    /// <summary>
    /// Subscriptions use MethodImplOptions.Synchronized, which locks on this Logger instance during
    /// add and remove.
    /// </summary>
    private Logger.LogEntriesHandler entriesHandler;

    private object fileLock;

    private static object syncRoot = new object();

    private static string logFilePath = null;

    /// <summary>
    /// Volatile so the unlocked first check in Instance does not observe a partly constructed
    /// object.
    /// </summary>
    private static volatile Logger instance;

    private System.Collections.Generic.List<Logger.LogEntry> entries;

    private System.Threading.Thread workerThread;

    public event Logger.LogEntriesHandler EntriesLogged
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        add
        {
            entriesHandler += value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        remove
        {
            entriesHandler -= value;
        }
    }

    public static string LogDirectory
    {
        get
        {
            // The directory is resolved under the settings folder and created if missing on every
            // access, so each read of LogDirectory may touch the disk.
            string path = LongPathFileSystem.ResolveRelativePath(XmlSettingsBase.SettingsFolder, StringTable.a(30346));
            if (!LongPathFileSystem.DirectoryExists(path))
            {
                LongPathFileSystem.EnsureDirectoryExists(path);
            }
            return path;
        }
    }

    public static string LogFilePath
    {
        get
        {
            return logFilePath;
        }
    }

    public static Logger Instance
    {
        get
        {
            if (instance == null)
            {
                object obj;
                System.Threading.Monitor.Enter(obj = syncRoot);
                try
                {
                    // The second check inside the lock ensures only one constructor runs when
                    // threads race past the first check.
                    if (instance == null)
                    {
                        instance = new Logger();
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(obj);
                }
            }
            return instance;
        }
    }

    private Logger()
    {
        fileLock = new object();
        entries = new System.Collections.Generic.List<Logger.LogEntry>(1024);
        logFilePath = System.IO.Path.Combine(Logger.LogDirectory, System.IO.Path.GetFileName(System.Diagnostics.Process.GetCurrentProcess().ProcessName));
        // The date is taken once at construction, so a process running past midnight keeps
        // appending to the first day's file.
        logFilePath += string.Format(StringTable.a(30385), System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
        try
        {
            // Any exception, such as a locked file, ends the sweep silently, and the remaining
            // files are not examined.
            string[] files = System.IO.Directory.GetFiles(Logger.LogDirectory);
            for (int i = 0; i < files.Length; i++)
            {
                string file = files[i];
                System.TimeSpan age = System.DateTime.Now - new System.IO.FileInfo(file).LastWriteTime;
                if (age.TotalDays > 7.0)
                {
                    System.IO.File.Delete(file);
                }
            }
        }
        catch
        {
        }
        workerThread = new System.Threading.Thread(new System.Threading.ThreadStart(this.ProcessQueue));
        // As a background thread it does not keep the process alive, so entries still buffered at
        // exit reach the file only if Flush runs first.
        workerThread.IsBackground = true;
        workerThread.Start();
    }

    private void ProcessQueue()
    {
        for (;;)
        {
            // Sleeping before each pass batches up to roughly 900 ms of entries per delivery.
            System.Threading.Thread.Sleep(900);
            try
            {
                // An empty buffer skips the pass without taking the lock.
                if (entries.Count <= 0)
                {
                    continue;
                }
                System.Collections.Generic.List<Logger.LogEntry> obj;
                System.Threading.Monitor.Enter(obj = this.entries);
                try
                {
                    if (this.entriesHandler != null)
                    {
                        // Handlers receive an array copy and run on this worker thread, so
                        // subscribers that touch WinForms controls must marshal to the UI thread.
                        this.entriesHandler.Invoke(this.entries.ToArray());
                    }
                    // The entries lock is held across the handlers, this write and the Clear
                    // below, so every cleared entry has reached handlers and the file.
                    this.WriteToFile();
                    this.entries.Clear();
                }
                finally
                {
                    System.Threading.Monitor.Exit(obj);
                }
            }
            catch (System.Exception ex)
            {
                // If a handler throws, the write and Clear are skipped, so the same entries are
                // delivered again on the next pass.
                CrashReporter.ReportException(ex);
            }
        }
    }

    private void WriteToFile()
    {
        // With logging disabled nothing is written, yet ProcessQueue still clears the buffer, so
        // those entries never reach the file.
        if (!AppSettings.Instance.Enabled.BoolValue)
        {
            return;
        }
        try
        {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            System.Collections.Generic.List<Logger.LogEntry> obj;
            // The text is built under the entries lock, but the disk write happens afterwards
            // under a separate fileLock; the worker holds the entries lock for its whole pass, so
            // logging callers wait for that pass's file I/O.
            System.Threading.Monitor.Enter(obj = this.entries);
            try
            {
                foreach (Logger.LogEntry entry in this.entries)
                {
                    // FormatEntry stamps the time at formatting, so a line can show a time up to
                    // about 900 ms later than the call that logged it.
                    stringBuilder.AppendLine(Logger.FormatEntry(entry));
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(obj);
            }
            object obj2;
            System.Threading.Monitor.Enter(obj2 = this.fileLock);
            try
            {
                // AppendAllText creates the file if it is missing; any I/O failure is swallowed by
                // the outer catch.
                System.IO.File.AppendAllText(Logger.LogFilePath, stringBuilder.ToString());
            }
            finally
            {
                System.Threading.Monitor.Exit(obj2);
            }
        }
        catch
        {
        }
    }

    private void Write(int level, string message)
    {
        // Mode 1 drops debug (level 1). Mode 2 keeps only levels 2 and 3, and since only LogInfo
        // (0) and LogDebug (1) call Write, it drops everything arriving here. Other modes keep all
        // entries.
        if (1 == AppSettings.Instance.Mode && 1 == level)
        {
            return;
        }
        if (2 == AppSettings.Instance.Mode && 2 != level && 3 != level)
        {
            return;
        }
        System.Collections.Generic.List<Logger.LogEntry> obj;
        System.Threading.Monitor.Enter(obj = this.entries);
        try
        {
            this.entries.Add(new Logger.LogEntry(level, message));
        }
        finally
        {
            System.Threading.Monitor.Exit(obj);
        }
    }

    public void Flush()
    {
        // Writes the current buffer without notifying handlers or clearing it.
        this.WriteToFile();
    }

    public static string LevelName(int level)
    {
        // Levels 0 to 3 each have their own name; any other value gets a default name.
        switch (level)
        {
            case 1:
                return StringTable.a(30378);
            case 0:
                return StringTable.a(30420);
            case 2:
                return StringTable.a(30422);
            case 3:
                return StringTable.a(30416);
            default:
                return StringTable.a(30418);
        }
    }

    public static string FormatEntry(Logger.LogEntry entry)
    {
        string format = StringTable.a(30428);
        object[] array = new object[6];
        array[0] = Logger.LevelName(entry.Level);
        array[1] = System.DateTime.Now.ToShortDateString();
        array[2] = System.DateTime.Now.Hour;
        array[3] = System.DateTime.Now.Minute;
        array[4] = System.DateTime.Now.Second;
        array[5] = entry.Message;
        return string.Format(format, array);
    }

    public static void OpenLogFile()
    {
        // Opens the log file if it exists, otherwise the log directory, by starting an external
        // program named in the string table.
        string arguments = System.IO.File.Exists(Logger.LogFilePath) ? string.Format(StringTable.a(30459), Logger.LogFilePath) : Logger.LogDirectory;
        System.Diagnostics.Process.Start(StringTable.a(28947), arguments);
    }

    public string ReadLogTail()
    {
        // Returns at most the last 16384 bytes. The cut can land inside a multi-byte UTF-8
        // character; when the file is shorter only the bytes actually read are decoded.
        byte[] array = new byte[16384];
        int count = 0;
        object obj;
        System.Threading.Monitor.Enter(obj = this.fileLock);
        try
        {
            // OpenOrCreate leaves an empty file if none exists, so a missing log reads as empty
            // text. Holding fileLock keeps an append from running during the read.
            System.IO.FileStream fileStream = System.IO.File.Open(Logger.LogFilePath, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Read, System.IO.FileShare.Read);
            try
            {
                // For a 40000-byte file the stream seeks to offset 23616 and reads the final 16384
                // bytes.
                if (fileStream.Length > (long)array.Length)
                {
                    fileStream.Seek((long)(-1 * array.Length), System.IO.SeekOrigin.End);
                }
                count = fileStream.Read(array, 0, array.Length);
                fileStream.Close();
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Dispose();
                }
            }
        }
        finally
        {
            System.Threading.Monitor.Exit(obj);
        }
        return new System.Text.UTF8Encoding().GetString(array, 0, count);
    }

    public void LogInfo(string message)
    {
        this.Write(0, message);
    }

    public void LogWarning(string message)
    {
        System.Collections.Generic.List<Logger.LogEntry> obj;
        System.Threading.Monitor.Enter(obj = this.entries);
        try
        {
            this.entries.Add(new Logger.LogEntry(2, message));
        }
        finally
        {
            System.Threading.Monitor.Exit(obj);
        }
    }

    public void LogError(string message)
    {
        System.Collections.Generic.List<Logger.LogEntry> obj;
        System.Threading.Monitor.Enter(obj = this.entries);
        try
        {
            this.entries.Add(new Logger.LogEntry(3, message));
        }
        finally
        {
            System.Threading.Monitor.Exit(obj);
        }
    }

    public void LogDebug(string message)
    {
        this.Write(1, message);
    }

    public void LogWithArg(string format, string arg)
    {
        // These helpers format their arguments and then log at level 0, so Write's mode filter
        // applies to them.
        this.LogInfo(string.Format(format, arg));
    }

    public void LogWithArgs(string format, string arg1, string arg2)
    {
        this.LogInfo(string.Format(format, arg1, arg2));
    }

    public void ErrorReporter(string format, int arg)
    {
        this.LogInfo(string.Format(format, arg));
    }

    public void Reserved(string message)
    {
    }
}
