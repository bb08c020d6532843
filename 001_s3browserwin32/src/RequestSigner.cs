/*
 * Produces an Authorization header signed with HMAC-SHA1. It collects headers that start with a
 * fixed prefix and builds the signed resource from an optional endpoint host, the bucket, the
 * encoded path and listed query parameters. It then joins these with the method, MD5 and content
 * type into a string to sign, hashes that with the secret key and Base64-encodes the result. Order
 * comes from SortedDictionary key order.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

public static class RequestSigner
{
    public static BucketItem BuildSignedHeader(StorageProvider authContext, String bucketName, String path, String method, SortedDictionary<string, string> headers, SortedDictionary<string, string> parameters)
    {
        StringBuilder amzHeadersBuilder = new System.Text.StringBuilder();
        foreach (string header in headers.Keys)
        {
            // Only headers with this prefix go into the signed header block; the content type and
            // MD5 enter separately through the lookups below.
            if (header.StartsWith(StringTable.Get(64126)))
            {
                amzHeadersBuilder.AppendFormat(StringTable.Get(26779), header, headers[header]);
            }
        }

        StringBuilder resourceBuilder = new System.Text.StringBuilder();
        S3CompatibleProvider compatibleProvider = authContext as S3CompatibleProvider;
        if (compatibleProvider != null)
        {
            String endPoint = compatibleProvider.ApiEndpoint;
            String endPointWithoutProtocol = null;
            // The index must be greater than zero: a match at the very start, or no match (-1),
            // leaves the endpoint out of the resource.
            int idxStartsWith = endPoint.IndexOf(ApiContext.ApiSuffix);
            if (idxStartsWith > 0)
            {
                endPointWithoutProtocol = endPoint.Substring(idxStartsWith + 1);
            }
            if (!String.IsNullOrEmpty(endPointWithoutProtocol))
            {
                resourceBuilder.AppendFormat(StringTable.Get(26754), endPointWithoutProtocol);
            }
        }
        if (!String.IsNullOrEmpty(bucketName))
        {
            resourceBuilder.AppendFormat(StringTable.Get(26754), bucketName);
        }
        resourceBuilder.AppendFormat(StringTable.Get(26754), ApiContext.UrlEncodeSegment(path));

        // Only query parameters named in this fixed list of 20 keys enter the signed resource; all
        // others are left out.
        List<String> authorizationKeys = new List<string>(new String[] {
            StringTable.Get(16448), StringTable.Get(26857), StringTable.Get(51424), StringTable.Get(27399),
            StringTable.Get(26877), StringTable.Get(26761), StringTable.Get(26814), StringTable.Get(46045),
            StringTable.Get(26799), StringTable.Get(27423), StringTable.Get(28766), StringTable.Get(27402),
            StringTable.Get(26854), StringTable.Get(47313), StringTable.Get(26838), StringTable.Get(26827),
            StringTable.Get(26806), StringTable.Get(27408), StringTable.Get(26819), StringTable.Get(26847)
        });

        StringBuilder queryStringBuilder = new StringBuilder();
        foreach (var param in parameters.Keys)
        {
            if (authorizationKeys.Contains(param))
            {
                // The first kept parameter gets '?' and later ones '&', so two listed keys with
                // values 1 and empty give ?k1=1&k2.
                queryStringBuilder.AppendFormat("{0}{1}", (queryStringBuilder.Length > 0 ? '&' : '?'), param);
                if (!String.IsNullOrEmpty(parameters[param]))
                {
                    queryStringBuilder.AppendFormat("={0}", parameters[param]);
                }
            }
        }
        resourceBuilder.Append(queryStringBuilder);

        // A missing key yields null, which AppendFormat writes as an empty string, so that line is
        // still present in the string to sign.
        String contentType = (headers.ContainsKey(StringTable.Get(36206)) ? headers[StringTable.Get(36206)] : null);
        String contentMd5 = (headers.ContainsKey(StringTable.Get(36037)) ? headers[StringTable.Get(36037)] : null);

        StringBuilder stringToSignBuilder = new StringBuilder();
        stringToSignBuilder.AppendFormat(StringTable.Get(27427), method);
        stringToSignBuilder.AppendFormat(StringTable.Get(27427), contentMd5);
        stringToSignBuilder.AppendFormat(StringTable.Get(27427), contentType);
        stringToSignBuilder.Append(StringTable.Get(60476));
        // Trimming newlines from both ends keeps an empty or newline-edged header block from
        // adding extra lines.
        stringToSignBuilder.AppendFormat(StringTable.Get(27427), amzHeadersBuilder.ToString().Trim('\n'));
        stringToSignBuilder.Append(resourceBuilder);

        Encoding encoding = new System.Text.UTF8Encoding();
        // The secret is UTF-8 encoded to key the HMAC; the Base64 digest and the access key then
        // fill the header value template.
        HMACSHA1 keyedHashAlgorithm = new HMACSHA1(encoding.GetBytes(authContext.SecretKey));
        String signature = Convert.ToBase64String(keyedHashAlgorithm.ComputeHash(encoding.GetBytes(stringToSignBuilder.ToString().ToCharArray())));

        return new BucketItem("Authorization", String.Format(StringTable.Get(27438), authContext.AccessKey, signature));
    }
}
