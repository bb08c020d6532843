/*
 * Represents one four-field record, either read from an XML node or built directly, where the
 * category is one of two fixed strings chosen by a flag.
 */
using System.Xml;

public class ArticleEntry {
	public string Name;
	public string Value;
	public string Category;
	public string Note;
	public static ArticleEntry FromXml(System.Xml.XmlNode node) {
		ArticleEntry ret = new ArticleEntry();
		// Each child element is optional: a missing one leaves its field null rather than failing.
		XmlElement root = node[StringTable.a(108922)];
		if(null != root) {
			ret.Name = node[StringTable.a(108922)].InnerText;
		}
		System.Xml.XmlElement sub = node[StringTable.a(37262)];
		if(null != sub) {
			ret.Value = node[StringTable.a(37262)].InnerText;
		}
		if(null != node[StringTable.a(54472)]) {
			ret.Category = node[StringTable.a(54472)].InnerText;
		}
		if(null != node[StringTable.a(37298)]) {
			ret.Note = node[StringTable.a(37298)].InnerText;
		}
		return ret;
	}
	/// <summary>
	/// Private, so a record with unset fields can come only from FromXml.
	/// </summary>
	private ArticleEntry() {
	}
	public ArticleEntry(string name, string value, bool flag) {
		this.Name = name;
		this.Value = value;
		this.Category = flag == false ? StringTable.a(108935) : StringTable.a(21556);
	}
	public override string ToString() {
		return string.Format(StringTable.a(108906), Name, Value, Category, Note);
	}
}
