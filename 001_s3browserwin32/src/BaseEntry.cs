using System;

/// <summary>
/// Common base of CacheItem2 and ItemDetail. Kind (0 or 1) picks the request scope.
/// </summary>
public class BaseEntry
{
	public String a;

	public bool b;

	public int Kind;

	public String cgp;
}
