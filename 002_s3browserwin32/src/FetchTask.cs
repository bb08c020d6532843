/*
 * Reads the access control list of one key. The constructor takes the key and an optional region
 * from a DocumentEntry and adds an empty-valued parameter. Execute sends the request, keeps what
 * AccessControlList.b returns for the response stream, and exposes it through Result.
 */
using System.IO;
using System.Net;

public class FetchTask : AsyncOperation
{
	private AccessControlList acl;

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
				// The third argument is null when RegionName is empty, otherwise a table prefix
				// followed by the region, so the region appears only when one is known.
				result = string.Format(StringTable.a(114364), new object[]
				{
					this.BucketName,
					this.ObjectKey,
					(((!string.IsNullOrEmpty(this.RegionName)) ? 0 : 1) != 0) ? null : (StringTable.a(101291) + this.RegionName)
				});
			}
			return result;
		}
	}

	protected override void AssignStatus()
	{
		this.Status = null;
	}

	public FetchTask(string bucketName, DocumentEntry entry)
	{
		this.BucketName = bucketName;
		// A null entry leaves both key and region null instead of throwing.
		if (null != entry)
		{
			this.ObjectKey = entry.Name;
			this.RegionName = entry.Description;
		}
		else
		{
			this.ObjectKey = null;
			this.RegionName = null;
		}
		this.AddEmptyParameter(StringTable.a(19097));
	}

	/// <summary>
	/// Stays null until Execute succeeds on a task that was not cancelled.
	/// </summary>
	public AccessControlList Result
	{
		get
		{
			return this.acl;
		}
	}

	public override bool Execute()
	{
		bool flag = base.Execute();
		if (flag)
		{
			if (!this.isCancelled)
			{
				this.LogStatus();
				HttpWebResponse httpWebResponse = this.ProcessResponse(this.GetRequest(StringTable.a(39714)));
				using (httpWebResponse)
				{
					using (Stream responseStream = httpWebResponse.GetResponseStream())
					{
						this.acl = AccessControlList.b(responseStream);
						responseStream.Close();
						responseStream.Dispose();
					}
					httpWebResponse.Close();
				}
				this.SetStatusAndLogInfo(string.Format(StringTable.a(114385), new object[]
				{
					this.BucketName,
					this.ObjectKey,
					(((!string.IsNullOrEmpty(this.RegionName)) ? 0 : 1) != 0) ? null : (StringTable.a(101291) + this.RegionName)
				}));
			}
		}
		return flag;
	}
}
