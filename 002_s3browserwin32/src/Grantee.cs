/*
 * Models an ACL grantee whose kind is recomputed every time Identifier is assigned. Three specific
 * values select group types 1 to 3 and overwrite Id to match, while any other value yields type 0
 * and leaves Id alone. XML parsing fills Identifier and Id, and serialisation writes user or group
 * markup depending on GranteeType.
 */
using System.Xml;
using System.Text.RegularExpressions;
using System.Text;

public class Grantee
{
    //Amazon s3 uri
    protected const string AuthenticatedUsersUri = @"http://acs.amazonaws.com/groups/global/AuthenticatedUsers";
    protected const string AllUsersUri = @"http://acs.amazonaws.com/groups/global/AllUsers";
    protected const string LogDeliveryUri = @"http://acs.amazonaws.com/groups/s3/LogDelivery";

    public int GranteeType = 0;
    string identifierValue;
    public string Id;

    public string Identifier
    {
        get
        {
            return identifierValue;
        }
        set
        {
            // Storing before resolving keeps GranteeType and Id in step with the new value.
            identifierValue = value;
            ResolveType(value);
        }
    }

    public Grantee()
    { }

    public Grantee(string s)
    {
        // Id is set first because the Identifier setter may replace it for group values.
        Id = s;
        Identifier = s;
    }

    public static Grantee FromXml(XmlNode node)
    {
        Grantee grantee = new Grantee();
        XmlElement element;
        if ((element = node[StringTable.a(26289)]) != null)
        {
            grantee.Identifier = element.InnerText;
        }
        if ((element = node[StringTable.a(37223)]) != null)
        {
            // If both elements are present, this later one decides Identifier and the type.
            grantee.Identifier = element.InnerText;
        }
        if ((element = node[StringTable.a(26277)]) != null)
        {
            // Read after Identifier, so an Id from the XML overrides any Id chosen by ResolveType.
            grantee.Id = element.InnerText;
        }
        return grantee;
    }

    public string ToXml()
    {
        if (GranteeType == 0)
        {
            return BuildUserXml();
        }
        else
        {
            return BuildGroupXml();
        }
    }

    string BuildUserXml()
    {
        Regex regex = new Regex(StringTable.a(26293));
        string granteeKind = null;
        string idElement = null;
        // Falls back to Id when no Identifier was set. If both are null, Regex.IsMatch throws
        // ArgumentNullException.
        string identifier = Identifier ?? Id;
        // A regex match selects one of two grantee forms, each with its own element template.
        if (regex.IsMatch(identifier))
        {
            granteeKind = StringTable.a(26152);
            idElement = string.Format(StringTable.a(26162), identifier);
        }
        else
        {
            granteeKind = StringTable.a(26193);
            idElement = string.Format(StringTable.a(37248), identifier);
        }

        StringBuilder strBuilder = new StringBuilder();
        strBuilder.AppendFormat(StringTable.a(26232), granteeKind);
        strBuilder.Append(idElement);
        strBuilder.Append(StringTable.a(26211));
        return strBuilder.ToString();
    }

    string BuildGroupXml()
    {
        StringBuilder strBuilder = new StringBuilder();
        strBuilder.Append(StringTable.a(26057));
        // Group output uses only Identifier and ignores Id.
        strBuilder.AppendFormat(StringTable.a(25880), Identifier);
        strBuilder.Append(StringTable.a(26211));
        return strBuilder.ToString();
    }

    void ResolveType(string s)
    {
        if (s == StringTable.a(25897))
        {
            GranteeType = 1;
            this.Id = StringTable.a(25776);
        }
        else if (s == StringTable.a(25943))
        {
            GranteeType = 2;
            this.Id = StringTable.a(25796);
        }
        else if (s == StringTable.a(25735))
        {
            GranteeType = 3;
            this.Id = StringTable.a(25810);
        }
        else
        {
            // Type 0 keeps any existing Id.
            GranteeType = 0;
        }
    }
}

/// <summary>
/// Passing the value to the base constructor runs the Identifier setter, so the instance resolves
/// to GranteeType 1.
/// </summary>
public class AuthenticatedUsersGrantee : Grantee
{
    public AuthenticatedUsersGrantee()
        : base(StringTable.a(25897))
    { }
}

/// <summary>
/// Resolves to GranteeType 2 the same way.
/// </summary>
public class AllUsersGrantee : Grantee
{
    public AllUsersGrantee()
        : base(StringTable.a(25943))
    { }
}

/// <summary>
/// Resolves to GranteeType 3 the same way.
/// </summary>
public class LogDeliveryGrantee : Grantee
{
    public LogDeliveryGrantee()
        : base(StringTable.a(25735))
    { }
}
