/*
 * Serializes a CacheEntry to UTF-8 XML, uploads it for a bucket, then caches it in SyncObjectMap.
 * The obsolete argument presets succeeded, so the base check demands the checksum header. The same
 * flag also goes to ToXml.
 */
using System.IO;
using System.Net;
using System.Text;

public class CacheUploadTask : CacheTask
{
	private CacheEntry entry;

	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.Get(113047), BucketName, entry);
	}

	public CacheUploadTask(string bucketname, CacheEntry state, bool obsolete)
	{
		BucketName = bucketname;
		entry = state;
		succeeded = obsolete;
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
		byte[] array = Encoding.UTF8.GetBytes(entry.ToXml(succeeded));
		// The SHA-256 of these exact bytes is passed with the request, so the body written below
		// must be this same array.
		HttpWebRequest httpWebRequest = GetRequest(StringTable.Get(104210), SignatureUtil.HashSha256Bytes(array));
		httpWebRequest.ContentLength = array.Length;
		using (Stream stream = httpWebRequest.GetRequestStream())
		{
			stream.Write(array, 0, array.Length);
			stream.Close();
		}
		using (HttpWebResponse httpWebResponse = ProcessResponse(httpWebRequest))
		{
			httpWebResponse.Close();
		}
		SyncObjectMap.SetValue(BucketName, entry);
		SetStatusAndLogInfo(string.Format(StringTable.Get(113093), BucketName, entry));
		return true;
	}
}
