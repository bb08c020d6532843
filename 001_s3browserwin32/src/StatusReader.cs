using System.IO;
using System.Net;

/// <summary>
/// The daily update check: reads the version text published for the program; StatusLine holds its
/// first line, which AppController compares with the running version.
/// </summary>
public class StatusReader : AsyncOperation
{
    public string StatusLine;

    public StatusReader()
    {
        AssignStatus();
    }

    protected override void AssignStatus()
    {
        Status = AppStrings.ProductVersion;
    }

    public override bool Do()
    {
        if (!base.Do())
            return false;
        LogStatus();
        using (HttpWebResponse response = ProcessResponse(GetRequest(StringTable.a(37369))))
        using (StreamReader reader = new StreamReader(response.GetResponseStream()))
        {
            StatusLine = reader.ReadLine();
        }
        return true;
    }
}
