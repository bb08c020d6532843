/*
 * Sends a bucket's ModeSetting to the server. Do serializes the setting with
 * BuildDescription(completed) and sends the UTF-8 bytes as the request body, signed with their hex
 * SHA-256. After a successful response it stores the setting in ObjectMap under the bucket name,
 * so later tasks read it without downloading.
 */
using System.IO;
using System.Net;
using System.Text;

public class UploadTask2 : VersionedResourceTask
{
    private ModeSetting setting;

    protected override void AssignStatus()
    {
        Status = string.Format(StringTable.a(111434), BucketName, setting);
    }

    public UploadTask2(string key, ModeSetting setting, bool completed)
    {
        BucketName = key;
        this.setting = setting;
        this.completed = completed;
        this.AddEmptyParameter(StringTable.a(27402));
        AssignStatus();
    }

    public override bool Do()
    {
        if (!base.Do())
            return false;

        if (isCancelled)
            return true;

        LogStatus();
        // By this point base.Do may already have turned completed true from the stored setting's
        // Flag, even when the constructor received false.
        byte[] body = Encoding.UTF8.GetBytes(setting.BuildDescription(completed));
        // The hash covers exactly the bytes written below, so the body must not change between
        // hashing and writing.
        HttpWebRequest request = GetRequest(StringTable.a(105929), SignatureHelper.HexSha256Bytes(body));
        request.ContentLength = (long)body.Length;

        using (Stream stream = request.GetRequestStream())
        {
            stream.Write(body, 0, body.Length);
            stream.Close();
        }

        using (HttpWebResponse response = ProcessResponse(request))
        {
            response.Close();
        }

        ObjectMap.Set(BucketName, setting);
        SetStatusAndLogInfo(string.Format(StringTable.a(111492), BucketName, setting));
        return true;
    }
}
