/*
 * Sends one request for a bucket and ignores its response body. Do returns false only when the
 * base Do fails; otherwise it returns true, including when the task is cancelled.
 */
using System.Net;



public class HeartbeatTask : AsyncOperation

{

	protected override void AssignStatus()

	{

		this.Status = string.Format(StringTable.a(99148), this.BucketName);

	}



	public HeartbeatTask(string bucketName)

	{

		this.BucketName = bucketName;

		this.AddEmptyParameter(StringTable.a(25146));

		this.AssignStatus();

	}



	public override bool Do()

	{

		bool result;

		if (!base.Do())

		{

			result = false;

		}

		else

		{

            if (!this.isCancelled)

			{

				this.LogStatus();

				// The response is only closed and disposed, so reaching the success status depends
				// solely on ProcessResponse returning.
				using (HttpWebResponse httpWebResponse = this.ProcessResponse(base.GetRequest(StringTable.a(105072))))

				{

					httpWebResponse.Close();

				}

				this.SetStatusAndLogInfo(string.Format(StringTable.a(99183), this.BucketName));

			}

			result = true;

		}

		return result;

	}

}
