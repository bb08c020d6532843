/*
 * Models who a grant applies to: an identifier, a type string, and an integer category that is
 * recomputed each time Identifier is assigned. Category 0 is an individual user. The setter maps
 * three fixed table strings to categories 1, 2 and 3 and overwrites XsiType with a matching
 * string. ParseGrantee builds a grantee from an element. ToXml writes category 0 as one of two
 * user forms chosen by a regex, and every other category as a group element carrying the
 * identifier.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Text.RegularExpressions;

public class Grantee 
{
	/// <summary>
	/// Defaults to 0, so a grantee whose identifier was never set serialises in the user form.
	/// </summary>
	public int GranteeType = 0;
	protected const String AuthenticatedUsersUri = "http://acs.amazonaws.com/groups/global/AuthenticatedUsers";
	protected const String AllUsersUri = "http://acs.amazonaws.com/groups/global/AllUsers";
	protected const String LogDeliveryUri = "http://acs.amazonaws.com/groups/s3/LogDelivery";

	private String identifier;

	public String XsiType;

	public String Identifier
	{
		get
		{
			return this.identifier;
		}
		set
		{
			this.identifier = value;
			this.UpdateGranteeType(value);
		}
	}

	public Grantee()
	{
	}

	public Grantee(String type)
	{
		this.XsiType = type;
		// Assigning through the property runs UpdateGranteeType. For the three known strings this
		// replaces the XsiType set just above; for any other string XsiType stays as given.
		this.Identifier = type;
	}

	public static Grantee ParseGrantee(XmlNode node)
	{
		Grantee grantee = new Grantee();
		XmlElement xmlElement = node[StringTable.a(27752)];
		
		if (xmlElement != null)
		{
			// The display-name element read next, when present, replaces this value, because both
			// assign Identifier.
			grantee.Identifier = xmlElement.InnerText;
		}

		XmlNode displayName = node[StringTable.a(39482)];

		if (displayName != null)
		{
			grantee.Identifier = displayName.InnerText;
		}

		XmlNode typeNode = node[StringTable.a(27748)];

		// This is read after the setter has run, so an explicit type element overrides any XsiType
		// the setter chose.
		if (typeNode != null)
		{
			grantee.XsiType = typeNode.InnerText;
		}

		return grantee;
	}

	public String ToXml()
	{
		if (this.GranteeType == 0)
		{
			return this.ToUserXml();
		}

		return this.ToGroupXml();
	}

	private String ToUserXml()
	{
		String pattern = StringTable.a(27796);
		Regex regex = new Regex(pattern);
		String typeName;
		String value;

		// The pattern decides which of the two user forms is written.
		String identifier = this.Identifier ?? this.XsiType;
		if (regex.IsMatch(identifier))
		{
			typeName = StringTable.a(27891);
			value = String.Format(StringTable.a(27881), identifier);
		}
		else
		{
			typeName = StringTable.a(28424);
			value = String.Format(StringTable.a(39761), identifier);
		}
		
		StringBuilder str = new StringBuilder();
		
		str.AppendFormat(StringTable.a(28478), typeName);
		str.Append(value);
		str.Append(StringTable.a(28527));

		return str.ToString();
	}

	private String ToGroupXml()
	{
		StringBuilder str = new StringBuilder();

		str.Append(StringTable.a(28560));
		// The group form carries Identifier; XsiType is not written here.
		str.AppendFormat(StringTable.a(28611), this.Identifier);
		str.Append(StringTable.a(28527));

		return str.ToString();
	}

	private void UpdateGranteeType(String value)
	{
		String i = value;

		if (i != null)
		{
			// These checks are plain ordinal, case-sensitive string equality. For example, the
			// GroupGrantee preset string gives category 3.
			if ((!(i == StringTable.a(28656)) ? 0 : 1) != 0)
			{
				this.GranteeType = 1;
				this.XsiType = StringTable.a(28267);
			}
			else if ((!(i == StringTable.a(28170)) ? 0 : 1) != 0)
			{
				this.GranteeType = 2;
				this.XsiType = StringTable.a(28295);
			}
			else if ((!(i == StringTable.a(28250)) ? 0 : 1) != 0)
			{
				this.GranteeType = 3;
				this.XsiType = StringTable.a(28297);
			}
			else
			{
				// Any other non-null value gives category 0 and leaves XsiType untouched.
				this.GranteeType = 0;
			}
		}
		else
		{
			this.GranteeType = 0;
		}		
	}
}
