/*
 * Holds the state that all part jobs of one multipart upload share: the UploadUrl, the start and
 * completion flags, and the parts uploaded so far. AddChunk records each part once, keyed by its
 * number and size. IsFullyUploaded compares the sum of their sizes with the total. DescribeChunks
 * turns them into the completion XML body, sorted by part number. The part-job array receives ACL
 * settings and cancellation.
 */
using System.Text;
using System.Collections.Generic;

public class UploadSession
{
    public string UploadUrl;
    public bool IsAborted;
    public bool IsComplete;
    public bool IsStarted;
    private long totalSize;
    private ZipJobBase[] parts;
    List<ManifestFile> chunks = new List<ManifestFile>();
    /// <summary>
    /// -1 means no task has claimed completion yet; a part task writes its TaskId here once the
    /// part sizes add up.
    /// </summary>
    public int SessionId = -1;
    public UploadSession(ZipJobBase[] tasks, long size)
    {
        parts = tasks;
        totalSize = size;
    }
    /// <summary>
    /// The check and the add run under one lock, and Monitor is reentrant, so two threads cannot
    /// both add the same part.
    /// </summary>
    public void AddChunk(ManifestFile chunk)
    {
        lock (chunks)
        {
            if (!HasChunk(chunk.Id, chunk.Size)) chunks.Add(chunk);
        }
    }
    public bool HasChunk(long id, long size)
    {
        lock (chunks)
        {
            foreach (ManifestFile c in chunks)
            {
                if (id == c.Id && size == c.Size)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Only distinct parts are stored, so a repeated report of one part cannot push the sum past
    /// totalSize; for example, a total of 10 with parts of 4 and 6 gives true, while 4 alone gives
    /// false.
    /// </summary>
    public bool IsFullyUploaded
    {
        get
        {
            lock (chunks)
            {
                long a = 0;
                foreach (ManifestFile c in chunks)
                {
                    a += c.Size;
                }
                return a == totalSize;
            }
        }
    }
    public bool HasUploadUrl
    {
        get
        {
            return !string.IsNullOrEmpty(UploadUrl);
        }
    }
    /// <summary>
    /// Cancels every part job and drops the array, so later calls here and in SetPartState or
    /// SetPartsFlag do nothing.
    /// </summary>
    public void ReleaseSubscriptions()
    {
        if (parts != null)
        {
            lock (parts)
            {
                for (int i = 0; i < parts.Length; i++)
                {
                    parts[i].Cancel();
                }
                parts = null;
            }
        }
    }
    public string DescribeChunks()
    {
        // The sorted dictionary orders parts by number whatever order they arrived in; for
        // example, ids 3, 1, 2 come out as parts 1, 2, 3, and each stored Name is written as that
        // part's ETag.
        var h = new SortedDictionary<long, string>();
        var s = new StringBuilder();
        s.Append("<CompleteMultipartUpload>");
        lock (chunks)
        {
            foreach (ManifestFile a in chunks)
            {
                h.Add(a.Id, a.Name);
            }
        }

        foreach (long a in h.Keys)
        {
            s.AppendFormat(
                "<Part><PartNumber>{0}</PartNumber><ETag>{1}</ETag></Part>",
                a, h[a]);
        }
        s.Append("</CompleteMultipartUpload>");
        return s.ToString();
    }
    public void SetPartState(AccessControlPolicy a)
    {
        if (parts != null)
        {
            lock (parts)
            {
                for (int i = 0; i < parts.Length; i++)
                {
                    parts[i].parentAcl = a;
                }
            }
        }
    }
    public void SetPartsFlag(bool a)
    {
        if (parts != null)
        {
            lock (parts)
            {
                for (int i = 0; i < parts.Length; i++)
                {
                    parts[i].aclInherited = a;
                }
            }
        }
    }
}
