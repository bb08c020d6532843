using System;
using System.IO;
using System.Net;

/// <summary>
/// Reads the current logging configuration of bucket BucketName into Settings, which stays invalid
/// (logging off) until a response is parsed.
/// </summary>
public class LoadRequest : AsyncOperation
{
	public AccountSettings Settings = new AccountSettings(false, null, null);

	protected override void AssignStatus()
	{
		this.Status = String.Format(StringTable.a(106106), this.BucketName);
	}
	
	public LoadRequest(string bucket)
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
		// When isCancelled is set the call returns true without sending a request, so Settings keeps its
		// earlier value.
		if (this.isCancelled)
		{
			return true;
		}
		this.LogStatus();
		HttpWebResponse response = this.ProcessResponse(this.GetRequest(StringTable.a(37369)));
		try
		{
			Stream stream = response.GetResponseStream();
			try
			{
				// Replaced only after the whole body parses; a parse error propagates and leaves
				// the previous Settings.
				this.Settings = AccountSettings.ParseFromStream(stream);
				stream.Close();
			}
			finally
			{
				if (stream != null) stream.Dispose();
			}
			response.Close();
		}
		finally
		{
			if (response != null) response.Dispose();
		}
		this.SetStatusAndLogInfo(String.Format(StringTable.a(106114), this.BucketName));
		return true;
	}
}
