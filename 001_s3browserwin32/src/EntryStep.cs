/*
 * Attaches a list of name/title entries to a request for one object as headers, then runs the
 * inherited operation. The entries are passed to the constructor, for example as built by ParseXml
 * from an XML listing. Describe turns them back into text. Do adds the expires value first, then
 * the items from UpdateAverageSpeed when recursive, and the constructor entries last.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;

public class EntryStep : ExtendedNode
{
  private BucketItem[] entries;
  private bool isRecursive;

  public BucketItem[] Entries
  {
    get
    {
      return this.entries;
    }
  }

  public bool IsRecursive
  {
    get
    {
      return this.isRecursive;
    }
  }

  public override string Status
  {
    get
    {
      // A status set on the base takes precedence, and AssignStatus clears it, so the formatted
      // bucket/key text shows until something sets a status.
      if (base.Status != null)
        return base.Status;
      return string.Format(StringTable.a(112494), (object) this.BucketName, (object) this.ObjectKey);
    }
  }

  protected override void AssignStatus()
  {
    this.Status = null;
  }

  public EntryStep(string name, FileItem item, BucketItem[] entries, bool recursive)
    : base(name, item, name, item.Name)
  {
    this.entries = entries;
    this.isRecursive = recursive;
  }

  public override bool Do()
  {
    if (this.isCancelled)
      return true;
    // Sets the AsyncOperation.ExpiresHeader field to a fixed value before the entries are added.
    string old = AsyncOperation.ExpiresHeader;
    string @new = StringTable.a(112520);
    this.AddHeaderIfAllowed(old, @new);
    if (this.isRecursive)
    {
      foreach (BucketItem item in base.UpdateAverageSpeed())
        this.AddHeader(item);
    }
    foreach (BucketItem entry in this.entries)
      this.AddHeader(entry);
    // A failed base operation returns false before logging, so the success status is written only
    // after success.
    if (!base.Do())
      return false;
    this.SetStatusAndLogInfo(string.Format(StringTable.a(112560), (object) this.BucketName, (object) this.ObjectKey));
    return true;
  }

  public string Describe()
  {
    StringBuilder stringBuilder = new StringBuilder();
    stringBuilder.Append(StringTable.a(112634));
    foreach (BucketItem r in this.Entries)
      stringBuilder.AppendFormat(StringTable.a(112582), (object) r.Name, (object) r.Title);
    stringBuilder.Append(StringTable.a(112609));
    return stringBuilder.ToString();
  }

  public static BucketItem[] ParseXml(string xml)
  {
    XmlDocument xmlDocument = new XmlDocument();
    // A null resolver keeps the document from fetching external resources while loading.
    xmlDocument.XmlResolver = null;
    xmlDocument.LoadXml(xml);
    List<BucketItem> objList = new List<BucketItem>();
    // A missing or childless root yields an empty array. Each child needs both named elements,
    // because a missing one makes the indexer return null and InnerText throw.
    if (xmlDocument.DocumentElement != null && xmlDocument.DocumentElement.HasChildNodes)
    {
      foreach (XmlNode childNode in xmlDocument.DocumentElement.ChildNodes)
        objList.Add(new BucketItem(childNode[StringTable.a(30577)].InnerText, childNode[StringTable.a(29919)].InnerText));
    }
    return objList.ToArray();
  }
}
