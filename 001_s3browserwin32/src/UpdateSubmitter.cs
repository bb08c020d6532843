using System;
using System.Xml;
using System.IO;
using System.Net;

/// <summary>
/// Starts a multipart upload of a local file and keeps the upload ID the service returns in
/// Options.cdx, so later steps can refer to that upload.
/// </summary>
public class UpdateSubmitter : ZipJobBase
{
    public UpdateSubmitter(string BucketName, string ObjectKey, string LocalFilePath, string Key, long ContentLength)
    {
        fl_ = BucketName;
        fm_ = ObjectKey;
        fo_ = LocalFilePath;
        FilePath = Key;
        fz_ = ContentLength;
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
            if (this.IsTransferring)
            {
                return string.Format(StringTable.a(114060), this.FilePath);
            }
            return string.Format(StringTable.a(114020), fl_, fm_);
        }
    }

    /// <summary>
    /// Returns false only when the base step or the checksum pass fails; a cancelled run (bww set)
    /// returns true without starting the upload.
    /// </summary>
    public override bool Do()
    {
        if (base.Do())
        {
            if (bww)
            {
                return true;
            }

            this.z();
            bwf = true;
            this.c(StringTable.a(27423));
            // The checksum is sent only when a local path is given and the locale flag is off;
            // with an empty path the upload starts without it.
            if (!AppSettings.Instance.Locale.hb_ && !string.IsNullOrEmpty(fo_))
            {
                this.IsTransferring = true;
                try
                {
                    using (FileStream fs = LongPathFileSystem.OpenRead(fo_))
                    {
                        // Hashes the whole file before the request is built, so a large file
                        // delays the start of the upload by a full read.
                        byte[] md5 = this.ComputeMd5(fs, fs.Length);
                        this.h(BucketItem.DirectoryMarker, HexConverter.ToHexString(md5));
                        fs.Close();
                    }
                }
                catch (Exception ex)
                {
                    fv_ = StringTable.a(99287);
                    fw_ = string.Format(StringTable.a(114081), fo_, ex);
                    this.y(fw_);
                    return false;
                }
                finally
                {
                    this.IsTransferring = false;
                }
            }
            // Checked again here because the hash pass can be long and the job may have been
            // cancelled meanwhile.
            if (bww)
            {
                return true;
            }

            this.h(AsyncOperation.ar, @as.a(fm_));
            this.ProcessEntries(this.FilePath);
            HttpWebResponse hw = p(GetRequest(StringTable.a(113298)));

            using (hw)
            {
                using (Stream aaa = hw.GetResponseStream())
                {
                    XmlDocument bc = new XmlDocument();
                    // A null resolver stops the parser from fetching external entities named in
                    // the reply.
                    bc.XmlResolver = null;
                    bc.Load(aaa);
                    aaa.Close();
                    // Throws if the reply's root lacks the expected element, so an unexpected body
                    // fails the job rather than storing an empty ID.
                    Options.cdx = bc.DocumentElement[StringTable.a(114174)].InnerText;
                }
                hw.Close();
            }
            bwf = false;
        }
        else
        {
            return false;
        }
        
        this.aa(string.Format(StringTable.a(114145), fl_, fm_, Options.cdx));
        return true;
    }

    protected override void AssignStatus()
    {
        this.Status = null;
    }
    
    #endregion
}
