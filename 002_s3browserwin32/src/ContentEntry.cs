/// <summary>
/// Builds a four-field record from the child elements of an XML node and renders the fields back
/// through one format string.
/// </summary>
public class CacheItem {
    public string Code;
    public string Name;
    public string Value;
    public string Extra;
    public static CacheItem FromXml(System.Xml.XmlNode node) {
        CacheItem entry = new CacheItem();
        // The node indexer yields the first child element with that name or null, so a missing
        // element leaves its field null instead of throwing.
        if (node[StringTable.a(63824)] != null) {
            entry.Code = node[StringTable.a(63824)].InnerText;
        }
        if (node[StringTable.a(107431)] != null) {
            entry.Name = node[StringTable.a(107431)].InnerText;
        }
        if (node[StringTable.a(107454)] != null) {
            entry.Value = node[StringTable.a(107454)].InnerText;
        }
        if (node[StringTable.a(17364)] != null) {
            entry.Extra = node[StringTable.a(17364)].InnerText;
        }
        return entry;
    }
    public override string ToString() {
        return string.Format(StringTable.a(107447), Code, Name, Value, Extra);
    }
    public CacheItem() {
    }
}
