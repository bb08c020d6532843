using System.IO;
using System.Net;
using System.Xml;

public class ItemDetailTask : SignedRequestTask
{
	public CacheItem2 Item;

	public ItemDetail Detail;

	protected override void AssignStatus()
	{
		Status = StringTable.a(122094) + Scope + Item.cgm;
	}

	/// <summary>
	/// The item's kind picks the scope, so items from either list can be fetched.
	/// </summary>
	public ItemDetailTask(CacheItem2 item)
		: base(item.cgk)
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
		if (bww)
		{
			return true;
		}
		z();
		using (HttpWebResponse httpWebResponse = p(GetRequest(StringTable.a(37369), Item.cgm)))
		{
			using (Stream stream = httpWebResponse.GetResponseStream())
			{
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.XmlResolver = null;
				xmlDocument.Load(stream);
				Detail = new ItemDetail(Item.cgk, xmlDocument);
				// The version tag comes from a response header, not the body, so it is copied
				// separately after parsing.
				Detail.f.cgo = httpWebResponse.Headers[StringTable.a(36022)];
				stream.Close();
				stream.Dispose();
			}
			httpWebResponse.Close();
		}
		aa(StringTable.a(122625) + Scope + Item.cgm);
		return true;
	}
}
