/*
 * Parses an access-control policy from XML text, a stream or a loaded document into an owner and
 * an array of grants, and writes it back out as XML text. FromString and FromStream load a
 * document with XmlResolver set to null and pass it to FromDocument. FromDocument first finds the
 * node that holds the entries, reads the owner and the nested grant elements from it, and hands
 * each grant element to Grant.ParseGrant. ToXml writes the owner only when one is set and
 * delegates each grant to Grant.ToXml.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;

public class AccessControlPolicy
{
	public Grant[] Grants;
	public Grantee Owner;

	public static AccessControlPolicy FromString(String xml)
	{
		XmlDocument xmlDocument = new XmlDocument();
		// With no resolver, the loader does not fetch external DTDs or entities that the XML
		// refers to.
		xmlDocument.XmlResolver = null;
		xmlDocument.LoadXml(xml);
		return AccessControlPolicy.FromDocument(xmlDocument);
	}

	public static AccessControlPolicy FromStream(Stream stream)
	{
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.XmlResolver = null;
		xmlDocument.Load(stream);
		return AccessControlPolicy.FromDocument(xmlDocument);
	}

	public static AccessControlPolicy FromDocument(XmlDocument document)
	{
		List<Grant> list = new List<Grant>();
		AccessControlPolicy policy = new AccessControlPolicy();
		XmlNode newChild;

		// Two wrapper element names are tried in order, and the first one present wins. If neither
		// is found, the entries are read straight from the root element.
		if (document.DocumentElement[StringTable.a(24978)] != null)
		{
			newChild = document.DocumentElement[StringTable.a(24978)][StringTable.a(25017)];
		}
		else if (document.DocumentElement[StringTable.a(25045)] != null)
		{
			newChild = document.DocumentElement[StringTable.a(25045)][StringTable.a(25017)];
		}
		else
		{
			newChild = document.DocumentElement;
		}

		// Children with other names are skipped. If several owner elements appear, the last one
		// wins, while grants from every list element are added together.
		foreach (XmlNode xmlNode in newChild.ChildNodes)
		{
			if (StringTable.a(30944) == xmlNode.Name)
			{
				policy.Owner = Grantee.ParseGrantee(xmlNode);
			}
			else if (StringTable.a(25072) == xmlNode.Name)
			{
				foreach (XmlNode xmlNode2 in xmlNode.ChildNodes)
				{
					if (StringTable.a(25058) == xmlNode2.Name)
					{
						list.Add(Grant.ParseGrant(xmlNode2));
					}
				}
			}
		}

		// After parsing, Grants is never null; it is an empty array when no grant element was
		// found.
		policy.Grants = list.ToArray();

		return policy;
	}

	public String ToXml()
	{
		StringBuilder str = new StringBuilder();

		str.Append(StringTable.a(25064));
		
		if (this.Owner != null)
		{
			str.Append(StringTable.a(24662));
			// Only the owner's Identifier is written; its XsiType and GranteeType are not.
			str.AppendFormat(StringTable.a(39761), this.Owner.Identifier);
			str.Append(StringTable.a(24670));
		}

		str.Append(StringTable.a(24641));
		
		// A null Grants array still produces the enclosing list markup, just with nothing inside
		// it.
		if (this.Grants != null)
		{
			Grant[] grants = this.Grants;

			for (int i = 0; i < grants.Length; i++)
			{
				Grant grant = grants[i];
				str.Append(grant.ToXml());
			}
		}

		str.Append(StringTable.a(24701));
		str.Append(StringTable.a(24680));

		return str.ToString();
	}
}
