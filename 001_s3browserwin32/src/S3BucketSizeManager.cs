/*
 * Two operations read and write a ToggleSetting for the resource named by BucketName, both adding
 * the same empty parameter (entry 26814). The fetch task GETs the resource and parses the response
 * stream with ToggleSetting.Load into Setting. The upload task serialises its setting with
 * Describe and PUTs the bytes. Both follow the same sequence: base Do, then the cancellation
 * check, the request, and the completion status.
 */
using System;

public class SettingFetchTask : AsyncOperation
{
    /// <summary>
    /// Setting is null until Do parses a response, and it stays null after a cancelled run.
    /// </summary>
    public ToggleSetting Setting
    {
        get { return setting; }
    }
    private ToggleSetting setting;

    protected override void AssignStatus()
    {
        Status = String.Format(StringTable.Get(101047), BucketName);
    }

    public SettingFetchTask(String key)
    {
        BucketName = key;
        AddEmptyParameter(StringTable.Get(26814));
        AssignStatus();
    }

    public override bool Do()
    {
        if (!base.Do())
        {
            return false;
        }

        if (isCancelled)
        {
            return true;
        }

        LogStatus();
        using (var response = ProcessResponse(GetRequest("GET")))
        {
            using (var stream = response.GetResponseStream())
            {
                setting = ToggleSetting.Load(stream);
                stream.Close();
                stream.Dispose();
            }

            response.Close();
        }

        // The completion message reads Setting.Value, so it depends on Load having returned a
        // setting.
        SetStatusAndLogInfo(String.Format(StringTable.Get(101069), BucketName, ToggleSetting.Label(Setting.Value)));
        return true;
    }
}

public class SettingUploadTask : AsyncOperation
{
    private ToggleSetting setting;

    public ToggleSetting Setting
    {
        get { return setting; }
    }

    protected override void AssignStatus()
    {
        // The status text formats setting.Value, so the constructor must assign setting before
        // calling this. A null setting throws a NullReferenceException here.
        Status = String.Format(StringTable.Get(101677), BucketName, ToggleSetting.Label(setting.Value));
    }

    public SettingUploadTask(String key, ToggleSetting setting)
    {
        BucketName = key;
        this.setting = setting;
        AddEmptyParameter(StringTable.Get(26814));
        AssignStatus();
    }

    public override bool Do()
    {
        if (!base.Do())
        {
            return false;
        }

        if (isCancelled)
        {
            return true;
        }

        LogStatus();
        // The body is the XML from Describe. Its SHA-256 goes to GetRequest and its byte length to
        // ContentLength, both computed from the same array.
        var data = System.Text.Encoding.UTF8.GetBytes(setting.Describe());
        var request = GetRequest("PUT", SignatureHelper.HexSha256Bytes(data));
        request.ContentLength = data.Length;
        using (var w = request.GetRequestStream()) {
            w.Write(data, 0, data.Length);
            w.Close();
            w.Dispose();
        }
        using (var response = ProcessResponse(request)) {
            response.Close();
        }
        SetStatusAndLogInfo(String.Format(StringTable.Get(101789), BucketName));
        return true;
    }
}
