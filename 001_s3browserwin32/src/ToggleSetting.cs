/*
 * Holds a two-state value (0 = Suspended, 1 = Enabled) and converts it to and from a versioning
 * XML body. Describe writes the value, and Load reads the Status element. An unknown int or string
 * logs a warning and falls back to 0 / "Suspended".
 */
using System;
using System.Xml;

public class ToggleSetting
{
    public int Value { get { return versioningStatus; } }
    private int versioningStatus = 0;

    public ToggleSetting(int status)
    {
        versioningStatus = status;
    }

    public string Describe()
    {
        return String.Format("<VersioningConfiguration xmlns=\"http://s3.amazonaws.com/doc/2006-03-01/\"><Status>{0}</Status></VersioningConfiguration>", Label(versioningStatus));
    }

    public static ToggleSetting Load(System.IO.Stream stream)
    {
        // Setting XmlResolver to null stops external references in the document from being
        // resolved.
        var doc = new XmlDocument { XmlResolver = null };
        doc.Load(stream);
        // If there is no Status child, the indexer returns null and reading InnerText throws a
        // NullReferenceException.
        return new ToggleSetting(ParseStatus(doc.DocumentElement["Status"].InnerText));
    }

    public static string Label(int s)
    {
        switch (s)
        {
            case 0: return "Suspended";
            case 1: return "Enabled";
            default: Logger.Instance.LogWarning("VersioningStatus is undefined"); break;
        }

        return "Suspended";
    }

    private static int ParseStatus(String s)
    {
        if (s == "Suspended")
        {
            return 0;
        }

        if (s == "Enabled")
        {
            return 1;
        }

        Logger.Instance.LogWarning("VersioningStatus is undefined");
        return 0;
    }
}
