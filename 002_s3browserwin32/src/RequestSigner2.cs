/// <summary>
/// Builds signed request text from the selected account's keys. CreateSignature HMAC-signs a
/// timestamp, method and path. BuildSignedParameters fills sorted parameters, has SignatureHelper
/// sign them, and then adds the signature as one more parameter.
/// </summary>
public class RequestSigner2 {
    public static string CreateSignature(string method, string path, System.DateTime time) {
        System.Security.Cryptography.HMAC hmac = System.Security.Cryptography.HMAC.Create();
        hmac.Key = System.Text.Encoding.ASCII.GetBytes(AccountManager.SelectedAccount.SecretKey);
        double seconds = ToUnixTime(time);
        // The value holds whole seconds, so this text has no decimal point. The same text goes
        // into both the signed string and the returned result.
        string timestamp = seconds.ToString();
        string stringToSign = string.Format(StringTable.a(35810), timestamp, method, path);
        byte[] hash = hmac.ComputeHash(System.Text.Encoding.ASCII.GetBytes(stringToSign));
        // Base64 output can contain '+', '/' and '=', which EscapeDataString below turns into
        // percent-escapes.
        string signature = System.Convert.ToBase64String(hash);
        return string.Format(StringTable.a(35831), AccountManager.SelectedAccount.AccessKey, timestamp, System.Uri.EscapeDataString(signature));
    }
    public static string BuildSignedParameters(string region, string bucket, string key, int expires, string host) {
        System.DateTime now = System.DateTime.Now;
        string payloadHash = StringTable.a(35642);
        System.Collections.Generic.SortedDictionary<string, string> headers = new System.Collections.Generic.SortedDictionary<string, string>();
        headers.Add(StringTable.a(35617), host);
        System.Collections.Generic.SortedDictionary<string, string> parameters = new System.Collections.Generic.SortedDictionary<string, string>();
        parameters.Add(StringTable.a(35474), StringTable.a(35490));
        parameters.Add(StringTable.a(35677), string.Format(StringTable.a(35692), AccountManager.SelectedAccount.AccessKey, DateTimeHelper.FormatUtc(now), region));
        parameters.Add(StringTable.a(35505), DateTimeHelper.FormatLocalAsUtc(now));
        parameters.Add(StringTable.a(35456), expires.ToString());
        parameters.Add(StringTable.a(35657), StringTable.a(35617));
        // When the host begins with the bucket name followed by a fixed string, the path is just
        // the key. Otherwise the bucket name, ApiSuffix and key are joined.
        string resourcePath = host.StartsWith(bucket + StringTable.a(35620)) ? key : bucket + ApiContext.ApiSuffix + key;
        string signature = HexConverter.ToHexString(SignatureHelper.ComputeSignature(AccountManager.SelectedAccount, region, StringTable.a(39714), resourcePath, parameters, now, headers, payloadHash));
        // The signature parameter is added only after signing, so it is not among the parameters
        // that were signed.
        parameters.Add(StringTable.a(35534), signature);
        return StringTable.a(35550) + SignatureHelper.ToQueryString(parameters);
    }
    /// <summary>
    /// Truncates toward zero to whole seconds, so 90.7 seconds past the epoch gives 90.
    /// </summary>
    private static double ToUnixTime(System.DateTime time) {
        return (long)(time.ToUniversalTime() - new System.DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
    }
    public RequestSigner2() {
    }
}
