/// <summary>
/// A Grantee preset so that the Identifier setter assigns GranteeType 2.
/// </summary>
public class EmailGrantee : Grantee
{
	public EmailGrantee()
	    : base(StringTable.a(28170))
	{

	}
}
