/*
 * Three operations act on the resource named by BucketName: one reads its body as text into
 * Content, one uploads a string, and one sends a DELETE. Each constructor adds the same empty
 * parameter (entry 27408) and builds its status text. Each Do runs in the same order. It returns
 * false if base Do fails, or true at once if cancelled. Otherwise it logs the status, sends the
 * request through ProcessResponse, and sets a completion status.
 */
using System;
using System.IO;

/// <summary>
/// Content stays null until Do reads a response body, and it also stays null when the request is
/// skipped or the task is cancelled.
/// </summary>
public class ContentFetchTask : AsyncOperation
{
    public string Content;

    protected override void AssignStatus()
    {
        Status = String.Format(StringTable.Get(100421), BucketName);
    }

    public ContentFetchTask(String key)
    {
        // BucketName must be set before AssignStatus runs, because the status text is formatted
        // from it.
        BucketName = key;
        AddEmptyParameter(StringTable.Get(27408));
        AssignStatus();
    }

    public override bool Do()
    {
        if (!base.Do())
        {
            return false;
        }

        // Cancellation returns true without sending anything, so the return value alone does not
        // show whether a request was made.
        if (isCancelled)
        {
            return true;
        }

        // When ErrorCode equals this table entry, no request is made, Content stays null and the task
        // still completes.
        if (StringTable.Get(100463) != ErrorCode)
        {
            LogStatus();
            using (var response = ProcessResponse(GetRequest("GET")))
            {
                using (var stream = response.GetResponseStream())
                {
                    // With no encoding given, StreamReader decodes the body as UTF-8 unless a byte
                    // order mark says otherwise.
                    var reader = new StreamReader(stream);
                    Content = reader.ReadToEnd();
                    stream.Close();
                    stream.Dispose();
                }

                response.Close();
            }
        }

        SetStatusAndLogInfo(String.Format(StringTable.Get(100487), BucketName));
        return true;
    }
}

public class ContentPostTask : AsyncOperation
{
    private String content;

    protected override void AssignStatus()
    {
        Status = String.Format(StringTable.Get(100569), BucketName);
    }

    public ContentPostTask(String key, String content)
    {
        BucketName = key;
        this.content = content;
        AddEmptyParameter(StringTable.Get(27408));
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
        // The string is encoded once. The same bytes feed the MD5 header, the SHA-256 hash passed
        // to GetRequest, ContentLength and the body, so all four describe identical data.
        var data = System.Text.Encoding.UTF8.GetBytes(content);
        SetContentMd5Header(data);
        var request = GetRequest("PUT", SignatureHelper.HexSha256Bytes(data));
        // ContentLength is the UTF-8 byte count, not the character count: "héllo" is 5 characters
        // but 6 bytes.
        request.ContentLength = data.Length;
        using (var w = request.GetRequestStream()) {
            w.Write(data, 0, data.Length);
            w.Close();
            w.Dispose();
        }
        using (var response = ProcessResponse(request)) {
            response.Close();
        }
        SetStatusAndLogInfo(String.Format(StringTable.Get(100588), BucketName));
        return true;
    }
}

public class ResourceProbeTask : AsyncOperation
{
    protected override void AssignStatus()
    {
        Status = String.Format(StringTable.Get(101159), BucketName);
    }

    public ResourceProbeTask(String key)
    {
        BucketName = key;
        AddEmptyParameter(StringTable.Get(27408));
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
        // The DELETE carries no body, and only the response's arrival matters; its content is not
        // read.
        using (var response = ProcessResponse(GetRequest("DELETE")))
        {
            response.Close();
        }

        SetStatusAndLogInfo(String.Format(StringTable.Get(101192), BucketName));
        return true;
    }
}
