/*
 * Lists all items of one kind through signed GET requests and follows continuation markers until
 * the listing is complete. The constructor maps kind 0 or 1 to the names of the XML root element
 * and of one child element to skip. Do then requests page after page. Each child of the root,
 * other than the skipped one, becomes a CacheItem2 stamped with this kind. Items from all pages
 * accumulate in one list, which Items returns as an array.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml;

public class ListFetchTask2 : SignedRequestTask
{
	private string rootElementName;

	private string skippedElementName;

	private int kind;

	public CacheItem2[] Items
	{
		get
		{
			return itemList.ToArray();
		}
	}

	protected override void AssignStatus()
	{
		Status = StringTable.a(121950) + Scope + StringTable.a(121921);
	}

	private List<CacheItem2> itemList = new List<CacheItem2>();

	/// <summary>
	/// For any kind other than 0 or 1, both element names stay null. The root lookup then finds
	/// nothing, and no items are collected.
	/// </summary>
	public ListFetchTask2(int kind)
		: base(kind)
	{
		this.kind = kind;
		switch (kind)
		{
		case 0:
			rootElementName = StringTable.a(121935);
			skippedElementName = StringTable.a(121982);
			break;
		case 1:
			rootElementName = StringTable.a(121962);
			skippedElementName = StringTable.a(121996);
			break;
		}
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
		// With no marker, the first request carries no parameters and starts from the beginning of
		// the listing.
		string marker = null;
		bool truncated = false;
		do
		{
			string parameters = null;
			if (!string.IsNullOrEmpty(marker))
			{
				// The marker is escaped so that any reserved characters in it survive as a single
				// query value.
				parameters = StringTable.a(122019) + System.Uri.EscapeDataString(marker);
			}
			using (HttpWebResponse httpWebResponse = ProcessResponse(GetRequest(StringTable.a(37369), parameters)))
			{
				using (Stream stream = httpWebResponse.GetResponseStream())
				{
					XmlDocument xmlDocument = new XmlDocument();
					xmlDocument.XmlResolver = null;
					xmlDocument.Load(stream);
					// A missing truncation flag keeps the previous page's value, and a missing
					// marker clears the marker, which ends paging.
					if (xmlDocument.DocumentElement[StringTable.a(27688)] != null)
					{
						truncated = bool.Parse(xmlDocument.DocumentElement[StringTable.a(27688)].InnerText);
					}
					if (xmlDocument.DocumentElement[StringTable.a(105764)] != null)
					{
						marker = xmlDocument.DocumentElement[StringTable.a(105764)].InnerText;
					}
					else
					{
						marker = null;
					}
					// If this root element is missing, the page adds no items, but paging still
					// follows the truncation flag and the marker.
					XmlNode xmlNode = xmlDocument[rootElementName];
					if (xmlNode != null && xmlNode.ChildNodes != null)
					{
						foreach (XmlNode childNode in xmlNode.ChildNodes)
						{
							// The skipped child sits beside the item elements, so it is left out
							// rather than turned into an empty CacheItem2.
							if (skippedElementName != childNode.Name)
							{
								CacheItem2 item = new CacheItem2();
								if (childNode[StringTable.a(121487)] != null)
								{
									item.Label = childNode[StringTable.a(121487)].InnerText;
								}
								if (childNode[StringTable.a(54472)] != null)
								{
									item.cgp = childNode[StringTable.a(54472)].InnerText;
								}
								if (childNode[StringTable.a(121480)] != null)
								{
									item.Id = childNode[StringTable.a(121480)].InnerText;
								}
								if (childNode[StringTable.a(121561)] != null)
								{
									item.Title = childNode[StringTable.a(121561)].InnerText;
								}
								if (childNode[StringTable.a(121258)] != null)
								{
									item.Content = new TextSetting(childNode[StringTable.a(121258)]);
								}
								// When both setting elements are present, this assignment runs
								// last and overwrites the TextSetting.
								if (childNode[StringTable.a(121309)] != null)
								{
									item.Content = new SizedSetting(childNode[StringTable.a(121309)]);
								}
								if (childNode[StringTable.a(34607)] != null)
								{
									// bool.Parse accepts only "true" or "false" in any case. Other
									// text throws and fails the whole fetch.
									item.IsEnabled = bool.Parse(childNode[StringTable.a(34607)].InnerText);
								}
								if (childNode[StringTable.a(53282)] != null)
								{
									item.Description = childNode[StringTable.a(53282)].InnerText;
								}
								// Every item is stamped with the kind that was fetched, since the
								// XML does not carry it.
								item.Kind = kind;
								itemList.Add(item);
							}
						}
					}
					stream.Close();
				}
				httpWebResponse.Close();
			}
		}
		while (truncated && !isCancelled && !string.IsNullOrEmpty(marker));
		// The count covers all pages together, not only the last one.
		SetStatusAndLogInfo(string.Format(StringTable.a(122026), Scope, itemList.Count));
		return true;
	}
}
