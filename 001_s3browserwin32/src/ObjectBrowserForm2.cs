/*
 * Shows a list of entries and, for one selected entry, a grid of its tags, and lets the user
 * create, edit and delete both through toolbar buttons, context menus, double clicks and modal
 * dialogs. Each remote step is an operation object queued on Pool. Its Completed handler posts
 * itself back to the form's thread with BeginInvoke, shows the operation's Status, hides the
 * loading picture, and then either reports the error or updates the list or grid. Selection lives
 * in selectedEntries and selectedTags, which the two button-enabling methods read. Selecting
 * exactly one entry also starts a profile check and a tag listing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class ObjectBrowserForm2 : LayoutForm
{
    /// <summary>
    /// Every completion handler compares an operation's State with this value; any other value
    /// counts as failure.
    /// </summary>
    private const int SuccessCode = 7;

    /// <summary>
    /// Backing field for Pool. It stays null until the first request is queued.
    /// </summary>
    private WorkerPool workerPool;

    /// <summary>
    /// Second-column text of the single selected entry, handed to the edit dialog. It is reset to
    /// null whenever the selection changes or the list reloads.
    /// </summary>
    private string selectedDetail;

    /// <summary>
    /// Set while entries load, from an entry whose Extra text starts with a string-table prefix,
    /// and passed to EntryEditDialog.
    /// </summary>
    private string ownerId;

    /// <summary>
    /// Result of the last profile load, close or edit. It gates profileDeleteMenuItem.
    /// </summary>
    private bool hasProfile;

    private ToolStripMenuItem createMenuItem;

    private ToolStripMenuItem editMenuItem;

    private ToolStripMenuItem deleteMenuItem;

    private ToolStripMenuItem objectsMenuItem;

    private ToolStripMenuItem profileMenuItem;

    private ToolStripMenuItem profileEditMenuItem;

    private ToolStripMenuItem profileDeleteMenuItem;

    private ToolStripMenuItem refreshMenuItem;

    private ToolStripMenuItem tagCreateMenuItem;

    private ToolStripMenuItem tagEditMenuItem;

    private ToolStripMenuItem tagDeleteMenuItem;

    private System.ComponentModel.IContainer components;

    private PictureBox pictureBox;

    private Label subheaderLabel;

    private Label headerLabel;

    private PictureBox loadingPicture;

    private SplitContainer splitContainer;

    private GroupBox entriesGroupBox;

    private ToolStrip entriesToolStrip;

    private ToolStripButton createButton;

    private ToolStripButton editButton;

    private ListView entriesListView;

    private GroupBox tagsGroupBox;

    private ToolStrip tagsToolStrip;

    private ToolStripButton tagCreateButton;

    private ToolStripButton tagEditButton;

    private ToolStripButton tagDeleteButton;

    private ColumnHeader columnName;

    private ColumnHeader columnSecond;

    private ColumnHeader columnThird;

    private StatusStrip statusStrip;

    private ToolStripStatusLabel statusLabel;

    private ToolStripButton refreshButton;

    private DataGridView tagsGrid;

    private DataGridViewTextBoxColumn tagIdColumn;

    private DataGridViewTextBoxColumn tagValueColumn;

    private ToolStripButton deleteButton;

    /// <summary>
    /// The first access creates the pool and subscribes OnFormClosingHandler. Later accesses find
    /// workerPool set, so the closing hook is attached once.
    /// </summary>
    private WorkerPool Pool
    {
        get
        {
            if (workerPool == null)
            {
                workerPool = new WorkerPool(1);
                FormClosing += new FormClosingEventHandler(OnFormClosingHandler);
            }
            return workerPool;
        }
    }

    /// <summary>
    /// Text of each selected list item, in SelectedItems order. Most actions use only element 0.
    /// </summary>
    private List<string> selectedEntries = new List<string>();

    /// <summary>
    /// First-cell text of each selected grid row, rebuilt on every grid selection change.
    /// </summary>
    private List<string> selectedTags = new List<string>();

    private ContextMenuStrip entriesMenu = new ContextMenuStrip();

    private ContextMenuStrip tagsMenu = new ContextMenuStrip();

    /// <summary>
    /// The order matters. InitializeComponent creates the controls the later steps touch, and both
    /// menus must exist before LoadEntries, because ShowLoading calls UpdateEntryButtons and
    /// UpdateTagButtons, which set the menu items' Enabled.
    /// </summary>
    public ObjectBrowserForm2(Size a) : base(a)
    {
        InitializeComponent();
        RestoreSizeAndPosition();
        InitializeImageList();
        InitializeEntriesMenu();
        InitializeTagsMenu();
        // The handle comes first, so the first request's completion is posted to this thread.
        CreateHandle();
        LoadEntries();
        // Double-click handlers are attached after the first load is queued, and they call the
        // edit methods directly.
        entriesListView.DoubleClick += OnEntriesDoubleClick;
        tagsGrid.DoubleClick += OnTagsDoubleClick;
    }

    /// <summary>
    /// Reloads the whole list only when the dialog reports Confirmed. Unlike EditEntry, it passes
    /// false and no entry or detail.
    /// </summary>
    private void CreateEntry()
    {
        CredentialsDialog4 dialog = new CredentialsDialog4(false, null, null, new Size(585, 335));
        dialog.ShowDialog();
        if (dialog.Confirmed)
        {
            LoadEntries();
        }
    }

    /// <summary>
    /// Passes the first selected entry and its selectedDetail, and reloads the list when the dialog
    /// returns OK.
    /// </summary>
    private void EditEntry()
    {
        if (DialogResult.OK == new CredentialsDialog4(true, selectedEntries[0], selectedDetail, new Size(585, 335)).ShowDialog())
        {
            LoadEntries();
        }
    }

    /// <summary>
    /// The list, selection and detail are cleared before queuing, so stale rows never show.
    /// ShowLoading(true) keeps every button disabled until OnEntriesLoaded runs.
    /// </summary>
    private void LoadEntries()
    {
        entriesListView.Items.Clear();
        selectedEntries.Clear();
        selectedDetail = null;
        EntryListLoader loader = new EntryListLoader();
        loader.Completed += new AsyncOperation.OperationHandler(OnEntriesLoaded);
        Pool.Enqueue(loader);
        SetStatus(loader.Status);
        ShowLoading(entriesListView, true);
    }

    /// <summary>
    /// Completion of LoadEntries. On success it adds one row per CacheItem and may set ownerId.
    /// Buttons are re-enabled on both the success and failure paths.
    /// </summary>
    private void OnEntriesLoaded(AsyncOperation a)
    {
        if (InvokeRequired)
        {
            // Completed can fire off the form's thread. The handler re-posts itself with the same
            // operation and returns, so controls are touched only on the form's thread.
            BeginInvoke(new AsyncOperation.OperationHandler(OnEntriesLoaded), new object[1]
            {
                a
            });
            return;
        }
        SetStatus(a.Status);
        ShowLoading(null, false);
        if (SuccessCode != a.State)
        {
            ErrorReporter.ShowErrorReportWithStatus(a, statusLabel);
        }
        else
        {
            CacheItem[] array = ((EntryListLoader)a).Entries;
            for (int num = 0; num < array.Length; num++)
            {
                CacheItem entry = array[num];
                // Image index 0 is the only image InitializeImageList adds.
                ListViewItem listViewItem = new ListViewItem(entry.Name, 0);
                listViewItem.SubItems.Add(entry.Code);
                listViewItem.SubItems.Add(entry.Extra);
                entriesListView.Items.Add(listViewItem);
                if (entry.Extra.StartsWith(StringTable.Get(22374)))
                {
                    // Takes 12 characters starting at index 13. For a 30-character Extra that
                    // matches the prefix, this is characters 13 through 24. A later matching entry
                    // overwrites an earlier one, so the last match wins.
                    ownerId = entry.Extra.Substring(13, 12);
                }
            }
        }
        UpdateEntryButtons(true);
    }

    /// <summary>
    /// Builds the confirmation from the plural text with the count when several entries are
    /// selected, for example 3, or from the singular text with the one name. After Yes, one
    /// DeleteOperation is queued per entry.
    /// </summary>
    private void DeleteSelectedEntries()
    {
        if (selectedEntries.Count <= 0)
        {
            return;
        }
        string text = string.Format(selectedEntries.Count > 1 ? s3browser_win32.Properties.Resources.Text16 : s3browser_win32.Properties.Resources.Text18, selectedEntries.Count > 1 ? (object)selectedEntries.Count : selectedEntries[0]);
        if (DialogResult.Yes != System.Windows.Forms.MessageBox.Show(text, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
        {
            return;
        }
        foreach (string item in selectedEntries)
        {
            DeleteEntry(item);
        }
    }

    private void DeleteEntry(string a)
    {
        DeleteOperation operation = new DeleteOperation(a);
        operation.Completed += new AsyncOperation.OperationHandler(OnEntryDeleted);
        Pool.Enqueue(operation);
        SetStatus(operation.Status);
        ShowLoading(tagsGrid, true);
    }

    private void OnEntryDeleted(AsyncOperation a)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new AsyncOperation.OperationHandler(OnEntryDeleted), new object[1]
            {
                a
            });
            return;
        }
        SetStatus(a.Status);
        ShowLoading(null, false);
        if (SuccessCode != a.State)
        {
            ErrorReporter.ShowErrorReportWithStatus(a, statusLabel);
            return;
        }
        // The row is found by the operation's Name in column 0. If the row has already gone, for
        // example after a reload, nothing is removed.
        ListViewItem listViewItem = FindListViewItem(((DeleteOperation)a).Name, entriesListView, 0);
        if (listViewItem != null)
        {
            entriesListView.Items.Remove(listViewItem);
        }
    }

    private void ShowObjectList()
    {
        // Opens the object list for the first selected entry as a modal form. Nothing is refreshed
        // after it closes.
        new ObjectListForm(selectedEntries[0], new Size(640, 480)).ShowDialog();
    }

    /// <summary>
    /// When the dialog returns OK, it marks a profile as present and refreshes the buttons without
    /// querying the profile again.
    /// </summary>
    private void EditProfile()
    {
        if (DialogResult.OK == new EntryEditDialog(selectedEntries[0], ownerId, new Size(595, 385)).ShowDialog())
        {
            hasProfile = true;
            UpdateEntryButtons(true);
        }
    }

    /// <summary>
    /// Asks for confirmation with the entry name formatted into a string-table message, then queues
    /// a CloseRequest. OnProfileClosed clears hasProfile on success.
    /// </summary>
    private void CloseProfile()
    {
        string item = selectedEntries[0];
        string text = string.Format(StringTable.Get(22420), item);
        if (DialogResult.Yes != System.Windows.Forms.MessageBox.Show(text, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
        {
            return;
        }
        CloseRequest request = new CloseRequest(item);
        request.Completed += new AsyncOperation.OperationHandler(OnProfileClosed);
        Pool.Enqueue(request);
        SetStatus(request.Status);
        ShowLoading(tagsGrid, true);
    }

    private void OnProfileClosed(AsyncOperation a)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new AsyncOperation.OperationHandler(OnProfileClosed), new object[1]
            {
                a
            });
            return;
        }
        SetStatus(a.Status);
        ShowLoading(null, false);
        if (SuccessCode != a.State)
        {
            ErrorReporter.ShowErrorReportWithStatus(a, statusLabel);
            return;
        }
        hasProfile = false;
        UpdateEntryButtons(true);
    }

    /// <summary>
    /// Unlike the other requests, this does not call ShowLoading, so buttons stay enabled while the
    /// check runs. The result only changes hasProfile and the profile delete item.
    /// </summary>
    private void LoadProfile()
    {
        LabelRequest request = new LabelRequest(selectedEntries[0]);
        request.Completed += new AsyncOperation.OperationHandler(OnProfileLoaded);
        Pool.Enqueue(request);
        SetStatus(request.Status);
    }

    private void OnProfileLoaded(AsyncOperation a)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new AsyncOperation.OperationHandler(OnProfileLoaded), new object[1]
            {
                a
            });
            return;
        }
        SetStatus(a.Status);
        if (SuccessCode != a.State)
        {
            // A failure whose ErrorCode equals this string-table value is read as "no profile" and
            // not reported. Any other failure is reported and leaves hasProfile unchanged.
            if (StringTable.Get(21767) != a.ErrorCode)
            {
                ErrorReporter.ShowErrorReportWithStatus(a, statusLabel);
                return;
            }
            hasProfile = false;
        }
        else
        {
            hasProfile = true;
        }
        // Set directly here because UpdateEntryButtons is not called on this path.
        profileDeleteMenuItem.Enabled = hasProfile && 1 == selectedEntries.Count;
    }

    /// <summary>
    /// The grid is cleared first, so the previous entry's tags disappear even when no listing is
    /// queued because zero or several entries are selected.
    /// </summary>
    private void LoadTags()
    {
        tagsGrid.Rows.Clear();
        if (1 != selectedEntries.Count)
        {
            return;
        }
        TagListLoader loader = new TagListLoader(selectedEntries[0]);
        loader.Completed += new AsyncOperation.OperationHandler(OnTagsListed);
        Pool.Enqueue(loader);
        SetStatus(loader.Status);
        ShowLoading(tagsGrid, true);
    }

    private void OnTagsListed(AsyncOperation a)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new AsyncOperation.OperationHandler(OnTagsListed), new object[1]
            {
                a
            });
            return;
        }
        SetStatus(a.Status);
        ShowLoading(null, false);
        // The selection may have changed while the listing ran. Results that arrive after it is no
        // longer the single entry that was listed are dropped, so tags are never shown under another selection.
        if (1 != selectedEntries.Count || selectedEntries[0] != ((TagListLoader)a).Name)
        {
            return;
        }
        if (SuccessCode != a.State)
        {
            ErrorReporter.ShowErrorReportWithStatus(a, statusLabel);
            return;
        }
        // The listing yields only tag names. Each name gets its own XmlRequest, and rows appear in
        // the order those requests complete.
        TagListLoader loader = (TagListLoader)a;
        foreach (string item in loader.Tags)
        {
            LoadTag(loader.Name, item);
        }
    }

    private void LoadTag(string a, string on)
    {
        // Credentials are built from the entry name, the tag name and null. DeleteTag builds the
        // same shape.
        XmlRequest request = new XmlRequest(new Credentials(a, on, null));
        request.Completed += new AsyncOperation.OperationHandler(OnTagLoaded);
        Pool.Enqueue(request);
        SetStatus(request.Status);
        ShowLoading(tagsGrid, true);
    }

    private void OnTagLoaded(AsyncOperation a)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new AsyncOperation.OperationHandler(OnTagLoaded), new object[1]
            {
                a
            });
            return;
        }
        SetStatus(a.Status);
        ShowLoading(null, false);
        if (SuccessCode != a.State)
        {
            ErrorReporter.ShowErrorReportWithStatus(a, statusLabel);
            return;
        }
        XmlRequest request = (XmlRequest)a;
        // Title goes into the first column and Path into the second. Selection and deletion later
        // match rows on the first column's text.
        tagsGrid.Rows.Add(request.Source.Title, request.Source.Path);
    }

    private void CreateTag()
    {
        // Passes false, the first selected entry and no tag. Once the dialog closes with OK, the
        // tags reload.
        if (DialogResult.OK == new CredentialsDialog3(false, selectedEntries[0], null, new Size(540, 490)).ShowDialog())
        {
            LoadTags();
        }
    }

    private void EditTag()
    {
        // Double-clicking the grid reaches this without the button checks, so empty selections
        // return here.
        if (selectedEntries.Count == 0 || selectedTags.Count == 0)
        {
            return;
        }
        if (DialogResult.OK == new CredentialsDialog3(true, selectedEntries[0], selectedTags[0], new Size(540, 490)).ShowDialog())
        {
            LoadTags();
        }
    }

    /// <summary>
    /// Uses the same message pattern as DeleteSelectedEntries, with the tag texts and count. Each
    /// tag is deleted under the first selected entry.
    /// </summary>
    private void DeleteSelectedTags()
    {
        if (selectedTags.Count <= 0)
        {
            return;
        }
        string text = string.Format(selectedTags.Count > 1 ? s3browser_win32.Properties.Resources.Text15 : s3browser_win32.Properties.Resources.Text17, selectedTags.Count > 1 ? (object)selectedTags.Count : selectedTags[0]);
        if (DialogResult.Yes != System.Windows.Forms.MessageBox.Show(text, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
        {
            return;
        }
        foreach (string item in selectedTags)
        {
            DeleteTag(selectedEntries[0], item);
        }
    }

    private void DeleteTag(string a, string on)
    {
        DeleteRequest request = new DeleteRequest(new Credentials(a, on, null));
        request.Completed += new AsyncOperation.OperationHandler(OnTagDeleted);
        Pool.Enqueue(request);
        SetStatus(request.Status);
        ShowLoading(tagsGrid, true);
    }

    private void OnTagDeleted(AsyncOperation a)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new AsyncOperation.OperationHandler(OnTagDeleted), new object[1]
            {
                a
            });
            return;
        }
        SetStatus(a.Status);
        ShowLoading(null, false);
        if (SuccessCode != a.State)
        {
            ErrorReporter.ShowErrorReportWithStatus(a, statusLabel);
            return;
        }
        // Removes the first row whose first cell equals the deleted request's Title. If no row
        // matches, the grid is unchanged.
        DataGridViewRow found = null;
        foreach (DataGridViewRow item in tagsGrid.Rows)
        {
            if (item.Cells[0].Value.ToString() == ((DeleteRequest)a).Source.Title)
            {
                found = item;
                break;
            }
        }
        if (found != null)
        {
            tagsGrid.Rows.Remove(found);
        }
    }

    /// <summary>
    /// One shared indicator. A non-null control becomes its parent at offset (5, 25); null leaves
    /// it where it is. Passing true disables both button groups, and false re-enables them subject
    /// to the current selection.
    /// </summary>
    private void ShowLoading(Control a, bool on)
    {
        if (a != null)
        {
            loadingPicture.Parent = a;
            loadingPicture.Top = 25;
            loadingPicture.Left = 5;
        }
        loadingPicture.Visible = on;
        UpdateEntryButtons(!on);
        UpdateTagButtons(!on);
    }

    /// <summary>
    /// The list is built only when none exists, so the one image added here is index 0 for every
    /// row.
    /// </summary>
    private void InitializeImageList()
    {
        if (entriesListView.SmallImageList == null)
        {
            entriesListView.SmallImageList = new ImageList();
            entriesListView.SmallImageList.ImageSize = new Size(16, 16);
            entriesListView.SmallImageList.ColorDepth = ColorDepth.Depth32Bit;
            entriesListView.SmallImageList.TransparentColor = Color.Transparent;
            entriesListView.SmallImageList.Images.Add(s3browser_win32.Properties.Resources.Image176);
        }
    }

    /// <summary>
    /// Every request start and completion shows the operation's Status text here.
    /// </summary>
    private void SetStatus(string a)
    {
        statusLabel.Text = a;
    }

    /// <summary>
    /// The argument is a master switch, combined with the selection counts. For example, with two
    /// entries selected and true: create, delete and refresh are on, while edit, objects and
    /// profile are off. It finishes by applying the same switch to the tag controls.
    /// </summary>
    private void UpdateEntryButtons(bool a)
    {
        bool flag = selectedEntries.Count > 0;
        bool flag2 = selectedEntries.Count == 1;
        createButton.Enabled = a;
        editButton.Enabled = a && flag2;
        deleteButton.Enabled = a && flag;
        refreshButton.Enabled = a;
        createMenuItem.Enabled = a;
        editMenuItem.Enabled = a && flag2;
        deleteMenuItem.Enabled = a && flag;
        objectsMenuItem.Enabled = a && flag2;
        profileEditMenuItem.Enabled = a && flag2;
        // Profile delete needs exactly one entry selected and follows the last profile result.
        profileDeleteMenuItem.Enabled = a && flag2 && hasProfile;
        profileMenuItem.Enabled = a && flag2;
        refreshMenuItem.Enabled = a;
        UpdateTagButtons(a);
    }

    /// <summary>
    /// Create and refresh start enabled, and the rest start disabled until UpdateEntryButtons sees
    /// a selection. The profile edit and delete items sit in a submenu under profileMenuItem.
    /// </summary>
    private void InitializeEntriesMenu()
    {
        createMenuItem = new ToolStripMenuItem(StringTable.Get(22485));
        createMenuItem.Image = s3browser_win32.Properties.Resources.Image177;
        createMenuItem.Enabled = true;
        createMenuItem.Click += CreateMenuItem_Click;
        createMenuItem.ShortcutKeys = (Keys.N | Keys.Control);
        editMenuItem = new ToolStripMenuItem(StringTable.Get(22032));
        editMenuItem.Image = s3browser_win32.Properties.Resources.Image182;
        editMenuItem.Enabled = false;
        editMenuItem.Click += EditMenuItem_Click;
        editMenuItem.ShortcutKeys = (Keys.E | Keys.Control);
        deleteMenuItem = new ToolStripMenuItem(StringTable.Get(22471));
        deleteMenuItem.Image = s3browser_win32.Properties.Resources.Image180;
        deleteMenuItem.Enabled = false;
        deleteMenuItem.Click += DeleteMenuItem_Click;
        deleteMenuItem.ShortcutKeys = Keys.Delete;
        objectsMenuItem = new ToolStripMenuItem(StringTable.Get(22501));
        objectsMenuItem.Image = s3browser_win32.Properties.Resources.Image123;
        objectsMenuItem.Enabled = false;
        objectsMenuItem.Click += ObjectsMenuItem_Click;
        objectsMenuItem.ShortcutKeys = (Keys.K | Keys.Control);
        ToolStripSeparator toolStripSeparator = new ToolStripSeparator();
        profileEditMenuItem = new ToolStripMenuItem(StringTable.Get(22031));
        profileEditMenuItem.Image = s3browser_win32.Properties.Resources.Image150;
        profileEditMenuItem.Enabled = false;
        profileEditMenuItem.Click += ProfileEditMenuItem_Click;
        profileEditMenuItem.ShortcutKeys = (Keys.E | Keys.Shift | Keys.Control);
        profileDeleteMenuItem = new ToolStripMenuItem(StringTable.Get(22516));
        profileDeleteMenuItem.Image = s3browser_win32.Properties.Resources.Image149;
        profileDeleteMenuItem.Enabled = false;
        profileDeleteMenuItem.Click += ProfileDeleteMenuItem_Click;
        profileDeleteMenuItem.ShortcutKeys = (Keys.Delete | Keys.Shift | Keys.Control);
        profileMenuItem = new ToolStripMenuItem(StringTable.Get(21835));
        profileMenuItem.Image = s3browser_win32.Properties.Resources.Image152;
        profileMenuItem.Enabled = false;
        profileMenuItem.DropDownItems.AddRange(new ToolStripItem[2]
        {
            profileEditMenuItem,
            profileDeleteMenuItem
        });
        ToolStripSeparator toolStripSeparator2 = new ToolStripSeparator();
        refreshMenuItem = new ToolStripMenuItem(StringTable.Get(51911));
        refreshMenuItem.Image = s3browser_win32.Properties.Resources.Image147;
        refreshMenuItem.Enabled = true;
        refreshMenuItem.Click += RefreshMenuItem_Click;
        refreshMenuItem.ShortcutKeys = (Keys.S | Keys.Control);
        ContextMenuStrip contextMenuStrip = entriesMenu;
        ToolStripItem[] toolStripItems = new ToolStripItem[8]
        {
            createMenuItem,
            editMenuItem,
            deleteMenuItem,
            objectsMenuItem,
            toolStripSeparator,
            profileMenuItem,
            toolStripSeparator2,
            refreshMenuItem
        };
        contextMenuStrip.Items.AddRange(toolStripItems);
        entriesListView.ContextMenuStrip = entriesMenu;
    }

    /// <summary>
    /// Rebuilds selectedEntries from the list. For exactly one item, it stores its second-column
    /// text and queues a profile check. It always ends with LoadTags, which lists tags only for a
    /// single entry.
    /// </summary>
    private void OnEntrySelectionChanged(object a, EventArgs on)
    {
        selectedEntries.Clear();
        selectedDetail = null;
        if (entriesListView.SelectedItems != null && entriesListView.SelectedItems.Count > 0)
        {
            foreach (ListViewItem selectedItem in entriesListView.SelectedItems)
            {
                selectedEntries.Add(selectedItem.Text);
            }
            if (1 == entriesListView.SelectedItems.Count)
            {
                selectedDetail = entriesListView.SelectedItems[0].SubItems[1].Text;
                LoadProfile();
            }
        }
        UpdateEntryButtons(true);
        LoadTags();
    }

    private void CreateButton_Click(object a, EventArgs on)
    {
        CreateEntry();
    }

    private void EditButton_Click(object a, EventArgs on)
    {
        EditEntry();
    }

    private void DeleteButton_Click(object a, EventArgs on)
    {
        DeleteSelectedEntries();
    }

    private void RefreshButton_Click(object a, EventArgs on)
    {
        LoadEntries();
    }

    /// <summary>
    /// Tag actions also need at least one entry selected. For example, with one entry and two tags:
    /// create and delete are on, edit is off. With no entry, all are off whatever the argument.
    /// </summary>
    private void UpdateTagButtons(bool release)
    {
        release &= (selectedEntries.Count > 0);
        bool flag = selectedTags.Count > 0;
        bool flag2 = selectedTags.Count == 1;
        tagCreateButton.Enabled = release;
        tagDeleteButton.Enabled = (release && flag);
        tagEditButton.Enabled = (release && flag2);
        tagCreateMenuItem.Enabled = release;
        tagEditMenuItem.Enabled = (release && flag2);
        tagDeleteMenuItem.Enabled = (release && flag);
    }

    /// <summary>
    /// Builds the grid's context menu. Create starts enabled, edit and delete start disabled, and
    /// UpdateTagButtons keeps them in step with the toolbar.
    /// </summary>
    private void InitializeTagsMenu()
    {
        tagCreateMenuItem = new ToolStripMenuItem(StringTable.Get(22072));
        tagCreateMenuItem.Image = s3browser_win32.Properties.Resources.Image48;
        tagCreateMenuItem.Enabled = true;
        tagCreateMenuItem.Click += TagCreateMenuItem_Click;
        tagCreateMenuItem.ShortcutKeys = (Keys.N | Keys.Control);
        tagEditMenuItem = new ToolStripMenuItem(StringTable.Get(22058));
        tagEditMenuItem.Image = s3browser_win32.Properties.Resources.Image53;
        tagEditMenuItem.Enabled = false;
        tagEditMenuItem.Click += TagEditMenuItem_Click;
        tagEditMenuItem.ShortcutKeys = (Keys.E | Keys.Control);
        tagDeleteMenuItem = new ToolStripMenuItem(StringTable.Get(22081));
        tagDeleteMenuItem.Image = s3browser_win32.Properties.Resources.Image51;
        tagDeleteMenuItem.Enabled = false;
        tagDeleteMenuItem.Click += TagDeleteMenuItem_Click;
        tagDeleteMenuItem.ShortcutKeys = Keys.Delete;
        ContextMenuStrip contextMenuStrip = tagsMenu;
        ToolStripItem[] toolStripItems = new ToolStripItem[3]
        {
            tagCreateMenuItem,
            tagEditMenuItem,
            tagDeleteMenuItem
        };
        contextMenuStrip.Items.AddRange(toolStripItems);
        tagsGrid.ContextMenuStrip = tagsMenu;
    }

    /// <summary>
    /// Collects the first-cell text of each selected row, which holds the tag title written by
    /// OnTagLoaded.
    /// </summary>
    private void OnTagSelectionChanged(object a, EventArgs on)
    {
        selectedTags.Clear();
        if (tagsGrid.SelectedRows != null && tagsGrid.SelectedRows.Count > 0)
        {
            foreach (DataGridViewRow selectedRow in tagsGrid.SelectedRows)
            {
                selectedTags.Add(selectedRow.Cells[0].Value.ToString());
            }
        }
        UpdateTagButtons(true);
    }

    private void TagCreateButton_Click(object a, EventArgs on)
    {
        CreateTag();
    }

    private void TagEditButton_Click(object a, EventArgs on)
    {
        EditTag();
    }

    private void TagDeleteButton_Click(object a, EventArgs on)
    {
        DeleteSelectedTags();
    }

    /// <summary>
    /// Disposes the components container when disposing, then hands off to the base form.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the header, the split container with the entries list and tags grid, and the status
    /// strip. Names and texts come from StringTable. It also wires the list's SelectedIndexChanged,
    /// the grid's SelectionChanged and all toolbar clicks.
    /// </summary>
    private void InitializeComponent()
    {
        DataGridViewCellStyle dataGridViewCellStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
        pictureBox = new PictureBox();
        subheaderLabel = new Label();
        headerLabel = new Label();
        loadingPicture = new PictureBox();
        splitContainer = new SplitContainer();
        entriesGroupBox = new GroupBox();
        entriesToolStrip = new ToolStrip();
        createButton = new ToolStripButton();
        editButton = new ToolStripButton();
        deleteButton = new ToolStripButton();
        refreshButton = new ToolStripButton();
        entriesListView = new ListView();
        columnName = new ColumnHeader();
        columnSecond = new ColumnHeader();
        columnThird = new ColumnHeader();
        tagsGroupBox = new GroupBox();
        tagsGrid = new DataGridView();
        tagIdColumn = new DataGridViewTextBoxColumn();
        tagValueColumn = new DataGridViewTextBoxColumn();
        tagsToolStrip = new ToolStrip();
        tagCreateButton = new ToolStripButton();
        tagEditButton = new ToolStripButton();
        tagDeleteButton = new ToolStripButton();
        statusStrip = new StatusStrip();
        statusLabel = new ToolStripStatusLabel();
        ((ISupportInitialize)pictureBox).BeginInit();
        ((ISupportInitialize)loadingPicture).BeginInit();
        splitContainer.Panel1.SuspendLayout();
        splitContainer.Panel2.SuspendLayout();
        splitContainer.SuspendLayout();
        entriesGroupBox.SuspendLayout();
        entriesToolStrip.SuspendLayout();
        tagsGroupBox.SuspendLayout();
        ((ISupportInitialize)tagsGrid).BeginInit();
        tagsToolStrip.SuspendLayout();
        statusStrip.SuspendLayout();
        SuspendLayout();
        pictureBox.Image = s3browser_win32.Properties.Resources.Image186;
        pictureBox.Location = new Point(16, 15);
        pictureBox.Margin = new System.Windows.Forms.Padding(4);
        pictureBox.Name = StringTable.Get(54548);
        pictureBox.Size = new Size(48, 48);
        pictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
        pictureBox.TabIndex = 0;
        pictureBox.TabStop = false;
        subheaderLabel.AutoSize = true;
        subheaderLabel.Location = new Point(79, 47);
        subheaderLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        subheaderLabel.Name = StringTable.Get(54269);
        subheaderLabel.Size = new Size(328, 16);
        subheaderLabel.TabIndex = 4;
        subheaderLabel.Text = StringTable.Get(22157);
        headerLabel.AutoSize = true;
        headerLabel.Font = new Font(StringTable.Get(43007), 9.75f, FontStyle.Bold, GraphicsUnit.Point, 204);
        headerLabel.Location = new Point(79, 15);
        headerLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        headerLabel.Name = StringTable.Get(53944);
        headerLabel.Size = new Size(164, 16);
        headerLabel.TabIndex = 14;
        headerLabel.Text = StringTable.Get(22234);
        loadingPicture.Image = s3browser_win32.Properties.Resources.Image189;
        loadingPicture.Location = new Point(451, 38);
        loadingPicture.Name = StringTable.Get(54564);
        loadingPicture.Size = new Size(25, 25);
        loadingPicture.TabIndex = 38;
        loadingPicture.TabStop = false;
        loadingPicture.Visible = false;
        splitContainer.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
        splitContainer.Location = new Point(12, 82);
        splitContainer.Name = StringTable.Get(22257);
        splitContainer.Panel1.Controls.Add(entriesGroupBox);
        splitContainer.Panel2.Controls.Add(tagsGroupBox);
        splitContainer.Size = new Size(924, 517);
        splitContainer.SplitterDistance = 435;
        splitContainer.TabIndex = 41;
        entriesGroupBox.Controls.Add(entriesToolStrip);
        entriesGroupBox.Controls.Add(entriesListView);
        entriesGroupBox.Dock = DockStyle.Fill;
        entriesGroupBox.Location = new Point(0, 0);
        entriesGroupBox.Name = StringTable.Get(18902);
        entriesGroupBox.Size = new Size(435, 517);
        entriesGroupBox.TabIndex = 41;
        entriesGroupBox.TabStop = false;
        entriesGroupBox.Text = StringTable.Get(18884);
        entriesToolStrip.Dock = DockStyle.Bottom;
        entriesToolStrip.Font = new Font(StringTable.Get(52722), 9f);
        entriesToolStrip.ImageScalingSize = new Size(32, 32);
        entriesToolStrip.Items.AddRange(new ToolStripItem[4]
        {
            createButton,
            editButton,
            deleteButton,
            refreshButton
        });
        entriesToolStrip.Location = new Point(3, 475);
        entriesToolStrip.Name = StringTable.Get(18731);
        entriesToolStrip.Size = new Size(429, 39);
        entriesToolStrip.TabIndex = 41;
        createButton.Image = s3browser_win32.Properties.Resources.Image178;
        createButton.ImageTransparentColor = Color.Magenta;
        createButton.Name = StringTable.Get(18726);
        createButton.Size = new Size(96, 36);
        createButton.Text = StringTable.Get(18751);
        createButton.Click += CreateButton_Click;
        editButton.Image = s3browser_win32.Properties.Resources.Image183;
        editButton.ImageTransparentColor = Color.Magenta;
        editButton.Name = StringTable.Get(18805);
        editButton.Size = new Size(92, 36);
        editButton.Text = StringTable.Get(18809);
        editButton.Click += EditButton_Click;
        deleteButton.Image = s3browser_win32.Properties.Resources.Image181;
        deleteButton.ImageTransparentColor = Color.Magenta;
        deleteButton.Name = StringTable.Get(18787);
        deleteButton.Size = new Size(107, 36);
        deleteButton.Text = StringTable.Get(18833);
        deleteButton.Click += DeleteButton_Click;
        refreshButton.Image = s3browser_win32.Properties.Resources.Image148;
        refreshButton.ImageTransparentColor = Color.Magenta;
        refreshButton.Name = StringTable.Get(18864);
        refreshButton.Size = new Size(84, 36);
        refreshButton.Text = StringTable.Get(51911);
        refreshButton.Click += RefreshButton_Click;
        entriesListView.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
        entriesListView.Columns.AddRange(new ColumnHeader[3]
        {
            columnName,
            columnSecond,
            columnThird
        });
        entriesListView.FullRowSelect = true;
        entriesListView.GridLines = true;
        entriesListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
        entriesListView.HideSelection = false;
        entriesListView.Location = new Point(6, 21);
        entriesListView.Name = StringTable.Get(18821);
        entriesListView.ShowItemToolTips = true;
        entriesListView.Size = new Size(424, 451);
        entriesListView.TabIndex = 40;
        entriesListView.UseCompatibleStateImageBehavior = false;
        entriesListView.View = View.Details;
        entriesListView.SelectedIndexChanged += OnEntrySelectionChanged;
        columnName.Name = StringTable.Get(18828);
        columnName.Text = StringTable.Get(39502);
        columnName.Width = 80;
        columnSecond.Name = StringTable.Get(22120);
        columnSecond.Text = StringTable.Get(62011);
        columnSecond.Width = 80;
        columnThird.Name = StringTable.Get(22172);
        columnThird.Text = StringTable.Get(22145);
        columnThird.Width = 105;
        tagsGroupBox.Controls.Add(tagsGrid);
        tagsGroupBox.Controls.Add(tagsToolStrip);
        tagsGroupBox.Dock = DockStyle.Fill;
        tagsGroupBox.Location = new Point(0, 0);
        tagsGroupBox.Name = StringTable.Get(18776);
        tagsGroupBox.Size = new Size(485, 517);
        tagsGroupBox.TabIndex = 1;
        tagsGroupBox.TabStop = false;
        tagsGroupBox.Text = StringTable.Get(18754);
        tagsGrid.AllowUserToAddRows = false;
        tagsGrid.AllowUserToDeleteRows = false;
        dataGridViewCellStyle.WrapMode = DataGridViewTriState.True;
        tagsGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle;
        tagsGrid.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
        tagsGrid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
        tagsGrid.BackgroundColor = SystemColors.Window;
        tagsGrid.BorderStyle = BorderStyle.Fixed3D;
        tagsGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        tagsGrid.Columns.AddRange(new DataGridViewColumn[2]
        {
            tagIdColumn,
            tagValueColumn
        });
        dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle2.BackColor = SystemColors.Window;
        dataGridViewCellStyle2.Font = new Font(StringTable.Get(43007), 9.75f);
        dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
        dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle2.WrapMode = DataGridViewTriState.True;
        tagsGrid.DefaultCellStyle = dataGridViewCellStyle2;
        tagsGrid.GridColor = SystemColors.ControlDarkDark;
        tagsGrid.Location = new Point(6, 21);
        tagsGrid.Name = StringTable.Get(18699);
        tagsGrid.ReadOnly = true;
        tagsGrid.RowHeadersVisible = false;
        tagsGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        tagsGrid.Size = new Size(473, 451);
        tagsGrid.TabIndex = 45;
        tagsGrid.SelectionChanged += OnTagSelectionChanged;
        tagIdColumn.HeaderText = StringTable.Get(39502);
        tagIdColumn.MinimumWidth = 50;
        tagIdColumn.Name = StringTable.Get(22240);
        tagIdColumn.ReadOnly = true;
        tagIdColumn.Width = 50;
        tagValueColumn.HeaderText = StringTable.Get(18710);
        tagValueColumn.MinimumWidth = 200;
        tagValueColumn.Name = StringTable.Get(18713);
        tagValueColumn.ReadOnly = true;
        tagValueColumn.Width = 200;
        tagsToolStrip.Dock = DockStyle.Bottom;
        tagsToolStrip.Font = new Font(StringTable.Get(52722), 9f);
        tagsToolStrip.ImageScalingSize = new Size(32, 32);
        tagsToolStrip.Items.AddRange(new ToolStripItem[3]
        {
            tagCreateButton,
            tagEditButton,
            tagDeleteButton
        });
        tagsToolStrip.Location = new Point(3, 475);
        tagsToolStrip.Name = StringTable.Get(22128);
        tagsToolStrip.Size = new Size(479, 39);
        tagsToolStrip.TabIndex = 44;
        tagCreateButton.Image = s3browser_win32.Properties.Resources.Image49;
        tagCreateButton.ImageTransparentColor = Color.Magenta;
        tagCreateButton.Name = StringTable.Get(22117);
        tagCreateButton.Size = new Size(102, 36);
        tagCreateButton.Text = StringTable.Get(18928);
        tagCreateButton.Click += TagCreateButton_Click;
        tagEditButton.Image = s3browser_win32.Properties.Resources.Image54;
        tagEditButton.ImageTransparentColor = Color.Magenta;
        tagEditButton.Name = StringTable.Get(18917);
        tagEditButton.Size = new Size(98, 36);
        tagEditButton.Text = StringTable.Get(18923);
        tagEditButton.Click += TagEditButton_Click;
        tagDeleteButton.Image = s3browser_win32.Properties.Resources.Image52;
        tagDeleteButton.ImageTransparentColor = Color.Magenta;
        tagDeleteButton.Name = StringTable.Get(18463);
        tagDeleteButton.Size = new Size(113, 36);
        tagDeleteButton.Text = StringTable.Get(18882);
        tagDeleteButton.Click += TagDeleteButton_Click;
        statusStrip.Items.AddRange(new ToolStripItem[1]
        {
            statusLabel
        });
        statusStrip.Location = new Point(0, 602);
        statusStrip.Name = StringTable.Get(54222);
        statusStrip.Size = new Size(948, 22);
        statusStrip.TabIndex = 42;
        statusStrip.Text = StringTable.Get(54222);
        statusLabel.DisplayStyle = ToolStripItemDisplayStyle.Text;
        statusLabel.Margin = new System.Windows.Forms.Padding(10, 3, 0, 2);
        statusLabel.Name = StringTable.Get(53890);
        statusLabel.Size = new Size(923, 17);
        statusLabel.Spring = true;
        statusLabel.TextAlign = ContentAlignment.MiddleLeft;
        AutoScaleDimensions = new SizeF(8f, 16f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(948, 624);
        Controls.Add(statusStrip);
        Controls.Add(splitContainer);
        Controls.Add(loadingPicture);
        Controls.Add(headerLabel);
        Controls.Add(subheaderLabel);
        Controls.Add(pictureBox);
        Font = new Font(StringTable.Get(43007), 9.75f);
        Margin = new System.Windows.Forms.Padding(4);
        Name = StringTable.Get(18849);
        StartPosition = FormStartPosition.Manual;
        Text = StringTable.Get(22234);
        ((ISupportInitialize)pictureBox).EndInit();
        ((ISupportInitialize)loadingPicture).EndInit();
        splitContainer.Panel1.ResumeLayout(false);
        splitContainer.Panel2.ResumeLayout(false);
        splitContainer.ResumeLayout(false);
        entriesGroupBox.ResumeLayout(false);
        entriesGroupBox.PerformLayout();
        entriesToolStrip.ResumeLayout(false);
        entriesToolStrip.PerformLayout();
        tagsGroupBox.ResumeLayout(false);
        tagsGroupBox.PerformLayout();
        ((ISupportInitialize)tagsGrid).EndInit();
        tagsToolStrip.ResumeLayout(false);
        tagsToolStrip.PerformLayout();
        statusStrip.ResumeLayout(false);
        statusStrip.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    /// <summary>
    /// Subscribed only from Pool, so workerPool has been created whenever this runs. It stops the
    /// queued work as the form closes.
    /// </summary>
    private void OnFormClosingHandler(object a, FormClosingEventArgs on)
    {
        workerPool.StopAll();
    }

    /// <summary>
    /// Goes straight to the edit methods, without checking whether the buttons are enabled.
    /// </summary>
    private void OnEntriesDoubleClick(object a, EventArgs on)
    {
        EditEntry();
    }

    private void OnTagsDoubleClick(object a, EventArgs on)
    {
        EditTag();
    }

    /// <summary>
    /// Menu handlers forward to the same methods as the toolbar buttons, so both paths share one
    /// confirmation and queuing logic.
    /// </summary>
    private void CreateMenuItem_Click(object a, EventArgs on)
    {
        CreateEntry();
    }

    private void EditMenuItem_Click(object a, EventArgs on)
    {
        EditEntry();
    }

    private void DeleteMenuItem_Click(object a, EventArgs on)
    {
        DeleteSelectedEntries();
    }

    private void ObjectsMenuItem_Click(object a, EventArgs on)
    {
        ShowObjectList();
    }

    private void ProfileEditMenuItem_Click(object a, EventArgs on)
    {
        EditProfile();
    }

    private void ProfileDeleteMenuItem_Click(object a, EventArgs on)
    {
        CloseProfile();
    }

    private void RefreshMenuItem_Click(object a, EventArgs on)
    {
        LoadEntries();
    }

    private void TagCreateMenuItem_Click(object a, EventArgs on)
    {
        CreateTag();
    }

    private void TagEditMenuItem_Click(object a, EventArgs on)
    {
        EditTag();
    }

    private void TagDeleteMenuItem_Click(object a, EventArgs on)
    {
        DeleteSelectedTags();
    }
}
