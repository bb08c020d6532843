/// <summary>
/// Holds an id, title and path that are either set directly or read from the child elements of an
/// XML node, and formats all three as one string.
/// </summary>
public class Credentials {
    public string Id;
    public string Title;
    public string Path;
    public Credentials(string id, string title, string path) {
        Id = id;
        Title = title;
        Path = path;
    }
    private Credentials() {
    }
    public static Credentials FromXml(System.Xml.XmlNode node) {
        Credentials link = new Credentials();
        if (node[StringTable.a(107431)] != null) {
            link.Id = node[StringTable.a(107431)].InnerText;
        }
        if (node[StringTable.a(107475)] != null) {
            link.Title = node[StringTable.a(107475)].InnerText;
        }
        if (node[StringTable.a(107496)] != null) {
            // Only the path is percent-unescaped, so stored text a%20b becomes "a b"; the id and
            // title keep their raw text.
            link.Path = System.Uri.UnescapeDataString(node[StringTable.a(107496)].InnerText);
        }
        return link;
    }
    public override string ToString() {
        return string.Format(StringTable.a(107513), Id, Title, Path);
    }
}
