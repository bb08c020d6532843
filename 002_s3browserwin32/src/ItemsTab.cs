/*
 * Shows, in a details list, the grouped entries for the endpoint or single item selected elsewhere
 * (read through LinkHelper), and runs copy, paste, delete, clipboard and navigation commands on
 * the selected rows. A load goes from LoadListing to a job on TaskQueue, whose two events reach
 * OnListingCompleted (running totals) and OnListingFinished (grouping and rows), each moved onto
 * the UI thread first. currentEndpoint and currentSelection record what is on screen, so
 * UpdateLocation and SyncWithTree can skip a repeat load, and setting both to null forces the next
 * one. Each group is a header row whose Tag holds its child rows, and each child's Tag holds its
 * entry; the commands and UpdateCommandStates read those Tags to classify the selection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

/// <summary>
/// Tab page listing entries for the current endpoint or selection, plus a bottom tool strip and a
/// context menu for acting on the selected rows.
/// </summary>
sealed class ItemsTab: TabPage
{
	/// <summary>
	/// The four tabs are kept so the navigation commands can send the first selected entry to them,
	/// each call passing this tab as the second argument.
	/// </summary>
	public ItemsTab
	(
		TabControl tabControl,
		PageListTab pageListTab,
		ObjectBrowserTab objectBrowserTab,
		ItemsTabPage itemsTabPage,
		FileViewTab fileViewTab
	)
	{
		// Subscribed before the page has a parent, which is fine: SyncWithTree returns at once
		// until this page is the selected tab of its TabControl.
		tabControl.SelectedIndexChanged += new EventHandler(this.OnTabControlSelectedIndexChanged);

		this.pageListTab	= pageListTab	;
		this.objectBrowserTab	= objectBrowserTab	;
		this.itemsTabPage	= itemsTabPage	;
		this.fileViewTab	= fileViewTab	;

		this.Text = "List Browser";

		this.InitializeComponents();

		this.AutoScroll = true;

		this.Padding = new Padding(3);
	}

	/// <summary>
	/// Forces a fresh root listing of LinkHelper.Endpoint and then brings this page to the front.
	/// Both fields are nulled first, so the equality checks in UpdateLocation cannot skip the load.
	/// </summary>
	public void ActivateTab()
	{
		// Without a parent there is no TabControl to select into, and the cast below would fail.
		if(this.Parent == null) return;

		this.currentEndpoint = null;
		this.currentSelection = null;
		this.UpdateLocation();

		((TabControl)this.Parent).SelectedTab = this;
	}

	/// <summary>
	/// Loads the listing for LinkHelper.Endpoint with no selection, but only when this page is the
	/// visible tab and the endpoint is non-empty.
	/// </summary>
	public void UpdateLocation()
	{
		if
		(
			this.Parent == null ||
			this != ((TabControl)this.Parent).SelectedTab
		)
		{
			return;
		}

		if(string.IsNullOrEmpty(LinkHelper.Endpoint)) return;

		// Same endpoint with currentSelection null means the root listing is already on screen, so
		// nothing is reloaded. Same endpoint with a selection shown drops through and reloads the
		// root.
		if(LinkHelper.Endpoint == this.currentEndpoint)
		{
			if(this.currentSelection == null) return;
		}

		this.currentEndpoint = LinkHelper.Endpoint;
		this.currentSelection = null;

		this.LoadListing(this.currentEndpoint, this.currentSelection);
	}

	/// <summary>
	/// Brings the list in line with LinkHelper. No selection falls back to the endpoint root,
	/// several selected items clear the list and only log them, and one item loads that item's
	/// listing unless it is already shown.
	/// </summary>
	public void SyncWithTree()
	{
		if
		(
			this.Parent == null ||
			this != ((TabControl)this.Parent).SelectedTab
		)
		{
			return;
		}

		if(!LinkHelper.HasSelection)
		{
			this.UpdateLocation();
			return;
		}

		// Several selected items are not listed. Both fields are nulled so that a later single
		// selection, even one seen before, always reloads.
		if(LinkHelper.HasMultiple)
		{
			this.currentEndpoint = null;
			this.currentSelection = null;
			this.ClearListing();
			this.logStrip.AddEntries(LinkHelper.Endpoint, LinkHelper.SelectedArray);

			return;
		}

		// Reloads only when the endpoint or the first selected id has changed since the last load.
		if(LinkHelper.Endpoint == this.currentEndpoint)
		{
			if(LinkHelper.FirstSelectedId == this.currentSelection) return;
		}

		this.currentEndpoint = LinkHelper.Endpoint;
		this.currentSelection = LinkHelper.FirstSelectedId;
		this.LoadListing(this.currentEndpoint, this.currentSelection);
	}

	/// <summary>
	/// Starts a load. It logs the target in the log strip, clears the rows and counters, wires both
	/// job events and calls h on TaskQueue with the job. The rows arrive later, through the two
	/// handlers.
	/// </summary>
	private void LoadListing(string endpoint, string selection)
	{
		this.logStrip.AddEntry(endpoint, new DocumentEntry(selection));

		this.ClearListing();

		ListingJob job = new ListingJob(endpoint, selection, null);

		// Subscribed before the job goes to the queue, so an event raised straight after queuing
		// still reaches this tab.
		job.ListingCompleted += new AsyncOperation.OperationHandler(this.OnListingCompleted);

		((AsyncOperation)job).a += new AsyncOperation.OperationHandler(this.OnListingFinished);

		this.TaskQueue.h(job);

		// Shows whatever status the job has right after queuing. A non-empty status hides the list
		// until a handler clears it.
		this.SetErrorMessage(job.Status);
	}

	/// <summary>
	/// Adds the entries and markers of the job's Response to the running totals and updates the
	/// status label. The counters are only reset by ClearListing, so several calls for one load
	/// keep adding to the same totals.
	/// </summary>
	private void OnListingCompleted(AsyncOperation task)
	{
		// Called from the job's context, so it re-posts itself onto the UI thread with BeginInvoke
		// before touching any control.
		if(this.InvokeRequired)
		{
			AsyncOperation.OperationHandler handler = new AsyncOperation.OperationHandler(this.OnListingCompleted);

			this.BeginInvoke(handler, new object[]{task});

			return;
		}

		this.SetErrorMessage(task.Status);

		// Each entry adds its Size to totalSize and 1 to entryCount. Example: sizes 100 and 250
		// give entryCount 2 and totalSize 350.
		ExtendedGrantee[] entries = (task as ListingJob).Response.gq_;

		for(int index = 0; index < entries.Length; index++)
		{
			this.totalSize += entries[index].Size;
			this.entryCount++;
		}

		PlainGrantee[] markers = (task as ListingJob).Response.gs_;

		for(int index = 0; index < markers.Length; index++)
		{
			++this.markerCount;
		}

		// entryCount fills the first placeholder and markerCount the second, with totalSize
		// formatted through SizeFormatter.
		this.statusLabel.Text = string.Format
		(
			"Total: {0} folders, {1} files, {2}",
			this.entryCount,
			this.markerCount,
			SizeFormatter.e(this.totalSize, false)
		);
	}

	/// <summary>
	/// Builds the rows once the job ends. A State other than 7 is shown as an error, made from
	/// ErrorCode and ErrorMessage. Otherwise Items and Headers are grouped by Identifier and turned
	/// into rows.
	/// </summary>
	private void OnListingFinished(AsyncOperation task)
	{
		if(this.InvokeRequired)
		{
			AsyncOperation.OperationHandler handler = new AsyncOperation.OperationHandler(this.OnListingFinished);

			this.BeginInvoke(handler, new object[]{task});

			return;
		}

		if(task.State != 7)
		{
			this.SetErrorMessage
			(
				string.Format(StringTable.a(19527), task.ErrorCode, task.ErrorMessage)
			);

			this.ErrorIcon.Visible = false;

			return;
		}

		// Clearing the message shows the list again and recomputes the command states.
		this.SetErrorMessage(null);

		// Keyed by Identifier, so entries and markers with the same identifier end up in one
		// group. Example: two entries and one marker for the same identifier make one group of
		// three.
		Dictionary<string, List<EntryBase>> groups = new Dictionary<string, List<EntryBase>>();

		ExtendedGrantee[] entries = (task as ListingJob).Items;

		for(int index = 0; index < entries.Length; index++)
		{
			ExtendedGrantee entry = entries[index];

			if(!groups.ContainsKey(entry.Identifier))
			{
				groups.Add(entry.Identifier, new List<EntryBase>());
			}

			groups[entry.Identifier].Add(entry);
		}

		PlainGrantee[] markers = (task as ListingJob).Headers;

		for(int index = 0; index < markers.Length; index++)
		{
			PlainGrantee marker = markers[index];

			if(!groups.ContainsKey(marker.Identifier))
			{
				groups.Add(marker.Identifier, new List<EntryBase>());
			}

			groups[marker.Identifier].Add(marker);
		}

		List<ListViewItem> items = new List<ListViewItem>();

		// Groups come out in the dictionary's enumeration order, which the code does not sort.
		// Only the members inside each group are ordered, by GrantComparer and then reversed.
		foreach(string key in groups.Keys)
		{
			groups[key].Sort(new GrantComparer());
			groups[key].Reverse();

			this.AddEntryGroup(groups[key], ref items);
		}

		// All rows are added in one AddRange between BeginUpdate and EndUpdate, so the list is
		// redrawn once instead of once per row.
		this.fileList.BeginUpdate();

		this.fileList.Items.AddRange(items.ToArray());

		this.fileList.EndUpdate();
	}

	/// <summary>
	/// Saves each selected entry row to a folder the user picks. When LicenseActivator.IsTrial is
	/// set and more than one row is selected, the user is asked instead and the method returns
	/// without saving anything.
	/// </summary>
	private void DownloadSelected()
	{
		if(LicenseActivator.IsTrial)
		{
			if(this.fileList.SelectedItems.Count > 1)
			{
				if
				(
					DialogResult.Yes == MessageBox.Show
					(
						s3browser_win32.Properties.Resources.gb	+
						"\r\n"					+
						s3browser_win32.Properties.Resources.fv,
						this.Text			,
						MessageBoxButtons.YesNo		,
						MessageBoxIcon.Asterisk
					)
				)
				{
					// A Yes answer only opens a help page; the download is still skipped.
					HelpLauncher.ShowHelp(Endpoints.ForUpdateUrl(StringTable.a(19558)));
				}

				return;
			}
		}

		FolderBrowserDialog dialog = new FolderBrowserDialog();

		// The picked folder is read from and written back to AppSettings, so the dialog opens at
		// the folder used last time.
		dialog.SelectedPath = AppSettings.hc_.ah.a;

		if
		(
			DialogResult.OK != dialog.ShowDialog	()
		)
		{
			return;
		}

		AppSettings.hc_.ah.a = dialog.SelectedPath;

		foreach(ListViewItem item in this.fileList.SelectedItems)
		{
			// Group header rows (Tag is a row array) and marker rows are logged as errors and
			// skipped; only ExtendedGrantee rows are saved.
			if(item == null || (!(item.Tag is ExtendedGrantee)))
			{
				Logger.Instance.Error("Invalid item selected");

				continue;
			}

			ExtendedGrantee entry = item.Tag as ExtendedGrantee;

			// When the entry is not Enabled, its Created timestamp (month, day, year, hour,
			// minute, second), formatted by a table string, is placed between the base name and
			// the extension, so each such entry gets its own file name. An Enabled entry keeps its
			// plain Identifier.
			string fileName	=
			!((EntryBase)entry).Enabled ?
			Path.GetFileNameWithoutExtension	(entry.Identifier)	+
			string.Format
			(StringTable.a(29599)			,
			entry.Created.Month	,
			entry.Created.Day	,
			entry.Created.Year	,
			entry.Created.Hour	,
			entry.Created.Minute	,
			entry.Created.Second	)			+
			Path.GetExtension			(entry.Identifier)	:
			entry.Identifier;

			FileOperations.be(this.currentEndpoint, new DocumentEntry(entry), FileSystemPaths.CombinePath(dialog.SelectedPath, fileName), new ConfigurableFilter(), AccountStore.SelectedProvider);
		}
	}

	/// <summary>
	/// Calls h on the queue from ItemRegistry with one UploadTask3 per selected row, using
	/// currentEndpoint as both source and target endpoint with the entry's Identifier. It is
	/// refused entirely when LicenseActivator.IsTrial is set.
	/// </summary>
	private void RestoreSelected()
	{
		ExtendedGrantee entry;
		UploadTask3 task;

		if(LicenseActivator.IsTrial)
		{
			DialogResult result;

			if
			(
				DialogResult.Yes ==
				(result = MessageBox.Show
				(
					s3browser_win32.Properties.Resources.gc	+
					"\r\n"					+
					s3browser_win32.Properties.Resources.fv,
					this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk
				))
			)
			{
				HelpLauncher.ShowHelp(Endpoints.ForUpdateUrl(StringTable.a(29606)));
			}

			return;
		}

		// Each row's Tag is read as ExtendedGrantee. UpdateCommandStates disables this command
		// whenever a group header or marker is selected.
		foreach(ListViewItem item in this.fileList.SelectedItems)
		{
			entry = item.Tag as ExtendedGrantee;
			task = new UploadTask3(this.currentEndpoint, new DocumentEntry(entry), this.currentEndpoint, entry.Identifier);

			ItemRegistry.Instance.QuaternaryItem.h(task);
		}

		// Hooked after all tasks are queued. OnQueueCompleted removes itself again, so each call
		// refreshes the listing once.
		ItemRegistry.Instance.QuaternaryItem.c += new AccountController.ClearBusyHandler(this.OnQueueCompleted);
	}

	/// <summary>
	/// Wraps the selected entries in DocumentEntry objects and opens BatchDownloadForm on them. A
	/// message is shown only when that form returns OK.
	/// </summary>
	private void OpenBatchDialog()
	{
		if(LicenseActivator.IsTrial)
		{
			DialogResult dialogResult;

			if
			(
				DialogResult.Yes ==
				(dialogResult = MessageBox.Show
				(
					s3browser_win32.Properties.Resources.gc	+
					"\r\n"					+
					s3browser_win32.Properties.Resources.fv,
					this.Text,
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Asterisk
				))
			)
			{
				HelpLauncher.ShowHelp(Endpoints.ForUpdateUrl(StringTable.a(29630)));
			}

			return;
		}

		// The menu item that calls this is visible only when some selected entry has Level 2, and
		// enabled only when no identifier is selected twice.
		List<DocumentEntry> entries = new List<DocumentEntry>();

		foreach(ListViewItem item in this.fileList.SelectedItems)
		{
			entries.Add(new DocumentEntry(item.Tag as ExtendedGrantee));
		}

		BatchDownloadForm form = new BatchDownloadForm(LinkHelper.Endpoint, entries.ToArray());

		if
		(
			DialogResult.OK != form.ShowDialog()
		)
		{
			return;
		}

		MessageBox.Show(StringTable.a(29646),
		Endpoints.ReportUrl	,
		MessageBoxButtons.OK,
		MessageBoxIcon.Asterisk);
	}

	/// <summary>
	/// Asks for a connection and then calls FileOperations.at once per selected entry. Each call
	/// gets a CodeBook built from LinkHelper's endpoint and client key plus the dialog's name and
	/// value pair.
	/// </summary>
	private void CopySelectedToAccount()
	{
		ConnectionDialog dialog = new ConnectionDialog(null, true);

		if(DialogResult.OK != dialog.ShowDialog())
		{
			return;
		}

		NameValuePair credentials = new NameValuePair(dialog.br_);

		// One ProcessingFilter instance is shared by every entry in this run.
		ProcessingFilter filter = new ProcessingFilter();

		foreach(ListViewItem item in this.fileList.SelectedItems)
		{
			DocumentEntry entry = new DocumentEntry(item.Tag as ExtendedGrantee);

			FileOperations.at(entry, new CodeBook(LinkHelper.Endpoint, LinkHelper.ClientKey, credentials.Name, credentials.Value, false), null, filter);
		}
	}

	/// <summary>
	/// Collects the selected entries and, after confirmation, deletes them in batches. A selected
	/// header row brings in all of its children, and each entry is added only once.
	/// </summary>
	private void DeleteSelected()
	{
		List<EntryBase> entries = new List<EntryBase>();

		foreach(ListViewItem item in this.fileList.SelectedItems)
		{
			if(item.Tag == null)
			{
				Logger.Instance.Error("Failed to retrieve tag attributes:\r\n\r\n" + item.Text);

				continue;
			}

			if(item.Tag as EntryBase != null)
			{
				EntryBase entry = item.Tag as EntryBase;

				// Stops an entry being queued twice when both it and its group header are
				// selected.
				if(entries.Contains(entry)) continue;

				entries.Add(entry);

				continue;
			}

			if(!(item.Tag is ListViewItem[]))
			{
				Logger.Instance.Error("Failed to retrieve folder children:\r\n\r\n" + item.Text);

				continue;
			}

			ListViewItem[] children = item.Tag as ListViewItem[];

			for(int index = 0; index < children.Length; index++)
			{
				ListViewItem child = children[index];

				if(child.Tag != null && child.Tag is EntryBase)
				{
					EntryBase childEntry = child.Tag as EntryBase;

					if(!entries.Contains(childEntry))
					{
						entries.Add(childEntry);
					}

					continue;
				}

				Logger.Instance.Error(StringTable.a(29316));
			}
		}

		// Trial mode allows one entry per delete, and the count is taken after the header rows
		// have been expanded.
		if
		(
			LicenseActivator.IsTrial	&&
			entries.Count > 1
		)
		{
			if
			(
				DialogResult.Yes == MessageBox.Show
				(s3browser_win32.Properties.Resources.ga + "\r\n" + s3browser_win32.Properties.Resources.fv,
				this.Text, MessageBoxButtons.YesNo,
				MessageBoxIcon.Asterisk)
			)
			{
				HelpLauncher.ShowHelp(Endpoints.ForUpdateUrl(StringTable.a(29377)));
			}

			return;
		}

		if
		(
			DialogResult.Yes == MessageBox.Show
		    	(
				string.Format("You're about to delete {0} object(s)? Are you sure?", entries.Count),
				this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation
			)
		)
		{
			// Splits the list into batches of at most 1000. A batch of exactly one entry uses
			// CacheProbeTask, any larger batch uses BulkDeleteTask. Example: 2001 entries give two
			// BulkDeleteTask batches of 1000, then a CacheProbeTask for the last one.
			List<EntryBase> batch = new List<EntryBase>();

			for(int index = 0; index < entries.Count; index++)
			{
				batch.Add(entries[index]);

				if(batch.Count == 1000 || index == entries.Count - 1)
				{
					AsyncOperation task	=
					batch.Count == 1 ?
					(AsyncOperation)new CacheProbeTask(this.currentEndpoint, new DocumentEntry(batch[0].Identifier, batch[0].Category)) :
					new BulkDeleteTask(this.currentEndpoint, batch.ToArray());

					ItemRegistry.Instance.QuaternaryItem.h(task);

					batch.Clear();
				}
			}

			// Hooked only when the user said Yes, so a cancelled delete leaves no handler behind.
			ItemRegistry.Instance.QuaternaryItem.c += new AccountController.ClearBusyHandler(this.OnQueueCompleted);
		}
	}

	/// <summary>
	/// Runs when the queue from ItemRegistry raises c. On the UI thread it unhooks itself, calls
	/// FileOperations.b and reloads the listing.
	/// </summary>
	private void OnQueueCompleted()
	{
		if(this.InvokeRequired)
		{
			this.BeginInvoke(new AccountController.ClearBusyHandler(this.OnQueueCompleted));

			return;
		}

		// Removing the handler matters: Restore and Delete each hook it again, and a handler left
		// in place would refresh again after every later queue run.
		ItemRegistry.Instance.QuaternaryItem.c -= new AccountController.ClearBusyHandler(this.OnQueueCompleted);

		FileOperations.b();

		this.RefreshListing();
	}

	/// <summary>
	/// Nulling both fields makes every equality check in SyncWithTree and UpdateLocation fail, so
	/// the current target is always fetched again.
	/// </summary>
	private void RefreshListing()
	{
		this.currentEndpoint =
		this.currentSelection = null;
		this.SyncWithTree();
	}

	/// <summary>
	/// Copies every row, not just the selection, as quoted cells each followed by a tab, with rows
	/// joined by CRLF. Example: a row with cells a and b becomes "a"&lt;tab&gt;"b"&lt;tab&gt;. Only
	/// the CR and LF at the two ends of the text are trimmed.
	/// </summary>
	private void CopyListingToClipboard()
	{
		StringBuilder text = new StringBuilder();

		ListViewItem.ListViewSubItemCollection subItems;

		foreach(ListViewItem item in this.fileList.Items)
		{
			foreach(ListViewItem.ListViewSubItem subItem in subItems = item.SubItems)
			{
				text.AppendFormat("\"{0}\"\t", subItem.Text);
			}

			text.Append("\r\n");
		}

		ClipboardHelper.CopyToClipboard(text.ToString().Trim(new char[]{'\r', '\n'}));
	}

	/// <summary>
	/// Uses the first selected row and expects one to exist. Its Tag is read as ExtendedGrantee, so
	/// UpdateCommandStates keeps this command off for headers and markers.
	/// </summary>
	private void OpenInPageList()
	{
		this.pageListTab.Attach(new DocumentEntry(this.fileList.SelectedItems[0].Tag as ExtendedGrantee), this);
	}

	/// <summary>
	/// Same rule as OpenInPageList: the first selected row must hold an ExtendedGrantee.
	/// </summary>
	private void OpenInObjectBrowser()
	{
		this.objectBrowserTab.SelectEntry(new DocumentEntry(this.fileList.SelectedItems[0].Tag as ExtendedGrantee), this);
	}

	/// <summary>
	/// Same rule as OpenInPageList, using the items page tab instead.
	/// </summary>
	private void OpenInItemsPage()
	{
		this.itemsTabPage.OpenPage(new DocumentEntry(this.fileList.SelectedItems[0].Tag as ExtendedGrantee), this);
	}

	/// <summary>
	/// Same rule as OpenInPageList, using the file view tab instead.
	/// </summary>
	private void OpenInFileView()
	{
		this.fileViewTab.Activate(new DocumentEntry(this.fileList.SelectedItems[0].Tag as ExtendedGrantee), this);
	}

	/// <summary>
	/// Empties the list, calls g on TaskQueue when its c flag is false, and zeroes the counters
	/// OnListingCompleted adds to. Every load starts here, so totals never carry over from an
	/// earlier load.
	/// </summary>
	private void ClearListing()
	{
		if(this.fileList.Items.Count > 0)
		{
			this.fileList.Items.Clear();
		}

		if(this.fileList.SelectedItems.Count > 0)
		{
			this.fileList.SelectedItems.Clear();
		}

		if(!this.TaskQueue.c)
		{
			this.TaskQueue.g();
		}

		this.entryCount		= 0;
		this.markerCount	= 0;
		this.totalSize		= 0;

		this.statusLabel.Text = null;
	}

	/// <summary>
	/// fileList must exist before anything else: the context menu attaches to it, and ErrorIcon
	/// later takes its position from it.
	/// </summary>
	private void InitializeComponents()
	{
		this.InitializeFileList();
		this.AddLogStrip();
		this.InitializeToolStrip();
		this.InitializeContextMenu();
	}
	private void AddLogStrip()
	{
		this.Controls.Add
		(
			this.logStrip
		);
	}

	/// <summary>
	/// Seven columns are set up here. AddEntryGroup fills sub-items in the same order, and
	/// OnFileListSizeChanged resizes them by index 0 to 6, so all three must stay in step.
	/// </summary>
	private void InitializeFileList()
	{
		this.fileList = new FileListView();

		this.fileList.SmallImageList	=
		IconCache.Icons		;

		this.fileList.ShowItemToolTips	= true;
		this.fileList.UseCompatibleStateImageBehavior	= false;
		this.fileList.Sorting	= SortOrder.None;

		this.fileList.Columns.Add
		(
			new ColumnHeader
			{
				Name	= "Name"	,
				Text	= "Name"	,
				Width	= 200
			}
		);
		
		this.fileList.Columns.Add
		(
			new ColumnHeader
			{
				Name	= "Type"	,
				Text	= "Type"	,
				Width	= 200
			}
		);

		this.fileList.Columns.Add
		(
			new ColumnHeader
			{
				Name	= "LastModified"	,
				Text	= "Last Modified"	,
				Width	= 200
			}
		);

		this.fileList.Columns.Add
		(
			new ColumnHeader
			{
				Name	= "Size"	,
				Text	= StringTable.a(29241)	,
				Width	= 200
			}
		);

		this.fileList.Columns.Add
		(
			new ColumnHeader
			{
				Name	= "Etag"	,
				Text	= StringTable.a(34539)	,
				Width	= 200
			}
		);

		this.fileList.Columns.Add
		(
			new ColumnHeader
			{
				Name	= "FolderIndex"	,
				Text	= "Folder Index"	,
				Width	= 200
			}
		);

		this.fileList.Columns.Add
		(
			new ColumnHeader
			{
				Name	= "StorageClass"	,
				Text	= "Storage Class"	,
				Width	= 100
			}
		);

		this.fileList.HideSelection	= false;

		this.fileList.View		= View.Details;
		this.fileList.GridLines	= true;

		this.fileList.FullRowSelect	= true;
		this.fileList.AutoArrange	= false;

		this.fileList.Dock =
		DockStyle.Fill;

		this.Controls.Add(this.fileList);

		// Each change of selection recomputes which commands are enabled, through
		// UpdateCommandStates.
		this.fileList.SizeChanged			+= new EventHandler(this.OnFileListSizeChanged);
		this.fileList.SelectedIndexChanged	+= new EventHandler(this.OnFileListSelectedIndexChanged);

		this.fileList.KeyUp +=
		delegate(object sender, KeyEventArgs e) {};
	}

	/// <summary>
	/// Builds the bottom strip: three selection commands that start disabled, a refresh button, a
	/// right-aligned toggle and a status label. The toggle's Checked state is read by
	/// AddEntryGroup.
	/// </summary>
	private void InitializeToolStrip()
	{
		this.toolStrip.Font = new Font("Tahoma", 9.75F);

		this.toolStrip.ImageScalingSize	= new Size(32, 32);
		this.toolStrip.Dock		= DockStyle.Bottom;

		this.toolStrip.GripStyle	= ToolStripGripStyle.Hidden;

		this.Controls.Add(this.toolStrip);

		this.downloadButton.Text		= "Copy";
		this.downloadButton.ToolTipText	= "Select which objects to copy, cut, paste, paste as, and delete";
		// Starts disabled; SetErrorMessage and UpdateCommandStates turn it on once a listing is
		// shown and the selection allows it.
		this.downloadButton.Enabled		= false;
		this.downloadButton.Image		= s3browser_win32.Properties.Resources.cu;
		this.downloadButton.ImageScaling	= ToolStripItemImageScaling.None;
		this.downloadButton.Padding		= new Padding(4);
		this.downloadButton.Margin		= new Padding(1, 1, 3, 1);
		this.downloadButton.Click		+= new EventHandler(this.OnDownloadButtonClick);

		this.toolStrip.Items.Add(this.downloadButton);

		this.restoreButton.Text			= "Paste";
		this.restoreButton.ToolTipText	= "Paste selected items in the Copy queue to the current folder";
		this.restoreButton.Enabled		= false;
		this.restoreButton.Image		= s3browser_win32.Properties.Resources.gr;
		this.restoreButton.ImageScaling	= ToolStripItemImageScaling.None;
		this.restoreButton.Padding		= new Padding(4);
		this.restoreButton.Margin		= new Padding(1, 1, 3, 1);
		this.restoreButton.Click		+= new EventHandler(this.OnRestoreButtonClick);

		this.toolStrip.Items.Add(this.restoreButton);

		this.deleteButton.Text			= StringTable.a(63815);
		this.deleteButton.ToolTipText	= "Select which Copied objects to Cut";
		this.deleteButton.Enabled		= false;
		this.deleteButton.Image			= s3browser_win32.Properties.Resources.co;
		this.deleteButton.ImageScaling	= ToolStripItemImageScaling.None;
		this.deleteButton.Padding		= new Padding(4);
		this.deleteButton.Margin		= new Padding(1, 1, 3, 1);
		this.deleteButton.Click			+= new EventHandler(this.OnDeleteButtonClick);

		this.toolStrip.Items.Add(this.deleteButton);

		this.toolStrip.Items.Add(new ToolStripSeparator());

		this.refreshButton.Text			= "Refresh";
		this.refreshButton.ToolTipText	= "Force update the current bucket/folder";
		this.refreshButton.Enabled		= true;
		this.refreshButton.Image		= s3browser_win32.Properties.Resources.gs;
		this.refreshButton.ImageScaling	= ToolStripItemImageScaling.None;
		this.refreshButton.Padding		= new Padding(4);
		this.refreshButton.Margin		= new Padding(1, 1, 3, 1);
		this.refreshButton.Click		+= new EventHandler(this.OnRefreshButtonClick);

		this.toolStrip.Items.Add(this.refreshButton);

		this.markersOnlyButton.Text			= StringTable.a(29293);
		this.markersOnlyButton.ToolTipText	= "Download the objects directly without using the Copy queue";
		// Its Checked state decides in AddEntryGroup whether groups that do not start with a
		// PlainGrantee are skipped.
		this.markersOnlyButton.Checked		= false;
		this.markersOnlyButton.Alignment	= ToolStripItemAlignment.Right;
		this.markersOnlyButton.Enabled		= true;
		this.markersOnlyButton.Image		= s3browser_win32.Properties.Resources.hr;
		this.markersOnlyButton.ImageScaling	= ToolStripItemImageScaling.None;
		this.markersOnlyButton.Padding		= new Padding(4);
		this.markersOnlyButton.Margin		= new Padding(1, 1, 3, 1);
		this.markersOnlyButton.Click		+= new EventHandler(this.OnMarkersOnlyButtonClick);

		this.toolStrip.Items.Add(this.markersOnlyButton);

		this.toolStrip.Items.Add(new ToolStripSeparator());

		this.statusLabel.Text = "";

		this.statusLabel.Font 		=
		new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));

		this.statusLabel.ForeColor	= SystemColors.ControlDarkDark;

		this.toolStrip.Items.Add(this.statusLabel);
	}

	/// <summary>
	/// Builds the context menu. Most items start disabled and are turned on by UpdateCommandStates;
	/// select, copy listing and refresh are always enabled. Each item's Click calls the same method
	/// as its toolbar counterpart.
	/// </summary>
	private void InitializeContextMenu()
	{
		this.downloadMenuItem =
		new ToolStripMenuItem	("Copy");
		this.downloadMenuItem.Image	=	s3browser_win32.Properties.Resources.cu;
		this.downloadMenuItem.Enabled	=	false	;

		this.downloadMenuItem.Click +=
		new EventHandler(this.OnDownloadMenuItemClick);

		this.restoreMenuItem =
		new ToolStripMenuItem	("Paste");
		this.restoreMenuItem.Image	=	s3browser_win32.Properties.Resources.gr;
		this.restoreMenuItem.Enabled	=	false	;

		this.restoreMenuItem.Click +=
		new EventHandler(this.OnRestoreMenuItemClick);

		this.batchMenuItem =
		new ToolStripMenuItem	("Paste as...");
		this.batchMenuItem.Image	=	s3browser_win32.Properties.Resources.fa	;
		this.batchMenuItem.Enabled	=	false	;
		// Starts hidden; UpdateCommandStates shows it only when a selected entry has Level 2.
		this.batchMenuItem.Visible	=	false	;

		this.batchMenuItem.Click	+=
		new EventHandler(this.OnBatchMenuItemClick);

		this.copyToAccountMenuItem =
		new ToolStripMenuItem	("Cut");
		this.copyToAccountMenuItem.Image	=	s3browser_win32.Properties.Resources.ca;
		this.copyToAccountMenuItem.Enabled	=	false	;

		this.copyToAccountMenuItem.Click +=
		new EventHandler(this.OnCopyToAccountMenuItemClick);

		this.deleteMenuItem =
		new ToolStripMenuItem	(StringTable.a(63815));
		this.deleteMenuItem.Image	=	s3browser_win32.Properties.Resources.co	;
		this.deleteMenuItem.Enabled	=	false	;

		this.deleteMenuItem.ShortcutKeys	=
		Keys.Delete;

		this.deleteMenuItem.Click	+=
		new EventHandler(this.OnDeleteMenuItemClick);

		this.objectBrowserMenuItem =
		new ToolStripMenuItem	("Get URL");
		this.objectBrowserMenuItem.Image	=	s3browser_win32.Properties.Resources.fr	;
		this.objectBrowserMenuItem.Enabled	=	false	;

		this.objectBrowserMenuItem.Click	+=
		new EventHandler(this.OnObjectBrowserMenuItemClick);

		this.itemsPageMenuItem =
		new ToolStripMenuItem	("Edit");
		this.itemsPageMenuItem.Image	=	s3browser_win32.Properties.Resources.bx	;
		this.itemsPageMenuItem.Enabled	=	false	;

		this.itemsPageMenuItem.Click	+=
		new EventHandler(this.OnItemsPageMenuItemClick);

		this.fileViewMenuItem =
		new ToolStripMenuItem	("Delete");
		this.fileViewMenuItem.Image	=	s3browser_win32.Properties.Resources.fj	;
		this.fileViewMenuItem.Enabled	=	false	;

		this.fileViewMenuItem.Click	+=
		new EventHandler(this.OnFileViewMenuItemClick);

		this.selectLatestMenuItem =
		new ToolStripMenuItem	("Select reverse");
		this.selectLatestMenuItem.Image	=	s3browser_win32.Properties.Resources.hi	;
		this.selectLatestMenuItem.Enabled	=	true	;

		this.selectLatestMenuItem.ShortcutKeys	=
		Keys.A	|
		Keys.Shift	|
		Keys.Control;

		this.selectLatestMenuItem.Click	+=
		new EventHandler(this.OnSelectLatestMenuItemClick);

		this.selectAllMenuItem =
		new ToolStripMenuItem	("Select all");
		this.selectAllMenuItem.Image	=	s3browser_win32.Properties.Resources.hh	;
		this.selectAllMenuItem.Enabled	=	true	;

		this.selectAllMenuItem.ShortcutKeys	=
		Keys.A	|
		Keys.Control;

		this.selectAllMenuItem.Click	+=
		new EventHandler(this.OnSelectAllMenuItemClick);

		this.copyListingMenuItem =
		new ToolStripMenuItem	("Copy listing");
		this.copyListingMenuItem.Image	=	s3browser_win32.Properties.Resources.bz	;
		this.copyListingMenuItem.Enabled	=	true	;

		this.copyListingMenuItem.ShortcutKeys	=
		Keys.C	|
		Keys.Control;

		this.copyListingMenuItem.Click	+=
		new EventHandler(this.OnCopyListingMenuItemClick);

		this.refreshMenuItem =
		new ToolStripMenuItem	("Refresh");
		this.refreshMenuItem.Image	=	s3browser_win32.Properties.Resources.gs	;
		this.refreshMenuItem.Enabled	=	true	;

		this.refreshMenuItem.ShortcutKeys	=
		Keys.F5	;

		this.refreshMenuItem.Click	+=
		new EventHandler(this.OnRefreshMenuItemClick);

		this.pageListMenuItem =
		new ToolStripMenuItem	("Rename");
		this.pageListMenuItem.Image	=	s3browser_win32.Properties.Resources.hk	;
		this.pageListMenuItem.Enabled	=	false	;

		this.pageListMenuItem.ShortcutKeys	=
		Keys.P	|
		Keys.Control;

		this.pageListMenuItem.Click	+=
		new EventHandler(this.OnPageListMenuItemClick);

		this.contextMenu.Items.AddRange
		(new ToolStripItem[]
		{
			this.downloadMenuItem	,
			this.restoreMenuItem	,
			this.batchMenuItem	,
			this.copyToAccountMenuItem	,
			this.deleteMenuItem	,
			new ToolStripSeparator	(),
			this.objectBrowserMenuItem	,
			this.itemsPageMenuItem	,
			this.fileViewMenuItem	,
			new ToolStripSeparator	(),
			this.selectLatestMenuItem	,
			this.selectAllMenuItem	,
			this.copyListingMenuItem	,
			new ToolStripSeparator	(),
			this.pageListMenuItem
		});

		this.fileList.ContextMenuStrip	=
		this.contextMenu;
	}

	/// <summary>
	/// Within each group, selects the non-marker child with the newest Created. Existing selections
	/// are cleared first only when InfoDismissed is set. Example: children created on day 1, 3 and
	/// 2 select the day-3 row.
	/// </summary>
	private void SelectLatestVersions()
	{
		this.fileList.BeginUpdate();

		if(this.fileList.InfoDismissed)
		{
			this.fileList.SelectedItems.Clear();
		}

		foreach(ListViewItem item in this.fileList.Items)
		{
			// Only header rows carry a row array in Tag; child rows are skipped here and handled
			// through their header.
			if(item.Tag == null || !(item.Tag is ListViewItem[]))
			{
				continue;
			}

			ListViewItem[] children = item.Tag as ListViewItem[];

			if(children.Length < 1)
			{
				continue;
			}

			ListViewItem latest = null;

			for(int index = 0; index < children.Length; index++)
			{
				ListViewItem child = children[index];

				// Markers are never chosen, so a group made only of markers selects nothing.
				if(child.Tag is PlainGrantee)
				{
					continue;
				}

				if(latest == null)
				{
					latest = child;
				}

				if((child.Tag as EntryBase).Created > (latest.Tag as EntryBase).Created)
				{
					latest = child;
				}
			}

			if(latest != null)
			{
				latest.Selected = true;
			}
		}

		this.fileList.EndUpdate();
	}

	/// <summary>
	/// Sets Selected on every row between BeginUpdate and EndUpdate, so the list repaints once at
	/// the end.
	/// </summary>
	private void SelectAll()
	{
		this.fileList.BeginUpdate();

		for(int index = 0; index < this.fileList.Items.Count; index++)
		{
			this.fileList.Items[index].Selected = true;
		}

		this.fileList.EndUpdate();
	}

	/// <summary>
	/// A non-empty message disables the log strip, shows the error icon and label, hides the list
	/// and disables every toolbar item. An empty or null message reverses this, then
	/// UpdateCommandStates narrows the buttons to what the selection allows.
	/// </summary>
	private void SetErrorMessage(string message)
	{
		bool hasMessage = !string.IsNullOrEmpty(message);

		this.logStrip.SetEnabled(!hasMessage);

		this.ErrorIcon.Visible	= hasMessage;
		this.ErrorLabel.Visible	= hasMessage;
		this.ErrorLabel.Text	= message;

		this.fileList.Visible	= !hasMessage;

		this.downloadButton.Enabled		= !hasMessage;
		this.restoreButton.Enabled		= !hasMessage;
		this.deleteButton.Enabled		= !hasMessage;
		this.refreshButton.Enabled		= !hasMessage;
		this.markersOnlyButton.Enabled	= !hasMessage;
		this.statusLabel.Enabled		= !hasMessage;

		if(!hasMessage)
		{
			this.UpdateCommandStates();
		}
	}

	/// <summary>
	/// Enables commands from the selection. Nothing is enabled unless InfoDismissed is set. Delete
	/// is then always on, any header or marker in the selection turns off the rest, and otherwise a
	/// repeated identifier turns off paste, batch and cut. The four navigation items also need
	/// DirectoryOpened.
	/// </summary>
	private void UpdateCommandStates()
	{
		if(!this.fileList.InfoDismissed)
		{
			this.downloadButton.Enabled			= false;
			this.restoreButton.Enabled			= false;
			this.deleteButton.Enabled			= false;
			this.downloadMenuItem.Enabled		= false;
			this.restoreMenuItem.Enabled		= false;
			this.batchMenuItem.Enabled			= false;
			this.deleteMenuItem.Enabled			= false;
			this.copyToAccountMenuItem.Enabled	= false;
			this.pageListMenuItem.Enabled		= false;
			this.objectBrowserMenuItem.Enabled	= false;
			this.itemsPageMenuItem.Enabled		= false;
			this.fileViewMenuItem.Enabled		= false;

			return;
		}

		this.deleteButton.Enabled	= true;
		this.deleteMenuItem.Enabled	= true;

		bool hasGroup = false;

		foreach(ListViewItem item in this.fileList.SelectedItems)
		{
			if(item.Tag != null && item.Tag is ListViewItem[])
			{
				hasGroup = true;
				break;
			}
		}

		if(hasGroup)
		{
			this.downloadButton.Enabled			= false;
			this.restoreButton.Enabled			= false;
			this.downloadMenuItem.Enabled		= false;
			this.restoreMenuItem.Enabled		= false;
			this.batchMenuItem.Enabled			= false;
			this.copyToAccountMenuItem.Enabled	= false;
			this.pageListMenuItem.Enabled		= false;
			this.objectBrowserMenuItem.Enabled	= false;
			this.itemsPageMenuItem.Enabled		= false;
			this.fileViewMenuItem.Enabled		= false;

			return;
		}

		bool hasMarker = false;

		foreach(ListViewItem item in this.fileList.SelectedItems)
		{
			if(item.Tag != null && item.Tag is PlainGrantee)
			{
				hasMarker = true;
				break;
			}
		}

		if(hasMarker)
		{
			this.downloadButton.Enabled			= false;
			this.restoreButton.Enabled			= false;
			this.downloadMenuItem.Enabled		= false;
			this.restoreMenuItem.Enabled		= false;
			this.batchMenuItem.Enabled			= false;
			this.copyToAccountMenuItem.Enabled	= false;
			this.pageListMenuItem.Enabled		= false;
			this.objectBrowserMenuItem.Enabled	= false;
			this.itemsPageMenuItem.Enabled		= false;
			this.fileViewMenuItem.Enabled		= false;

			return;
		}

		List<string> keys = new List<string>();

		// Two versions of one identifier in the selection set this. Example: two rows both with
		// Identifier x make it true.
		bool hasDuplicate = false;

		foreach(ListViewItem item in this.fileList.SelectedItems)
		{
			if(item.Tag != null && item.Tag is ExtendedGrantee)
			{
				string key = (item.Tag as ExtendedGrantee).Identifier;

				if(keys.Contains(key))
				{
					hasDuplicate = true;
					break;
				}

				keys.Add(key);
			}
		}

		bool hasArchived = false;

		foreach(ListViewItem item in this.fileList.SelectedItems)
		{
			// Any selected entry with Level 2 makes the batch menu item visible.
			if(item.Tag != null && item.Tag is ExtendedGrantee && 2 == (item.Tag as ExtendedGrantee).Level)
			{
				hasArchived = true;
				break;
			}
		}

		this.batchMenuItem.Visible = hasArchived;

		this.downloadButton.Enabled			= true;
		this.restoreButton.Enabled			= !hasDuplicate;
		this.downloadMenuItem.Enabled		= true;
		this.restoreMenuItem.Enabled		= !hasDuplicate;
		this.batchMenuItem.Enabled			= !hasDuplicate;
		this.copyToAccountMenuItem.Enabled	= !hasDuplicate;
		this.pageListMenuItem.Enabled		= this.fileList.DirectoryOpened;
		this.objectBrowserMenuItem.Enabled	= this.fileList.DirectoryOpened;
		this.itemsPageMenuItem.Enabled		= this.fileList.DirectoryOpened;
		this.fileViewMenuItem.Enabled		= this.fileList.DirectoryOpened;
	}

	/// <summary>
	/// Adds one header row for the group, then one child row per entry, all to items. The header's
	/// Tag is set to the child row array at the end, which is what DeleteSelected,
	/// SelectLatestVersions and UpdateCommandStates look for.
	/// </summary>
	private void AddEntryGroup(List<EntryBase> entries, ref List<ListViewItem> items)
	{
		// The first entry decides marker styling and the filter for the whole group, and a group
		// always has at least one entry because OnListingFinished only creates a group to add to
		// it.
		bool isMarker = entries[0] is PlainGrantee;

		// With the toggle checked, only groups that start with a PlainGrantee are shown.
		if(this.markersOnlyButton.Checked && !isMarker)
		{
			return;
		}

		ListViewItem groupItem = new ListViewItem(entries[0].Identifier);

		groupItem.ForeColor		= isMarker ? SystemColors.GrayText : SystemColors.ControlText;
		// Entries with HasSuffix use image 0; the rest look up an icon from the row text.
		groupItem.ImageIndex	= entries[0].HasSuffix ? 0 : IconCache.GetIconIndex(groupItem.Text);

		items.Add(groupItem);

		List<ListViewItem> children = new List<ListViewItem>();

		int number = entries.Count;

		foreach(EntryBase entry in entries)
		{
			ListViewItem child = new ListViewItem();

			child.Tag	= entry;
			// Children are numbered from the group size downwards. Example: a group of 3 gets
			// numbers 3, 2 and 1 in list order, after the sort and reverse in OnListingFinished.
			child.Text	= StringTable.a(28889) + number--;

			if(entry is PlainGrantee)
			{
				child.Text += StringTable.a(28884);
			}
			else if(entry.Enabled)
			{
				child.Text += StringTable.a(28897);
			}

			child.SubItems.Add(entry.Created.ToString());

			// Only ExtendedGrantee supplies Id, Size and Level. Markers get three empty cells
			// instead, so the later columns still line up.
			if(entry is ExtendedGrantee)
			{
				ExtendedGrantee version = entry as ExtendedGrantee;

				child.SubItems.Add(version.Id);
				child.SubItems.Add(SizeFormatter.e(version.Size, false));
				child.SubItems.Add(ModeConverter.ToModeName(version.Level));
			}
			else
			{
				child.SubItems.Add(string.Empty);
				child.SubItems.Add(string.Empty);
				child.SubItems.Add(string.Empty);
			}

			child.SubItems.Add(string.Format(StringTable.a(41995), entry.Note, entry.Source));
			child.SubItems.Add(entry.Category);

			child.ForeColor = isMarker ? SystemColors.GrayText : SystemColors.ControlText;

			items.Add(child);
			children.Add(child);
		}

		groupItem.Tag = children.ToArray();
	}

	/// <summary>
	/// The filter only applies while rows are built, so the toggle forces a full reload to take
	/// effect.
	/// </summary>
	private void ToggleMarkersOnly()
	{
		this.markersOnlyButton.Checked = !this.markersOnlyButton.Checked;
		this.RefreshListing();
	}

	private void OnTabControlSelectedIndexChanged(object sender, EventArgs e)
	{
		this.SyncWithTree();
	}

	/// <summary>
	/// Splits the client width by fixed shares. Example: at 1000 pixels the columns get 250, 150,
	/// 200, 100, 100, 100 and 70, which leaves 30 pixels spare.
	/// </summary>
	private void OnFileListSizeChanged(object sender, EventArgs e)
	{
		this.fileList.Columns[0].Width = (int)(this.fileList.ClientSize.Width * 0.25);
		this.fileList.Columns[1].Width = (int)(this.fileList.ClientSize.Width * 0.15);
		this.fileList.Columns[2].Width = (int)(this.fileList.ClientSize.Width * 0.2);
		this.fileList.Columns[3].Width = (int)(this.fileList.ClientSize.Width * 0.1);
		this.fileList.Columns[4].Width = (int)(this.fileList.ClientSize.Width * 0.1);
		this.fileList.Columns[5].Width = (int)(this.fileList.ClientSize.Width * 0.1);
		this.fileList.Columns[6].Width = (int)(this.fileList.ClientSize.Width * 0.07);
	}

	private void OnFileListSelectedIndexChanged(object sender, EventArgs e)
	{
		this.UpdateCommandStates();
	}

	private void OnDownloadButtonClick(object sender, EventArgs e)
	{
		this.DownloadSelected();
	}

	private void OnRestoreButtonClick(object sender, EventArgs e)
	{
		this.RestoreSelected();
	}

	private void OnDeleteButtonClick(object sender, EventArgs e)
	{
		this.DeleteSelected();
	}

	private void OnRefreshButtonClick(object sender, EventArgs e)
	{
		this.RefreshListing();
	}

	private void OnMarkersOnlyButtonClick(object sender, EventArgs e)
	{
		this.ToggleMarkersOnly();
	}

	private void OnDownloadMenuItemClick(object sender, EventArgs e)
	{
		this.DownloadSelected();
	}

	private void OnRestoreMenuItemClick(object sender, EventArgs e)
	{
		this.RestoreSelected();
	}

	private void OnBatchMenuItemClick(object sender, EventArgs e)
	{
		this.OpenBatchDialog();
	}

	private void OnCopyToAccountMenuItemClick(object sender, EventArgs e)
	{
		this.CopySelectedToAccount();
	}

	private void OnDeleteMenuItemClick(object sender, EventArgs e)
	{
		this.DeleteSelected();
	}

	private void OnObjectBrowserMenuItemClick(object sender, EventArgs e)
	{
		this.OpenInObjectBrowser();
	}

	private void OnItemsPageMenuItemClick(object sender, EventArgs e)
	{
		this.OpenInItemsPage();
	}

	private void OnFileViewMenuItemClick(object sender, EventArgs e)
	{
		this.OpenInFileView();
	}

	private void OnSelectLatestMenuItemClick(object sender, EventArgs e)
	{
		this.SelectLatestVersions();
	}

	private void OnSelectAllMenuItemClick(object sender, EventArgs e)
	{
		this.SelectAll();
	}

	private void OnCopyListingMenuItemClick(object sender, EventArgs e)
	{
		this.CopyListingToClipboard();
	}

	private void OnRefreshMenuItemClick(object sender, EventArgs e)
	{
		this.RefreshListing();
	}

	private void OnPageListMenuItemClick(object sender, EventArgs e)
	{
		this.OpenInPageList();
	}

	/// <summary>
	/// Added to Controls after fileList. LoadListing and SyncWithTree record each target in it, and
	/// SetErrorMessage enables or disables it.
	/// </summary>
	private LogToolStrip logStrip = new LogToolStrip();

	private FileListView fileList;

	private ToolStrip toolStrip = new ToolStrip();

	private ToolStripButton downloadButton		= new ToolStripButton();
	private ToolStripButton restoreButton		= new ToolStripButton();
	private ToolStripButton deleteButton		= new ToolStripButton();
	private ToolStripButton refreshButton		= new ToolStripButton();
	private ToolStripButton markersOnlyButton	= new ToolStripButton();

	private ToolStripLabel statusLabel = new ToolStripLabel();

	private ContextMenuStrip contextMenu = new ContextMenuStrip();

	/// <summary>
	/// Created in InitializeContextMenu and enabled or disabled by UpdateCommandStates.
	/// </summary>
	private ToolStripMenuItem downloadMenuItem, restoreMenuItem, batchMenuItem, copyToAccountMenuItem, deleteMenuItem;
	private ToolStripMenuItem objectBrowserMenuItem, itemsPageMenuItem, fileViewMenuItem;
	private ToolStripMenuItem selectLatestMenuItem, selectAllMenuItem, copyListingMenuItem, refreshMenuItem, pageListMenuItem;

	/// <summary>
	/// Created lazily through TaskQueue; use the property, never the field, so the instance exists
	/// before use.
	/// </summary>
	private AccountController taskQueue;

	/// <summary>
	/// On first access it creates an AccountController with argument 1. LoadListing and
	/// ClearListing both go through here.
	/// </summary>
	private AccountController TaskQueue
	{
		get
		{
			if(this.taskQueue == null)
			{
				this.taskQueue = new AccountController(1);
			}

			return this.taskQueue;
		}
	}
	
	private PictureBox errorIcon;

	/// <summary>
	/// Created on first access at fileList's top-left corner, so fileList must already exist. In
	/// practice it is first reached from SetErrorMessage, after the constructor.
	/// </summary>
	private PictureBox ErrorIcon
	{
		get
		{
			if(this.errorIcon == null)
			{
				this.errorIcon = new PictureBox();

				this.errorIcon.Location	= new Point(this.fileList.Left, this.fileList.Top);
				this.errorIcon.Image	= s3browser_win32.Properties.Resources.im;
				this.errorIcon.Size		= s3browser_win32.Properties.Resources.im.Size;

				this.Controls.Add(this.errorIcon);
			}

			return this.errorIcon;
		}
	}

	private Label errorLabel;

	/// <summary>
	/// Created on first access 3 pixels to the right of ErrorIcon, which forces the icon to be
	/// created first.
	/// </summary>
	private Label ErrorLabel
	{
		get
		{
			if(this.errorLabel == null)
			{
				this.errorLabel = new Label();

				this.errorLabel.AutoSize	= true;
				this.errorLabel.Location	= new Point(this.ErrorIcon.Right + 3, this.ErrorIcon.Top);

				this.Controls.Add(this.errorLabel);
			}

			return this.errorLabel;
		}
	}

	/// <summary>
	/// The endpoint and selected id that the current rows were loaded for. Null means nothing is
	/// recorded, so the next sync reloads.
	/// </summary>
	private string currentEndpoint;
	private string currentSelection;

	/// <summary>
	/// Running totals, reset in ClearListing and added to in OnListingCompleted.
	/// </summary>
	private int entryCount;
	private int markerCount;
	private long totalSize;

	private PageListTab pageListTab;

	private ObjectBrowserTab objectBrowserTab;
	private ItemsTabPage itemsTabPage;
	private FileViewTab fileViewTab;
}
