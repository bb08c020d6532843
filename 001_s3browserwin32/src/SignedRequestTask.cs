/*
 * Base for tasks whose HTTP requests are signed with HMAC-SHA1. The constructor maps a scope kind
 * of 0 or 1 to the Scope path segment. GetRequest builds the URL from a fixed prefix, Scope and
 * the caller's parameters. It signs the current UTC time string with the secret key and sends the
 * access key with the signature in one header and the same time string in another.
 */
using System;
using System.Net;
using System.Security.Cryptography;
using System.Text;

public abstract class SignedRequestTask : AsyncOperation
{
	protected string Scope = "";

	protected SignedRequestTask(int scopeKind)
	{
		switch (scopeKind)
		{
		case 0:
			Scope = StringTable.a(122335);
			break;
		case 1:
			Scope = StringTable.a(122317);
			break;
		default:
			// An unknown kind does not throw. Scope stays empty and only an error is logged.
			this.SetStatusAndLogError(StringTable.a(122341));
			break;
		}
	}

	protected override HttpWebRequest GetRequest(string method, string parameters)
	{
		Encoding uTF = new UTF8Encoding();
		HMACSHA1 hMACSHA = new HMACSHA1(uTF.GetBytes(ClientConfig.SecretKey));
		string text = DateTimeHelper.FormatCurrentUtc();
		HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(StringTable.a(121867) + Scope + parameters);
		httpWebRequest.Headers.Add(StringTable.a(36358), string.Format(StringTable.a(27438), ClientConfig.AccessKey, Convert.ToBase64String(hMACSHA.ComputeHash(uTF.GetBytes(text.ToString().ToCharArray())))));
		httpWebRequest.UserAgent = string.Format(StringTable.a(37598), global::AppStrings.ProductName, global::AppStrings.ProductVersion, global::AppStrings.ProductFolder);
		// This header carries the exact text that was signed above, so the signature and the sent
		// time always match.
		httpWebRequest.Headers.Add(StringTable.a(36649), text);
		global::ProxyHelper.ApplyProxy(httpWebRequest);
		httpWebRequest.Method = method;
		return httpWebRequest;
	}
}
