using System;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

/// <summary>
/// Tab page that lists named items for the current endpoint and entry, and edits them locally
/// through dialogs before handing them to FileOperations.bh. Loading runs as a HeaderFetchTask on
/// the controller, and the list is rebuilt from the items field on completion.
/// </summary>
public class ItemsTabPage : TabPage {
    /// <summary>
    /// Breadcrumb-style strip fed by LoadEntries and Refresh. Its Entries are read back by
    /// UpdateAllToggle and SaveItems, so it also acts as the record of the current location.
    /// </summary>
    private LogToolStrip entryStrip = new LogToolStrip();
    private FileListView listView;
    private BalloonNotifier notifier;
    
    private ToolStrip toolStrip = new ToolStrip();
    private ToolStripButton addButton = new ToolStripButton();
    private ToolStripButton editButton = new ToolStripButton();
    private ToolStripButton removeButton = new ToolStripButton();
    private LinkLabelHost propertiesLink = new LinkLabelHost();
    private CheckBoxHost allCheckBox = new CheckBoxHost();
    private ToolStripSeparator rightSeparator = new ToolStripSeparator();
    private ToolStripButton reloadButton = new ToolStripButton();
    private ToolStripButton saveButton = new ToolStripButton();
    
    private AccountController controller;
    /// <summary>
    /// Cache of the last endpoint loaded. Refresh compares it and currentAddress to skip a reload
    /// when nothing changed, and Activate clears both so the next Refresh always reloads.
    /// </summary>
    public string currentPath;
    public DocumentEntry currentAddress;
    private TabControl tabControl;
    /// <summary>
    /// Set only by OpenPage. Backspace in the list returns to this page when it is not null.
    /// </summary>
    private TabPage previousPage;
    /// <summary>
    /// The model behind the list. FillList rebuilds every row from it, and each row's Tag points
    /// back to its item for edit, remove and button state.
    /// </summary>
    private List<NamedItem> items = new List<NamedItem>();

    /// <summary>
    /// Created on first use with argument 1, so a page that never loads never builds a controller.
    /// </summary>
    private AccountController Controller { get { if (this.controller == null) this.controller = new AccountController(1); return this.controller; } }

    public ItemsTabPage(TabControl tabControl) {
        this.tabControl = tabControl;
        this.tabControl.SelectedIndexChanged += OnTabSelectionChanged;
        this.Text = "NULL";
        this.Padding = new Padding(3);
        this.AutoScroll = true;
        this.BuildLayout();
        // Runs after BuildLayout because BuildToolStrip sets Checked to false. Restoring the saved
        // value earlier would be overwritten.
        this.allCheckBox.Checked = AppSettings.hc_.@as.hb_;
        FileOperations.f += new FileOperations.ChangedHandler(this.OnFilesChanged);
    }
    /// <summary>
    /// Setting SelectedTab can itself raise SelectedIndexChanged and run Refresh. The explicit
    /// Refresh afterwards then finds the cache already matching and returns, so only one load
    /// starts.
    /// </summary>
    public void Activate() {
        if (this.Parent == null) return;
        this.currentPath = null;
        this.currentAddress = null;
        (Parent as TabControl).SelectedTab = this;
        this.Refresh();
    }
    public new void Refresh() {
        // Only the tab that is currently selected reacts, so background pages do not start
        // fetches.
        if (this.Parent == null || this != (Parent as TabControl).SelectedTab) return;
        if (string.IsNullOrEmpty(LinkHelper.Endpoint)) {
            this.SetControlsEnabled(false);
            return;
        }

        this.reloadButton.Enabled = !LinkHelper.HasMultiple;
        // With several selections the list is emptied rather than loaded. The strip shows the
        // whole selection and the ALL toggle is hidden.
        if (LinkHelper.HasMultiple) {
            this.currentPath = null;
            this.currentAddress = null;
            this.listView.Items.Clear();       
            this.items.Clear();
            this.entryStrip.AddEntries(LinkHelper.Endpoint, LinkHelper.SelectedArray);
            this.UpdateAllToggle(false);
            return;
        }
        // Example: the same endpoint and the same FirstSelected (compared with ==) as the last
        // call means no new task is queued.
        if (LinkHelper.Endpoint == this.currentPath && LinkHelper.FirstSelected == this.currentAddress) return;
        this.currentPath = LinkHelper.Endpoint;
        this.currentAddress = LinkHelper.FirstSelected;
        this.LoadEntries(this.currentPath, this.currentAddress);
    }
    public void OpenPage(DocumentEntry entry, TabPage page) {
        if (this.Parent == null) return;
        (Parent as TabControl).SelectedTab = this;
        // Overwrites whatever a selection-triggered Refresh may have cached with the caller's
        // entry, then loads it explicitly.
        this.currentPath = LinkHelper.Endpoint; this.currentAddress = entry; this.previousPage = page;
        this.LoadEntries(this.currentPath, this.currentAddress);
    }
    /// <summary>
    /// Updates the strip and the ALL toggle, disables every control, and queues the fetch. The
    /// controls stay disabled until OnTaskFinished runs, so no edits can touch items while the load
    /// is in flight.
    /// </summary>
    private void LoadEntries(string path, DocumentEntry entry) {
        this.entryStrip.AddEntry(path, entry);
        // A null entry counts as the root level, which always shows the ALL toggle.
        var isRoot = (null == entry);
        this.UpdateAllToggle(isRoot);
        // g() is called only while c is false, and always before the task is handed to h.
        if (!this.Controller.c) this.Controller.g();
        this.SetControlsEnabled(false);

        var task = new HeaderFetchTask(path, entry);

        // The handler is attached before the task is submitted, so a task that completes
        // immediately is still reported.
        task.a += new AsyncOperation.OperationHandler(this.OnTaskFinished);

        this.Controller.h(task);
    }
    private void OnTaskFinished(AsyncOperation task) {
        // Completion can arrive off the UI thread. BeginInvoke reposts the same call to the UI
        // thread, and the early return keeps the body from running twice.
        if (this.InvokeRequired) { this.BeginInvoke(new AsyncOperation.OperationHandler(this.OnTaskFinished), new object[] { task }); return; }
        // Items and rows are cleared for every outcome, so a failed load leaves an empty list.
        this.items.Clear();

        this.listView.Items.Clear();
        this.SetControlsEnabled(true);
        if (task.State == 7) {
            // If the selection became multiple while the task ran, the result is dropped and the
            // list stays clear, as Refresh left it.
            if (LinkHelper.HasMultiple) return;
            this.items.AddRange((task as HeaderFetchTask).Headers2);
            this.FillList();
            return;
        }
        // Any error other than these two credential codes shows the error details and stops.
        // Details stays null except for NoSuchBucket, where concatenating onto null yields just
        // the appended text.
        if ("InvalidAccessKeyId" != task.ErrorCode &&
            "SignatureDoesNotMatch" != task.ErrorCode) {
            string details = null;
            if ("NoSuchBucket" == task.ErrorCode) {
                details += "\r\n* On Amazon S3, bucket names are global - you cannot create a bucket with a name owned by someone else, e.g. the name already exists.\r\nBucket names are unique across the entire S3 system and take effect immediately.";
                details += "\r\n\r\nPRO TIP! To create a bucket with more flexible naming rules, add random identifier to bucket name, e.g. rather than mybucket, try mybucket3htz7.";
            }

            TransferErrorReporter.ShowTransferErrorDetails(task, null, details);
            return;
        }
        // For the two credential codes, a retry happens only if the key's entry HasSuffix and
        // AccountController.d returns true for a DeleteTask on the same bucket and key. The retry
        // reloads that bucket and key, which runs this method again.
        if (!new DocumentEntry(task.ObjectKey).HasSuffix) return;
        if (!AccountController.d(new DeleteTask(task.BucketName, task.ObjectKey))) return;

        this.LoadEntries(task.BucketName, new DocumentEntry(task.ObjectKey));
    }

    private void BuildLayout() {
        // The list view is built first because the context menu and the notifier attach to it.
        // Being added first also puts it at the front of the z-order, so it is docked last and
        // fills the space the strips leave.
        this.BuildListView();
        this.AddEntryStrip();
        this.BuildContextMenu();
        this.BuildToolStrip();
        this.notifier = new BalloonNotifier(this.listView);
    }
    private void AddEntryStrip() {
        this.Controls.Add(this.entryStrip);
    }
    private void BuildToolStrip() {
        this.toolStrip.Font = new Font("Microsoft Sans Serif", 9.75F);
        this.toolStrip.Padding = new Padding(0, 2, 0, 0);
        this.toolStrip.ImageScalingSize = new Size(32, 32);
        this.toolStrip.Dock = DockStyle.Bottom;
        this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
        this.Controls.Add(this.toolStrip);
        this.addButton.Text = "&Up";
        this.addButton.Image = s3browser_win32.Properties.Resources.h;
        this.addButton.ImageScaling = ToolStripItemImageScaling.None;
        this.addButton.Padding = new Padding(4);
        this.addButton.Margin = new Padding(1, 1, 3, 1);
        this.addButton.ToolTipText = "Go to parent directory";
        this.addButton.Click += OnAddClick;
        this.toolStrip.Items.Add(this.addButton);
        this.toolStrip.Items.Add(new ToolStripSeparator());

        this.editButton.Text = "&Download";
        this.editButton.Image = s3browser_win32.Properties.Resources.cx;
        this.editButton.ImageScaling = ToolStripItemImageScaling.None;
        this.editButton.Padding = new Padding(4);
        this.editButton.Margin = new Padding(1, 1, 3, 1);
        this.editButton.ToolTipText = "Download from S3 to local disk";
        this.editButton.Enabled = false;
        this.editButton.Click += OnEditClick;
        this.toolStrip.Items.Add(this.editButton);
        this.toolStrip.Items.Add(new ToolStripSeparator());

        this.removeButton.Text = "&Delete";
        this.removeButton.Image = s3browser_win32.Properties.Resources.co;
        this.removeButton.ImageScaling = ToolStripItemImageScaling.None;
        this.removeButton.Padding = new Padding(4);
        this.removeButton.Margin = new Padding(1, 1, 3, 1);
        this.removeButton.ToolTipText = "Delete object (requires 'Write' permission)";
        this.removeButton.Enabled = false;
        this.removeButton.Click += OnRemoveClick;
        this.toolStrip.Items.Add(this.removeButton);
        this.toolStrip.Items.Add(new ToolStripSeparator());

        this.propertiesLink.Text = "&Properties";
        this.propertiesLink.Margin = new Padding(1, 10, 0, 0);
        // Each click creates a fresh ItemBrowserForm and calls its a().
        this.propertiesLink.Click += (sender, args) => new ItemBrowserForm().a();
        this.toolStrip.Items.Add(this.propertiesLink);

        this.reloadButton.Text = "Up&load";
        // Right-aligned items are placed from the right edge in the order they are added. The
        // layout from the right is this button, a separator, saveButton, rightSeparator, then
        // allCheckBox.
        this.reloadButton.Alignment = ToolStripItemAlignment.Right;
        this.reloadButton.Image = s3browser_win32.Properties.Resources.gs;
        this.reloadButton.ImageScaling = ToolStripItemImageScaling.None;
        this.reloadButton.Padding = new Padding(4);
        this.reloadButton.Margin = new Padding(1, 1, 3, 1);
        this.reloadButton.ToolTipText = "Upload local disk files/folders to S3";
        this.reloadButton.Click += OnReloadClick;
        this.toolStrip.Items.Add(this.reloadButton);

        this.toolStrip.Items.Add(new ToolStripSeparator { Alignment = ToolStripItemAlignment.Right });

        this.saveButton.Text = StringTable.a(17899);
        this.saveButton.Alignment = ToolStripItemAlignment.Right;
        this.saveButton.Image = s3browser_win32.Properties.Resources.gj;
        this.saveButton.ImageScaling = ToolStripItemImageScaling.None;
        this.saveButton.Padding = new Padding(4);
        this.saveButton.Margin = new Padding(1, 1, 3, 1);
        this.saveButton.ToolTipText = "Make new folder in current directory";
        this.saveButton.Click += OnSaveClick;
        this.toolStrip.Items.Add(this.saveButton);

        this.rightSeparator.Alignment = ToolStripItemAlignment.Right;
        this.toolStrip.Items.Add(this.rightSeparator);

        this.allCheckBox.Text = "**ALL**";
        this.allCheckBox.Margin = new Padding(0, 5, 1, 0);
        this.allCheckBox.Alignment = ToolStripItemAlignment.Right;
        // Reset here and restored from settings by the constructor once the layout exists.
        this.allCheckBox.Checked = false;
        // Writes the Checked value, as it stands when Click fires, back into the setting, so the
        // choice persists.
        this.allCheckBox.Click += (sender, args) => AppSettings.hc_.@as.hb_ = allCheckBox.Checked;
        this.toolStrip.Items.Add(this.allCheckBox);
    }
    private void BuildListView() {
        this.listView = new FileListView();
        this.listView.SelectedIndexChanged += new EventHandler(this.OnListSelectionChanged);
        this.listView.KeyUp += new KeyEventHandler(this.OnListKeyUp);
        this.listView.View = View.Details;
        this.listView.FullRowSelect = true;
        this.listView.HideSelection = false;
        this.listView.Sorting = SortOrder.None;
        this.listView.GridLines = true;
        var nameColumn = new ColumnHeader();
        nameColumn.Text = "Name";
        var sizeColumn = new ColumnHeader();
        sizeColumn.Text = "Size";
        var modifiedColumn = new ColumnHeader();
        modifiedColumn.Text = "Last modified";
        this.listView.AutoArrange = false;
        this.listView.Columns.AddRange(new ColumnHeader[] {
            nameColumn,
            sizeColumn,
            modifiedColumn});
        this.listView.Dock = DockStyle.Fill;
        this.listView.ShowItemToolTips = true;
        this.listView.SmallImageList = new ImageList();
        // The 1×24 image list adds no visible icon but makes every row at least 24 pixels tall.
        this.listView.SmallImageList.ImageSize = new Size(1, 24);
        this.listView.SmallImageList.TransparentColor = Color.Transparent;
        this.listView.SmallImageList.ColorDepth = ColorDepth.Depth8Bit;
        this.listView.UseCompatibleStateImageBehavior = false;
        // Double-click goes through PerformClick, which raises Click only while the button is
        // enabled. Double-click therefore follows the same rules as the Download button.
        this.listView.MouseDoubleClick += (sender, args) => this.editButton.PerformClick();
        this.listView.SizeChanged += new EventHandler(this.OnListSizeChanged);
        this.listView.KeyDown += new KeyEventHandler(this.OnListKeyDown);
        // Sizes the columns from the initial width. SizeChanged corrects them once the view is
        // docked.
        this.ResizeColumns();

        this.Controls.Add(this.listView);
    }
    private void BuildContextMenu() {
        this.listView.ContextMenuStrip = new ContextMenuStrip();
        // Items[0] is the copy entry, the only item. It is enabled on each opening only while
        // InfoDismissed is true.
        this.listView.ContextMenuStrip.Opened += (sender, args) => this.listView.ContextMenuStrip.Items[0].Enabled = listView.InfoDismissed;
        var copyItem = new ToolStripMenuItem();
        copyItem.Text = "&Copy To ClipBoard";
        copyItem.ShortcutKeys = Keys.C | Keys.Control;
        copyItem.Click += OnCopyClick;
        copyItem.Image = s3browser_win32.Properties.Resources.bz;
        this.listView.ContextMenuStrip.Items.Add(copyItem);
    }
    private void AddItem() {
        var dialog = new EntryDialog(null);
        if (DialogResult.OK != dialog.ShowDialog()) return;
        // A name already present via NameEquals only gets its Title replaced, so the list never
        // gains two items with matching names.
        var existing = this.items.Find(dialog.bp_.NameEquals);
        if (existing != null)
            existing.Title = dialog.bp_.Title;
        else
            this.items.Add(dialog.bp_);
        this.FillList();
    }
    private void EditItem() {
        // The dialog is seeded from the first selected row. After OK, only the Title of an item
        // matching by NameEquals changes, and an edited name with no match adds nothing.
        if (!this.listView.DirectoryOpened) return;
        var dialog = new EntryDialog(this.listView.SelectedItems[0].Tag as NamedItem);
        if (DialogResult.OK != dialog.ShowDialog()) return;
        var existing = this.items.Find(dialog.bp_.NameEquals);
        if (existing != null)
            existing.Title = dialog.bp_.Title;
        this.FillList();
    }
    private void RemoveItems() {
        if (!this.listView.InfoDismissed) return;
        // Removes each selected row's item by list equality, then rebuilds the rows from what
        // remains.
        foreach (ListViewItem selected in this.listView.SelectedItems)
            this.items.Remove(selected.Tag as NamedItem);
        this.FillList();
    }
    private void SaveItems() {
        // Passes the endpoint, the strip's entries and a snapshot array of the items, so later
        // edits do not change what was handed over.
        FileOperations.bh(LinkHelper.Endpoint, entryStrip.Entries, this.items.ToArray());
    }
    private void ReloadItems() {
        // Unlike Refresh, this skips the unchanged-location check and always queues a new fetch.
        this.LoadEntries(LinkHelper.Endpoint, currentAddress);
    }
    private void FillList() {
        // BeginUpdate and EndUpdate suppress repainting while every row is re-added.
        this.listView.BeginUpdate();
        this.listView.Items.Clear();
        foreach (NamedItem entry in this.items) {
            var row = new ListViewItem(entry.Name);
            // The Title fills the second column and the third gets "(dir)" or "N/A". IsKnown items
            // are also shaded with the control colour.
            row.SubItems.Add(entry.Title);
            row.SubItems.Add(entry.IsKnown ? "(dir)" : "N/A");
            row.BackColor = entry.IsKnown ? SystemColors.Control : SystemColors.Window;
            row.Tag = entry;
            this.listView.Items.Add(row);
        }
        this.listView.EndUpdate();
    }
    /// <summary>
    /// The toggle shows at the root or when any strip entry HasSuffix. Example: entries [x, y]
    /// where only y HasSuffix makes it visible, and with none it is hidden.
    /// </summary>
    private void UpdateAllToggle(bool isRoot) {
        var visible = isRoot;
        if (!isRoot) {
            var entries = this.entryStrip.Entries;
            for (int i = 0; i < entries.Length; i++) {
                if (entries[i].HasSuffix) {
                    visible = true;
                    break;
                }
            }
        }
        this.rightSeparator.Visible = visible;
        this.allCheckBox.Visible = visible;
    }

    private void SetControlsEnabled(bool enabled) {
        foreach (Control control in this.entryStrip.Controls) control.Enabled = enabled;
        foreach (ToolStripItem stripItem in this.entryStrip.Items) stripItem.Enabled = enabled;
        foreach (Control control in this.toolStrip.Controls) control.Enabled = enabled;
        foreach (ToolStripItem stripItem in this.toolStrip.Items) stripItem.Enabled = enabled;
        foreach (Control control in this.listView.Controls) control.Enabled = enabled;
        // On enable, UpdateButtons reapplies the selection rules so Download and Delete are not
        // simply left enabled.
        if (enabled) this.UpdateButtons();
    }

    /// <summary>
    /// Example: two selected rows, one with IsKnown set, disables both Download and Delete. The
    /// loop returns at the first such row.
    /// </summary>
    private void UpdateButtons() {
        this.editButton.Enabled = listView.DirectoryOpened;
        this.removeButton.Enabled = listView.InfoDismissed;
        if (!listView.InfoDismissed) return;
        foreach (ListViewItem selected in this.listView.SelectedItems) {
            if ((selected.Tag as NamedItem).IsKnown) {
                this.editButton.Enabled = false;
                this.removeButton.Enabled = false;
                return;
            }
        }
    }
    /// <summary>
    /// Splits the width 20/70/10 percent, with the scrollbar width and 5 pixels taken from the
    /// middle column. Example: width 1000 and a 17-pixel scrollbar give 200, 678 and 100.
    /// </summary>
    private void ResizeColumns() {
        this.listView.Columns[0].Width = (int)(this.listView.Width *.2);
        this.listView.Columns[1].Width = (int)(this.listView.Width *.7 - SystemInformation.VerticalScrollBarWidth - 5.0000000000);
        this.listView.Columns[2].Width = (int)(this.listView.Width *.1);
    }
    /// <summary>
    /// Keys map to PerformClick, so a disabled button also ignores its shortcut key.
    /// </summary>
    private void HandleKey(Keys key) {
        if (Keys.Insert  == key) this.addButton.PerformClick();
        if (Keys.Delete  == key) this.removeButton.PerformClick();
        if (Keys.Return  == key) this.editButton.PerformClick();
    }
    private void OnFilesChanged(object state) {
        // Fired from FileOperations, possibly on another thread, so the call is reposted to the UI
        // thread before touching the notifier.
        if (this.InvokeRequired) { FileOperations.ChangedHandler handler = new FileOperations.ChangedHandler(this.OnFilesChanged); this.BeginInvoke(handler, new object[] { state }); return; }
        if (state == null) {
            this.notifier.b(StringTable.a(17728), 7000); return;
        }
        string text = null;

        // Only string and int states set text. Any other type leaves it null, which string.Format
        // renders as empty inside the quotes.
        switch (state) {
        case string name:
            text = string.Format("{0}", name); break;
        case int size:
            text = string.Format("{0} bytes", size);
            break;
        }

        this.notifier.b(string.Format("Please attach '{0}' to a support ticket. All secrects have been scrubbed from the information.", text), 3000);
    }

    private void OnTabSelectionChanged(object sender, EventArgs e) {
        this.Refresh();
    }
    private void OnAddClick(object sender, EventArgs e) {
        this.AddItem();
    }
    private void OnEditClick(object sender, EventArgs e) {
        this.EditItem();
    }
    private void OnRemoveClick(object sender, EventArgs e) {
        this.RemoveItems();
    }
    private void OnReloadClick(object sender, EventArgs e) {
        this.ReloadItems();
    }
    private void OnSaveClick(object sender, EventArgs e) {
        this.SaveItems();
    }
    private void OnListSelectionChanged(object sender, EventArgs e) {
        this.UpdateButtons();
    }
    private void OnListKeyUp(object sender, KeyEventArgs e) {
        // Handled on KeyUp so the key press that started in this list finishes before the tab
        // switches.
        if (Keys.Back == e.KeyCode && this.previousPage != null) this.tabControl.SelectedTab = this.previousPage;
    }
    private void OnListKeyDown(object sender, KeyEventArgs e) {
        this.HandleKey(e.KeyCode);
    }
    private void OnListSizeChanged(object sender, EventArgs e) {
        this.ResizeColumns();
    }
    private void OnCopyClick(object sender, EventArgs e) {
        var text = new System.Text.StringBuilder();
        // One "Name: Title" line per selected row. The trim removes the trailing newline, and an
        // empty selection copies an empty string.
        foreach (ListViewItem selected in this.listView.SelectedItems) text.AppendFormat("{0}: {1}\n", selected.SubItems[0].Text, selected.SubItems[1].Text);
        ClipboardHelper.CopyToClipboard(text.ToString().Trim('\r', '\n'));
    }

}
