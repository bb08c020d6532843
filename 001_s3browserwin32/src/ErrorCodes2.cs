/*
 * Names service error code strings as public constants, so code can test an error code against a
 * named field rather than a repeated literal.
 */
using System;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

/// <summary>
/// Because these are const, their values are copied into each calling assembly at compile time, so
/// changing one requires rebuilding every user of it.
/// </summary>
public static class ErrorCodes2 {
/// <summary>
/// These are plain strings, so == and the default string.Equals compare them ordinally and
/// case-sensitively.
/// </summary>
public const String NotFound = "NotFound";
public const String Forbidden = "Forbidden";
public const String NoSuchKey = "NoSuchKey";
public const String NotSignedUp = "NotSignedUp";
public const String NoSuchBucket = "NoSuchBucket";
public const String NoSuchEntity = "NoSuchEntity";
public const String NoSuchUpload = "NoSuchUpload";
public const String NoSuchTagSet = "NoSuchTagSet";
public const String AccessDenied = "AccessDenied";
public const String OptInRequired = "OptInRequired";
public const String InvalidBucketName = "InvalidBucketName";
public const String TemporaryRedirect = "TemporaryRedirect";
public const String PermanentRedirect = "PermanentRedirect";
public const String InvalidObjectState = "InvalidObjectState";
public const String InvalidBucketState = "InvalidBucketState";
public const String InvalidAccessKeyId = "InvalidAccessKeyId";
public const String NoSuchBucketPolicy = "NoSuchBucketPolicy";
public const String BucketAlreadyExists = "BucketAlreadyExists";
public const String RequestTimeTooSkewed = "RequestTimeTooSkewed";
public const String SignatureDoesNotMatch = "SignatureDoesNotMatch";
public const String NoSuchCORSConfiguration = "NoSuchCORSConfiguration";
public const String NoSuchWebsiteConfiguration = "NoSuchWebsiteConfiguration";
public const String NoSuchLifecycleConfiguration = "NoSuchLifecycleConfiguration";
public const String AuthorizationHeaderMalformed = "AuthorizationHeaderMalformed";
public const String CrossLocationLoggingProhibited = "CrossLocationLoggingProhibitted";
public const String ReplicationConfigurationNotFoundError = "ReplicationConfigurationNotFoundError";
}
