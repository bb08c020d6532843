#region Using Directives

using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using Ionic.Zip;
using Ionic.Zlib;

#endregion

public abstract class TransferTask : FileTransferTask
{
	private static readonly string EmptyFileHash = StringTable.Get(99062);

	private CallbackFileFilter fileFilter;

	protected long RangeStart;

	public FileItem FileInfo;

	public long TotalBytes;

	protected bool ForceCopy;

	protected bool ForceMove;

	protected string LastError;

	protected string RemoteName;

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

	protected bool IsPartial
	{
		get
		{
			// A transfer counts as partial when it covers less than the whole object or starts
			// after byte 0, and then the status shows an inclusive start to end range.
			return Size < FileInfo.Size || RangeStart > 0L;
		}
	}

	protected string RangeText
	{
		get
		{
			if (!IsPartial)
				return string.Format(StringTable.Get(33431), Size);
			return string.Format(StringTable.Get(98618), RangeStart, RangeStart + Size - 1L);
		}
	}

	public override string Status
	{
		get
		{
			string status = base.Status;
			if (status != null)
				return status;
			if (IsFinalizing)
				return string.Format(StringTable.Get(98601), BucketName, Key, string.IsNullOrEmpty(VersionId) ? null : StringTable.Get(98678) + VersionId);
			if (IsPending && !IsComplete)
				return string.Format(StringTable.Get(98682), BucketName, Key, string.IsNullOrEmpty(VersionId) ? null : StringTable.Get(98678) + VersionId);
			if (!IsPending && IsComplete)
				return string.Format(StringTable.Get(98717), BucketName, Key, string.IsNullOrEmpty(VersionId) ? null : StringTable.Get(98678) + VersionId);
			if (IsPending && IsComplete)
				return string.Format(StringTable.Get(98699), BucketName, Key, string.IsNullOrEmpty(VersionId) ? null : StringTable.Get(98678) + VersionId);
			if (IsAborted)
				return string.Format(StringTable.Get(98771), BucketName, Key, string.IsNullOrEmpty(VersionId) ? null : StringTable.Get(98678) + VersionId);
			object[] array = new object[5];
			array[0] = BucketName;
			array[1] = Key;
			array[2] = string.IsNullOrEmpty(VersionId) ? null : StringTable.Get(98678) + VersionId;
			array[3] = RangeText;
			array[4] = LocalPath;
			return string.Format(StringTable.Get(98807), array);
		}
	}

	protected override void AssignStatus()
	{
		Status = null;
	}

	protected virtual string TmpFileName
	{
		get
		{
			return LocalPath + StringTable.Get(98323);
		}
	}

	public static string BuildRangeFileName(string path, long position, long count)
	{
		return path + string.Format(StringTable.Get(98334), position, position + count - 1L);
	}

	protected bool VerifyExistingFile(string hash, string path, long size)
	{
		if (!AppSettings.Instance.Strict.Enabled)
		{
			LogMessage(StringTable.Get(98316));
			return true;
		}
		if (string.IsNullOrEmpty(hash))
		{
			if (AppSettings.Instance.Offset == 1)
			{
				ErrorMessage = StringTable.Get(98423);
				ErrorDetails = StringTable.Get(98407);
				return false;
			}
			if (AppSettings.Instance.Offset == 0)
			{
				LogMessage(StringTable.Get(98433));
				return true;
			}
		}
		// A hash longer than 32 hex characters cannot be compared with a single MD5 digest, so the
		// Offset setting decides between failing and skipping the check. When Offset is neither 0
		// nor 1, both this branch and the missing-hash branch fall through to the full comparison.
		if (hash.Length > 32)
		{
			if (AppSettings.Instance.Offset == 1)
			{
				ErrorMessage = StringTable.Get(98423);
				ErrorDetails = StringTable.Get(98496);
				return false;
			}
			if (AppSettings.Instance.Offset == 0)
			{
				LogMessage(StringTable.Get(99093));
				return true;
			}
		}
		// An empty object is checked only against the fixed empty-file hash, so no file is opened.
		if (size == 0L)
			return hash == EmptyFileHash;
		using (FileStream fileStream = LongPathFileSystem.OpenFile(path, FileMode.Open, FileAccess.Read, FileShare.Read))
		{
			// A length mismatch fails before any hashing, so a truncated temp file is reported
			// without reading it.
			if (size != fileStream.Length)
			{
				ErrorMessage = StringTable.Get(99165);
				ErrorDetails = StringTable.Get(99149);
				return false;
			}
			string computed = HexConverter.ToHexString(ComputeMd5(fileStream, fileStream.Length));
			if (computed != hash)
			{
				ErrorMessage = StringTable.Get(98423);
				ErrorDetails = StringTable.Get(99226);
				return false;
			}
			fileStream.Close();
		}
		return true;
	}

	protected bool ResolveRequest()
	{
		HeaderFetchTask fetch = new HeaderFetchTask(BucketName, new FileItem(Key));
		fetch.Provider = Provider;
		fetch.VersionId = VersionId;
		bool fetched = WorkerPool.ProcessWithRetry(fetch);
		if (!fetched || fetch.Size < 0L)
		{
			ErrorMessage = fetch.ErrorMessage;
			ErrorDetails = fetch.ErrorDetails;
			return false;
		}
		Size = fetch.Size;
		if (!fetch.headers.ContainsKey(BucketItem.RootPrefix))
			return true;
		string marker = fetch.headers[BucketItem.RootPrefix];
		ForceCopy = true;
		// The marker is read by fixed position: character 2 sets ForceMove, and everything from
		// index 4 on becomes RemoteName. A marker shorter than 4 characters throws here.
		ForceMove = '1' == marker[2];
		RemoteName = marker.Substring(4);
		if (!ForceMove)
			return true;
		bool ignored = false;
		CompressionLevel level = CompressionLevel.None;
		// ignored is passed twice so the two unused outputs share one discarded variable. The
		// password lands directly in fileFilter.UserPassword, and fileFilter must already be set
		// at this point.
		MatchRules(BucketName, Key, ref ignored, ref ignored, ref level, ref fileFilter.UserPassword);
		if (!CheckFilter())
		{
			ErrorMessage = StringTable.Get(99287);
			ErrorMessage = StringTable.Get(99268);
			return false;
		}
		return true;
	}

	private bool CheckFilter()
	{
		if (fileFilter == null)
			fileFilter = new CallbackFileFilter();
		// Tasks sharing one filter serialise here, so only one of them decides on or prompts for a
		// password at a time.
		lock (fileFilter)
		{
			if (IsAccepted(fileFilter.Settings, fileFilter.UserPassword))
			{
				LastError = fileFilter.UserPassword;
				return true;
			}
			if (!fileFilter.DecideFile(Key, ref decision, ref LastError))
				return false;
			return IsAccepted(decision, LastError);
		}
	}

	private bool IsAccepted(int choice, string password)
	{
		// Choice 3 cancels the task but still counts as accepted, so the caller proceeds and later
		// sees IsCancelled. Choice 2 is accepted without a password. Choices 0 and 1 need a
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

	protected static bool HasEnoughDiskSpace(string path, long size)
	{
		// Free space is not checked for extended-prefix paths because the first character is not a
		// drive letter there.
		if (LongPathFileSystem.HasExtendedPathPrefix(path))
		{
			Logger.Instance.LogInfo(StringTable.Get(98914));
			return true;
		}
		try
		{
			// The drive is taken from the first character of the path, and any failure is logged
			// and treated as enough space.
			return new DriveInfo(path.Substring(0, 1)).AvailableFreeSpace > size;
		}
		catch (Exception ex)
		{
			Logger.Instance.LogWarning(string.Format(StringTable.Get(98982), path, ex));
			return true;
		}
	}

	protected TransferTask()
	{
	}

	private void OnExtractProgress(object sender, ExtractProgressEventArgs e)
	{
		TransferredBytes = e.BytesTransferred;
		e.Cancel = IsCancelled;
	}
}

public abstract class HttpFileTransfer : TransferTask
{
	protected HttpFileTransfer(string bucketName, FileItem item, string localPath)
	{
		FileInfo = item;
		BucketName = bucketName;
		Key = item.Key;
		VersionId = item.VersionId;
		Size = item.Size;
		LocalPath = LongPathFileSystem.NormalizePath(localPath);
	}

	public override bool Do()
	{
		if (!base.Do())
			return false;
		if (IsCancelled)
			return true;
		RefreshStatus();
		string directory = LongPathFileSystem.GetDirectoryPath(LocalPath);
		if (!LongPathFileSystem.DirectoryExists(directory))
			LongPathFileSystem.EnsureDirectoryExists(directory);
		HttpWebRequest request = GetRequest(StringTable.Get(37369));
		request.Timeout = Timeout.Infinite;
		// Rewind up to 1024 bytes of the already-transferred count so the resumed request
		// re-fetches the tail written before the interruption. For example, 5000 transferred bytes
		// resume from byte 3976; 300 bytes resume from 0.
		for (int stepBack = 0; TransferredBytes > 0L && stepBack < 1024; stepBack++)
			TransferredBytes -= 1L;
		// A Range header is needed both for sub-ranges of the object and for resuming a
		// whole-object download. The first argument is the absolute offset in the object, while
		// TransferredBytes is relative to RangeStart.
		if (IsPartial || TransferredBytes > 0L)
			SetRange(request, RangeStart + TransferredBytes, Size - TransferredBytes - 1L);
		using (HttpWebResponse response = GetResponse(request))
		{
			using (ThrottledStream source = new ThrottledStream(response.GetResponseStream(), (long)BufferSize))
			{
				using (FileStream target = LongPathFileSystem.OpenWrite(TmpFileName))
				{
					// Preallocating the full length lets a resumed transfer seek past data already
					// on disk. The temp file always has its final size even before every byte has
					// arrived.
					target.SetLength(Size);
					target.Seek(TransferredBytes, SeekOrigin.Begin);
					CopyStream(source, target, false);
					target.Close();
				}
				source.Close();
			}
			LastFileName = ReadHash(response);
			response.Close();
		}
		return true;
	}

	private string ReadHash(HttpWebResponse response)
	{
		if (!AppSettings.Instance.Strict.Enabled)
			return null;
		string value = response.Headers[BucketItem.DirectoryMarker];
		if (!string.IsNullOrEmpty(value))
			return value;
		return response.Headers[StringTable.Get(36022)].Trim('"');
	}

	private static void SetRange(HttpWebRequest request, long position, long count)
	{
		// The header is added through a non-public WebHeaderCollection method found by reflection.
		// If that method is absent, method is null and Invoke throws.
		MethodInfo method = typeof(WebHeaderCollection).GetMethod(StringTable.Get(99601), BindingFlags.Instance | BindingFlags.NonPublic);
		string name = StringTable.Get(33060);
		// The end offset here is position plus count. The callers pass Size minus TransferredBytes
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

	public override bool Do()
	{
		if (!ResolveRequest())
			return false;
		if (!ShouldProcess)
		{
			LogMessage(string.Format(StringTable.Get(99632), LocalPath));
			return true;
		}
		if (!HasEnoughDiskSpace(LocalPath, Size))
		{
			ErrorMessage = StringTable.Get(99287);
			ErrorDetails = StringTable.Get(99668);
			LogError(ErrorDetails);
			return false;
		}
		if (!base.Do())
			return false;
		if (IsCancelled)
			return true;
		IsFinalizing = true;
		RefreshStatus();
		try
		{
			try
			{
				if (!VerifyExistingFile(LastFileName, TmpFileName, Size))
					throw new Exception(string.Format(StringTable.Get(98875), LocalPath));
			}
			catch
			{
				// On a failed verification the progress is reset, so a retry downloads from the
				// start instead of resuming corrupt data.
				TransferredBytes = 0L;
				throw;
			}
		}
		finally
		{
			IsFinalizing = false;
		}
		LogMessage(string.Format(StringTable.Get(98884), LocalPath));
		bool result = true;
		// Marked objects are unpacked into place, while unmarked ones are simply renamed from the
		// temp file.
		if (ForceCopy || ForceMove)
			result = UnpackFile(TmpFileName, LocalPath);
		else
			LongPathFileSystem.MoveFile(TmpFileName, LocalPath);
		object[] array = new object[5];
		array[0] = BucketName;
		array[1] = Key;
		array[2] = string.IsNullOrEmpty(VersionId) ? null : string.Concat(StringTable.Get(98678), VersionId);
		array[3] = RangeText;
		array[4] = LocalPath;
		LogMessage(string.Format(StringTable.Get(99775), array));
		return result;
	}

	public override void Finally()
	{
		// A temp file left behind by failure or cancellation is queued rather than deleted here.
		if (LongPathFileSystem.FileExists(TmpFileName))
			PendingFileQueue.QueuePath(TmpFileName);
		base.Finally();
	}
}

public class RangeFileTransfer : HttpFileTransfer
{
	public RangeFileTransfer(string bucketName, FileItem item, string localPath, long start, long length) : base(bucketName, item, localPath)
	{
		RangeStart = start;
		Size = length;
		AssignStatus();
	}

	protected override string TmpFileName
	{
		get
		{
			// Each range gets its own temp file named by its inclusive byte span, so ranges of one
			// object do not overwrite each other.
			return BuildRangeFileName(LocalPath, RangeStart, Size);
		}
	}

	public override bool Do()
	{
		if (!base.Do())
			return false;
		if (IsCancelled)
			return true;
		object[] array = new object[4];
		array[0] = RangeText;
		array[1] = BucketName;
		array[2] = Key;
		array[3] = string.IsNullOrEmpty(VersionId) ? null : StringTable.Get(98678) + VersionId;
		LogSuccess(string.Format(StringTable.Get(99791), array));
		return true;
	}
}
