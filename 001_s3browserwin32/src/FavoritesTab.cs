/*
 * Shows, edits and applies a list of entries tied to the current endpoint and selected location.
 * RefreshState or Open decide whether a reload is needed, and LoadEntries queues a HeaderFetchTask
 * on a lazily created WorkerPool. OnLoadFinished moves back to the UI thread, fills _entries and
 * rebuilds the list view through PopulateList. _entries is the model: every list row carries its
 * entry in Tag, and add, edit and remove change _entries before the list is rebuilt. Controls stay
 * disabled while a fetch is in flight, and UpdateButtons decides which buttons are usable once
 * enabled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

/// <summary>
/// A tab page that reloads itself when its owning TabControl switches to it, and takes Backspace to
/// return to the tab it was opened from.
/// </summary>
public class FavoritesTab : TabPage
{
    #region Fields

    private LogToolStrip _logToolStrip;
    private BufferedListView _listView;
    private StatusTipPanel _statusTipPanel;
    private ToolStrip _toolStrip;
    private ToolStripButton _addButton;
    private ToolStripButton _editButton;
    private ToolStripButton _removeButton;
    private LinkLabelHost _defaultsLink;
    private CheckBoxHost _linkCheckBox;
    private ToolStripSeparator _toolStripSeparator2;
    private ToolStripButton _refreshButton;
    private ToolStripButton _applyButton;
    /// <summary>
    /// Created on first use through Workers; never touch it directly.
    /// </summary>
    private WorkerPool _workerPool;
    private TabControl _owningTabControl;
    /// <summary>
    /// Set only by Open; null means Backspace does nothing.
    /// </summary>
    private TabPage _previousTab;
    /// <summary>
    /// CurrentPath and CurrentLocation hold the endpoint and location last loaded; RefreshState
    /// compares them to skip reloading the same data.
    /// </summary>
    public string CurrentPath;
    public FileItem CurrentLocation;
    /// <summary>
    /// Backing model for the list; each list row's Tag points at one of these objects.
    /// </summary>
    private List<BucketItem> _entries;
    #endregion

    #region Props

    /// <summary>
    /// Creates the pool on first access so a tab that never loads builds no pool.
    /// </summary>
    private WorkerPool Workers
    {
        get
        {
            if (_workerPool == null)
            {
                _workerPool = new WorkerPool(1);
            }
            return _workerPool;
        }
    }
    #endregion

    #region C'tors

    /// <summary>
    /// Subscribes to the owner's SelectedIndexChanged so RefreshState runs on every tab switch. The
    /// checkbox is set from settings after InitUi, because CreateToolStrip resets it to unchecked.
    /// </summary>
    public FavoritesTab(TabControl ownerTab)
    {
        _logToolStrip = new LogToolStrip();
        _toolStrip = new ToolStrip();
        _addButton = new ToolStripButton();
        _editButton = new ToolStripButton();
        _removeButton = new ToolStripButton();
        _defaultsLink = new LinkLabelHost();
        _linkCheckBox = new CheckBoxHost();
        _toolStripSeparator2 = new ToolStripSeparator();
        _refreshButton = new ToolStripButton();
        _applyButton = new ToolStripButton();
        _entries = new List<BucketItem>();

        _owningTabControl = ownerTab;
        _owningTabControl.SelectedIndexChanged += new EventHandler(OnOwnerTabChanged);

        Text = StringTable.Get(19577);
        Padding = new Padding(3);
        AutoScroll = true;
        InitUi();
        _linkCheckBox.Checked = AppSettings.Instance.Locked.BoolValue;
        AppController.FilesOpened += new AppController.FilesHandler(OnFilesOpened);
    }

    #endregion

    /// <summary>
    /// Clearing the cached path and location first stops RefreshState from treating the current
    /// selection as already loaded, so it reloads.
    /// </summary>
    public void Deactivate()
    {
        if (Parent == null)
        {
            return;
        }

        CurrentPath = null;
        CurrentLocation = null;
        (Parent as TabControl).SelectedTab = this;
        RefreshState();
    }

    /// <summary>
    /// Does nothing unless this page is the selected tab. With no endpoint it only disables
    /// controls. With several selections it empties the list and shows the servers in the log
    /// strip. With the same endpoint and location as last time it keeps the current list. Otherwise
    /// it caches the pair and loads.
    /// </summary>
    public void RefreshState()
    {
        if (Parent == null || this != (Parent as TabControl).SelectedTab)
        {
            return;
        }

        if (string.IsNullOrEmpty(ApiContext.EndpointUrl))
        {
            SetControlsEnabled(false);
            return;
        }

        _refreshButton.Enabled = !ApiContext.HasMultipleSelections;

        if (ApiContext.HasMultipleSelections)
        {
            CurrentPath = null;
            CurrentLocation = null;
            _listView.Items.Clear();
            _entries.Clear();
            _logToolStrip.AddItems(ApiContext.EndpointUrl, ApiContext.SelectedServers);
            UpdateLinkControls(false);
            return;
        }

        if (ApiContext.EndpointUrl == CurrentPath && ApiContext.FirstSelected == CurrentLocation)
        {
            return;
        }

        CurrentPath = ApiContext.EndpointUrl;
        CurrentLocation = ApiContext.FirstSelected;
        LoadEntries(CurrentPath, CurrentLocation);
    }

    /// <summary>
    /// Unlike RefreshState, always reloads for the given location and remembers previousTab so
    /// Backspace can go back to it.
    /// </summary>
    public void Open(FileItem location, TabPage previousTab)
    {
        if (Parent == null)
        {
            return;
        }

        (Parent as TabControl).SelectedTab = this;
        CurrentPath = ApiContext.EndpointUrl;
        CurrentLocation = location;
        _previousTab = previousTab;
        LoadEntries(CurrentPath, CurrentLocation);
    }

    #region Private

    /// <summary>
    /// A null location forces the link controls visible. Pending work is stopped before the new
    /// fetch is queued, and controls stay disabled until OnLoadFinished re-enables them.
    /// </summary>
    private void LoadEntries(string path, FileItem location)
    {
        _logToolStrip.AddItem(path, location);
        UpdateLinkControls(location == null);

        if (!Workers.IsIdle)
        {
            Workers.StopAll();
        }

        SetControlsEnabled(false);

        HeaderFetchTask task = new HeaderFetchTask(path, location);
        task.Completed += new AsyncOperation.OperationHandler(OnLoadFinished);
        Workers.Enqueue(task);
    }

    /// <summary>
    /// Completed may be raised off the UI thread, so the call is re-posted with BeginInvoke before
    /// any control is touched. The list is cleared and controls re-enabled on every path, success
    /// or error.
    /// </summary>
    private void OnLoadFinished(AsyncOperation operation)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new AsyncOperation.OperationHandler(OnLoadFinished), new object[1] { operation });
            return;
        }

        _entries.Clear();
        _listView.Items.Clear();
        SetControlsEnabled(true);

        // State 7 is the only state that fills the list; if several items were selected while the
        // fetch ran, the list is left empty.
        if (operation.State == 7)
        {
            if (ApiContext.HasMultipleSelections)
            {
                return;
            }

            _entries.AddRange((operation as HeaderFetchTask).HeaderArray);
            PopulateList();
            return;
        }

        // For these two error codes a retry is tried only when the object key has a suffix. If the
        // SimpleRequestTask succeeds, a new load starts for the bucket and key, which comes back
        // through this method again.
        if (StringTable.Get(19564) == operation.ErrorCode || StringTable.Get(19606) == operation.ErrorCode)
        {
            if (!new FileItem(operation.ObjectKey).HasSuffix)
            {
                return;
            }

            if (!WorkerPool.ProcessWithRetry(new SimpleRequestTask(operation.BucketName, operation.ObjectKey)))
            {
                return;
            }

            LoadEntries(operation.BucketName, new FileItem(operation.ObjectKey));
            return;
        }

        // message starts null; appending a string to null in C# yields that string, so only this
        // error code adds extra text, and every other error reports with no message.
        string message = null;
        if (StringTable.Get(19609) == operation.ErrorCode)
        {
            message += StringTable.Get(19587);
            message += StringTable.Get(19625);
        }

        ErrorReporter.ShowErrorReportDetailed(operation, null, message);
    }

    /// <summary>
    /// Order matters: the list view must exist before the context menu and StatusTipPanel attach to
    /// it. Adding the Fill-docked list first lets the strips added after it take their edges before
    /// it fills the rest.
    /// </summary>
    private void InitUi()
    {
        CreateListView();
        CreateContextMenu();
        AddLogToolStrip();
        CreateToolStrip();
        _statusTipPanel = new StatusTipPanel(_listView);
    }

    private void AddLogToolStrip()
    {
        Controls.Add(_logToolStrip);
    }

    /// <summary>
    /// Edit and remove start disabled until a selection enables them. Right-aligned items stack
    /// from the right edge in the order added, so refresh sits rightmost, then apply, then the
    /// separator and checkbox pair that UpdateLinkControls shows or hides.
    /// </summary>
    private void CreateToolStrip()
    {
        ToolStripSeparator separator;

        _toolStrip.Font = new Font(StringTable.Get(52722), 9.75f);
        _toolStrip.Padding = new Padding(0, 2, 0, 0);
        _toolStrip.ImageScalingSize = new Size(32, 32);
        _toolStrip.Dock = DockStyle.Bottom;
        _toolStrip.GripStyle = ToolStripGripStyle.Hidden;
        Controls.Add(_toolStrip);

        _addButton.Text = StringTable.Get(62387);
        _addButton.Image = s3browser_win32.Properties.Resources.Image6;
        _addButton.ImageScaling = ToolStripItemImageScaling.None;
        _addButton.Padding = new Padding(4);
        _addButton.Margin = new Padding(1, 1, 3, 1);
        _addButton.ToolTipText = StringTable.Get(19705);
        _addButton.Click += new EventHandler(OnAddButton);
        _toolStrip.Items.Add(_addButton);
        _toolStrip.Items.Add(new ToolStripSeparator());

        _editButton.Text = StringTable.Get(62084);
        _editButton.Image = s3browser_win32.Properties.Resources.Image85;
        _editButton.ImageScaling = ToolStripItemImageScaling.None;
        _editButton.Padding = new Padding(4);
        _editButton.Margin = new Padding(1, 1, 3, 1);
        _editButton.ToolTipText = StringTable.Get(20316);
        _editButton.Enabled = false;
        _editButton.Click += new EventHandler(OnEditButton);
        _toolStrip.Items.Add(_editButton);
        _toolStrip.Items.Add(new ToolStripSeparator());

        _removeButton.Text = StringTable.Get(62371);
        _removeButton.Image = s3browser_win32.Properties.Resources.Image76;
        _removeButton.ImageScaling = ToolStripItemImageScaling.None;
        _removeButton.Padding = new Padding(4);
        _removeButton.Margin = new Padding(1, 1, 3, 1);
        _removeButton.ToolTipText = StringTable.Get(20252);
        _removeButton.Enabled = false;
        _removeButton.Click += new EventHandler(OnRemoveButton);
        _toolStrip.Items.Add(_removeButton);
        _toolStrip.Items.Add(new ToolStripSeparator());

        _defaultsLink.Text = StringTable.Get(20260);
        _defaultsLink.Margin = new Padding(1, 10, 0, 0);
        _defaultsLink.Click += new EventHandler(OnDefaultsLinkClick);
        _toolStrip.Items.Add(_defaultsLink);

        _refreshButton.Text = StringTable.Get(20478);
        _refreshButton.Alignment = ToolStripItemAlignment.Right;
        _refreshButton.Image = s3browser_win32.Properties.Resources.Image146;
        _refreshButton.ImageScaling = ToolStripItemImageScaling.None;
        _refreshButton.Padding = new Padding(4);
        _refreshButton.Margin = new Padding(1, 1, 3, 1);
        _refreshButton.ToolTipText = StringTable.Get(20335);
        _refreshButton.Click += new EventHandler(OnRefreshButton);
        _toolStrip.Items.Add(_refreshButton);

        separator = new ToolStripSeparator();
        separator.Alignment = ToolStripItemAlignment.Right;
        _toolStrip.Items.Add(separator);

        _applyButton.Text = StringTable.Get(20345);
        _applyButton.Alignment = ToolStripItemAlignment.Right;
        _applyButton.Image = s3browser_win32.Properties.Resources.Image138;
        _applyButton.ImageScaling = ToolStripItemImageScaling.None;
        _applyButton.Padding = new Padding(4);
        _applyButton.Margin = new Padding(1, 1, 3, 1);
        _applyButton.ToolTipText = StringTable.Get(20388);
        _applyButton.Click += new EventHandler(OnApplyButton);
        _toolStrip.Items.Add(_applyButton);

        _toolStripSeparator2.Alignment = ToolStripItemAlignment.Right;
        _toolStrip.Items.Add(_toolStripSeparator2);

        _linkCheckBox.Text = StringTable.Get(20445);
        _linkCheckBox.Margin = new Padding(0, 5, 1, 0);
        _linkCheckBox.Alignment = ToolStripItemAlignment.Right;
        // Overwritten in the constructor with the stored setting once InitUi returns.
        _linkCheckBox.Checked = false;
        _linkCheckBox.Click += new EventHandler(OnLinkCheckBoxClick);
        _toolStrip.Items.Add(_linkCheckBox);
    }

    /// <summary>
    /// The 1x24 image list only sets row height to 24 pixels in Details view. ResizeColumns indexes
    /// three columns, so it must run after AddRange.
    /// </summary>
    private void CreateListView()
    {
        ColumnHeader nameColumn = null, valueColumn = null, typeColumn = null;

        _listView = new BufferedListView();
        _listView.Dock = DockStyle.Fill;
        _listView.GridLines = true;
        _listView.FullRowSelect = true;
        _listView.HideSelection = false;
        _listView.ShowItemToolTips = true;
        _listView.SmallImageList = new ImageList();
        _listView.SmallImageList.TransparentColor = Color.Transparent;
        _listView.SmallImageList.ColorDepth = ColorDepth.Depth8Bit;
        _listView.SmallImageList.ImageSize = new Size(1, 24);
        _listView.UseCompatibleStateImageBehavior = false;
        _listView.View = View.Details;
        _listView.AutoArrange = false;
        _listView.Sorting = SortOrder.None;

        nameColumn = new ColumnHeader();
        nameColumn.Text = StringTable.Get(3246);
        valueColumn = new ColumnHeader();
        valueColumn.Text = StringTable.Get(3287);
        typeColumn = new ColumnHeader();
        typeColumn.Text = StringTable.Get(20455);
        _listView.Columns.AddRange(new ColumnHeader[] { nameColumn, valueColumn, typeColumn });

        _listView.SelectedIndexChanged += new EventHandler(OnSelectedIndexChanged);
        _listView.KeyUp += new KeyEventHandler(OnKeyUp);
        _listView.MouseDoubleClick += new MouseEventHandler(OnMouseDoubleClick);
        _listView.SizeChanged += new EventHandler(OnListResize);
        _listView.KeyDown += new KeyEventHandler(OnKeyDown);
        ResizeColumns();
        Controls.Add(_listView);
    }

    /// <summary>
    /// Holds one item; OnRightClickMenuOpened enables it by index 0.
    /// </summary>
    private void CreateContextMenu()
    {
        ToolStripMenuItem copyMenuItem = null;

        _listView.ContextMenuStrip = new ContextMenuStrip();
        copyMenuItem = new ToolStripMenuItem();
        copyMenuItem.Image = s3browser_win32.Properties.Resources.Image64;
        copyMenuItem.ShortcutKeys = Keys.C | Keys.Control;
        copyMenuItem.Text = StringTable.Get(20457);
        copyMenuItem.Click += new EventHandler(OnCopyToClipboard);
        _listView.ContextMenuStrip.Items.Add(copyMenuItem);
        _listView.ContextMenuStrip.Opened += new EventHandler(OnRightClickMenuOpened);
    }

    /// <summary>
    /// An entry whose name matches an existing one only updates that entry's Title, so names stay
    /// unique. A new name is appended, and the list is rebuilt either way.
    /// </summary>
    private void AddEntry()
    {
        EntryForm form = new EntryForm(null);
        if (DialogResult.OK != form.ShowDialog())
        {
            return;
        }

        BucketItem match = _entries.Find(new Predicate<BucketItem>(form.Data.NameEquals));
        if (match != null)
        {
            match.Title = form.Data.Title;
        }
        else
        {
            _entries.Add(form.Data);
        }

        PopulateList();
    }

    /// <summary>
    /// Needs exactly one selected row and passes its entry to the form. The result is matched back
    /// by name, and only the Title is copied.
    /// </summary>
    private void EditEntry()
    {
        if (!_listView.HasOneSelected)
        {
            return;
        }

        EntryForm form = new EntryForm(_listView.SelectedItems[0].Tag as BucketItem);
        if (DialogResult.OK != form.ShowDialog())
        {
            return;
        }

        BucketItem match = _entries.Find(new Predicate<BucketItem>(form.Data.NameEquals));
        if (match != null)
        {
            match.Title = form.Data.Title;
        }

        PopulateList();
    }

    /// <summary>
    /// Removes by reference through each row's Tag, then rebuilds, since the rows themselves are
    /// not removed one by one.
    /// </summary>
    private void RemoveEntries()
    {
        if (!_listView.HasSelected)
        {
            return;
        }

        foreach (ListViewItem listItem in _listView.SelectedItems)
        {
            _entries.Remove(listItem.Tag as BucketItem);
        }

        PopulateList();
    }

    /// <summary>
    /// Passes a snapshot array, so later edits to _entries don't change what was handed over.
    /// </summary>
    private void ApplyEntries()
    {
        AppController.StartUploadItems(ApiContext.EndpointUrl, _logToolStrip.ServerItems, _entries.ToArray());
    }

    /// <summary>
    /// Uses the live endpoint rather than CurrentPath, with the cached location.
    /// </summary>
    private void ReloadEntries()
    {
        LoadEntries(ApiContext.EndpointUrl, CurrentLocation);
    }

    /// <summary>
    /// Rebuilds every row from _entries inside BeginUpdate/EndUpdate so the view repaints once.
    /// Known entries get a different type text and the Control background color.
    /// </summary>
    private void PopulateList()
    {
        ListViewItem listItem;
        _listView.BeginUpdate();
        _listView.Items.Clear();

        foreach (BucketItem entry in _entries)
        {
            listItem = new ListViewItem(entry.Name);
            listItem.SubItems.Add(entry.Title);

            listItem.SubItems.Add(entry.IsKnown ? StringTable.Get(53286) : StringTable.Get(2405));
            listItem.BackColor = entry.IsKnown ? SystemColors.Control : SystemColors.Window;

            listItem.Tag = entry;

            _listView.Items.Add(listItem);
        }

        _listView.EndUpdate();
    }

    /// <summary>
    /// When called with false, visibility turns on if any server item has a suffix. For example,
    /// with three server items where only the second has one, the loop stops there and both
    /// controls show.
    /// </summary>
    private void UpdateLinkControls(bool visible)
    {
        if (!visible)
        {
            FileItem[] serverItems = _logToolStrip.ServerItems;
            for (int index = 0; index < serverItems.Length; index++)
            {
                if (serverItems[index].HasSuffix)
                {
                    visible = true;
                    break;
                }
            }
        }

        _toolStripSeparator2.Visible = visible;
        _linkCheckBox.Visible = visible;
    }

    /// <summary>
    /// Enabling ends with UpdateButtons so edit and remove follow the current selection instead of
    /// all staying enabled.
    /// </summary>
    private void SetControlsEnabled(bool enabled)
    {
        foreach (Control control in _logToolStrip.Controls)
        {
            control.Enabled = enabled;
        }

        foreach (ToolStripItem item in _logToolStrip.Items)
        {
            item.Enabled = enabled;
        }

        foreach (Control control in _toolStrip.Controls)
        {
            control.Enabled = enabled;
        }

        foreach (ToolStripItem item in _toolStrip.Items)
        {
            item.Enabled = enabled;
        }

        foreach (Control control in _listView.Controls)
        {
            control.Enabled = enabled;
        }

        if (enabled)
        {
            UpdateButtons();
        }
    }

    /// <summary>
    /// Edit needs exactly one selected row and remove needs at least one. A single known entry in
    /// the selection disables both; for example, two rows selected where one is known leaves
    /// neither button usable.
    /// </summary>
    private void UpdateButtons()
    {
        _editButton.Enabled = _listView.HasOneSelected;
        _removeButton.Enabled = _listView.HasSelected;

        if (!_listView.HasSelected)
        {
            return;
        }

        foreach (ListViewItem listItem in _listView.SelectedItems)
        {
            if ((listItem.Tag as BucketItem).IsKnown)
            {
                _editButton.Enabled = false;
                _removeButton.Enabled = false;
                return;
            }
        }
    }

    /// <summary>
    /// Splits the width 20/70/10, taking the scrollbar width and 5 pixels from the middle column.
    /// For width 1000 and a 17-pixel scrollbar this gives 200, 678 and 100.
    /// </summary>
    private void ResizeColumns()
    {
        _listView.Columns[0].Width = (int)(_listView.Width * 0.2);
        _listView.Columns[1].Width = (int)(_listView.Width * 0.7 - SystemInformation.VerticalScrollBarWidth - 5);
        _listView.Columns[2].Width = (int)(_listView.Width * 0.1);
    }

    /// <summary>
    /// Keys are routed through the buttons' PerformClick so keyboard and toolbar share one handler
    /// per action.
    /// </summary>
    private void HandleKeyPress(Keys key)
    {
        switch (key)
        {
            case Keys.Delete:
                _removeButton.PerformClick();
                break;

            case Keys.Insert:
                _addButton.PerformClick();
                break;

            case Keys.Return:
                _editButton.PerformClick();
                break;

            default: return;
        }
    }

    /// <summary>
    /// Re-posts to the UI thread first. A null result shows a fixed message for 7000 ms. A string
    /// or int is formatted into the message; any other type leaves message null in the outer
    /// format.
    /// </summary>
    private void OnFilesOpened(object result)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new AppController.FilesHandler(OnFilesOpened), new object[1] { result });
            return;
        }

        if (result == null)
        {
            _statusTipPanel.ShowMessage(StringTable.Get(19995), 7000);
            return;
        }

        string message = null;
        if (result is string)
        {
            message = string.Format(StringTable.Get(20084), (string)result);
        }
        else if (result is int)
        {
            message = string.Format(StringTable.Get(20092), (int)result);
        }

        _statusTipPanel.ShowMessage(string.Format(StringTable.Get(20066), message), 3000);
    }

    private void OnOwnerTabChanged(object sender, EventArgs e)
    {
        RefreshState();
    }

    #endregion

    #region Events

    private void OnAddButton(object sender, EventArgs e)
    {
        AddEntry();
    }

    private void OnEditButton(object sender, EventArgs e)
    {
        EditEntry();
    }

    private void OnRemoveButton(object sender, EventArgs e)
    {
        RemoveEntries();
    }

    private static void OnDefaultsLinkClick(object sender, EventArgs e)
    {
        new ItemListForm2().ShowOrFocus();
    }

    private void OnRefreshButton(object sender, EventArgs e)
    {
        ReloadEntries();
    }

    private void OnApplyButton(object sender, EventArgs e)
    {
        ApplyEntries();
    }

    /// <summary>
    /// Persists the checkbox state, which the constructor restores on the next creation.
    /// </summary>
    private void OnLinkCheckBoxClick(object sender, EventArgs e)
    {
        AppSettings.Instance.Locked.BoolValue = _linkCheckBox.Checked;
    }

    private void OnSelectedIndexChanged(object sender, EventArgs e)
    {
        UpdateButtons();
    }

    /// <summary>
    /// Backspace returns to the tab Open recorded; other keys are ignored here.
    /// </summary>
    private void OnKeyUp(object sender, KeyEventArgs e)
    {
        if (e.KeyCode != Keys.Back)
            return;

        if (_previousTab != null)
        {
            _owningTabControl.SelectedTab = _previousTab;
        }
    }

    /// <summary>
    /// Double-click edits through the edit button.
    /// </summary>
    private void OnMouseDoubleClick(object sender, MouseEventArgs e)
    {
        _editButton.PerformClick();
    }

    private void OnListResize(object sender, EventArgs e)
    {
        ResizeColumns();
    }

    private void OnKeyDown(object sender, KeyEventArgs e)
    {
        HandleKeyPress(e.KeyCode);
    }

    /// <summary>
    /// Appends name and title of each selected row using the format string. Trim then removes CR
    /// and LF from both ends of the whole text, so no stray line break is left at the end.
    /// </summary>
    private void OnCopyToClipboard(object sender, EventArgs e)
    {
        StringBuilder textBuilder = new StringBuilder();
        foreach (ListViewItem selectedItem in _listView.SelectedItems)
        {
            textBuilder.AppendFormat(StringTable.Get(33824), selectedItem.SubItems[0].Text, selectedItem.SubItems[1].Text);
        }

        ClipboardHelper.CopyToClipboard(textBuilder.ToString().Trim(new char[2]
        {
            '\r',
            '\n'
        }));
    }

    /// <summary>
    /// Copy is usable only while at least one row is selected.
    /// </summary>
    private void OnRightClickMenuOpened(object sender, EventArgs e)
    {
        _listView.ContextMenuStrip.Items[0].Enabled = _listView.HasSelected;
    }
    #endregion
}
