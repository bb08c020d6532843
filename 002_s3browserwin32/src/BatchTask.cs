/*
 * Runs a transfer that first attaches a list of named entries as headers, optionally preceded by
 * entries fetched through the inherited lookup, then runs the base transfer and logs success.
 * ParseEntries builds the NamedItem array the constructor takes from XML, and the string-returning
 * UpdateAverageSpeed renders those entries back into text.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

public class BatchTask : TransferTask3
{
    readonly NamedItem[] entries;
    readonly bool includeSubtree;
    public NamedItem[] Entries
    {
        get
        {
            return entries;
        }
    }
    public bool IncludeSubtree
    {
        get
        {
            return includeSubtree;
        }
    }
    public override string Status
    {
        get
        {
            if (null != base.Status) return base.Status;
            return string.Format(StringTable.a(114099), BucketName, ObjectKey);
        }
    }
    protected override void AssignStatus()
    {
        // Clearing the base value makes the Status getter fall back to the bucket/key format
        // string.
        Status = null;
    }

    public BatchTask(string a, DocumentEntry on, NamedItem[] or, bool tp) : base(a, on, a, on.Name)
    {
        entries = or;
        includeSubtree = tp;
    }

    public override bool Execute()
    {
        // A cancelled task reports true, so callers treat it as finished rather than failed.
        if (isCancelled) return true;

        this.AddHeaderIfAllowed(ExpiresHeader, StringTable.a(114129));

        if (IncludeSubtree == true)
        {
            // The base. prefix is needed: this class's own parameterless UpdateAverageSpeed
            // returns a string and hides the inherited method, so an unqualified call would not
            // yield a NamedItem array.
            NamedItem[] array = base.UpdateAverageSpeed();

            for (int i = 0; i < array.Length; i++)
            {
                NamedItem item = array[i];
                this.AddHeader(item);
            }
        }

        foreach (NamedItem item2 in Entries)
        {
            this.AddHeader(item2);
        }

        if (false == base.Execute())
        {
            return false;
        }

        this.SetStatusAndLogInfo(string.Format(StringTable.a(114153), BucketName, ObjectKey));
        return true;
    }

    public string UpdateAverageSpeed()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append(StringTable.a(113947));
        NamedItem[] entries = this.Entries;

        foreach (NamedItem item in entries)
        {
            // Each entry adds one formatted line of Name and Title between the fixed opening and
            // closing text; with no entries only those two parts remain.
            stringBuilder.AppendFormat(StringTable.a(113950), item.Name, item.Title);
        }

        stringBuilder.Append(StringTable.a(113978));
        return stringBuilder.ToString();
    }

    public static NamedItem[] ParseEntries(string a)
    {
        List<NamedItem> list = new List<NamedItem>();
        XmlDocument xmlDocument = new XmlDocument();
        // With no resolver, external DTDs or entities referenced by the input are not loaded.
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(a);

        if (xmlDocument.DocumentElement != null)
        {
            if (xmlDocument.DocumentElement.HasChildNodes)
            {
                foreach (XmlNode childNode in xmlDocument.DocumentElement.ChildNodes)
                {
                    // Each child of the root is expected to hold both named elements; a root with
                    // no children gives an empty array.
                    list.Add(new NamedItem(childNode[StringTable.a(32170)].InnerText, childNode[StringTable.a(32268)].InnerText));
                }
            }
        }

        return list.ToArray();
    }
}
