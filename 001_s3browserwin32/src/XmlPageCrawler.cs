using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml;

/// <summary>
/// Lists a bucket's objects under a prefix, one page per request. Each page becomes an ItemRecord
/// whose Children are the page's objects; it is kept in Pages and raised through PageFetched. The
/// listing goes on from the page's last key until the server says it is complete, the task is
/// cancelled, or pageLimit pages (when above zero) have been fetched.
/// </summary>
public class XmlPageCrawler : AsyncOperation
{
    public delegate void PageFetchedHandler(XmlPageCrawler crawler, ItemRecord record);

    public event PageFetchedHandler PageFetched;

    public string baseUrl;
    public string nextUrl;
    public string selector;
    public int PageSize;
    private readonly int pageLimit;

    private readonly List<ItemRecord> pages = new List<ItemRecord>();

    public ItemRecord[] Pages => pages.ToArray();

    public XmlPageCrawler(string bucket, string prefix, string marker, int pageSize, int pageLimit, string delimiter)
    {
        BucketName = bucket;
        baseUrl = prefix;
        nextUrl = marker;
        PageSize = pageSize;
        this.pageLimit = pageLimit;
        selector = delimiter;
        AssignStatus();
    }

    protected override void AssignStatus()
    {
        Status = BucketName + "/" + baseUrl;
    }

    public override bool Do()
    {
        if (!base.Do())
            return false;
        int fetched = 0;
        bool truncated = true;
        while (truncated && !isCancelled && (pageLimit <= 0 || fetched < pageLimit))
        {
            ClearParameters();
            if (!string.IsNullOrEmpty(baseUrl)) AddParameter("prefix", baseUrl);
            if (!string.IsNullOrEmpty(nextUrl)) AddParameter("marker", nextUrl);
            if (!string.IsNullOrEmpty(selector)) AddParameter("delimiter", selector);
            if (PageSize > 0) AddParameter("max-keys", PageSize.ToString());
            LogStatus();
            XmlDocument doc = new XmlDocument();
            using (HttpWebResponse response = ProcessResponse(GetRequest("GET")))
            using (Stream stream = response.GetResponseStream())
            {
                doc.Load(stream);
            }
            List<FileItem> children = new List<FileItem>();
            truncated = false;
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                if (node.LocalName == "Contents")
                    children.Add(FileItem.FromXml(node));
                else if (node.LocalName == "CommonPrefixes" && node["Prefix"] != null)
                    children.Add(new FileItem(node["Prefix"].InnerText));
                else if (node.LocalName == "IsTruncated")
                    truncated = node.InnerText == "true";
                else if (node.LocalName == "NextMarker")
                    nextUrl = node.InnerText;
            }
            if (truncated && children.Count > 0 && doc.DocumentElement["NextMarker"] == null)
                nextUrl = children[children.Count - 1].Name;
            ItemRecord record = new ItemRecord { Name = BucketName, Path = baseUrl, Children = children.ToArray() };
            pages.Add(record);
            fetched++;
            PageFetched?.Invoke(this, record);
        }
        return true;
    }
}
