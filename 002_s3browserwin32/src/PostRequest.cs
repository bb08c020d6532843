/*
 * Sends a policy: the text from the DetailPayload's c() is encoded as UTF-8 and written as the
 * body of a signed PUT, and the XML reply is parsed into an AppConfig stored in Response. The
 * request's source type comes from the payload's cgr, the field DetailRequest fills from the
 * resource Kind.
 */
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

public class PostRequest : SignedApiRequest2 {
	public DetailPayload Source;
	public AppConfig Response;

	protected override void AssignStatus() {
		this.Status = "Setting policy to " + this.Source.cgu.a;
	}

	public PostRequest(DetailPayload bucketPolicy) : base(bucketPolicy.cgr) {
		this.Source = bucketPolicy;
		this.AssignStatus();
	}

	public override bool Execute() {
		if (!base.Execute()) {
			return false;
		}

		if (this.isCancelled) {
			return true;
		}

		this.LogStatus();
		byte[] bytes = Encoding.UTF8.GetBytes(this.Source.c());
		System.Net.HttpWebRequest request = this.GetRequest("PUT", null);
		// ContentLength is the UTF-8 byte count, not the character count, so multi-byte text is
		// sized correctly; it is set before GetRequestStream opens the body.
		request.ContentLength = bytes.Length;
		using (Stream requestStream = request.GetRequestStream()) {
			requestStream.Write(bytes, 0, bytes.Length);
			requestStream.Close();
			requestStream.Dispose();
		}

		// The response is read only after the whole body has been written and the request stream
		// closed.
		using (System.Net.HttpWebResponse httpWebResponse = this.ProcessResponse(request)) {
			using (Stream responseStream = httpWebResponse.GetResponseStream()) {
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.XmlResolver = null;
				xmlDocument.Load(responseStream);
				this.Response = new AppConfig(this.Source.cgr, xmlDocument);
				responseStream.Close();
				responseStream.Dispose();
			}

			httpWebResponse.Close();
		}

		this.SetStatusAndLogInfo(string.Format("{0}://{1}/{2} is granted", this.Response.a, this.Response.d, this.Response.cgp));
		return true;
	}
}
