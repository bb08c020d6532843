/*
 * Handles the main form's menu actions, click handlers and the results of background operations.
 * Results that arrive on worker threads are passed to the UI thread with BeginInvoke or Invoke
 * before any control is touched. HandleMessage rebuilds the log tree from a finished feed task and
 * queues a SearchTask, whose completion HandleUpdate merges into ItemIndex. It then prompts for a
 * folder change, shows an error report or shows an empty-tree tooltip. Profile menus and prompts
 * look up ItemIndex.GetItems(ApiContext.EndpointUrl), where null means no entry, and most click
 * handlers just open a dialog or forward to AppController.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using s3browser_win32.Properties;

public partial class MainForm3 : LayoutForm {

	/// <summary>
	/// State 7 is the only state in which the tree is rebuilt and HandleUpdate reads results. State
	/// 6 is the only state that leads to the error handling below.
	/// </summary>
	private void HandleMessage(AsyncOperation operation) {
		if (InvokeRequired) {
			// The call is re-posted to the UI thread without waiting, so the worker continues
			// while the operation object is handled later.
			BeginInvoke(new AsyncOperation.OperationHandler(HandleMessage), new object[] { operation });
			return;
		}

		logView.BeginUpdate();

		// Only in state 7 are the tree and content panel cleared and refilled from the feed items.
		// Every item name is also added to ApiContext.recentPaths on each such call, even if it is
		// already there.
		if (7 == operation.State) {
			FeedDownloadTask feedTask = operation as FeedDownloadTask;
			connectionManager.SetRepository(feedTask.Channel);
			logView.ClearNodes();
			contentPanel.ClearItems();
			RequestContext[] items = feedTask.Items;
			for (int i = 0; i < items.Length; i++) {
				RequestContext item = items[i];
				logView.AddFileNode(item.Name);
				ApiContext.recentPaths.Add(item.Name);
			}
		}

		// A search is queued on every call, whatever the state. HandleUpdate receives its
		// completion, possibly on a worker thread.
		if (AccountManager.SelectedAccount.CloudFrontSupported) {
			SearchTask searchTask = new SearchTask();
			searchTask.Completed += new AsyncOperation.OperationHandler(HandleUpdate);
			ConnectionManager.TransferHubStore.Instance.Enqueue(searchTask);
		}

		// The account's Headers are added as folder nodes after any file nodes, in every state.
		// Outside state 7 the tree is not cleared first, so they are added to whatever nodes it
		// already holds.
		Credential[] credentials = AccountManager.SelectedAccount.Headers;
		for (int i = 0; i < credentials.Length; i++) {
			logView.AddFolderNode(credentials[i].ToString());
		}

		logView.EndUpdate();

		// Error handling runs only when the operation is in state 6 and the tree ended up empty.
		// One specific error code offers ChangeFolder through a Yes/No box, and any other code
		// opens the error report.
		if (6 == operation.State && !logView.HasNodes) {
			if (StringTable.Get(62244) == operation.ErrorCode) {
				string message = StringTable.Get(13314);
				message += StringTable.Get(13396);
				if (DialogResult.Yes == MessageBox.Show(
					message,
					AppStrings.DetailsText,
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question)) {
					ChangeFolder();
				}
			} else {
				ErrorReporter.ShowErrorReport(operation);
			}
		}

		// The tooltip appears for any empty tree, including after the error prompt above.
		if (!logView.HasNodes) {
			alertPresenter.ShowTooltip(StringTable.Get(13438), StringTable.Get(13470));
		}

		// Menu items are always re-enabled, while the tools are enabled only if the tree holds
		// nodes.
		SetMenuItemsEnabled(true);
		SetToolsEnabled(logView.HasNodes);
		logView.SelectSavedNode();
	}

	private void HandleUpdate(AsyncOperation operation) {
		if (InvokeRequired) {
			BeginInvoke(new AsyncOperation.OperationHandler(HandleUpdate), new object[] { operation });
			return;
		}

		// Completions in any state other than 7 are ignored without notice.
		if (7 != operation.State) {
			return;
		}

		// Icons are refreshed after the merge so that the nodes reflect the updated index.
		ItemIndex.AddItems((operation as SearchTask).Results);
		logView.UpdateNodeIcons();
	}

	private void ChangeFolder() {
		UrlEntryDialog dialog = new UrlEntryDialog();
		if (DialogResult.OK != dialog.ShowDialog()) {
			return;
		}

		// The typed URL becomes a folder node, so the tree is no longer empty and the tools can be
		// enabled.
		logView.AddFolderNode(dialog.EnteredUrl.ToString());
		SetMenuItemsEnabled(true);
		SetToolsEnabled(true);
	}

	private void ShowHelp() {
		HelpLauncher.ShowHelpTopic(StringTable.Get(13508));
	}

	private void SetToolsVisible(bool visible) {
		// All four items are hidden when hiding is requested or nothing is selected. Otherwise
		// they are shown if any selected server has a suffix or has Kind 2. For example, [Kind 1
		// without suffix, Kind 2] shows them, and [Kind 1, Kind 1], both without suffix, hides
		// them.
		if (!visible || !ApiContext.HasSelection) {
			syncMenu.Visible = false;
			syncSeparator.Visible = false;
			toolsMenu.Visible = false;
			toolsSeparator.Visible = false;
			return;
		}

		bool hasActive = false;
		bool hasSecondKind = false;
		FileItem[] servers = ApiContext.SelectedServers;
		for (int i = 0; i < servers.Length; i++) {
			FileItem server = servers[i];
			if (server.HasSuffix) {
				hasActive = true;
				// Once a suffix is found, the Kind test for that server is skipped. Because the
				// two flags are ORed, this does not change the result.
				continue;
			}
			if (2 == server.Kind) {
				hasSecondKind = true;
			}
		}

		bool show = hasActive;
		show |= hasSecondKind;
		syncMenu.Visible = show;
		syncSeparator.Visible = show;
		toolsMenu.Visible = show;
		toolsSeparator.Visible = show;
	}

	private void EnableEditMenus() {
		// This differs from EnableViewMenus only in calling EnableOption instead of DisableOption.
		AppController.EnableOption();
		stopMenu.Enabled = true;
		startMenu.Enabled = true;
	}

	private void EnableViewMenus() {
		AppController.DisableOption();
		stopMenu.Enabled = true;
		startMenu.Enabled = true;
	}

	private void OpenProfile() {
		// The first entry's Label is used, or null when there are no entries.
		CacheItem2[] items = ItemIndex.GetItems(ApiContext.EndpointUrl);
		string name = null;
		if (null != items && items.Length > 0) {
			name = items[0].Label;
		}

		new S3BrowserForm2(name).ShowOrFocus();
	}

	private void EditProfile() {
		// The code reads items[0] before checking the length, so callers need GetItems to return
		// at least one entry. With more than one entry the user picks, and Cancel aborts.
		CacheItem2[] items = ItemIndex.GetItems(ApiContext.EndpointUrl);
		CacheItem2 item = items[0];

		if (items.Length > 1) {
			ItemSelectionForm selectionForm = new ItemSelectionForm(ApiContext.EndpointUrl, items);
			if (DialogResult.Cancel == selectionForm.ShowDialog()) {
				return;
			}
			item = selectionForm.SelectedItem;
		}

		new EntryEditorForm(item).ShowDialog();
	}

	private void UpdateProfileMenus() {
		// Only null counts as unavailable, so an empty array still enables these items.
		bool available = !(null == ItemIndex.GetItems(ApiContext.EndpointUrl));

		runMenu.Enabled = available;
		ContextLinkCopyItem.Enabled = available;
		openMenu.Enabled = available;
		ContextLinkSaveItem.Enabled = available;
	}

	private void UpdateSyncMenus() {
		bool available = !(null == ItemIndex.GetItems(ApiContext.EndpointUrl));

		// The same test as UpdateProfileMenus, but it sets visibility rather than enabled state.
		viewMenu.Visible = available;
		viewSeparator.Visible = available;
		helpMenu.Visible = available;
		helpSeparator.Visible = available;
	}

	private string PromptForProfile(string target) {
		CacheItem2[] items = ItemIndex.GetItems(target);
		// No entries returns null, and one entry returns its label without a dialog. More entries
		// open a picker built with ApiContext.EndpointUrl rather than target, and Cancel returns
		// null.
		if (null == items || items.Length < 1) {
			return null;
		}

		if (1 == items.Length) {
			return items[0].Label;
		}

		ItemSelectionForm selectionForm = new ItemSelectionForm(ApiContext.EndpointUrl, items);
		if (DialogResult.OK == selectionForm.ShowDialog()) {
			return selectionForm.SelectedItem.Label;
		}
		return null;
	}

	private void RunOnProfiles(string target, FileItem[] items) {
		bool noItems = null == items || items.Length < 1;
		bool manyItems = null != items && items.Length > 1;

		// A trial license allows exactly one item. A null or empty array leads to Text45, and
		// three items lead to Text48. Either way the user is offered a help link and the method
		// stops, so the rename path is blocked too.
		if (LicenseActivator.IsTrial && (noItems || manyItems)) {
			string message = noItems ? Resources.Text45 : Resources.Text48;
			message = message + StringTable.Get(37499) + Resources.Text44;
			if (DialogResult.Yes == MessageBox.Show(
				message,
				AppStrings.DetailsText,
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Asterisk)) {
				HelpLauncher.ShowHelpTopic(AppStrings.BuildLink(StringTable.Get(13564)));
			}
			return;
		}

		string profile = PromptForProfile(target);
		// With no profile the message names target, and the method returns whatever button is
		// pressed.
		if (String.IsNullOrEmpty(profile)) {
			MessageBox.Show(
				String.Format(StringTable.Get(13541), target),
				AppStrings.DetailsText, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
			return;
		}

		if (DialogResult.Yes !=
			MessageBox.Show(
				String.Format(StringTable.Get(14093), noItems ? StringTable.Get(14149) : StringTable.Get(14175)),
			AppStrings.DetailsText, MessageBoxButtons.YesNo, MessageBoxIcon.Question)) {
			return;
		}

		// No items means a rename of target. Otherwise the whole item array goes to the batch
		// operation.
		if (noItems) {
			AppController.StartRename(profile, target);
		} else {
			AppController.StartBatchOperation(profile, target, items);
		}
	}

	private static void CreateProfile() {
		BrowserForm browserForm = new BrowserForm(null, true);
		if (DialogResult.OK != browserForm.ShowDialog()) {
			return;
		}

		// The chosen path is wrapped in a Credential and sent with the current endpoint.
		// Cancelling the browser does nothing.
		AppController.ConfirmAndRun(ApiContext.EndpointUrl, new Credential(browserForm.SelectedPath));
	}

	private static void ChooseFolder() {
		FolderBrowserDialog dialog = new FolderBrowserDialog();
		// The dialog starts at the stored setting value. The chosen path is saved back before
		// ConfirmDeleteItem receives it, and Cancel leaves the setting untouched.
		dialog.SelectedPath = AppSettings.Instance.Language.Value;
		if (DialogResult.OK != dialog.ShowDialog()) {
			return;
		}

		AppSettings.Instance.Language.Value = dialog.SelectedPath;
		AppController.ConfirmDeleteItem(ApiContext.Config, dialog.SelectedPath);
	}

	protected override void Dispose(bool disposing) {
		if (disposing && (components != null)) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Builds an outer horizontal splitter (1008x730, split at 367) that holds in Panel1 an inner
	/// splitter whose 367 height matches that split (split at 246). Layout is suspended while
	/// properties are set and resumed at the end.
	/// </summary>
	private void InitializeComponent() {
		mainSplitter = new SplitContainer();
		innerSplitter = new SplitContainer();
		mainSplitter.Panel1.SuspendLayout();
		mainSplitter.SuspendLayout();
		innerSplitter.SuspendLayout();
		SuspendLayout();

		mainSplitter.BackColor = SystemColors.Control;
		mainSplitter.Dock = DockStyle.Fill;
		mainSplitter.Location = new Point(0, 0);
		mainSplitter.Name = StringTable.Get(14203);
		mainSplitter.Orientation = Orientation.Horizontal;
		mainSplitter.Panel1.BackColor = SystemColors.Control;
		mainSplitter.Panel1.Controls.Add(innerSplitter);
		mainSplitter.Panel2.BackColor = SystemColors.Control;
		mainSplitter.Panel2.Padding = new Padding(3);
		mainSplitter.Size = new Size(1008, 730);
		mainSplitter.SplitterDistance = 367;
		mainSplitter.TabIndex = 18;

		innerSplitter.BackColor = SystemColors.Control;
		innerSplitter.Dock = DockStyle.Fill;
		innerSplitter.Location = new Point(0, 0);
		innerSplitter.Name = StringTable.Get(14197);
		innerSplitter.Panel1.BackColor = SystemColors.Control;
		innerSplitter.Panel1.Padding = new Padding(3);
		innerSplitter.Panel2.BackColor = SystemColors.Control;
		innerSplitter.Panel2.Padding = new Padding(3, 3, 3, 1);
		innerSplitter.Size = new Size(1008, 367);
		innerSplitter.SplitterDistance = 246;
		innerSplitter.TabIndex = 18;

		AutoScaleDimensions = new SizeF(8f, 16f);
		AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new Size(1008, 730);
		Controls.Add(mainSplitter);
		Font = new Font(StringTable.Get(43007), 9.75f, FontStyle.Regular, GraphicsUnit.Point, 204);
		Margin = new Padding(4);
		MinimumSize = new Size(640, 480);
		Name = StringTable.Get(14146);
		StartPosition = FormStartPosition.Manual;

		mainSplitter.Panel1.ResumeLayout(false);
		mainSplitter.ResumeLayout(false);
		innerSplitter.ResumeLayout(false);
		ResumeLayout(false);
	}

	private void OnSyncClicked(object sender, EventArgs e) {
		ToggleWindowState();
	}

	private void OnExitClicked(object sender, EventArgs e) {
		Close();
	}

	private void OnTrayMouseUp(object sender, MouseEventArgs e) {
		// Only the left button restores the window, and other buttons do nothing here.
		if (MouseButtons.Left == e.Button) {
			ToggleWindowState();
		}
	}

	private void OnFormClosing(object sender, FormClosingEventArgs e) {
		// The tray icon is disposed on closing so that its icon leaves the notification area with
		// the form.
		trayIcon.Dispose();
	}

	private static void OnRefreshAll(object sender, EventArgs e) {
		AppController.NotifyChanged();
		AppController.CheckDayChanged();
	}

	/// <summary>
	/// Tray open item and left click: the window comes back and the tray icon follows the Persist
	/// setting again, as it does while the window is visible.
	/// </summary>
	private void ToggleWindowState() {
		Show();
		WindowState = FormWindowState.Normal;
		Activate();
		TrayIcon.Visible = AppSettings.Instance.Persist.BoolValue;
	}

	private void WireFormEvents() {
		// Each call attaches the handlers again, so running this twice makes them fire twice.
		Resize += SyncTrayState;
		FormClosing += OnTrayFormClosing;
	}

	/// <summary>
	/// AppController.Changed (account switched or added, bucket list changed) can come from a worker
	/// thread: the title, the accounts menu and the whole session are rebuilt on the UI thread.
	/// </summary>
	private void RefreshView() {
		if (InvokeRequired) {
			BeginInvoke(new AppController.SimpleHandler(RefreshView));
			return;
		}
		CreateMainTopMenu();
		PrepareMenu();
		ClearSession();
	}

	/// <summary>
	/// AppController.RaiseMessage: relists the current folder from the given page token, null
	/// meaning from the top (ClearMessage after an upload, a new folder, the refresh button).
	/// </summary>
	private void ShowStatusMessage(string pageToken) {
		if (InvokeRequired) {
			BeginInvoke(new AppController.MessageHandler(ShowStatusMessage), new object[] { pageToken });
			return;
		}
		OpenDownload(ApiContext.EndpointUrl, ApiContext.ApiKey, pageToken);
	}

	/// <summary>
	/// A newer version was found: a right-aligned entry on the menu bar opens the same help topic
	/// as the third help item, whose caption and icon it reuses.
	/// </summary>
	private void AddRightAlignedMenu() {
		if (InvokeRequired) {
			BeginInvoke(new AppController.SimpleHandler(AddRightAlignedMenu));
			return;
		}
		ToolStripMenuItem item = new ToolStripMenuItem(StringTable.a(12855), Resources.Image132);
		item.Alignment = ToolStripItemAlignment.Right;
		// Each call adds another entry, and nothing here removes an earlier one.
		item.Click += ApplyExtendedModeAgain;
		MainMenuStrip.Items.Add(item);
	}

	/// <summary>
	/// Result of the folder size dialog (AppController.EditItems), shown over the file list in the
	/// format of the footer summary.
	/// </summary>
	private void ShowNotification(int files, long bytes) {
		// With files equal to 1 the plural part is an empty string, while 5 files appends
		// StringTable.Get(13711). The byte count is formatted through FormatByteSize with false,
		// and 3000 is passed to ShowMessage.
		viewController.ShowMessage(string.Format(StringTable.Get(13725), files, files == 1 ? "" : StringTable.Get(13711), ByteSizeFormatter.FormatByteSize(bytes, false)), 3000);
	}

	/// <summary>
	/// FileFilter2: the download target exists. 1 overwrite, 2 skip, 3 and 4 the same for all files.
	/// Asked from worker threads, so the dialog is shown through Invoke.
	/// </summary>
	private int ShowInputDialog(string file) {
		if (InvokeRequired) {
			// Invoke is synchronous, so the worker waits for the user's choice and gets it back as
			// a boxed int.
			return (int)Invoke(new FileFilter2.PathResolver(ShowInputDialog), new object[] { file });
		}
		ChoiceDialog dialog = new ChoiceDialog(new Size(592, 177));
		dialog.Message = file;
		dialog.ShowDialog();
		// Choice is returned however the dialog was closed.
		return dialog.Choice;
	}

	/// <summary>
	/// CallbackFileFilter: an encrypted file needs its password. 1 decrypt with the typed password,
	/// 2 keep the file encrypted, 3 skip it. Through Invoke, the ref values come back in the array.
	/// </summary>
	private void ShowEditDialog(string file, ref int settings, ref bool applyToAll, ref string password) {
		if (InvokeRequired) {
			object[] args = new object[] { file, settings, applyToAll, password };
			Invoke(new CallbackFileFilter.FileDecisionHandler(ShowEditDialog), args);
			settings = (int)args[1];
			applyToAll = (bool)args[2];
			password = (string)args[3];
			return;
		}
		FileSelectionForm dialog = new FileSelectionForm(file);
		dialog.ShowDialog();
		settings = dialog.Result;
		applyToAll = dialog.RememberChecked;
		password = dialog.EditedPath;
	}

	private void ShowFilterDialog(string file, ref int settings, ref bool applyToAll, ref string password) {
		// Forwards unchanged, so both delegate paths show the same dialog.
		ShowEditDialog(file, ref settings, ref applyToAll, ref password);
	}

	/// <summary>
	/// AsyncOperation.ErrorTextRequested: a task needs an MFA code. Cancel leaves it null.
	/// </summary>
	private void PromptForText(out string code) {
		string text = null;
		// Invoke is called without an InvokeRequired check. The captured local carries the answer
		// out, and because Invoke waits, text is set before it is copied to code.
		Invoke(new MethodInvoker(delegate {
			InputDialog dialog = new InputDialog();
			if (DialogResult.OK == dialog.ShowDialog()) {
				text = dialog.InputText;
			}
		}));
		code = text;
	}

	private void RunScript(string name) {
		// Same call as RunForProfile: the name takes the place RunDefault gives ApiContext.ApiKey,
		// and the null page token lists from the top.
		OpenDownload(ApiContext.EndpointUrl, name, null);
	}

	private void OnReloadClicked() {
		CancelDownload();
	}

	private void ApplyMenuState() {
		// Edit items are enabled when any server is selected, and then each tab and the tracker
		// are synced in turn.
		SetEditItemsEnabled(ApiContext.SelectedServers.Length > 0);
		connectionManager.SyncTab();
		editOps.RefreshState();
		advancedTab.SyncView();
		historyTab.OnTabActivated();
		activityTracker.LoadCurrentFolder();
	}

	private void RunForProfile(string name) {
		OpenDownload(ApiContext.EndpointUrl, name, null);
	}

	private void SetStatusText(string text) {
		contentPanel.ApplyFilter(text);
	}

	private void RunDefault() {
		OpenDownload(ApiContext.EndpointUrl, ApiContext.ApiKey, null);
	}

	private void EnableSyncMenus() {
		connectionManager.RefreshTab();
		advancedTab.RefreshView();
		activityTracker.SyncSelection();
	}

	private static void OnShowAbout(object sender, EventArgs e) {
		new UrlInputDialog().ShowDialog();
	}

	private static void OnRunProfile(object sender, EventArgs e) {
		AppController.ConfirmAndOpen(ApiContext.EndpointUrl);
	}

	private static void OnStopAll(object sender, EventArgs e) {
		AppController.NotifyChanged();
	}

	private static void OnCreateProfileClicked(object sender, EventArgs e) {
		CreateProfile();
	}

	private static void OnChooseFolderClicked(object sender, EventArgs e) {
		ChooseFolder();
	}

	private void OnPauseClicked(object sender, EventArgs e) {
		connectionManager.DeactivateTab();
	}

	private void OnChangeFolderClicked(object sender, EventArgs e) {
		ChangeFolder();
	}

	private void OnOpenFolderClicked(object sender, EventArgs e) {
		ShowHelp();
	}

	private static void OnCheckUpdates(object sender, EventArgs e) {
		new MainForm().ShowOrFocus();
	}

	private static void OnBackupClicked(object sender, EventArgs e) {
		new PageEditorForm(ApiContext.EndpointUrl).ShowOrFocus();
	}

	private static void OnOptionsClicked(object sender, EventArgs e) {
		new SelectionDialog(ApiContext.EndpointUrl).ShowDialog();
	}

	private static void OnScheduleClicked(object sender, EventArgs e) {
		new CredentialsDialog(ApiContext.EndpointUrl).ShowDialog();
	}

	private static void OnHistoryClicked(object sender, EventArgs e) {
		new ConnectionDialog(ApiContext.EndpointUrl).ShowDialog();
	}

	private static void OnSupportClicked(object sender, EventArgs e) {
		new BookmarkEditorForm(ApiContext.EndpointUrl).ShowDialog();
	}
}
