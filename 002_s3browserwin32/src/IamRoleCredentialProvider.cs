/*
 * Supplies temporary credentials fetched over HTTP from a metadata URL instead of stored keys.
 * Every read of AccessKey, SecretKey or Token first calls RefreshIfExpired, which fetches again
 * when the expiry is less than a minute away. GetRoleName asks the base URL for the role name once
 * and caches it. FetchCredentials then requests the base URL plus that role, and ParseCredentials
 * copies four named JSON fields into the instance. LoadFromFile runs a file's JSON through the
 * same parser.
 */
using System;
using System.IO;
using System.Net;
using Newtonsoft.Json;
using s3browser_win32;

public class IamRoleCredentialProvider : AmazonS3Provider
{
	private static string metadataUrl = StringTable.Get(39661);

	private string roleName;
	private string accessKey;
	private string secretKey;
	private string token;
	/// <summary>
	/// Starts at construction time, so the first credential read always triggers a fetch.
	/// </summary>
	private DateTime expiration = DateTime.Now;

	public override StorageType StorageType
	{
		get { return StorageType.AmazonS3ViaIAMRole; }
	}

	public override bool CloudFrontSupported
	{
		get { return false; }
	}

	/// <summary>
	/// There are no stored encrypted keys, so this always reports success.
	/// </summary>
	public override bool TryToDecryptAccessKeys()
	{
		return true;
	}

	public override string AccessKey
	{
		get
		{
			RefreshIfExpired();
			return accessKey;
		}
		// Assignments are ignored; the value comes only from ParseCredentials.
		set
		{
		}
	}

	public override string SecretKey
	{
		get
		{
			RefreshIfExpired();
			return secretKey;
		}
		set
		{
		}
	}

	public override string Token
	{
		get
		{
			RefreshIfExpired();
			return token;
		}
	}

	private void RefreshIfExpired()
	{
		DateTime now = DateTime.UtcNow;
		// Refreshes one minute early. For example, with an expiry of 12:00:30 UTC, a read at
		// 11:59:00 uses the cached values and a read at 11:59:45 fetches again.
		if (now.AddMinutes(1d) < expiration.ToUniversalTime())
		{
			return;
		}
		// A failed fetch returns null, which ParseCredentials ignores. The old values and expiry
		// stay, so every later read retries.
		ParseCredentials(FetchCredentials());
	}

	public void LoadFromFile()
	{
		ParseCredentials(File.ReadAllText(StringTable.Get(39835)));
	}

	private void ParseCredentials(string json)
	{
		if (string.IsNullOrEmpty(json))
		{
			Logger.Instance.Warn(StringTable.Get(39852));
			return;
		}
		using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
		{
			while (reader.Read())
			{
				// Only string tokens are compared, which covers property names and string values.
				// On a match, one more Read moves to the value.
				string name = reader.Value as string;
				if (name == null)
				{
					continue;
				}
				if (name == StringTable.Get(39891))
				{
					reader.Read();
					accessKey = (string)reader.Value;
				}
				else if (name == StringTable.Get(39919))
				{
					reader.Read();
					secretKey = (string)reader.Value;
				}
				else if (name == StringTable.Get(39935))
				{
					reader.Read();
					token = (string)reader.Value;
				}
				else if (name == StringTable.Get(39921))
				{
					reader.Read();
					// The cast needs the reader to have produced a DateTime; Json.NET does this by
					// default for ISO-8601 date strings.
					expiration = (DateTime)reader.Value;
				}
			}
			reader.Close();
		}
	}

	private string FetchCredentials()
	{
		string result = null;
		// Without a role name, no credential request is made and null is returned.
		if (string.IsNullOrEmpty(GetRoleName()))
		{
			Logger.Instance.Warn(StringTable.Get(39694));
			return null;
		}
		try
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(metadataUrl + GetRoleName());
			request.ContentLength = 0L;
			request.Method = StringTable.Get(39714);
			request.UserAgent = Endpoints.ContactUrl;
			request.KeepAlive = false;
			// Waits at most 3 seconds. Any failure is logged as a warning and leaves the result
			// null.
			request.Timeout = 3000;
			ProxyConfigurator.ApplyProxy(request);
			using (WebResponse response = request.GetResponse())
			{
				using (StreamReader reader = new StreamReader(response.GetResponseStream()))
				{
					result = reader.ReadToEnd();
					reader.Close();
				}
				response.Close();
			}
		}
		catch (Exception ex)
		{
			Logger.Instance.Warn(string.Format(StringTable.Get(39718), Endpoints.ProductName, ex));
		}
		return result;
	}

	private string GetRoleName()
	{
		// The role name is cached after a non-empty response. A failure or empty body leaves it
		// empty, so the next call asks again.
		if (!string.IsNullOrEmpty(roleName))
		{
			return roleName;
		}
		try
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(metadataUrl);
			request.ContentLength = 0L;
			request.Method = StringTable.Get(39714);
			request.UserAgent = Endpoints.ContactUrl;
			request.KeepAlive = false;
			request.Timeout = 3000;
			ProxyConfigurator.ApplyProxy(request);
			using (WebResponse response = request.GetResponse())
			{
				using (StreamReader reader = new StreamReader(response.GetResponseStream()))
				{
					roleName = reader.ReadToEnd();
					reader.Close();
				}
				response.Close();
			}
		}
		catch (Exception ex)
		{
			Logger.Instance.Warn(string.Format(StringTable.Get(39556), Endpoints.ProductName, ex));
		}
		return roleName;
	}
}
