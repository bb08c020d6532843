/// <summary>
/// Builds query-signed HTTP requests. The constructor seeds a sorted parameter set with the action,
/// fixed entries and an escaped timestamp. GetRequest merges the caller's parameters and signs a
/// canonical string with HMAC-SHA256 under the secret key. It returns a request whose URL carries
/// the same parameters plus the signature.
/// </summary>
public abstract class SignedApiRequest : AsyncOperation {
    /// <summary>
    /// Both the string to sign and the URL walk this set in the comparer's sorted order, so they
    /// list the parameters identically.
    /// </summary>
    protected System.Collections.Generic.SortedDictionary<string, string> QueryParameters = new System.Collections.Generic.SortedDictionary<string, string>((System.Collections.Generic.IComparer<string>)new NullSafeStringComparer());
    protected SignedApiRequest(string action) {
        QueryParameters.Add(StringTable.a(107289), action);
        QueryParameters.Add(StringTable.a(107281), StringTable.a(107296));
        QueryParameters.Add(StringTable.a(107325), StringTable.a(107331));
        // The timestamp is escaped once here, so it enters both the signed string and the URL
        // already escaped.
        QueryParameters.Add(StringTable.a(107329), System.Uri.EscapeDataString(DateFormatter.e()));
        QueryParameters.Add(StringTable.a(107358), StringTable.a(107349));
    }
    protected override System.Net.HttpWebRequest GetRequest(string method, string parameters) {
        if (parameters != null) {
            string[] pairs = parameters.Split(new char[] { '&' }, System.StringSplitOptions.RemoveEmptyEntries);
            foreach (string pair in pairs) {
                string[] parts = pair.Split(new char[] { '=' }, 2);
                if (parts != null && 2 == parts.Length) {
                    // Each caller key gets a fixed prefix and an escaped value, and a repeated key
                    // overwrites the earlier one, so "a=1&a=2" keeps only 2.
                    string key = StringTable.a(107362) + parts[0];
                    string value = System.Uri.EscapeDataString(parts[1]);
                    if (QueryParameters.ContainsKey(key)) {
                        QueryParameters[key] = value;
                    } else {
                        QueryParameters.Add(key, value);
                    }
                } else {
                    // A pair without '=' is logged as an error and skipped, and the request is
                    // still built.
                    SetStatusAndLogError(StringTable.a(107360));
                }
            }
        }
        string accessKeyParameter = string.Format(StringTable.a(107153), (object)System.Uri.EscapeDataString(ClientConfig.AccessKey));
        System.Text.StringBuilder stringToSign = new System.Text.StringBuilder();
        stringToSign.AppendFormat(StringTable.a(25208), (object)method);
        stringToSign.Append(StringTable.a(107195));
        stringToSign.Append(StringTable.a(107174));
        stringToSign.Append(accessKeyParameter);
        foreach (string key in QueryParameters.Keys) {
            stringToSign.AppendFormat(StringTable.a(107208), (object)key, (object)QueryParameters[key]);
        }
        // This replacement touches only the string to sign and not the URL built below.
        stringToSign = stringToSign.Replace(StringTable.a(36361), StringTable.a(107200));
        System.Text.Encoding encoding = new System.Text.UTF8Encoding();
        System.Security.Cryptography.HMACSHA256 hmac = new System.Security.Cryptography.HMACSHA256(encoding.GetBytes(ClientConfig.SecretKey));
        // The Base64 signature is escaped because '+', '/' and '=' would otherwise be misread in
        // the query string.
        string signature = System.Uri.EscapeDataString(System.Convert.ToBase64String(hmac.ComputeHash(encoding.GetBytes(stringToSign.ToString().ToCharArray()))));
        System.Text.StringBuilder url = new System.Text.StringBuilder();
        url.Append(StringTable.a(107204));
        url.Append(accessKeyParameter);
        foreach (string key in QueryParameters.Keys) {
            url.AppendFormat(StringTable.a(107208), (object)key, (object)QueryParameters[key]);
        }
        url.AppendFormat(StringTable.a(107232), (object)signature);
        System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url.ToString());
        request.Method = method;
        ProxyConfigurator.ApplyProxy(request);
        request.UserAgent = string.Format(StringTable.a(38915), (object)Endpoints.ProductName, (object)Endpoints.ClientId, (object)Endpoints.BaseUrl);
        return request;
    }
}
