/// <summary>
/// A Grantee preset so that the Identifier setter assigns GranteeType 1.
/// </summary>
public class CanonicalUserGrantee : Grantee
{
	public CanonicalUserGrantee()
		: base(StringTable.a(28656))
	{

	}
}
