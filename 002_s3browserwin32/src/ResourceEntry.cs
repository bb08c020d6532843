/// <summary>
/// Holds a code, name, kind and extra text. These are read from the child elements of an XML node,
/// or set by a constructor that picks the kind from a flag. All four fields are formatted as one
/// string.
/// </summary>
public class ResourceEntry {
    public string Code;
    public string Name;
    public string Kind;
    public string Extra;
    public static ResourceEntry FromXml(System.Xml.XmlNode node) {
        ResourceEntry entry = new ResourceEntry();
        if (node[StringTable.a(107431)] != null) {
            entry.Code = node[StringTable.a(107431)].InnerText;
        }
        if (node[StringTable.a(39891)] != null) {
            entry.Name = node[StringTable.a(39891)].InnerText;
        }
        if (node[StringTable.a(56849)] != null) {
            entry.Kind = node[StringTable.a(56849)].InnerText;
        }
        if (node[StringTable.a(39919)] != null) {
            entry.Extra = node[StringTable.a(39919)].InnerText;
        }
        return entry;
    }
    private ResourceEntry() {
    }
    public ResourceEntry(string code, string name, bool flag) {
        Code = code;
        Name = name;
        // The flag only chooses between two fixed kind values, and Extra stays null on this path.
        Kind = flag ? StringTable.a(24405) : StringTable.a(107460);
    }
    public override string ToString() {
        return string.Format(StringTable.a(107447), Code, Name, Kind, Extra);
    }
}
