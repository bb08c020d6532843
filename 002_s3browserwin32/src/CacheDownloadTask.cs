/*
 * Downloads a bucket's CacheEntry, parses it from the response body and stores it in SyncObjectMap
 * under the bucket name.
 */
using System.IO;
using System.Net;

public class CacheDownloadTask : AsyncOperation
{
	private CacheEntry entry;

	private bool headersFlag;

	public CacheEntry Entry => entry;

	public new bool Headers => headersFlag;

	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.Get(112903), BucketName);
	}

	public CacheDownloadTask(string bucketname)
	{
		BucketName = bucketname;
		AddEmptyParameter(StringTable.Get(25096));
		AssignStatus();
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
		LogStatus();
		using (HttpWebResponse httpWebResponse = ProcessResponse(GetRequest(StringTable.Get(39714))))
		{
			using (Stream stream = httpWebResponse.GetResponseStream())
			{
				entry = CacheEntry.FromStream(stream);
				stream.Close();
			}
			httpWebResponse.Close();
		}
		// CacheTask.Execute reads SyncObjectMap first, so caching the entry here spares it another
		// download for this bucket.
		SyncObjectMap.SetValue(BucketName, entry);
		SetStatusAndLogInfo(string.Format(StringTable.Get(112958), BucketName, entry));
		return true;
	}
}
