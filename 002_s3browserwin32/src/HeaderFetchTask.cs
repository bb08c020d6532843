/*
 * Requests one object's headers and copies each response header into two places: an ordered
 * NamedItem list, exposed as a fresh array through Headers2, and HeaderMap, keyed by header name.
 * Status text falls back to bucket, key and an optional region suffix, matching the message logged
 * on success.
 */
using System.Collections.Generic;
using System.Net;

public class HeaderFetchTask : AsyncOperation
{
	public override string Status
	{
		get
		{
			if (base.Status != null)
			{
				return base.Status;
			}
			// The region part is null when RegionName is empty, so string.Format renders nothing
			// there.
			return string.Format(StringTable.Get(113006), BucketName, ObjectKey, (!string.IsNullOrEmpty(RegionName)) ? (StringTable.Get(101291) + RegionName) : null);
		}
	}

	protected override void AssignStatus()
	{
		Status = null;
	}

	private List<NamedItem> headerItems = new List<NamedItem>();

	public Dictionary<string, string> HeaderMap = new Dictionary<string, string>();

	public HeaderFetchTask(string bucketname, DocumentEntry location)
	{
		BucketName = bucketname;
		if (location != null)
		{
			ObjectKey = location.Name;
			RegionName = location.Description;
			return;
		}
		ObjectKey = null;
		RegionName = null;
	}

	public NamedItem[] Headers2
	{
		get
		{
			return headerItems.ToArray();
		}
	}

	public override bool Execute()
	{
		if (!base.Execute())
		{
			return false;
		}
		if (isCancelled)
		{
			return true;
		}
		LogStatus();
		// TimeoutTicks stays -1 until a response arrives. It then takes ContentLength, which
		// HttpWebResponse also reports as -1 when the length is unknown.
		TimeoutTicks = -1L;
		using (HttpWebResponse httpWebResponse = ProcessResponse(GetRequest(StringTable.Get(112774))))
		{
			TimeoutTicks = httpWebResponse.ContentLength;
			if (httpWebResponse.Headers != null)
			{
				foreach (string item in httpWebResponse.Headers.Keys)
				{
					headerItems.Add(new NamedItem(item, httpWebResponse.Headers[item]));
					HeaderMap.Add(item, httpWebResponse.Headers[item]);
				}
			}
			httpWebResponse.Close();
		}
		SetStatusAndLogInfo(string.Format(StringTable.Get(112793), BucketName, ObjectKey, (!string.IsNullOrEmpty(RegionName)) ? (StringTable.Get(101291) + RegionName) : null));
		return true;
	}
}
