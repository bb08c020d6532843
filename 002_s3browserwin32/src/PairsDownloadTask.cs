/*
 * Fetches a pair list for one bucket and parses it with PairList.Load. Pairs holds an empty list
 * until Do completes a download. Do checks the base step, cancellation and the error code before
 * sending the request, then reports the number of pairs.
 */
using System.IO;
using System.Net;

public class PairListFetchTask : AsyncOperation
{
	private PairList pairs = new PairList();

	public PairList Pairs => pairs;

	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.a(99233), BucketName);
	}

	public PairListFetchTask(string bucketName)
	{
		BucketName = bucketName;
		AssignStatus();
		this.AddEmptyParameter(StringTable.a(25146));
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
		// When base.Do leaves this error code, the request is skipped and a count of zero is
		// reported.
		if (StringTable.a(99277) != ErrorCode)
		{
			LogStatus();
			using (HttpWebResponse httpWebResponse = ProcessResponse(GetRequest(StringTable.a(39714))))
			{
				using (Stream stream = httpWebResponse.GetResponseStream())
				{
					pairs = PairList.Load(stream);
				}
				httpWebResponse.Close();
			}
		}
		// Items copies the list, so Length is the count at this moment.
		SetStatusAndLogInfo(string.Format(StringTable.a(99288), pairs.Items.Length, BucketName));
		return true;
	}
}
