/*
 * Defines jobs that each build a request through inherited helpers (parameters, headers,
 * GetRequest, ProcessResponse) and send it from Do, but only after base.Do succeeds and the job is
 * not cancelled. FileUploadTask sends one request carrying the upload URL, and DelayedUploadTask
 * sleeps before doing the same. ZipArchiveTask waits for room in the primary transfer hub, then
 * measures its file and may reset counters and send entry info. RangedTransferTask instances share
 * one UploadSession, used as a lock: the first task in starts or resumes the session, each
 * finished part is recorded, and the task that completes the set sends the part list.
 * ListFetchTask requests page after page and gathers items and groups.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

public class FileUploadTask : ZipJobBase
{
	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.a(114244), (object)BucketName, (object)ObjectKey, (object)Options.UploadUrl);
	}

	public FileUploadTask(string bucketName, string objectKey, string uploadUrl)
	{
		BucketName = bucketName;
		ObjectKey = objectKey;
		Options.UploadUrl = uploadUrl;
		AssignStatus();
	}

	public override bool Do()
	{
		HttpWebResponse response = default(HttpWebResponse);
		if (!base.Do())
		{
			return false;
		}
		if (!isCancelled)
		{
			// The third argument is true only when ClientConfig.SupportedSignatureVersion equals
			// 1.
			AddParameterEncoded(StringTable.a(26799), Options.UploadUrl, 1 == ClientConfig.SupportedSignatureVersion);
			LogStatus();
			try
			{
				// The response body is never read; the response is closed and then disposed in the
				// finally block.
				response = ProcessResponse(GetRequest(StringTable.a(103211)));
				response.Close();
			}
			finally
			{
				if (response != null)
				{
					((IDisposable)response).Dispose();
				}
			}
			SetStatusAndLogInfo(string.Format(StringTable.a(114280), BucketName, ObjectKey));
		}
		// A cancelled job still returns true, so false means only that base.Do failed.
		return true;
	}
}
public class ZipArchiveTask : ZipJobBase
{
	/// <summary>
	/// True only while Do is polling for a free slot, so Status shows a prefix during that wait.
	/// </summary>
	private bool waitingForSlot;

	private static readonly string transferringFormat = StringTable.a(113501);

	/// <summary>
	/// Precedence is transferring first, then a null base status, then the waiting prefix, then the
	/// plain base status.
	/// </summary>
	public override string Status
	{
		get
		{
			if (IsTransferring)
			{
				return string.Format(transferringFormat, FilePath);
			}
			if (base.Status == null)
			{
				return null;
			}
			if (waitingForSlot)
			{
				return StringTable.a(114363) + base.Status;
			}
			return base.Status;
		}
	}

	public ZipArchiveTask(string bucketName, string objectKey, string filePath)
	{
		BucketName = bucketName;
		ObjectKey = objectKey;
		FilePath = filePath;
		AuxiliaryText = filePath;
		try
		{
			// A failure to read the size is swallowed and TimeoutTicks keeps its prior value; Do
			// measures the file again.
			TimeoutTicks = LongPathFileSystem.GetFileSize(filePath);
		}
		catch
		{
		}
		// Only IsUpdating and IsReadOnly are kept from the lookup; the other two outputs are
		// discarded.
		DriverCollector.Resolve(BucketName, ObjectKey, out IsUpdating, out IsReadOnly, out var _, out string _);
		AssignStatus();
	}

	public override bool Do()
	{
		waitingForSlot = true;
		// Polls every 100 ms: with WorkerLimit 4, a QueuedCount of 5 keeps sleeping and 4 lets the
		// job go on.
		while (ConnectionManager.TransferHubStore.Primary.QueuedCount > ConnectionManager.TransferHubStore.Primary.WorkerLimit)
		{
			Thread.Sleep(100);
		}
		waitingForSlot = false;
		if (!base.Do())
		{
			return false;
		}
		if (isCancelled)
		{
			return true;
		}
		// Measured again because the file may have changed since construction; unlike the
		// constructor, this call lets a failure throw.
		TimeoutTicks = LongPathFileSystem.GetFileSize(FilePath);
		// An empty file skips the counter reset and the entry info step and just returns true.
		if (TimeoutTicks > 0)
		{
			if (!ResetCounters())
			{
				Reset();
				return false;
			}
			if (isCancelled)
			{
				return true;
			}
			if (NeedsRefresh)
			{
				SendEntryInfo();
				// Staging may rewrite the file at AuxiliaryText, so its size is taken again.
				TimeoutTicks = LongPathFileSystem.GetFileSize(AuxiliaryText);
			}
		}
		return true;
	}
}
public class DelayedUploadTask : FileUploadTask
{
	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.a(114339), (object)BucketName, (object)ObjectKey, (object)Options.UploadUrl);
	}

	/// <summary>
	/// The constructor always overwrites this default.
	/// </summary>
	private int delayMilliseconds = 1;

	public DelayedUploadTask(string bucketName, string objectKey, string uploadUrl, int delayMilliseconds)
		: base(bucketName, objectKey, uploadUrl)
	{
		this.delayMilliseconds = delayMilliseconds;
		AssignStatus();
	}

	public override bool Do()
	{
		// Blocks the worker thread before the upload starts; a delay of 0 only gives up the time
		// slice.
		System.Threading.Thread.Sleep(delayMilliseconds);
		return base.Do();
	}
}
public class RangedTransferTask : ZipJobBase
{
	/// <summary>
	/// Raised from Reset after the part list has been sent.
	/// </summary>
	public OperationHandler UploadCompleted;

	/// <summary>
	/// Raised by StartSession once a new session has been opened.
	/// </summary>
	public OperationHandler ValidationFailed;

	private string sourceBucket;

	private string sourceKey;

	private long rangeStart;

	private long rangeEnd;

	private SortedDictionary<string, string> extraHeaders;

	/// <summary>
	/// AssignStatus sets the base status to null, so this formatted progress text is shown unless
	/// another status was set.
	/// </summary>
	public override string Status
	{
		get
		{
			if (base.Status != null)
			{
				return base.Status;
			}
			return string.Format(StringTable.a(114421), new object[6]
			{
				progressBytes,
				elapsedTicks,
				sourceBucket,
				sourceKey,
				BucketName,
				ObjectKey
			});
		}
	}

	protected override void AssignStatus()
	{
		Status = null;
	}

	/// <summary>
	/// The task listens to its own Completed event, and the range is inclusive: a start of 0 and an
	/// end of 1023 give a size of 1024.
	/// </summary>
	public RangedTransferTask(string sourceBucket, string sourceKey, long rangeStart, long rangeEnd, long progressBytes, long elapsedTicks, string bucketName, string objectKey, SortedDictionary<string, string> extraHeaders)
	{
		this.sourceBucket = sourceBucket;
		this.sourceKey = sourceKey;
		this.rangeStart = rangeStart;
		this.rangeEnd = rangeEnd;
		this.progressBytes = progressBytes;
		this.elapsedTicks = elapsedTicks;
		BucketName = bucketName;
		ObjectKey = objectKey;
		this.extraHeaders = extraHeaders;
		((AsyncOperation)this).Completed += OnPartFinished;
		TimeoutTicks = rangeEnd - rangeStart + 1;
	}

	public override bool Do()
	{
		// options is shared by all parts of one upload, so this block runs for one part at a time.
		UploadSession session = options;
		Monitor.Enter(session);
		try
		{
			// IsAborted serves as a "session prepared" mark: once one task has set it, later tasks
			// skip the setup.
			if (!options.IsAborted)
			{
				// With no upload URL a session is started; with one, the parts already uploaded
				// are loaded into the session.
				if (string.IsNullOrEmpty(Options.UploadUrl))
				{
					FetchAcl();
					options.SetPartState(parentAcl);
					StartSession();
				}
				else
				{
					ManifestFile[] array = FetchUploadedParts();
					for (int i = 0; i < array.Length; i++)
					{
						options.AddChunk(array[i]);
					}
				}
				options.IsAborted = true;
			}
		}
		finally
		{
			Monitor.Exit(session);
		}
		// The URL is still empty if StartSession failed, so the part cannot be sent.
		if (string.IsNullOrEmpty(Options.UploadUrl))
		{
			return false;
		}
		// A part already stored with this progressBytes and size is not sent again.
		if (options.HasChunk(progressBytes, TimeoutTicks))
		{
			return true;
		}
		if (!base.Do())
		{
			return false;
		}
		if (isCancelled)
		{
			return true;
		}
		LogStatus();
		AddHeaderIfAllowed(TokenHeader, string.Format(StringTable.a(110872), (object)sourceBucket, (object)sourceKey));
		AddHeaderIfAllowed(SignatureVersionHeader, string.Format(StringTable.a(99586), (object)rangeStart, (object)rangeEnd));
		AddParameter(StringTable.a(26877), progressBytes.ToString());
		AddParameterEncoded(StringTable.a(26799), Options.UploadUrl, 1 == ClientConfig.SupportedSignatureVersion);
		// The reply is XML, and one child of its root element becomes LastFileName, which
		// OnPartFinished records for this part.
		HttpWebResponse response = ProcessResponse(GetRequest(StringTable.a(105929)));
		try
		{
			Stream responseStream = response.GetResponseStream();
			try
			{
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.Load(responseStream);
				LastFileName = xmlDocument.DocumentElement[StringTable.a(36022)].InnerText;
				responseStream.Close();
				responseStream.Dispose();
			}
			finally
			{
				if (responseStream != null)
				{
					((IDisposable)responseStream).Dispose();
				}
			}
			response.Close();
		}
		finally
		{
			if (response != null)
			{
				((IDisposable)response).Dispose();
			}
		}
		SetStatusAndLogInfo(string.Format(StringTable.a(110848), progressBytes, elapsedTicks, sourceBucket, sourceKey, BucketName, ObjectKey));
		return true;
	}

	/// <summary>
	/// Opens the session through an UpdateSubmitter with retries and adopts its upload URL and
	/// parts flag; on failure it copies the submitter's error and returns false.
	/// </summary>
	private bool StartSession()
	{
		Status = string.Format(StringTable.a(110939), (object)BucketName, (object)ObjectKey, (object)ByteSizeFormatter.FormatByteSize(lastUpdateTicks, false));
		UpdateSubmitter submitter = new UpdateSubmitter(BucketName, ObjectKey, null, null, TimeoutTicks);
		submitter.ClientConfig = ClientConfig;
		submitter.parentAcl = parentAcl;
		if (extraHeaders != null)
		{
			submitter.HeaderStore = extraHeaders;
		}
		if (!WorkerPool.ProcessWithRetry(submitter))
		{
			ErrorCode = submitter.ErrorCode;
			ErrorMessage = submitter.ErrorMessage;
			return false;
		}
		Options.UploadUrl = submitter.Options.UploadUrl;
		Options.SetPartsFlag(submitter.aclInherited);
		if (ValidationFailed != null)
		{
			ValidationFailed(this);
		}
		return true;
	}

	/// <summary>
	/// On failure the error is copied and an empty array is returned, so the caller adds no parts.
	/// </summary>
	private ManifestFile[] FetchUploadedParts()
	{
		Status = string.Format(StringTable.a(110999), (object)BucketName, (object)ObjectKey, (object)Options.UploadUrl);
		ManifestFetcher fetcher = new ManifestFetcher(BucketName, ObjectKey, Options.UploadUrl);
		fetcher.ClientConfig = ClientConfig;
		if (!WorkerPool.ProcessWithRetry(fetcher))
		{
			ErrorCode = fetcher.ErrorCode;
			ErrorMessage = fetcher.ErrorMessage;
			return new ManifestFile[0];
		}
		return fetcher.Items;
	}

	/// <summary>
	/// Only runs its logic for operations in state 7; any other state returns at once.
	/// </summary>
	private void OnPartFinished(AsyncOperation operation)
	{
		bool completed = false;
		if (7 != operation.State)
		{
			return;
		}
		// Here operation is this task, given the subscription made in the constructor.
		ZipJobBase part = operation as ZipJobBase;
		UploadSession session;
		Monitor.Enter(session = options);
		try
		{
			// A nonzero SessionId that differs from this task means another part has already
			// finished the session.
			if (options.SessionId > 0 && TaskId != options.SessionId)
			{
				return;
			}
			// Parts are keyed by progressBytes and size, matching the HasChunk check in Do.
			options.AddChunk(new ManifestFile(progressBytes, TimeoutTicks, part.LastFileName));
			if (!options.IsFullyUploaded)
			{
				return;
			}
			// This task claims the session while holding the lock, so only one part finishes the
			// upload.
			options.SessionId = TaskId;
			State = 2;
			Flusher.AddTask(this);
			completed = true;
			// The part list is sent up to three times; if all three fail, the state becomes 6.
			if (!Reset())
			{
				if (!Reset())
				{
					if (!Reset())
					{
						completed = false;
					}
				}
			}
			if (completed)
			{
				State = 7;
				skipAclInherit = true;
				SaveAcl();
			}
			else
			{
				State = 6;
			}
		}
		finally
		{
			Monitor.Exit(session);
		}
	}

	/// <summary>
	/// Sends the UTF-8 text from DescribeChunks as the body and passes its SHA-256 hex to
	/// GetRequest, which sets ContentLength to the byte count.
	/// </summary>
	protected bool Reset()
	{
		HttpWebRequest httpWebRequest = default(HttpWebRequest);
		SetStatusAndLogInfo(string.Format(StringTable.a(111010), (object)BucketName, (object)ObjectKey, (object)Options.UploadUrl));
		ClearParameters();
		ClearHeaders();
		AddParameterEncoded(StringTable.a(26799), Options.UploadUrl, 1 == ClientConfig.SupportedSignatureVersion);
		try
		{
			byte[] bytes = Encoding.UTF8.GetBytes(Options.DescribeChunks());
			httpWebRequest = GetRequest(StringTable.a(113298), SignatureHelper.HexSha256Bytes(bytes));
			httpWebRequest.ContentLength = bytes.Length;
			Stream requestStream = httpWebRequest.GetRequestStream();
			try
			{
				requestStream.Write(bytes, 0, bytes.Length);
				requestStream.Close();
				requestStream.Dispose();
			}
			finally
			{
				if (requestStream != null)
				{
					((IDisposable)requestStream).Dispose();
				}
			}
			HttpWebResponse httpWebResponse = ProcessResponse(httpWebRequest);
			try
			{
				httpWebResponse.Close();
			}
			finally
			{
				if (httpWebResponse != null)
				{
					((IDisposable)httpWebResponse).Dispose();
				}
			}
		}
		catch (Exception ex)
		{
			ErrorCode = StringTable.a(99287);
			ErrorMessage = string.Format(StringTable.a(111095), (object)BucketName, (object)ObjectKey, (object)ex.ToString());
			LogError(ErrorMessage);
			return false;
		}
		SetStatusAndLogInfo(string.Format(StringTable.a(110644), (object)BucketName, (object)ObjectKey));
		if (UploadCompleted != null)
		{
			UploadCompleted(this);
		}
		return true;
	}
}
public class ListFetchTask : AsyncOperation
{
	public OperationHandler ResultReceived;

	private string prefix;

	private string delimiter;

	/// <summary>
	/// Replaced at the start of Do; Items and Entries return copies of these lists.
	/// </summary>
	private List<ItemRecord2> records = new List<ItemRecord2>();

	private List<ItemTag> tags = new List<ItemTag>();

	public Catalog2 Result = new Catalog2();

	public ItemRecord2[] Items => records.ToArray();

	public ItemTag[] Entries => tags.ToArray();

	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.a(110663), (object)BucketName, (object)prefix);
	}

	public ListFetchTask(string bucketName, string prefix, string delimiter)
	{
		BucketName = bucketName;
		this.prefix = prefix;
		this.delimiter = delimiter;
		// The prefix is only passed through EnsureSuffix when a delimiter is given.
		if (!string.IsNullOrEmpty(this.delimiter))
		{
			this.prefix = ApiContext.EnsureSuffix(this.prefix);
		}
		AssignStatus();
	}

	public override bool Do()
	{
		int i = 0;
		if (!base.Do())
		{
			return false;
		}
		if (isCancelled)
		{
			return true;
		}
		LogStatus();
		// Cleared so that running Do again does not duplicate earlier results.
		records = new List<ItemRecord2>();
		tags = new List<ItemTag>();
		Result = new Catalog2();
		do
		{
			SetStatusAndLogInfo(string.Format(StringTable.a(110697), (object)BucketName, (object)prefix, (object)(++i)));
			AddEmptyParameter(StringTable.a(26854));
			if (!string.IsNullOrEmpty(prefix))
			{
				AddParameter(StringTable.a(105134), prefix);
			}
			else
			{
				RemoveParameter(StringTable.a(105134));
			}
			// Version and Contact come from the previous page's Result; on the first page they are
			// empty, so these parameters are removed.
			if (!string.IsNullOrEmpty(Result.Version))
			{
				AddParameter(StringTable.a(113801), Result.Version);
			}
			else
			{
				RemoveParameter(StringTable.a(113801));
			}
			if (!string.IsNullOrEmpty(Result.Contact))
			{
				AddParameter(StringTable.a(110781), Result.Contact);
			}
			else
			{
				RemoveParameter(StringTable.a(110781));
			}
			if (!string.IsNullOrEmpty(delimiter))
			{
				AddParameter(StringTable.a(105180), delimiter);
			}
			else
			{
				RemoveParameter(StringTable.a(105180));
			}
			HttpWebResponse httpWebResponse = ProcessResponse(GetRequest(StringTable.a(37369)));
			try
			{
				Stream responseStream = httpWebResponse.GetResponseStream();
				try
				{
					Result = Catalog2.Load(responseStream);
					// Listeners see each page before its items are appended to records.
					if (ResultReceived != null)
					{
						ResultReceived(this);
					}
					records.AddRange(Result.Items);
					responseStream.Close();
				}
				finally
				{
					if (responseStream != null)
					{
						((IDisposable)responseStream).Dispose();
					}
				}
				tags.AddRange(Result.Groups);
				httpWebResponse.Close();
			}
			finally
			{
				if (httpWebResponse != null)
				{
					((IDisposable)httpWebResponse).Dispose();
				}
			}
		}
		while (Result.IsPublished && !isCancelled);
		string text = StringTable.a(110767);
		// Reports the totals over all pages fetched.
		SetStatusAndLogInfo(string.Format(text, new object[4] { BucketName, prefix, records.Count, tags.Count }));
		return true;
	}
}
