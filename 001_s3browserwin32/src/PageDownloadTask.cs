/*
 * Downloads one remote object as fixed-length byte-range parts, then joins them into a temporary
 * file that is checked and moved or unpacked to the local path. Do restores an earlier part list
 * from an XML record file beside the target, drops parts that no longer fit the current part
 * length, and adds missing ranges. It then queues unfinished parts on the remote transfer hub.
 * Each finished part calls OnTferCompleted, which rewrites the record and, once every range is
 * done, runs MergeParts and CompleteTransfer exactly once under syncRoot. Stop and Cancel pass
 * through to every part; Cancel also hands the part, record and temporary files to
 * PendingFileQueue.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

public class PageDownloadTask : DownloadTransferTask {
    /// <summary>
    /// Local file saving private download information.
    /// </summary>
    private string PrivateFileName {
        get {
            // Record path is the local target path plus a fixed suffix, so each target has its own
            // resume record.
            return AuxiliaryText + StringTable.a(99356);
        }
    }

    /// <summary>
    /// Event raised when the transfer is cancelled.
    /// </summary>
    public event AsyncOperation.OperationHandler Completed;

    /// <summary>
    /// Raises Completed; Cancel calls it last, after the parts are cancelled and the files are
    /// handed off.
    /// </summary>
    protected void UpdateSpeed() {
        if (null != Completed) {
            Completed(this);
        }
    }

    /// <summary>
    /// Guards items, mergeStarted and the record file; part callbacks and the caller's thread both
    /// use it.
    /// </summary>
    protected object syncRoot = new object();
    protected List<FileTransferTask> items = new List<FileTransferTask>();
    /// <summary>
    /// Set only by the first OnTferCompleted call that sees every part finished, so concurrent
    /// callbacks do not merge twice.
    /// </summary>
    private bool mergeStarted;

    /// <summary>
    /// Create new object
    /// </summary>
    public PageDownloadTask(string location, FileItem util, string localFile, long chunkSize) {
        // TimeoutTicks holds the whole object size and TotalBytes the part length; a chunkSize of
        // zero or less falls back to the MaxFileSize setting.
        BucketName = location;
        ObjectKey = util.Name;
        FileInfo = util;
        TimeoutTicks = util.Size;
        AuxiliaryText = localFile;
        TotalBytes = chunkSize > 0 ? chunkSize : AppSettings.Instance.MaxFileSize.LongValue;
        AssignStatus();
    }

    public override bool Do() {
        // A task that should not run is logged and reported as success.
        if (!this.ShouldProcess) {
            LogInfo(string.Format(StringTable.a(99632), AuxiliaryText));
            return true;
        }

        // Twice the object size is required because the part files and the merged temporary file
        // exist together until cleanup.
        if (!DownloadTransferTask.HasEnoughDiskSpace(AuxiliaryText, TimeoutTicks * 2L)) {
            ErrorCode = StringTable.a(99287);
            ErrorMessage = StringTable.a(99396);
            ErrorMessage += StringTable.a(99355);
            ErrorMessage += StringTable.a(99519);
            LogError(ErrorMessage);
            return false;
        }

        if (!base.ResolveRequest()) {
            return false;
        }
        else if (!base.Do()) {
            return false;
        }

        if (isCancelled) {
            return true;
        }

        lock (syncRoot) {
            try {
                // A record that fails to load is only logged; the rebuild below still produces a
                // full part list.
                if (LongPathFileSystem.FileExists(PrivateFileName)) {
                    Load();
                }
            }
            catch (Exception ex) {
                LogError(StringTable.a(99578) + ex.ToString());
            }
        }

        // Runs after Load, so a value restored from the record is reused instead of fetched again.
        LastFileName = GetUploadID();

        // Restored parts that do not fit the current part layout are dropped, so the list is
        // rebuilt from the current part length.
        lock (syncRoot) {
            // Example: a record from a 4 MB part length, resumed with an 8 MB length on a 10 MB
            // object, keeps neither part at 0 (size 4, not 8) nor at 4 (offset not a multiple of
            // 8).
            items.RemoveAll(t => ((RangeFileTransfer)t).Offset % TotalBytes != 0 || ((RangeFileTransfer)t).TimeoutTicks != Math.Min(TotalBytes, FileInfo.Size - ((RangeFileTransfer)t).Offset));
        }
        // Ceiling division: a 10 MB object with 4 MB parts gives 2 full parts plus one for the 2
        // MB remainder, so 3.
        long chunks = FileInfo.Size / TotalBytes;

        if (FileInfo.Size % TotalBytes > 0) {
            ++chunks;
        }

        for (int chunkNumber = 1; chunkNumber <= chunks; chunkNumber++) {
            long offset = (chunkNumber - 1) * TotalBytes;
            // Only the last part takes the remainder; with the example above the ranges are 0+4,
            // 4+4 and 8+2.
            long thisChunkSize = (chunkNumber == chunks) ? FileInfo.Size - (chunkNumber - 1) * TotalBytes : TotalBytes;

            // Parts restored by Load are matched on both offset and size, so a resume creates only
            // the missing ones; parts of an earlier part length were dropped above.
            if (!HasRange(offset, thisChunkSize)) {
                lock (syncRoot) {
                    RangeFileTransfer tfer = new RangeFileTransfer(BucketName, FileInfo, AuxiliaryText, offset, thisChunkSize);
                    tfer.ClientConfig = ClientConfig;
                    items.Add(tfer);
                }
            }
        }

        // Saved before any part starts, so the record lists every range even if the process stops
        // now.
        Save();

        lock (syncRoot) {
            mergeStarted = false;

            foreach (RangeFileTransfer tfer in items) {
                tfer.parentTask = this;

                // Parts already finished in a restored record are neither subscribed nor queued
                // again.
                if (!HasCompletedRange(tfer.Offset, tfer.TimeoutTicks)) {
                    tfer.Completed += new AsyncOperation.OperationHandler(OnTferCompleted);
                    ConnectionManager.TransferHubStore.Remote.Enqueue(tfer);
                }
            }

            // Runs the completion check once directly, so a download whose restored parts were all
            // finished still merges without any part callback.
            OnTferCompleted(items[items.Count - 1]);
        }

        return true;
    }

    private void OnTferCompleted(AsyncOperation part) {
        // Saved on every part completion so the finished flags survive an interruption.
        Save();

        lock (syncRoot) {
            // Returns until every part has State 7 and the ranges cover the full size, and after
            // the first merge has begun.
            if (mergeStarted || !IsCompleted) {
                return;
            }

            mergeStarted = true;
            State = 2;
            Flusher.AddTask(this);
            LogInfo(string.Format(StringTable.a(100150), AuxiliaryText));
            Status = string.Format(StringTable.a(100215), AuxiliaryText);
            MergeParts();
            LogInfo(string.Format(StringTable.a(100178), AuxiliaryText));

            // A cancel during the merge leaves the temporary file unverified and not moved.
            if (isCancelled) {
                return;
            }

            CompleteTransfer();
        }
    }

    private void CompleteTransfer() {
        // Status is cleared first, so CancelAndComplete below passes null as every part's status.
        Status = null;
        IsFinalizing = true;
        LogStatus();

        try {
            // Compares the merged temporary file against LastFileName and the expected size; on
            // failure all parts get State 6 and the task stops before any move.
            if (!VerifyExistingFile(LastFileName, TmpFileName, FileInfo.Size)) {
                ErrorCode = StringTable.a(99287);
                ErrorMessage = StringTable.a(100197) + AuxiliaryText;
                LogInfo(ErrorMessage);
                StartTicks = 0L;
                CancelAndComplete(Status, ErrorCode, ErrorMessage);
                State = 6;
                return;
            }
        }
        finally {
            IsFinalizing = false;
        }

        LogInfo(string.Format(StringTable.a(98884), AuxiliaryText));

        // A plain download is moved into place; the copy or move flags route it through UnpackFile
        // instead.
        if (!ForceCopy && !ForceMove) {
            LongPathFileSystem.MoveFile(base.TmpFileName, AuxiliaryText);
        }
        else if (!UnpackFile(base.TmpFileName, AuxiliaryText)) {
            State = 6;
            return;
        }

        DeletePrivateFile();
        DeleteTempFile();
        State = 7;
        string msg = String.Format(StringTable.a(99775), BucketName, ObjectKey, (string.IsNullOrEmpty(RegionName) ? null : StringTable.a(98678) + RegionName), RangeText, AuxiliaryText);
        LogInfo(msg);
    }

    /// <summary>
    /// Join the downloaded parts into the temporary file.
    /// </summary>
    private void MergeParts() {
        ResetProgress();
        this.ProgressTimer.Enabled = true;

        using (FileStream output = LongPathFileSystem.OpenWrite(TmpFileName)) {
            // Presizing lets each part be written at its own offset in any order.
            output.SetLength(FileInfo.Size);

            lock (syncRoot) {
                foreach (RangeFileTransfer tfer in items) {
                    output.Seek(tfer.Offset, SeekOrigin.Begin);
                    string partFile = DownloadTransferTask.BuildRangeFileName(AuxiliaryText, tfer.Offset, tfer.TimeoutTicks);

                    using (FileStream input = LongPathFileSystem.OpenRead(partFile)) {
                        long partSize = LongPathFileSystem.GetFileSize(partFile);
                        long copied = 0L;
                        byte[] buffer = new byte[65536];

                        do {
                            int read = input.Read(buffer, 0, 65536);
                            output.Write(buffer, 0, read);
                            copied += read;
                            // StartTicks accumulates merged bytes for progress and was zeroed by
                            // ResetProgress above.
                            StartTicks += read;

                            // Copying ends when the part file's full length is written or the task
                            // is cancelled.
                            if (copied >= partSize) {
                                break;
                            }
                        } while (!isCancelled);

                        input.Close();
                    }
                }
            }

            output.Close();
        }

        ResetProgress();
        this.ProgressTimer.Enabled = false;
    }

    private void CancelAndComplete(string status, string message, string details) {
        lock (syncRoot) {
            // Clearing the flag lets a later completion check start the merge again.
            mergeStarted = false;
            foreach (RangeFileTransfer tfer in items) {
                tfer.StartTicks = 0L;
                tfer.Status = status;
                tfer.ErrorCode = message;
                tfer.ErrorMessage = details;
                tfer.State = 6;
                tfer.taskQueue = ConnectionManager.TransferHubStore.Remote;
                Flusher.AddTask(tfer);
            }
        }
    }

    /// <summary>
    /// Save transfer objects to private file. So that we can restart (continue) download which stopped last time.
    /// </summary>
    private void Save() {
        // No record is written while State is 5.
        if (5 == State) {
            return;
        }

        lock (syncRoot) {
            StringBuilder builder = new StringBuilder();
            // Produces an XML document: a root element carrying LastFileName as an attribute and
            // one child per part, the shape Load reads back.
            builder.AppendFormat(StringTable.a(100267), TAG_FILE, ATTR_UPLOADID, LastFileName);

            foreach (RangeFileTransfer tfr in items) {
                builder.Append(GetPiece(tfr));
            }

            builder.AppendFormat(StringTable.a(34023), TAG_FILE);
            string folder = LongPathFileSystem.GetDirectoryPath(this.PrivateFileName);

            if (!LongPathFileSystem.DirectoryExists(folder)) {
                LongPathFileSystem.EnsureDirectoryExists(folder);
            }

            FileStream fs = LongPathFileSystem.OpenWrite(this.PrivateFileName);

            try {
                UTF8Encoding utf8 = new UTF8Encoding();
                string str = builder.ToString();

                // Setting the length to the new byte count trims any tail left by a longer earlier
                // record.
                fs.SetLength(utf8.GetByteCount(str));
                fs.Write(utf8.GetBytes(str), 0, utf8.GetByteCount(str));
                fs.Close();
            }
            finally {
                if (fs != null) {
                    fs.Dispose();
                }
            }
        }
    }

    private static string GetPiece(RangeFileTransfer tfr) {
        StringBuilder builder = new StringBuilder();
        builder.AppendFormat(StringTable.a(34028), TAG_FILE);
        builder.AppendFormat(StringTable.a(34038), TAG_OFFSET, tfr.Offset);
        builder.AppendFormat(StringTable.a(34038), TAG_SIZE, tfr.TimeoutTicks);
        // Only parts in State 7 are recorded as completed; CreatePart turns that flag back into
        // State 7.
        builder.AppendFormat(StringTable.a(34038), TAG_COMPLETED, 7 == tfr.State);
        builder.AppendFormat(StringTable.a(34023), TAG_FILE);
        return builder.ToString();
    }

    public override void Stop() {
        base.Stop();
        PrivateStop();
    }

    private void PrivateStop() {
        lock (syncRoot) {
            // Both pass-throughs tolerate a null list and stop or cancel every part while holding
            // syncRoot.
            if (null == items) {
                return;
            }

            foreach (AsyncOperation tfr in items) {
                tfr.Stop();
            }
        }
    }

    public override void Cancel() {
        base.Cancel();
        PrivateCancel();
        // Clean runs after the parts are cancelled, so it queues their part files along with the
        // record and temporary file.
        Clean();
        UpdateSpeed();
    }

    private void PrivateCancel() {
        lock (syncRoot) {
            if (null == items) {
                return;
            }

            foreach (AsyncOperation tfr in items) {
                tfr.Cancel();
            }
        }
    }

    private void DeletePrivateFile() {
        lock (syncRoot) {
            // Hands each part file, then the record file, to PendingFileQueue, and empties the
            // list so later checks see no parts.
            foreach (RangeFileTransfer tfer in items) {
                PendingFileQueue.QueuePath(DownloadTransferTask.BuildRangeFileName(AuxiliaryText, tfer.Offset, tfer.TimeoutTicks));
            }

            items.Clear();
            PendingFileQueue.QueuePath(this.PrivateFileName);
        }
    }

    private void DeleteTempFile() {
        if (LongPathFileSystem.FileExists(TmpFileName)) {
            PendingFileQueue.QueuePath(TmpFileName);
        }
    }

    private void Clean() {
        DeletePrivateFile();
        DeleteTempFile();
    }

    /// <summary>
    /// Return true if upload/download is completed.
    /// </summary>
    private bool IsCompleted {
        get {
            bool flag = true;
            long size = 0;

            lock (syncRoot) {
                foreach (RangeFileTransfer tfer in items) {
                    flag &= 7 == tfer.State;
                    // The size sum keeps a partial list from counting as complete; an empty list
                    // counts only for a zero-length object.
                    size += tfer.TimeoutTicks;
                }
            }

            return (flag && FileInfo.Size == size);
        }
    }

    /// <summary>
    /// Return true if there is a transfer contains range from <paramref name="start"/> to <paramref name="start"/> + <paramref name="size"/>.
    /// </summary>
    private bool HasRange(long start, long size) {
        bool hasRange = false;

        lock (syncRoot) {
            foreach (RangeFileTransfer tfer in items) {
                if (tfer.Offset != start) {
                    continue;
                }
                else if (tfer.TimeoutTicks != size) {
                    continue;
                }

                hasRange = true;
                break;
            }
        }

        return hasRange;
    }

    /// <summary>
    /// Return true if there is a completed transfer contains range from <paramref name="start"/> to <paramref name="start"/> + <paramref name="size"/>.
    /// </summary>
    private bool HasCompletedRange(long start, long size) {
        bool hasRange = false;

        lock (syncRoot) {
            foreach (RangeFileTransfer tfer in items) {
                if (tfer.Offset != start) {
                    continue;
                }
                else if (tfer.TimeoutTicks != size) {
                    continue;
                }
                else if (7 != tfer.State) {
                    continue;
                }

                hasRange = true;
                break;
            }
        }

        return hasRange;
    }

    private string GetUploadID() {
        // With the Strict setting off there is nothing to verify against, and null is returned.
        if (!AppSettings.Instance.Strict.BoolValue) {
            return null;
        }
        else if (!string.IsNullOrEmpty(LastFileName)) {
            return LastFileName;
        }

        HeaderFetchTask header = new HeaderFetchTask(BucketName, new FileItem(ObjectKey));
        header.ClientConfig = ClientConfig;
        header.RegionName = RegionName;

        // A failed header fetch is logged and yields null rather than stopping the download.
        if (!WorkerPool.ProcessWithRetry(header)) {
            LogError(StringTable.a(100250));
            return null;
        }

        if (header.headers.ContainsKey(BucketItem.DefaultSuffix)) {
            return header.headers[BucketItem.DefaultSuffix];
        }

        if (header.headers.ContainsKey(StringTable.a(36022))) {
            // The second header's value is stored without its surrounding double quotes.
            return header.headers[StringTable.a(36022)].Trim('"');
        }

        return null;
    }

    /// <summary>
    /// Load <see cref="RangeFileTransfer"/> objects from private file when re-start (continue) downloading.
    /// </summary>
    private void Load() {
        lock (syncRoot) {
            // Loaded parts replace the list; a malformed element throws to the catch in Do.
            items.Clear();
            XmlDocument doc = new XmlDocument();
            // With no resolver, external references in the record are not fetched.
            doc.XmlResolver = null;
            doc.Load(this.PrivateFileName);

            if (doc.DocumentElement.HasAttributes && doc.DocumentElement.Attributes[ATTR_UPLOADID] != null) {
                LastFileName = doc.DocumentElement.Attributes[ATTR_UPLOADID].Value;
            }

            foreach (XmlNode node in doc.DocumentElement.ChildNodes) {
                items.Add(CreatePart(node, BucketName, FileInfo, AuxiliaryText));
            }
        }
    }

    private RangeFileTransfer CreatePart(XmlNode node, string location, FileItem util, string localFile) {
        // Parts are rebuilt with the current bucket, object and local path; only offset, size and
        // the completed flag come from the record.
        RangeFileTransfer part = new RangeFileTransfer(location, util, localFile, Convert.ToInt64(node[TAG_OFFSET].InnerText), Convert.ToInt64(node[TAG_SIZE].InnerText));
        part.ClientConfig = ClientConfig;

        if (Convert.ToBoolean(node[TAG_COMPLETED].InnerText)) {
            part.State = 7;
        }

        return part;
    }

    private static readonly string ATTR_UPLOADID;
    private static readonly string TAG_FILE;
    private static readonly string TAG_OFFSET;
    private static readonly string TAG_SIZE;
    private static readonly string TAG_COMPLETED;

    static PageDownloadTask() {
        // Element and attribute names shared by Save, GetPiece, Load and CreatePart come from the
        // string table once per type.
        ATTR_UPLOADID = StringTable.a(29886);
        TAG_FILE = StringTable.a(34647);
        TAG_OFFSET = StringTable.a(34643);
        TAG_SIZE = StringTable.a(34653);
        TAG_COMPLETED = StringTable.a(34649);
    }
}
