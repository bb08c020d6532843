/// <summary>
/// Sends one request for a bucket after the base Execute step and, unless cancelled, records a
/// status message once the response has been processed and disposed.
/// </summary>
public class PingTask : AsyncOperation
{
	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.a(105712), BucketName);
	}

	public PingTask(string bucketName)
	{
		BucketName = bucketName;
		AssignStatus();
		this.AddEmptyParameter(StringTable.a(25314));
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
		using (ProcessResponse(GetRequest(StringTable.a(105072))))
		{
			SetStatusAndLogInfo(string.Format(StringTable.a(105516), BucketName));
			return true;
		}
	}
}
