/*
 * Sends a supplied AccessControlList for one key as the request body. The constructor stores the
 * list and takes the key and optional region from a DocumentEntry. Execute serializes the list
 * with acl.d(), encodes it as UTF-8, and passes its SHA-256 hash to GetRequest. It then writes the
 * bytes and closes the response unread.
 */
using System.IO;
using System.Net;

public class UploadTask2 : AsyncOperation
{
	private AccessControlList acl;

	/// <summary>
	/// Returns the list given to the constructor; Execute does not replace it.
	/// </summary>
	public AccessControlList Payload
	{
		get
		{
			return this.acl;
		}
	}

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
				result = string.Format(StringTable.a(114421), new object[]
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

	public UploadTask2(string bucketName, DocumentEntry entry, AccessControlList accessControlList)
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
		this.acl = accessControlList;
		this.AddEmptyParameter(StringTable.a(19097));
	}

	public override bool Execute()
	{
		bool flag = base.Execute();
		if (flag)
		{
			if (!this.isCancelled)
			{
				this.LogStatus();
				// A null list passed to the constructor surfaces here as a NullReferenceException.
				// The hash, ContentLength and the written body all come from this one byte array.
				byte[] bytes = System.Text.Encoding.UTF8.GetBytes(this.acl.d());
				HttpWebRequest request = this.GetRequest(StringTable.a(104210), SignatureUtil.HashSha256Bytes(bytes));
				request.ContentLength = (long)bytes.Length;
				using (Stream requestStream = request.GetRequestStream())
				{
					requestStream.Write(bytes, 0, bytes.Length);
					requestStream.Close();
					requestStream.Dispose();
				}
				HttpWebResponse httpWebResponse = this.ProcessResponse(request);
				using (httpWebResponse)
				{
					httpWebResponse.Close();
				}
				this.SetStatusAndLogInfo(string.Format(StringTable.a(114217), new object[]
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
