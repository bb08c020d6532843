/*
 * Runs a command-line download. It checks the three arguments, sends log output to the console,
 * selects a stored account by label and unlocks it with the given password, then builds the list
 * of objects to fetch. A name that ends in the delimiter or holds a pattern is expanded by
 * ListMatchingEntries through a listing request, and any other name is taken as one object. Each
 * object is queued for transfer into the target folder unless its resolved path falls outside that
 * folder, and Main polls until the transfer pool reports idle. Operations reported through a task
 * event are printed as an error table and change the exit code from 0 to 31, while console output
 * from the log handler and from PromptRetry is serialised by one shared mutex.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

///-------------------------------------------------------------------------------------------------
/// <summary>   A program. </summary>
///-------------------------------------------------------------------------------------------------

internal sealed class Launcher
{
    ///<summary>Font color of console</summary>
    private static ConsoleColor color;
    ///<summary>Version text shown when too few arguments are given</summary>
    private static readonly string _version;
    ///<summary>Mutex</summary>
    private static System.Threading.Mutex mutex;
    ///<summary>Cached handler that writes log entries to the console</summary>
    private static Logger.LogEntriesHandler logHandler;

    ///-------------------------------------------------------------------------------------------------
    /// <summary>   Main entry-point for this application. </summary>
    ///
    /// <param name="args"> Account, bucket path and target directory. </param>
    ///
    /// <returns>   Exit-code. </returns>
    ///-------------------------------------------------------------------------------------------------

    static int Main(string[] args)
    {
        // Indexes 0 to 2 of args are read without further checks below, so fewer than three
        // arguments only prints the version text; 31 is the code returned on every non-success
        // path in Main.
        if (args.Length < 3)
        {
            Console.WriteLine(_version);
            return 31;
        }

        // The handler delegate is created once and cached in a static field, and log entries then
        // reach the console through WriteLogEntries.
        if (logHandler == null)
            logHandler = new Logger.LogEntriesHandler(WriteLogEntries);
        Logger.Instance.EntriesLogged += logHandler;

        string host = null;
        // Reading the machine or user name can throw; any exception falls back to a string-table
        // value so the startup log line is still written.
        try
        {
            host = string.Format("Machine: {0}\\{1} ", Environment.MachineName, Environment.UserName);
        }
        catch
        {
            host = StringTable.a(43386);
        }
        Logger.Instance.LogWithArgs(StringTable.a(122549), AppStrings.DetailsText, host);

        string commandLine = StringTable.a(122582);
        // The first argument has the form label:password, and everything after its first ':' is
        // replaced before logging, so 'work:secret' is logged as 'work:***'. An argument with no
        // ':' or with ':' at index 0 is logged as given.
        for (int i = 0; i < args.Length; i++)
        {
            string argument = args[i];
            if (i == 0)
            {
                int separator = argument.IndexOf(':');
                if (separator > 0)
                {
                    argument = argument.Substring(0, separator + 1) + "***";
                }
            }
            commandLine = string.Concat(commandLine, StringTable.a(39072), argument);
        }
        Logger.Instance.LogInfo(commandLine);

        // Subscribed before any transfer is queued, so any Resolving event raised during transfers
        // is answered on the console by PromptRetry.
        FileFilter2.Resolving += new FileFilter2.PathResolver(PromptRetry);

        string user = null, pass = null;
        // Labels are compared with ordinal, case-sensitive string equality, and the first match
        // becomes the selected account and receives the password as its master key. With no match
        // the selection is left unchanged, and the credential check below decides whether to
        // continue.
        ParseAccountArgument(args[0], out user, out pass);
        foreach (StorageProvider provider in AccountManager.Accounts)
        {
            if (user == provider.AccountLabel)
            {
                AccountManager.SelectedAccount = provider;
                AccountManager.SelectedAccount.MasterKey = pass;
                break;
            }
        }

        // Decrypting depends on the master key set just above; if it fails, the run stops with 31
        // before any request is made.
        if (!AccountManager.CanDecryptCredentials())
        {
            Logger.Instance.LogError("Failed to connect to S3 Browser!");
            return 31;
        }

        // The UserName part of the second argument is the first argument of both the listing and
        // the transfer calls, and its password part holds the object name or mask.
        Credential pair = new Credential(args[1]);
        FileItem listing = new FileItem(pair.EncodedPassword);
        //if "mask" is a literal object (not a mask), it is added to file array automatically
        FileItem[] arrGf;
        // Only a name ending in the delimiter or containing a checked pattern goes through a listing.
        // Any other name is downloaded directly as one literal object.
        if (listing.Name.EndsWith(ApiContext.ApiSuffix) || listing.Name.Contains(StringTable.a(36361)) || listing.Name.Contains(StringTable.a(35550)))
        {
            arrGf = ListMatchingEntries(pair);
        }
        else
        {
            arrGf = new FileItem[] { listing };
        }

        // EntryBag does not create its own list, so Entries must be assigned before Collect is
        // subscribed. Every operation passed to TaskStarted is appended and later printed as an
        // error row.
        EntryBag bag = new EntryBag();
        bag.Entries = new List<AsyncOperation>();
        if (arrGf.Length > 0)
        {
            // The pool's Idle callback sets IsDone through MarkDone, and the polling loop below
            // reads it; the flag is cleared before the subscription.
            CopyWorker ttt = new CopyWorker();
            ttt.Collector = bag;
            AppController.TaskStarted += new AppController.TaskHandler(bag.Collect);
            ttt.IsDone = false;
            ConnectionManager.TransferHubStore.Remote.Idle += new WorkerPool.IdleCallback(ttt.MarkDone);
            // Trailing separators are removed before the base is combined with each object name,
            // so 'C:\out\\' becomes 'C:\out'.
            string dir = args[2].TrimEnd(Path.DirectorySeparatorChar);
            // One filter instance is shared by every queued transfer.
            CallbackFileFilter lex = new CallbackFileFilter();
            foreach (FileItem file in arrGf)
            {
                // The resolved target is checked against the third argument. A name with relative
                // segments that resolves outside the folder is logged and skipped, and the
                // remaining objects are still queued.
                string target = LongPathFileSystem.ResolveRelativePath(dir, file.Name);
                if (!IsInsideDirectory(args[2], target))
                {
                    Logger.Instance.LogError(string.Format("Skipping object outside the target folder: {0}", file.Name));
                    continue;
                }
                AppController.QueueTransfer(pair.UserName, file, target, lex, AccountManager.SelectedAccount);
            }
            // Main blocks here, waking every 500 ms, until Idle has fired; the loop has no
            // timeout.
            do
            {
                System.Threading.Thread.Sleep(500);
            } while (!ttt.IsDone);
            // After idle, the remaining pool workers are stopped before the results are read.
            ConnectionManager.TransferHubStore.Remote.StopAll();
        }
        else
        {
            // Reached when the mask matched nothing or the listing request failed, because
            // ListMatchingEntries then returns an empty array; a literal name always yields one
            // item.
            System.Console.ForegroundColor = ConsoleColor.Yellow;
            System.Console.WriteLine("No files match the transfer mask!");
            System.Console.ForegroundColor = color;
            return 31;
        }
        if (arrGf.Length > 0)
        {
            // In trial mode a completion banner is printed before the results.
            if (LicenseActivator.IsTrial)
            {
                System.Console.WriteLine("");
                System.Console.WriteLine("Transfer completed! Checking results...");
                System.Console.WriteLine("");
                System.Console.WriteLine("");
            }
        }
        if (bag.Entries.Count > 0)
        {
            System.Console.ForegroundColor = ConsoleColor.Yellow;
            System.Console.WriteLine("WARNING! Errors occurred while downloading objects:");
            System.Console.WriteLine("Timestamp            | Bucket                         | Object");
            System.Console.WriteLine("-------------------- + ------------------------------ + ------");
            // Each collected operation becomes one row. The format string comes from the string
            // table and receives bucket, key, auxiliary text, error code and message in that
            // order.
            foreach (AsyncOperation item in bag.Entries)
                System.Console.WriteLine(StringTable.a(122023), item.BucketName, item.ObjectKey, item.AuxiliaryText, item.ErrorCode, item.ErrorMessage);
        }
        // The colour captured in the static constructor is restored whether or not error rows were
        // printed.
        System.Console.ForegroundColor = color;
        // The exit code is 0 only when no operation was collected.
        if (bag.Entries.Count > 0)
        {
            return 31;
        }
        return 0;
    }

    ///-------------------------------------------------------------------------------------------------
    /// <summary>   Prepares connection credentials. </summary>
    ///
    /// <param name="value">    The account argument. </param>
    /// <param name="user">     [out] The account name. </param>
    /// <param name="password"> [out] Password. </param>
    ///-------------------------------------------------------------------------------------------------

    private static bool IsInsideDirectory(string baseDir, string path)
    {
        // Both paths go through Path.GetFullPath, so '..' segments and relative forms are resolved
        // before comparing. A separator is appended to the root so that 'C:\outx\a' does not pass
        // as inside 'C:\out'. The comparison ignores case, an empty base means the current
        // directory, and any exception during resolution counts as outside.
        try
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Splits at the first ':', so 'work:p:w' gives user 'work' and password 'p:w'. With no ':' or
    /// a ':' at index 0, the whole value becomes the user and the password stays null, so ':x'
    /// looks for an account labelled ':x'.
    /// </summary>
    private static void ParseAccountArgument(string value, out string user, out string password)
    {
        int tp;
        user = value;
        password = null;
        tp = value.IndexOf(':');
        if (tp < 1)
        {
            return;
        }

        user = value.Substring(0, tp);
        password = value.Substring(tp + 1);
    }

    ///-------------------------------------------------------------------------------------------------
    /// <summary>   Parses a bucket path to an array of single known objects. </summary>
    ///
    /// <param name="a">    The bucket and the path or mask. </param>
    ///
    /// <returns>   Array of matching entries. </returns>
    ///-------------------------------------------------------------------------------------------------

    private static FileItem[] ListMatchingEntries(Credential a)
    {
        List<FileItem> vre = new List<FileItem>();
        bool pointToFile = a.Password.Contains(StringTable.a(36361));
        bool match = pointToFile || a.Password.Contains(StringTable.a(35550));

        // Without a pattern, the whole name, which here ends in the delimiter, is used as the
        // listing prefix.
        string obj = a.Password;
        if (match)
        {
            // string will contain a host string without a * or ?
            int index = a.Password.IndexOfAny(new char[] { '*', '?' });
            obj = a.Password.Substring(0, index);
        }

        XmlPageCrawler hostAsKnownObj = new XmlPageCrawler(a.UserName, obj, null, 0, 0, null);
        // On failure, the HTTP status and message are printed and an empty array is returned,
        // which Main reports as no match.
        if (!WorkerPool.ProcessWithRetry(hostAsKnownObj))
        {
            System.Console.ForegroundColor = ConsoleColor.Yellow;
            System.Console.WriteLine("HTTP status code: {0} ({1})", hostAsKnownObj.ErrorCode, hostAsKnownObj.ErrorMessage);
            System.Console.ForegroundColor = color;
            return vre.ToArray();
        }

        foreach (ItemRecord candidate in hostAsKnownObj.Pages)
        {
            foreach (FileItem kno in candidate.Children)
            {
                // Entries flagged HasSuffix are never returned.
                if (kno.HasSuffix)
                {
                    continue;
                }

                if (match)
                {
                    // TrimEnd removes every trailing copy of the delimiter's first character from
                    // the pattern before it is matched against the entry name; a new WildcardRegex
                    // is built for each entry.
                    if (new WildcardRegex(a.Password.TrimEnd(ApiContext.ApiSuffix[0])).IsMatch(kno.Name))
                    {
                        vre.Add(kno);
                    }
                }
                else
                {
                    // Without a pattern, every listed entry under the prefix is kept.
                    vre.Add(kno);
                }
            }
        }
        return vre.ToArray();
    }

    ///-------------------------------------------------------------------------------------------------
    /// <summary>   Asks user if operation should be retried. </summary>
    ///
    /// <param name="a">    The message shown before the question. </param>
    ///
    /// <returns>   The chosen answer. </returns>
    ///-------------------------------------------------------------------------------------------------

    private static int PromptRetry(string a)
    {
        // The prompt and log output share one mutex, so log lines cannot interleave with the
        // question while it waits for input. The mutex is held until a recognised answer is read
        // or input ends.
        mutex.WaitOne();
        // Stays 0 when input ends before a recognised answer.
        int on = 0;
        bool answered = false;
        do
        {
            System.Console.Write("{0}. Retry? (Yes/No/Retry for Everything/Skip for Everything) ", a);
            string tp = System.Console.ReadLine();
            // ReadLine returns null once input ends. The loop then stops and the default result
            // is returned.
            if (tp == null)
            {
                break;
            }

            // The answer table is built on first use and kept in a shared static so later prompts
            // reuse it. Lookups use the default comparer, so a reply must match an entry exactly,
            // including case.
            if (LookupTables.EntryIndex == null)
            {
                Dictionary<string, int> answers = new Dictionary<string, int>(8);
                answers.Add(StringTable.a(32144), 0);
                answers.Add(StringTable.a(115606), 1);
                answers.Add(StringTable.a(115604), 2);
                answers.Add(StringTable.a(115625), 3);
                answers.Add(StringTable.a(16348), 4);
                answers.Add(StringTable.a(115630), 5);
                answers.Add(StringTable.a(115628), 6);
                answers.Add(StringTable.a(115617), 7);
                LookupTables.EntryIndex = answers;
            }

            int add;
            // An unrecognised reply repeats the prompt; continue goes to the while check, where
            // answered is still false.
            if (!LookupTables.EntryIndex.TryGetValue(tp, out add))
            {
                continue;
            }

            // Table entries come in pairs that map to one result: indexes 0 and 1 give 1, 2 and 3
            // give 3, 4 and 5 give 2, and 6 and 7 give 4.
            switch (add)
            {
                case 0:
                case 1:
                    on = 1;
                    answered = true;
                    break;
                case 2:
                case 3:
                    on = 3;
                    answered = true;
                    break;
                case 4:
                case 5:
                    on = 2;
                    answered = true;
                    break;
                case 6:
                case 7:
                    on = 4;
                    answered = true;
                    break;
            }
        } while (!answered);
        // Reached on both the answered path and the end-of-input path.
        mutex.ReleaseMutex();
        return on;
    }

    ///-------------------------------------------------------------------------------------------------
    /// <summary>   Writes log entries to the console. </summary>
    ///
    /// <param name="lines">    Array of log entries. </param>
    ///-------------------------------------------------------------------------------------------------

    private static void WriteLogEntries(Logger.LogEntry[] lines)
    {
        // The mutex is taken once per entry, so a waiting prompt can run between entries of one
        // batch, but one entry's colour change and its line are never split. Level 2 prints in
        // yellow, level 3 in red, and any other level in the colour saved at startup.
        foreach (Logger.LogEntry listing in lines)
        {
            mutex.WaitOne();
            switch (listing.Level)
            {
                case 2:
                    System.Console.ForegroundColor = ConsoleColor.Yellow;
                    break;
                case 3:
                    System.Console.ForegroundColor = ConsoleColor.Red;
                    break;
                default:
                    System.Console.ForegroundColor = color;
                    break;
            }
            System.Console.WriteLine(Logger.FormatEntry(listing));
            mutex.ReleaseMutex();
        }
    }

    /// <summary>
    /// Runs before Main. It calls the bootstrap helper, captures the console's starting colour,
    /// which is restored after yellow or red output, and creates the unowned mutex shared by prompt
    /// and log output.
    /// </summary>
    static Launcher() { BootstrapHelper.Initialize(); color = Console.ForegroundColor; _version = "s3browser-get 5.4.9.0"; mutex = new System.Threading.Mutex(); }

    /// <summary>
    /// Collects the operations reported by AppController.TaskStarted. Entries starts null and is
    /// assigned by Main before the subscription.
    /// </summary>
    private sealed class EntryBag
    {
        public List<AsyncOperation> Entries;

        public void Collect(AsyncOperation a)
        {
            Entries.Add(a);
        }
    }

    /// <summary>
    /// Holds the flag that Main polls; MarkDone is subscribed to the pool's Idle event and only
    /// ever sets the flag to true.
    /// </summary>
    private sealed class CopyWorker
    {
        public EntryBag Collector;
        public bool IsDone;

        public void MarkDone()
        {
            this.IsDone = true;
        }
    }
}
