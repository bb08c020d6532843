/*
 * Provides the shared base for transfer tasks: copying one stream into another with periodic
 * throttling, hashing a local file with MD5 or SHA-256, asking the attached filter whether a file
 * should be processed, and matching archive rules for compression and encryption. The copy and
 * hash loops add each chunk's byte count to StartTicks. Once enabled, ProgressTimer calls
 * UpdateSpeed every second to turn that running total into an average rate in EndTicks.
 * ResetProgress clears both counters and progressCount around each loop, and the timer is switched
 * off when a loop finishes and again in Finally.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using Ionic.Zlib;

public abstract class FileTransferTask : AsyncOperation
{
    protected class AbortException : Exception
    {
        public AbortException()
        {
        }
    }

    /// <summary>
    /// Only a FileFilter2 is kept; assigning any other FilterContext through Context stores null,
    /// which makes ShouldProcess treat every file as processable.
    /// </summary>
    private FileFilter2 _context;

    public string LastFileName;

    System.Timers.Timer upTimer = null;

    public override FilterContext Context
    {
        get
        {
            return _context;
        }
        set
        {
            _context = value as FileFilter2;
        }
    }

    /// <summary>
    /// Byte-per-second cap that CopyStream applies to throttled streams: 0 when the custom thread
    /// count setting is off, otherwise ThreadCount times 1024, so a value of 512 gives 524,288.
    /// </summary>
    protected int BufferSize
    {
        get
        {
            if (!AppSettings.Instance.UseCustomThreadCount.BoolValue)
            {
                return 0;
            }
            else
            {
                return AppSettings.Instance.ThreadCount.IntValue * 1024;
            }
        }
    }

    /// <summary>
    /// Timer for speed calculation
    /// </summary>
    protected System.Timers.Timer ProgressTimer
    {
        get
        {
            // Created on first access with a one-second interval; each Elapsed event recomputes
            // the speed through UpdateSpeed on a timer thread.
            if (upTimer == null)
            {
                upTimer = new System.Timers.Timer(1000);
                upTimer.Elapsed += new System.Timers.ElapsedEventHandler(upTimer_Elapsed);
            }

            return upTimer;
        }
    }

    /// <summary>
    /// Speed of transfer
    /// </summary>
    protected void UpdateSpeed()
    {
        // Divides the bytes counted so far by the number of one-second ticks, then advances the
        // tick count; with 3,000,000 bytes at the third tick, EndTicks becomes 1,000,000 bytes per
        // second.
        EndTicks = StartTicks / progressCount++;
    }

    protected void ResetProgress()
    {
        // progressCount restarts at 1 so the first timer tick divides by 1, never by 0.
        progressCount = 1;
        StartTicks = 0;
        EndTicks = 0;
    }

    protected void CopyStream(Stream inStream, Stream outStream, bool _Speed_Calc_)
    {
        // Without speed calculation the counters are not cleared first, so StartTicks continues
        // from its current value and counts toward the TimeoutTicks limit below.
        if (_Speed_Calc_)
            ResetProgress();

        // A task already cancelled returns before the timer starts and copies nothing.
        if (isCancelled)
            return;

        ProgressTimer.Enabled = true;

        int length = 0;

        //utility buf
        byte[] buf = new byte[32769];

        int _tickCount = Environment.TickCount;

        while (true)
        {
            // While suspended, each pass waits 2 seconds before reading the next chunk.
            if (isSuspended)
                System.Threading.Thread.Sleep(2000);

            // Every 2 seconds the current BufferSize is applied again to whichever side is a
            // ThrottledStream, so a changed setting takes effect during a running copy.
            if (Environment.TickCount - _tickCount > 2000)
            {
                if (inStream is ThrottledStream)
                    ((ThrottledStream)inStream).MaxBytesPerSecond = BufferSize;
                if (outStream is ThrottledStream)
                    ((ThrottledStream)outStream).MaxBytesPerSecond = BufferSize;

                _tickCount = Environment.TickCount;
            }

            // Reads at most 32768 bytes per pass.
            length = inStream.Read(buf, 0, 32768);

            if (length <= 0)
                break;

            outStream.Write(buf, 0, length);

            //bytes processed calculation
            StartTicks += length;

            // The loop ends when the running total reaches TimeoutTicks or the task is aborted. A
            // read of 0 bytes marks the end of the stream and stops the loop above.
            if (StartTicks >= TimeoutTicks || isCancelled)
                break;
        }

        // Counters are cleared whether the loop ended at end of stream, at the limit or on
        // cancellation.
        ResetProgress();

        //transfer is completed
        ProgressTimer.Enabled = false;
    }

    /// <summary>
    /// Simple MD5 calculation
    /// </summary>
    protected byte[] ComputeMd5(FileStream fs, long length)
    {
        // The lock is static, so only one MD5 or SHA-256 computation runs at a time across all
        // tasks.
        lock (locker)
        {
            ResetProgress();

            ProgressTimer.Enabled = true;

            // Counts every zero-byte read over the whole file, not only consecutive ones; the
            // 101st such read throws.
            int read_failures = 0;

            try
            {
                //utility buf
                byte[] buf = new byte[ONE_MB];

                int bytesRead = 0;
                long _fs_length = 0;
                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

                while (_fs_length < length)
                {
                    // Cancellation returns an empty array instead of a hash, and the finally block
                    // still closes the stream.
                    if (isCancelled)
                        return new byte[0];

                    // Each read asks only for what remains, up to 1 MB; for a 2.5 MB length the
                    // reads are 1 MB, 1 MB and 0.5 MB, and the last one goes to
                    // TransformFinalBlock.
                    bytesRead = fs.Read(buf, 0, (int)Math.Min(ONE_MB, length - _fs_length));

                    if (bytesRead < 1)
                        read_failures++;

                    if (read_failures > 100)
                        throw new Exception("Local file stream is broken!");

                    _fs_length += bytesRead;

                    //bytes processed calculation
                    StartTicks += bytesRead;

                    if (_fs_length >= length)
                        md5.TransformFinalBlock(buf, 0, bytesRead);
                    else
                        md5.TransformBlock(buf, 0, bytesRead, buf, 0);
                }

                // With a length of 0 or less the loop never runs, so an empty final block is
                // needed before Hash can be read; the result is the hash of empty input.
                if (length <= 0)
                    md5.TransformFinalBlock(buf, 0, 0);

                return md5.Hash;
            }
            finally
            {
                ResetProgress();
                ProgressTimer.Enabled = false;

                // The stream passed in is closed here, so callers must not use it afterward.
                if (fs != null)
                    fs.Close();
            }
        }
    }

    /// <summary>
    /// Works the same way as ComputeMd5 but with SHA-256; its finally block also disposes the
    /// stream after closing it.
    /// </summary>
    protected byte[] ComputeSha256(FileStream fs, long length)
    {
        lock (locker)
        {
            ResetProgress();

            ProgressTimer.Enabled = true;

            try
            {
                byte[] buf = new byte[ONE_MB];

                int bytesRead = 0;
                long _fs_length = 0;
                int read_failures = 0;
                SHA256Managed sha256 = new SHA256Managed();

                while (_fs_length < length)
                {
                    if (isCancelled)
                        return new byte[0];

                    bytesRead = fs.Read(buf, 0, (int)Math.Min(ONE_MB, length - _fs_length));

                    if (bytesRead < 1)
                        read_failures++;

                    if (read_failures > 100)
                        throw new Exception(StringTable.a(102118));

                    _fs_length += bytesRead;

                    StartTicks += bytesRead;

                    if (_fs_length >= length)
                        sha256.TransformFinalBlock(buf, 0, bytesRead);
                    else
                        sha256.TransformBlock(buf, 0, bytesRead, buf, 0);
                }

                if (length <= 0)
                    sha256.TransformFinalBlock(buf, 0, 0);

                return sha256.Hash;
            }
            finally
            {
                ResetProgress();
                ProgressTimer.Enabled = false;

                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
            }
        }
    }

    protected bool ShouldProcess
    {
        get
        {
            // Without a filter every file is processed.
            if (Context == null)
                return true;

            // A non-zero RetryCount bypasses the filter, so the file is always processed.
            if (RetryCount != 0u)
                return true;

            // Otherwise the filter decides, which may check the destination and raise its
            // Resolving event.
            return (Context as FileFilter2).ShouldFileBeProcessed(ClientConfig, BucketName, ObjectKey, AuxiliaryText);
        }
    }

    public override void Finally()
    {
        base.Finally();
        // Also stops the speed timer, which CopyStream leaves running if a read or write throws.
        ProgressTimer.Enabled = false;
    }

    /// <summary>
    /// Walks the archive rules in order and skips disabled ones and those whose file-name or path
    /// wildcard does not match; matching is done in lower case, and an empty pattern matches
    /// anything. A matching rule with a level above None turns on compression and sets the level,
    /// and one with a non-empty Folder turns on encryption with Folder as the password. Later
    /// matches overwrite the earlier level or password until both flags are true, and then the
    /// search stops; if both flags arrive true, nothing changes.
    /// </summary>
    protected static void MatchRules(string fileName, string location, ref bool compress, ref bool encrypt, ref CompressionLevel level, ref string password)
    {
        ArchiveSettings[] rules = DriverCollector.Load();

        for (int i = 0; i < rules.Length; i++)
        {
            ArchiveSettings rule = rules[i];

            if (!rule.Enabled)
                continue;

            if (compress && encrypt)
                return;

            if (!string.IsNullOrEmpty(rule.Pattern) && !new WildcardRegex(rule.Pattern.ToLower()).IsMatch(fileName.ToLower()))
                continue;

            if (!string.IsNullOrEmpty(rule.PathPattern) && !new WildcardRegex(rule.PathPattern.ToLower()).IsMatch(location.ToLower()))
                continue;

            if (rule.Level > CompressionLevel.None)
            {
                compress = true;
                level = rule.Level;
            }

            if (!string.IsNullOrEmpty(rule.Folder))
            {
                encrypt = true;
                password = rule.Folder;
            }
        }
    }

    /// <summary>
    /// Divisor for UpdateSpeed, grown by one on each timer tick.
    /// </summary>
    protected long progressCount = 1;

    protected FileTransferTask()
    {
    }

    void upTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
    {
        UpdateSpeed();
    }

    static int ONE_MB = 1024 * 1024;
    static object locker = new object();
}
