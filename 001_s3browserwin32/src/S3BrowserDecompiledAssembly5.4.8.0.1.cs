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
		Status = string.Format(StringTable.a(114244), (object)fl_, (object)fm_, (object)Options.UploadUrl);
	}

	public FileUploadTask(string bucketName, string objectKey, string uploadUrl)
	{
		fl_ = bucketName;
		fm_ = objectKey;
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
		if (!bww)
		{
			e(StringTable.a(26799), Options.UploadUrl, 1 == ft_.SupportedSignatureVersion);
			z();
			try
			{
				response = p(GetRequest(StringTable.a(103211)));
				response.Close();
			}
			finally
			{
				if (response != null)
				{
					((IDisposable)response).Dispose();
				}
			}
			aa(string.Format(StringTable.a(114280), fl_, fm_));
		}
		return true;
	}
}
public class ZipArchiveTask : ZipJobBase
{
	private bool waitingForSlot;

	private static readonly string transferringFormat = StringTable.a(113501);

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
		fl_ = bucketName;
		fm_ = objectKey;
		FilePath = filePath;
		fo_ = filePath;
		// A failed size lookup is ignored and leaves the size unset; Do reads it again later.
		try
		{
			fz_ = LongPathFileSystem.GetFileSize(filePath);
		}
		catch
		{
		}
		DriverCollector.e(fl_, fm_, out IsUpdating, out IsReadOnly, out var _, out string _);
		AssignStatus();
	}

	/// <summary>
	/// Blocks, polling every 100 ms, until the hub count is no longer above its limit; Status shows
	/// a waiting prefix meanwhile.
	/// </summary>
	public override bool Do()
	{
		waitingForSlot = true;
		while (ConnectionManager.TransferHubStore.dp_.a > ConnectionManager.TransferHubStore.dp_.b)
		{
			Thread.Sleep(100);
		}
		waitingForSlot = false;
		if (!base.Do())
		{
			return false;
		}
		if (bww)
		{
			return true;
		}
		// The size is read again because the file may have changed since construction; an empty
		// file skips the staging step.
		fz_ = LongPathFileSystem.GetFileSize(FilePath);
		if (fz_ > 0)
		{
			if (!b())
			{
				Reset();
				return false;
			}
			if (bww)
			{
				return true;
			}
			if (NeedsRefresh)
			{
				SendEntryInfo();
				// Staging may rewrite the file at fo_, so its size is taken again.
				fz_ = LongPathFileSystem.GetFileSize(fo_);
			}
		}
		return true;
	}
}
public class DelayedUploadTask : FileUploadTask
{
	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.a(114339), (object)fl_, (object)fm_, (object)Options.UploadUrl);
	}

	private int delayMilliseconds = 1;

	public DelayedUploadTask(string bucketName, string objectKey, string uploadUrl, int delayMilliseconds)
		: base(bucketName, objectKey, uploadUrl)
	{
		this.delayMilliseconds = delayMilliseconds;
		AssignStatus();
	}

	public override bool Do()
	{
		// Sleeps on the worker thread before the normal upload, holding that thread for the whole
		// delay.
		System.Threading.Thread.Sleep(delayMilliseconds);
		return base.Do();
	}
}
public class RangedTransferTask : ZipJobBase
{
	public OperationHandler UploadCompleted;

	public OperationHandler ValidationFailed;

	private string sourceBucket;

	private string sourceKey;

	private long rangeStart;

	private long rangeEnd;

	private SortedDictionary<string, string> extraHeaders;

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
				fl_,
				fm_
			});
		}
	}

	protected override void AssignStatus()
	{
		Status = null;
	}

	public RangedTransferTask(string sourceBucket, string sourceKey, long rangeStart, long rangeEnd, long progressBytes, long elapsedTicks, string bucketName, string objectKey, SortedDictionary<string, string> extraHeaders)
	{
		this.sourceBucket = sourceBucket;
		this.sourceKey = sourceKey;
		this.rangeStart = rangeStart;
		this.rangeEnd = rangeEnd;
		this.progressBytes = progressBytes;
		this.elapsedTicks = elapsedTicks;
		fl_ = bucketName;
		fm_ = objectKey;
		this.extraHeaders = extraHeaders;
		((AsyncOperation)this).a += OnPartFinished;
		// The range is inclusive at both ends, so bytes 0 to 1048575 give a length of 1048576.
		fz_ = rangeEnd - rangeStart + 1;
	}

	public override bool Do()
	{
		// The session object is shared by every part of one upload, so only the first part to take
		// this lock starts the upload or reloads the parts already on the server; IsAborted then
		// marks that work as done for the rest.
		UploadSession session = options;
		Monitor.Enter(session);
		try
		{
			if (!options.IsAborted)
			{
				if (string.IsNullOrEmpty(Options.UploadUrl))
				{
					u();
					options.SetPartState(bwi);
					StartSession();
				}
				else
				{
					ManifestFile[] array = FetchUploadedParts();
					for (int i = 0; i < array.Length; i++)
					{
						ManifestFile item = array[i];
						options.AddChunk(item);
					}
				}
				options.IsAborted = true;
			}
		}
		finally
		{
			Monitor.Exit(session);
		}
		// If starting the upload failed there is still no upload URL, so this part cannot be sent
		// and reports failure.
		if (string.IsNullOrEmpty(Options.UploadUrl))
		{
			return false;
		}
		// A part already recorded at this offset and length, for example from the reloaded server
		// list, is skipped and counts as success.
		if (options.HasChunk(progressBytes, fz_))
		{
			return true;
		}
		if (!base.Do())
		{
			return false;
		}
		if (bww)
		{
			return true;
		}
		z();
		h(av, string.Format(StringTable.a(110872), (object)sourceBucket, (object)sourceKey));
		h(aw, string.Format(StringTable.a(99586), (object)rangeStart, (object)rangeEnd));
		d(StringTable.a(26877), progressBytes.ToString());
		e(StringTable.a(26799), Options.UploadUrl, 1 == ft_.SupportedSignatureVersion);
		HttpWebResponse response = p(GetRequest(StringTable.a(105929)));
		try
		{
			Stream responseStream = response.GetResponseStream();
			try
			{
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.Load(responseStream);
				// The element read here is kept as this part's identifier and is later recorded in
				// the session with the part's offset and length.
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
		aa(string.Format(StringTable.a(110848), progressBytes, elapsedTicks, sourceBucket, sourceKey, fl_, fm_));
		return true;
	}

	/// <summary>
	/// Starts a new upload and copies its URL and parts flag into the shared options; on failure
	/// the error fields are copied from the submitter and the URL stays empty.
	/// </summary>
	private bool StartSession()
	{
		Status = string.Format(StringTable.a(110939), (object)fl_, (object)fm_, (object)ByteSizeFormatter.FormatByteSize(lastUpdateTicks, false));
		UpdateSubmitter submitter = new UpdateSubmitter(fl_, fm_, null, null, fz_);
		submitter.ft_ = ft_;
		submitter.bwi = bwi;
		if (extraHeaders != null)
		{
			submitter.bvx = extraHeaders;
		}
		if (!WorkerPool.ProcessWithRetry(submitter))
		{
			fv_ = submitter.fv_;
			fw_ = submitter.fw_;
			return false;
		}
		Options.UploadUrl = submitter.Options.UploadUrl;
		Options.SetPartsFlag(submitter.bwh);
		if (ValidationFailed != null)
		{
			ValidationFailed(this);
		}
		return true;
	}

	/// <summary>
	/// A failed fetch returns an empty array, so no parts are treated as present and every part is
	/// sent again.
	/// </summary>
	private ManifestFile[] FetchUploadedParts()
	{
		Status = string.Format(StringTable.a(110999), (object)fl_, (object)fm_, (object)Options.UploadUrl);
		ManifestFetcher fetcher = new ManifestFetcher(fl_, fm_, Options.UploadUrl);
		fetcher.ft_ = ft_;
		if (!WorkerPool.ProcessWithRetry(fetcher))
		{
			fv_ = fetcher.fv_;
			fw_ = fetcher.fw_;
			return new ManifestFile[0];
		}
		return fetcher.Items;
	}

	/// <summary>
	/// Runs when any operation raised on this event finishes; only state 7 is handled, and the last
	/// part to arrive completes the whole upload.
	/// </summary>
	private void OnPartFinished(AsyncOperation operation)
	{
		bool completed = false;
		if (7 != operation.fj_)
		{
			return;
		}
		ZipJobBase part = operation as ZipJobBase;
		UploadSession session;
		Monitor.Enter(session = options);
		try
		{
			// A nonzero SessionId means another part has already completed this upload, so later
			// finishers leave it alone.
			if (options.SessionId > 0 && fs_ != options.SessionId)
			{
				return;
			}
			options.AddChunk(new ManifestFile(progressBytes, fz_, part.LastFileName));
			if (!options.IsFullyUploaded)
			{
				return;
			}
			// The id is stored under the lock before completing, so a part finishing at the same
			// time returns early instead of completing twice.
			options.SessionId = fs_;
			fj_ = 2;
			Flusher.o(this);
			completed = true;
			// Completion is tried up to three times; the state becomes 7 on success and 6 after
			// three failures.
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
				fj_ = 7;
				bwf = true;
				w();
			}
			else
			{
				fj_ = 6;
			}
		}
		finally
		{
			Monitor.Exit(session);
		}
	}

	/// <summary>
	/// Sends the list of recorded parts as the completion request, signed with the SHA-256 of that
	/// exact body, so the body must not change after hashing. Returns false and sets the error
	/// fields on any exception.
	/// </summary>
	protected bool Reset()
	{
		HttpWebRequest httpWebRequest = default(HttpWebRequest);
		aa(string.Format(StringTable.a(111010), (object)fl_, (object)fm_, (object)Options.UploadUrl));
		g();
		l();
		e(StringTable.a(26799), Options.UploadUrl, 1 == ft_.SupportedSignatureVersion);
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
			HttpWebResponse httpWebResponse = p(httpWebRequest);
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
			fv_ = StringTable.a(99287);
			fw_ = string.Format(StringTable.a(111095), (object)fl_, (object)fm_, (object)ex.ToString());
			y(fw_);
			return false;
		}
		aa(string.Format(StringTable.a(110644), (object)fl_, (object)fm_));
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

	private List<ItemRecord2> records = new List<ItemRecord2>();

	private List<ItemTag> tags = new List<ItemTag>();

	public Catalog2 Result = new Catalog2();

	public ItemRecord2[] Items => records.ToArray();

	public ItemTag[] Entries => tags.ToArray();

	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.a(110663), (object)fl_, (object)prefix);
	}

	public ListFetchTask(string bucketName, string prefix, string delimiter)
	{
		fl_ = bucketName;
		this.prefix = prefix;
		this.delimiter = delimiter;
		// With a delimiter the prefix gets its folder suffix, so the listing is taken one level
		// down.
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
		if (bww)
		{
			return true;
		}
		z();
		// The lists are replaced rather than cleared, so arrays already returned by Items or
		// Entries keep their old contents.
		records = new List<ItemRecord2>();
		tags = new List<ItemTag>();
		Result = new Catalog2();
		// Each pass sends the paging values of the previous page and clears any that are empty, so
		// the first request has none. Paging stops when the page is no longer flagged as having
		// more, or when the task is cancelled.
		do
		{
			aa(string.Format(StringTable.a(110697), (object)fl_, (object)prefix, (object)(++i)));
			c(StringTable.a(26854));
			if (!string.IsNullOrEmpty(prefix))
			{
				d(StringTable.a(105134), prefix);
			}
			else
			{
				f(StringTable.a(105134));
			}
			if (!string.IsNullOrEmpty(Result.Version))
			{
				d(StringTable.a(113801), Result.Version);
			}
			else
			{
				f(StringTable.a(113801));
			}
			if (!string.IsNullOrEmpty(Result.Contact))
			{
				d(StringTable.a(110781), Result.Contact);
			}
			else
			{
				f(StringTable.a(110781));
			}
			if (!string.IsNullOrEmpty(delimiter))
			{
				d(StringTable.a(105180), delimiter);
			}
			else
			{
				f(StringTable.a(105180));
			}
			HttpWebResponse httpWebResponse = p(GetRequest(StringTable.a(37369)));
			try
			{
				Stream responseStream = httpWebResponse.GetResponseStream();
				try
				{
					Result = Catalog2.Load(responseStream);
					// The handler sees each page as it arrives, before it is added to the totals.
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
		while (Result.IsPublished && !bww);
		string text = StringTable.a(110767);
		object[] args = new object[4] { fl_, prefix, records.Count, tags.Count };
		aa(string.Format(text, args));
		return true;
	}
}
