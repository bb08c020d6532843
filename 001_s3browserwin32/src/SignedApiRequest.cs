/*
 * Base for API calls that are signed with HMAC-SHA256 over a sorted parameter set. The constructor
 * seeds fixed parameters, including an escaped local timestamp. GetRequest merges the caller's
 * query pairs into that set and signs it with the configured secret key. It then returns a request
 * whose URL carries the access key, every parameter and the signature. SendCommand is the shortcut
 * for calls whose reply is discarded.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Net;

public abstract class SignedApiRequest : AsyncOperation {
	/// <summary>
	/// Sorted keys give both the signed text and the URL the same stable parameter order. The
	/// dictionary lives on the instance, so pairs merged by one GetRequest call remain for later
	/// calls.
	/// </summary>
	protected System.Collections.Generic.SortedDictionary<string, string> parameters = new System.Collections.Generic.SortedDictionary<string, string>(new NullSafeStringComparer());
	protected SignedApiRequest(string value) {
		this.parameters.Add(StringTable.a(108992), value);
		this.parameters.Add(StringTable.a(108549), StringTable.a(108596));
		this.parameters.Add(StringTable.a(109033), StringTable.a(108571));
		this.parameters.Add(StringTable.a(109000), System.Uri.EscapeDataString(DateTimeHelper.FormatLocalNow()));
		this.parameters.Add(StringTable.a(109053), StringTable.a(109028));
	}

	/// <summary>
	/// One call whose reply carries nothing the caller reads: the response is only closed, and
	/// doneText is logged.
	/// </summary>
	protected bool SendCommand(string query, string doneText) {
		// A failed base check returns false. A cancelled operation returns true without sending
		// anything.
		if (!base.Do())
			return false;
		if (isCancelled)
			return true;
		LogStatus();
		using (HttpWebResponse resp = ProcessResponse(GetRequest(StringTable.Get(37369), query))) {
			resp.Close();
		}
		SetStatusAndLogInfo(doneText);
		return true;
	}

	protected override System.Net.HttpWebRequest GetRequest(string method, string parameters) {
		if(null != parameters) {
			// Each pair is split on the first '=' only, so "a=b=c" gives the name "a" and the
			// value "b=c". The name gets a fixed prefix and the value is URI-escaped.
			string[] args = parameters.Split(new char[]{'&'}, System.StringSplitOptions.RemoveEmptyEntries);
			if(null != args) {
				for(int i = 0; i < args.Length; i++) {
					string key = args[i];
					string[] values = key.Split(new char[]{'='}, 2);
					if(null != values && 2 == values.Length) {
						string name = StringTable.a(108601) + values[0];
						string value = System.Uri.EscapeDataString(values[1]);
						// A repeated name overwrites the earlier value, including one set by the
						// constructor or by a previous call.
						if(this.parameters.ContainsKey(name)) {
							this.parameters[name] = value;
						}
						else {
						    this.parameters.Add(name, value);
						}
					}
					else {
						// A piece with no '=' is logged as an error but skipped, and the request
						// is still built and signed.
						this.SetStatusAndLogError(StringTable.a(108603));
					}
				}
			}
		}
		string accessString = string.Format(StringTable.a(108616), System.Uri.EscapeDataString(ClientConfig.AccessKey));
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		sb.AppendFormat(StringTable.a(27427), method);
		sb.Append(StringTable.a(108646));
		sb.Append(StringTable.a(108645));
		sb.Append(accessString);
		foreach(var key in this.parameters.Keys) {
			sb.AppendFormat(StringTable.a(108691), key, this.parameters[key]);
		}
		// This replacement changes only the text being signed, not the URL built below.
		sb = sb.Replace(StringTable.a(34000), StringTable.a(108699));
		System.Text.Encoding encoding = new System.Text.UTF8Encoding();

		System.Security.Cryptography.HMACSHA256 hmac = new HMACSHA256(encoding.GetBytes(ClientConfig.SecretKey));
		// The UTF-8 bytes of the signed text are hashed, Base64-encoded and then URI-escaped, so
		// characters such as '+' and '/' survive in the query string.
		String signature = System.Uri.EscapeDataString(Convert.ToBase64String(hmac.ComputeHash(encoding.GetBytes(sb.ToString().ToCharArray()))));
		System.Text.StringBuilder url = new System.Text.StringBuilder();
		url.Append(StringTable.a(108679));
		url.Append(accessString);
		// The URL repeats the access string and parameters in the same order as the signed text,
		// and appends the signature last.
		foreach(var key in this.parameters.Keys) {
			url.AppendFormat(StringTable.a(108691), key, this.parameters[key]);
		}
		url.AppendFormat(StringTable.a(108731), signature);
		System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url.ToString());
		request.Method = method;
		ProxyHelper.ApplyProxy(request);
		request.UserAgent = string.Format(StringTable.a(37598), AppStrings.ProductName, AppStrings.ProductVersion, AppStrings.ProductFolder);
		return request;
	}
}
