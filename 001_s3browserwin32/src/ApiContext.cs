/// <summary>
/// Holds process-wide static state for the current connection and the UI selection. A Credential
/// stores the endpoint URL as its user name and the API key as its password. A list of selected
/// FileItems is refilled from a ListView. There are also message and recent-path lists plus
/// session, page-token and retry values. BuildUrl joins the selected account's endpoint, a bucket
/// name and an item's URL-encoded name in one of two layouts, and UrlEncode does the byte-level
/// percent encoding that BuildUrl relies on.
/// </summary>
public sealed class ApiContext
{
    public static readonly string ApiSuffix = StringTable.a(53262);

    public static readonly string DefaultHost = StringTable.a(26949);

    /// <summary>
    /// Starts with an empty user name. The EndpointUrl setter replaces this whole object, so any
    /// ApiKey set earlier is not carried over and must be set again afterwards.
    /// </summary>
    private static Credential credential = new Credential("");

    public static System.Collections.Generic.List<string> recentPaths = new System.Collections.Generic.List<string>();

    private static System.Collections.Generic.List<FileItem> selectedItems = new System.Collections.Generic.List<FileItem>();

    private static System.Collections.Generic.List<string> messages = new System.Collections.Generic.List<string>();

    private static string sessionKey = null;

    private static string pageToken = null;

    private static int retryCount = 0;

    public static Credential Config
    {
        get
        {
            return credential;
        }
    }

    public static string EndpointUrl
    {
        get
        {
            return ApiContext.credential.UserName;
        }
        set
        {
            // An empty string is rejected as well as null, both with ArgumentNullException.
            if (string.IsNullOrEmpty(value))
            {
                throw new System.ArgumentNullException(StringTable.a(30447));
            }
            ApiContext.credential = new Credential(value);
            // The selection is cleared so items picked under the previous endpoint are not kept
            // with the new one.
            ApiContext.selectedItems.Clear();
        }
    }

    public static string ApiKey
    {
        get
        {
            return ApiContext.credential.Password;
        }
        set
        {
            // Writes into the current Credential object only; a later EndpointUrl assignment
            // discards this value.
            ApiContext.credential.Password = value;
        }
    }

    public static bool HasMultipleSelections
    {
        get
        {
            // True only for two or more selected items; a single selection gives false.
            return ApiContext.selectedItems.Count > 1;
        }
    }

    public static void LoadSelectionFromView(System.Windows.Forms.ListView listView)
    {
        // Cleared first, so a view with nothing selected leaves the list empty rather than stale.
        ApiContext.selectedItems.Clear();
        if (listView.SelectedItems == null)
        {
            return;
        }
        foreach (System.Windows.Forms.ListViewItem current in listView.SelectedItems)
        {
            // Rows without a Tag are skipped and never appear in SelectedServers.
            if (current.Tag != null)
            {
                ApiContext.selectedItems.Add(current.Tag as FileItem);
            }
        }
    }

    public static FileItem[] SelectedServers
    {
        get
        {
            // Returns a new array, so callers cannot change the stored selection through it.
            return ApiContext.selectedItems.ToArray();
        }
    }

    public static FileItem FirstSelected
    {
        get
        {
            FileItem result;
            if (ApiContext.selectedItems.Count <= 0)
            {
                result = null;
            }
            else
            {
                result = ApiContext.selectedItems[0];
            }
            return result;
        }
    }

    public static string FirstServerName
    {
        get
        {
            string result;
            if (!ApiContext.HasSelection)
            {
                result = null;
            }
            else
            {
                result = ApiContext.FirstSelected.Name;
            }
            return result;
        }
    }

    public static bool HasSelection
    {
        get
        {
            // Depends on the first stored entry being non-null, not just on the list count.
            return null != ApiContext.FirstSelected;
        }
    }

    public static System.Collections.Generic.List<string> Messages
    {
        get
        {
            return ApiContext.messages;
        }
    }

    public static string SessionKey
    {
        get
        {
            return ApiContext.sessionKey;
        }
        set
        {
            ApiContext.sessionKey = value;
        }
    }

    public static string PageToken
    {
        get
        {
            return ApiContext.pageToken;
        }
        set
        {
            ApiContext.pageToken = value;
        }
    }

    public static int RetryCount
    {
        get
        {
            return ApiContext.retryCount;
        }
        set
        {
            ApiContext.retryCount = value;
        }
    }

    public static string BuildUrl(string bucketName, FileItem item)
    {
        StorageProvider provider = AccountManager.SelectedAccount;
        // For example "MyBucket" lowers to "mybucket", which differs, so hasUpperCase is true.
        bool hasUpperCase = bucketName.ToLower() != bucketName;
        // Path style is chosen when the name has uppercase letters or contains the string-table
        // character; the two format strings receive bucket and endpoint in swapped order, so path
        // style puts the endpoint before the bucket.
        bool usePathStyle = hasUpperCase || bucketName.Contains(StringTable.a(32880));
        // HTTPS is used when the Compressed setting is true, plain HTTP otherwise.
        string scheme = (!AppSettings.Instance.Compressed.BoolValue) ? System.Uri.UriSchemeHttp : System.Uri.UriSchemeHttps;
        string key = (null == item) ? null : item.Name;
        // A null item gives a null key, which UrlEncodeSegment returns unchanged; slashes in names
        // stay literal so nested keys remain separate path segments.
        key = ApiContext.UrlEncodeSegment(key);
        string text = (!usePathStyle) ? string.Format(StringTable.a(26934), new object[]
        {
            scheme,
            bucketName,
            provider.ApiEndpoint,
            key
        }) : string.Format(StringTable.a(29995), new object[]
        {
            scheme,
            provider.ApiEndpoint,
            bucketName,
            key
        });
        // The item's Description is appended through a separate format only when it is non-empty.
        if (null != item && !string.IsNullOrEmpty(item.Description))
        {
            text += string.Format(StringTable.a(26912), item.Description);
        }
        return text;
    }

    public static string EnsureSuffix(string value)
    {
        // Null and empty pass through unchanged; otherwise the suffix is added at most once.
        if (string.IsNullOrEmpty(value))
        {
            return value;
        }
        if (value.EndsWith(ApiContext.ApiSuffix))
        {
            return value;
        }
        return value + ApiContext.ApiSuffix;
    }

    public static string EnsurePrefix(string value)
    {
        // Null yields the bare ApiSuffix; an empty string also ends up as ApiSuffix via Insert.
        if (value == null)
        {
            return ApiContext.ApiSuffix;
        }
        if (value.StartsWith(ApiContext.ApiSuffix))
        {
            return value;
        }
        return value.Insert(0, ApiContext.ApiSuffix);
    }

    public static string UrlEncodeSegment(string value)
    {
        return ApiContext.UrlEncode(value, false);
    }

    public static string UrlEncode(string value, bool encodeSlash)
    {
        // Null and empty are returned as given, which is why a null key from BuildUrl survives.
        if (string.IsNullOrEmpty(value))
        {
            return value;
        }
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        // Encoding works per UTF-8 byte, so a character such as é becomes two bytes, each written
        // with the string-table pattern.
        byte[] array = new System.Text.UTF8Encoding().GetBytes(value);
        for (int i = 0; i < array.Length; i++)
        {
            byte b = array[i];
            // Unreserved bytes are A–Z, a–z, 0–9, underscore, hyphen, tilde and dot; these are
            // copied as-is.
            bool unreserved = (b >= 65 && b <= 90)
                || (b >= 97 && b <= 122)
                || (b >= 48 && b <= 57)
                || b == 95
                || b == 45
                || b == 126
                || b == 46;
            if (unreserved)
            {
                stringBuilder.Append((char)b);
            }
            else if (b == 47)
            {
                if (encodeSlash)
                {
                    // With encodeSlash true, each slash is replaced by a fixed string-table
                    // sequence instead of the generic byte pattern.
                    stringBuilder.Append(StringTable.a(26961));
                }
                else
                {
                    stringBuilder.Append((char)b);
                }
            }
            else
            {
                stringBuilder.AppendFormat(StringTable.a(26973), b);
            }
        }
        return stringBuilder.ToString();
    }

    public static void SaveTextFile(string tempPath, string targetPath, string contents)
    {
        // The target receives the file only after the whole text is written to tempPath; if that
        // write throws, the move is never attempted.
        System.IO.File.WriteAllText(tempPath, contents);
        LongPathFileSystem.MoveFile(tempPath, targetPath);
    }
}
