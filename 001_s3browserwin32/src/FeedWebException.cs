/*
 * A WebException subtype that adds no data of its own.
 */
using System.Net;

public class FeedWebException : WebException
{
	public FeedWebException()
	{
	}

}
