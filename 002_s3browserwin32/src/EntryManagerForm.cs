/*
 * Shows a window that lists entries loaded asynchronously through an AccountController and, when
 * exactly one entry is selected, fills a grid with that entry's named details, with add, edit,
 * delete, browse and profile actions on toolbars and context menus. Every remote action follows
 * one pattern: build an operation object, attach a handler to its a delegate, pass it to the
 * controller's h method, show its Status text and usually mark a pane busy. Handlers check
 * InvokeRequired and re-post themselves with BeginInvoke before touching controls, then treat
 * CompletedState as success and report anything else in the status label. The selectedEntries and
 * selectedDetails lists, rebuilt on every selection change, together with profileExists, decide
 * which buttons and menu items UpdateEntryControls and UpdateDetailControls enable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class EntryManagerForm : BaseForm
{
    /// <summary>
    /// Every completion handler compares task.State with this value; any other state goes to the
    /// error branch.
    /// </summary>
    private const int CompletedState = 7;

    private AccountController controller;
    /// <summary>
    /// Text of the code column (sub-item 1) of the selected list item, kept only while exactly one
    /// item is selected and null otherwise; EditEntry passes it to the dialog.
    /// </summary>
    private string selectedEntryCode;
    /// <summary>
    /// Set in OnEntriesLoaded from the Extra column of a matching entry and passed to the profile
    /// dialog; it stays null if no loaded entry matched.
    /// </summary>
    private string accountNumber;
    /// <summary>
    /// Result of the last profile check, delete or create; it is not reset on selection change, so
    /// it can belong to the previous entry until OnProfileChecked runs.
    /// </summary>
    private bool profileExists;
    private ToolStripMenuItem newEntryMenuItem;
    private ToolStripMenuItem editEntryMenuItem;
    private ToolStripMenuItem deleteEntryMenuItem;
    private ToolStripMenuItem browseEntryMenuItem;
    private ToolStripMenuItem profileMenuItem;
    private ToolStripMenuItem createProfileMenuItem;
    private ToolStripMenuItem deleteProfileMenuItem;
    private ToolStripMenuItem refreshMenuItem;
    private ToolStripMenuItem addDetailMenuItem;
    private ToolStripMenuItem editDetailMenuItem;
    private ToolStripMenuItem deleteDetailMenuItem;
    private IContainer components;
    private PictureBox headerPictureBox;
    private Label descriptionLabel;
    private Label titleLabel;
    /// <summary>
    /// Busy indicator that SetBusy moves into whichever control is currently loading.
    /// </summary>
    private PictureBox busyPictureBox;
    private SplitContainer splitContainer;
    private GroupBox entriesGroupBox;
    private ToolStrip entriesToolStrip;
    private ToolStripButton addEntryButton;
    private ToolStripButton editEntryButton;
    private ListView entriesListView;
    private GroupBox detailsGroupBox;
    private ToolStrip detailsToolStrip;
    private ToolStripButton addDetailButton;
    private ToolStripButton editDetailButton;
    private ToolStripButton deleteDetailButton;
    private ColumnHeader nameColumnHeader;
    private ColumnHeader codeColumnHeader;
    private ColumnHeader extraColumnHeader;
    private StatusStrip statusStrip;
    private ToolStripStatusLabel statusLabel;
    private ToolStripButton refreshButton;
    private DataGridView detailsGridView;
    private DataGridViewTextBoxColumn detailNameColumn;
    private DataGridViewTextBoxColumn detailValueColumn;
    private ToolStripButton deleteEntryButton;

    /// <summary>
    /// Names (first-column text) of the selected list items. Many actions read element 0 without
    /// checking, relying on the enable rules in UpdateEntryControls to block them when the list is
    /// empty.
    /// </summary>
    private List<string> selectedEntries = new List<string>();
    /// <summary>
    /// Names (first-cell text) of the selected grid rows, rebuilt by
    /// detailsGridView_SelectionChanged.
    /// </summary>
    private List<string> selectedDetails = new List<string>();
    private ContextMenuStrip entryMenu = new ContextMenuStrip();
    private ContextMenuStrip detailMenu = new ContextMenuStrip();

    /// <summary>
    /// Creates the controller on first use and attaches the FormClosing handler at the same moment,
    /// so that handler only ever runs when the field is set.
    /// </summary>
    private AccountController Controller
    {
        get
        {
            if (controller == null)
            {
                controller = new AccountController(1);
                FormClosing += EntryManagerForm_FormClosing;
            }

            return controller;
        }
    }

    /// <summary>
    /// Order matters: the controls must exist before the image list and menus are built, and both
    /// menus must exist before LoadEntries, because SetBusy inside it reaches every menu item
    /// through UpdateEntryControls.
    /// </summary>
    public EntryManagerForm(Size a) : base(a)
    {
        this.InitializeComponent();
        RestoreSizeAndPosition();
        this.InitImageList();
        this.BuildEntryMenu();
        this.BuildDetailMenu();
        this.LoadEntries();
        entriesListView.DoubleClick += entriesListView_DoubleClick;
        detailsGridView.DoubleClick += detailsGridView_DoubleClick;
    }

    private void AddEntry()
    {
        // The list is reloaded when the dialog reports HasChanges rather than on its DialogResult,
        // unlike EditEntry.
        AccountDialog2 dialog = new AccountDialog2(false, null, null, new Size(585, 335));
        dialog.ShowDialog();
        if (dialog.HasChanges)
        {
            this.LoadEntries();
        }
    }

    private void EditEntry()
    {
        // Needs a selected entry: it reads selectedEntries[0] and passes selectedEntryCode, and it
        // reloads the whole list only when the dialog returns OK.
        if (DialogResult.OK == new AccountDialog2(true, selectedEntries[0], selectedEntryCode, new Size(585, 335)).ShowDialog())
        {
            this.LoadEntries();
        }
    }

    /// <summary>
    /// Clears the list and the selection state before starting the load, so controls that depend on
    /// the selection are disabled while the busy indicator is shown.
    /// </summary>
    private void LoadEntries()
    {
        entriesListView.Items.Clear();
        ItemListTask task = new ItemListTask();
        task.a += new AsyncOperation.OperationHandler(this.OnEntriesLoaded);
        selectedEntries.Clear();
        selectedEntryCode = null;
        Controller.h(task);
        this.SetStatus(task.Status);
        this.SetBusy(entriesListView, true);
    }

    private void OnEntriesLoaded(AsyncOperation task)
    {
        if (InvokeRequired)
        {
            // Re-posts itself to the UI thread with the same task; BeginInvoke returns at once, so
            // the worker thread does not wait for the list to fill.
            AsyncOperation.OperationHandler handler = new AsyncOperation.OperationHandler(OnEntriesLoaded);
            this.BeginInvoke(handler, new object[] { task });
            return;
        }

        this.SetStatus(task.Status);
        this.SetBusy(null, false);

        if (task.State == CompletedState)
        {
            ContentEntry[] entries = ((ItemListTask)task).Items;
            for (int i = 0; i < entries.Length; i++)
            {
                ContentEntry entry = entries[i];

                // Image index 0 is the single icon added in InitImageList; the sub-items keep the
                // code in column 1, which the selection handler reads back.
                ListViewItem item = new ListViewItem(entry.Name, 0);
                item.SubItems.Add(entry.Code);
                item.SubItems.Add(entry.Extra);
                entriesListView.Items.Add(item);

                // When Extra starts with the string-table prefix, characters 13 to 24 are kept as
                // accountNumber; Extra must then be at least 25 characters long or Substring
                // throws. If several entries match, the last one wins.
                if (entry.Extra.StartsWith(StringTable.a(23995)))
                {
                    accountNumber = entry.Extra.Substring(13, 12);
                }
            }
        }
        else
        {
            TransferErrorReporter.ShowTransferErrorInLabel(task, statusLabel);
        }

        // Re-enables the entry controls after a success or a failure; SetBusy above had already
        // done so.
        this.UpdateEntryControls(true);
    }

    private void DeleteSelectedEntries()
    {
        if (selectedEntries.Count == 0)
        {
            return;
        }

        // With more than one name selected, the count is formatted into one resource string; with
        // exactly one, the name itself is formatted into the other. For example, 3 selections give
        // the first string with 3.
        string message = string.Format(selectedEntries.Count > 1 ? s3browser_win32.Properties.Resources.dx : s3browser_win32.Properties.Resources.dz, selectedEntries.Count > 1 ? (object)selectedEntries.Count : selectedEntries[0]);

        if (DialogResult.Yes != MessageBox.Show(message, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
        {
            return;
        }

        // Starts one independent operation per name; each completion removes only its own list
        // item.
        foreach (string name in selectedEntries)
        {
            this.DeleteEntry(name);
        }
    }

    private void DeleteEntry(string a)
    {
        ImportOperation operation = new ImportOperation(a);
        ((AsyncOperation)operation).a += new AsyncOperation.OperationHandler(this.OnEntryDeleted);
        Controller.h(operation);
        this.SetStatus(operation.Status);
        // The busy indicator is placed over the details grid, not the entries list, even though an
        // entry is being deleted.
        this.SetBusy(detailsGridView, true);
    }

    private void OnEntryDeleted(AsyncOperation task)
    {
        if (InvokeRequired)
        {
            AsyncOperation.OperationHandler handler = new AsyncOperation.OperationHandler(OnEntryDeleted);
            this.BeginInvoke(handler, new object[] { task });
            return;
        }

        this.SetStatus(task.Status);
        this.SetBusy(null, false);

        if (task.State == CompletedState)
        {
            // Looks the item up again by the name stored in the finished operation, because the
            // list can have changed since the delete started; nothing is removed when no item
            // comes back.
            ListViewItem item = BaseForm.h(((ImportOperation)task).a, entriesListView, 0);
            if (item != null)
            {
                entriesListView.Items.Remove(item);
            }
        }
        else
        {
            TransferErrorReporter.ShowTransferErrorInLabel(task, statusLabel);
        }
    }

    private void ShowEntryBrowser()
    {
        // Opens modally for the first selected entry; nothing is refreshed afterwards.
        new BrowserForm2(selectedEntries[0], new Size(640, 480)).ShowDialog();
    }

    private void CreateProfile()
    {
        // accountNumber comes from the last entry load and may be null. An OK result is taken to
        // mean the profile now exists, with no new check.
        DialogResult result = new EntryEditDialog2(selectedEntries[0], accountNumber, new Size(595, 385)).ShowDialog();
        if (result == DialogResult.OK)
        {
            profileExists = true;
            this.UpdateEntryControls(true);
        }
    }

    private void DeleteProfile()
    {
        string name = selectedEntries[0];
        // The confirmation text is built from a string-table format with the entry name as its
        // only argument.
        string message = string.Format(StringTable.a(23989), name);

        if (DialogResult.Yes != MessageBox.Show(message, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
        {
            return;
        }

        DeleteOperation2 operation = new DeleteOperation2(name);
        operation.a += new AsyncOperation.OperationHandler(this.OnProfileDeleted);
        Controller.h(operation);
        this.SetStatus(operation.Status);
        this.SetBusy(detailsGridView, true);
    }

    private void OnProfileDeleted(AsyncOperation task)
    {
        if (InvokeRequired)
        {
            AsyncOperation.OperationHandler handler = new AsyncOperation.OperationHandler(OnProfileDeleted);
            this.BeginInvoke(handler, new object[] { task });
            return;
        }

        this.SetStatus(task.Status);
        this.SetBusy(null, false);

        // On failure profileExists keeps its old value, so the delete-profile item stays as it
        // was.
        if (task.State != CompletedState)
        {
            TransferErrorReporter.ShowTransferErrorInLabel(task, statusLabel);
            return;
        }

        profileExists = false;
        this.UpdateEntryControls(true);
    }

    /// <summary>
    /// Unlike the other actions it does not call SetBusy, so the check runs while the controls stay
    /// enabled.
    /// </summary>
    private void CheckProfile()
    {
        LoadOperation operation = new LoadOperation(selectedEntries[0]);
        operation.a += new AsyncOperation.OperationHandler(this.OnProfileChecked);
        Controller.h(operation);
        this.SetStatus(operation.Status);
    }

    private void OnProfileChecked(AsyncOperation task)
    {
        if (InvokeRequired)
        {
            AsyncOperation.OperationHandler handler = new AsyncOperation.OperationHandler(OnProfileChecked);
            this.BeginInvoke(handler, new object[] { task });
            return;
        }

        this.SetStatus(task.Status);

        // Success means a profile exists, and one specific error code from the string table means
        // none exists; any other error is shown and returns early, leaving profileExists and the
        // menu item unchanged.
        if (task.State == CompletedState)
        {
            profileExists = true;
        }
        else if (StringTable.a(22596) != task.ErrorCode)
        {
            TransferErrorReporter.ShowTransferErrorInLabel(task, statusLabel);
            return;
        }
        else
        {
            profileExists = false;
        }

        // Re-tests the selection count because it may have changed while the check was running.
        deleteProfileMenuItem.Enabled = profileExists && 1 == selectedEntries.Count;
    }

    /// <summary>
    /// The grid is always cleared first, so with zero or several entries selected it is left empty
    /// and no request is made.
    /// </summary>
    private void LoadDetails()
    {
        detailsGridView.Rows.Clear();

        if (1 != selectedEntries.Count)
        {
            return;
        }

        NameListTask task = new NameListTask(selectedEntries[0]);
        task.a += new AsyncOperation.OperationHandler(this.OnDetailNamesLoaded);
        Controller.h(task);
        this.SetStatus(task.Status);
        this.SetBusy(detailsGridView, true);
    }

    private void OnDetailNamesLoaded(AsyncOperation task)
    {
        if (InvokeRequired)
        {
            AsyncOperation.OperationHandler handler = new AsyncOperation.OperationHandler(OnDetailNamesLoaded);
            this.BeginInvoke(handler, new object[] { task });
            return;
        }

        this.SetStatus(task.Status);
        this.SetBusy(null, false);

        // The selection can change while the name list is loading. If the listed entry is no
        // longer the single selection when the result arrives, the result is dropped.
        if (1 != selectedEntries.Count || selectedEntries[0] != ((NameListTask)task).Name)
        {
            return;
        }

        if (task.State == CompletedState)
        {
            NameListTask listTask = (NameListTask)task;
            // Starts one CopyOperation per name returned in Headers, so rows appear in the order
            // the operations finish rather than in list order.
            foreach (string detailName in listTask.Headers)
            {
                this.LoadDetail(listTask.Name, detailName);
            }
        }
        else
        {
            TransferErrorReporter.ShowTransferErrorInLabel(task, statusLabel);
        }
    }

    private void LoadDetail(string a, string b)
    {
        // Builds a LinkRef from the entry name and the detail name, with null as the third
        // argument; RemoveOperation in DeleteDetail uses the same shape.
        CopyOperation operation = new CopyOperation(new LinkRef(a, b, (string)null));
        ((AsyncOperation)operation).a += new AsyncOperation.OperationHandler(this.OnDetailLoaded);
        Controller.h(operation);
        this.SetStatus(operation.Status);
        this.SetBusy(detailsGridView, true);
    }

    private void OnDetailLoaded(AsyncOperation task)
    {
        if (InvokeRequired)
        {
            AsyncOperation.OperationHandler handler = new AsyncOperation.OperationHandler(OnDetailLoaded);
            this.BeginInvoke(handler, new object[] { task });
            return;
        }

        this.SetStatus(task.Status);
        this.SetBusy(null, false);

        if (task.State == CompletedState)
        {
            CopyOperation operation = (CopyOperation)task;
            // Adds a row whose name cell is Title; OnDetailDeleted and the selection handler match
            // rows by that first cell.
            detailsGridView.Rows.Add(new object[] { operation.a.Title, operation.a.Path });
        }
        else
        {
            TransferErrorReporter.ShowTransferErrorInLabel(task, statusLabel);
        }
    }

    private void AddDetail()
    {
        // Reloads the whole detail grid on OK instead of inserting the new row.
        if (DialogResult.OK == new EntryEditDialog3(false, selectedEntries[0], null, new Size(540, 490)).ShowDialog())
        {
            this.LoadDetails();
        }
    }

    private void EditDetail()
    {
        // Needs exactly one selected detail; it reads selectedDetails[0] alongside
        // selectedEntries[0].
        if (DialogResult.OK == new EntryEditDialog3(true, selectedEntries[0], selectedDetails[0], new Size(540, 490)).ShowDialog())
        {
            this.LoadDetails();
        }
    }

    private void DeleteSelectedDetails()
    {
        if (selectedDetails.Count == 0)
        {
            return;
        }

        // Same singular and plural choice as DeleteSelectedEntries, using the detail resource
        // strings.
        string message = string.Format(selectedDetails.Count > 1 ? s3browser_win32.Properties.Resources.dw : s3browser_win32.Properties.Resources.dy, selectedDetails.Count > 1 ? (object)selectedDetails.Count : selectedDetails[0]);

        if (DialogResult.Yes != MessageBox.Show(message, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
        {
            return;
        }

        foreach (string detailName in selectedDetails)
        {
            // Every selected detail is removed from the first selected entry only.
            this.DeleteDetail(selectedEntries[0], detailName);
        }
    }

    private void DeleteDetail(string a, string b)
    {
        RemoveOperation operation = new RemoveOperation(new LinkRef(a, b, (string)null));
        ((AsyncOperation)operation).a += new AsyncOperation.OperationHandler(this.OnDetailDeleted);
        Controller.h(operation);
        this.SetStatus(operation.Status);
        this.SetBusy(detailsGridView, true);
    }

    private void OnDetailDeleted(AsyncOperation task)
    {
        if (InvokeRequired)
        {
            AsyncOperation.OperationHandler handler = new AsyncOperation.OperationHandler(OnDetailDeleted);
            this.BeginInvoke(handler, new object[] { task });
            return;
        }

        this.SetStatus(task.Status);
        this.SetBusy(null, false);

        // Finds the first row whose name cell matches the Title of the finished operation. For
        // example, deleting a detail whose Title is "x" removes the first row whose name cell
        // reads "x"; when no row matches, nothing is removed.
        if (task.State == CompletedState)
        {
            DataGridViewRow found = null;
            foreach (DataGridViewRow row in detailsGridView.Rows)
            {
                if (row.Cells[0].Value.ToString() == ((RemoveOperation)task).a.Title)
                {
                    found = row;
                    break;
                }
            }

            if (found != null)
            {
                detailsGridView.Rows.Remove(found);
            }
        }
        else
        {
            TransferErrorReporter.ShowTransferErrorInLabel(task, statusLabel);
        }
    }

    /// <summary>
    /// Passing a control moves the indicator into it at offset (5, 25); passing null keeps the last
    /// parent and only changes visibility. Busy disables all entry and detail actions, and idle
    /// re-enables them according to the current selection.
    /// </summary>
    private void SetBusy(Control a, bool busy)
    {
        if (a != null)
        {
            busyPictureBox.Parent = a;
            busyPictureBox.Top = 25;
            busyPictureBox.Left = 5;
        }

        busyPictureBox.Visible = busy;
        this.UpdateEntryControls(!busy);
        this.UpdateDetailControls(!busy);
    }

    /// <summary>
    /// Runs once; the early return keeps a second call from replacing the list's image list. The
    /// one icon added here is index 0, which OnEntriesLoaded uses.
    /// </summary>
    private void InitImageList()
    {
        if (entriesListView.SmallImageList != null)
        {
            return;
        }

        entriesListView.SmallImageList = new ImageList();
        entriesListView.SmallImageList.ImageSize = new Size(16, 16);
        entriesListView.SmallImageList.ColorDepth = ColorDepth.Depth32Bit;
        entriesListView.SmallImageList.TransparentColor = Color.Transparent;
        entriesListView.SmallImageList.Images.Add(s3browser_win32.Properties.Resources.hx);
    }

    private void SetStatus(string a)
    {
        statusLabel.Text = a;
    }

    /// <summary>
    /// Edit, browse, create-profile and the profile submenu need exactly one selected entry. Delete
    /// needs at least one. Delete-profile also needs exactly one selected entry and depends on
    /// profileExists, which is left from the last check.
    /// </summary>
    private void UpdateEntryControls(bool enabled)
    {
        bool anySelected = selectedEntries.Count > 0;
        bool singleSelected = selectedEntries.Count == 1;

        addEntryButton.Enabled = enabled;
        editEntryButton.Enabled = enabled && singleSelected;
        deleteEntryButton.Enabled = enabled && anySelected;
        refreshButton.Enabled = enabled;
        newEntryMenuItem.Enabled = enabled;
        editEntryMenuItem.Enabled = enabled && singleSelected;
        deleteEntryMenuItem.Enabled = enabled && anySelected;
        browseEntryMenuItem.Enabled = enabled && singleSelected;
        createProfileMenuItem.Enabled = enabled && singleSelected;
        deleteProfileMenuItem.Enabled = enabled && singleSelected && profileExists;
        profileMenuItem.Enabled = enabled && singleSelected;
        refreshMenuItem.Enabled = enabled;
        // Cascading here means disabling the entry controls also disables every detail control.
        this.UpdateDetailControls(enabled);
    }

    /// <summary>
    /// New and Refresh start enabled and the rest start disabled until a selection arrives; the
    /// create and delete profile items sit under a submenu whose own item also needs a single
    /// selection.
    /// </summary>
    private void BuildEntryMenu()
    {
        newEntryMenuItem = new ToolStripMenuItem(StringTable.a(24054));
        newEntryMenuItem.Image = s3browser_win32.Properties.Resources.hy;
        newEntryMenuItem.Enabled = true;
        newEntryMenuItem.Click += new EventHandler(this.newEntryMenuItem_Click);
        newEntryMenuItem.ShortcutKeys = Keys.N | Keys.Control;

        editEntryMenuItem = new ToolStripMenuItem(StringTable.a(23864));
        editEntryMenuItem.Image = s3browser_win32.Properties.Resources.id;
        editEntryMenuItem.Enabled = false;
        editEntryMenuItem.Click += new EventHandler(this.editEntryMenuItem_Click);
        editEntryMenuItem.ShortcutKeys = Keys.E | Keys.Control;

        deleteEntryMenuItem = new ToolStripMenuItem(StringTable.a(23812));
        deleteEntryMenuItem.Image = s3browser_win32.Properties.Resources.ib;
        deleteEntryMenuItem.Enabled = false;
        deleteEntryMenuItem.Click += new EventHandler(this.deleteEntryMenuItem_Click);
        deleteEntryMenuItem.ShortcutKeys = Keys.Delete;

        browseEntryMenuItem = new ToolStripMenuItem(StringTable.a(23829));
        browseEntryMenuItem.Image = s3browser_win32.Properties.Resources.fm;
        browseEntryMenuItem.Enabled = false;
        browseEntryMenuItem.Click += new EventHandler(this.browseEntryMenuItem_Click);
        browseEntryMenuItem.ShortcutKeys = Keys.K | Keys.Control;

        ToolStripSeparator firstSeparator = new ToolStripSeparator();

        createProfileMenuItem = new ToolStripMenuItem(StringTable.a(23875));
        createProfileMenuItem.Image = s3browser_win32.Properties.Resources.gw;
        createProfileMenuItem.Enabled = false;
        createProfileMenuItem.Click += new EventHandler(this.createProfileMenuItem_Click);
        createProfileMenuItem.ShortcutKeys = Keys.E | Keys.Shift | Keys.Control;

        deleteProfileMenuItem = new ToolStripMenuItem(StringTable.a(23888));
        deleteProfileMenuItem.Image = s3browser_win32.Properties.Resources.gv;
        deleteProfileMenuItem.Enabled = false;
        deleteProfileMenuItem.Click += new EventHandler(this.deleteProfileMenuItem_Click);
        deleteProfileMenuItem.ShortcutKeys = Keys.Delete | Keys.Shift | Keys.Control;

        profileMenuItem = new ToolStripMenuItem(StringTable.a(24357));
        profileMenuItem.Image = s3browser_win32.Properties.Resources.gy;
        profileMenuItem.Enabled = false;
        profileMenuItem.DropDownItems.AddRange(new ToolStripItem[] { createProfileMenuItem, deleteProfileMenuItem });

        ToolStripSeparator secondSeparator = new ToolStripSeparator();

        refreshMenuItem = new ToolStripMenuItem(StringTable.a(49220));
        refreshMenuItem.Image = s3browser_win32.Properties.Resources.gt;
        refreshMenuItem.Enabled = true;
        refreshMenuItem.Click += new EventHandler(this.refreshMenuItem_Click);
        refreshMenuItem.ShortcutKeys = Keys.S | Keys.Control;

        entryMenu.Items.AddRange(new ToolStripItem[] { newEntryMenuItem, editEntryMenuItem, deleteEntryMenuItem, browseEntryMenuItem, firstSeparator, profileMenuItem, secondSeparator, refreshMenuItem });
        entriesListView.ContextMenuStrip = entryMenu;
    }

    private void entriesListView_SelectedIndexChanged(object sender, EventArgs e)
    {
        selectedEntries.Clear();
        selectedEntryCode = null;

        // Names are always collected, while the code and the profile check apply only to a single
        // selection. For example, two selected items give two names, a null code and no check.
        if (entriesListView.SelectedItems != null && entriesListView.SelectedItems.Count > 0)
        {
            foreach (ListViewItem item in entriesListView.SelectedItems)
            {
                selectedEntries.Add(item.Text);
            }

            if (1 == entriesListView.SelectedItems.Count)
            {
                selectedEntryCode = entriesListView.SelectedItems[0].SubItems[1].Text;
                this.CheckProfile();
            }
        }

        // Enables first and then loads details; LoadDetails then disables everything again through
        // SetBusy when it starts a request.
        this.UpdateEntryControls(true);
        this.LoadDetails();
    }

    private void addEntryButton_Click(object sender, EventArgs e)
    {
        this.AddEntry();
    }

    private void editEntryButton_Click(object sender, EventArgs e)
    {
        this.EditEntry();
    }

    private void deleteEntryButton_Click(object sender, EventArgs e)
    {
        this.DeleteSelectedEntries();
    }

    private void refreshButton_Click(object sender, EventArgs e)
    {
        this.LoadEntries();
    }

    /// <summary>
    /// The detail actions also need at least one selected entry, because they use
    /// selectedEntries[0]. Add needs no selected detail, delete needs at least one, and edit needs
    /// exactly one.
    /// </summary>
    private void UpdateDetailControls(bool enabled)
    {
        enabled &= selectedEntries.Count > 0;
        bool anySelected = selectedDetails.Count > 0;
        bool singleSelected = selectedDetails.Count == 1;

        addDetailButton.Enabled = enabled;
        deleteDetailButton.Enabled = enabled && anySelected;
        editDetailButton.Enabled = enabled && singleSelected;
        addDetailMenuItem.Enabled = enabled;
        editDetailMenuItem.Enabled = enabled && singleSelected;
        deleteDetailMenuItem.Enabled = enabled && anySelected;
    }

    /// <summary>
    /// Its shortcut keys repeat those of the entry menu (Ctrl+N, Ctrl+E, Delete), but the two menus
    /// are attached to different controls.
    /// </summary>
    private void BuildDetailMenu()
    {
        addDetailMenuItem = new ToolStripMenuItem(StringTable.a(23905));
        addDetailMenuItem.Image = s3browser_win32.Properties.Resources.bj;
        addDetailMenuItem.Enabled = true;
        addDetailMenuItem.Click += new EventHandler(this.addDetailMenuItem_Click);
        addDetailMenuItem.ShortcutKeys = Keys.N | Keys.Control;

        editDetailMenuItem = new ToolStripMenuItem(StringTable.a(23927));
        editDetailMenuItem.Image = s3browser_win32.Properties.Resources.bo;
        editDetailMenuItem.Enabled = false;
        editDetailMenuItem.Click += new EventHandler(this.editDetailMenuItem_Click);
        editDetailMenuItem.ShortcutKeys = Keys.E | Keys.Control;

        deleteDetailMenuItem = new ToolStripMenuItem(StringTable.a(23706));
        deleteDetailMenuItem.Image = s3browser_win32.Properties.Resources.bm;
        deleteDetailMenuItem.Enabled = false;
        deleteDetailMenuItem.Click += new EventHandler(this.deleteDetailMenuItem_Click);
        deleteDetailMenuItem.ShortcutKeys = Keys.Delete;

        detailMenu.Items.AddRange(new ToolStripItem[] { addDetailMenuItem, editDetailMenuItem, deleteDetailMenuItem });
        detailsGridView.ContextMenuStrip = detailMenu;
    }

    /// <summary>
    /// Rebuilds the name list from the first cell of each selected row, then refreshes only the
    /// detail controls.
    /// </summary>
    private void detailsGridView_SelectionChanged(object sender, EventArgs e)
    {
        selectedDetails.Clear();

        if (detailsGridView.SelectedRows != null && detailsGridView.SelectedRows.Count > 0)
        {
            foreach (DataGridViewRow row in detailsGridView.SelectedRows)
            {
                selectedDetails.Add(row.Cells[0].Value.ToString());
            }
        }

        this.UpdateDetailControls(true);
    }

    private void addDetailButton_Click(object sender, EventArgs e)
    {
        this.AddDetail();
    }

    private void editDetailButton_Click(object sender, EventArgs e)
    {
        this.EditDetail();
    }

    private void deleteDetailButton_Click(object sender, EventArgs e)
    {
        this.DeleteSelectedDetails();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds a two-pane layout: the entries list with its toolbar on the left, the details grid
    /// with its toolbar on the right, a header with an image and labels above, and a status strip
    /// below. The busy indicator starts hidden.
    /// </summary>
    private void InitializeComponent()
    {
        DataGridViewCellStyle alternatingCellStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
        this.headerPictureBox = new PictureBox();
        this.descriptionLabel = new Label();
        this.titleLabel = new Label();
        this.busyPictureBox = new PictureBox();
        this.splitContainer = new SplitContainer();
        this.entriesGroupBox = new GroupBox();
        this.entriesToolStrip = new ToolStrip();
        this.addEntryButton = new ToolStripButton();
        this.editEntryButton = new ToolStripButton();
        this.deleteEntryButton = new ToolStripButton();
        this.refreshButton = new ToolStripButton();
        this.entriesListView = new ListView();
        this.nameColumnHeader = new ColumnHeader();
        this.codeColumnHeader = new ColumnHeader();
        this.extraColumnHeader = new ColumnHeader();
        this.detailsGroupBox = new GroupBox();
        this.detailsGridView = new DataGridView();
        this.detailNameColumn = new DataGridViewTextBoxColumn();
        this.detailValueColumn = new DataGridViewTextBoxColumn();
        this.detailsToolStrip = new ToolStrip();
        this.addDetailButton = new ToolStripButton();
        this.editDetailButton = new ToolStripButton();
        this.deleteDetailButton = new ToolStripButton();
        this.statusStrip = new StatusStrip();
        this.statusLabel = new ToolStripStatusLabel();
        ((ISupportInitialize)this.headerPictureBox).BeginInit();
        ((ISupportInitialize)this.busyPictureBox).BeginInit();
        this.splitContainer.Panel1.SuspendLayout();
        this.splitContainer.Panel2.SuspendLayout();
        this.splitContainer.SuspendLayout();
        this.entriesGroupBox.SuspendLayout();
        this.entriesToolStrip.SuspendLayout();
        this.detailsGroupBox.SuspendLayout();
        ((ISupportInitialize)this.detailsGridView).BeginInit();
        this.detailsToolStrip.SuspendLayout();
        this.statusStrip.SuspendLayout();
        this.SuspendLayout();
        // 
        // headerPictureBox
        // 
        this.headerPictureBox.Image = s3browser_win32.Properties.Resources.ih;
        this.headerPictureBox.Location = new Point(16, 15);
        this.headerPictureBox.Margin = new Padding(4);
        this.headerPictureBox.Name = StringTable.a(55516);
        this.headerPictureBox.Size = new Size(48, 48);
        this.headerPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
        this.headerPictureBox.TabIndex = 0;
        this.headerPictureBox.TabStop = false;
        // 
        // descriptionLabel
        // 
        this.descriptionLabel.AutoSize = true;
        this.descriptionLabel.Location = new Point(79, 47);
        this.descriptionLabel.Margin = new Padding(4, 0, 4, 0);
        this.descriptionLabel.Name = StringTable.a(55525);
        this.descriptionLabel.Size = new Size(328, 16);
        this.descriptionLabel.TabIndex = 4;
        this.descriptionLabel.Text = StringTable.a(23721);
        // 
        // titleLabel
        // 
        this.titleLabel.AutoSize = true;
        this.titleLabel.Font = new Font(StringTable.a(44661), 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)204);
        this.titleLabel.Location = new Point(79, 15);
        this.titleLabel.Margin = new Padding(4, 0, 4, 0);
        this.titleLabel.Name = StringTable.a(55453);
        this.titleLabel.Size = new Size(164, 16);
        this.titleLabel.TabIndex = 14;
        this.titleLabel.Text = StringTable.a(23558);
        // 
        // busyPictureBox
        // 
        this.busyPictureBox.Image = s3browser_win32.Properties.Resources.ik;
        this.busyPictureBox.Location = new Point(451, 38);
        this.busyPictureBox.Name = StringTable.a(55600);
        this.busyPictureBox.Size = new Size(25, 25);
        this.busyPictureBox.TabIndex = 38;
        this.busyPictureBox.TabStop = false;
        this.busyPictureBox.Visible = false;
        // 
        // splitContainer
        // 
        this.splitContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.splitContainer.Location = new Point(12, 82);
        this.splitContainer.Name = StringTable.a(23762);
        this.splitContainer.Panel1.Controls.Add(this.entriesGroupBox);
        this.splitContainer.Panel2.Controls.Add(this.detailsGroupBox);
        this.splitContainer.Size = new Size(924, 517);
        this.splitContainer.SplitterDistance = 435;
        this.splitContainer.TabIndex = 41;
        // 
        // entriesGroupBox
        // 
        this.entriesGroupBox.Controls.Add(this.entriesToolStrip);
        this.entriesGroupBox.Controls.Add(this.entriesListView);
        this.entriesGroupBox.Dock = DockStyle.Fill;
        this.entriesGroupBox.Location = new Point(0, 0);
        this.entriesGroupBox.Name = StringTable.a(23593);
        this.entriesGroupBox.Size = new Size(435, 517);
        this.entriesGroupBox.TabIndex = 41;
        this.entriesGroupBox.TabStop = false;
        this.entriesGroupBox.Text = StringTable.a(23611);
        // 
        // entriesToolStrip
        // 
        this.entriesToolStrip.Dock = DockStyle.Bottom;
        this.entriesToolStrip.Font = new Font(StringTable.a(50799), 9f);
        this.entriesToolStrip.ImageScalingSize = new Size(32, 32);
        this.entriesToolStrip.Items.AddRange(new ToolStripItem[] { this.addEntryButton, this.editEntryButton, this.deleteEntryButton, this.refreshButton });
        this.entriesToolStrip.Location = new Point(3, 475);
        this.entriesToolStrip.Name = StringTable.a(23800);
        this.entriesToolStrip.Size = new Size(429, 39);
        this.entriesToolStrip.TabIndex = 41;
        // 
        // addEntryButton
        // 
        this.addEntryButton.Image = s3browser_win32.Properties.Resources.hz;
        this.addEntryButton.ImageTransparentColor = Color.Magenta;
        this.addEntryButton.Name = StringTable.a(23561);
        this.addEntryButton.Size = new Size(96, 36);
        this.addEntryButton.Text = StringTable.a(23777);
        this.addEntryButton.Click += new EventHandler(this.addEntryButton_Click);
        // 
        // editEntryButton
        // 
        this.editEntryButton.Image = s3browser_win32.Properties.Resources.ie;
        this.editEntryButton.ImageTransparentColor = Color.Magenta;
        this.editEntryButton.Name = StringTable.a(17171);
        this.editEntryButton.Size = new Size(92, 36);
        this.editEntryButton.Text = StringTable.a(17199);
        this.editEntryButton.Click += new EventHandler(this.editEntryButton_Click);
        // 
        // deleteEntryButton
        // 
        this.deleteEntryButton.Image = s3browser_win32.Properties.Resources.ic;
        this.deleteEntryButton.ImageTransparentColor = Color.Magenta;
        this.deleteEntryButton.Name = StringTable.a(17189);
        this.deleteEntryButton.Size = new Size(107, 36);
        this.deleteEntryButton.Text = StringTable.a(17207);
        this.deleteEntryButton.Click += new EventHandler(this.deleteEntryButton_Click);
        // 
        // refreshButton
        // 
        this.refreshButton.Image = s3browser_win32.Properties.Resources.gu;
        this.refreshButton.ImageTransparentColor = Color.Magenta;
        this.refreshButton.Name = StringTable.a(17219);
        this.refreshButton.Size = new Size(84, 36);
        this.refreshButton.Text = StringTable.a(49220);
        this.refreshButton.Click += new EventHandler(this.refreshButton_Click);
        // 
        // entriesListView
        // 
        this.entriesListView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.entriesListView.Columns.AddRange(new ColumnHeader[] { this.nameColumnHeader, this.codeColumnHeader, this.extraColumnHeader });
        this.entriesListView.FullRowSelect = true;
        this.entriesListView.GridLines = true;
        this.entriesListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
        this.entriesListView.HideSelection = false;
        this.entriesListView.Location = new Point(6, 21);
        this.entriesListView.Name = StringTable.a(17323);
        this.entriesListView.ShowItemToolTips = true;
        this.entriesListView.Size = new Size(424, 451);
        this.entriesListView.TabIndex = 40;
        this.entriesListView.UseCompatibleStateImageBehavior = false;
        this.entriesListView.View = View.Details;
        this.entriesListView.SelectedIndexChanged += new EventHandler(this.entriesListView_SelectedIndexChanged);
        // 
        // nameColumnHeader
        // 
        this.nameColumnHeader.Name = StringTable.a(17314);
        this.nameColumnHeader.Text = StringTable.a(37011);
        this.nameColumnHeader.Width = 80;
        // 
        // codeColumnHeader
        // 
        this.codeColumnHeader.Name = StringTable.a(17347);
        this.codeColumnHeader.Text = StringTable.a(63824);
        this.codeColumnHeader.Width = 80;
        // 
        // extraColumnHeader
        // 
        this.extraColumnHeader.Name = StringTable.a(17375);
        this.extraColumnHeader.Text = StringTable.a(17364);
        this.extraColumnHeader.Width = 105;
        // 
        // detailsGroupBox
        // 
        this.detailsGroupBox.Controls.Add(this.detailsGridView);
        this.detailsGroupBox.Controls.Add(this.detailsToolStrip);
        this.detailsGroupBox.Dock = DockStyle.Fill;
        this.detailsGroupBox.Location = new Point(0, 0);
        this.detailsGroupBox.Name = StringTable.a(17342);
        this.detailsGroupBox.Size = new Size(485, 517);
        this.detailsGroupBox.TabIndex = 1;
        this.detailsGroupBox.TabStop = false;
        this.detailsGroupBox.Text = StringTable.a(17332);
        // 
        // detailsGridView
        // 
        this.detailsGridView.AllowUserToAddRows = false;
        this.detailsGridView.AllowUserToDeleteRows = false;
        alternatingCellStyle.WrapMode = DataGridViewTriState.True;
        this.detailsGridView.AlternatingRowsDefaultCellStyle = alternatingCellStyle;
        this.detailsGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.detailsGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
        this.detailsGridView.BackgroundColor = SystemColors.Window;
        this.detailsGridView.BorderStyle = BorderStyle.Fixed3D;
        this.detailsGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.detailsGridView.Columns.AddRange(new DataGridViewColumn[] { this.detailNameColumn, this.detailValueColumn });
        defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        defaultCellStyle.BackColor = SystemColors.Window;
        defaultCellStyle.Font = new Font(StringTable.a(44661), 9.75f);
        defaultCellStyle.ForeColor = SystemColors.ControlText;
        defaultCellStyle.SelectionBackColor = SystemColors.Highlight;
        defaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
        defaultCellStyle.WrapMode = DataGridViewTriState.True;
        this.detailsGridView.DefaultCellStyle = defaultCellStyle;
        this.detailsGridView.GridColor = SystemColors.ControlDarkDark;
        this.detailsGridView.Location = new Point(6, 21);
        this.detailsGridView.Name = StringTable.a(23613);
        this.detailsGridView.ReadOnly = true;
        this.detailsGridView.RowHeadersVisible = false;
        this.detailsGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        this.detailsGridView.Size = new Size(473, 451);
        this.detailsGridView.TabIndex = 45;
        this.detailsGridView.SelectionChanged += new EventHandler(this.detailsGridView_SelectionChanged);
        // 
        // detailNameColumn
        // 
        this.detailNameColumn.HeaderText = StringTable.a(37011);
        this.detailNameColumn.MinimumWidth = 50;
        this.detailNameColumn.Name = StringTable.a(23642);
        this.detailNameColumn.ReadOnly = true;
        this.detailNameColumn.Width = 50;
        // 
        // detailValueColumn
        // 
        this.detailValueColumn.HeaderText = StringTable.a(23636);
        this.detailValueColumn.MinimumWidth = 200;
        this.detailValueColumn.Name = StringTable.a(23651);
        this.detailValueColumn.ReadOnly = true;
        this.detailValueColumn.Width = 200;
        // 
        // detailsToolStrip
        // 
        this.detailsToolStrip.Dock = DockStyle.Bottom;
        this.detailsToolStrip.Font = new Font(StringTable.a(50799), 9f);
        this.detailsToolStrip.ImageScalingSize = new Size(32, 32);
        this.detailsToolStrip.Items.AddRange(new ToolStripItem[] { this.addDetailButton, this.editDetailButton, this.deleteDetailButton });
        this.detailsToolStrip.Location = new Point(3, 475);
        this.detailsToolStrip.Name = StringTable.a(17292);
        this.detailsToolStrip.Size = new Size(479, 39);
        this.detailsToolStrip.TabIndex = 44;
        // 
        // addDetailButton
        // 
        this.addDetailButton.Image = s3browser_win32.Properties.Resources.bk;
        this.addDetailButton.ImageTransparentColor = Color.Magenta;
        this.addDetailButton.Name = StringTable.a(23665);
        this.addDetailButton.Size = new Size(102, 36);
        this.addDetailButton.Text = StringTable.a(17384);
        this.addDetailButton.Click += new EventHandler(this.addDetailButton_Click);
        // 
        // editDetailButton
        // 
        this.editDetailButton.Image = s3browser_win32.Properties.Resources.bp;
        this.editDetailButton.ImageTransparentColor = Color.Magenta;
        this.editDetailButton.Name = StringTable.a(17381);
        this.editDetailButton.Size = new Size(98, 36);
        this.editDetailButton.Text = StringTable.a(17399);
        this.editDetailButton.Click += new EventHandler(this.editDetailButton_Click);
        // 
        // deleteDetailButton
        // 
        this.deleteDetailButton.Image = s3browser_win32.Properties.Resources.bn;
        this.deleteDetailButton.ImageTransparentColor = Color.Magenta;
        this.deleteDetailButton.Name = StringTable.a(17155);
        this.deleteDetailButton.Size = new Size(113, 36);
        this.deleteDetailButton.Text = StringTable.a(17305);
        this.deleteDetailButton.Click += new EventHandler(this.deleteDetailButton_Click);
        // 
        // statusStrip
        // 
        this.statusStrip.Items.AddRange(new ToolStripItem[] { this.statusLabel });
        this.statusStrip.Location = new Point(0, 602);
        this.statusStrip.Name = StringTable.a(55571);
        this.statusStrip.Size = new Size(948, 22);
        this.statusStrip.TabIndex = 42;
        this.statusStrip.Text = StringTable.a(55571);
        // 
        // statusLabel
        // 
        this.statusLabel.DisplayStyle = ToolStripItemDisplayStyle.Text;
        this.statusLabel.Margin = new Padding(10, 3, 0, 2);
        this.statusLabel.Name = StringTable.a(55598);
        this.statusLabel.Size = new Size(923, 17);
        this.statusLabel.Spring = true;
        this.statusLabel.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // EntryManagerForm
        // 
        this.AutoScaleDimensions = new SizeF(8f, 16f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(948, 624);
        this.Controls.Add(this.statusStrip);
        this.Controls.Add(this.splitContainer);
        this.Controls.Add(this.busyPictureBox);
        this.Controls.Add(this.titleLabel);
        this.Controls.Add(this.descriptionLabel);
        this.Controls.Add(this.headerPictureBox);
        this.Font = new Font(StringTable.a(44661), 9.75f);
        this.Margin = new Padding(4);
        this.Name = StringTable.a(23625);
        this.StartPosition = FormStartPosition.Manual;
        this.Text = StringTable.a(23558);
        ((ISupportInitialize)this.headerPictureBox).EndInit();
        ((ISupportInitialize)this.busyPictureBox).EndInit();
        this.splitContainer.Panel1.ResumeLayout(false);
        this.splitContainer.Panel2.ResumeLayout(false);
        this.splitContainer.ResumeLayout(false);
        this.entriesGroupBox.ResumeLayout(false);
        this.entriesGroupBox.PerformLayout();
        this.entriesToolStrip.ResumeLayout(false);
        this.entriesToolStrip.PerformLayout();
        this.detailsGroupBox.ResumeLayout(false);
        this.detailsGroupBox.PerformLayout();
        ((ISupportInitialize)this.detailsGridView).EndInit();
        this.detailsToolStrip.ResumeLayout(false);
        this.detailsToolStrip.PerformLayout();
        this.statusStrip.ResumeLayout(false);
        this.statusStrip.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    /// <summary>
    /// Reads the field directly, because this handler is attached only when the Controller getter
    /// creates the controller.
    /// </summary>
    private void EntryManagerForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        controller.g();
    }

    private void entriesListView_DoubleClick(object sender, EventArgs e)
    {
        this.EditEntry();
    }

    private void detailsGridView_DoubleClick(object sender, EventArgs e)
    {
        // A double-click does not go through the enabled state of the buttons, so this guard
        // checks the same preconditions that EditDetail indexes into.
        if (selectedEntries.Count == 0 || selectedDetails.Count != 1)
        {
            return;
        }

        this.EditDetail();
    }

    private void newEntryMenuItem_Click(object sender, EventArgs e)
    {
        this.AddEntry();
    }

    private void editEntryMenuItem_Click(object sender, EventArgs e)
    {
        this.EditEntry();
    }

    private void deleteEntryMenuItem_Click(object sender, EventArgs e)
    {
        this.DeleteSelectedEntries();
    }

    private void browseEntryMenuItem_Click(object sender, EventArgs e)
    {
        this.ShowEntryBrowser();
    }

    private void createProfileMenuItem_Click(object sender, EventArgs e)
    {
        this.CreateProfile();
    }

    private void deleteProfileMenuItem_Click(object sender, EventArgs e)
    {
        this.DeleteProfile();
    }

    private void refreshMenuItem_Click(object sender, EventArgs e)
    {
        this.LoadEntries();
    }

    private void addDetailMenuItem_Click(object sender, EventArgs e)
    {
        this.AddDetail();
    }

    private void editDetailMenuItem_Click(object sender, EventArgs e)
    {
        this.EditDetail();
    }

    private void deleteDetailMenuItem_Click(object sender, EventArgs e)
    {
        this.DeleteSelectedDetails();
    }
}
