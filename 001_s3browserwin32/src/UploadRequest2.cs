/*
 * Sends one POST-style upload request whose small UTF-8 body is built from a number given at
 * construction. It sets a Content-MD5 header and signs the request with the body's SHA-256 hex,
 * then writes the body. The reply is discarded and a completion message is logged.
 */
using System.Net;
using System.IO;

public class UploadRequest2 : AsyncOperation {
	public override string Status {
		get {
			return base.Status == null ? string.Format(StringTable.a(112381), BucketName, ObjectKey, number) : base.Status;
		}
	}
	private string RequestBody {
		get {
			return string.Format(StringTable.a(108815), number);
		}
	}
	protected override void AssignStatus() {
		Status = null;
	}

	/// <summary>
	/// Defaults to 1 but is always replaced by the constructor argument.
	/// </summary>
	private int number = 1;
	public UploadRequest2(string bucket, FileItem item, int number) {
		BucketName = bucket;
		ObjectKey = item.Name;
		RegionName = item.Description;
		this.number = number;
		this.AddEmptyParameter(StringTable.a(26819));
	}
	public override bool Do() {
		byte[] post;
		HttpWebRequest request;
		if(!base.Do()) {
			return false;
		}
		if(isCancelled) {
			return true;
		}
		this.LogStatus();
		post = System.Text.Encoding.UTF8.GetBytes(this.RequestBody);
		// Both the MD5 header and the SHA-256 hash passed to GetRequest are computed from the same
		// bytes that are written below, so those bytes must not change in between.
		this.SetContentMd5Header(post);
		request = GetRequest(StringTable.a(113298), SignatureHelper.HexSha256Bytes(post));
		// ContentLength must be set before GetRequestStream is opened.
		request.ContentLength = post.Length;
		using(System.IO.Stream requestStream = request.GetRequestStream()) {
			requestStream.Write(post, 0, post.Length);
			requestStream.Close();
		}
		using(System.Net.HttpWebResponse response = this.ProcessResponse(request)) {
			response.Close();
		}
		this.SetStatusAndLogInfo(string.Format(StringTable.a(108889), BucketName, ObjectKey));
		return true;
	}
}
