/// <summary>
/// Reads Code, Name, Value and Extra from the child elements of an XML node and formats them with
/// the same format key as CacheItem, but takes Name and Value from differently keyed elements.
/// </summary>
public class MediaEntry {
    public string Code;
    public string Name;
    public string Value;
    public string Extra;
    public static MediaEntry FromXml(System.Xml.XmlNode node) {
        MediaEntry entry = new MediaEntry();
        // Each absent child element leaves its field null, and nothing else about the node is
        // checked.
        if (node[StringTable.a(63824)] != null) {
            entry.Code = node[StringTable.a(63824)].InnerText;
        }
        if (node[StringTable.a(107275)] != null) {
            entry.Name = node[StringTable.a(107275)].InnerText;
        }
        if (node[StringTable.a(107265)] != null) {
            entry.Value = node[StringTable.a(107265)].InnerText;
        }
        if (node[StringTable.a(17364)] != null) {
            entry.Extra = node[StringTable.a(17364)].InnerText;
        }
        return entry;
    }
    public override string ToString() {
        return string.Format(StringTable.a(107447), Code, Name, Value, Extra);
    }
    public MediaEntry() {
    }
}
