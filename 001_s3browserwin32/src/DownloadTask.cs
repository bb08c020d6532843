/*
 * Fetches a bucket's ModeSetting. Do sends one request and parses the response body with
 * ModeSetting.Load. It exposes the parsed value through Result and stores it in ObjectMap under
 * the bucket name, which is where VersionedResourceTask.Do looks before it starts a new
 * DownloadTask.
 */
using System.IO;
using System.Net;

public class DownloadTask : AsyncOperation
{
    private ModeSetting result;
    private bool loaded;

    public ModeSetting Result
    {
        get { return result; }
    }

    public bool IsLoaded
    {
        get { return loaded; }
    }

    protected override void AssignStatus()
    {
        Status = string.Format(StringTable.a(111578), BucketName);
    }

    public DownloadTask(string key)
    {
        BucketName = key;
        this.AddEmptyParameter(StringTable.a(27402));
        AssignStatus();
    }

    public override bool Do()
    {
        if (!base.Do())
            return false;

        // A cancelled task still reports success, but nothing is fetched and Result stays null.
        if (isCancelled)
            return true;

        LogStatus();
        using (HttpWebResponse response = ProcessResponse(GetRequest(StringTable.a(37369))))
        {
            using (Stream stream = response.GetResponseStream())
            {
                result = ModeSetting.Load(stream);
                stream.Close();
            }
            response.Close();
        }

        ObjectMap.Set(BucketName, result);
        SetStatusAndLogInfo(string.Format(StringTable.a(111597), BucketName, result));
        return true;
    }
}
