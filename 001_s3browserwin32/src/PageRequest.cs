/*
 * Sends the Describe text of an invalid AccountSettings as a UTF-8 request body. Nothing is sent
 * when base.Do fails or the operation is cancelled, and cancellation still returns true. The
 * body's SHA-256 hex digest goes to GetRequest, and ContentLength is set, before the body is
 * written. The response is only closed; its content is not read.
 */
using System;
using System.Net;
using System.Text;

/// <summary>
/// Switches logging off for bucket BucketName by sending the description of an invalid AccountSettings.
/// </summary>
public class PageRequest : AsyncOperation
{
	protected override void AssignStatus()
	{
		this.Status = String.Format(StringTable.a(106200), this.BucketName);
	}
	
	public PageRequest(string bucket)
	{
		this.BucketName = bucket;
		this.AddEmptyParameter(StringTable.a(51424));
		this.AssignStatus();
	}
	
	public override bool Do()
	{
		if (!base.Do())
		{
			return false;
		}
		if (this.isCancelled)
		{
			return true;
		}
		this.LogStatus();
		// The body is built fresh on each call, so it never depends on a previously loaded
		// configuration.
		byte[] body = Encoding.UTF8.GetBytes(new AccountSettings(false, null, null).Describe());
		HttpWebRequest request = this.GetRequest(StringTable.a(105929), SignatureHelper.HexSha256Bytes(body));
		request.ContentLength = body.Length;
		using (System.IO.Stream stream = request.GetRequestStream())
		{
			stream.Write(body, 0, body.Length);
			stream.Close();
		}
		using (HttpWebResponse response = this.ProcessResponse(request))
		{
			response.Close();
		}
		this.SetStatusAndLogInfo(string.Format(StringTable.a(106235), this.BucketName));
		return true;
	}
}
