/*
 * Converts a grantee-and-permission pair to and from XML. Parsing leaves absent elements at their
 * defaults (null grantee, permission 0), and output omits the grantee when it is null.
 */
using System.Xml;

public class Grant
{
    public Grantee Grantee;
    public int Permission;

    public Grant()
    { }

    public Grant(Grantee user, int permission)
    {
        Grantee = user;
        Permission = permission;
    }

    public static Grant FromXml(XmlNode node)
    {
        Grant grant = new Grant();
        XmlNode _temp;
        if ((_temp = node[StringTable.a(27528)]) != null)
        {
            grant.Grantee = Grantee.FromXml(_temp);
        }

        if ((_temp = node[StringTable.a(27520)]) != null)
        {
            // Unknown names become 5 and are logged by the converter.
            grant.Permission = PermissionConverter.PermissionFromName(_temp.InnerText);
        }
        return grant;
    }

    public string ToXml()
    {
        System.Text.StringBuilder buffer = new System.Text.StringBuilder();
        buffer.Append(StringTable.a(27549));
        {
            Grantee _temp = Grantee;
            if (_temp != null)
            {
                buffer.Append(Grantee.ToXml());
            }
        }
        buffer.AppendFormat(StringTable.a(27541), PermissionConverter.PermissionName(Permission));
        buffer.Append(StringTable.a(27568));
        return buffer.ToString();
    }
}
