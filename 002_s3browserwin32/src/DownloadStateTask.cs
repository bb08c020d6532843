/*
 * Fetches a bucket's state. Execute runs the base step first. Unless the task is cancelled, it
 * then sends one request, parses the response body with StateReport.FromXml into the field behind
 * State2, and puts the state's name into the status.
 */
using System.IO;

using System.Net;



public class DownloadStateTask : AsyncOperation

{

	public StateReport State2

	{

		get

		{

			return this.state;

		}

	}



	protected override void AssignStatus()

	{

		this.Status = string.Format(StringTable.a(98516), this.BucketName);

	}



	public DownloadStateTask(string bucketName)

	{

		this.BucketName = bucketName;

		this.AddEmptyParameter(StringTable.a(25105));

		this.AssignStatus();

	}



	public override bool Execute()

	{

		// A false base result ends the task at once with false. A cancelled task still returns
		// true but skips the request, so State2 is not set by this call.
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

				using (HttpWebResponse httpWebResponse = this.ProcessResponse(base.GetRequest(StringTable.a(39714))))

				{

					using (Stream stream = httpWebResponse.GetResponseStream())

					{

						this.state = StateReport.FromXml(stream);

					}

					httpWebResponse.Close();

				}

				this.SetStatusAndLogInfo(string.Format(StringTable.a(98334), this.BucketName, StateReport.StateName(this.State2.StateValue)));

			}

			result = true;

		}

		return result;

	}



	private StateReport state;

}
