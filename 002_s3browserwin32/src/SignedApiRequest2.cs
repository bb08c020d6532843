using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;

public abstract class SignedApiRequest2 : AsyncOperation {
	protected string Label = "";

	protected SignedApiRequest2(int source_type) {
		switch (source_type) {
			case 0: {
				this.Label = "buckets";
				break;
			}

			case 1: {
				this.Label = "";
				break;
			}

			default: {
				this.SetStatusAndLogError(@"source_type is undefined.");
				break;
			}
		}
	}

	protected override HttpWebRequest GetRequest(string method, string parameters) {
		// The same date string is sent in x-amz-date and is the only data signed, so the header
		// and the signature must both come from this one value.
		string text = DateFormatter.d();
		Encoding encoding = new UTF8Encoding();
		HMACSHA1 hMACSHA = new HMACSHA1(encoding.GetBytes(ClientConfig.SecretKey));
		string str = Convert.ToBase64String(hMACSHA.ComputeHash(encoding.GetBytes(text.ToString().ToCharArray())));
		string uriString = "https://" + this.Label + parameters;
		HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(uriString);
		httpWebRequest.Method = method;
		httpWebRequest.Headers.Add("x-amz-date", text);
		httpWebRequest.Headers.Add("Authorization", string.Format("AWS {0}:{1}", ClientConfig.AccessKey, str));
		ProxyConfigurator.ApplyProxy(httpWebRequest);
		httpWebRequest.UserAgent = string.Format("S3 Browser {0} {1} {2}", Endpoints.ProductName, Endpoints.ClientId, Endpoints.BaseUrl);
		return httpWebRequest;
	}
}
