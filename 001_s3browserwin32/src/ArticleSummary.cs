/*
 * Holds a four-field record read from the optional child elements of an XML node; any missing
 * element leaves its field null.
 */
using System.Xml;

public class ArticleSummary {
	public string Title;
	public string Label;
	public string Kind;
	public string Detail;
	public static ArticleSummary FromXml(System.Xml.XmlNode node) {
		ArticleSummary ret = new ArticleSummary();
		XmlElement root = node[StringTable.a(62011)];
		if(null != root) {
			ret.Title = node[StringTable.a(62011)].InnerText;
		}
		System.Xml.XmlElement sub = node[StringTable.a(109014)];
		if(null != sub) {
			ret.Label = node[StringTable.a(109014)].InnerText;
		}
		if(null != node[StringTable.a(109016)]) {
			ret.Kind = node[StringTable.a(109016)].InnerText;
		}
		if(null != node[StringTable.a(22145)]) {
			ret.Detail = node[StringTable.a(22145)].InnerText;
		}
		return ret;
	}
	public override string ToString() {
		// Uses the same format string as ArticleEntry.ToString, so both kinds of record print in
		// the same shape.
		return string.Format(StringTable.a(108906), Title, Label, Kind, Detail);
	}
	public ArticleSummary() {
	}
}
