/*
 * A process-wide logger that buffers entries in memory and flushes them on a background thread.
 * Levels are numbered 0 info, 1 debug, 2 error and 3 warn. Info and Debug pass through a level
 * filter from the settings, while Error and Warn are always queued. Every 900 ms the worker gives
 * a copy of the queue to EntriesWritten subscribers, appends it to a per-day file under
 * LogDirectory and empties the queue. Creating the instance also deletes files in the log folder
 * that are older than seven days.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

public sealed class Logger
{
	public delegate void LogEntriesHandler(LogEntry[] LogEntries);

	public class LogEntry
	{
		public int Level;

		public string Message;

		public LogEntry(int level, string message)
		{
			Level = level;
			Message = message;
		}
	}

	private object fileLock;

	private static volatile Logger instance;

	private static object instanceLock = new object();

	private static string logFilePath = null;

	private List<LogEntry> pending;

	private Thread worker;

	/// <summary>
	/// Creates the folder under AppData on first access, so callers can write into it straight
	/// away.
	/// </summary>
	public static string LogDirectory
	{
		get
		{
			string result = FileSystemPaths.CombinePath(Directories.AppData, StringTable.a(31959));
			if (!FileSystemPaths.DirectoryExists(result))
			{
				FileSystemPaths.EnsureDirectoryExists(result);
			}
			return result;
		}
	}

	public static string LogFilePath
	{
		get
		{
			return logFilePath;
		}
	}

	/// <summary>
	/// Uses a double-checked lock on a volatile field, so only one instance and one worker thread
	/// are ever created.
	/// </summary>
	public static Logger Instance
	{
		get
		{
			if (instance == null)
			{
				lock (instanceLock)
				{
					if (instance == null)
					{
						instance = new Logger();
					}
				}
			}
			return instance;
		}
	}

	public event LogEntriesHandler EntriesWritten;

	private Logger()
	{
		fileLock = new object();
		pending = new List<LogEntry>(1024);
		// The file name is the process name plus a date suffix built from today's year, month and
		// day, giving one file per day.
		logFilePath = Path.Combine(LogDirectory, Path.GetFileName(Process.GetCurrentProcess().ProcessName));
		logFilePath += string.Format(StringTable.a(31978), DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
		try
		{
			string[] files = Directory.GetFiles(LogDirectory);
			for (int i = 0; i < files.Length; i++)
			{
				string file = files[i];
				TimeSpan age = DateTime.Now - new FileInfo(file).LastWriteTime;
				if (age.TotalDays > 7.0)
				{
					File.Delete(file);
				}
			}
		}
		catch
		{
		}
		// A background thread, so it does not keep the process alive on exit.
		worker = new Thread(new ThreadStart(WorkerLoop));
		worker.IsBackground = true;
		worker.Start();
	}

	/// <summary>
	/// Exceptions are reported and the loop carries on, so one bad pass never stops logging.
	/// </summary>
	private void WorkerLoop()
	{
		while (true)
		{
			Thread.Sleep(900);
			try
			{
				if (pending.Count <= 0)
				{
					continue;
				}
				LogEntriesHandler handler = EntriesWritten;
				lock (pending)
				{
					if (handler != null)
					{
						handler(pending.ToArray());
					}
					// Held across the handlers, the write and the clear, so no entry is cleared unwritten.
					WriteToFile();
					pending.Clear();
				}
			}
			catch (Exception ex)
			{
				CrashReporter.LogException(ex);
			}
		}
	}

	/// <summary>
	/// When the file setting is off, this returns without writing, and the worker still clears the
	/// queue, so those entries reach only the event subscribers. The text is built under the
	/// pending lock, which is re-entrant when called from the worker. The append runs under
	/// fileLock, so ReadLog never reads during a write.
	/// </summary>
	private void WriteToFile()
	{
		if (!AppSettings.hc_.s.hb_)
		{
			return;
		}
		try
		{
			StringBuilder stringBuilder = new StringBuilder();
			lock (pending)
			{
				foreach (LogEntry entry in pending)
				{
					stringBuilder.AppendLine(FormatEntry(entry));
				}
			}
			lock (fileLock)
			{
				File.AppendAllText(LogFilePath, stringBuilder.ToString());
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// When setting b is 1, debug entries (level 1) are dropped. When b is 2, only errors and
	/// warnings (2 and 3) are kept, so Info calls are ignored.
	/// </summary>
	private void Add(int level, string message)
	{
		if (AppSettings.hc_.b == 1 && level == 1)
		{
			return;
		}
		if (AppSettings.hc_.b == 2 && level != 2 && level != 3)
		{
			return;
		}
		lock (pending)
		{
			pending.Add(new LogEntry(level, message));
		}
	}

	/// <summary>
	/// Writes the queued entries at once and leaves the queue itself for the worker to clear.
	/// </summary>
	public void Flush()
	{
		WriteToFile();
	}

	public static string LevelName(int level)
	{
		switch (level)
		{
		case 1:
			return StringTable.a(31991);
		case 0:
			return StringTable.a(31989);
		case 2:
			return StringTable.a(31755);
		case 3:
			return StringTable.a(31753);
		// Any level outside 0 to 3 gets the default name.
		default:
			return StringTable.a(31759);
		}
	}

	public static string FormatEntry(LogEntry entry)
	{
		return string.Format(StringTable.a(31757), LevelName(entry.Level), DateTime.Now.ToShortDateString(), DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second, entry.Message);
	}

	public static void OpenLogFile()
	{
		// Opens the file itself if it exists, otherwise the log folder.
		string fileName;
		if (File.Exists(LogFilePath))
		{
			fileName = string.Format(StringTable.a(31776), LogFilePath);
		}
		else
		{
			fileName = LogDirectory;
		}
		Process.Start(StringTable.a(29768), fileName);
	}

	/// <summary>
	/// Returns at most the last 16384 bytes. For example, a 20000-byte file is read from offset
	/// 3616. The file is created if missing, and the read runs under fileLock.
	/// </summary>
	public string ReadLog()
	{
		byte[] bytes = new byte[16384];
		int count;
		lock (fileLock)
		{
			using (FileStream fileStream = File.Open(LogFilePath, FileMode.OpenOrCreate, FileAccess.Read, FileShare.Read))
			{
				if (fileStream.Length > bytes.Length)
				{
					fileStream.Seek(-1 * bytes.Length, SeekOrigin.End);
				}
				count = fileStream.Read(bytes, 0, bytes.Length);
				fileStream.Close();
			}
		}
		return new UTF8Encoding().GetString(bytes, 0, count);
	}

	public void Info(string message)
	{
		Add(0, message);
	}

	public void Error(string message)
	{
		lock (pending)
		{
			pending.Add(new LogEntry(2, message));
		}
	}

	public void Warn(string message)
	{
		lock (pending)
		{
			pending.Add(new LogEntry(3, message));
		}
	}

	public void Debug(string message)
	{
		Add(1, message);
	}

	public void InfoWithArg(string format, string arg)
	{
		Info(string.Format(format, arg));
	}

	public void InfoWithArgs(string format, string arg1, string arg2)
	{
		Info(string.Format(format, arg1, arg2));
	}

	public void InfoWithInt(string format, int arg)
	{
		Info(string.Format(format, arg));
	}

	public void Reserved(string message)
	{
	}
}
