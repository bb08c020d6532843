/*
 * Sends one request for an existing session id on a bucket and key after the base task's checks,
 * reports completion through the status log and leaves the response body unread. The constructor
 * stores the session id, and Execute adds it as a parameter.
 */
using System.Net;

public class SubmitJob : TransferTask2
{
    protected override void AssignStatus()
    {
        Status = string.Format(StringTable.a(111749), BucketName, ObjectKey, Items.SessionId);
    }

    public SubmitJob(string bucketName, string objectKey, string sessionId)
    {
        BucketName = bucketName;
        ObjectKey = objectKey;
        Items.SessionId = sessionId;
        AssignStatus();
    }

    public override bool Execute()
    {
        if (!base.Execute())
        {
            return false;
        }

        if (isCancelled)
        {
            return true;
        }

        AddParameterEncoded(StringTable.a(25138), Items.SessionId, 1 == ClientConfig.SupportedSignatureVersion);
        LogStatus();
        using (HttpWebResponse response = ProcessResponse(GetRequest(StringTable.a(105072))))
        {
            response.Close();
        }

        SetStatusAndLogInfo(string.Format(StringTable.a(111793), BucketName, ObjectKey));
        return true;
    }
}
