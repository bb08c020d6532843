public partial class MainForm2 : BaseForm {

  /// <summary>
  /// Callback for an AsyncOperation. When it is raised off the UI thread, it re-posts itself
  /// through BeginInvoke with the same operation and returns, so everything below runs on the UI
  /// thread. The list is rebuilt between BeginUpdate and EndUpdate. Whether any nodes remain
  /// afterwards then drives the error reporting, the empty-list balloon and the edit menu state.
  /// </summary>
  private void RefreshBrowser(AsyncOperation a) {
    if (this.InvokeRequired) {
      AsyncOperation.OperationHandler handler = new AsyncOperation.OperationHandler(this.RefreshBrowser);
      this.BeginInvoke(handler, a);
      return;
    }
    this.objectListView.BeginUpdate();
    // Only in state 7 is the operation read as a ChangeNotification. The store is replaced and the
    // list and cache are cleared before one node is re-added per entry of hd_, each also queued in
    // LinkHelper.pendingLinks. In any other state the existing nodes are kept.
    if (7 == a.State) {
      this.objectListController.SetStore((a as ChangeNotification).b);
      this.objectListView.ClearNodes();
      this.cacheController.ClearItems();
      ColumnValue[] columns = (a as ChangeNotification).hd_;
      int index = 0;
      while (index < columns.Length) {
        ColumnValue column = columns[index];
        this.objectListView.AddNode(column.a);
        LinkHelper.pendingLinks.Add(column.a);
        index++;
      }
    }
    // The CompositeRequest is only started here. HandleCloudFrontStatus receives its completion
    // later, possibly on another thread.
    if (AccountStore.SelectedProvider.CloudFrontSupported) {
      CompositeRequest request = new CompositeRequest();
      request.a += new AsyncOperation.OperationHandler(this.HandleCloudFrontStatus);
      ItemRegistry.Instance.QuinaryItem.h(request);
    }
    // Leaf nodes from the selected provider's f_ are appended in every state, after any nodes
    // added above. A failed load can therefore still leave the list non-empty.
    NameValuePair[] pairs = AccountStore.SelectedProvider.f_;
    int pairIndex = 0;
    while (pairIndex < pairs.Length) {
      NameValuePair pair = pairs[pairIndex];
      this.objectListView.AddLeafNode(pair.ToString());
      pairIndex++;
    }
    this.objectListView.EndUpdate();
    // Errors are shown only when the state is 6 and no node at all was added. An ErrorCode equal
    // to string 64101 gets a Yes/No prompt that can lead to AddItemFromDialog; any other code goes
    // to the generic transfer error display.
    if (6 == a.State && !this.objectListView.HasNodes) {
      if (StringTable.a(64101) == a.ErrorCode) {
        string str = StringTable.a(16223);
        str += StringTable.a(16245);
        if (System.Windows.Forms.DialogResult.Yes == System.Windows.Forms.MessageBox.Show(str, Endpoints.ReportUrl, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question)) {
          this.AddItemFromDialog();
        }
      } else {
        TransferErrorReporter.ShowTransferError(a);
      }
    }
    // This is tested again after error handling, so the balloon also appears when the operation
    // completed with zero nodes.
    if (!this.objectListView.HasNodes) {
      this.messageNotifier.ShowBalloonTip(StringTable.a(16035), StringTable.a(16067));
    }
    this.SetToolbarEnabled(true);
    this.SetEditMenuEnabled(this.objectListView.HasNodes);
    // Runs after EndUpdate so the selection is restored against the final set of nodes.
    this.objectListView.RestoreSelection();
  }

  /// <summary>
  /// Completion handler for the request started in RefreshBrowser, marshalled to the UI thread the
  /// same way. Any state other than 7 is ignored. On 7, TagIndex is rebuilt from Results before
  /// UpdateNodeImages, so the node images are refreshed against the new index.
  /// </summary>
  private void HandleCloudFrontStatus(AsyncOperation a) {
    if (this.InvokeRequired) {
      AsyncOperation.OperationHandler handler = new AsyncOperation.OperationHandler(this.HandleCloudFrontStatus);
      this.BeginInvoke(handler, a);
      return;
    }
    if (7 != a.State) {
      return;
    }
    TagIndex.Rebuild((a as CompositeRequest).Results);
    this.objectListView.UpdateNodeImages();
  }

  /// <summary>
  /// The list is known to be non-empty once a leaf is added, so the edit menu is enabled directly
  /// instead of checking HasNodes.
  /// </summary>
  private void AddItemFromDialog() {
    PathPickerDialog dialog = new PathPickerDialog();
    if (System.Windows.Forms.DialogResult.OK == dialog.ShowDialog()) {
      this.objectListView.AddLeafNode(dialog.CurrentQuery.ToString());
      this.SetToolbarEnabled(true);
      this.SetEditMenuEnabled(true);
    }
  }

  private void OpenHelp() {
    HelpLauncher.ShowHelp(StringTable.a(15877));
  }

  /// <summary>
  /// A false argument or no selection hides all four tray items. Otherwise they are shown when at
  /// least one selected entry has HasSuffix or has Kind 2. Example: entries {HasSuffix=false,
  /// Kind=1} and {HasSuffix=false, Kind=2} set flag, so the items become visible.
  /// </summary>
  private void SetMenuVisibility(bool a) {
    if (!a || !LinkHelper.HasSelection) {
      this.trayHideMenuItem.Visible = false;
      this.trayHideSeparator.Visible = false;
      this.trayShowMenuItem.Visible = false;
      this.traySeparator.Visible = false;
      return;
    }
    bool flag1 = false;
    bool flag = false;
    DocumentEntry[] entries = LinkHelper.SelectedArray;
    for (int index = 0; index < entries.Length; ++index) {
      DocumentEntry entry = entries[index];
      if (entry.HasSuffix)
        flag1 = true;
      else if (2 == entry.Kind)
        flag = true;
    }
    // Either condition shows the same four items, so the flags are merged.
    flag1 |= flag;
    this.trayHideMenuItem.Visible = flag1;
    this.trayHideSeparator.Visible = flag1;
    this.trayShowMenuItem.Visible = flag1;
    this.traySeparator.Visible = flag1;
  }

  /// <summary>
  /// Differs from EnableRefreshMenu only in which FileOperations call runs first; both then enable
  /// the same two menu items.
  /// </summary>
  private void EnableNavigationMenu() {
    FileOperations.i();
    this.refreshMenuItem.Enabled = true;
    this.enableMenuItem.Enabled = true;
  }

  private void EnableRefreshMenu() {
    FileOperations.j();
    this.refreshMenuItem.Enabled = true;
    this.enableMenuItem.Enabled = true;
  }

  /// <summary>
  /// Passes the Label of the first resource found for the current endpoint, or null when the lookup
  /// gives null or an empty array; a() is called in either case.
  /// </summary>
  private void OpenSelectedObject() {
    Resource[] resources = TagIndex.Find(LinkHelper.Endpoint);
    string str = (string) null;
    if (resources != null && resources.Length > 0) {
      str = resources[0].Label;
    }
    new ObjectDeleter(str).a();
  }

  /// <summary>
  /// With several resources, the user picks one in ObjectPropertiesDialog. Cancel ends without
  /// showing the form; otherwise the dialog's bk_ replaces the first resource.
  /// </summary>
  private void ShowObjectProperties() {
    Resource[] resources = TagIndex.Find(LinkHelper.Endpoint);
    Resource resource = resources[0];
    if (resources.Length > 1) {
      ObjectPropertiesDialog dialog = new ObjectPropertiesDialog(LinkHelper.Endpoint, resources);
      if (System.Windows.Forms.DialogResult.Cancel == dialog.ShowDialog())
        return;
      resource = dialog.bk_;
    }
    new ObjectPropertiesForm(resource).ShowDialog();
  }

  /// <summary>
  /// Items are enabled whenever Find returns any array, including an empty one.
  /// </summary>
  private void UpdateEditMenuState() {
    bool flag = null != TagIndex.Find(LinkHelper.Endpoint);
    this.openMenuItem.Enabled = flag;
    this.deleteMenuItem.Enabled = flag;
    this.FolderItem.Enabled = flag;
    this.SearchItem.Enabled = flag;
  }

  /// <summary>
  /// The same Find test drives the visibility of the import and export items and their separators.
  /// </summary>
  private void UpdateToolbarSeparators() {
    bool flag = null != TagIndex.Find(LinkHelper.Endpoint);
    this.importMenuItem.Visible = flag;
    this.importSeparator.Visible = flag;
    this.exportSeparator.Visible = flag;
    this.exportMenuItem.Visible = flag;
  }

  /// <summary>
  /// Returns null when nothing is found and the only Label when exactly one resource matches.
  /// Otherwise it asks the user, with the dialog built for LinkHelper.Endpoint rather than a, and
  /// returns null on anything but OK.
  /// </summary>
  private string ChooseObjectPath(string a) {
    Resource[] resources = TagIndex.Find(a);
    if (resources == null || resources.Length < 1)
      return (string) null;
    if (1 == resources.Length)
      return resources[0].Label;
    ObjectPropertiesDialog dialog = new ObjectPropertiesDialog(LinkHelper.Endpoint, resources);
    if (System.Windows.Forms.DialogResult.OK == dialog.ShowDialog())
      return dialog.bk_.Label;
    return (string) null;
  }

  /// <summary>
  /// flag1 marks a null or empty entries array and flag2 more than one entry, so exactly one entry
  /// leaves both false. Example: a trial with three entries sets flag2, builds the fz-based
  /// message, and on Yes opens the update help page without transferring anything.
  /// </summary>
  private void ConfirmTransfer(string a, DocumentEntry[] entries) {
    bool flag1 = null == entries || entries.Length < 1;
    bool flag2 = null != entries && entries.Length > 1;
    string s;
    if (LicenseActivator.IsTrial && (flag1 || flag2)) {
      s = flag1 ? s3browser_win32.Properties.Resources.fw : s3browser_win32.Properties.Resources.fz;
      s = s + StringTable.a(39072) + s3browser_win32.Properties.Resources.fv;
      if (System.Windows.Forms.MessageBox.Show(s, Endpoints.ReportUrl, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Asterisk) != System.Windows.Forms.DialogResult.Yes)
        return;
      HelpLauncher.ShowHelp(Endpoints.ForUpdateUrl(StringTable.a(15917)));
      return;
    }
    // Beyond the trial gate, the target path comes from ChooseObjectPath; a null or empty result
    // shows a message formatted with a and stops.
    s = this.ChooseObjectPath(a);
    if (string.IsNullOrEmpty(s)) {
      System.Windows.Forms.MessageBox.Show(string.Format(StringTable.a(15910), (object) a), Endpoints.ReportUrl, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation);
    } else {
      // The confirmation text uses string 15750 when there are no entries and 15756 otherwise. On
      // Yes, the no-entry case calls ak and any other case calls al with the entries.
      if (System.Windows.Forms.DialogResult.Yes != System.Windows.Forms.MessageBox.Show(string.Format(StringTable.a(15966), !flag1 ? (object) StringTable.a(15756) : (object) StringTable.a(15750)), Endpoints.ReportUrl, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question))
        return;
      if (flag1)
        FileOperations.ak(s, a);
      else
        FileOperations.al(s, a, entries);
    }
  }

  /// <summary>
  /// On OK, the dialog's br_ is wrapped in a NameValuePair and passed with the current endpoint to
  /// ap.
  /// </summary>
  private static void ShowNewConnectionDialog() {
    ConnectionDialog dialog = new ConnectionDialog(null, true);
    if (System.Windows.Forms.DialogResult.OK != dialog.ShowDialog())
      return;
    FileOperations.ap(LinkHelper.Endpoint, new NameValuePair(dialog.br_));
  }

  /// <summary>
  /// The picker is pre-filled with the stored path. On OK, the setting is overwritten before bc
  /// receives the client and the new path.
  /// </summary>
  private static void ChooseDownloadFolder() {
    System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
    folderBrowserDialog.SelectedPath = AppSettings.hc_.ah.a;
    if (System.Windows.Forms.DialogResult.OK != folderBrowserDialog.ShowDialog())
      return;
    AppSettings.hc_.ah.a = folderBrowserDialog.SelectedPath;
    FileOperations.bc(LinkHelper.Client, folderBrowserDialog.SelectedPath);
  }

  protected override void Dispose(bool disposing) {
    if (disposing && this.components != null)
      this.components.Dispose();
    base.Dispose(disposing);
  }

  /// <summary>
  /// Layout is suspended on every container before configuration and resumed at the end.
  /// detailSplitContainer sits inside Panel1 of mainSplitContainer, and its height of 367 matches
  /// the outer SplitterDistance.
  /// </summary>
  private void InitializeComponent() {
    this.mainSplitContainer = new System.Windows.Forms.SplitContainer();
    this.detailSplitContainer = new System.Windows.Forms.SplitContainer();
    this.mainSplitContainer.Panel1.SuspendLayout();
    this.mainSplitContainer.SuspendLayout();
    this.detailSplitContainer.SuspendLayout();
    this.SuspendLayout();
    this.mainSplitContainer.BackColor = System.Drawing.SystemColors.Control;
    this.mainSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
    this.mainSplitContainer.Location = new System.Drawing.Point(0, 0);
    this.mainSplitContainer.Name = StringTable.a(15766);
    this.mainSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
    this.mainSplitContainer.Panel1.BackColor = System.Drawing.SystemColors.Control;
    this.mainSplitContainer.Panel1.Controls.Add((System.Windows.Forms.Control) this.detailSplitContainer);
    this.mainSplitContainer.Panel2.BackColor = System.Drawing.SystemColors.Control;
    this.mainSplitContainer.Panel2.Padding = new System.Windows.Forms.Padding(3);
    this.mainSplitContainer.Size = new System.Drawing.Size(1008, 730);
    this.mainSplitContainer.SplitterDistance = 367;
    this.mainSplitContainer.TabIndex = 18;
    this.detailSplitContainer.BackColor = System.Drawing.SystemColors.Control;
    this.detailSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
    this.detailSplitContainer.Location = new System.Drawing.Point(0, 0);
    this.detailSplitContainer.Name = StringTable.a(15782);
    this.detailSplitContainer.Panel1.BackColor = System.Drawing.SystemColors.Control;
    this.detailSplitContainer.Panel1.Padding = new System.Windows.Forms.Padding(3);
    this.detailSplitContainer.Panel2.BackColor = System.Drawing.SystemColors.Control;
    this.detailSplitContainer.Panel2.Padding = new System.Windows.Forms.Padding(3, 3, 3, 1);
    this.detailSplitContainer.Size = new System.Drawing.Size(1008, 367);
    this.detailSplitContainer.SplitterDistance = 246;
    this.detailSplitContainer.TabIndex = 18;
    this.AutoScaleDimensions = new System.Drawing.SizeF(8f, 16f);
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    this.ClientSize = new System.Drawing.Size(1008, 730);
    this.Controls.Add((System.Windows.Forms.Control) this.mainSplitContainer);
    this.Font = new System.Drawing.Font(StringTable.a(44661), 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte) 204);
    this.Margin = new System.Windows.Forms.Padding(4);
    this.MinimumSize = new System.Drawing.Size(640, 480);
    this.Name = StringTable.a(15775);
    this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
    this.mainSplitContainer.Panel1.ResumeLayout(false);
    this.mainSplitContainer.ResumeLayout(false);
    this.detailSplitContainer.ResumeLayout(false);
    this.ResumeLayout(false);
  }

  private void OnShowMainWindow(object a, System.EventArgs e) {
    this.ApplyWindowState();
  }

  private void OnExitClicked(object a, System.EventArgs e) {
    this.Close();
  }

  /// <summary>
  /// Only the left button restores the window; other buttons are ignored here.
  /// </summary>
  private void OnTrayIconMouseUp(object a, System.Windows.Forms.MouseEventArgs e) {
    if (System.Windows.Forms.MouseButtons.Left != e.Button)
      return;
    this.ApplyWindowState();
  }

  /// <summary>
  /// The tray icon is disposed while the form closes.
  /// </summary>
  private void OnFormClosing(object a, System.Windows.Forms.FormClosingEventArgs e) {
    this.trayIcon.Dispose();
  }

  /// <summary>
  /// Runs FileOperations.d and then f; OnRefreshClicked runs d alone.
  /// </summary>
  private static void OnApplicationExit(object a, System.EventArgs e) {
    FileOperations.d();
    FileOperations.f();
  }

  /// <summary>
  /// Opens path a under the current endpoint with a null third argument, exactly as NavigateTo
  /// does.
  /// </summary>
  private void NavigateToPath(string a) {
    this.OpenItem2(LinkHelper.Endpoint, a, (string) null);
  }

  private void RefreshView() {
    this.CancelPending();
  }

  /// <summary>
  /// The view menu is enabled only when at least one entry is selected; each controller then syncs
  /// in this fixed order.
  /// </summary>
  private void UpdateMenuItems() {
    this.SetViewMenuEnabled(0 < LinkHelper.SelectedArray.Length);
    this.objectListController.SyncWithSelection();
    this.transferController.Refresh();
    this.uploadController.RefreshPages();
    this.statusController.OnTabSelected();
    this.downloadController.SyncWithTree();
  }

  private void NavigateTo(string a) {
    this.OpenItem2(LinkHelper.Endpoint, a, (string) null);
  }

  /// <summary>
  /// The text is forwarded to cacheController.ApplyFilter.
  /// </summary>
  private void ShowStatusMessage(string a) {
    this.cacheController.ApplyFilter(a);
  }

  /// <summary>
  /// Opens the ClientKey location of the current endpoint.
  /// </summary>
  private void NavigateToHome() {
    this.OpenItem2(LinkHelper.Endpoint, LinkHelper.ClientKey, (string) null);
  }

  /// <summary>
  /// Each controller re-applies the current selection or location in turn.
  /// </summary>
  private void ResetConnections() {
    this.objectListController.RefreshSelection();
    this.uploadController.ApplySelection();
    this.downloadController.UpdateLocation();
  }

  private static void OnAboutClicked(object a, System.EventArgs e) {
    new ServerAddressDialog().ShowDialog();
  }

  private static void OnCopyPathClicked(object a, System.EventArgs e) {
    FileOperations.ay(LinkHelper.Endpoint);
  }

  private static void OnRefreshClicked(object a, System.EventArgs e) {
    FileOperations.d();
  }

  private static void OnNewConnectionClicked(object a, System.EventArgs e) {
    MainForm2.ShowNewConnectionDialog();
  }

  private static void OnChooseFolderClicked(object a, System.EventArgs e) {
    MainForm2.ChooseDownloadFolder();
  }

  private void OnToolbarRefreshClicked(object a, System.EventArgs e) {
    this.objectListController.ResetSelection();
  }

  private void OnAddItemClicked(object a, System.EventArgs e) {
    this.AddItemFromDialog();
  }

  private void OnHelpClicked(object a, System.EventArgs e) {
    this.OpenHelp();
  }

  private static void OnSettingsClicked(object a, System.EventArgs e) {
    new ch().a();
  }

  private static void OnUploadClicked(object a, System.EventArgs e) {
    new ce(LinkHelper.Endpoint).a();
  }

  /// <summary>
  /// This and the handlers below open a modal dialog bound to the current endpoint and ignore its
  /// result.
  /// </summary>
  private static void OnOptionsClicked(object a, System.EventArgs e) {
    new AccountDialog(LinkHelper.Endpoint).ShowDialog();
  }

  private static void OnLogClicked(object a, System.EventArgs e) {
    new ConnectionDialog2(LinkHelper.Endpoint).ShowDialog();
  }

  private static void OnAccountClicked(object a, System.EventArgs e) {
    new SettingsDialog(LinkHelper.Endpoint).ShowDialog();
  }

  private static void OnAboutBoxClicked(object a, System.EventArgs e) {
    new ItemListForm(LinkHelper.Endpoint).ShowDialog();
  }
}
