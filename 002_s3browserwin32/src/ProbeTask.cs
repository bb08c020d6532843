/*
 * Checks a bucket with one request whose body is never read, then sets a completion status. It
 * follows the same flow as HeartbeatTask but runs through Execute.
 */
using System.Net;



public class ProbeTask : AsyncOperation

{

	protected override void AssignStatus()

	{

		this.Status = string.Format(StringTable.a(98916), this.BucketName);

	}



	public ProbeTask(string bucketName)

	{

		this.BucketName = bucketName;

		// Uses the same empty parameter as DownloadTextTask, so both tasks build their requests
		// with that parameter.
		this.AddEmptyParameter(StringTable.a(25161));

		this.AssignStatus();

	}



	public override bool Execute()

	{

		bool flag = base.Execute();

		bool result;

		if (!flag)

		{

			result = false;

		}

		else

		{

            if (!this.isCancelled)

			{

				this.LogStatus();

				using (HttpWebResponse httpWebResponse = this.ProcessResponse(base.GetRequest(StringTable.a(105072))))

				{

					httpWebResponse.Close();

				}

				this.SetStatusAndLogInfo(string.Format(StringTable.a(98705), this.BucketName));

			}

			result = true;

		}

		return result;

	}

}
