/// <summary>
/// Checks the cache before CacheProbeTask and CacheUploadTask send their own requests. When
/// versioning is supported, it reads the bucket's CacheEntry from SyncObjectMap and downloads it
/// with CacheDownloadTask on a miss. An Obsolete entry, or a preset succeeded flag, requires a
/// checksum header built from GetErrorText; without that text the check sets an error and returns
/// false. A missing entry is only logged.
/// </summary>
public class CacheTask : AsyncOperation
{
	protected bool succeeded;

	public bool IsSucceeded
	{
		get
		{
			return succeeded;
		}
	}

	protected override void AssignStatus()
	{
		Status = null;
	}

	public override bool Execute()
	{
		if (!base.Execute())
		{
			return false;
		}
		if (isCancelled)
		{
			return true;
		}
		if (!ClientConfig.VersioningSupported)
		{
			return true;
		}
		CacheEntry entry = SyncObjectMap.GetValue(BucketName);
		if (entry == null)
		{
			CacheDownloadTask task = new CacheDownloadTask(BucketName);
			task.ClientConfig = ClientConfig;
			if (AccountController.RunTask(task))
			{
				entry = task.Entry;
			}
		}
		if (entry != null)
		{
			succeeded |= entry.Obsolete;
		}
		else
		{
			LogError(StringTable.Get(113204));
		}
		if (!succeeded)
		{
			return true;
		}
		string errorText = AsyncOperation.GetErrorText();
		if (!string.IsNullOrEmpty(errorText))
		{
			AddHeaderIfAllowed(AsyncOperation.ChecksumHeader, ClientConfig.HeaderPrefix + StringTable.Get(39072) + errorText);
			return true;
		}
		ErrorCode = StringTable.Get(100852);
		ErrorMessage = StringTable.Get(113270);
		return false;
	}
}
