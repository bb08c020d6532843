/// <summary>
/// Uploads one part of a multipart upload, and one of these jobs goes on to finish the whole
/// upload. All part jobs share an UploadSession (itemList). The first job to reach Execute marks
/// the session as running and then either starts a new server-side upload or lists the parts
/// already stored. Each part is then sent through the base HTTP request. When a part finishes,
/// OnPartFinished records it in the session. Once the recorded sizes add up to the total, one job
/// claims ownership, posts the part summary through Reset2 and saves the ACL.
/// </summary>
public class UploadJob2 : HttpTransferTask {
	private const string UploadingPartFormat = "Uploading (part {0} of {1}) {2} to {3}/{4}";

	private const string HashingPartFormat = "Calculating hashes ({0} of {1}) {2}";

	public AsyncOperation.OperationHandler Finished;

	protected override void AssignStatus()
	{
		base.Status = null;
	}

	/// <summary>
	/// An explicitly set base status wins. AssignStatus clears it to null, so the getter falls back
	/// to text built from the part fields, using one template while busy and another when idle.
	/// </summary>
	public override string Status
	{
		get
		{
			string str = base.Status;
			if (str != null)
			{
				return base.Status;
			}
			if (base.IsBusy)
			{
				return string.Format(StringTable.Get(111022), StartOffset, SentBytes, base.DisplayName2);
			}
			return string.Format(StringTable.Get(111042), StartOffset, SentBytes, base.DisplayName2, BucketName, ObjectKey);
		}
	}

	/// <summary>
	/// partSize goes into TimeoutTicks, partNumber into StartOffset and partCount into SentBytes.
	/// Later code reads those fields as the part size, part number and part count.
	/// </summary>
	public UploadJob2(string bucketName, string objectKey, string auxiliaryText, long resumeOffset, long partSize, long partNumber, long partCount, long totalBytes)
	{
		BucketName = bucketName;
		ObjectKey = objectKey;
		AuxiliaryText = auxiliaryText;
		ResumeOffset = resumeOffset;
		TimeoutTicks = partSize;
		StartOffset = partNumber;
		SentBytes = partCount;
		TotalBytes = totalBytes;
		Completed += new AsyncOperation.OperationHandler(OnPartFinished);
	}

	/// <summary>
	/// The whole session check runs under the session lock so that exactly one job performs setup;
	/// the HTTP send happens after the lock is released.
	/// </summary>
	public override bool Execute()
	{
		UploadSession session = itemList;
		System.Threading.Monitor.Enter(session);
		try
		{
			// Only the first job to arrive decides IsActive, and every later job reads that value.
			if (!itemList.IsRunning)
			{
				itemList.IsActive = !ShouldProcess;
				itemList.IsRunning = true;
				if (itemList.IsActive)
				{
					LogInfo(string.Format(StringTable.Get(111145), BucketName, ObjectKey));
				}
			}
			// When the session is active (ShouldProcess was false), each job returns success
			// without uploading.
			if (itemList.IsActive)
			{
				return true;
			}
			if (!itemList.IsDone)
			{
				if (string.IsNullOrEmpty(Items.SessionId))
				{
					FetchAcl();
					itemList.AssignCallback(parentAcl);
					InitiateUpload();
				}
				else
				{
					ItemEntry[] parts = FetchParts();
					for (int i = 0; i < parts.Length; i++)
					{
						ItemEntry item = parts[i];
						itemList.EnqueuePart(item);
					}
				}
				// IsDone is set even when FetchParts failed and returned an empty array, so the
				// listing is not retried.
				itemList.IsDone = true;
			}
		}
		finally
		{
			System.Threading.Monitor.Exit(session);
		}
		// This is still empty if InitiateUpload failed, and every job then reports failure.
		if (string.IsNullOrEmpty(Items.SessionId))
		{
			return false;
		}
		// A part already listed on the server, or already recorded, with the same number and size
		// counts as done and is not sent again.
		if (itemList.ContainsPart(StartOffset, TimeoutTicks))
		{
			return true;
		}
		AddParameter(StringTable.Get(25164), StartOffset.ToString());
		AddParameterEncoded(StringTable.Get(25138), Items.SessionId, ClientConfig.SupportedSignatureVersion == 1);
		LogStatus();
		if (!base.Execute())
		{
			return false;
		}
		if (!isCancelled)
		{
			SetStatusAndLogInfo(string.Format(StringTable.Get(111103), StartOffset, SentBytes, base.DisplayName2, BucketName, ObjectKey));
		}
		return true;
	}

	/// <summary>
	/// Runs a separate initiation task to obtain the upload session id. When IsCompressed is set,
	/// that task also gets the encryption, signing and label settings and writes its header.
	/// </summary>
	private bool InitiateUpload()
	{
		Status = string.Format(StringTable.Get(110882), BucketName, ObjectKey, SizeFormatter.Format(TotalBytes, false));
		ArchiveUploadTask initTask = new ArchiveUploadTask(BucketName, ObjectKey, AuxiliaryText, base.DisplayName2, TimeoutTicks)
		{
			ClientConfig = ClientConfig,
			AuxiliaryText = AuxiliaryText,
			parentAcl = parentAcl
		};
		if (IsCompressed)
		{
			initTask.UseEncryption = UseEncryption;
			initTask.UseSigning = UseSigning;
			initTask.Label = Label;
			initTask.WriteHeader();
		}
		if (!AccountController.RunTask(initTask))
		{
			ErrorCode = initTask.ErrorCode;
			ErrorMessage = initTask.ErrorMessage;
			return false;
		}
		// The id and the inherited-ACL flag are copied back so later parts and the completion
		// request can use them.
		Items.SessionId = initTask.Items.SessionId;
		Items.SetFlag(initTask.aclInherited);
		return true;
	}

	/// <summary>
	/// Lists the parts already stored under the current session id. On failure it records the error
	/// and returns an empty array.
	/// </summary>
	private ItemEntry[] FetchParts()
	{
		Status = string.Format(StringTable.Get(110932), BucketName, ObjectKey, Items.SessionId);
		ItemFetchTask fetchTask = new ItemFetchTask(BucketName, ObjectKey, Items.SessionId)
		{
			ClientConfig = ClientConfig
		};
		if (!AccountController.RunTask(fetchTask))
		{
			ErrorCode = fetchTask.ErrorCode;
			ErrorMessage = fetchTask.ErrorMessage;
			return new ItemEntry[0];
		}
		return fetchTask.Items2;
	}

	/// <summary>
	/// Handles only tasks that reached state 7, the state Reset2 sets on success, and does nothing
	/// when the session is active.
	/// </summary>
	private void OnPartFinished(AsyncOperation task)
	{
		if (7 != task.State)
		{
			return;
		}
		if (itemList.IsActive)
		{
			return;
		}
		TransferTask2 part = task as TransferTask2;
		UploadSession session;
		System.Threading.Monitor.Enter(session = itemList);
		try
		{
			// After one job has claimed completion (OwnerId is positive), other jobs stop
			// recording parts here.
			if (itemList.OwnerId > 0 && TaskId != itemList.OwnerId)
			{
				return;
			}
			itemList.EnqueuePart(new ItemEntry(StartOffset, TimeoutTicks, part.DisplayName));
			if (!itemList.IsComplete)
			{
				return;
			}
			// Claiming ownership under the lock means only one job sends the completion request.
			itemList.OwnerId = TaskId;
			State = 2;
			TransferQueue.Update(this);
			// The completion is attempted up to three times; if all three fail, State becomes 6.
			if (!Reset2())
			{
				if (!Reset2())
				{
					if (!Reset2())
					{
						State = 6;
					}
				}
			}
			skipAclInherit = true;
			SaveAcl();
		}
		finally
		{
			System.Threading.Monitor.Exit(session);
		}
	}

	/// <summary>
	/// Sends the summary from BuildSummary with the session id as a parameter. The body's SHA-256
	/// hash goes to GetRequest, and ContentLength is set to the exact byte count. Any exception is
	/// turned into ErrorCode and ErrorMessage, and the method returns false.
	/// </summary>
	protected bool Reset2()
	{
		SetStatusAndLogInfo(string.Format(StringTable.Get(110749), BucketName, ObjectKey, Items.SessionId));
		ClearParameters();
		ClearHeaders();
		AddParameterEncoded(StringTable.Get(25138), Items.SessionId, ClientConfig.SupportedSignatureVersion == 1);
		try
		{
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(Items.BuildSummary());
			System.Net.HttpWebRequest request = GetRequest(StringTable.Get(110799), SignatureUtil.HashSha256Bytes(bytes));
			request.ContentLength = bytes.Length;
			using (System.IO.Stream requestStream = request.GetRequestStream())
			{
				requestStream.Write(bytes, 0, bytes.Length);
				requestStream.Close();
			}
			using (System.Net.HttpWebResponse httpWebResponse = ProcessResponse(request))
			{
				httpWebResponse.Close();
			}
		}
		catch (System.Exception ex)
		{
			ErrorCode = StringTable.Get(100852);
			ErrorMessage = string.Format(StringTable.Get(110786), BucketName, ObjectKey, ex.ToString());
			LogError(ErrorMessage);
			return false;
		}
		SetStatusAndLogInfo(string.Format(StringTable.Get(110592), BucketName, ObjectKey));
		RefreshSource();
		// State 7 is also the state OnPartFinished waits for. Finished is raised only after a
		// successful completion.
		State = 7;
		if (Finished != null)
		{
			Finished(this);
		}
		return true;
	}
}
