/*
 * Provides an abstract base for asynchronous network tasks against a storage service. Do waits out
 * a suspension, marks the task running and checks credentials. GetRequest collects query
 * parameters and headers in sorted dictionaries, signs them with the scheme selected by
 * ClientConfig.SupportedSignatureVersion, and builds an HttpWebRequest. ProcessResponse turns 3xx
 * replies into a stored host and a RequestRetryException, and HandleWebError copies error details
 * into ErrorCode and ErrorMessage. Finally writes back any parent ACL and raises Completed. A
 * one-time static setup adjusts ServicePointManager and the http/https URI parsers before the
 * first task is built.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Xml;

public abstract class AsyncOperation
{
    /// <summary>
    /// Signature for Completed subscribers; they receive the task that just finished, after Finally
    /// has run SaveAcl.
    /// </summary>
    public delegate void OperationHandler(AsyncOperation task);

    /// <summary>
    /// The handler returns its text through the out parameter; GetErrorText is the only caller in
    /// this class.
    /// </summary>
    public delegate void ErrorTextHandler(out string _mfa_code);

    public event OperationHandler Completed;

    /// <summary>
    /// Static, so every task shares one subscriber list; GetErrorText invokes it under
    /// _PerClassLock2, so only one request for text runs at a time.
    /// </summary>
    public static event ErrorTextHandler ErrorTextRequested;

    ////////////////////////////////////////////////////////////////////////
    // Static

    private static bool s_firstUseFlag = false;

    /// <summary>
    /// Created once and kept, so the combine in _firstUse always adds the same delegate instance.
    /// </summary>
    private static RemoteCertificateValidationCallback _SslCallbackHandler;

    private static object _PerClassLock2 = new object();

    /// <summary>
    /// Shared encoder for the string properties that keep their values as UTF-8 byte arrays.
    /// </summary>
    private static UTF8Encoding s_utf8 = new UTF8Encoding();

    /// <summary>
    /// Incremented atomically in the constructor, so each task gets a distinct TaskId, starting at
    /// 1.
    /// </summary>
    private static int s_taskCounter = 0;

    /// <summary>
    /// Static and shared across tasks: once one decryption attempt fails, EnsureCredentials stops
    /// later tasks whose credentials are missing without trying to decrypt again.
    /// </summary>
    public static bool accessKeysDecryptFailed = false;

    /// <summary>
    /// Default payload hash passed by the one-argument GetRequest, for requests that have no body.
    /// </summary>
    public static readonly string EmptyPayloadHash = StringTable.a(30805);
    /// <summary>
    /// Format strings used by form_url_path; the path-style and virtual-host formats take four
    /// arguments (scheme, host, bucket, key).
    /// </summary>
    public static readonly string PathStyleUrlFormat = StringTable.a(30793);
    public static readonly string VirtualHostUrlFormat = StringTable.a(30779);
    /// <summary>
    /// ShortUrlFormat and DefaultUrlFormat read the same table entry and take three arguments
    /// (scheme, host, key); form_url_path uses the first when there is no bucket and the second for
    /// a host looked up per bucket.
    /// </summary>
    public static readonly string ShortUrlFormat = StringTable.a(21687);
    public static readonly string DefaultUrlFormat = StringTable.a(21687);

    /// <summary>
    /// Header names come from the string table; in this class only DateHeader and ContentTypeHeader
    /// are read, both by GetRequest.
    /// </summary>
    protected static readonly string SignatureHeader = StringTable.a(34680);
    protected static readonly string ContentTypeHeader = StringTable.a(34739);
    protected static readonly string ChecksumHeader = StringTable.a(30815);
    protected static readonly string DateHeader = StringTable.a(33924);
    protected static readonly string ExpiresHeader = StringTable.a(34246);
    protected static readonly string TokenHeader = StringTable.a(34303);
    protected static readonly string SignatureVersionHeader = StringTable.a(34238);
    protected static readonly string SecurityTokenHeader = StringTable.a(34766);
    protected static readonly string ContentSha256Header = StringTable.a(34488);

    ////////////////////////////////////////////////////////////////////////
    // Instance

    private SortedDictionary<string, string> mParameters;
    /// <summary>
    /// Public backing field for Headers. The getter creates it with NullSafeStringComparer, but a
    /// dictionary assigned here directly keeps whatever comparer it was built with.
    /// </summary>
    public SortedDictionary<string, string> HeaderStore;

    /// <summary>
    /// While true, Do sleeps in one-second steps before doing any work.
    /// </summary>
    protected bool isSuspended;
    /// <summary>
    /// Saved by Suspend and restored by Resume.
    /// </summary>
    private int previousState;
    /// <summary>
    /// Set on helper tasks built inside GetRequest and ObtainParentACLIfNecessary, so those helpers
    /// don't start ACL inheritance of their own.
    /// </summary>
    public bool skipAclInherit;
    public bool parentAclLoaded;
    /// <summary>
    /// Set by ApplyParentAcl once an ACL header has been added; SaveAcl then skips writing the ACL
    /// back.
    /// </summary>
    public bool aclInherited;
    public AccessControlPolicy parentAcl;
    private int _TaskStatus;
    /// <summary>
    /// Guards writes to _TaskStatus; State reads it without taking the lock.
    /// </summary>
    private readonly object _PerObjectLock3 = new object();
    /// <summary>
    /// When set, Reset re-enqueues the task here instead of on the global backup queue.
    /// </summary>
    public WorkerPool taskQueue;

    private byte[] _BucketBytes;
    private byte[] _KeyBytes;
    private byte[] _RegionBytes;
    private byte[] _AuxiliaryBytes;

    private object _userState;
    private uint _maxRetryCount;
    private uint _retryCount;
    /// <summary>
    /// Task number assigned at construction and exposed as TaskId; every log line from this class
    /// ends with it.
    /// </summary>
    private int _idx2;
    public bool isCancelled;
    /// <summary>
    /// Set true by the constructor; while it stays true, EnsureCredentials resolves and decrypts
    /// the account before work starts.
    /// </summary>
    protected bool isLocked;
    private StorageProvider _provider;
    private string _errorCode;
    private string _errorMessage;
    public AsyncOperation parentTask;
    private FilterContext _context;
    private long _startTicks;
    private long _endTicks;
    private long _timeoutTicks;
    private string _status;

    /// <summary>
    /// Runs the static setup first, so ServicePointManager is configured before any request this
    /// task builds.
    /// </summary>
    protected AsyncOperation()
    {
        _firstUse();
        _idx2 = Interlocked.Increment(ref s_taskCounter);
        isLocked = true;
    }

    /// <summary>
    /// Called by Do right after State becomes 2, so subclasses can set Status for the running
    /// phase.
    /// </summary>
    protected abstract void AssignStatus();

    private static void _firstUse()
    {
        try
        {
            // The flag is set only after every step has succeeded, so if any step throws, the
            // whole setup runs again when the next task is constructed.
            if (s_firstUseFlag)
            {
                return;
            }

            // Lets up to 1024 connections run at once to each service point.
            ServicePointManager.DefaultConnectionLimit
                = 1024;

            // Requests with a body are sent without first waiting for a 100-Continue reply.
            ServicePointManager.Expect100Continue = false;

            // Keeps any callback already installed so it stays in the chain; Delegate.Combine with
            // a null first argument returns just the second delegate.
            var pr = ServicePointManager.ServerCertificateValidationCallback;

            if (null == _SslCallbackHandler)
            {
                _SslCallbackHandler =
                    new RemoteCertificateValidationCallback(handle);
            }

            // For a combined delegate that returns a value, invoking it runs every entry and
            // yields the result of the last one, which is handle here.
            ServicePointManager.ServerCertificateValidationCallback =
                (RemoteCertificateValidationCallback)
                    Delegate.Combine(
                        pr,
                        _SslCallbackHandler);

            // Reaches the non-public UriParser.GetSyntax method and m_Flags field by reflection;
            // if the runtime lacks either one, the block is skipped and setup still completes.
            var _miTarget = typeof(UriParser).GetMethod
            (
                "GetSyntax",
                BindingFlags.Static | BindingFlags.NonPublic
            );

            var _fiTarget =
                typeof(UriParser).GetField
                (
                    "m_Flags",
                    BindingFlags.NonPublic | BindingFlags.Instance
                );

            if (null != _miTarget && null != _fiTarget)
            {
                string[] _arr = { "http", "https" };
                foreach (var _scheme in _arr)
                {
                    var _syntax = (UriParser)_miTarget.Invoke
                        (null, new object[]{ _scheme });

                    if (null != _syntax)
                    {
                        var _flags = (int)_fiTarget.GetValue(_syntax);
                        // Clears two bits in the parser flags when they are set; the local is
                        // updated after the first clear so the second write keeps it. Example:
                        // 0x1800000 becomes 0x800000, then the second test writes 0.
                        if (0 != (_flags & 0x1000000))
                        {
                            _flags = _flags & ~0x1000000;
                            _fiTarget.SetValue
                                (_syntax, _flags);
                        }
                        if (0 != (_flags & 0x800000))
                        {
                            _fiTarget.SetValue
                                (_syntax, _flags & ~0x800000);
                        }
                    }
                }
            }

            s_firstUseFlag = true;
        }
        catch (Exception ex)
        {
            // A failure is only logged; construction goes on, and the next constructor retries
            // because the flag stays false.
            Logger.Instance.LogWarning(
                "_firstUse failed\n"
                + ex.ToString());
        }
    }

    ////////////////////////////////////////////////////////////////////////

    private static bool handle
    (
        object _unused,
        X509Certificate  certificate,
        X509Chain        chain,
        SslPolicyErrors  sslPolicyErrors
    )
    {
        // Accepts a server certificate only when the TLS stack reports no policy errors.
        return SslPolicyErrors.None == sslPolicyErrors;
    }

    ////////////////////////////////////////////////////////////////////////

    public virtual bool Do()
    {
        // Blocks the calling thread, polling once a second; State is reset to 3 on every pass.
        while (isSuspended)
        {
            State = 3;
            Thread.Sleep(1000);
        }

        State = 2;

        AssignStatus();

        // EnsureCredentials returns false only when no account can be found. When it stops the
        // task instead, Do still returns true, and the stop shows only in isCancelled and State 4.
        if (false == EnsureCredentials())
        {
            ErrorMessage = StringTable.a(31522);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Resolves ClientConfig from AccountManager.SelectedAccount when it is unset, and decrypts the
    /// access keys when they are missing.
    /// </summary>
    private bool EnsureCredentials()
    {
        if (false == isLocked)
        {
            return true;
        }

        if (null == ClientConfig)
        {
            ClientConfig = AccountManager.SelectedAccount;

            if (null == ClientConfig)
            {
                LogError(StringTable.a(31559));
                return false;
            }
        }

        if (false == ClientConfig.CredentialsMissing)
        {
            return true;
        }

        // Locks on the shared account object, so tasks using one account decrypt one at a time. A
        // task that waits here sees the static failure flag set by the first task and stops
        // without a second attempt.
        lock (ClientConfig)
        {
            if (accessKeysDecryptFailed)
            {
                Stop();
                return true;
            }

            if (false == ClientConfig.TryToDecryptAccessKeys())
            {
                accessKeysDecryptFailed = true;
                Stop();
                return true;
            }
        }

        return true;
    }

    ////////////////////////////////////////////////////////////////////////

    private SortedDictionary<string, string> Parameters
    {
        get
        {
            if (null == mParameters)
            {
                mParameters = new SortedDictionary<string, string>();
            }

            return mParameters;
        }
    }

    /// <summary>
    /// Stores a null value; encoding is skipped for null or empty values, so the name goes into the
    /// query with no value.
    /// </summary>
    public void AddEmptyParameter(string _name)
    {
        AddParameter(_name, null);
    }

    public void AddParameter(string _name, string _value)
    {
        AddParameterEncoded(_name, _value, true);
    }

    /// <summary>
    /// Values are encoded once, on insertion, so the dictionary holds encoded text. Adding a name
    /// that is already present overwrites its value.
    /// </summary>
    public void AddParameterEncoded(string _name, string _value, bool _willUrlEncode)
    {
        if (false == string.IsNullOrEmpty(_value))
        {
            _value = ApiContext.UrlEncode(_value, _willUrlEncode);
        }

        if (Parameters.ContainsKey(_name))
        {
            Parameters[_name] = _value;
        }
        else
        {
            Parameters.Add(_name, _value);
        }
    }

    public void RemoveParameter(string _name)
    {
        if (Parameters.ContainsKey(_name))
        {
            Parameters.Remove(_name);
        }
    }

    public void ClearParameters()
    {
        Parameters.Clear();
    }

    /// <summary>
    /// Created on first use with NullSafeStringComparer; the dictionary persists on the task, so
    /// headers set by one GetRequest call are still present on the next call.
    /// </summary>
    public SortedDictionary<string, string> Headers
    {
        get
        {
            if (null == HeaderStore)
            {
                HeaderStore = new SortedDictionary<string, string>(new NullSafeStringComparer());
            }

            return HeaderStore;
        }
    }

    /// <summary>
    /// Names that BucketItem reports as known are skipped silently. SetHeader bypasses this check,
    /// while AddHeader and SetContentMd5Header go through it.
    /// </summary>
    public void AddHeaderIfAllowed(string _name, string _value)
    {
        if (new BucketItem(_name, null).IsKnown)
        {
            return;
        }

        SetHeader(_name, _value);
    }

    /// <summary>
    /// Overwrites an existing value and bypasses the known-name check in AddHeaderIfAllowed.
    /// </summary>
    public void SetHeader(string _name, string _value)
    {
        if (Headers.ContainsKey(_name))
        {
            Headers[_name] = _value;
        }
        else
        {
            Headers.Add(_name, _value);
        }
    }

    public void AddHeader(BucketItem _header)
    {
        AddHeaderIfAllowed(_header.Name, _header.Title);
    }

    public void RemoveHeader(string _name)
    {
        if (Headers.ContainsKey(_name))
        {
            Headers.Remove(_name);
        }
    }

    public void ClearHeaders()
    {
        Headers.Clear();
    }

    /// <summary>
    /// Hashes the whole buffer; the 16-byte MD5 digest becomes a 24-character Base64 string stored
    /// under BucketItem.DefaultPrefix.
    /// </summary>
    public void SetContentMd5Header(byte[] _bytes)
    {
        AddHeaderIfAllowed
        (
            BucketItem.DefaultPrefix,
            Convert.ToBase64String(MD5.Create().ComputeHash(_bytes))
        );
    }

    protected virtual HttpWebRequest
    GetRequest(string _method)
    {
        // For requests without a body, using the fixed empty-payload hash.
        return
        GetRequest
        (
            _method,
            EmptyPayloadHash
        );
    }

    protected virtual HttpWebRequest GetRequest
    (
        string _method,
        string _linear_sha256_payload_hash
    )
    {
        HttpWebRequest _request;

        // The RegionName setter ignores empty values, so once set it adds this query parameter on
        // every later call and appends to Status each time.
        if (false == string.IsNullOrEmpty(RegionName))
        {
            Status = Status +
                string.Format("; Do not know bucket-name: {0}", RegionName);

            AddParameter(StringTable.a(31363), RegionName);
        }

        // Headers carry over between calls, so this entry is dropped before the request is
        // rebuilt.
        RemoveHeader(StringTable.a(35790));

        // The same timestamp goes into the date header and the version 1 signer, so both agree.
        var _datetime = DateTimeHelper.ApplyOffset(DateTime.Now);

        // Version 0 formats the time with FormatAsUtc, and every other version with
        // FormatLocalAsUtc.
        var _HTTP_Date_Header_Value =
            (0 == ClientConfig.SupportedSignatureVersion)
                ? DateTimeHelper.FormatAsUtc(_datetime)
                : DateTimeHelper.FormatLocalAsUtc(_datetime);

        AddHeaderIfAllowed(DateHeader, _HTTP_Date_Header_Value);

        // Fetches the bucket ACL at most once per task, then either adds the derived header or
        // removes the table-named header.
        if (ShouldITryToInheritACL)
        {
            ObtainParentACLIfNecessary();

            if (parentAclLoaded)
            {
                ApplyParentAcl();
            }
            else
            {
                RemoveHeader(StringTable.a(39051));
            }
        }

        if (StringRegistry.Contains(BucketName))
        {
            AddHeaderIfAllowed(StringTable.a(31385), StringTable.a(31405));
        }

        string _path = null;

        // The version 0 signature is computed over the headers and parameters present at this
        // point, so anything added later is not covered by it.
        if (0 == ClientConfig.SupportedSignatureVersion)
        {
            AddHeader
            (
                RequestSigner.BuildSignedHeader
                (
                    ClientConfig,
                    BucketName,
                    ObjectKey,
                    _method,
                    Headers,
                    Parameters
                )
            );

            _path = form_url_path
            (
                ClientConfig.ApiEndpoint,
                BucketName,
                ObjectKey
            );
        }
        else if (1 == ClientConfig.SupportedSignatureVersion)
        {
            // Region order for version 1: the account default, then a cached per-bucket value in
            // StringMap, then a live lookup.
            var _region = ClientConfig.DefaultRegionCode;

            // PathMessage and PostRequestTask skip the region lookup. The lookup task is itself a
            // PathMessage, so it builds its own request without starting another lookup.
            var _isAclOrUpload = (this is PathMessage) || (this is PostRequestTask);

            if (ClientConfig.HasMultipleRegions && (false == _isAclOrUpload) && (false == string.IsNullOrEmpty(BucketName)))
            {
                _region = StringMap.Get(BucketName);

                if (string.IsNullOrEmpty(_region))
                {
                    var _aclRequest = new PathMessage(BucketName);
                    _aclRequest.ClientConfig = ClientConfig;
                    _aclRequest.skipAclInherit = true;

                    // Runs synchronously inside request building. On success the location is
                    // cached in StringMap for later tasks on this bucket; on failure the default
                    // region is used and an error is logged.
                    if (WorkerPool.ProcessWithRetry(_aclRequest))
                    {
                        _region = _aclRequest.Location;
                        StringMap.Set(BucketName, _aclRequest.Location);
                    }
                    else
                    {
                        _region = ClientConfig.DefaultRegionCode;
                        LogError(StringTable.a(31419));
                    }
                }
            }

            var _host = ClientConfig.GetApiEndpoint(_region);
            var _key = ObjectKey;
            var _bucket = BucketName;

            if (false == string.IsNullOrEmpty(BucketName))
            {
                // A bucket name with uppercase letters, or a PathMessage or PostRequestTask, moves
                // into the key, joined with ApiContext.ApiSuffix, and _bucket becomes null.
                // Example: bucket "MyBucket" with key "a.txt" gives key "MyBucket"+suffix+"a.txt".
                // A lowercase bucket is instead prefixed to the host.
                if (_isAclOrUpload || (BucketName != BucketName.ToLower()))
                {
                    _key = string.Concat(BucketName, ApiContext.ApiSuffix, ObjectKey);
                    _bucket = null;
                }
                else
                {
                    _host = string.Concat(BucketName, StringTable.a(35620), _host);
                }
            }

            // These two headers go in through SetHeader so the known-name check cannot drop them;
            // they are signed and then removed right after signing.
            SetHeader(StringTable.a(34533), _host);

            SetHeader(StringTable.a(34544), AppStrings.SummaryText);

            AddHeaderIfAllowed(StringTable.a(31472), _linear_sha256_payload_hash);

            if (false == string.IsNullOrEmpty(ClientConfig.Token))
            {
                AddHeaderIfAllowed(StringTable.a(31259), ClientConfig.Token);
            }

            AddHeader
            (
                SignatureHelper.BuildAWSAuthorizationV4PayloadFromString
                (
                    ClientConfig,
                    _region,
                    _method,
                    _key,
                    Parameters,
                    _datetime,
                    Headers,
                    _linear_sha256_payload_hash
                )
            );

            // Removed so they are signed but not sent as entries of the request's header
            // collection.
            RemoveHeader(StringTable.a(34533));
            RemoveHeader(StringTable.a(34544));

            // The URL starts from the plain regional endpoint rather than the bucket-prefixed
            // _host; form_url_path chooses the layout from _bucket.
            _path = form_url_path
            (
                ClientConfig.GetApiEndpoint(_region),
                _bucket,
                _key
            );
        }
        else
        {
            // Only signature versions 0 and 1 are handled; any other value throws.
            throw new Exception(StringTable.a(31278));
        }

        // The query is built after signing, from the same Parameters the signer saw.
        var _query = SignatureHelper.ToQueryString(Parameters);

        if (false == string.IsNullOrEmpty(_query))
        {
            _path = string.Concat(_path, StringTable.a(35550), _query);
        }

        var _uri = new System.Uri(_path);

        // Adjusts the parsed Uri's internal flags before the request is created from it.
        RemoveUriPort(ref _uri);

        _request = (HttpWebRequest)WebRequest.Create(_uri);

        ProxyHelper.ApplyProxy(_request);

        _request.KeepAlive = true;

        // Starts at zero; a task that sends a body has to set its own length, because write
        // buffering is off.
        _request.ContentLength = 0;

        _request.AllowWriteStreamBuffering = false;

        // Redirects are not followed, so a 3xx reply reaches ProcessResponse.
        _request.AllowAutoRedirect = false;

        _request.SendChunked = false;

        _request.Method = _method;

        _request.UserAgent = AppStrings.SummaryText;

        // Content-Type is a restricted header that WebHeaderCollection.Add rejects, so it is moved
        // to the ContentType property and removed from Headers.
        if (Headers.ContainsKey(ContentTypeHeader))
        {
            _request.ContentType =
                Headers[ContentTypeHeader];

            Headers.Remove(ContentTypeHeader);
        }

        // Any header the collection rejects is logged with its value, and the exception is
        // rethrown, so GetRequest fails.
        foreach (var _key in Headers.Keys)
        {
            try
            {
                _request.Headers.Add
                (
                    _key,
                    Headers[_key]
                );
            }
            catch
            {
                LogError(string.Format
                (
                    "Invalid header: [{0}]: [{1}]",
                    _key,
                    Headers[_key]
                ));

                throw;
            }
        }

        return _request;
    }

    ////////////////////////////////////////////////////////////////////////

    private string url_scheme
    {
        // HTTPS is used when the settings flag is on, or when the task is a VersionedResourceTask
        // whose IsSucceeded is true; otherwise plain HTTP.
        get
        {
            var _secure = AppSettings.Instance.Compressed.BoolValue;

            var _cacheTask = this as VersionedResourceTask;

            if (null != _cacheTask)
            {
                _secure |= _cacheTask.IsSucceeded;
            }

            if (_secure)
            {
                return Uri.UriSchemeHttps;
            }

            return Uri.UriSchemeHttp;
        }
    }

    ////////////////////////////////////////////////////////////////////////

    private string form_url_path
    (
        string _endpoint,
        string _bucket,
        string _key1
    )
    {
        // Layout choice: no bucket uses ShortUrlFormat; an uppercase bucket uses
        // VirtualHostUrlFormat with the endpoint; otherwise the host comes from
        // Preferences.Lookup, and an IP host or an account without VirtualHostedPathStyleSupported
        // uses VirtualHostUrlFormat; a host equal to the endpoint uses PathStyleUrlFormat; any
        // other host uses DefaultUrlFormat.
        if (string.IsNullOrEmpty(_bucket))
        {
            return string.Format(ShortUrlFormat, url_scheme, _endpoint, ApiContext.UrlEncodeSegment(_key1));
        }

        if (_bucket.ToLower() != _bucket)
        {
            return string.Format(VirtualHostUrlFormat, url_scheme, _endpoint, _bucket, ApiContext.UrlEncodeSegment(_key1));
        }

        // Reads the host that ProcessResponse stores for this bucket after a 3xx reply.
        var _host = Preferences.Lookup(_bucket, _endpoint);

        if (HostValidator.IsIpAddress(_host) || (false == ClientConfig.VirtualHostedPathStyleSupported))
        {
            return string.Format(VirtualHostUrlFormat, url_scheme, _host, _bucket, ApiContext.UrlEncodeSegment(_key1));
        }

        if (_endpoint == _host)
        {
            return string.Format(PathStyleUrlFormat, url_scheme, _host, _bucket, ApiContext.UrlEncodeSegment(_key1));
        }

        return string.Format(DefaultUrlFormat, url_scheme, _host, ApiContext.UrlEncodeSegment(_key1));
    }

    /// <summary>
    /// Clears bits 0x30 in the private ulong flags of the Uri through reflection. Any exception is
    /// swallowed and the Uri is left as it was.
    /// </summary>
    private void RemoveUriPort(ref System.Uri _uri)
    {
        try
        {
            // The value is discarded; the read is done only for its effect on the Uri before the
            // flags are edited.
            var _unused = _uri.PathAndQuery;

            var _fieldInfo = typeof(System.Uri).GetField
            (
                "m_Flags",
                BindingFlags.Instance | BindingFlags.NonPublic
            );

            var _uriFlags = (ulong)_fieldInfo.GetValue(_uri);

            _uriFlags &= ~(ulong)0x30L;
            _fieldInfo.SetValue(_uri, _uriFlags);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Statuses from 301 to 399 store a redirect host for the bucket and throw
    /// RequestRetryException. Anything below 301 is returned unchanged, and GetResponse itself
    /// throws WebException for 4xx and 5xx.
    /// </summary>
    protected HttpWebResponse ProcessResponse(HttpWebRequest _request)
    {
        var _response = (HttpWebResponse)_request.GetResponse();

        HttpStatusCode _status = _response.StatusCode;

        if ((int)_status >= 301)
        {
            if ((int)_status < 400)
            {
                var _content_location
                    = _response.Headers[StringTable.a(33869)];

                // Without the header, the stored host for the bucket is set to null; otherwise
                // only the host part of the given URI is kept for form_url_path to use next time.
                if (string.IsNullOrEmpty(_content_location))
                {
                    Preferences.Store(BucketName, null);
                }
                else
                {
                    var _uri = new Uri(_content_location);

                    Preferences.Store(BucketName, _uri.Host);

                    SetStatusAndLogInfo(string.Format("{0} << ACTION NEEDED!", _uri.ToString()));
                }

                throw new RequestRetryException();
            }
        }

        return _response;
    }

    /// <summary>
    /// This fills ErrorCode and ErrorMessage from a failed response. With no response it does
    /// nothing. ErrorCode first gets the HTTP status name and is then overwritten by Code
    /// elements when the HTML body contains them.
    /// </summary>
    public void HandleWebError(WebException e)
    {
        var _response = e.Response;
        if (null == _response)
        {
            return;
        }

        var _response2 = e.Response as HttpWebResponse;

        if (null != _response2)
        {
            ErrorCode = (_response2.StatusCode).ToString();
        }

        // Only bodies with an HTML content type are parsed as XML; for others, ErrorCode keeps the
        // status name.
        if (false == e.Response.ContentType.Contains("text/html"))
        {
            return;
        }

        try
        {
            var _rs = new StreamReader(e.Response.GetResponseStream());
            // Bodies shorter than 4 bytes are skipped, leaving ErrorCode as the status name.
            if (_rs.BaseStream.Length < 4)
            {
                return;
            }

            var _doc = new XmlDocument();
            // With no resolver, external DTDs and entities in the body are not fetched.
            _doc.XmlResolver = null;

            _doc.Load(_rs);
            _rs.Close();

            if (null != _doc.DocumentElement["Code"])
            {
                ErrorCode = _doc.DocumentElement["Code"].InnerText;
            }

            if (null != _doc.DocumentElement["RequestId"])
            {
                ErrorMessage = _doc.DocumentElement["RequestId"].InnerText;
            }

            // A nested Error element is read after the top-level one, so its Code and RequestId
            // win when both exist.
            if (null != _doc.DocumentElement["Error"])
            {
                if (null != _doc.DocumentElement["Error"]["Code"])
                {
                    ErrorCode = _doc.DocumentElement["Error"]["Code"].InnerText;
                }

                if (null != _doc.DocumentElement["Error"]["RequestId"])
                {
                    ErrorMessage = _doc.DocumentElement["Error"]["RequestId"].InnerText;
                }
            }

            // Appended to whatever ErrorMessage holds at this point, usually the RequestId.
            // Example: RequestId "R1", Code "X", Message "M" gives "R1 (Code: X) (Message: M)".
            if (null != _doc.DocumentElement["Code"])
            {
                ErrorMessage += string.Format(" (Code: {0})",
                                _doc.DocumentElement["Code"].InnerText);
            }

            if (null != _doc.DocumentElement["Message"])
            {
                ErrorMessage += string.Format(" (Message: {0})",
                                _doc.DocumentElement["Message"].InnerText);
            }

            // Caches the body's BucketName under this task's bucket in StringMap, the same map
            // GetRequest reads regions from.
            if ("NoSuchBucket" == ErrorCode)
            {
                if (null != _doc.DocumentElement["BucketName"])
                {
                    StringMap.Set(BucketName, _doc.DocumentElement["BucketName"].InnerText);
                }
            }
        }
        catch (Exception _ex)
        {
            LogError(string.Format("{0}; Problem interpreting \"{1}\"",
                        _ex.ToString(), TaskId));

            return;
        }

        // For this one error code, a table-named response header, if present, is passed to
        // DateTimeHelper.ParseOffset.
        if ("(no description given)" == ErrorCode)
        {
            if (null != e.Response.Headers[StringTable.a(34383)])
            {
                LogInfo(StringTable.a(31050));

                DateTimeHelper.ParseOffset(e.Response.Headers[StringTable.a(34383)]);
            }
        }
    }

    ////////////////////////////////////////////////////////////////////////

    public void Reset()
    {
        // Clears flags, retries and errors but leaves State as it was, then puts the task back on
        // its own queue or on the global backup queue.
        isSuspended = false;
        isCancelled = false;
        RetryCount = 0;
        ErrorMessage = ErrorCode = "";

        if (null != taskQueue)
        {
            taskQueue.Enqueue(this);
            return;
        }

        ConnectionManager.TransferHubStore.Backup.Enqueue(this);
    }

    public virtual void Stop()
    {
        // State 7 is left alone; every other state becomes 4 with isCancelled set.
        if (7 != State)
        {
            isCancelled = true;
            State = 4;
            msg_verbose_log_status_code_in_progress();
        }
    }

    public void Suspend()
    {
        isSuspended = true;
        // A second Suspend before Resume would save 3 here, and Resume would then restore 3.
        previousState = State;
        State = 3;
    }

    public void Resume()
    {
        isSuspended = false;
        isCancelled = false;
        // Also clears isCancelled, so a task stopped while suspended resumes as not cancelled.
        State = previousState;
    }

    public virtual void Cancel()
    {
        isCancelled = true;
        State = 5;
        cancel_log_status_code_in_progress();
    }

    public virtual void Finally()
    {
        // The ACL is written back before the completion logging and before Completed is raised.
        SaveAcl();

        if (RetryCount > MaxRetryCount)
        {
            LogInfo(string.Format(StringTable.a(31086)));
        }

        // Logs only failed tasks (State 6) whose error code WorkerPool treats as retryable.
        if (6 == State && WorkerPool.IsRetryableError(ErrorCode))
        {
            LogError(string.Format(StringTable.a(30870), ErrorCode, ErrorMessage));
        }

        if (null != Completed)
        {
            Completed(this);
        }
    }

    ////////////////////////////////////////////////////////////////////////

    protected virtual bool ShouldITryToInheritACL
    {
        get
        {
            // Requires both this task not opting out and the global settings flag being on.
            return (false == skipAclInherit) && AppSettings.Instance.Indexed.BoolValue;
        }
    }

    protected virtual void ObtainParentACLIfNecessary()
    {
        if (false == ShouldITryToInheritACL)
        {
            return;
        }

        if (null != parentAcl)
        {
            return;
        }

        var _fetch = new ResultDownloadTask(BucketName, null);
        _fetch.ClientConfig = ClientConfig;
        // The fetch builds its request through this same method: it must not fetch a parent ACL
        // of its own, or every request recurses until the stack overflows.
        _fetch.skipAclInherit = true;

        // On failure the fetch's error is copied onto this task, and parentAcl still takes
        // whatever Result the fetch left, which can be null.
        if (false == WorkerPool.ProcessWithRetry(_fetch))
        {
            ErrorCode = _fetch.ErrorCode;
            ErrorMessage = _fetch.ErrorMessage;
        }

        parentAcl = _fetch.Result;
    }

    protected void FetchAcl()
    {
        // Gated by a separate settings flag. It fetches the object's ACL rather than the bucket's,
        // and keeps the result only when the fetch succeeds.
        if (false == AppSettings.Instance.Cached.BoolValue)
        {
            return;
        }

        var _fetch = new ResultDownloadTask(BucketName, new FileItem(ObjectKey));
        _fetch.ClientConfig = ClientConfig;

        if (WorkerPool.ProcessWithRetry(_fetch))
        {
            parentAcl = _fetch.Result;
        }
    }

    private void ApplyParentAcl()
    {
        if (false == ShouldITryToInheritACL)
        {
            return;
        }

        if (null == parentAcl)
        {
            return;
        }

        // A null header from ProxyManager.Validate leaves the request unchanged and aclInherited
        // false.
        var _header = new ProxyManager(parentAcl).Validate();

        if (null == _header)
        {
            return;
        }

        AddHeader(_header);

        aclInherited = true;
    }

    /// <summary>
    /// Runs when the task was not cancelled, inheritance is enabled, no header was applied, and a
    /// parent ACL exists. It then writes the parent ACL onto the object.
    /// </summary>
    protected void SaveAcl()
    {
        if (isCancelled)
        {
            return;
        }

        if (false == ShouldITryToInheritACL)
        {
            return;
        }

        if (aclInherited)
        {
            return;
        }

        if (null == parentAcl)
        {
            return;
        }

        var _fetch = new ResultDownloadTask(BucketName, new FileItem(ObjectKey));
        _fetch.ClientConfig = ClientConfig;

        // The object's current owner is copied onto the parent ACL before upload; if this fetch
        // fails, the parent ACL's own owner is uploaded.
        if (WorkerPool.ProcessWithRetry(_fetch))
        {
            parentAcl.Owner = _fetch.Result.Owner;
        }

        var _upload = new ResultUploadTask(BucketName, new FileItem(ObjectKey), parentAcl);
        _upload.ClientConfig = ClientConfig;

        // Runs synchronously, and its result is not checked.
        WorkerPool.ProcessWithRetry(_upload);
    }

    ////////////////////////////////////////////////////////////////////////

    public int State
    {
        get
        {
            return _TaskStatus;
        }
        set
        {
            lock (_PerObjectLock3)
            {
                _TaskStatus = value;
            }
        }
    }

    public string StateName
    {
        get
        {
            // Codes without a case here, such as 5 set by Cancel, go through SetStatusAndLogError,
            // which also overwrites Status, and the getter returns an empty string.
            switch (State)
            {
                case 7: return StringTable.a(30911);
                case 6: return StringTable.a(19686);
                case 0: return StringTable.a(30901);
                case 1: return StringTable.a(19693);
                case 2: return StringTable.a(19711);
                case 4: return StringTable.a(19703);
                case 3: return StringTable.a(30925);
                default:
                    SetStatusAndLogError(StringTable.a(30918));
                    break;
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// Stored as UTF-8 bytes. Setting null or empty stores null, and the getter then returns an
    /// empty string, never null.
    /// </summary>
    public string BucketName
    {
        get
        {
            if (null == _BucketBytes)
            {
                return string.Empty;
            }

            if (_BucketBytes.Length == 0)
            {
                return string.Empty;
            }

            return s_utf8.GetString(_BucketBytes);
        }
        set
        {
            if (string.IsNullOrEmpty(value))
            {
                _BucketBytes = null;
                return;
            }

            _BucketBytes = s_utf8.GetBytes(value);
        }
    }

    public string ObjectKey
    {
        get
        {
            if (null == _KeyBytes)
            {
                return string.Empty;
            }

            if (_KeyBytes.Length == 0)
            {
                return string.Empty;
            }

            return s_utf8.GetString(_KeyBytes);
        }
        set
        {
            if (string.IsNullOrEmpty(value))
            {
                _KeyBytes = null;
                return;
            }

            _KeyBytes = s_utf8.GetBytes(value);
        }
    }

    /// <summary>
    /// Unlike BucketName and ObjectKey, the setter ignores null or empty values, so a region once
    /// set cannot be cleared through this property.
    /// </summary>
    public string RegionName
    {
        get
        {
            if (null == _RegionBytes)
            {
                return string.Empty;
            }

            if (_RegionBytes.Length == 0)
            {
                return string.Empty;
            }

            return s_utf8.GetString(_RegionBytes);
        }
        set
        {
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            _RegionBytes = s_utf8.GetBytes(value);
        }
    }

    /// <summary>
    /// Same as RegionName: empty assignments are ignored, and the getter returns an empty string
    /// until a value is set.
    /// </summary>
    public string AuxiliaryText
    {
        get
        {
            if (null == _AuxiliaryBytes)
            {
                return string.Empty;
            }

            if (_AuxiliaryBytes.Length == 0)
            {
                return string.Empty;
            }

            return s_utf8.GetString(_AuxiliaryBytes);
        }
        set
        {
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            _AuxiliaryBytes = s_utf8.GetBytes(value);
        }
    }

    public object UserState
    {
        get
        {
            return _userState;
        }
        set
        {
            _userState = value;
        }
    }

    public uint MaxRetryCount
    {
        get
        {
            return _maxRetryCount;
        }
        set
        {
            _maxRetryCount = value;
        }
    }

    public uint RetryCount
    {
        get
        {
            return _retryCount;
        }
        set
        {
            _retryCount = value;
        }
    }

    public int TaskId
    {
        get
        {
            return this._idx2;
        }
    }

    public StorageProvider ClientConfig
    {
        get
        {
            return this._provider;
        }
        set
        {
            this._provider = value;
        }
    }

    /// <summary>
    /// Returns the account's Name, or null when no account is set.
    /// </summary>
    public string ClientEndpoint
    {
        get
        {
            if (null != _provider)
            {
                return _provider.Name;
            }

            return null;
        }
    }

    public string ErrorCode
    {
        get
        {
            return this._errorCode;
        }
        set
        {
            this._errorCode = value;
        }
    }

    public string ErrorMessage
    {
        get
        {
            return this._errorMessage;
        }
        set
        {
            this._errorMessage = value;
        }
    }

    public virtual FilterContext Context
    {
        get
        {
            return this._context;
        }
        set
        {
            this._context = value;
        }
    }

    public long StartTicks
    {
        get
        {
            return _startTicks;
        }
        set
        {
            this._startTicks = value;
        }
    }

    public long EndTicks
    {
        get
        {
            return _endTicks;
        }
        set
        {
            this._endTicks = value;
        }
    }

    public long TimeoutTicks
    {
        get
        {
            return _timeoutTicks;
        }
        set
        {
            this._timeoutTicks = value;
        }
    }

    public virtual string Status
    {
        get
        {
            return this._status;
        }
        set
        {
            this._status = value;
        }
    }

    protected void LogInfo(string _message)
    {
        Logger.Instance.LogInfo(_message + "; Index: " + TaskId);
    }

    /// <summary>
    /// Despite the name, this logs at warning level.
    /// </summary>
    protected void LogError(string _message)
    {
        Logger.Instance.LogWarning(_message + "; Index: " + TaskId);
    }

    protected void LogStatus()
    {
        Logger.Instance.LogInfo(Status + "; Index: " + TaskId);
    }

    protected void SetStatusAndLogInfo(string _message)
    {
        Status = _message;
        Logger.Instance.LogInfo(Status + "; Index: " + TaskId);
    }

    protected void SetStatusAndLogError(string _message)
    {
        Status = _message;
        Logger.Instance.LogWarning(Status + "; Index: " + TaskId);
    }

    /// <summary>
    /// Wraps the previous Status in brackets before the message. Example: Status "Uploading" and
    /// message "failed" give "[Uploading] failed", logged at error level.
    /// </summary>
    public void SetStatusAndLogFatal(string _message)
    {
        Status = "[" + Status + "] " + _message;
        Logger.Instance.LogError(Status + "; Index: " + TaskId);
    }

    /// <summary>
    /// Logs only when State is 2.
    /// </summary>
    private void msg_verbose_log_status_code_in_progress()
    {
        if (2 == State)
        {
            Logger.Instance.LogInfo("Status code after performing network operation: "
                + Status + "; Index: " + TaskId);
        }
    }

    private void cancel_log_status_code_in_progress()
    {
        if (2 == State)
        {
            Logger.Instance.LogInfo("Status code while cancel requested: "
                + Status + "; Index: " + TaskId);
        }
    }

    /// <summary>
    /// Returns null when no handler is subscribed or the handler leaves the value null.
    /// </summary>
    protected static string GetErrorText()
    {
        string _mfa_code;

        lock (_PerClassLock2)
        {
            _mfa_code = null;

            if (null != ErrorTextRequested)
            {
                ErrorTextRequested(out _mfa_code);
            }
        }
        return _mfa_code;
    }
}

/// <summary>
/// Thrown by ProcessResponse after a 3xx reply, once the redirect host for the bucket has been
/// stored.
/// </summary>
public class RequestRetryException : Exception { }
