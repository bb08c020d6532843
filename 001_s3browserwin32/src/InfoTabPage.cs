/*
 * Shows a two-column property list for whatever the application context currently points at: the
 * endpoint itself, one selected item shown as a folder or an object, or a summary of several
 * selected items. The public entry points pick the view, record the target in SelectedPath and
 * SelectedRecord, stop pending pool work and fill rows with placeholder values. They then queue
 * asynchronous operations on a lazily built WorkerPool. Each completion handler moves itself onto
 * the UI thread and overwrites its own rows by key through UpdateRows. Link labels tied to some
 * rows open dialogs or flip stored entries, and then reload that row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using s3browser_win32.Properties;

public class InfoTabPage : TabPage
{
	/// <summary>
	/// Rows are identified by the text in their first column, so every row key string must be
	/// distinct, and the dictionaries built below must use exactly the same strings for UpdateRows
	/// to find existing rows.
	/// </summary>
	private BufferedListView listView;
	/// <summary>
	/// Each link is built with the same key string as a row in the list, and its Caption and Detail
	/// are filled by the matching load handler.
	/// </summary>
	private ListViewLinkLabel settingsLink;
	private ListViewLinkLabel modeLink;
	private ListViewLinkLabel valueSetLink;
	private ListViewLinkLabel primaryLink;
	private ListViewLinkLabel secondaryLink;
	private ListViewLinkLabel toggleLink;
	/// <summary>
	/// Row keys shared by the link labels and the dictionaries; they are read once in the static
	/// constructor so that both sides compare equal strings.
	/// </summary>
	private static readonly string settingsKey;
	private static readonly string modeKey;
	private static readonly string valueSetKey;
	private static readonly string primaryKey;
	private static readonly string secondaryKey;
	private static readonly string toggleKey;
	/// <summary>
	/// The target currently displayed; RefreshView and SyncView compare against these to skip
	/// reloading the same target, and a null pair forces the next refresh through.
	/// </summary>
	public string SelectedPath;
	public FileItem SelectedRecord;
	private TabControl tabControl;
	/// <summary>
	/// Tab that was active when ActivateWith was called; pressing Backspace in the list returns to
	/// it.
	/// </summary>
	private TabPage returnTab;
	private WorkerPool pool;
	/// <summary>
	/// Created on first use, so a page that is never shown never builds a pool; every load in this
	/// class goes through this one instance.
	/// </summary>
	private WorkerPool Pool
	{
		get
		{
			if (this.pool == null)
			{
				this.pool = new WorkerPool(1);
			}
			return this.pool;
		}
	}
	private LogToolStrip logStrip = new LogToolStrip();
	public InfoTabPage(TabControl tabControl)
	{
		this.tabControl = tabControl;
		// The handler runs on every tab change of the control, not just changes to this page;
		// SyncView and RefreshView return early unless this page is the selected tab.
		this.tabControl.SelectedIndexChanged += new EventHandler(this.OnTabChanged);
		this.AutoScroll = true;
		this.InitializeComponents();
		this.Text = StringTable.Get(12738);
		this.Padding = new Padding(3);
	}
	public void Deactivate()
	{
		// Clearing both fields first defeats the "already showing this endpoint" check in
		// RefreshView, so the endpoint view is rebuilt even if it was shown before.
		if (this.Parent != null)
		{
			this.SelectedPath = null;
			this.SelectedRecord = null;
			(this.Parent as TabControl).SelectedTab = this;
			this.RefreshView();
		}
	}
	/// <summary>
	/// Rebuilds the endpoint view only when this page is the visible tab and an endpoint URL is
	/// set. A call for the endpoint already on screen with no record selected returns at once. Any
	/// other state replaces the target, logs it, stops outstanding pool work and starts the
	/// endpoint loads.
	/// </summary>
	public void RefreshView()
	{
		if (this.Parent != null)
		{
			if (this != (this.Parent as TabControl).SelectedTab)
			{
				return;
			}
			if (string.IsNullOrEmpty(ApiContext.EndpointUrl))
			{
				return;
			}
			// The early exit applies only when the endpoint view is already showing (record null);
			// if a record was shown for the same endpoint, the page falls through and switches
			// back to the endpoint view.
			if (ApiContext.EndpointUrl == this.SelectedPath)
			{
				if (null == this.SelectedRecord)
				{
					return;
				}
			}
			this.SelectedPath = ApiContext.EndpointUrl;
			this.SelectedRecord = null;
			this.logStrip.AddItem(this.SelectedPath, null);
			// Work queued for the previous target is stopped before new work is queued, so it does
			// not compete with the loads for the new target.
			if (!this.Pool.IsIdle)
			{
				this.Pool.StopAll();
			}
			this.ClearLinks();
			this.ShowBucketInfo(ApiContext.Config);
		}
	}
	/// <summary>
	/// Like Deactivate, but ends in SyncView, so a current selection is shown instead of always
	/// falling back to the endpoint view.
	/// </summary>
	public void Dismiss()
	{
		if (this.Parent != null)
		{
			this.SelectedPath = null;
			this.SelectedRecord = null;
			(this.Parent as TabControl).SelectedTab = this;
			this.SyncView();
		}
	}
	/// <summary>
	/// Chooses the view from the selection: no selection falls back to RefreshView, several
	/// selections give a summary, and a single item shows folder or object details based on
	/// HasSuffix. Reselecting the same single item on the same endpoint does nothing.
	/// </summary>
	public void SyncView()
	{
		if (this.Parent != null)
		{
			if (this != (this.Parent as TabControl).SelectedTab)
			{
				return;
			}
			if (!ApiContext.HasSelection)
			{
				this.RefreshView();
				return;
			}
			this.ClearLinks();
			if (ApiContext.HasMultipleSelections)
			{
				// The summary is not tied to one record, so the fields are cleared; the next
				// single selection therefore never matches and always reloads.
				this.SelectedPath = null;
				this.SelectedRecord = null;
				this.logStrip.AddItems(ApiContext.EndpointUrl, ApiContext.SelectedServers);
				if (!this.Pool.IsIdle)
				{
					this.Pool.StopAll();
				}
				this.ShowSelectionSummary(ApiContext.SelectedServers);
				return;
			}
			// Reference comparison on the record: a new FileItem instance for the same name still
			// counts as a change and triggers a reload.
			if (ApiContext.EndpointUrl == this.SelectedPath && ApiContext.FirstSelected == this.SelectedRecord)
			{
				return;
			}
			this.SelectedPath = ApiContext.EndpointUrl;
			this.SelectedRecord = ApiContext.FirstSelected;
			this.logStrip.AddItem(this.SelectedPath, this.SelectedRecord);
			if (!this.Pool.IsIdle)
			{
				this.Pool.StopAll();
			}
			if (ApiContext.FirstSelected.HasSuffix)
			{
				this.ShowFolderInfo(this.SelectedPath, this.SelectedRecord);
			}
			else
			{
				this.ShowObjectInfo(this.SelectedPath, this.SelectedRecord);
			}
		}
	}
	/// <summary>
	/// Shows object details for a given record regardless of the current selection and of whether
	/// this tab was already visible, and stores the calling tab so Backspace can return to it.
	/// Unlike SyncView, it has no same-target early exit.
	/// </summary>
	public void ActivateWith(FileItem record, TabPage self)
	{
		if (this.Parent != null)
		{
			(this.Parent as TabControl).SelectedTab = this;
			this.ClearLinks();
			this.SelectedPath = ApiContext.EndpointUrl;
			this.SelectedRecord = record;
			this.returnTab = self;
			this.logStrip.AddItem(this.SelectedPath, this.SelectedRecord);
			if (!this.Pool.IsIdle)
			{
				this.Pool.StopAll();
			}
			this.ShowObjectInfo(this.SelectedPath, this.SelectedRecord);
		}
	}
	/// <summary>
	/// Aggregates over items without HasSuffix only; items with it are skipped entirely. Example:
	/// three items where one has the suffix and the others have sizes 100 and 250 give count 2 and
	/// size 350. Types, owner fields and kinds are gathered as distinct values and joined into one
	/// cell each.
	/// </summary>
	private void ShowSelectionSummary(FileItem[] items)
	{
		this.listView.Items.Clear();
		long count = 0L;
		long size = 0L;
		// Both bounds start at opposite extremes so the first counted item sets both; with no
		// counted items the range shows DateTime.MaxValue as the start and DateTime.MinValue as
		// the end.
		DateTime dateTime = DateTime.MinValue;
		DateTime maxValue = DateTime.MaxValue;
		List<string> types = new List<string>();
		List<string> ownerIds = new List<string>();
		List<string> ownerNames = new List<string>();
		List<string> classes = new List<string>();
		for (int i = 0; i < items.Length; i++)
		{
			FileItem item = items[i];
			if (!item.HasSuffix)
			{
				count += 1L;
				size += item.Size;
				this.AddDistinct(TranslationCache.Resolve(item.Name), ref types);
				// maxValue ends up holding the earliest modification time and dateTime the latest;
				// they are passed to the format in that order as start and end of the range.
				if (item.Modified < maxValue)
				{
					maxValue = item.Modified;
				}
				if (item.Modified > dateTime)
				{
					dateTime = item.Modified;
				}
				// Items without Detail contribute the same fallback string, so it appears only
				// once in the joined result no matter how many items lack details.
				this.AddDistinct((item.Detail != null) ? item.Detail.XsiType : StringTable.Get(52088), ref ownerIds);
				this.AddDistinct((item.Detail != null) ? item.Detail.Identifier : StringTable.Get(52088), ref ownerNames);
				this.AddDistinct(StatusCodes.GetStatusName(item.Kind), ref classes);
			}
		}
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add(StringTable.Get(17081), count.ToString());
		// The row shows ApiKey when one is set, and otherwise falls back to the endpoint URL.
		dictionary.Add(StringTable.Get(36482), string.IsNullOrEmpty(ApiContext.ApiKey) ? ApiContext.EndpointUrl : ApiContext.ApiKey);
		dictionary.Add(StringTable.Get(39476), this.JoinValues(types.ToArray()));
		dictionary.Add(StringTable.Get(15837), ByteSizeFormatter.FormatByteSize(size, true));
		dictionary.Add(StringTable.Get(17091), string.Format(StringTable.Get(60555), maxValue, dateTime));
		dictionary.Add(StringTable.Get(17112), this.JoinValues(ownerIds.ToArray()));
		dictionary.Add(StringTable.Get(17070), this.JoinValues(ownerNames.ToArray()));
		dictionary.Add(StringTable.Get(15803), this.JoinValues(classes.ToArray()));
		this.listView.Items.Clear();
		this.UpdateRows(dictionary);
	}
	/// <summary>
	/// Keeps first-seen order and drops repeats with a linear Contains check, which is quadratic in
	/// the number of distinct values.
	/// </summary>
	private void AddDistinct(string value, ref List<string> list)
	{
		if (!list.Contains(value))
		{
			list.Add(value);
		}
	}
	/// <summary>
	/// Appends each value followed by the separator string, then trims whitespace and then ';'
	/// characters from both ends of the whole result. An empty array yields an empty string.
	/// </summary>
	private string JoinValues(string[] array)
	{
		string text = string.Empty;
		for (int i = 0; i < array.Length; i++)
		{
			string text2 = array[i];
			text = text + text2 + StringTable.Get(17137);
		}
		string text3 = text.Trim();
		char[] array2 = new char[1];
		array2[0] = ';';
		return text3.Trim(array2);
	}
	/// <summary>
	/// Fills the object rows that can be known from the record at once, puts placeholders in the
	/// three rows that come from fetched headers, then queues a HeaderFetchTask whose completion
	/// overwrites those three rows.
	/// </summary>
	private void ShowObjectInfo(string path, FileItem item)
	{
		this.listView.Items.Clear();
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add(StringTable.Get(36022), item.Name);
		dictionary.Add(StringTable.Get(23742), item.Name);
		dictionary.Add(StringTable.Get(53090), item.Modified.ToString());
		dictionary.Add(StringTable.Get(17112), (item.Detail == null) ? StringTable.Get(52088) : item.Detail.XsiType);
		dictionary.Add(StringTable.Get(17070), (item.Detail == null) ? StringTable.Get(52088) : item.Detail.Identifier);
		dictionary.Add(StringTable.Get(15837), ByteSizeFormatter.FormatByteSize(item.Size, true));
		dictionary.Add(StringTable.Get(15803), StatusCodes.GetStatusName(item.Kind));
		dictionary.Add(StringTable.Get(17665), StringTable.Get(61846));
		dictionary.Add(StringTable.Get(17131), StringTable.Get(61846));
		dictionary.Add(StringTable.Get(17138), StringTable.Get(61846));
		// The row is added only when the record carries a code, so objects without one show no
		// such row at all.
		if (!string.IsNullOrEmpty(item.Code))
		{
			dictionary.Add(StringTable.Get(17727), item.Code);
		}
		this.listView.Items.Clear();
		this.UpdateRows(dictionary);
		HeaderFetchTask task = new HeaderFetchTask(path, item);
		task.Completed += new AsyncOperation.OperationHandler(this.OnHeadersLoaded);
		this.Pool.Enqueue(task);
	}
	/// <summary>
	/// Completion handler for the header fetch. It is ignored once several items are selected, so a
	/// late result cannot write object rows into the selection summary. In the state 7 branch each
	/// header is matched by name to set three flags and possibly a status row; in any other state
	/// all three rows show the error message.
	/// </summary>
	private void OnHeadersLoaded(AsyncOperation operation)
	{
		if (ApiContext.HasMultipleSelections)
		{
			return;
		}
		// Completion may arrive on a worker thread; the handler re-posts itself to the list view's
		// UI thread and returns, so the body below only ever runs on that thread. The same pattern
		// opens every completion handler in this class.
		if (this.listView.InvokeRequired)
		{
			this.listView.BeginInvoke(new AsyncOperation.OperationHandler(this.OnHeadersLoaded), new object[]
			{
				operation
			});
			return;
		}
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		if (7 == operation.State)
		{
			HeaderFetchTask task = (HeaderFetchTask)operation;
			// All three values start at the same default and change only when a matching header is
			// found, so a missing header leaves its row at the default.
			string text = StringTable.Get(2405);
			string text2 = StringTable.Get(2405);
			string text3 = StringTable.Get(2405);
			BucketItem[] headers = task.HeaderArray;
			for (int i = 0; i < headers.Length; i++)
			{
				BucketItem header = headers[i];
				if (StringTable.Get(35939) == header.Name)
				{
					text = StringTable.Get(53286);
				}
				if (BucketItem.DefaultSeparator == header.Name)
				{
					// The first and third characters of this header's Title drive two separate
					// flags, text2 and text3. Note that text3 goes to the 17131 row and text2 to
					// the 17138 row.
					if ('1' == header.Title[0])
					{
						text2 = StringTable.Get(53286);
					}
					if ('1' == header.Title[2])
					{
						text3 = StringTable.Get(53286);
					}
				}
				if (StringTable.Get(33066) == header.Name)
				{
					if (!string.IsNullOrEmpty(header.Title))
					{
						if (header.Title.StartsWith(StringTable.Get(17696)))
						{
							dictionary.Add(StringTable.Get(15803), StringTable.Get(17753));
						}
						if (header.Title.StartsWith(StringTable.Get(17787)))
						{
							// The start index is advanced 13 characters past the start of the
							// match before searching for the closing string. The text between the
							// two positions is parsed with DateTime.Parse and shown through a
							// format string.
							int num = header.Title.IndexOf(StringTable.Get(17811));
							if (num >= 0)
							{
								num += 13;
								int num2 = header.Title.IndexOf(StringTable.Get(17793), num);
								if (num2 >= 0)
								{
									string text4 = header.Title.Substring(num, num2 - num);
									dictionary.Add(StringTable.Get(15803), string.Format(StringTable.Get(17795), DateTime.Parse(text4)));
								}
							}
						}
					}
				}
			}
			dictionary.Add(StringTable.Get(17665), text);
			dictionary.Add(StringTable.Get(17131), text3);
			dictionary.Add(StringTable.Get(17138), text2);
		}
		else
		{
			dictionary.Add(StringTable.Get(17665), StringTable.Get(17830) + operation.ErrorMessage);
			dictionary.Add(StringTable.Get(17131), StringTable.Get(17830) + operation.ErrorMessage);
			dictionary.Add(StringTable.Get(17138), StringTable.Get(17830) + operation.ErrorMessage);
		}
		this.UpdateRows(dictionary);
	}
	/// <summary>
	/// Shows the folder name and four placeholder count rows, then crawls the folder.
	/// OnFolderStatsLoaded overwrites those four rows when the crawl ends.
	/// </summary>
	private void ShowFolderInfo(string path, FileItem item)
	{
		this.listView.Items.Clear();
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add(StringTable.Get(17895), item.Name);
		dictionary.Add(StringTable.Get(17905), StringTable.Get(17887));
		dictionary.Add(StringTable.Get(17869), StringTable.Get(17887));
		dictionary.Add(StringTable.Get(17833), StringTable.Get(17887));
		dictionary.Add(StringTable.Get(17899), StringTable.Get(17887));
		this.UpdateRows(dictionary);
		XmlPageCrawler crawler = new XmlPageCrawler(path, item.Name, null, 0, 0, null);
		crawler.Completed += new AsyncOperation.OperationHandler(this.OnFolderStatsLoaded);
		this.Pool.Enqueue(crawler);
	}
	/// <summary>
	/// Builds the full endpoint view. It adds placeholder rows for every value loaded later, sets
	/// the two store link captions synchronously from local stores, and then queues seven
	/// independent loads whose handlers fill their own rows as they complete, in whatever order
	/// they finish.
	/// </summary>
	private void ShowBucketInfo(Credential credential)
	{
		this.listView.Items.Clear();
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add(StringTable.Get(17070), StringTable.Get(61846));
		dictionary.Add(StringTable.Get(17112), StringTable.Get(61846));
		dictionary.Add(StringTable.Get(39502), StringTable.Get(61846));
		dictionary.Add(StringTable.Get(17436), StringTable.Get(61846));
		dictionary.Add(StringTable.Get(36482), StringTable.Get(61846));
		dictionary.Add(settingsKey, StringTable.Get(61846));
		dictionary.Add(modeKey, StringTable.Get(61846));
		dictionary.Add(valueSetKey, StringTable.Get(61846));
		dictionary.Add(StringTable.Get(17905), StringTable.Get(17887));
		dictionary.Add(StringTable.Get(17869), StringTable.Get(17887));
		dictionary.Add(StringTable.Get(17833), StringTable.Get(17887));
		dictionary.Add(StringTable.Get(17899), StringTable.Get(17887));
		// These two rows get empty values because their content is shown through primaryLink and
		// secondaryLink, which are set right after UpdateRows creates the rows.
		dictionary.Add(primaryKey, "");
		dictionary.Add(secondaryKey, "");
		dictionary.Add(toggleKey, StringTable.Get(61846));
		this.UpdateRows(dictionary);
		this.primaryLink.Caption = (PrimaryStore.PrimaryInstance.HasEntry(this.SelectedPath) ? StringTable.Get(34607) : StringTable.Get(34596));
		this.secondaryLink.Caption = (SecondaryStore.SecondaryInstance.HasEntry(this.SelectedPath) ? StringTable.Get(34607) : StringTable.Get(34596));
		FeedDownloadTask task = new FeedDownloadTask();
		// The credential travels with the task so OnOwnerLoaded can pick the entry whose name
		// matches credential.UserName.
		task.UserState = credential;
		task.Completed += new AsyncOperation.OperationHandler(this.OnOwnerLoaded);
		this.Pool.Enqueue(task);
		this.LoadLocation(credential.UserName);
		this.LoadSettings(credential.UserName);
		this.LoadMode(credential.UserName);
		this.LoadValueSet(credential.UserName);
		this.LoadToggle(credential.UserName);
		this.LoadFolderStats(credential.UserName);
	}
	/// <summary>
	/// In the state 7 branch, the downloaded items are searched for an entry named like the
	/// credential's user name, and the owner and creation rows are filled from it. If none matches
	/// and the selected account contains that name, a fixed fallback string is used. Otherwise the
	/// dictionary stays empty and the placeholders remain.
	/// </summary>
	private void OnOwnerLoaded(AsyncOperation operation)
	{
		if (this.listView.InvokeRequired)
		{
			this.listView.BeginInvoke(new AsyncOperation.OperationHandler(this.OnOwnerLoaded), new object[]
			{
				operation
			});
			return;
		}
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		if (7 == operation.State)
		{
			Credential credential = (Credential)operation.UserState;
			FeedDownloadTask task = operation as FeedDownloadTask;
			RequestContext[] items = task.Items;
			for (int i = 0; i < items.Length; i++)
			{
				RequestContext context = items[i];
				if (credential.UserName == context.Name)
				{
					dictionary.Add(StringTable.Get(17070), task.Channel.Identifier);
					dictionary.Add(StringTable.Get(17112), task.Channel.XsiType);
					dictionary.Add(StringTable.Get(39502), context.Name);
					dictionary.Add(StringTable.Get(17436), context.Timestamp.ToString());
					// The owner found in the listing is shown; the header rows below are not put
					// over it.
					this.UpdateRows(dictionary);
					return;
				}
			}
			if (AccountManager.SelectedAccount.ContainsHeader(credential.UserName))
			{
				dictionary.Add(StringTable.Get(17070), StringTable.Get(17410));
				dictionary.Add(StringTable.Get(17112), StringTable.Get(17410));
				dictionary.Add(StringTable.Get(39502), credential.ToString());
				dictionary.Add(StringTable.Get(17436), StringTable.Get(17410));
			}
		}
		else
		{
			dictionary.Add(StringTable.Get(17070), StringTable.Get(17830) + operation.ErrorMessage);
			dictionary.Add(StringTable.Get(17112), StringTable.Get(17830) + operation.ErrorMessage);
			dictionary.Add(StringTable.Get(39502), StringTable.Get(17830) + operation.ErrorMessage);
			dictionary.Add(StringTable.Get(17436), StringTable.Get(17830) + operation.ErrorMessage);
		}
		this.UpdateRows(dictionary);
	}
	private void LoadLocation(string name)
	{
		PathMessage message = new PathMessage(name);
		message.Completed += new AsyncOperation.OperationHandler(this.OnLocationLoaded);
		this.Pool.Enqueue(message);
	}
	/// <summary>
	/// On success the location row shows the region name resolved by the selected account followed
	/// by the raw location value; on failure it shows the error message.
	/// </summary>
	private void OnLocationLoaded(AsyncOperation operation)
	{
		if (this.listView.InvokeRequired)
		{
			this.listView.BeginInvoke(new AsyncOperation.OperationHandler(this.OnLocationLoaded), new object[]
			{
				operation
			});
			return;
		}
		PathMessage message = (PathMessage)operation;
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		if (7 == message.State)
		{
			dictionary.Add(StringTable.Get(36482), string.Format(StringTable.Get(44758), AccountManager.SelectedAccount.GetRegionName(message.Location), message.Location));
		}
		else
		{
			dictionary.Add(StringTable.Get(36482), StringTable.Get(17830) + operation.ErrorMessage);
		}
		this.UpdateRows(dictionary);
	}
	private void LoadSettings(string name)
	{
		LoadRequest request = new LoadRequest(name);
		request.Completed += new AsyncOperation.OperationHandler(this.OnSettingsLoaded);
		this.Pool.Enqueue(request);
	}
	/// <summary>
	/// On success the row text is cleared and the information moves into settingsLink: Caption
	/// gives one of two strings depending on IsValid, and Detail shows label and address only when
	/// valid. Settings is read before the state check, so on failure it is fetched but not used.
	/// </summary>
	private void OnSettingsLoaded(AsyncOperation operation)
	{
		if (this.listView.InvokeRequired)
		{
			this.listView.BeginInvoke(new AsyncOperation.OperationHandler(this.OnSettingsLoaded), new object[]
			{
				operation
			});
			return;
		}
		AccountSettings settings = (operation as LoadRequest).Settings;
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		if (7 == operation.State)
		{
			dictionary.Add(settingsKey, "");
			this.UpdateRows(dictionary);
			this.settingsLink.Caption = (settings.IsValid ? StringTable.Get(34607) : StringTable.Get(34596));
			this.settingsLink.Detail = (settings.IsValid ? string.Format(StringTable.Get(17493), settings.Label, settings.Address) : string.Empty);
		}
		else
		{
			dictionary.Add(settingsKey, StringTable.Get(17830) + operation.ErrorMessage);
			this.UpdateRows(dictionary);
		}
	}
	private void LoadMode(string name)
	{
		DownloadTask task = new DownloadTask(name);
		task.Completed += new AsyncOperation.OperationHandler(this.OnModeLoaded);
		this.Pool.Enqueue(task);
	}
	private void OnModeLoaded(AsyncOperation operation)
	{
		if (this.listView.InvokeRequired)
		{
			this.listView.BeginInvoke(new AsyncOperation.OperationHandler(this.OnModeLoaded), new object[]
			{
				operation
			});
			return;
		}
		ModeSetting setting = (operation as DownloadTask).Result;
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		if (7 == operation.State)
		{
			dictionary.Add(modeKey, "");
			this.UpdateRows(dictionary);
			// The caption reflects IsModeZero, and Detail is filled only in that case, with Flag
			// chosen between the same two strings.
			this.modeLink.Caption = (setting.IsModeZero ? StringTable.Get(34607) : StringTable.Get(34596));
			this.modeLink.Detail = (setting.IsModeZero ? string.Format(StringTable.Get(17474), setting.Flag ? StringTable.Get(34607) : StringTable.Get(34596)) : string.Empty);
		}
		else
		{
			dictionary.Add(modeKey, StringTable.Get(17830) + operation.ErrorMessage);
			this.UpdateRows(dictionary);
		}
	}
	private void LoadValueSet(string name)
	{
		ValueSetFetchTask task = new ValueSetFetchTask(name);
		task.Completed += new AsyncOperation.OperationHandler(this.OnValueSetLoaded);
		this.Pool.Enqueue(task);
	}
	private void OnValueSetLoaded(AsyncOperation operation)
	{
		if (this.listView.InvokeRequired)
		{
			this.listView.BeginInvoke(new AsyncOperation.OperationHandler(this.OnValueSetLoaded), new object[]
			{
				operation
			});
			return;
		}
		ValueSet values = (operation as ValueSetFetchTask).Values;
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		if (7 == operation.State)
		{
			dictionary.Add(valueSetKey, "");
			this.UpdateRows(dictionary);
			// Detail names the local and location names only when HasItems is true; otherwise it
			// is emptied so no stale text from an earlier load remains.
			this.valueSetLink.Caption = (values.HasItems ? StringTable.Get(34607) : StringTable.Get(34596));
			this.valueSetLink.Detail = (values.HasItems ? string.Format(StringTable.Get(17533), values.LocalName, values.LocationName) : string.Empty);
		}
		else
		{
			dictionary.Add(valueSetKey, StringTable.Get(17830) + operation.ErrorMessage);
			this.UpdateRows(dictionary);
		}
	}
	private void LoadToggle(string name)
	{
		SettingFetchTask task = new SettingFetchTask(name);
		task.Completed += new AsyncOperation.OperationHandler(this.OnToggleLoaded);
		this.Pool.Enqueue(task);
	}
	private void OnToggleLoaded(AsyncOperation operation)
	{
		if (this.listView.InvokeRequired)
		{
			this.listView.BeginInvoke(new AsyncOperation.OperationHandler(this.OnToggleLoaded), new object[]
			{
				operation
			});
			return;
		}
		SettingFetchTask task = (SettingFetchTask)operation;
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		if (7 == task.State)
		{
			dictionary.Add(toggleKey, "");
			this.UpdateRows(dictionary);
			// Only a setting value of exactly 1 counts as enabled; any other value, including 0,
			// shows the other caption.
			bool enabled = 1 == task.Setting.Value;
			this.toggleLink.Caption = (enabled ? StringTable.Get(34607) : StringTable.Get(34596));
		}
		else
		{
			dictionary.Add(toggleKey, StringTable.Get(17830) + operation.ErrorMessage);
			this.UpdateRows(dictionary);
		}
	}
	/// <summary>
	/// Crawls with only a name and no prefix. This is the endpoint-level counterpart of the crawl
	/// in ShowFolderInfo, and both share OnFolderStatsLoaded.
	/// </summary>
	private void LoadFolderStats(string name)
	{
		XmlPageCrawler crawler = new XmlPageCrawler(name, null, null, 0, 0, null);
		crawler.Completed += new AsyncOperation.OperationHandler(this.OnFolderStatsLoaded);
		this.Pool.Enqueue(crawler);
	}
	/// <summary>
	/// Handles three outcomes: state 4 puts one fixed string in all four count rows, any state
	/// other than 4 or 7 shows the error, and state 7 counts the crawled children. The rows are
	/// found by their text and edited in place, so this handler never creates rows that the caller
	/// did not pre-fill.
	/// </summary>
	private void OnFolderStatsLoaded(AsyncOperation operation)
	{
		if (this.listView.InvokeRequired)
		{
			this.listView.BeginInvoke(new AsyncOperation.OperationHandler(this.OnFolderStatsLoaded), new object[]
			{
				operation
			});
			return;
		}
		Dictionary<string, string> dictionary;
		if (4 == operation.State)
		{
			dictionary = new Dictionary<string, string>();
			dictionary.Add(StringTable.Get(17905), StringTable.Get(17560));
			dictionary.Add(StringTable.Get(17869), StringTable.Get(17560));
			dictionary.Add(StringTable.Get(17833), StringTable.Get(17560));
			dictionary.Add(StringTable.Get(17899), StringTable.Get(17560));
			this.UpdateRows(dictionary);
			return;
		}
		if (7 != operation.State)
		{
			dictionary = new Dictionary<string, string>();
			dictionary.Add(StringTable.Get(17905), StringTable.Get(17830) + operation.ErrorMessage);
			dictionary.Add(StringTable.Get(17869), StringTable.Get(17830) + operation.ErrorMessage);
			dictionary.Add(StringTable.Get(17833), StringTable.Get(17830) + operation.ErrorMessage);
			dictionary.Add(StringTable.Get(17899), StringTable.Get(17830) + operation.ErrorMessage);
			this.UpdateRows(dictionary);
			return;
		}
		XmlPageCrawler crawler = (XmlPageCrawler)operation;
		if (crawler == null || crawler.Pages == null)
		{
			return;
		}
		long files = 0L;
		long folders = 0L;
		long size = 0L;
		ItemRecord[] pages = crawler.Pages;
		for (int i = 0; i < pages.Length; i++)
		{
			ItemRecord record = pages[i];
			FileItem[] children = record.Children;
			for (int j = 0; j < children.Length; j++)
			{
				FileItem item = children[j];
				// A child whose name equals its page's path is the listed prefix itself and is
				// skipped. Example: a page with children equal to its path, one plain item of size
				// 10 and one suffixed item of size 0 gives files 1, folders 1, total 2, size 10.
				if (record.Path != item.Name)
				{
					if (item.HasSuffix)
					{
						folders += 1L;
					}
					else
					{
						files += 1L;
					}
					size += item.Size;
				}
			}
		}
		long total = files + folders;
		ListViewItem totalItem = null;
		ListViewItem filesItem = null;
		ListViewItem foldersItem = null;
		ListViewItem sizeItem = null;
		foreach (ListViewItem listViewItem in this.listView.Items)
		{
			if (StringTable.Get(17905) == listViewItem.Text)
			{
				totalItem = listViewItem;
			}
			if (StringTable.Get(17869) == listViewItem.Text)
			{
				filesItem = listViewItem;
			}
			if (StringTable.Get(17833) == listViewItem.Text)
			{
				foldersItem = listViewItem;
			}
			if (StringTable.Get(17899) == listViewItem.Text)
			{
				sizeItem = listViewItem;
			}
		}
		if (totalItem != null)
		{
			totalItem.SubItems[1].Text = total.ToString();
		}
		if (filesItem != null)
		{
			filesItem.SubItems[1].Text = files.ToString();
		}
		if (foldersItem != null)
		{
			foldersItem.SubItems[1].Text = folders.ToString();
		}
		if (sizeItem != null)
		{
			sizeItem.SubItems[1].Text = ByteSizeFormatter.FormatByteSize(size, true);
		}
	}
	/// <summary>
	/// The order matters: the links and the context menu both attach to listView, so it must exist
	/// before they are created.
	/// </summary>
	private void InitializeComponents()
	{
		this.CreateListView();
		this.AddLogStrip();
		this.CreateLinks();
		this.CreateContextMenu();
	}
	private void AddLogStrip()
	{
		this.Controls.Add(this.logStrip);
	}
	private void CreateListView()
	{
		this.listView = new BufferedListView();
		this.listView.Sorting = SortOrder.None;
		ColumnHeader columnHeader = new ColumnHeader();
		columnHeader.Name = StringTable.Get(17596);
		columnHeader.Text = StringTable.Get(17583);
		columnHeader.Width = 200;
		this.listView.Columns.Add(columnHeader);
		ColumnHeader columnHeader2 = new ColumnHeader();
		columnHeader2.Name = StringTable.Get(17539);
		columnHeader2.Text = StringTable.Get(3287);
		columnHeader2.Width = 350;
		this.listView.Columns.Add(columnHeader2);
		this.listView.View = View.Details;
		this.listView.AutoArrange = false;
		this.listView.ShowItemToolTips = true;
		this.listView.SmallImageList = new ImageList();
		this.listView.SmallImageList.TransparentColor = Color.Transparent;
		this.listView.SmallImageList.ColorDepth = ColorDepth.Depth8Bit;
		// In Details view the small image list height sets the row height, so rows become 24
		// pixels tall while the 1-pixel width adds almost no indent.
		this.listView.SmallImageList.ImageSize = new Size(1, 24);
		this.listView.GridLines = true;
		this.listView.HideSelection = false;
		this.listView.FullRowSelect = true;
		this.listView.UseCompatibleStateImageBehavior = false;
		this.listView.Dock = DockStyle.Fill;
		this.listView.KeyUp += new KeyEventHandler(this.OnListKeyUp);
		this.Controls.Add(this.listView);
	}
	private void CreateLinks()
	{
		this.settingsLink = new ListViewLinkLabel(this.listView, settingsKey);
		this.settingsLink.Click += new EventHandler(this.OnSettingsLinkClick);
		this.modeLink = new ListViewLinkLabel(this.listView, modeKey);
		this.modeLink.Click += new EventHandler(this.OnModeLinkClick);
		this.valueSetLink = new ListViewLinkLabel(this.listView, valueSetKey);
		this.valueSetLink.Click += new EventHandler(this.OnValueSetLinkClick);
		this.primaryLink = new ListViewLinkLabel(this.listView, primaryKey);
		this.primaryLink.Click += new EventHandler(this.OnPrimaryLinkClick);
		this.secondaryLink = new ListViewLinkLabel(this.listView, secondaryKey);
		this.secondaryLink.Click += new EventHandler(this.OnSecondaryLinkClick);
		this.toggleLink = new ListViewLinkLabel(this.listView, toggleKey);
		ToolTip toolTip = new ToolTip();
		toolTip.SetToolTip(this.toggleLink, StringTable.Get(17622));
		this.toggleLink.Click += new EventHandler(this.OnToggleLinkClick);
	}
	private void CreateContextMenu()
	{
		this.listView.ContextMenuStrip = new ContextMenuStrip();
		ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem();
		this.listView.ContextMenuStrip.Items.Add(toolStripMenuItem);
		toolStripMenuItem.Click += new EventHandler(this.OnCopyClick);
		toolStripMenuItem.Image = Resources.Image64;
		toolStripMenuItem.ShortcutKeys = Keys.C | Keys.Control;
		this.listView.ContextMenuStrip.Opened += new EventHandler(this.OnContextMenuOpened);
		toolStripMenuItem.Text = StringTable.Get(20457);
	}
	/// <summary>
	/// Merges a key/value dictionary into the list: a row whose first column matches a key gets its
	/// second column replaced, and unknown keys become new rows appended in a single batch.
	/// Painting is suspended between BeginUpdate and EndUpdate, so the whole merge appears at once.
	/// </summary>
	private void UpdateRows(Dictionary<string, string> dictionary)
	{
		List<ListViewItem> list = new List<ListViewItem>();
		this.listView.BeginUpdate();
		foreach (string text in dictionary.Keys)
		{
			ListViewItem listViewItem = LayoutForm.FindListViewItem(text, this.listView, 0);
			if (listViewItem != null)
			{
				listViewItem.SubItems[1].Text = dictionary[text];
			}
			else
			{
				ListViewItem listViewItem2 = new ListViewItem(text);
				listViewItem2.SubItems.Add(dictionary[text]);
				list.Add(listViewItem2);
			}
		}
		if (list.Count > 0)
		{
			this.listView.AddItems(list.ToArray());
		}
		this.listView.EndUpdate();
	}
	/// <summary>
	/// Called before showing a new target so that link captions and details from the previous
	/// target do not stay visible while new loads are pending.
	/// </summary>
	private void ClearLinks()
	{
		this.settingsLink.Caption = null;
		this.settingsLink.Detail = null;
		this.modeLink.Caption = null;
		this.modeLink.Detail = null;
		this.valueSetLink.Caption = null;
		this.valueSetLink.Detail = null;
		this.primaryLink.Caption = null;
		this.primaryLink.Detail = null;
		this.secondaryLink.Caption = null;
		this.secondaryLink.Detail = null;
		this.toggleLink.Caption = null;
		this.toggleLink.Detail = null;
	}
	private void OnTabChanged(object sender, EventArgs e)
	{
		if (ApiContext.HasSelection)
		{
			this.SyncView();
		}
		else
		{
			this.RefreshView();
		}
	}
	/// <summary>
	/// Only Backspace acts here, and only after ActivateWith has recorded a tab to return to.
	/// </summary>
	private void OnListKeyUp(object sender, KeyEventArgs e)
	{
		if (Keys.Back != e.KeyCode)
		{
			return;
		}
		if (this.returnTab != null)
		{
			this.tabControl.SelectedTab = this.returnTab;
		}
	}
	private void OnSettingsLinkClick(object sender, EventArgs e)
	{
		SelectionDialog dialog = new SelectionDialog(this.SelectedPath);
		dialog.FormClosed += new FormClosedEventHandler(this.OnSettingsDialogClosed);
		dialog.ShowOrFocus();
	}
	private void OnModeLinkClick(object sender, EventArgs e)
	{
		ConnectionDialog dialog = new ConnectionDialog(this.SelectedPath);
		dialog.FormClosed += new FormClosedEventHandler(this.OnModeDialogClosed);
		dialog.ShowOrFocus();
	}
	private void OnValueSetLinkClick(object sender, EventArgs e)
	{
		BookmarkEditorForm form = new BookmarkEditorForm(this.SelectedPath);
		form.FormClosed += new FormClosedEventHandler(this.OnValueSetDialogClosed);
		form.ShowOrFocus();
	}
	/// <summary>
	/// Flips the stored entry for the current path: an existing entry is disabled, a missing one
	/// enabled. The link text is then set to match the new state.
	/// </summary>
	private void OnPrimaryLinkClick(object sender, EventArgs e)
	{
		bool enabled = !PrimaryStore.PrimaryInstance.HasEntry(this.SelectedPath);
		PrimaryStore.PrimaryInstance.UpdateEntry(this.SelectedPath, enabled);
		this.primaryLink.Text = (enabled ? StringTable.Get(34607) : StringTable.Get(34596));
	}
	private void OnSecondaryLinkClick(object sender, EventArgs e)
	{
		bool enabled = !SecondaryStore.SecondaryInstance.HasEntry(this.SelectedPath);
		SecondaryStore.SecondaryInstance.UpdateEntry(this.SelectedPath, enabled);
		this.secondaryLink.Text = (enabled ? StringTable.Get(34607) : StringTable.Get(34596));
	}
	/// <summary>
	/// The new value is derived from the link's displayed text: if it equals the enabled string, 0
	/// is uploaded, otherwise 1. The upload runs synchronously on the UI thread through
	/// ProcessWithRetry. On success the toggle row is reloaded from the server; on failure a
	/// message box shows the error code and message.
	/// </summary>
	private void OnToggleLinkClick(object sender, EventArgs e)
	{
		bool enabled = StringTable.Get(34607) == this.toggleLink.Text;
		SettingUploadTask task = new SettingUploadTask(this.SelectedPath, new ToggleSetting((!enabled) ? 1 : 0));
		if (WorkerPool.ProcessWithRetry(task))
		{
			this.LoadToggle(this.SelectedPath);
		}
		else
		{
			MessageBox.Show(StringTable.Get(18179) + task.ErrorCode + StringTable.Get(54876) + task.ErrorMessage, AppStrings.DetailsText, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
	}
	/// <summary>
	/// After each dialog closes, only its own row is reloaded for SelectedPath, whatever the
	/// dialog's result was.
	/// </summary>
	private void OnSettingsDialogClosed(object sender, FormClosedEventArgs e)
	{
		this.LoadSettings(this.SelectedPath);
	}
	private void OnModeDialogClosed(object sender, FormClosedEventArgs e)
	{
		this.LoadMode(this.SelectedPath);
	}
	private void OnValueSetDialogClosed(object sender, FormClosedEventArgs e)
	{
		this.LoadValueSet(this.SelectedPath);
	}
	/// <summary>
	/// Each selected row is formatted from its key and value into the builder. Carriage return and
	/// line feed characters are then trimmed from both ends before copying, so the text has no
	/// trailing line break.
	/// </summary>
	private void OnCopyClick(object sender, EventArgs e)
	{
		StringBuilder stringBuilder = new StringBuilder();
		foreach (ListViewItem listViewItem in this.listView.SelectedItems)
		{
			stringBuilder.AppendFormat(StringTable.Get(33824), listViewItem.SubItems[0].Text, listViewItem.SubItems[1].Text);
		}
		string text = stringBuilder.ToString();
		char[] array = new char[2];
		array[0] = '\r';
		array[1] = '\n';
		ClipboardHelper.CopyToClipboard(text.Trim(array));
	}
	private void OnContextMenuOpened(object sender, EventArgs e)
	{
		// The copy item is enabled only while at least one row is selected.
		this.listView.ContextMenuStrip.Items[0].Enabled = this.listView.HasSelected;
	}
	/// <summary>
	/// Runs once per process before any instance exists, so every page shares the same key strings
	/// as row keys.
	/// </summary>
	static InfoTabPage()
	{
		settingsKey = StringTable.Get(18256);
		modeKey = StringTable.Get(18241);
		valueSetKey = StringTable.Get(60976);
		primaryKey = StringTable.Get(18320);
		secondaryKey = StringTable.Get(18250);
		toggleKey = StringTable.Get(18275);
	}
}
