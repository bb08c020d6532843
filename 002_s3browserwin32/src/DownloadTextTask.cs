/*
 * Downloads a bucket resource as plain text. Once the base Execute succeeds and the task isn't
 * cancelled, one request's response body is read whole into Content and a completion status is
 * logged.
 */
using System.IO;

using System.Net;



public class DownloadTextTask : AsyncOperation

{

	protected override void AssignStatus()

	{

		this.Status = string.Format(StringTable.a(98950), this.BucketName);

	}



	public DownloadTextTask(string bucketName)

	{

		this.BucketName = bucketName;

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

				// When ErrorCode equals this table string, the request is skipped and Content
				// keeps its earlier value, yet the completion status is still set and true is
				// returned.
				if (StringTable.a(99004) != this.ErrorCode)

				{

					this.LogStatus();

					using (HttpWebResponse httpWebResponse = this.ProcessResponse(base.GetRequest(StringTable.a(39714))))

					{

						using (Stream stream = httpWebResponse.GetResponseStream())

						{

							StreamReader streamReader = new StreamReader(stream);

							this.Content = streamReader.ReadToEnd();

						}

						httpWebResponse.Close();

					}

				}

				this.SetStatusAndLogInfo(string.Format(StringTable.a(99012), this.BucketName));

			}

			result = true;

		}

		return result;

	}



	public string Content;

}
