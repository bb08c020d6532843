using System;

/// <summary>
/// Common base of CacheItem2 and ItemDetail. cgo is the kind (0 or 1) that picks the request scope.
/// </summary>
public class BaseEntry
{
	public String a;

	public bool b;

	public int cgo;

	public String cgp;
}
