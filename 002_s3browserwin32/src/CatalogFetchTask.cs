/*
 * Fetches an XML document for one bucket over HTTP and parses its root element into the
 * ResourceSet that LoadedCatalog returns. The constructor adds an empty query parameter and sets
 * the status text before Execute runs, and Execute ends by logging the bucket name and the number
 * of entries.
 */
using System;
using System.IO;
using System.Net;
using System.Xml;
using System.Web;

public class CatalogFetchTask : AsyncOperation
{
    private ResourceSet catalog = new ResourceSet();

    protected override void AssignStatus()
    {
        Status = String.Format(StringTable.a(100078), BucketName);
    }

    public ResourceSet LoadedCatalog
    {
        get
        {
            return this.catalog;
        }
    }

    public CatalogFetchTask(String bucket)
    {
        BucketName = bucket;
        AddEmptyParameter(StringTable.a(25093));
        AssignStatus();
    }

    public override bool Execute()
    {
        if (!base.Execute()) return false;
        if (true == isCancelled) return true;
        // When ErrorCode equals this table string, no request is sent, and the count logged below
        // is that of the catalog already held, which is zero for a new task.
        if (StringTable.a(99859) != ErrorCode)
        {
            LogStatus();
            using (HttpWebResponse r = ProcessResponse(GetRequest(StringTable.a(39714))))
            {
                using (Stream s = r.GetResponseStream())
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(s);
                    catalog = ResourceSet.Parse(doc.DocumentElement);
                    s.Close();
                    s.Dispose();
                }
                r.Close();
            }
        }
        SetStatusAndLogInfo(String.Format(StringTable.a(99893), BucketName, catalog.Values.Length));
        return true;
    }
}
