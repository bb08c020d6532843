/*
 * Sends a list of FileItem entries for one bucket in one of two ways. When
 * ClientConfig.BulkDeleteSupported is true and there are two or more items, it sends one XML POST
 * whose body comes from BuildRequestXml and whose reply ParseResponse checks. Otherwise it runs
 * one HeadRequestTask per item through WorkerPool with retry. ParseParameters turns an XML string
 * into the FileItem array that the first constructor takes, and BuildSummary formats the same
 * items as text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Net;
using System.IO;

public class BulkUploadTask : VersionedResourceTask
{
    /// <summary>
    /// Returns any status set through the base class; once AssignStatus clears it, the getter falls
    /// back to a message built from the item count.
    /// </summary>
    public override String Status
    {
        get
        {
            if (base.Status != null)
                return base.Status;

            return String.Format(StringTable.a(111272), items.Count);
        }
    }

    List<FileItem> items = new List<FileItem>();

    public BulkUploadTask(String bucketName, FileItem[] objects)
    {
        BucketName = bucketName;
        items.AddRange(objects);
    }

    /// <summary>
    /// Each record's Key and Label become the two FileItem constructor arguments, in that order.
    /// </summary>
    public BulkUploadTask(String bucketName, BaseRecord[] objects)
    {
        BucketName = bucketName;
        foreach (BaseRecord obj in objects)
            items.Add(new FileItem(obj.Key, obj.Label));
    }

    protected override void AssignStatus()
    {
        Status = null;
    }

    public override bool Do()
    {
        if (!base.Do())
            return false;

        if (isCancelled)
            return true;

        this.LogStatus();

        // An empty list finishes successfully without sending any request.
        if (items.Count == 0)
        {
            this.SetStatusAndLogInfo(StringTable.a(111302));
            return true;
        }

        if (ClientConfig.BulkDeleteSupported == true && items.Count > 1)
        {
            // The parameter is added before GetRequest runs, so the request it builds includes it.
            this.AddEmptyParameter(StringTable.a(26838));

            // One byte array feeds the MD5 header, the SHA-256 hash and the body, so it must not
            // change between these steps.
            byte[] dataToPost = System.Text.UTF8Encoding.UTF8.GetBytes(BuildRequestXml());
            this.SetContentMd5Header(dataToPost);

            HttpWebRequest request = this.GetRequest(StringTable.a(113298), SignatureHelper.HexSha256Bytes(dataToPost));
            request.ContentLength = dataToPost.Length;

            using (Stream outStream = request.GetRequestStream())
            {
                outStream.Write(dataToPost, 0, dataToPost.Length);
                outStream.Close();
            }

            using (HttpWebResponse response = this.ProcessResponse(request))
            {
                bool deleted;

                using (Stream respStream = response.GetResponseStream())
                {
                    // The task's result is whether the reply had no error elements; on failure
                    // ParseResponse also sets ErrorMessage.
                    deleted = this.ParseResponse(respStream);

                    if (deleted == false)
                        this.SetStatusAndLogInfo(StringTable.a(111928));
                    else
                        this.SetStatusAndLogInfo(StringTable.a(111338));

                    respStream.Close();
                }

                response.Close();
                return deleted;
            }
        }
        else
        {
            // Each item runs as its own task with retry and shares this task's ClientConfig; the loop
            // returns true whatever the individual outcomes.
            foreach (FileItem obj in items)
            {
                HeadRequestTask delObj = new HeadRequestTask(BucketName, obj);
                delObj.ClientConfig = ClientConfig;
                WorkerPool.ProcessWithRetry(delObj);
            }

            return true;
        }
    }

    private string BuildRequestXml()
    {
        var sb = new StringBuilder();

        // Fixed strings open and close the list. Each item gets its Name, and its Description only
        // when that is non-empty. Both are escaped with SecurityElement.Escape, so a&b is written
        // as a&amp;b.
        sb.Append(StringTable.a(25479));
        sb.Append(StringTable.a(111991));

        foreach (var obj in items)
        {
            sb.Append(StringTable.a(111979));

            sb.AppendFormat(StringTable.a(27243), System.Security.SecurityElement.Escape(obj.Name));

            if (!String.IsNullOrEmpty(obj.Description))
            {
                sb.AppendFormat(StringTable.a(112018), System.Security.SecurityElement.Escape(obj.Description));
            }

            sb.Append(StringTable.a(112055));
        }

        sb.Append(StringTable.a(112057));
        return sb.ToString();
    }

    private bool ParseResponse(Stream stream)
    {
        bool result = true;
        String lastError = null;
        int failed = 0;

        XmlDocument doc = new XmlDocument();
        // Clearing XmlResolver stops the loader from fetching external resources while it reads
        // the reply.
        doc.XmlResolver = null;
        doc.Load(stream);

        // Only direct children of the root are checked. A matching child must hold both named
        // sub-elements, or the indexer returns null and reading InnerText throws. Because
        // lastError starts as null, the first += yields just the formatted text.
        foreach (XmlNode node in doc.DocumentElement.ChildNodes)
        {
            if (StringTable.a(29504) == node.Name)
            {
                // Messages from every error node are concatenated, so with three failures ErrorMessage
                // holds all three and failed is 3.
                lastError += String.Format(StringTable.a(112035), node[StringTable.a(23742)].InnerText, node[StringTable.a(29528)].InnerText);
                ++failed;
                result = false;
            }
        }

        if (!result)
        {
            ErrorMessage = String.Format(StringTable.a(112084), failed, lastError);

            this.SetStatusAndLogError(ErrorMessage);
        }

        return result;
    }

    /// <summary>
    /// Lists every item in the same layout as BuildRequestXml, adding Description only when it is
    /// non-empty, but with its own format strings.
    /// </summary>
    public String BuildSummary()
    {
        var sb = new StringBuilder();

        sb.Append(StringTable.a(112112));

        foreach (var obj in items)
        {
            sb.AppendFormat(StringTable.a(112126), obj.Name);

            if (!String.IsNullOrEmpty(obj.Description))
            {
                sb.AppendFormat(StringTable.a(27998), obj.Description);
            }

            sb.Append(StringTable.a(112108));
        }

        sb.Append(StringTable.a(112107));
        return sb.ToString();
    }

    /// <summary>
    /// Each child of the root becomes one FileItem. Its key element is required; the version
    /// element is optional, and version_id stays null when it is absent. A root with no children
    /// yields an empty array.
    /// </summary>
    public static FileItem[] ParseParameters(String backup_content)
    {
        String key, version_id;

        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.LoadXml(backup_content);

        List<FileItem> objList = new List<FileItem>();

        if (doc.DocumentElement != null)
        {
            if (doc.DocumentElement.HasChildNodes)
            {
                foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                {
                    key = node[StringTable.a(29882)].InnerText;

                    version_id = null;

                    if (node[StringTable.a(29919)] != null)
                        version_id = node[StringTable.a(29919)].InnerText;

                    objList.Add(new FileItem(key, version_id));
                }
            }
        }

        return objList.ToArray();
    }
}
