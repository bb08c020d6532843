/*
 * Builds request-authorization values for a storage client in two signing schemes, and converts a
 * signing-mode number to and from its name. RequestSigner joins the verb, two parameter values,
 * prefixed parameters and a resource path made from the endpoint, bucket, key and selected
 * headers, signs the result with HMAC-SHA1 and Base64-encodes it. SignatureUtil hashes a canonical
 * request with SHA-256 and folds that hash into a string to sign. It then derives a key through
 * four chained HMAC-SHA256 steps and signs the string with it. Both return a NamedItem built from
 * the access key and the signature.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Linq;
using Ionic.Zip;
using Newtonsoft.Json;
using System.Text;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;


/// <summary>
/// Produces a NamedItem whose value carries the access key and a Base64 HMAC-SHA1 signature over
/// one newline-joined string.
/// </summary>
public static class RequestSigner {
    public static NamedItem BuildSignedRequest(ClientConfig config, string bucketName, string objectKey, string httpVerb,
       SortedDictionary<string, string> parameters, SortedDictionary<string, string> headers) {
        StringBuilder sb = new StringBuilder();

        // Parameters are visited in the SortedDictionary's key order, so the appended lines come
        // out sorted by key; keys without the fixed prefix are ignored.
        foreach (string key in parameters.Keys) {
            if (key.StartsWith(StringTable.a(61603))) {
                sb.AppendFormat(StringTable.a(25280), key, parameters[key]);
            }
        }

        StringBuilder hostHeader = new StringBuilder();

        if (config is S3CompatibleProvider) {
            String host = ((S3CompatibleProvider)config).ApiEndpoint;
            string canonicalizedResource = null;
            // Only the part of the endpoint after its first delimiter joins the resource. For
            // "a<delimiter>b" that part is "b". If the delimiter is missing or at index 0, nothing
            // is added.
            int slashpos = host.IndexOf(LinkHelper.Delimiter);
            if (slashpos > 0) {
                canonicalizedResource = host.Substring(slashpos + 1);
            }

            if (!String.IsNullOrEmpty(canonicalizedResource)) {
                hostHeader.AppendFormat(StringTable.a(25311), canonicalizedResource);
            }
        }

        if (!String.IsNullOrEmpty(bucketName)) {
            hostHeader.AppendFormat(StringTable.a(25311), bucketName);
        }    
        // The key is URL-encoded and always appended, even after an empty bucket, so the resource
        // path always ends with the object key.
        hostHeader.AppendFormat(StringTable.a(25311), LinkHelper.UrlEncode(objectKey));

        // These twenty names are the only header keys copied into the resource. The List.Contains
        // match is exact and case-sensitive.
        String[] signableHeaders = new String[20];
        signableHeaders[0] = StringTable.a(19097);
        signableHeaders[1] = StringTable.a(25298);
        signableHeaders[2] = StringTable.a(49721);
        signableHeaders[3] = StringTable.a(25169);
        signableHeaders[4] = StringTable.a(25164);
        signableHeaders[5] = StringTable.a(25321);
        signableHeaders[6] = StringTable.a(25105);
        signableHeaders[7] = StringTable.a(45171);
        signableHeaders[8] = StringTable.a(25138);
        signableHeaders[9] = StringTable.a(25177);
        signableHeaders[10] = StringTable.a(31363);
        signableHeaders[11] = StringTable.a(25096);
        signableHeaders[12] = StringTable.a(25336);
        signableHeaders[13] = StringTable.a(47161);
        signableHeaders[14] = StringTable.a(25335);
        signableHeaders[15] = StringTable.a(25314);
        signableHeaders[16] = StringTable.a(25146);
        signableHeaders[17] = StringTable.a(25161);
        signableHeaders[18] = StringTable.a(25122);
        signableHeaders[19] = StringTable.a(25093);

        List<string> signableHeadersList = new List<string>(signableHeaders);

        StringBuilder sb2 = new StringBuilder();
        foreach (string header in headers.Keys) {
            if (signableHeadersList.Contains(header)) {
                // The first matching header gets '?' and each later one gets '&'. With headers X
                // and Y, X is written after '?' because sb2 is still empty, and Y after '&'.
                sb2.AppendFormat(StringTable.a(25196), sb2.Length > 0 ? '&' : '?', header);

                if (!String.IsNullOrEmpty(headers[header])) {
                    sb2.AppendFormat(StringTable.a(25189), headers[header]);
                }
            }
        }
        hostHeader.Append(sb2);

        string contentMd5 = null;
        // A missing entry leaves the value null. String.Format writes a null argument as an empty
        // string, so its line in the signed text is empty.
        if (parameters.ContainsKey(StringTable.a(34739))) {
            contentMd5 = parameters[StringTable.a(34739)];
        }

        string contentType = null;
        if (parameters.ContainsKey(StringTable.a(34061))) {
            contentType = parameters[StringTable.a(34061)];
        }

        // The order below fixes the signed text: verb, content type, the second parameter value, a
        // fixed separator, the prefixed-parameter lines, then the resource path.
        StringBuilder sb3 = new StringBuilder();
        sb3.AppendFormat(StringTable.a(25208), httpVerb);
        sb3.AppendFormat(StringTable.a(25208), contentType);
        sb3.AppendFormat(StringTable.a(25208), contentMd5);
        sb3.Append(StringTable.a(59224));
        // Trim('\n') removes leading and trailing newlines from the collected parameter lines, so
        // an empty set adds no blank line of its own.
        sb3.AppendFormat(StringTable.a(25208), sb.ToString().Trim('\n'));
        sb3.Append(hostHeader);
           
        UTF8Encoding encoding = new UTF8Encoding();
        // Encoding.GetBytes throws ArgumentNullException when SecretKey is null, so signing needs
        // a configured secret.
        var hmacsha1 = new HMACSHA1(encoding.GetBytes(config.SecretKey));
        string signature = Convert.ToBase64String(hmacsha1.ComputeHash(encoding.GetBytes(sb3.ToString().ToCharArray())));

        return new NamedItem(StringTable.a(35790), string.Format(StringTable.a(25203), config.AccessKey, signature));         
    }
}


public static class SignatureUtil {
    /// <summary>
    /// The key order of the sorted dictionary sets the pair order. A value is written only when it
    /// is non-empty, and Trim drops any '&amp;' left at either end.
    /// </summary>
    public static string BuildQueryString(SortedDictionary<string, string> headers) {
        StringBuilder sb = new StringBuilder();
        foreach (string header in headers.Keys) {
            sb.AppendFormat(StringTable.a(24975), header);
            if (!String.IsNullOrEmpty(headers[header])) {
                sb.AppendFormat(StringTable.a(24961), headers[header]);
            }
        }

        return sb.ToString().Trim('&');
    }

    private static string aws_version4_canonical_headers(SortedDictionary<string, string> headers) {
        StringBuilder sb = new StringBuilder();

        foreach (string header in headers.Keys) {
            // Keys are lowercased after sorting, so the output follows the original keys' order,
            // not the lowercased order.
            sb.AppendFormat(StringTable.a(25280), header.ToLower(), headers[header]);
        }

        return sb.ToString();
    }

    private static string aws_version4_canonical_signed_headers(SortedDictionary<string, string> headers) {
        StringBuilder sb = new StringBuilder();
        foreach (string header in headers.Keys) {
            sb.Append(header.ToLower() + StringTable.a(24965));
        }

        return sb.ToString().Trim(';');
    }

    /// <summary>
    /// Returns the hex form of the SHA-256 digest of the UTF-8 bytes of s. ComputeRequestSignature
    /// uses it for the canonical-request hash.
    /// </summary>
    public static string HashSha256Text(string s) {
        HashAlgorithm hashAlgorihtm = SHA256.Create();
        UTF8Encoding encoding = new UTF8Encoding();
        byte[] hashBytes = hashAlgorihtm.ComputeHash(encoding.GetBytes(s));
        return ByteArrayExtensions.ToHexString(hashBytes);
    }

    /// <summary>
    /// Same as HashSha256Text, but for raw bytes that need no encoding.
    /// </summary>
    public static string HashSha256Bytes(byte[] content) {
        HashAlgorithm ha = SHA256.Create();
        byte[] hashBytes = ha.ComputeHash(content);
        return ByteArrayExtensions.ToHexString(hashBytes);
    }

    private static string canonical_string_for_task1(DateTime currentDateTime, string stringToSign) {
        return string.Format(StringTable.a(24987), DateFormatter.h(currentDateTime), stringToSign);
    }

    private static byte[] sign(byte[] key, byte[] data) {
        var mac = new HMACSHA256(key);
        var hash = mac.ComputeHash(data);
        return hash;
    }

    /// <summary>
    /// Each step keys HMAC-SHA256 with the previous result: the prefixed secret signs the formatted
    /// date, then the region, then two fixed strings. ASCIIEncoding turns any non-ASCII character
    /// in the secret or region into '?'.
    /// </summary>
    private static byte[] get_signature_key(DateTime currentDateTime, string secretAccessKey, string region) {
        ASCIIEncoding asciiEncoding = new ASCIIEncoding();

        string currentShortDateTime = DateFormatter.h(currentDateTime);

        byte[] dateKey = sign(asciiEncoding.GetBytes(StringTable.a(25022) + secretAccessKey), asciiEncoding.GetBytes(currentShortDateTime));
        byte[] dateRegionKey = sign(dateKey, asciiEncoding.GetBytes(region));
        byte[] dateRegionServiceKey = sign(dateRegionKey, asciiEncoding.GetBytes(StringTable.a(25009)));
        byte[] signingKey = sign(dateRegionServiceKey, asciiEncoding.GetBytes(StringTable.a(24995)));

        return signingKey;
    }

    /// <summary>
    /// Builds the value returned by CreateAuthorization from the access key, the formatted date,
    /// the region, the signed-header list and the hex signature.
    /// </summary>
    private static String canonical_string_for_task2(DateTime currentDateTime, byte[] signature, string accessKey, string region, SortedDictionary<string, string> headers) {
        string currentShortDateTime = DateFormatter.h(currentDateTime);
        StringBuilder sb = new StringBuilder();
        sb.Append(StringTable.a(25031));
        sb.AppendFormat(StringTable.a(25081), accessKey, currentShortDateTime, region);
        sb.AppendFormat(StringTable.a(25045), aws_version4_canonical_signed_headers(headers));
        sb.AppendFormat(StringTable.a(25014), ByteArrayExtensions.ToHexString(signature));
        return sb.ToString();
    }

    /// <summary>
    /// Runs ComputeRequestSignature, then wraps the formatted header value in a NamedItem. The same
    /// currentDateTime must reach both steps so the derived key and the header show one date.
    /// </summary>
    public static NamedItem CreateAuthorization(ClientConfig account, string region, string httpverb, string path,
       SortedDictionary<string, string> parameters, DateTime currentDateTime, SortedDictionary<string, string> headers, string content) {

        byte[] task1 = ComputeRequestSignature(account, region, httpverb, path, parameters, currentDateTime, headers, content);
        return new NamedItem(StringTable.a(35790), canonical_string_for_task2(currentDateTime, task1, account.AccessKey, region, headers));
    }

    /// <summary>
    /// The canonical request is made of newline-ended lines in this order: verb, encoded path after
    /// the delimiter, sorted query, header lines, signed-header names, then content as the caller
    /// gave it. Only the SHA-256 hex of this text enters the string to sign.
    /// </summary>
    public static byte[] ComputeRequestSignature(ClientConfig account, string region, string httpverb, string path,
       SortedDictionary<string, string> parameters, DateTime currentDateTime, SortedDictionary<string, string> headers, string content) {

        StringBuilder canonicalRequest = new StringBuilder();

        canonicalRequest.Append(httpverb + StringTable.a(59224));
        canonicalRequest.Append(LinkHelper.Delimiter + LinkHelper.UrlEncode(path) + StringTable.a(59224));
        canonicalRequest.Append(BuildQueryString(parameters) + StringTable.a(59224));

        canonicalRequest.Append(aws_version4_canonical_headers(headers) + StringTable.a(59224));
        canonicalRequest.Append(aws_version4_canonical_signed_headers(headers) + StringTable.a(59224));
        canonicalRequest.Append(content);
        StringBuilder task_1_string_head = new StringBuilder();

        task_1_string_head.Append(StringTable.a(24849));
        task_1_string_head.Append(DateFormatter.g(currentDateTime) + StringTable.a(59224));
        // Region is passed as the second argument, so the scope line holds the formatted date and
        // the region.
        task_1_string_head.Append(canonical_string_for_task1(currentDateTime, region) + StringTable.a(59224));
        task_1_string_head.Append(HashSha256Text(canonicalRequest.ToString()));
        byte[] signingKey = get_signature_key(currentDateTime, account.SecretKey, region);
        return sign(signingKey, new ASCIIEncoding().GetBytes(task_1_string_head.ToString()));
    }
}



/// <summary>
/// Maps the mode numbers 0, 1 and 2 to fixed names and back.
/// </summary>
public static class ModeConverter {
    public static string ToModeName(int awsSigautreVersion) {
        switch (awsSigautreVersion) {
            case 0:
                return StringTable.a(34770);
            case 1:
                return StringTable.a(34793);
            case 2:
                return StringTable.a(24871);
            // Other numbers are logged as errors and fall through to a fourth fixed name below.
            default:
                Logger.Instance.Error(StringTable.a(24895));
                break;
        }

        return StringTable.a(24928);
    }

    /// <summary>
    /// Comparisons are exact string equality. A null or unrecognised name is logged and yields 3.
    /// </summary>
    public static int ParseModeCode(string awsSignatureVersion) {
        if (awsSignatureVersion != null) {
            if (awsSignatureVersion == StringTable.a(34770)) {
                return 0;
            }
            if (awsSignatureVersion == StringTable.a(34793)) {
                return 1;
            }
            if (awsSignatureVersion == StringTable.a(24871)) {
                return 2;
            }
        }

        Logger.Instance.Error(StringTable.a(24952) + awsSignatureVersion);
        return 3;
    }
}
