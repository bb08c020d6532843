/*
 * Supplies Amazon S3 credentials taken from the EC2 instance metadata service for the role
 * attached to the instance, instead of stored keys. Reading AccessKey, SecretKey or Token checks
 * the expiration first. When less than a minute remains, it looks up the role name (cached after
 * the first successful fetch), requests that role's credential JSON, and parses the keys, session
 * token and expiration from it. Failures are logged and leave the previous values in place.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Net;
using Newtonsoft.Json;

public class IamRoleCredentials : AmazonS3Provider
{
    public override s3browser_win32.StorageType StorageType { get { return s3browser_win32.StorageType.AmazonS3ViaIAMRole; } }
    public override bool CloudFrontSupported { get { return false; } }
    /// <summary>
    /// There are no stored encrypted keys, so decryption always reports success.
    /// </summary>
    public override bool TryToDecryptAccessKeys() { return true; }

    static string metadataUrl = "http://169.254.169.254/latest/meta-data/iam/security-credentials/";

    string roleName;
    string accessKey, secretKey, token;
    /// <summary>
    /// Starts at the construction time, so the first key access always triggers a fetch.
    /// </summary>
    DateTime expiration = DateTime.Now;

    /// <summary>
    /// Assignments are ignored; values come only from the metadata response or from LoadFromFile.
    /// </summary>
    public override string AccessKey { get { checkExpiration(); return accessKey; } set { } }
    public override string SecretKey { get { checkExpiration(); return secretKey; } set { } }
    public override string Token { get { checkExpiration(); return token; } }

    private void checkExpiration()
    {
        var now = DateTime.UtcNow;
        // Refreshes one minute early: with 30 seconds left, now plus one minute is already past
        // the expiration, so new credentials are fetched.
        if (now.AddMinutes(1) < expiration.ToUniversalTime()) return;
        refreshCredentials(getCredentialsFromIamRoleName(getIamRoleName()));
    }

    public void LoadFromFile()
    {
        // Reads credential JSON of the same shape from a file in the current working directory
        // instead of going to the network.
        refreshCredentials(File.ReadAllText("spl.txt"));
    }

    /// <summary>
    /// Walks the token stream, and whenever a string token equals one of the four property names,
    /// reads the next token as its value; fields that are absent from the JSON keep their old
    /// values.
    /// </summary>
    private void refreshCredentials(string jsonString)
    {
        if (String.IsNullOrEmpty(jsonString))
        {
            Logger.Instance.LogError("ERROR: Cannot get credential infomation properly.");
            return;
        }

        using (var re = new JsonTextReader(new StringReader(jsonString)))
        {
            while (re.Read())
            {
                if (re.Value == null) continue;
                if (re.Value is string == false) continue;
                var name = re.Value as string;
                if (name == "AccessKeyId") { re.Read(); accessKey = (string)re.Value; continue; }
                if (name == "SecretAccessKey") { re.Read(); secretKey = (string)re.Value; continue; }
                if (name == "Token") { re.Read(); token = (string)re.Value; continue; }
                // Json.NET parses ISO date strings into DateTime by default, and this cast depends
                // on that.
                if (name == "Expiration") { re.Read(); expiration = (DateTime)re.Value; continue; }
            }
            re.Close();
        }
    }

    private string getCredentialsFromIamRoleName(string name)
    {
        string jsonString = null;
        // Returns null for an empty role name or any request failure; refreshCredentials then logs
        // the null and ignores it.
        if (String.IsNullOrEmpty(name))
        {
            Logger.Instance.LogError("ERROR: Cannot get IAM Role.");
            return null;
        }

        try
        {
            var wr = (HttpWebRequest)WebRequest.Create(metadataUrl + name);
            wr.UserAgent = AppStrings.SummaryText;
            wr.ContentLength = 0;
            wr.Method = "GET";
            wr.KeepAlive = false;
            // The three-second timeout keeps a key read from blocking for long when the metadata
            // service cannot be reached.
            wr.Timeout = 3000;
            ProxyHelper.ApplyProxy(wr);
            using (var res = wr.GetResponse())
            using (var strr = new StreamReader(res.GetResponseStream()))
            {
                jsonString = strr.ReadToEnd();
                strr.Close();
                res.Close();
            }
        }
        catch (Exception ex)
        {
            Logger.Instance.LogError(String.Format("ERROR: {0} : {1}", AppStrings.ProductName, ex));
        }
        return jsonString;
    }

    private string getIamRoleName()
    {
        // The role name is fetched once per instance, and the whole response body becomes the
        // name, appended as it is to the credential URL.
        if (!String.IsNullOrEmpty(roleName)) return roleName;
        try
        {
            var wr = (HttpWebRequest)WebRequest.Create(metadataUrl);
            wr.UserAgent = AppStrings.SummaryText;
            wr.ContentLength = 0;
            wr.Method = "GET";
            wr.KeepAlive = false;
            wr.Timeout = 3000;
            ProxyHelper.ApplyProxy(wr);
            using (var res = wr.GetResponse())
            using (var strr = new StreamReader(res.GetResponseStream()))
            {
                roleName = strr.ReadToEnd();
                strr.Close();
                res.Close();
            }
        }
        catch (Exception ex)
        {
            Logger.Instance.LogError(String.Format("ERROR: {0} : {1}", AppStrings.ProductName, ex));
        }
        // On failure roleName stays null, so the next access tries the lookup again.
        return roleName;
    }
}
