/// <summary>
/// Sets its type and identifier through the base constructor, which derives GranteeType 3.
/// </summary>
public class GroupGrantee : Grantee
{
	public GroupGrantee()
	    : base(StringTable.a(28250))
	{

	}	
}
