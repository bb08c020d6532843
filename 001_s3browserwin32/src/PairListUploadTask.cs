using System;
using System.Net;

/// <summary>
/// Writes the bucket's name/value pair list (ItemListDialog): a PUT of the list's text on the same
/// subresource PairListFetchTask reads and HeartbeatTask deletes.
/// Missing in both parts; written from its caller and those siblings and ContentPostTask. The ids
/// of its status texts appear in no copy; they are ids that no other code uses.
/// </summary>
public class PairListUploadTask : AsyncOperation
{
	private PairList pairs;

	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.a(99292), BucketName);
	}

	public PairListUploadTask(string bucketName, PairList pairs)
	{
		BucketName = bucketName;
		this.pairs = pairs;
		AddEmptyParameter(StringTable.a(25146));
		AssignStatus();
	}

	public override bool Do()
	{
		if (!base.Do())
		{
			return false;
		}
		if (isCancelled)
		{
			return true;
		}
		LogStatus();
		// The same bytes feed the checksum header, the payload hash in the signature and the body.
		byte[] data = System.Text.Encoding.UTF8.GetBytes(pairs.ToText());
		SetContentMd5Header(data);
		HttpWebRequest request = GetRequest("PUT", SignatureHelper.HexSha256Bytes(data));
		request.ContentLength = data.Length;
		using (var w = request.GetRequestStream())
		{
			w.Write(data, 0, data.Length);
			w.Close();
		}
		using (HttpWebResponse response = ProcessResponse(request))
		{
			response.Close();
		}
		SetStatusAndLogInfo(string.Format(StringTable.a(99298), pairs.Items.Length, BucketName));
		return true;
	}
}
