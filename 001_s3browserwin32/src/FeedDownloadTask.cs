/*
 * Fetches an XML document over HTTP as an AsyncOperation step and turns it into a list of named,
 * timestamped entries plus an optional header record. Do checks the base step and cancellation,
 * sends the request, and picks a named child of the root or the root itself as the container. It
 * then parses an optional child into Channel and rebuilds the entry list from a list element.
 * Items hands out a copy of the list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Xml;

public class FeedDownloadTask : AsyncOperation
{
	private List<RequestContext> items = new List<RequestContext>();

	private Grantee channel = new Grantee();

	public RequestContext[] Items => items.ToArray();

	public Grantee Channel => channel;

	public FeedDownloadTask()
	{
		AssignStatus();
	}

	protected override void AssignStatus()
	{
		Status = StringTable.a(105422);
	}

	public override bool Do()
	{
		// A false result from the base step stops the download before any request is sent.
		if (!base.Do())
		{
			return false;
		}
		// Cancellation counts as success but leaves Items and Channel as they were.
		if (isCancelled)
		{
			return true;
		}
		LogStatus();
		using (HttpWebResponse httpWebResponse = ProcessResponse(GetRequest(StringTable.a(37369))))
		{
			using (System.IO.Stream stream = httpWebResponse.GetResponseStream())
			{
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.Load(stream);
				// Clearing only after the document loads keeps the previous entries if the request
				// or XML parse throws.
				items.Clear();
				XmlNode xmlNode;
				if (xmlDocument.DocumentElement[StringTable.a(105447)] != null)
				{
					xmlNode = xmlDocument.DocumentElement[StringTable.a(105447)];
				}
				else
				{
					xmlNode = xmlDocument.DocumentElement;
				}
				XmlNode xmlNode2 = xmlNode[StringTable.a(30944)];
				if (xmlNode2 != null)
				{
					// When this element is absent, channel keeps whatever value it held before.
					channel = Grantee.ParseGrantee(xmlNode2);
				}
				// Each child must hold both named elements, or indexing yields null and throws;
				// DateTime.Parse reads the timestamp in the current culture.
				XmlNodeList childNodes = xmlNode[StringTable.a(12796)].ChildNodes;
				foreach (XmlNode childNode in childNodes)
				{
					RequestContext requestContext = new RequestContext();
					requestContext.Name = childNode[StringTable.a(39502)].InnerText;
					requestContext.Timestamp = DateTime.Parse(childNode[StringTable.a(104990)].InnerText);
					items.Add(requestContext);
				}
				stream.Close();
				stream.Dispose();
			}
			httpWebResponse.Close();
		}
		SetStatusAndLogInfo(string.Format(CultureInfo.CurrentCulture, StringTable.a(104973), items.Count));
		return true;
	}
}
