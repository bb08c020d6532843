using System;
using System.IO;
using System.Security;
using System.Text;
using System.Xml;

/// <summary>
/// Website settings of a bucket: index and error documents, or a redirect host, plus routing
/// rules. ToXml writes them in the service's website configuration document and FromXml reads that
/// document back.
/// </summary>
public class ConnectionSettings
{
	public String IndexDocument;

	public String ErrorDocument;

	public String RedirectHost;

	public bool IsRedirect;

	public String RoutingRules;

	public ConnectionSettings(String indexDocument, String errorDocument, String redirectHost)
	{
		IndexDocument = indexDocument;
		ErrorDocument = errorDocument;
		RedirectHost = redirectHost;
		IsRedirect = !String.IsNullOrEmpty(redirectHost);
	}

	/// <summary>
	/// A redirect sends every request to the host and takes nothing else. The routing rules are the
	/// RoutingRules element as the user edits it, written as it is.
	/// </summary>
	public String ToXml()
	{
		StringBuilder builder = new StringBuilder();
		builder.Append("<WebsiteConfiguration>");
		if (IsRedirect)
		{
			builder.AppendFormat("<RedirectAllRequestsTo><HostName>{0}</HostName></RedirectAllRequestsTo>", SecurityElement.Escape(RedirectHost));
		}
		else
		{
			builder.AppendFormat("<IndexDocument><Suffix>{0}</Suffix></IndexDocument>", SecurityElement.Escape(IndexDocument));
			// The error document is optional, and the service refuses an empty key.
			if (!String.IsNullOrEmpty(ErrorDocument))
				builder.AppendFormat("<ErrorDocument><Key>{0}</Key></ErrorDocument>", SecurityElement.Escape(ErrorDocument));
			builder.Append(RoutingRules);
		}
		builder.Append("</WebsiteConfiguration>");
		return builder.ToString();
	}

	public static ConnectionSettings FromXml(Stream input)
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
				settings.ErrorDocument = node["ErrorDocument"]["Key"].InnerText;
		}
		if (node["RoutingRules"] != null)
			settings.RoutingRules = node["RoutingRules"].OuterXml;
		return settings;
	}
}
