using System;

/// <summary>
/// Reads the bucket's on/off setting; Setting stays null until Do succeeds.
/// </summary>
public class SettingFetchTask : AsyncOperation
{
    public ToggleSetting Setting
    {
        get { return setting; }
    }
    private ToggleSetting setting;

    protected override void AssignStatus()
    {
        Status = String.Format(StringTable.Get(101047), SourceKey);
    }

    public SettingFetchTask(String key)
    {
        SourceKey = key;
        SetSubresource(StringTable.Get(26814));
        AssignStatus();
    }

    public override bool Do()
    {
        if (!base.Do())
        {
            return false;
        }

        if (InExplorerMode)
        {
            return true;
        }

        Init();
        using (var response = GetResponse(GetRequest("GET")))
        {
            using (var stream = response.GetResponseStream())
            {
                setting = ToggleSetting.Load(stream);
                stream.Close();
                stream.Dispose();
            }

            response.Close();
        }

        // Setting is non-null here only because Load either returns an object or throws.
        Complete(String.Format(StringTable.Get(101069), SourceKey, ToggleSetting.Label(Setting.Value)));
        return true;
    }
}

/// <summary>
/// Sends the given setting, as produced by Describe, with a PUT.
/// </summary>
public class SettingUploadTask : AsyncOperation
{
    private ToggleSetting setting;

    public ToggleSetting Setting
    {
        get { return setting; }
    }

    protected override void AssignStatus()
    {
        // Called from the constructor, so a null setting throws before the task can run.
        Status = String.Format(StringTable.Get(101677), SourceKey, ToggleSetting.Label(setting.Value));
    }

    public SettingUploadTask(String key, ToggleSetting setting)
    {
        SourceKey = key;
        this.setting = setting;
        SetSubresource(StringTable.Get(26814));
        AssignStatus();
    }

    public override bool Do()
    {
        if (!base.Do())
        {
            return false;
        }

        if (InExplorerMode)
        {
            return true;
        }

        Init();
        // The hashed bytes and the written body are the same array, keeping the signature
        // consistent with the upload.
        var data = System.Text.Encoding.UTF8.GetBytes(setting.Describe());
        var request = GetRequest("PUT", SignatureHelper.HexSha256Bytes(data));
        request.ContentLength = data.Length;
        using (var w = request.GetRequestStream()) {
            w.Write(data, 0, data.Length);
            w.Close();
            w.Dispose();
        }
        using (var response = GetResponse(request)) {
            response.Close();
        }
        Complete(String.Format(StringTable.Get(101789), SourceKey));
        return true;
    }
}
