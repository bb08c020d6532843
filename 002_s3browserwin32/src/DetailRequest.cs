/*
 * Fetches the policy of one resource by sending a signed GET for the resource's label with
 * "?policy" appended, then wraps the root element of the XML reply in a DetailPayload. The
 * payload's cgr is set to the resource's Kind, and cgs is set to the reply's x-amz-id-2 header.
 */
using System.IO;
using System.Net;
using System.Xml;

public class DetailRequest : SignedApiRequest2 {
	public Resource Item;
	public DetailPayload Detail;

	protected override void AssignStatus() {
		this.Status = "Fetching policy for " + this.Label + this.Item.Label;
	}

	public DetailRequest(Resource bucketPermission) : base(bucketPermission.Kind) {
		this.Item = bucketPermission;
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
		using (System.Net.HttpWebResponse httpWebResponse = this.ProcessResponse(this.GetRequest("GET", this.Item.Label + "?policy"))) {
			using (Stream responseStream = httpWebResponse.GetResponseStream()) {
				XmlDocument xmlDocument = new XmlDocument();
				// A null XmlResolver keeps the parser from fetching external entities or DTDs
				// named in the reply.
				xmlDocument.XmlResolver = null;
				xmlDocument.Load(responseStream);
				this.Detail = new DetailPayload(this.Item.Kind, xmlDocument.DocumentElement);
				this.Detail.cgr = this.Item.Kind;
				this.Detail.cgs = httpWebResponse.Headers["x-amz-id-2"];
				responseStream.Close();
				responseStream.Dispose();
			}

			httpWebResponse.Close();
		}

		this.SetStatusAndLogInfo("Policy for " + this.Label + this.Item.Label);
		return true;
	}
}
