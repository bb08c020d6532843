/*
 * Do checks the bucket name and the settings label, and then calls PrepareTarget before it sends
 * settings.Describe as a signed body. PrepareTarget asks ToggleTask whether the label's bucket is
 * enabled. If it is not, PostToTarget posts to it using the source location. If it is, both
 * buckets must report the same location, and then the target's policy gets two group grants.
 * Bucket locations are looked up lazily through PathMessage and cached in fields. When a sub-task
 * fails, its ErrorCode and ErrorMessage are copied here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

/// <summary>
/// Switches logging on for bucket BucketName toward the bucket named by settings.Label, preparing the
/// target first.
/// </summary>
public class UploadRequest : AsyncOperation
{
	/// <summary>
	/// True only after PostToTarget succeeds. The grant path and a successful Do leave it false.
	/// </summary>
	public bool IsSucceeded
	{
		get
		{
			return this.completed;
		}
	}

	AccountSettings settings;
	bool completed;
	string sourceLocation;
	string targetLocation;

	string SourceLocation
	{
		get
		{
			// A null or empty lookup result is not cached, so the next access runs PathMessage
			// again.
			if (String.IsNullOrEmpty(this.sourceLocation))
			{
				PathMessage message = new PathMessage(this.BucketName);
				message.ClientConfig = this.ClientConfig;
				WorkerPool.ProcessWithRetry(message);
				this.sourceLocation = message.Location;
			}
			return this.sourceLocation;
		}
	}

	string TargetLocation
	{
		get
		{
			if (String.IsNullOrEmpty(this.targetLocation))
			{
				PathMessage message = new PathMessage(this.settings.Label);
				message.ClientConfig = this.ClientConfig;
				WorkerPool.ProcessWithRetry(message);
				this.targetLocation = message.Location;
			}
			return this.targetLocation;
		}
	}

	protected override void AssignStatus()
	{
		this.Status = String.Format(StringTable.a(102670), this.BucketName);
	}
	
	public UploadRequest(string bucket, AccountSettings settings)
	{
		this.BucketName = bucket;
		this.settings = settings;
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
		// These checks run after LogStatus and throw rather than returning false.
		if (String.IsNullOrEmpty(this.BucketName))
		{
			throw new System.ArgumentException(StringTable.a(102739));
		}
		if (null == this.settings)
		{
			throw new System.ArgumentException(StringTable.a(102757));
		}
		if (String.IsNullOrEmpty(this.settings.Label))
		{
			throw new System.ArgumentException(StringTable.a(102794));
		}
		// The target is prepared before the configuration is sent; if preparation fails nothing is
		// sent and ErrorCode/ErrorMessage hold the reason.
		if (!this.PrepareTarget())
		{
			return false;
		}
		byte[] body = Encoding.UTF8.GetBytes(this.settings.Describe());
		// The body digest goes into the request, and ContentLength is set before writing, as in
		// PageRequest.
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
		this.SetStatusAndLogInfo(String.Format(StringTable.a(102853), this.BucketName));
		return true;
	}
	
	bool IsTargetEnabled()
	{
		ToggleTask task = new ToggleTask(this.settings.Label);
		task.ClientConfig = this.ClientConfig;
		WorkerPool.ProcessWithRetry(task);
		// The result of ProcessWithRetry is ignored here; only IsEnabled decides.
		return task.IsEnabled;
	}
	
	bool PostToTarget()
	{
		// Reading SourceLocation may trigger a PathMessage lookup for the source bucket first.
		PostRequestTask task = new PostRequestTask(this.settings.Label, this.SourceLocation);
		task.ClientConfig = this.ClientConfig;
		task.AddHeader(new BucketItem(StringTable.a(37462), StringTable.a(102416)));
		if (!WorkerPool.ProcessWithRetry(task))
		{
			this.ErrorCode = task.ErrorCode;
			this.ErrorMessage = task.ErrorMessage;
			return false;
		}
		this.completed = true;
		return true;
	}
	
	bool EnsureGroupGrants()
	{
		ResultDownloadTask download = new ResultDownloadTask(this.settings.Label, null);
		download.ClientConfig = this.ClientConfig;
		if (!WorkerPool.ProcessWithRetry(download))
		{
			this.ErrorCode = download.ErrorCode;
			this.ErrorMessage = download.ErrorMessage;
			return false;
		}
		// Both matching grants must already exist to skip the upload. For example, if only the
		// permission-1 grant exists, both new grants are still appended, so permission 1 then
		// appears twice.
		bool hasFirst = false, hasSecond = false;
		Grant[] existing = download.Result.Grants;
		for (int i = 0; i < existing.Length; i++)
		{
			Grant grant = existing[i];
			if (grant.Grantee.GranteeType == 3)
			{
				if (grant.Permission == 1)
				{
					hasFirst = true;
				}
				if (grant.Permission == 2)
				{
					hasSecond = true;
				}
			}
		}
		if (hasFirst && hasSecond)
		{
			return true;
		}
		// Existing grants are kept, and the downloaded policy object itself is modified and
		// uploaded.
		List<Grant> grants = new List<Grant>(download.Result.Grants);
		AccessControlPolicy policy = download.Result;
		Grant first = new Grant();
		Grant second = new Grant();
		first.Grantee = new GroupGrantee();
		second.Grantee = new GroupGrantee();
		first.Permission = 1;
		second.Permission = 2;
		grants.Add(first);
		grants.Add(second);
		policy.Grants = grants.ToArray();
		ResultUploadTask upload = new ResultUploadTask(this.settings.Label, null, policy);
		upload.ClientConfig = this.ClientConfig;
		if (!WorkerPool.ProcessWithRetry(upload))
		{
			this.ErrorCode = upload.ErrorCode;
			this.ErrorMessage = upload.ErrorMessage;
			return false;
		}
		return true;
	}
	
	bool HasSameLocation()
	{
		// Both location lookups happen here if they are not yet cached. A mismatch sets the error
		// fields and logs the message.
		if (this.SourceLocation == this.TargetLocation)
		{
			return true;
		}
		this.ErrorCode = StringTable.a(102413);
		this.ErrorMessage = StringTable.a(102445);
		this.LogError(this.ErrorMessage);
		return false;
	}
	
	bool PrepareTarget()
	{
		// A target that is not enabled goes straight to PostToTarget, with no location check and
		// no grants. An enabled target in another location reaches the final false, with the error
		// already set by HasSameLocation.
		if (!this.IsTargetEnabled())
		{
			return this.PostToTarget();
		}
		if (this.HasSameLocation())
		{
			return this.EnsureGroupGrants();
		}
		return false;
	}
}
