/*
 * Runs the request that opens an upload. It may hash the local file and add the digest as a
 * header, then adds a content type chosen from ObjectKey and sends the request. It reads the
 * upload ID out of the XML reply and stores it in Options.UploadUrl, which ManifestFetcher later
 * sends to list the stored parts. skipAclInherit is raised before the request and lowered after
 * the reply is read.
 */
using System;
using System.Xml;
using System.IO;
using System.Net;

/// <summary>
/// Starts a multipart upload of a local file and keeps the upload ID the service returns in
/// Options.UploadUrl, so later steps can refer to that upload.
/// </summary>
public class UpdateSubmitter : ZipJobBase
{
    /// <summary>
    /// Stores the local path in AuxiliaryText, Key in FilePath and ContentLength in TimeoutTicks.
    /// Do reads AuxiliaryText for hashing and FilePath for ProcessEntries and the status text.
    /// </summary>
    public UpdateSubmitter(string BucketName, string ObjectKey, string LocalFilePath, string Key, long ContentLength)
    {
        this.BucketName = BucketName;
        this.ObjectKey = ObjectKey;
        AuxiliaryText = LocalFilePath;
        FilePath = Key;
        TimeoutTicks = ContentLength;
    }


    #region Public Members
    public override string Status
    {
        get
        {
            if (base.Status != null)
            {
                return base.Status;
            }
            // IsTransferring is true only while Do is hashing the local file, so this message
            // covers that phase.
            if (this.IsTransferring)
            {
                return string.Format(StringTable.a(114060), this.FilePath);
            }
            return string.Format(StringTable.a(114020), BucketName, ObjectKey);
        }
    }

    /// <summary>
    /// Returns false only when the base step or the checksum pass fails; a cancelled run (isCancelled set)
    /// returns true without starting the upload.
    /// </summary>
    public override bool Do()
    {
        if (base.Do())
        {
            if (isCancelled)
            {
                return true;
            }

            this.LogStatus();
            skipAclInherit = true;
            this.AddEmptyParameter(StringTable.a(27423));
            // Hashing runs only when the Locale setting is false and a local path was given;
            // otherwise the request goes out without a digest header.
            if (!AppSettings.Instance.Locale.BoolValue && !string.IsNullOrEmpty(AuxiliaryText))
            {
                this.IsTransferring = true;
                try
                {
                    using (FileStream fs = LongPathFileSystem.OpenRead(AuxiliaryText))
                    {
                        // The digest covers fs.Length bytes from the start of the freshly opened
                        // stream, which is the whole file.
                        byte[] md5 = this.ComputeMd5(fs, fs.Length);
                        this.AddHeaderIfAllowed(BucketItem.DefaultSuffix, HexConverter.ToHexString(md5));
                        fs.Close();
                    }
                }
                catch (Exception ex)
                {
                    // A failure to open or read the file ends Do with false after recording the
                    // error; the finally block still clears IsTransferring.
                    ErrorCode = StringTable.a(99287);
                    ErrorMessage = string.Format(StringTable.a(114081), AuxiliaryText, ex);
                    this.LogError(ErrorMessage);
                    return false;
                }
                finally
                {
                    this.IsTransferring = false;
                }
            }
            // Checked again because hashing a large file can take a long time; a cancel at this
            // point returns true before any request is sent.
            if (isCancelled)
            {
                return true;
            }

            this.AddHeaderIfAllowed(AsyncOperation.ContentTypeHeader, MimeTypeMap.GetContentType(ObjectKey));
            this.ProcessEntries(this.FilePath);
            HttpWebResponse hw = ProcessResponse(GetRequest(StringTable.a(113298)));

            using (hw)
            {
                using (Stream aaa = hw.GetResponseStream())
                {
                    XmlDocument bc = new XmlDocument();
                    bc.XmlResolver = null;
                    bc.Load(aaa);
                    aaa.Close();
                    // If the reply lacks this element, the indexer returns null and reading
                    // InnerText throws a NullReferenceException.
                    Options.UploadUrl = bc.DocumentElement[StringTable.a(114174)].InnerText;
                }
                hw.Close();
            }
            skipAclInherit = false;
        }
        else
        {
            return false;
        }
        
        // Reached only after a successful request, so the logged message includes the new upload
        // ID.
        this.SetStatusAndLogInfo(string.Format(StringTable.a(114145), BucketName, ObjectKey, Options.UploadUrl));
        return true;
    }

    protected override void AssignStatus()
    {
        this.Status = null;
    }
    
    #endregion
}
