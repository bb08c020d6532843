/*
 * Keeps the list of storage accounts (ClientConfig) and the selected account, and stores both in
 * an XML file under the AppData directory. Providers reads the file once, on first use, and caches
 * the list. LoadDocument falls back to a temp copy when the main file fails to parse.
 * SaveProviders writes the whole list to that temp file and then copies it over the main file,
 * with the selected account name in the root element. Two locks guard the shared list and the
 * selection, and where both are held selectionLock is always taken first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Text;
using System.Windows.Forms;
using System.Xml;

public static class AccountStore
{
	private static readonly string fileName;
	/// <summary>
	/// Set only by LoadProviders from the root element's attribute. The SelectedProvider getter
	/// uses it to restore the last choice, and it stays null if the file has no such attribute.
	/// </summary>
	private static string selectedAccountName;
	/// <summary>
	/// Null means not loaded yet. Providers fills it on first read, SaveProviders replaces it, and
	/// AddProvider appends to it.
	/// </summary>
	private static List<ClientConfig> providerList;
	private static object providersLock;
	private static object selectionLock;
	private static ClientConfig selectedProvider;

	static AccountStore()
	{
		fileName = StringTable.Get(39288);
		providersLock = new object();
		selectionLock = new object();
		selectedAccountName = null;
		providerList = null;
		selectedProvider = null;
	}

	private static string ConfigFilePath
	{
		get { return FileSystemPaths.CombinePath(Directories.AppData, fileName); }
	}

	private static string TempFilePath
	{
		// SaveProviders writes this path first and then copies it over ConfigFilePath. The copy
		// stays on disk, so LoadDocument can read it when the main file is broken.
		get { return ConfigFilePath + StringTable.Get(39459); }
	}

	public static ClientConfig[] Providers
	{
		get
		{
			lock (providersLock)
			{
				// Loads the list once. A missing or unreadable file gives an empty list, and that
				// empty list is cached too.
				if (providerList == null)
				{
					providerList = new List<ClientConfig>(LoadProviders());
				}
			}
			// Returns a new array, so callers can iterate or keep it without touching the shared
			// list.
			return providerList.ToArray();
		}
	}

	/// <summary>
	/// Linear search for an exact account-name match. Returns the first match, or null if there is
	/// none.
	/// </summary>
	public static ClientConfig FindProvider(string accountName)
	{
		foreach (ClientConfig provider in Providers)
		{
			if (provider.AccountName == accountName)
			{
				return provider;
			}
		}
		return null;
	}

	public static ClientConfig SelectedProvider
	{
		get
		{
			lock (selectionLock)
			{
				// Resolves the selection in this order: the account named in the file, then the
				// first account, then asking the user to create one. If the dialog is cancelled,
				// the getter returns null and will prompt again on the next read.
				if (selectedProvider == null)
				{
					ClientConfig[] providers = Providers;
					foreach (ClientConfig provider in providers)
					{
						if (selectedAccountName == provider.AccountName)
						{
							// Assigns through the setter, not the field, so the choice is also
							// written to the file. The loop does not stop early, so if two
							// accounts share the name, the last one wins.
							SelectedProvider = provider;
						}
					}
					if (selectedProvider == null && providers.Length > 0)
					{
						SelectedProvider = providers[0];
					}
					if (selectedProvider == null)
					{
						EntryEditDialog dialog = new EntryEditDialog(null);
						if (DialogResult.OK == dialog.ShowDialog())
						{
							// AddProvider saves the list, and only then does the setter record the
							// selection.
							AddProvider(dialog.Account);
							SelectedProvider = dialog.Account;
						}
					}
				}
				return selectedProvider;
			}
		}
		set
		{
			lock (selectionLock)
			{
				selectedProvider = value;
				// The field is always updated, but the file changes only if it exists and the
				// value is non-null. Setting null therefore leaves the stored attribute as it was.
				if (!File.Exists(ConfigFilePath))
				{
					return;
				}
				if (selectedProvider == null)
				{
					return;
				}
				XmlDocument document = LoadDocument();
				if (document == null)
				{
					return;
				}
				// Overwrites the selection attribute if it exists; otherwise creates it and
				// appends it to the root.
				if (document.DocumentElement.HasAttributes && document.DocumentElement.Attributes[StringTable.Get(39462)] != null)
				{
					document.DocumentElement.Attributes[StringTable.Get(39462)].Value = value.AccountName;
				}
				else
				{
					XmlAttribute attribute = document.CreateAttribute(StringTable.Get(39462));
					attribute.Value = value.AccountName;
					document.DocumentElement.Attributes.Append(attribute);
				}
				// The setter saves straight to the main file, without going through the temp file.
				document.Save(ConfigFilePath);
			}
		}
	}

	public static bool HasSelectedProvider
	{
		get
		{
			lock (selectionLock)
			{
				return selectedProvider != null;
			}
		}
	}

	/// <summary>
	/// Returns false when no account is selected and none was created in the dialog; otherwise the
	/// account decides.
	/// </summary>
	public static bool TryDecryptSelectedKeys()
	{
		ClientConfig provider = SelectedProvider;
		if (provider == null)
		{
			return false;
		}
		return SelectedProvider.TryToDecryptAccessKeys();
	}

	private static ClientConfig[] LoadProviders()
	{
		List<ClientConfig> providers = new List<ClientConfig>();
		try
		{
			if (!File.Exists(ConfigFilePath))
			{
				return providers.ToArray();
			}
			XmlDocument document = LoadDocument();
			// A root with no child elements gives an empty list and leaves selectedAccountName
			// unchanged.
			if (document.DocumentElement == null || !document.DocumentElement.HasChildNodes)
			{
				return providers.ToArray();
			}
			if (document.DocumentElement.Attributes[StringTable.Get(39462)] != null)
			{
				selectedAccountName = document.DocumentElement.Attributes[StringTable.Get(39462)].InnerText;
			}
			foreach (XmlNode node in document.DocumentElement)
			{
				// Each entry is parsed on its own, so a bad entry is logged and skipped while the
				// others still load. The user sees one message per bad entry.
				try
				{
					providers.Add(ClientConfig.FromXml(node));
				}
				catch (Exception ex)
				{
					Logger.Instance.Error(StringTable.Get(39486) + ex.ToString());
					ShowCorruptedFileMessage();
				}
			}
		}
		catch (Exception ex)
		{
			// Any accounts parsed before this failure are still returned.
			Logger.Instance.Error(StringTable.Get(39486) + ex.ToString());
			ShowCorruptedFileMessage();
		}
		return providers.ToArray();
	}

	private static XmlDocument LoadDocument()
	{
		XmlDocument document = new XmlDocument();
		// With a null resolver, the document does not fetch external DTDs or entities while
		// loading.
		document.XmlResolver = null;
		try
		{
			document.Load(ConfigFilePath);
		}
		catch (XmlException)
		{
			Logger.Instance.Error(string.Format(StringTable.Get(39495), fileName));
			if (FileSystemPaths.FileExists(TempFilePath))
			{
				Logger.Instance.Info(string.Format(StringTable.Get(39298), fileName));
				try
				{
					document.Load(TempFilePath);
					return document;
				}
				catch
				{
					Logger.Instance.Warn(StringTable.Get(39369));
					ShowCorruptedFileMessage();
				}
			}
			else
			{
				ShowCorruptedFileMessage();
			}
			// Null means neither the main file nor the temp copy could be parsed.
			return null;
		}
		return document;
	}

	private static void ShowCorruptedFileMessage()
	{
		// The message box appears only in interactive sessions; the error has already been logged
		// either way.
		if (Environment.UserInteractive)
		{
			MessageBox.Show(string.Format(StringTable.Get(39394), fileName), Endpoints.ReportUrl, MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}
	}

	public static void SaveProviders(ClientConfig[] providers)
	{
		StringBuilder builder = new StringBuilder();
		bool selectionFound = false;
		// The SelectedProvider calls inside can take providersLock through Providers while
		// selectionLock is held. That is the same order as here, and both locks are re-entrant.
		lock (selectionLock)
		lock (providersLock)
		{
			providerList = new List<ClientConfig>(providers);
			foreach (ClientConfig provider in providerList)
			{
				builder.Append(provider.ToXml());
				// Reading SelectedProvider here may itself resolve a selection or prompt the user.
				// Each match rebinds the selection to the new object with the same name, and the
				// setter rewrites the file.
				if (SelectedProvider.AccountName == provider.AccountName)
				{
					selectionFound = true;
					SelectedProvider = provider;
				}
			}
		}
		// If the old selection is gone, the first account becomes selected; an empty list clears
		// the selection.
		if (!selectionFound)
		{
			if (providers.Length > 0)
			{
				SelectedProvider = providers[0];
			}
			else
			{
				SelectedProvider = null;
			}
		}
		if (HasSelectedProvider)
		{
			// The header carries the selected name, escaped for XML. Each account's XML comes from
			// ToXml, and a fixed footer closes the document.
			builder.Insert(0, string.Format(StringTable.Get(39240), SecurityElement.Escape(SelectedProvider.AccountName)));
		}
		else
		{
			builder.Insert(0, StringTable.Get(39255));
		}
		builder.Append(StringTable.Get(39276));
		// The temp file is written first, then copied over the main file with overwrite allowed.
		File.WriteAllText(TempFilePath, builder.ToString());
		File.Copy(TempFilePath, ConfigFilePath, true);
	}

	public static void AddProvider(ClientConfig provider)
	{
		lock (providersLock)
		{
			// If the list was never loaded, it starts empty here. After that, Providers no longer
			// reads the file, because the list is non-null.
			if (providerList == null)
			{
				providerList = new List<ClientConfig>();
			}
			providerList.Add(provider);
		}
		// The whole list is saved after every addition.
		SaveCurrentProviders();
	}

	public static void SaveCurrentProviders()
	{
		SaveProviders(Providers);
	}
}
