/*
 * Uploads a StateReport for a bucket. The constructor stores the report and builds the status from
 * its name. Once base.Execute succeeds and the task isn't cancelled, Execute sends the UTF-8 bytes
 * of Describe() as the request body.
 */
using System.IO;

using System.Net;

using System.Text;



public class UploadStateTask : AsyncOperation

{

	public StateReport State3

	{

		get

		{

			return this.state;

		}

	}



	/// <summary>
	/// The state must be assigned before AssignStatus runs, since the status reads its StateValue.
	/// </summary>
	public UploadStateTask(string bucketName, StateReport state)

	{

		this.BucketName = bucketName;

		this.AddEmptyParameter(StringTable.a(25105));

		this.state = state;

		this.AssignStatus();

	}



	protected override void AssignStatus()

	{

		this.Status = string.Format(StringTable.a(98430), this.BucketName, StateReport.StateName(this.state.StateValue));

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

				byte[] array = Encoding.UTF8.GetBytes(this.state.Describe());

				// The SHA-256 of the exact body bytes is passed to GetRequest, so the hashed
				// bytes, ContentLength and the bytes written all come from the same array.
				HttpWebRequest request = base.GetRequest(StringTable.a(104210), SignatureUtil.HashSha256Bytes(array));

				request.ContentLength = (long)array.Length;

				using (Stream requestStream = request.GetRequestStream())

				{

					requestStream.Write(array, 0, array.Length);

				}

				using (HttpWebResponse httpWebResponse = this.ProcessResponse(request))

				{

					httpWebResponse.Close();

				}

				this.SetStatusAndLogInfo(string.Format(StringTable.a(100302), this.BucketName));

			}

			result = true;

		}

		return result;

	}



	private StateReport state;

}
