/*
 * Represents one storage account for the browser: its name, label and notes, its credentials,
 * extra request headers, region lookups and XML persistence. Access and secret keys are held
 * twice, as plaintext and as ciphertext under a master key, and every setter keeps the two in
 * step. Providers loaded by FromXml hold only ciphertext, so TryToDecryptAccessKeys must run
 * before the plaintext keys are usable. Subclasses chosen by Create supply the capability flags
 * and the region maps, which are fetched lazily and cached.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Security;
using System.Xml;
using Newtonsoft.Json;
using System.Management;
using System.Net.Sockets;
using s3browser_win32;

/// <summary>
/// Lifecycle: Create or FromXml builds the concrete subclass, TryToDecryptAccessKeys fills the
/// plaintext keys, and ToXml writes back only the encrypted values.
/// </summary>
abstract public class StorageProvider
{
    public string Name;

    public string AccountLabel;

    private string accessKey;
    private string encryptedAccessKey;
    private string secretKey;
    private string encryptedSecretKey;

    public string Remarks;

    public string Description;

    abstract public StorageType StorageType { get; }

    abstract public string ApiEndpoint { get; set; }
    abstract public bool CloudFrontSupported { get; }
    abstract public bool VersioningSupported { get; }
    abstract public bool BulkDeleteSupported { get; }
    abstract public bool ExtendedBucketFeatures { get; }
    abstract public bool VirtualHostedPathStyleSupported { get; }
    abstract public int SupportedSignatureVersion { get; }

    abstract public Dictionary<string, string> GetRegionCodeToNameMap();
    abstract public Dictionary<string, string> GetRegionCodeToApiEndpointMap();
    abstract public Dictionary<string, string> GetRegionCodeToWebsiteEndpointMap();
    abstract public Dictionary<string, int> GetRegionCodeToSupportedSignatureMap();

    virtual public string AccessKey
    {
        get
        {
            return accessKey;
        }
        set
        {
            // Null and empty values are stored unchanged and only other values are trimmed. The
            // encrypted copy is always refreshed with the version held in encryptionVersion.
            accessKey = string.IsNullOrEmpty(value) ? value : value.Trim();
            encryptedAccessKey = TextCipher.Encrypt(accessKey, MasterKey, encryptionVersion);
        }
    }

    virtual public string SecretKey
    {
        get
        {
            return secretKey;
        }
        set
        {
            // Unlike the access key, an empty result still goes through TextCipher.Encrypt, so
            // encryptedSecretKey is rewritten even when the key is cleared.
            secretKey = string.IsNullOrEmpty(value) ? value : value.Trim();
            encryptedSecretKey = TextCipher.Encrypt(secretKey, MasterKey, encryptionVersion);
        }
    }

    /// <summary>
    /// The base provider has no session token: reading gives null and writing throws, so only
    /// subclasses that override this property can carry one.
    /// </summary>
    virtual public string Token
    {
        get
        {
            return null;
        }
        set
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// True when either plaintext key is null or empty, which is the state right after FromXml
    /// until decryption succeeds.
    /// </summary>
    public bool CredentialsMissing
    {
        get
        {
            return string.IsNullOrEmpty(accessKey) || string.IsNullOrEmpty(secretKey);
        }
    }

    /// <summary>
    /// Tries the current master key first, then prompts for a password until both keys decrypt to
    /// non-empty values or the dialog is closed without OK. On success with version 1 data, both
    /// keys are re-encrypted at version 2, so a later ToXml writes the newer format.
    /// </summary>
    virtual public bool TryToDecryptAccessKeys()
    {
        accessKey = TextCipher.Decrypt(encryptedAccessKey, MasterKey, encryptionVersion);
        secretKey = TextCipher.Decrypt(encryptedSecretKey, MasterKey, encryptionVersion);
        Boolean cancelled = false;
        CredentialsDialog2 dialog = new CredentialsDialog2(AccountLabel);
        while (CredentialsMissing && !cancelled)
        {
            if (DialogResult.OK != dialog.ShowDialog())
            {
                cancelled = true;
                break;
            }
            // Assigning MasterKey also re-encrypts whichever plaintext key is non-empty, before
            // the next decryption attempt.
            MasterKey = dialog.PasswordText;
            accessKey = TextCipher.Decrypt(encryptedAccessKey, MasterKey, encryptionVersion);
            secretKey = TextCipher.Decrypt(encryptedSecretKey, MasterKey, encryptionVersion);
            // The error marker is shown only after a failed attempt, then the loop prompts again.
            if (CredentialsMissing)
                dialog.SetErrorVisible(true);
        }
        Boolean decrypted = !cancelled && !CredentialsMissing;
        if (1 == encryptionVersion && decrypted)
        {
            encryptionVersion = 2;
            encryptedAccessKey = TextCipher.Encrypt(accessKey, MasterKey, encryptionVersion);
            encryptedSecretKey = TextCipher.Encrypt(secretKey, MasterKey, encryptionVersion);
        }
        return decrypted;
    }

    public string MasterKey
    {
        get
        {
            return masterKey;
        }
        // Null or empty maps to LegacyEmptyPasswordMagicConstant, so masterKey is never empty.
        // Existing non-empty plaintext keys are re-encrypted under the new key.
        set
        {
            masterKey = !string.IsNullOrEmpty(value) ? value : LegacyEmptyPasswordMagicConstant;
            if (!string.IsNullOrEmpty(accessKey))
                encryptedAccessKey = TextCipher.Encrypt(accessKey, masterKey, encryptionVersion);
            if (!string.IsNullOrEmpty(secretKey))
                encryptedSecretKey = TextCipher.Encrypt(secretKey, masterKey, encryptionVersion);
        }
    }

    public bool HasCustomMasterKey
    {
        get
        {
            // False while the master key is the sentinel, which is also the value after assigning
            // null or an empty string.
            return (this.MasterKey == LegacyEmptyPasswordMagicConstant) ? false : true;
        }
    }

    private static readonly string LegacyEmptyPasswordMagicConstant = StringTable.a(39535);

    /// <summary>
    /// New providers encrypt at version 2; FromXml sets 1 when the stored version is absent or
    /// empty.
    /// </summary>
    private int encryptionVersion = 2;

    private string masterKey = LegacyEmptyPasswordMagicConstant;

    /// <summary>
    /// The list doubles as its own lock object, and every read or write of it below takes that
    /// lock.
    /// </summary>
    private List<Credential> headers = new List<Credential>();
    private Dictionary<string, string> regionNames = new Dictionary<string, string>();
    private Dictionary<String, String> apiEndpoints = new Dictionary<String, String>();
    private Dictionary<String, String> websiteEndpoints = new Dictionary<String, String>();
    private Dictionary<String, int> signatureVersions = new Dictionary<string, int>();

    public Credential[] Headers
    {
        // Returns a copy made under the lock, so callers can iterate it while other threads add or
        // remove headers.
        get
        {
            Credential[] result;
            lock (headers)
            {
                result = headers.ToArray();
            }
            return result;
        }
        set
        {
            // Replaces the whole list; assigning null leaves it empty.
            lock (headers)
            {
                headers.Clear();
                if (value != null)
                    headers.AddRange(value);
            }
        }
    }

    /// <summary>
    /// Matches on each Credential's UserName, scanning the snapshot from Headers rather than the
    /// locked list.
    /// </summary>
    public Boolean ContainsHeader(string name)
    {
        Credential[] current = Headers;
        for (int index = 0; index < current.Length; index++)
        {
            if (name == current[index].UserName)
            {
                return true;
            }
        }
        return false;
    }

    public void AddHeader(Credential header)
    {
        lock (headers)
        {
            headers.Add(header);
        }
    }

    public void RemoveHeader(string name)
    {
        lock (headers)
        {
            // Only the first header with a matching UserName is removed. The break is needed
            // because removing from a list during foreach would make the next iteration throw.
            foreach (Credential header in headers)
                if (name == header.UserName)
                {
                    headers.Remove(header);
                    break;
                }
        }
    }

    public static StorageProvider Create(StorageType type)
    {
        switch (type)
        {
            case StorageType.AmazonS3:
                return new AmazonS3Provider();
            case StorageType.S3Compatible:
                return new S3CompatibleProvider();
            case StorageType.AmazonChina:
                return new AmazonChinaProvider();
            case StorageType.AmazonGovCloud:
                return new AmazonGovCloudProvider();
            case StorageType.AmazonS3ViaIAMRole:
                return new IamRoleCredentials();
            // An unrecognised type is logged and falls back to an AmazonS3Provider, so the result
            // is never null.
            default:
                Logger.Instance.LogWarning(StringTable.a(39154) + type.ToString());
                return new AmazonS3Provider();
        }
    }

    Dictionary<string, string> RegionNameMap
    {
        get
        {
            // Each map is fetched from the subclass on first use and cached. An empty map counts
            // as not loaded, so an empty result is requested again on every access.
            lock (regionNames)
            {
                if (regionNames.Count < 1)
                    regionNames = GetRegionCodeToNameMap();
                return regionNames;
            }
        }
    }

    Dictionary<string, string> ApiEndpointMap
    {
        get
        {
            lock (apiEndpoints)
            {
                if (apiEndpoints.Count < 1)
                    apiEndpoints = GetRegionCodeToApiEndpointMap();
                return apiEndpoints;
            }
        }
    }

    Dictionary<string, string> WebsiteEndpointMap
    {
        get
        {
            lock (websiteEndpoints)
            {
                if (websiteEndpoints.Count < 1)
                    websiteEndpoints = GetRegionCodeToWebsiteEndpointMap();
                return websiteEndpoints;
            }
        }
    }

    Dictionary<string, int> SignatureVersionMap
    {
        get
        {
            lock (signatureVersions)
            {
                if (signatureVersions.Count < 1)
                    signatureVersions = GetRegionCodeToSupportedSignatureMap();
                return signatureVersions;
            }
        }
    }

    public string DefaultRegionName
    {
        get
        {
            // The default region is whichever name comes first in the values copied from
            // RegionNameMap.
            return RegionNameList[0];
        }
    }

    public string DefaultRegionCode
    {
        get
        {
            return GetRegionCodeByName(DefaultRegionName);
        }
    }

    public Boolean HasMultipleRegions
    {
        get
        {
            return RegionNameMap.Count > 1;
        }
    }

    public string[] RegionNameList
    {
        get
        {
            String[] names = new String[RegionNameMap.Count];
            RegionNameMap.Values.CopyTo(names, 0);
            return names;
        }
    }

    public string[] RegionCodes
    {
        get
        {
            String[] codes = new String[RegionNameMap.Count];
            RegionNameMap.Keys.CopyTo(codes, 0);
            return codes;
        }
    }

    public string GetRegionCodeByName(string name)
    {
        foreach (String code in RegionNameMap.Keys)
        {
            if (name == RegionNameMap[code])
            {
                return code;
            }
        }
        // An unknown name falls back to the default region's code.
        return DefaultRegionCode;
    }

    public string GetRegionName(string regionCode)
    {
        // An empty code, or one missing from the API endpoint map, falls back to the default
        // region name instead of throwing.
        if (string.IsNullOrEmpty(regionCode) || false == ApiEndpointMap.ContainsKey(regionCode))
            return DefaultRegionName;
        return RegionNameMap[regionCode];
    }

    /// <summary>
    /// Unlike GetRegionName, these three lookups use the dictionary indexer directly, so an unknown
    /// code throws KeyNotFoundException.
    /// </summary>
    public string GetApiEndpoint(string regionCode)
    {
        return ApiEndpointMap[regionCode];
    }

    public string GetWebsiteEndpoint(string regionCode)
    {
        return WebsiteEndpointMap[regionCode];
    }

    public int GetSignatureVersion(string regionCode)
    {
        return SignatureVersionMap[regionCode];
    }

    public string ToXml()
    {
        // Text fields pass through SecurityElement.Escape, while the encrypted keys and the
        // version number are written as they are. Plaintext keys are never written.
        StringBuilder sb = new StringBuilder();
        sb.Append(StringTable.a(39821));
        sb.AppendFormat(StringTable.a(39761), SecurityElement.Escape(Name));
        sb.AppendFormat(StringTable.a(39683), (int)StorageType);
        sb.AppendFormat(StringTable.a(39801), SecurityElement.Escape(AccountLabel));
        sb.AppendFormat(StringTable.a(39784), encryptedAccessKey);
        sb.AppendFormat(StringTable.a(39748), encryptedSecretKey);
        sb.AppendFormat(StringTable.a(39730), SecurityElement.Escape(Description));
        sb.AppendFormat(StringTable.a(39863), encryptionVersion.ToString());
        // Remarks are written only when non-empty; FromXml treats a missing element as leaving
        // Remarks null.
        if (false == String.IsNullOrEmpty(Remarks))
        {
            sb.AppendFormat(StringTable.a(39848), SecurityElement.Escape(Remarks));
        }

        lock (headers)
        {
            // The header block is emitted only when at least one header exists, and each header
            // adds its FormatForDisplay text.
            if (headers.Count > 0)
            {
                sb.Append(StringTable.a(39885));
                foreach (Credential header in headers)
                    sb.Append(header.FormatForDisplay());
                sb.Append(StringTable.a(39935));
            }
        }
        // Only S3Compatible providers persist their API endpoint, since the other types take
        // endpoints from their region maps.
        if (StorageType.S3Compatible == StorageType)
            sb.AppendFormat(StringTable.a(39912), SecurityElement.Escape(ApiEndpoint));
        sb.Append(StringTable.a(39427));
        return sb.ToString();
    }

    public static StorageProvider FromXml(XmlNode node)
    {
        // When the type element is missing, the type stays default(StorageType) unless the
        // endpoint element has text, in which case S3Compatible is assumed. A present type element
        // must hold an integer or int.Parse throws.
        StorageType storageType = default(StorageType);
        XmlNode typeNode = node[StringTable.a(39476)];
        if (typeNode == null)
        {
            if (node[StringTable.a(39475)] != null && !string.IsNullOrEmpty(node[StringTable.a(39475)].InnerText))
                storageType = StorageType.S3Compatible;
        }
        else
            storageType = (StorageType)int.Parse(typeNode.InnerText);

        StorageProvider provider = StorageProvider.Create(storageType);
        // These elements are required: the XmlNode indexer returns null for a missing child, and
        // reading InnerText on it throws. The keys are assigned to the encrypted fields directly,
        // bypassing the setters, so plaintext stays null until TryToDecryptAccessKeys.
        provider.Name = node[StringTable.a(39482)].InnerText;
        provider.encryptedSecretKey = node[StringTable.a(39463)].InnerText;
        provider.encryptedAccessKey = node[StringTable.a(39465)].InnerText;
        // Example: no version element gives encryptionVersion 1, and a later successful decrypt
        // upgrades it to 2.
        if (node[StringTable.a(39507)] != null && !string.IsNullOrEmpty(node[StringTable.a(39507)].InnerText))
            provider.encryptionVersion = int.Parse(node[StringTable.a(39507)].InnerText);
        else
            provider.encryptionVersion = 1;
        provider.AccountLabel = node[StringTable.a(39502)].InnerText;
        if (node[StringTable.a(39541)] != null)
            provider.Remarks = node[StringTable.a(39541)].InnerText;
        provider.Description = node[StringTable.a(39493)].InnerText;
        // Each child of the headers element becomes a Credential through Credential.FromXmlNode
        // and is added under the lock.
        if (node[StringTable.a(39551)] != null && node[StringTable.a(39551)].HasChildNodes)
            foreach (XmlNode child in node[StringTable.a(39551)].ChildNodes)
                provider.AddHeader(Credential.FromXmlNode(child));
        // The endpoint is applied only to S3CompatibleProvider instances, even when the element
        // exists for other types.
        if (node[StringTable.a(39475)] != null && provider is S3CompatibleProvider)
            ((S3CompatibleProvider)provider).ApiEndpoint = node[StringTable.a(39475)].InnerText;

        return provider;
    }
}
