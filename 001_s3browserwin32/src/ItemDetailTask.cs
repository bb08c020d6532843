/*
 * Fetches the details of one cached item with a signed GET request and parses the XML reply into
 * an ItemDetail. Do runs the base checks, returns true without any request when cancelled, then
 * appends the item's Label to the request URL and copies one response header into the detail's
 * label.
 */
using System.IO;
using System.Net;
using System.Xml;

public class ItemDetailTask : SignedRequestTask
{
	public CacheItem2 Item;

	public ItemDetail Detail;

	protected override void AssignStatus()
	{
		Status = StringTable.a(122094) + Scope + Item.Label;
	}

	public ItemDetailTask(CacheItem2 item)
		: base(item.Kind)
	{
		Item = item;
		AssignStatus();
	}

	public override bool Do()
	{
		if (!base.Do())
		{
			return false;
		}
		if (isCancelled)
		{
			return true;
		}
		LogStatus();
		using (HttpWebResponse httpWebResponse = ProcessResponse(GetRequest(StringTable.a(37369), Item.Label)))
		{
			using (Stream stream = httpWebResponse.GetResponseStream())
			{
				XmlDocument xmlDocument = new XmlDocument();
				// A null resolver stops Load from fetching external resources that the response
				// XML refers to.
				xmlDocument.XmlResolver = null;
				xmlDocument.Load(stream);
				Detail = new ItemDetail(Item.Kind, xmlDocument);
				Detail.f.Label = httpWebResponse.Headers[StringTable.a(36022)];
				stream.Close();
				stream.Dispose();
			}
			httpWebResponse.Close();
		}
		SetStatusAndLogInfo(StringTable.a(122625) + Scope + Item.Label);
		return true;
	}
}
