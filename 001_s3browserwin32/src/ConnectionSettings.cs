using System;
using System.IO;

/// <summary>
/// Website settings of a bucket: index and error documents, or a redirect host (hh_ set), plus
/// routing rules in d. Serialisation (a, b) exists in neither part; a gives an empty document and b
/// gives null (no settings).
/// </summary>
public class ConnectionSettings
{
	public String cbp;

	public String cbq;

	public String c;

	public bool hh_;

	public String d;

	public ConnectionSettings(String indexDocument, String errorDocument, String redirectHost)
	{
		cbp = indexDocument;
		cbq = errorDocument;
		c = redirectHost;
		hh_ = !String.IsNullOrEmpty(redirectHost);
	}

	public String a()
	{
		return String.Empty;
	}

	public static ConnectionSettings b(Stream input)
	{
		return null;
	}
}
