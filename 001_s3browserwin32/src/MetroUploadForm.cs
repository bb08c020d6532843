#region Using Directives

using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using Ionic.Zip;
using Ionic.Zlib;

#endregion

public abstract class DownloadTransferTask : FileTransferTask
{
	/// <summary>
	/// Expected hash for a zero-byte file, so VerifyExistingFile can check empty downloads without
	/// opening them.
	/// </summary>
	private static readonly string EmptyFileHash = StringTable.Get(99062);

	/// <summary>
	/// Shared through Context. Assigning a context of any other type stores null here, and
	/// CheckFilter then creates a new filter on demand.
	/// </summary>
	private CallbackFileFilter fileFilter;

	/// <summary>
	/// Absolute offset of this task's first byte in the remote object, and zero for whole-object
	/// transfers. TimeoutTicks holds the byte count and StartTicks holds the bytes already done,
	/// counted from RangeStart.
	/// </summary>
	protected long RangeStart;

	public FileItem FileInfo;

	public long TotalBytes;

	protected bool ForceCopy;

	protected bool ForceMove;

	protected string LastError;

	protected string RemoteName;

	/// <summary>
	/// Choice filled in by DecideFile and then checked by IsAccepted.
	/// </summary>
	private int decision;

	protected bool IsPending;

	protected bool IsComplete;

	protected bool IsAborted;

	protected bool IsFinalizing;

	public override FilterContext Context
	{
		get { return fileFilter; }
		set { fileFilter = value as CallbackFileFilter; }
	}

	public long Offset
	{
		get
		{
			return RangeStart;
		}
	}

	/// <summary>
	/// True when the task covers less than the whole object. For example, Size 1000 with RangeStart
	/// 500 and TimeoutTicks 500 is partial because of the offset.
	/// </summary>
	protected bool IsPartial
	{
		get
		{
			return TimeoutTicks < FileInfo.Size || RangeStart > 0L;
		}
	}

	/// <summary>
	/// Whole transfers show only the byte count. Partial ones show the inclusive first and last
	/// offsets, so RangeStart 500 with TimeoutTicks 500 gives 500 and 999.
	/// </summary>
	protected string RangeText
	{
		get
		{
			if (!IsPartial)
				return string.Format(StringTable.Get(33431), TimeoutTicks);
			return string.Format(StringTable.Get(98618), RangeStart, RangeStart + TimeoutTicks - 1L);
		}
	}

	public override string Status
	{
		get
		{
			// A status set on the base wins. Otherwise the flags are checked in order, so
			// IsFinalizing outranks the pending and complete states, and IsAborted is reached only
			// when IsPending and IsComplete are both false.
			string status = base.Status;
			if (status != null)
				return status;
			if (IsFinalizing)
				return string.Format(StringTable.Get(98601), BucketName, ObjectKey, string.IsNullOrEmpty(RegionName) ? null : StringTable.Get(98678) + RegionName);
			if (IsPending && !IsComplete)
				return string.Format(StringTable.Get(98682), BucketName, ObjectKey, string.IsNullOrEmpty(RegionName) ? null : StringTable.Get(98678) + RegionName);
			if (!IsPending && IsComplete)
				return string.Format(StringTable.Get(98717), BucketName, ObjectKey, string.IsNullOrEmpty(RegionName) ? null : StringTable.Get(98678) + RegionName);
			if (IsPending && IsComplete)
				return string.Format(StringTable.Get(98699), BucketName, ObjectKey, string.IsNullOrEmpty(RegionName) ? null : StringTable.Get(98678) + RegionName);
			if (IsAborted)
				return string.Format(StringTable.Get(98771), BucketName, ObjectKey, string.IsNullOrEmpty(RegionName) ? null : StringTable.Get(98678) + RegionName);
			object[] array = new object[5];
			array[0] = BucketName;
			array[1] = ObjectKey;
			array[2] = string.IsNullOrEmpty(RegionName) ? null : StringTable.Get(98678) + RegionName;
			array[3] = RangeText;
			array[4] = AuxiliaryText;
			return string.Format(StringTable.Get(98807), array);
		}
	}

	protected override void AssignStatus()
	{
		// Clears the stored status, because the getter above only builds its own text when
		// base.Status returns null.
		Status = null;
	}

	protected virtual string TmpFileName
	{
		get
		{
			// Downloads land in this file first and are verified before being moved or unpacked to
			// AuxiliaryText.
			return AuxiliaryText + StringTable.Get(98323);
		}
	}

	/// <summary>
	/// Appends the inclusive first and last offsets, so position 0 with count 100 gives 0 and 99,
	/// and each slice of one local path gets its own name.
	/// </summary>
	public static string BuildRangeFileName(string path, long position, long count)
	{
		return path + string.Format(StringTable.Get(98334), position, position + count - 1L);
	}

	/// <summary>
	/// Skips all checks when Strict is off. For an empty hash or one longer than 32 characters,
	/// Offset 1 fails with error fields set and Offset 0 passes with a log. Otherwise the length is
	/// compared first, then the hex digest of the whole file.
	/// </summary>
	protected bool VerifyExistingFile(string hash, string path, long size)
	{
		if (!AppSettings.Instance.Strict.BoolValue)
		{
			LogInfo(StringTable.Get(98316));
			return true;
		}
		if (string.IsNullOrEmpty(hash))
		{
			if (AppSettings.Instance.Offset == 1)
			{
				ErrorCode = StringTable.Get(98423);
				ErrorMessage = StringTable.Get(98407);
				return false;
			}
			if (AppSettings.Instance.Offset == 0)
			{
				LogInfo(StringTable.Get(98433));
				return true;
			}
		}
		if (hash.Length > 32)
		{
			if (AppSettings.Instance.Offset == 1)
			{
				ErrorCode = StringTable.Get(98423);
				ErrorMessage = StringTable.Get(98496);
				return false;
			}
			if (AppSettings.Instance.Offset == 0)
			{
				LogInfo(StringTable.Get(99093));
				return true;
			}
		}
		// A zero size is decided by comparing against EmptyFileHash alone, and a mismatch returns
		// false without setting error fields.
		if (size == 0L)
			return hash == EmptyFileHash;
		using (FileStream fileStream = LongPathFileSystem.OpenFile(path, FileMode.Open, FileAccess.Read, FileShare.Read))
		{
			// The length check runs before hashing, so a file of the wrong size is rejected
			// without reading it through.
			if (size != fileStream.Length)
			{
				ErrorCode = StringTable.Get(99165);
				ErrorMessage = StringTable.Get(99149);
				return false;
			}
			string computed = HexConverter.ToHexString(ComputeMd5(fileStream, fileStream.Length));
			if (computed != hash)
			{
				ErrorCode = StringTable.Get(98423);
				ErrorMessage = StringTable.Get(99226);
				return false;
			}
			fileStream.Close();
		}
		return true;
	}

	/// <summary>
	/// Fetches the object's headers with retry and replaces TimeoutTicks with the length the server
	/// reports. When the marker header is present, the object is treated as packed: its third
	/// character being '1' sets ForceMove, and the text from index 4 names the entry to extract.
	/// </summary>
	protected bool ResolveRequest()
	{
		HeaderFetchTask fetch = new HeaderFetchTask(BucketName, new FileItem(ObjectKey));
		fetch.ClientConfig = ClientConfig;
		fetch.RegionName = RegionName;
		bool fetched = WorkerPool.ProcessWithRetry(fetch);
		// A negative length from the fetch counts as a failure, just like a failed request.
		if (!fetched || fetch.TimeoutTicks < 0L)
		{
			ErrorCode = fetch.ErrorCode;
			ErrorMessage = fetch.ErrorMessage;
			return false;
		}
		TimeoutTicks = fetch.TimeoutTicks;
		if (!fetch.headers.ContainsKey(BucketItem.DefaultSeparator))
			return true;
		string marker = fetch.headers[BucketItem.DefaultSeparator];
		ForceCopy = true;
		ForceMove = '1' == marker[2];
		RemoteName = marker.Substring(4);
		if (!ForceMove)
			return true;
		// Only ForceMove objects reach this point. MatchRules may fill fileFilter.UserPassword,
		// and the two ignored flags are discarded.
		bool ignored = false;
		CompressionLevel level = CompressionLevel.None;
		MatchRules(BucketName, ObjectKey, ref ignored, ref ignored, ref level, ref fileFilter.UserPassword);
		if (!CheckFilter())
		{
			ErrorCode = StringTable.Get(99287);
			ErrorCode = StringTable.Get(99268);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Tasks sharing one filter through Context decide one at a time under its lock. The stored
	/// setting and password are tried first. Otherwise DecideFile supplies a choice in decision and
	/// a password in LastError, which UnpackFile later uses.
	/// </summary>
	private bool CheckFilter()
	{
		if (fileFilter == null)
			fileFilter = new CallbackFileFilter();
		lock (fileFilter)
		{
			if (IsAccepted(fileFilter.Settings, fileFilter.UserPassword))
			{
				LastError = fileFilter.UserPassword;
				return true;
			}
			if (!fileFilter.DecideFile(ObjectKey, ref decision, ref LastError))
				return false;
			return IsAccepted(decision, LastError);
		}
	}

	private bool IsAccepted(int choice, string password)
	{
		// Choice 3 cancels the task but still counts as accepted, so the caller proceeds and later
		// sees isCancelled. Choice 2 is accepted without a password. Choices 0 and 1 need a
		// non-empty password.
		if (choice == 3)
		{
			Cancel();
			return true;
		}
		if (choice == 2)
			return true;
		if (choice == 1 || choice == 0)
			return !string.IsNullOrEmpty(password);
		return false;
	}

	/// <summary>
	/// The drive is taken from the path's first character. Extended-prefix paths and any error from
	/// DriveInfo return true, so only a successful query can block. The space must be strictly
	/// greater than the size.
	/// </summary>
	protected static bool HasEnoughDiskSpace(string path, long size)
	{
		if (LongPathFileSystem.HasExtendedPathPrefix(path))
		{
			Logger.Instance.LogInfo(StringTable.Get(98914));
			return true;
		}
		try
		{
			return new DriveInfo(path.Substring(0, 1)).AvailableFreeSpace > size;
		}
		catch (Exception ex)
		{
			Logger.Instance.LogWarning(string.Format(StringTable.Get(98982), path, ex));
			return true;
		}
	}

	protected DownloadTransferTask()
	{
	}

	/// <summary>
	/// Unpacks the entry RemoteName of a packed download into target, using the password decided by
	/// CheckFilter (LastError) when the object is encrypted (ForceMove).
	/// </summary>
	protected bool UnpackFile(string source, string target)
	{
		try
		{
			using (ZipFile zip = ZipFile.Read(source))
			{
				zip.ExtractProgress += OnExtractProgress;
				// Uses the entry named RemoteName, or the first entry when no entry has that name.
				ZipEntry entry = zip[RemoteName] ?? zip[0];
				if (ForceMove)
					entry.Password = LastError;
				using (FileStream output = LongPathFileSystem.OpenWrite(target))
					entry.Extract(output);
			}
			// The archive is queued only after a successful extraction. On failure it stays for
			// Finally to handle, when it is the task's temp file.
			PendingFileQueue.QueuePath(source);
			return true;
		}
		catch (Exception ex)
		{
			ErrorCode = StringTable.Get(99287);
			ErrorMessage = ex.ToString();
			LogError(ErrorMessage);
			return false;
		}
	}

	/// <summary>
	/// Mirrors extracted bytes into StartTicks as progress, and stops the extraction once the task
	/// is cancelled.
	/// </summary>
	private void OnExtractProgress(object sender, ExtractProgressEventArgs e)
	{
		StartTicks = e.BytesTransferred;
		e.Cancel = isCancelled;
	}
}

public abstract class HttpFileTransfer : DownloadTransferTask
{
	/// <summary>
	/// TimeoutTicks starts as the listed size. ResolveRequest or the range constructor may replace
	/// it before the download.
	/// </summary>
	protected HttpFileTransfer(string bucketName, FileItem item, string localPath)
	{
		FileInfo = item;
		BucketName = bucketName;
		ObjectKey = item.Name;
		RegionName = item.Description;
		TimeoutTicks = item.Size;
		AuxiliaryText = LongPathFileSystem.NormalizePath(localPath);
	}

	public override bool Do()
	{
		if (!base.Do())
			return false;
		if (isCancelled)
			return true;
		LogStatus();
		string directory = LongPathFileSystem.GetDirectoryPath(AuxiliaryText);
		if (!LongPathFileSystem.DirectoryExists(directory))
			LongPathFileSystem.EnsureDirectoryExists(directory);
		HttpWebRequest request = GetRequest(StringTable.Get(37369));
		request.Timeout = Timeout.Infinite;
		// Backs the resume point up by as much as 1024 bytes, so the tail of an earlier attempt is
		// fetched again. For example, 5000 becomes 3976, and 300 becomes 0.
		for (int stepBack = 0; StartTicks > 0L && stepBack < 1024; stepBack++)
			StartTicks -= 1L;
		// A Range header is needed both for sub-ranges of the object and for resuming a
		// whole-object download. The first argument is the absolute offset in the object, while
		// StartTicks is relative to RangeStart.
		if (IsPartial || StartTicks > 0L)
			SetRange(request, RangeStart + StartTicks, TimeoutTicks - StartTicks - 1L);
		// Resuming a 10000-byte whole object at 3976 sends position 3976 and count 6023, which
		// requests bytes 3976 through 9999.
		using (HttpWebResponse response = ProcessResponse(request))
		{
			using (ThrottledStream source = new ThrottledStream(response.GetResponseStream(), (long)BufferSize))
			{
				using (FileStream target = LongPathFileSystem.OpenWrite(TmpFileName))
				{
					// Sizes the file to the full slice and then writes from StartTicks, so a
					// resumed download keeps the bytes already on disk before that point.
					target.SetLength(TimeoutTicks);
					target.Seek(StartTicks, SeekOrigin.Begin);
					CopyStream(source, target, false);
					target.Close();
				}
				source.Close();
			}
			// Stores the expected hash, which FullFileTransfer passes to VerifyExistingFile.
			LastFileName = ReadHash(response);
			response.Close();
		}
		return true;
	}

	/// <summary>
	/// Returns null when Strict is off, since verification is skipped then. Otherwise it prefers
	/// the custom header and falls back to a standard header with its quotes removed.
	/// </summary>
	private string ReadHash(HttpWebResponse response)
	{
		if (!AppSettings.Instance.Strict.BoolValue)
			return null;
		string value = response.Headers[BucketItem.DefaultSuffix];
		if (!string.IsNullOrEmpty(value))
			return value;
		return response.Headers[StringTable.Get(36022)].Trim('"');
	}

	private static void SetRange(HttpWebRequest request, long position, long count)
	{
		MethodInfo method = typeof(WebHeaderCollection).GetMethod(StringTable.Get(99601), BindingFlags.Instance | BindingFlags.NonPublic);
		string name = StringTable.Get(33060);
		// The end offset here is position plus count. The callers pass TimeoutTicks minus StartTicks
		// minus 1 as count, which makes the end inclusive.
		string value = string.Format(StringTable.Get(99586), position, position + count);
		object[] args = new object[2];
		args[0] = name;
		args[1] = value;
		method.Invoke(request.Headers, args);
	}
}

public class FullFileTransfer : HttpFileTransfer
{
	public FullFileTransfer(string bucketName, FileItem item, string localPath) : base(bucketName, item, localPath)
	{
		AssignStatus();
	}

	/// <summary>
	/// ResolveRequest must run first, so the disk check and the download use the server's length.
	/// Next come the ShouldProcess check, the free-space check, the download, verification, and
	/// finally the unpack or move.
	/// </summary>
	public override bool Do()
	{
		if (!ResolveRequest())
			return false;
		if (!ShouldProcess)
		{
			LogInfo(string.Format(StringTable.Get(99632), AuxiliaryText));
			return true;
		}
		if (!HasEnoughDiskSpace(AuxiliaryText, TimeoutTicks))
		{
			ErrorCode = StringTable.Get(99287);
			ErrorMessage = StringTable.Get(99668);
			LogError(ErrorMessage);
			return false;
		}
		if (!base.Do())
			return false;
		if (isCancelled)
			return true;
		IsFinalizing = true;
		LogStatus();
		try
		{
			try
			{
				if (!VerifyExistingFile(LastFileName, TmpFileName, TimeoutTicks))
					throw new Exception(string.Format(StringTable.Get(98875), AuxiliaryText));
			}
			catch
			{
				// After a failed verification, the next attempt starts from byte zero instead of
				// resuming the bad temp file.
				StartTicks = 0L;
				throw;
			}
		}
		finally
		{
			IsFinalizing = false;
		}
		LogInfo(string.Format(StringTable.Get(98884), AuxiliaryText));
		bool result = true;
		// Packed objects are extracted to the target, which leaves the temp file for UnpackFile to
		// queue. Plain objects are renamed into place.
		if (ForceCopy || ForceMove)
			result = UnpackFile(TmpFileName, AuxiliaryText);
		else
			LongPathFileSystem.MoveFile(TmpFileName, AuxiliaryText);
		object[] array = new object[5];
		array[0] = BucketName;
		array[1] = ObjectKey;
		array[2] = string.IsNullOrEmpty(RegionName) ? null : string.Concat(StringTable.Get(98678), RegionName);
		array[3] = RangeText;
		array[4] = AuxiliaryText;
		LogInfo(string.Format(StringTable.Get(99775), array));
		return result;
	}

	public override void Finally()
	{
		// A temp file still present here, after a failure or a skipped move, is handed to
		// PendingFileQueue.
		if (LongPathFileSystem.FileExists(TmpFileName))
			PendingFileQueue.QueuePath(TmpFileName);
		base.Finally();
	}
}

public class RangeFileTransfer : HttpFileTransfer
{
	/// <summary>
	/// Overrides the listed size with this slice's start and length. No header lookup, disk check
	/// or verification runs for slices.
	/// </summary>
	public RangeFileTransfer(string bucketName, FileItem item, string localPath, long start, long length) : base(bucketName, item, localPath)
	{
		RangeStart = start;
		TimeoutTicks = length;
		AssignStatus();
	}

	protected override string TmpFileName
	{
		get
		{
			// The name depends on the slice bounds, so different slices of one local path never
			// share a temp file.
			return BuildRangeFileName(AuxiliaryText, RangeStart, TimeoutTicks);
		}
	}

	public override bool Do()
	{
		// The slice file is left at its range name, with nothing moved or verified here.
		if (!base.Do())
			return false;
		if (isCancelled)
			return true;
		object[] array = new object[4];
		array[0] = RangeText;
		array[1] = BucketName;
		array[2] = ObjectKey;
		array[3] = string.IsNullOrEmpty(RegionName) ? null : StringTable.Get(98678) + RegionName;
		SetStatusAndLogInfo(string.Format(StringTable.Get(99791), array));
		return true;
	}
}
