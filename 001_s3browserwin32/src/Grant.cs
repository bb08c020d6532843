/*
 * Pairs a grantee with an integer permission code, reading both from an XML grant element and
 * writing them back out. Parsing leaves a field at its default (null grantee, permission 0) when
 * its child element is absent. Codes are mapped to and from names through Permissions2.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;

public class Grant
{
	public Grantee Grantee;
	public int Permission;

	public Grant()
	{
	}

	public Grant(Grantee grantee, int permission)
	{
		this.Grantee = grantee;
		this.Permission = permission;
	}

	public static Grant ParseGrant(XmlNode node)
	{
		Grant grant = new Grant();
		XmlNode granteeNode = node[StringTable.a(24915)];

		if (granteeNode != null)
		{
			grant.Grantee = Grantee.ParseGrantee(granteeNode);
		}

		XmlNode permissionNode = node[StringTable.a(24923)];

		if (permissionNode != null)
		{
			grant.Permission = Permissions2.ParsePermission(permissionNode.InnerText);
		}

		return grant;
	}

	public String ToXml()
	{
		StringBuilder str = new StringBuilder();

		str.Append(StringTable.a(24908));

		// A null grantee is left out, but the permission is always written.
		if (this.Grantee != null)
		{
			str.Append(this.Grantee.ToXml());
		}

		// An unrecognised code logs a warning and writes GetPermissionName's fallback string.
		str.AppendFormat(StringTable.a(24948), Permissions2.GetPermissionName(this.Permission));
		str.Append(StringTable.a(24939));

		return str.ToString();
	}
}
