/*
 * Keeps static shared state for the browser views: the current endpoint and key pair, the entries
 * selected in a list view, and link lists. It also builds share URLs for a bucket or entry by
 * percent-encoding the entry name into one of two URL layouts. Setting Endpoint replaces the whole
 * pair and drops the selection, so the new endpoint never keeps entries chosen under the old one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

public sealed class LinkHelper
{
	public static readonly string Delimiter;

	public static readonly string ApiRoot;

	private static NameValuePair client;

	public static List<string> pendingLinks;

	private static List<DocumentEntry> selected;

	private static List<string> links;

	private static string lastUrl;

	private static string title;

	private static int selectedCount;

	public static NameValuePair Client
	{
		get
		{
			return client;
		}
	}

	public static string Endpoint
	{
		get
		{
			return client.Name;
		}
		set
		{
			if (string.IsNullOrEmpty(value))
			{
				throw new ArgumentNullException(StringTable.a(31804));
			}
			// A new pair is created instead of renaming the old one, so ClientKey starts over for
			// the new endpoint.
			client = new NameValuePair(value);
			selected.Clear();
		}
	}

	public static string ClientKey
	{
		get
		{
			return client.Value;
		}
		set
		{
			client.Value = value;
		}
	}

	public static bool HasMultiple
	{
		get
		{
			return selected.Count > 1;
		}
	}

	public static DocumentEntry[] SelectedArray
	{
		get
		{
			return selected.ToArray();
		}
	}

	public static DocumentEntry FirstSelected
	{
		get
		{
			if (selected.Count <= 0)
			{
				return null;
			}
			return selected[0];
		}
	}

	public static string FirstSelectedId
	{
		get
		{
			if (!HasSelection)
			{
				return null;
			}
			return FirstSelected.Name;
		}
	}

	public static bool HasSelection
	{
		get
		{
			return (DocumentEntry)null != FirstSelected;
		}
	}

	public static List<string> Links => links;

	public static string LastUrl
	{
		get
		{
			return lastUrl;
		}
		set
		{
			lastUrl = value;
		}
	}

	public static string Title
	{
		get
		{
			return title;
		}
		set
		{
			title = value;
		}
	}

	public static int SelectedCount
	{
		get
		{
			return selectedCount;
		}
		set
		{
			selectedCount = value;
		}
	}

	/// <summary>
	/// Clears first, so an empty selection in the list view leaves nothing selected. Items with no
	/// Tag are skipped.
	/// </summary>
	public static void LoadSelection(ListView list)
	{
		selected.Clear();
		if (list.SelectedItems == null)
		{
			return;
		}
		foreach (ListViewItem listViewItem in list.SelectedItems)
		{
			if (listViewItem.Tag != null)
			{
				selected.Add(listViewItem.Tag as DocumentEntry);
			}
		}
	}

	public static string BuildShareUrl(string bucket, DocumentEntry entry)
	{
		ClientConfig config = AccountStore.SelectedProvider;
		// Path style is chosen when the bucket is not all lowercase, or when it contains the table
		// string. For example, "MyBucket" differs from "mybucket", so the bucket goes after the
		// endpoint instead of before it.
		bool usePathStyle = bucket.ToLower() != bucket || bucket.Contains(StringTable.a(35620));
		string scheme = AppSettings.hc_.aw.hb_ ? Uri.UriSchemeHttps : Uri.UriSchemeHttp;
		// A null entry gives a null name, and UrlEncode passes null through, so the URL then
		// points at the bucket alone.
		string name = ((DocumentEntry)null == entry) ? null : entry.Name;
		name = UrlEncode(name);
		string url;
		if (!usePathStyle)
		{
			url = string.Format(StringTable.a(31851), scheme, bucket, config.ApiEndpoint, name);
		}
		else
		{
			url = string.Format(StringTable.a(30779), scheme, config.ApiEndpoint, bucket, name);
		}
		// The description is appended only when an entry exists and its description is non-empty.
		if ((DocumentEntry)null != entry && !string.IsNullOrEmpty(entry.Description))
		{
			url += string.Format(StringTable.a(31865), entry.Description);
		}
		return url;
	}

	/// <summary>
	/// Null or empty input is returned as is, with no delimiter added.
	/// </summary>
	public static string EnsureSuffix(string a)
	{
		if (!string.IsNullOrEmpty(a))
		{
			if (!a.EndsWith(Delimiter))
			{
				return a + Delimiter;
			}
			return a;
		}
		return a;
	}

	/// <summary>
	/// Puts Delimiter in front unless the string already starts with it.
	/// </summary>
	public static string EnsurePrefix(string a)
	{
		if (a != null && a.StartsWith(Delimiter))
		{
			return a;
		}
		return a.Insert(0, Delimiter);
	}

	public static string UrlEncode(string a)
	{
		return EncodeSegment(a, false);
	}

	/// <summary>
	/// Works on UTF-8 bytes and emits one formatted escape per byte. A two-byte character such as
	/// "é" (C3 A9) therefore becomes two escapes. Letters, digits, '_', '-', '~' and '.' are copied
	/// as they are. '/' is copied unless encodeSlash is set, in which case it is replaced by the
	/// table string.
	/// </summary>
	public static string EncodeSegment(string a, bool encodeSlash)
	{
		if (string.IsNullOrEmpty(a))
		{
			return a;
		}
		StringBuilder stringBuilder = new StringBuilder();
		UTF8Encoding uTF8Encoding = new UTF8Encoding();
		byte[] array = uTF8Encoding.GetBytes(a);
		for (int num = 0; num < array.Length; num++)
		{
			byte b = array[num];
			if ((b >= 65 && b <= 90) || (b >= 97 && b <= 122) || (b >= 48 && b <= 57) || b == 95 || b == 45 || b == 126 || b == 46)
			{
				stringBuilder.Append((char)b);
			}
			else if (b == 47)
			{
				if (encodeSlash)
				{
					stringBuilder.Append(StringTable.a(25482));
				}
				else
				{
					stringBuilder.Append((char)b);
				}
			}
			else
			{
				stringBuilder.AppendFormat(StringTable.a(25486), b);
			}
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// The whole text is written to tempPath first, and only then handed to
	/// FileSystemPaths.MoveFile for the target.
	/// </summary>
	public static void SaveText(string tempPath, string targetPath, string text)
	{
		File.WriteAllText(tempPath, text);
		FileSystemPaths.MoveFile(tempPath, targetPath);
	}

	/// <summary>
	/// The client pair starts with a default name from the table, so Endpoint and ClientKey work
	/// before any endpoint is set.
	/// </summary>
	static LinkHelper()
	{
		Delimiter = StringTable.a(56147);
		ApiRoot = StringTable.a(25478);
		client = new NameValuePair(StringTable.a(29777));
		pendingLinks = new List<string>();
		selected = new List<DocumentEntry>();
		links = new List<string>();
		lastUrl = null;
		title = null;
		selectedCount = 0;
	}
}
