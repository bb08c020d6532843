using System.Net;
using System.Xml;

/// <summary>
/// Reads the region a bucket lives in (its location); a holds the region code the server names.
/// </summary>
public class PathMessage : AsyncOperation
{
    public string a;

    public string Location => a;

    public PathMessage(string bucket)
    {
        BucketName = bucket;
        AddEmptyParameter("location");
        AssignStatus();
    }

    protected override void AssignStatus()
    {
        Status = BucketName;
    }

    public override bool Do()
    {
        if (!base.Do())
            return false;
        LogStatus();
        XmlDocument doc = new XmlDocument();
        using (HttpWebResponse response = ProcessResponse(GetRequest("GET")))
        {
            doc.Load(response.GetResponseStream());
        }
        a = doc.DocumentElement.InnerText;
        return true;
    }
}
