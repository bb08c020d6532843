/*
 * Downloads the update catalog for one bucket and parses it into an UpdateCatalog, which the
 * Catalog property exposes. Do runs the base step first, then reads the response stream through
 * UpdateCatalog.Load and reports the entry count.
 */
using System.IO;
using System.Net;

public class CatalogDownloadTask : AsyncOperation
{
	/// <summary>
	/// Starts as an empty catalog, so Catalog and the final count are usable even when the download
	/// is skipped or never run.
	/// </summary>
	private UpdateCatalog catalog = new UpdateCatalog();

	public UpdateCatalog Catalog => catalog;

	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.a(105769), BucketName);
	}

	public CatalogDownloadTask(string bucketName)
	{
		BucketName = bucketName;
		AssignStatus();
		// The retry limit is read once, when the task is built.
		MaxRetryCount = AppSettings.Instance.RetryLimit.UintValue;
		this.AddEmptyParameter(StringTable.a(25314));
	}

	public override bool Do()
	{
		if (!base.Do())
		{
			return false;
		}
		if (isCancelled)
		{
			return true;
		}
		// When base.Do leaves this error code, the download is skipped and the empty catalog
		// is reported as a count of zero.
		if (StringTable.a(105794) != ErrorCode)
		{
			LogStatus();
			using (HttpWebResponse httpWebResponse = ProcessResponse(GetRequest(StringTable.a(39714))))
			{
				using (Stream stream = httpWebResponse.GetResponseStream())
				{
					catalog = UpdateCatalog.Load(stream);
				}
				httpWebResponse.Close();
			}
		}
		// Counts whichever catalog is current at this point, so a skipped download reports 0
		// entries.
		SetStatusAndLogInfo(string.Format(StringTable.a(105837), catalog.Entries.Length, BucketName));
		return true;
	}
}
