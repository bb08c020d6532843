/*
 * Sends one request for a bucket with an empty query parameter, closes the response without
 * reading a body, and then logs a status that names the bucket.
 */
using System;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Net;
using System.Web;

public class PingTask3 : AsyncOperation
{

    protected override void AssignStatus()
    {
        Status = String.Format(StringTable.a(99834), BucketName);
    }

    public PingTask3(String bucket)
    {
        BucketName = bucket;
        AddEmptyParameter(StringTable.a(25093));
        AssignStatus();
    }

    public override bool Execute()
    {
        if (!base.Execute()) return false;
        // A cancelled task returns true without sending anything.
        if (true == isCancelled) return true;
        LogStatus();
        using (HttpWebResponse response = ProcessResponse(GetRequest(StringTable.a(105072))))
        {
            response.Close();
        }
        SetStatusAndLogInfo(String.Format(StringTable.a(99630), BucketName));
        return true;
    }
}
