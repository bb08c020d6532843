/*
 * Implements AWS Signature Version 4 for S3. ComputeSignature builds a canonical request from the
 * method, encoded path, query string, every supplied header and a caller-supplied payload hash. It
 * hashes that request into a string to sign along with the timestamp and credential scope, and
 * signs the result with a key derived by chained HMAC-SHA256.
 * BuildAWSAuthorizationV4PayloadFromString passes the same timestamp, region and headers to both
 * the signing and formatting steps, so the date, scope and signed-header list in the header match
 * what was signed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

public static class SignatureHelper
{

        public static BucketItem BuildAWSAuthorizationV4PayloadFromString(StorageProvider authContext, String region, String method, String path, SortedDictionary<string, string> parameters, DateTime UTCsignatureTimestamp, SortedDictionary<string, string> headers, String payloadHash)
        {
            byte[] signature = ComputeSignature(authContext, region, method, path, parameters, UTCsignatureTimestamp, headers, payloadHash);

            return new BucketItem("Authorization", FormatAuthorizationValue(UTCsignatureTimestamp, signature, authContext.AccessKey, region, headers));
        }

        public static byte[] ComputeSignature(StorageProvider authContext, String region, String method, String path, SortedDictionary<string, string> parameters, DateTime UTCsignatureTimestamp, SortedDictionary<string, string> headers, String payloadHash)
        {
            StringBuilder canonicalRequestBuilder = new StringBuilder();
            // The sections are joined by the same separator string in a fixed order: method, path,
            // query, header lines, signed-header list, payload hash.
            canonicalRequestBuilder.Append(method + StringTable.Get(60476));
            canonicalRequestBuilder.Append(ApiContext.ApiSuffix + ApiContext.UrlEncodeSegment(path) + StringTable.Get(60476));
            canonicalRequestBuilder.Append(ToQueryString(parameters) + StringTable.Get(60476));
            // Header lines and the signed-header list both come from the same sorted dictionary,
            // so their orders agree.
            canonicalRequestBuilder.Append(GetSortedHeadersPayloadString(headers) + StringTable.Get(60476));
            canonicalRequestBuilder.Append(GetSortedReducedHeadersPayloadString(headers) + StringTable.Get(60476));
            canonicalRequestBuilder.Append(payloadHash);

            StringBuilder stringToSignBuilder = new StringBuilder();
            stringToSignBuilder.Append(StringTable.Get(27592));
            stringToSignBuilder.Append(DateTimeHelper.FormatLocalAsUtc(UTCsignatureTimestamp) + StringTable.Get(60476));
            stringToSignBuilder.Append(FormatCredentialContextWithDate(UTCsignatureTimestamp, region) + StringTable.Get(60476));
            // The canonical request is hashed as UTF-8, while the string to sign below is encoded
            // as ASCII.
            stringToSignBuilder.Append(HexSha256Text(canonicalRequestBuilder.ToString()));

            byte[] signatureKey = GetSignatureKey(UTCsignatureTimestamp, authContext.SecretKey, region);

            return HashToBytes(signatureKey, new System.Text.ASCIIEncoding().GetBytes(stringToSignBuilder.ToString()));
        }

        public static String ToQueryString(SortedDictionary<String, String> parameters)
        {
            StringBuilder queryStringBuilder = new System.Text.StringBuilder();
            foreach (string parameter in parameters.Keys)
            {
                // Each name is formatted through a template, and its value is appended only when
                // non-empty; names and values are not encoded here.
                queryStringBuilder.AppendFormat(StringTable.Get(27474), parameter);
                if (!String.IsNullOrEmpty(parameters[parameter]))
                {
                    queryStringBuilder.AppendFormat(StringTable.Get(27480), parameters[parameter]);
                }
            }

            // Trim('&') strips any '&' at either end of the joined result; an empty dictionary
            // yields an empty string.
            return queryStringBuilder.ToString().Trim('&');
        }

        private static String GetSortedHeadersPayloadString(SortedDictionary<String, String> headers)
        {
            StringBuilder headerBuilder = new System.Text.StringBuilder();
            foreach (string header in headers.Keys)
            {
                headerBuilder.AppendFormat(StringTable.Get(26779), header.ToLower(), headers[header]);
            }

            return headerBuilder.ToString();
        }

        private static String GetSortedReducedHeadersPayloadString(SortedDictionary<String, String> headers)
        {
            StringBuilder headerBuilder = new System.Text.StringBuilder();
            foreach (string header in headers.Keys)
            {
                headerBuilder.Append(header.ToLower() + StringTable.Get(27460));
            }

            // Trim(';') removes semicolons at either end of the joined list, so an empty
            // dictionary gives an empty string.
            return headerBuilder.ToString().Trim(';');
        }

        public static String HexSha256Text(String payload)
        {
            // The text is UTF-8 encoded before SHA-256; HexSha256Bytes produces the same hex form
            // directly over raw bytes.
            return HexConverter.ToHexString(SHA256.Create().ComputeHash(new UTF8Encoding().GetBytes(payload)));
        }

        public static String HexSha256Bytes(Byte[] payloadData)
        {
            return HexConverter.ToHexString(SHA256.Create().ComputeHash(payloadData));
        }

        private static String FormatCredentialContextWithDate(DateTime signatureTimestamp, String serviceRegionEndPoint)
        {
            return String.Format(StringTable.Get(27462),
                     DateTimeHelper.FormatUtc(signatureTimestamp),
                     serviceRegionEndPoint
                     );
        }

        private static byte[] HashToBytes(byte[] key, Byte[] data)
        {
            return new System.Security.Cryptography.HMACSHA256(key).ComputeHash(data);
        }

        private static byte[] GetSignatureKey(DateTime signatureTimestamp, String key, string serviceRegionEndPoint)
        {
            ASCIIEncoding encoding = new System.Text.ASCIIEncoding();

            // Key derivation: kDate = HMAC("AWS4"+secret, date), then the region, then "s3", then
            // "aws4_request". Each step is keyed by the previous 32-byte digest, and the final
            // digest signs the string to sign.
            var setupKey = encoding.GetBytes("AWS4" + key);
            var latestDate = DateTimeHelper.FormatUtc(signatureTimestamp);

            var signatureKey = HashToBytes(HashToBytes(HashToBytes(HashToBytes(setupKey, encoding.GetBytes(latestDate)), encoding.GetBytes(serviceRegionEndPoint)), encoding.GetBytes("s3")), encoding.GetBytes("aws4_request"));

            return signatureKey;
        }

        private static String FormatAuthorizationValue(DateTime signatureTimestamp, byte[] signature, String accessKeyID, String region, SortedDictionary<string, string> headers)
        {
            // This date comes from the same FormatUtc call used in the credential scope and key
            // derivation, so all three agree.
            String latestDate = DateTimeHelper.FormatUtc(signatureTimestamp);

            StringBuilder authorizationHeaderValueSegments = new System.Text.StringBuilder();
            authorizationHeaderValueSegments.Append(StringTable.Get(27541));
            authorizationHeaderValueSegments.AppendFormat(StringTable.Get(27571), accessKeyID, latestDate, region);
            // The signed-header list is rebuilt from the same headers as in ComputeSignature, so
            // the two lists are identical.
            authorizationHeaderValueSegments.AppendFormat(StringTable.Get(27527), GetSortedReducedHeadersPayloadString(headers));
            // The signature bytes are hex-encoded by HexConverter, the same helper used for the
            // SHA-256 digests.
            authorizationHeaderValueSegments.AppendFormat(StringTable.Get(27611), HexConverter.ToHexString(signature));

            return authorizationHeaderValueSegments.ToString();
        }
    }
