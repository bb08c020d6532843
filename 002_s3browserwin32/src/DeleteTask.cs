/*
 * Sends one request for a single key in a bucket and logs a completion message naming the bucket
 * and key. Before building the request it sets skipAclInherit, calls FetchAcl, and removes the key
 * from the parameters.
 */
using System.Net;

public class DeleteTask : TransferTask2
{
	public override string Status
	{
		get
		{
			string result;
			if (base.Status != null)
			{
				result = base.Status;
			}
			else
			{
				result = string.Format(StringTable.a(114505), this.ObjectKey);
			}
			return result;
		}
	}

	protected override void AssignStatus()
	{
		this.Status = null;
	}

	public DeleteTask(string bucketName, string key)
	{
		this.BucketName = bucketName;
		// The key is stored as LinkHelper.EnsureSuffix returns it, and the Status text and log
		// message use that stored form.
		this.ObjectKey = LinkHelper.EnsureSuffix(key);
	}

	public override bool Execute()
	{
		bool flag = base.Execute();
		if (flag)
		{
			if (!this.isCancelled)
			{
				this.LogStatus();
				this.skipAclInherit = true;
				this.FetchAcl();
				this.RemoveParameter(this.ObjectKey);
				string contentHash = StringTable.a(114514);
				HttpWebRequest httpWebRequest = this.GetRequest(StringTable.a(104210), contentHash);
				// The body is a single byte, matching the ContentLength of 1 declared just before.
				httpWebRequest.ContentLength = 1L;
				httpWebRequest.GetRequestStream().WriteByte(48);
				HttpWebResponse httpWebResponse = this.ProcessResponse(httpWebRequest);
				using (httpWebResponse)
				{
					httpWebResponse.Close();
				}
				this.SetStatusAndLogInfo(string.Format(StringTable.a(114321), this.BucketName, this.ObjectKey));
			}
		}
		return flag;
	}
}
