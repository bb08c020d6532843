/* Download filter */
public class FileFilter2 : FilterContext
{
    /// <summary>
    /// The handler returns a decision code for an existing key; ShouldFileBeProcessed treats 2 and
    /// 4 as skip and stores 3 and 4 for later files.
    /// </summary>
    public delegate int PathResolver(string file);

    public static event PathResolver Resolving;

    /// <summary>
    /// Runs a TokenValidator with retries. If that fails, the key is logged as missing and treated
    /// as absent; otherwise the validator's IsValid gives the answer.
    /// </summary>
    protected virtual bool IsFileExists(StorageProvider _account, string bucket, string key, string local_file)
    {
        TokenValidator op = new TokenValidator(bucket, key);
        op.ClientConfig = _account;

        if (!WorkerPool.ProcessWithRetry(op))
        {
            Logger.Instance.LogWarning(string.Format("File notified, but missing in file storage! Bucket: {0}, key: {1}", bucket, key));
            return false;
        }

        return op.IsValid;
    }

    /// <summary>
    /// Returns true to process the file. A stored ResultCode of 1 or 3 processes every file without
    /// checking, and a file that does not exist is always processed. Otherwise, under the shared
    /// lock, a stored 2 or 4 skips the file and a stored 0 asks Resolving. An answer of 3 or 4 is
    /// stored so later files are not asked again, and 2 or 4 skips this one. For example, an answer
    /// of 4 skips this file and every later existing one.
    /// </summary>
    public virtual bool ShouldFileBeProcessed(StorageProvider _account, string bucket, string key, string local_file)
    {
        if (1 == ResultCode || 3 == ResultCode)
            return true;

        if (!IsFileExists(_account, bucket, key, local_file))
            return true;

        int signal = 0;
        lock (base.SyncRoot)
        {
            if (2 == ResultCode || 4 == ResultCode)
                return false;

            if (0 == ResultCode)
            {
                signal = Resolving(key);

                if (3 == signal || 4 == signal)
                {
                    ResultCode = signal;
                }

                if (2 == signal || 4 == signal)
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Starts from the Level setting.
    /// </summary>
    public int ResultCode = AppSettings.Instance.Level;
}

/* Local file filter */
public class CallbackFileFilter : FileFilter2
{
    public delegate void FileDecisionHandler(string _file, ref int _settings, ref bool _apply_to_all, ref string _user_defined_password);

    /// <summary>
    /// The new keyword hides the base event, so the inherited ShouldFileBeProcessed still raises
    /// FileFilter2.Resolving; this event is raised only through DecideFile.
    /// </summary>
    public new static event FileDecisionHandler Resolving;
    public static event FileDecisionHandler AllDecision;

    public int Settings;
    public string UserPassword;

    static object locker = new object();

    /// <summary>
    /// Existence is checked on the local path rather than in storage.
    /// </summary>
    protected override bool IsFileExists(StorageProvider _account, string bucket, string key, string local_file)
    {
        return LongPathFileSystem.FileExists(local_file);
    }

    public bool DecideFile(string _key, ref int _settings, ref string _password)
    {
        return OnExistingAction(Resolving, _key, ref _settings, ref _password);
    }

    public bool DecideAll(string _key, ref int _settings, ref string _password)
    {
        return OnExistingAction(AllDecision, _key, ref _settings, ref _password);
    }

    /// <summary>
    /// Serializes decisions through a static lock. With no subscriber it logs a warning and returns
    /// false. Otherwise it returns true after the handler has updated the settings and password,
    /// and when the handler sets apply-to-all these values are also saved in Settings and
    /// UserPassword.
    /// </summary>
    bool OnExistingAction(FileDecisionHandler OnExistingFunc, string _key, ref int _settings, ref string _password)
    {
        lock (locker)
        {
            if (OnExistingFunc == null)
            {
                Logger.Instance.LogWarning(string.Format(StringTable.a(102003), _key));
                return false;
            }

            bool applyToAll = false;
            OnExistingFunc(_key, ref _settings, ref applyToAll, ref _password);

            if (applyToAll)
            {
                Settings = _settings;
                UserPassword = _password;
            }
        }

        return true;
    }
}
