using System;
using System.IO;
using System.Security;
using System.Text;
using System.Xml;

/// <summary>
/// Website settings of a bucket: index and error documents, or a redirect host (hh_ set), plus
/// routing rules in d. a writes them in the service's website configuration document and b reads
/// that document back.
/// </summary>
public class ConnectionSettings
{
	public String cbp;

	public String cbq;

	public String c;

	public bool hh_;

	public String d;

	public ConnectionSettings(String indexDocument, String errorDocument, String redirectHost)
	{
		cbp = indexDocument;
		cbq = errorDocument;
		c = redirectHost;
		hh_ = !String.IsNullOrEmpty(redirectHost);
	}

	/// <summary>
	/// A redirect sends every request to the host and takes nothing else. The routing rules are the
	/// RoutingRules element as the user edits it, written as it is.
	/// </summary>
	public String a()
	{
		StringBuilder builder = new StringBuilder();
		builder.Append("<WebsiteConfiguration>");
		if (hh_)
		{
			builder.AppendFormat("<RedirectAllRequestsTo><HostName>{0}</HostName></RedirectAllRequestsTo>", SecurityElement.Escape(c));
		}
		else
		{
			builder.AppendFormat("<IndexDocument><Suffix>{0}</Suffix></IndexDocument>", SecurityElement.Escape(cbp));
			// The error document is optional, and the service refuses an empty key.
			if (!String.IsNullOrEmpty(cbq))
				builder.AppendFormat("<ErrorDocument><Key>{0}</Key></ErrorDocument>", SecurityElement.Escape(cbq));
			builder.Append(d);
		}
		builder.Append("</WebsiteConfiguration>");
		return builder.ToString();
	}

	public static ConnectionSettings b(Stream input)
	{
		XmlDocument doc = new XmlDocument();
		// A null resolver keeps the parser from fetching external entities or DTDs named in the reply.
		doc.XmlResolver = null;
		doc.Load(input);
		XmlNode node = doc.DocumentElement;
		ConnectionSettings settings;
		if (node["RedirectAllRequestsTo"] != null)
		{
			settings = new ConnectionSettings(null, null, node["RedirectAllRequestsTo"]["HostName"].InnerText);
		}
		else
		{
			settings = new ConnectionSettings(node["IndexDocument"]["Suffix"].InnerText, null, null);
			if (node["ErrorDocument"] != null)
				settings.cbq = node["ErrorDocument"]["Key"].InnerText;
		}
		if (node["RoutingRules"] != null)
			settings.d = node["RoutingRules"].OuterXml;
		return settings;
	}
}
