/*
 * Sends one request for an object and discards the response, so only success or failure matters.
 * The probe runs only if CacheTask's cache check passes.
 */
using System.Net;

public class CacheProbeTask : CacheTask
{
	public override string Status
	{
		get
		{
			// A status set explicitly is used first. AssignStatus clears it to null, so by default
			// the status is built from bucket, key and region.
			if (base.Status != null)
			{
				return base.Status;
			}
			return string.Format(StringTable.Get(112816), BucketName, ObjectKey, RegionName);
		}
	}

	protected override void AssignStatus()
	{
		Status = null;
	}

	public CacheProbeTask(string bucketname, DocumentEntry location)
	{
		BucketName = bucketname;
		if (location != null)
		{
			ObjectKey = location.Name;
			RegionName = location.Description;
			return;
		}
		ObjectKey = null;
		RegionName = null;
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
		using (HttpWebResponse httpWebResponse = ProcessResponse(GetRequest(StringTable.Get(105072))))
		{
			httpWebResponse.Close();
		}
		SetStatusAndLogInfo(string.Format(StringTable.Get(112854), BucketName, ObjectKey));
		return true;
	}
}
