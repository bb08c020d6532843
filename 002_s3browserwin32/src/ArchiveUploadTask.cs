/*
 * Sends one request for a bucket and key, and can first compute a digest of a local file and add
 * it in hex as a header. The text of one element of the XML response is stored in Items.cec and
 * shown in the final status. The Status getter prefers a status set on the base, then a busy
 * message naming DisplayName2 while IsBusy is set, then a bucket/key message. The constructor only
 * stores its arguments, and Execute does all of the request setup.
 */
using System;
using System.IO;
using System.Net;
using System.Xml;

public class ArchiveUploadTask : TransferTask2
{
    public override string Status
    {
        get
        {
            if (base.Status != null)
                return base.Status;
            if (IsBusy)
                return string.Format(StringTable.a(112605), DisplayName2);
            return string.Format(StringTable.a(112549), BucketName, ObjectKey);
        }
    }
    protected override void AssignStatus()
    {
        Status = null;
    }

    public ArchiveUploadTask(string bucket, string key, string file, string displayName, long timeout)
    {
        BucketName = bucket;
        ObjectKey = key;
        AuxiliaryText = file;
        DisplayName2 = displayName;
        TimeoutTicks = timeout;
    }

    public override bool Execute()
    {
        // A failed base Execute returns false. Cancellation returns true, so a stopped task is not
        // reported as an error.
        if (!base.Execute()) return false;
        if (isCancelled) return true;

        LogStatus();
        skipAclInherit = true;
        AddEmptyParameter(StringTable.a(25177));

        // The digest is computed only when this setting flag is on and a file path was given.
        // Otherwise no digest header is added.
        if (AppSettings.hc_.ba.hb_ && !string.IsNullOrEmpty(AuxiliaryText))
        {
            // While IsBusy is set, Status shows the busy message. The finally block clears it
            // whether hashing succeeds or throws.
            IsBusy = true;
            try
            {
                using (FileStream stream = FileSystemPaths.OpenRead(AuxiliaryText))
                {
                    // Passing stream.Length as the count covers the whole file.
                    byte[] hash = ComputeMd5(stream, stream.Length);
                    AddHeaderIfAllowed(NamedItem.DefaultSuffix, ByteArrayExtensions.ToHexString(hash));
                    stream.Close();
                }
            }
            catch (Exception e)
            {
                // Any failure to open or read the file ends the task with false, before any
                // request is sent.
                ErrorCode = StringTable.a(100852);
                ErrorMessage = string.Format(StringTable.a(112634), AuxiliaryText, e);
                LogError(ErrorMessage);
                return false;
            }
            finally
            {
                IsBusy = false;
            }
        }

        // Cancellation is checked again because hashing a large file can take a while.
        if (isCancelled) return true;

        AddHeaderIfAllowed(AsyncOperation.ContentTypeHeader, ContentTypeMap.GetContentType(ObjectKey));
        RemoveParameter(DisplayName2);

        using (HttpWebResponse response = ProcessResponse(GetRequest(StringTable.a(110799))))
        {
            using (Stream stream = response.GetResponseStream())
            {
                XmlDocument xml = new XmlDocument();
                xml.Load(stream);
                Items.cec = xml.DocumentElement[StringTable.a(112419)].InnerText;
                stream.Close();
            }
            response.Close();
        }
        skipAclInherit = false;

        SetStatusAndLogInfo(string.Format(StringTable.a(112442), BucketName, ObjectKey, Items.cec));
        return true;
    }
}
