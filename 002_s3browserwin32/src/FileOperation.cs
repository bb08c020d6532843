/*
 * Provides the shared machinery for file transfer tasks: deciding whether a file is processed,
 * copying streams with throttling and speed sampling, and hashing a prefix of a file.
 * ProcessingFilter and ConfigurableFilter turn a Mode value and static callback delegates into
 * skip-or-process decisions, and some outcomes are kept in Mode so later files are not asked
 * again. TransferTaskBase holds one such filter as its Context and asks it through ShouldProcess.
 * The copy and hash loops add to StartTicks, and a one-second timer divides that total into
 * EndTicks. ApplyCompressionRules walks the stored ArchiveRule list to choose compression level
 * and encryption password.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Web;
using System.Runtime.CompilerServices;
using Ionic.Zlib;

public class ProcessingFilter : CacheItem
{
    /// <summary>
    /// Combines every subscriber added through KeyResolver; when several are attached,
    /// ShouldFileBeProcessed uses the return value of the last one invoked.
    /// </summary>
    private static FileKeyResolver _key_resolver;

    public static event FileKeyResolver KeyResolver
    {
        // A synchronized accessor on a static event locks on the type, so concurrent adds and
        // removes cannot overwrite each other's combined delegate.
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            _key_resolver += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            _key_resolver -= value;
        }
    }

    /// <summary>
    /// Runs a ValidationOperation for the key under the given account and returns its IsValid. When
    /// AccountController.d returns false, it logs an error and returns false, so the caller treats
    /// the object as absent and processes the file.
    /// </summary>
    protected virtual bool IsFileExists(ClientConfig _account, String bucket, String key, String local_file)
    {
        ValidationOperation info = new ValidationOperation(bucket, key);
        info.ClientConfig = _account;
        if (false == AccountController.d(info))
        {
            Logger.Instance.Error(String.Format(StringTable.a(99688), bucket, key));
            return false;
        }
        return info.IsValid;
    }

    public virtual bool ShouldFileBeProcessed(ClientConfig _account, String bucket, String key, String local_file)
    {
        // Mode 1 or 3 processes every file without checking existence. A missing file is also
        // always processed; only existing files reach the locked section.
        if (1 == Mode || 3 == Mode) return true;
        if (false == IsFileExists(_account, bucket, key, local_file)) return true;
        lock (base.b)
        {
            if (2 == Mode || 4 == Mode) return false;
            if (0 == Mode)
            {
                // With Mode 0, a result of 3 or 4 is stored in Mode, so later files take the fast
                // path above (3) or the skip below (4) without calling the resolver again. A
                // result of 2 skips only this file; any other result processes it.
                Int32 check_result = _key_resolver(key);
                if (3 == check_result || 4 == check_result)
                {
                    Mode = check_result;
                }
                if (2 == check_result || 4 == check_result) return false;
            }
            return true;
        }
    }

    /// <summary>
    /// The starting value comes from AppSettings.hc_.f. Values 0 to 4 are interpreted above, and
    /// any other value processes every file.
    /// </summary>
    public int Mode = AppSettings.hc_.f;

    public ProcessingFilter()
    {
    }

    public delegate int FileKeyResolver(String file);
}

public class ConfigurableFilter : ProcessingFilter
{
    /// <summary>
    /// Set only when a handler reports apply_to_all, together with lastPassword.
    /// </summary>
    public int lastSettings;
    private static FileDecisionHandler _download_handler = null;
    static private FileDecisionHandler _upload_handler = null;

    private static Object sync = new Object();
    public String lastPassword;

    /// <summary>
    /// Checks the local path instead of the remote key, so the Mode rules above apply to whether
    /// the local file already exists.
    /// </summary>
    protected override bool IsFileExists(ClientConfig _account, String bucket, String key, String local_file)
    {
        return FileSystemPaths.FileExists(local_file);
    }

    /// <summary>
    /// Hides the base KeyResolver event; subscribers are stored in _download_handler and reached
    /// through PromptPrimary, not through ShouldFileBeProcessed.
    /// </summary>
    public static new event FileDecisionHandler KeyResolver
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            _download_handler += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            _download_handler -= value;
        }
    }

    public static event FileDecisionHandler SecondaryPrompt
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            _upload_handler += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            _upload_handler -= value;
        }
    }

    public bool PromptPrimary(String file, ref int settings, ref String password)
    {
        return this.InvokeHandler(_download_handler, file, ref settings, ref password);
    }

    public bool PromptSecondary(String file, ref int settings, ref String password)
    {
        return this.InvokeHandler(_upload_handler, file, ref settings, ref password);
    }

    /// <summary>
    /// The static sync lock lets only one prompt run at a time across all filters. If no handler is
    /// subscribed, it logs and returns false, and settings and password stay unchanged.
    /// </summary>
    private bool InvokeHandler(FileDecisionHandler handler, String file, ref int settings, ref String password)
    {
        lock (sync)
        {
            if (handler == null)
            {
                Logger.Instance.Error(String.Format(StringTable.a(99496), file));
                return false;
            }
            bool apply_to_all = false;
            // The handler can change settings and password through ref, and the caller sees the
            // new values. apply_to_all starts false on every call, so only a handler that sets it
            // updates the stored values.
            handler(file, ref settings, ref apply_to_all, ref password);
            if (apply_to_all)
            {
                lastSettings = settings;
                this.lastPassword = password;
            }
        }
        return true;
    }

    public ConfigurableFilter()
    {
    }

    public delegate void FileDecisionHandler(string _file, ref int _settings, ref bool _apply_to_all, ref string _user_defined_password);
}

public abstract class TransferTaskBase : AsyncOperation
{
    private ProcessingFilter _context;
    public String DisplayName;
    private System.Timers.Timer _progress_notification_timer;

    public override CacheItem Context
    {
        get
        {
            return _context;
        }
        set
        {
            // A value that is not a ProcessingFilter is stored as null, and ShouldProcess then
            // returns true.
            _context = value as ProcessingFilter;
        }
    }

    protected Int32 ThrottleLimit
    {
        get
        {
            // Returns 0 when caq.hb_ is off; otherwise it multiplies car.gy_ by 1024, so 100
            // becomes 102400.
            if (!AppSettings.hc_.caq.hb_)
            {
                return 0;
            }
            return AppSettings.hc_.car.gy_ * 1024;
        }
    }

    /// <summary>
    /// timer for bucket operations update status
    /// </summary>
    protected System.Timers.Timer ProgressTimer
    {
        get
        {
            // Created on first use with a 1000 ms interval. Elapsed runs on a thread-pool thread,
            // so UpdateAverageSpeed can run while a copy loop is adding to StartTicks.
            if (null == _progress_notification_timer)
            {
                _progress_notification_timer = new System.Timers.Timer(1000);
                _progress_notification_timer.Elapsed += (s, a) => { this.UpdateAverageSpeed(); };
            }
            return _progress_notification_timer;
        }
    }

    /// <summary>
    /// calculate transfer speed for upload/download thread for each file loaded
    /// </summary>
    protected void UpdateAverageSpeed()
    {
        // With SampleCount starting at 1, the nth timer tick divides by n. After 6 MB in three
        // ticks, the third tick sets EndTicks to 2 MB, the average per second.
        this.EndTicks = this.StartTicks / (this.SampleCount++);
    }

    /// <summary>
    /// reset transfer speed for upload/download thread for each file
    /// </summary>
    protected void ResetCounters()
    {
        // Starting at 1, not 0, keeps the first division from dividing by zero.
        this.SampleCount = 1;
        this.StartTicks = 0;
        this.EndTicks = 0;
    }

    /// <summary>
    /// write specified number of bytes from one stream to another 
    /// with the speed limit if set
    /// </summary>
    /// <param name="source">input stream</param>
    /// <param name="target">output stream</param>
    /// <param name="enable_progress_timer">true - reset the transfer counters first</param>
    protected void CopyStream(Stream source, Stream target, Boolean enable_progress_timer)
    {
        if (enable_progress_timer)
        {
            this.ResetCounters();
        }
        if (isCancelled) return;
        // Counters are reset only when the flag is set, so several calls can add to one running
        // total, while the timer samples the speed once per second during the copy.
        ProgressTimer.Enabled = true;
        int bytesRead = 0;
        Byte[] buffer = new Byte[32769];
        int milliseconds = Environment.TickCount;
        for (;;)
        {
            // While suspended, each pass waits two seconds before it reads again.
            if (isSuspended)
            {
                System.Threading.Thread.Sleep(2000);
            }
            // Every two seconds, the current ThrottleLimit is pushed to any RequestStreamWrapper
            // on either side, so a changed setting applies during a long copy.
            if (Environment.TickCount - milliseconds > 2000)
            {
                if (source is RequestStreamWrapper) ((RequestStreamWrapper)source).ir_ = ThrottleLimit;
                if (target is RequestStreamWrapper) ((RequestStreamWrapper)target).ir_ = ThrottleLimit;
                milliseconds = Environment.TickCount;
            }
            bytesRead = source.Read(buffer, 0, 32768);
            if (bytesRead < 1) break;
            target.Write(buffer, 0, bytesRead);
            this.StartTicks += bytesRead;
            // The loop ends when the byte count reaches TimeoutTicks, the source has no more
            // data, or the task is cancelled.
            if (this.StartTicks >= this.TimeoutTicks) break;
            if (isCancelled)
            {
                break;
            }
        }
        // Counters and timer are reset when the loop ends, so EndTicks does not keep reporting a
        // finished copy.
        this.ResetCounters();
        ProgressTimer.Enabled = false;
    }

    /// <summary>
    /// calculate md5 hash of the specified number of bytes from the input stream
    /// with the speed limit if set
    /// </summary>
    /// <param name="source">input stream</param>
    /// <param name="number_of_bytes_to_read">number of input bytes to calculate hash</param>
    /// <returns>md5 hash</returns>
    protected Byte[] ComputeMd5(FileStream source, Int64 number_of_bytes_to_read)
    {
        // The static _bob lock lets only one MD5 or SHA-256 pass run at a time across all tasks,
        // since each resets and drives its own task's counters.
        lock (_bob)
        {
            ResetCounters();
            ProgressTimer.Enabled = true;
            Int32 zero_returns_read = 0;
            try
            {
                Byte[] buffer = new Byte[_one_Mb];
                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                Int64 totalBytesRead = 0;
                Int32 bytesRead = 0;
                while (totalBytesRead < number_of_bytes_to_read)
                {
                    if (isCancelled) return new Byte[0];

                    // Each read is capped at 1 MiB or the bytes still needed. A 2.5 MiB length
                    // reads 1 MiB, 1 MiB and 0.5 MiB, and the last read goes to
                    // TransformFinalBlock.
                    bytesRead = source.Read(buffer, 0, (Int32)Math.Min((Int64)_one_Mb, number_of_bytes_to_read - totalBytesRead));
                    if (bytesRead < 1) zero_returns_read++;
                    // Reads that return nothing are counted over the whole pass, and the pass
                    // stops with an exception after 101 of them.
                    if (zero_returns_read > 100)
                    {
                        throw new Exception(StringTable.a(99572));
                    }

                    totalBytesRead += bytesRead;

                    // TransformFinalBlock has to be used for the read that reaches the length,
                    // otherwise Hash cannot be read. Reads are capped at the bytes left, so no byte
                    // past the length is hashed.
                    if (totalBytesRead < number_of_bytes_to_read)
                    {
                        md5.TransformBlock(buffer, 0, bytesRead, buffer, 0);
                    }
                    else
                    {
                        md5.TransformFinalBlock(buffer, 0, bytesRead);
                    }
                    StartTicks += bytesRead;
                }
                // A zero or negative length skips the loop; finalizing with no bytes gives the
                // hash of empty input. A cancelled pass returns an empty array instead of a hash.
                if (number_of_bytes_to_read <= 0) md5.TransformFinalBlock(buffer, 0, 0);
                return md5.Hash;
            }
            finally
            {
                ResetCounters();
                ProgressTimer.Enabled = false;
                // The stream is closed on every exit, including cancel and exception, so the
                // caller must not use it afterwards.
                if (source != null) source.Close();
            }
        }
    }

    /// <summary>
    /// get SHA256 for the specified length from the begining of the stream
    /// </summary>
    /// <param name="source">input stream</param>
    /// <param name="number_of_bytes_to_read">number of input bytes to calculate hash</param>
    /// <returns>SHA256 hash</returns>
    protected Byte[] ComputeSha256(FileStream source, Int64 number_of_bytes_to_read)
    {
        // Works like ComputeMd5 with SHA-256, under the same lock and with the same cap, zero-read
        // limit and stream closing.
        lock (_bob)
        {
            ResetCounters();
            ProgressTimer.Enabled = true;
            try
            {
                Byte[] buffer = new Byte[_one_Mb];
                System.Security.Cryptography.SHA256Managed sha256 = new System.Security.Cryptography.SHA256Managed();
                Int64 totalBytesRead = 0;
                Int32 bytesRead = 0;
                Int32 zero_returns_read = 0;
                while (totalBytesRead < number_of_bytes_to_read)
                {
                    if (isCancelled) return new Byte[0];

                    bytesRead = source.Read(buffer, 0, (Int32)Math.Min((Int64)_one_Mb, number_of_bytes_to_read - totalBytesRead));
                    if (bytesRead < 1) zero_returns_read++;
                    if (zero_returns_read > 100)
                    {
                        throw new Exception(StringTable.a(99387));
                    }

                    totalBytesRead += bytesRead;

                    if (totalBytesRead < number_of_bytes_to_read)
                    {
                        sha256.TransformBlock(buffer, 0, bytesRead, buffer, 0);
                    }
                    else
                    {
                        sha256.TransformFinalBlock(buffer, 0, bytesRead);
                    }
                    StartTicks += bytesRead;
                }
                if (number_of_bytes_to_read <= 0) sha256.TransformFinalBlock(buffer, 0, 0);
                return sha256.Hash;
            }
            finally
            {
                ResetCounters();
                ProgressTimer.Enabled = false;
                if (source != null)
                {
                    try
                    {
                        source.Close();
                        source.Dispose();
                    }
                    catch(IOException)
                    {
                        throw;
                    }
                }
            }
        }
    }

    /// <summary>
    /// determines if the file has to be uploaded
    /// </summary>
    protected Boolean ShouldProcess
    {
        get
        {
            CacheItem context = Context;
            if (context == null) return true;
            // With no filter or a non-zero RetryCount, the file is processed; otherwise the filter
            // decides, with AuxiliaryText passed as the local file path.
            if (RetryCount != 0) return true;
            return (Context as ProcessingFilter).ShouldFileBeProcessed(ClientConfig, BucketName, ObjectKey, AuxiliaryText);
        }
    }

    /// <summary>
    /// clean up
    /// </summary>
    public override void Finally()
    {
        base.Finally();
        // Stops the timer so that UpdateAverageSpeed does not keep firing after the task is over.
        ProgressTimer.Enabled = false;
    }

    /// <summary>
    /// applies the enabled compression and encryption rules matching the file
    /// </summary>
    protected static void ApplyCompressionRules( 
        String amazon_key
    ,   String local_file
    ,   ref Boolean compress_file_yes
    ,   ref Boolean encrypt_file_yes
    ,   ref CompressionLevel compress_level
    ,   ref String encrypt_password
    )
    {
        // Rules are read in stored order, and a later matching rule replaces the level or password
        // set by an earlier one. Once both flags are set, the next enabled rule ends the walk. For
        // example, rule one with Level 6 and rule two with a Folder set both flags, and rule three
        // is never looked at.
        ArchiveRule[] ceses = RuleStore.Load();
        for(int idx_cese = 0; idx_cese < ceses.Length; idx_cese++) {
            ArchiveRule cese = ceses[idx_cese];

            if (!cese.Enabled) continue;
            if (compress_file_yes && encrypt_file_yes) return;
            if (!String.IsNullOrEmpty(cese.Pattern))
            {
                // Both sides are lowercased, so matching ignores case; an empty pattern matches
                // every key or path.
                if (!new WildcardRegex(cese.Pattern.ToLower()).IsMatch(amazon_key.ToLower()))
                    continue;
            }
            if (!string.IsNullOrEmpty(cese.PathPattern))
            {
                if (!new WildcardRegex(cese.PathPattern.ToLower())
                    .IsMatch(local_file.ToLower()))
                    continue;
            }
            if (cese.Level > 0)
            {
                compress_file_yes = true;
                compress_level = cese.Level;
            }
            // Folder supplies the encryption password; a rule without it changes only compression.
            if (string.IsNullOrEmpty(cese.Folder)) continue;
            encrypt_file_yes = true;
            encrypt_password = cese.Folder;
        }
    }

    protected long SampleCount = 1L;

    protected TransferTaskBase()
    {
    }

    private static int _one_Mb = 1048576;
    /// <summary>
    /// A static lock, shared by every TransferTaskBase, used by both hash methods.
    /// </summary>
    private static Object _bob = new Object();

    protected class TransferCancelledException : Exception
    {
        public TransferCancelledException()
        {
        }
    }
}
