/*
 * Runs a command-line copy from the arguments `account[:password] sourcePath target`. It first
 * selects a stored account by label and stops if its credentials cannot be decrypted. It then
 * splits the source into a directory and a file mask and starts copying the matching entries with
 * credentials built from the target argument. Logger output and the overwrite prompt from
 * FileFilter2 share the console through one mutex. Main polls until any MessageRaised event
 * arrives, then stops transfers and lists the operations collected from TaskStarted. It returns 31
 * for bad usage, undecryptable credentials or any collected operation, and 0 otherwise.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

/// <summary>
/// All state is static and is set up by the static constructor before Main runs.
/// </summary>
internal sealed class Program
{
    /// <summary>
    /// Captured at type initialisation; used for log levels other than 2 and 3, and restored before
    /// Main returns.
    /// </summary>
    private static ConsoleColor defaultColor;
    private static readonly string usageText;
    /// <summary>
    /// Held by WriteLogEntries for each entry and by ResolvePath for a whole prompt, so their
    /// console output never interleaves.
    /// </summary>
    private static Mutex consoleMutex;
    private static Logger.LogEntriesHandler logEntriesHandler;

    private static int Main(string[] args)
    {
        // Only the first three arguments are used; any extra ones are logged but otherwise
        // ignored.
        if (args.Length < 3)
        {
            Console.WriteLine(usageText);
            // 31 is the exit code for every failure path in Main.
            return 31;
        }

        Logger logger = Logger.Instance;
        if (logEntriesHandler == null)
        {
            logEntriesHandler = new Logger.LogEntriesHandler(WriteLogEntries);
        }
        logger.EntriesLogged += logEntriesHandler;

        string machineInfo = null;
        try
        {
            // If reading the machine or user name throws, a fixed fallback text is logged instead.
            machineInfo = string.Format(StringTable.Get(119916), (object)Environment.MachineName, (object)Environment.UserName);
        }
        catch
        {
            machineInfo = StringTable.Get(41505);
        }

        Logger.Instance.LogWithArgs(StringTable.Get(119956), AppStrings.DetailsText, machineInfo);
        string argumentsText = StringTable.Get(119989);
        for (int index = 0; index < args.Length; index++)
        {
            // Only the first argument can carry a password, so only it is masked; "work:secret" is
            // logged as "work:*****".
            string argument = index == 0 ? HidePassword(args[index]) : args[index];
            argumentsText += StringTable.Get(37499) + argument;
        }
        Logger.Instance.LogInfo(argumentsText);

        // Subscribed before copying starts, so every conflict raised during the copy reaches the
        // console prompt.
        FileFilter2.Resolving += new FileFilter2.PathResolver(ResolvePath);

        string accountName = null;
        string masterPassword = null;
        // "work:secret" gives account "work" and password "secret"; "work" alone gives password
        // null.
        ParseAccountArgument(args[0], out accountName, out masterPassword);

        // Labels are compared exactly and the first match is used; with no match SelectedAccount
        // is left unchanged and the decrypt check below decides.
        StorageProvider[] accounts = AccountManager.Accounts;
        for (int index = 0; index < accounts.Length; index++)
        {
            StorageProvider account = accounts[index];
            if (accountName == account.AccountLabel)
            {
                AccountManager.SelectedAccount = account;
                AccountManager.SelectedAccount.MasterKey = masterPassword;
                break;
            }
        }

        if (!AccountManager.CanDecryptCredentials())
        {
            Logger.Instance.LogError(StringTable.Get(119993));
            return 31;
        }

        // All trailing separators are removed so that "C:\data\" is seen as directory "C:\data",
        // and LastIndexOf finds the real split.
        string sourcePath = args[1].TrimEnd(new char[] { Path.DirectorySeparatorChar });
        string directory = null;
        string fileMask = null;
        if (LongPathFileSystem.IsDirectory(sourcePath))
        {
            directory = sourcePath;
            fileMask = StringTable.Get(34000);
        }
        else
        {
            int separatorIndex = sourcePath.LastIndexOf(Path.DirectorySeparatorChar);
            // "C:\data\*.txt" splits into "C:\data" and "*.txt"; with no separator, or one at
            // index 0 or 1, the whole path becomes the mask under the fixed default directory.
            if (separatorIndex > 1)
            {
                directory = sourcePath.Substring(0, separatorIndex);
                fileMask = sourcePath.Substring(separatorIndex + 1);
            }
            else
            {
                directory = StringTable.Get(32880);
                fileMask = sourcePath;
            }
        }

        Credential target = new Credential(args[2]);
        string[] files = LongPathFileSystem.EnumerateEntries(directory, fileMask);
        ResultCollector failures = new ResultCollector();
        // AddEntry does not create the list, so it must exist before the TaskStarted subscription.
        failures.Entries = new List<AsyncOperation>();

        if (files.Length > 0)
        {
            CompletionWatcher watcher = new CompletionWatcher();
            watcher.Collector = failures;
            // Both handlers are attached before StartCopyItems so that events raised as soon as
            // copying begins are not missed.
            AppController.TaskStarted += new AppController.TaskHandler(failures.AddEntry);
            watcher.Done = false;
            // MarkDone ignores the message text; the first MessageRaised of any kind ends the
            // wait.
            AppController.MessageRaised += new AppController.MessageHandler(watcher.MarkDone);
            AppController.StartCopyItems(target.UserName, target.Password, files);
            // Polls every 500 ms; if MessageRaised never fires, Main does not return.
            do
            {
                Thread.Sleep(500);
            }
            while (!watcher.Done);
            ConnectionManager.TransferHubStore.Primary.StopAll();
        }
        else
        {
            Logger.Instance.LogInfo(StringTable.Get(120057));
        }

        // The trial notice is printed only when entries were found to copy.
        if (files.Length > 0 && LicenseActivator.IsTrial)
        {
            Console.WriteLine(StringTable.Get(120599));
            Console.WriteLine(StringTable.Get(120619));
            Console.WriteLine(StringTable.Get(120675));
            Console.WriteLine(StringTable.Get(120767));
        }

        if (failures.Entries.Count > 0)
        {
            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.WriteLine(StringTable.Get(120819));
            Console.WriteLine(StringTable.Get(120320));
            Console.WriteLine(StringTable.Get(120363));
            // Each collected operation is printed as bucket name, object key, auxiliary text,
            // status and error message.
            foreach (AsyncOperation operation in failures.Entries)
            {
                Console.WriteLine(StringTable.Get(120444), operation.BucketName, operation.ObjectKey, operation.AuxiliaryText, operation.Status, operation.ErrorMessage);
            }
        }

        Console.ForegroundColor = defaultColor;
        if (failures.Entries.Count > 0)
        {
            return 31;
        }
        return 0;
    }

    /// <summary>
    /// Keeps everything up to and including the first colon; "abc:def" becomes "abc:*****", and
    /// text with no colon or a leading colon is returned unchanged.
    /// </summary>
    private static string HidePassword(string argument)
    {
        int separatorIndex = argument.IndexOf(':');
        if (separatorIndex < 1)
        {
            return argument;
        }
        return argument.Substring(0, separatorIndex + 1) + "*****";
    }

    /// <summary>
    /// Uses the same colon rule as HidePassword, so the logged mask always matches the parsed
    /// split; splitting at the first colon lets the password itself contain colons.
    /// </summary>
    private static void ParseAccountArgument(string value, out string accountName, out string password)
    {
        accountName = value;
        password = null;
        int separatorIndex = value.IndexOf(':');
        if (separatorIndex < 1)
        {
            return;
        }
        accountName = value.Substring(0, separatorIndex);
        password = value.Substring(separatorIndex + 1);
    }

    /// <summary>
    /// Conflict callback raised by FileFilter2 for an existing target path. Holds consoleMutex for
    /// the whole prompt so log output from WriteLogEntries cannot interleave with the question; the
    /// loop exits on a recognised answer or at end of input.
    /// </summary>
    private static int ResolvePath(string path)
    {
        consoleMutex.WaitOne();
        int result = 0;
        bool answered = false;
        while (!answered)
        {
            Console.Write(StringTable.Get(120509), (object)path);
            string answer = Console.ReadLine();
            if (answer == null)
            {
                // ReadLine returns null at end of input; no further answer can arrive, so the
                // initial result is returned.
                break;
            }

            // The answer table is built once on first use and cached in LookupTables.EntryIndex;
            // answers are matched exactly and case-sensitively, since the dictionary uses the
            // default comparer.
            if (LookupTables.EntryIndex == null)
            {
                Dictionary<string, int> answers = new Dictionary<string, int>(8);
                answers.Add(StringTable.Get(30539), 0);
                answers.Add(StringTable.Get(117053), 1);
                answers.Add(StringTable.Get(117055), 2);
                answers.Add(StringTable.Get(117048), 3);
                answers.Add(StringTable.Get(13711), 4);
                answers.Add(StringTable.Get(117029), 5);
                answers.Add(StringTable.Get(117031), 6);
                answers.Add(StringTable.Get(117024), 7);
                LookupTables.EntryIndex = answers;
            }

            int answerIndex;
            if (!LookupTables.EntryIndex.TryGetValue(answer, out answerIndex))
            {
                continue;
            }

            // Answers pair up: 0 and 1 give 1, 2 and 3 give 3, 4 and 5 give 2, 6 and 7 give 4; an
            // unknown answer repeats the prompt.
            switch (answerIndex)
            {
                case 0:
                case 1:
                    result = 1;
                    answered = true;
                    break;
                case 2:
                case 3:
                    result = 3;
                    answered = true;
                    break;
                case 4:
                case 5:
                    result = 2;
                    answered = true;
                    break;
                case 6:
                case 7:
                    result = 4;
                    answered = true;
                    break;
            }
        }

        consoleMutex.ReleaseMutex();
        return result;
    }

    /// <summary>
    /// The mutex is taken per entry, so a waiting ResolvePath prompt can take the console between
    /// two entries of one batch; level 2 prints yellow, level 3 red.
    /// </summary>
    private static void WriteLogEntries(Logger.LogEntry[] entries)
    {
        for (int index = 0; index < entries.Length; index++)
        {
            Logger.LogEntry entry = entries[index];
            consoleMutex.WaitOne();
            switch (entry.Level)
            {
                case 2:
                    Console.ForegroundColor = ConsoleColor.Yellow;
                    break;
                case 3:
                    Console.ForegroundColor = ConsoleColor.Red;
                    break;
                default:
                    Console.ForegroundColor = defaultColor;
                    break;
            }
            Console.WriteLine(Logger.FormatEntry(entry));
            consoleMutex.ReleaseMutex();
        }
    }

    static Program()
    {
        // Runs before the string lookup and colour capture below.
        BootstrapHelper.Initialize();
        defaultColor = Console.ForegroundColor;
        usageText = StringTable.Get(117037);
        consoleMutex = new Mutex();
    }

    /// <summary>
    /// Receives every operation raised through TaskStarted; its Entries list must be assigned by
    /// the caller first.
    /// </summary>
    private sealed class ResultCollector
    {
        public List<AsyncOperation> Entries;

        public ResultCollector()
        {
        }

        public void AddEntry(AsyncOperation operation)
        {
            Entries.Add(operation);
        }
    }

    /// <summary>
    /// Done starts false, is set true by the first MessageRaised call and is never reset here.
    /// </summary>
    private sealed class CompletionWatcher
    {
        public ResultCollector Collector;
        public bool Done;

        public CompletionWatcher()
        {
        }

        public void MarkDone(string message)
        {
            this.Done = true;
        }
    }
}
