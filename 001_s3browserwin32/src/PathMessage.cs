using System.Net;
using System.Xml;

/// <summary>
/// Reads the region a bucket lives in (its location): the region code the server names.
/// </summary>
public class PathMessage : AsyncOperation
{
    public string Location;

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
        Location = doc.DocumentElement.InnerText;
        return true;
    }
}
