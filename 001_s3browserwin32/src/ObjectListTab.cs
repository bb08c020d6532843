/*
 * Shows the ItemRecord2 version records and ItemTag entries fetched for the current ApiContext
 * selection in a grouped list view inside a tab page, and runs download, restore, edit, copy and
 * delete actions on the selected rows. Tab switches and the public Activate, SyncSelection and
 * LoadCurrentFolder calls compare ApiContext with the cached currentBucket and currentKey, and on
 * a mismatch LoadVersions clears the list and queues a ListFetchTask on a lazily created pool. The
 * task's callbacks arrive off the UI thread and are marshalled back with BeginInvoke:
 * OnVersionsReceived keeps running totals for the summary label, and OnLoadFinished groups records
 * by key and builds rows through AddGroup. Each group header row carries its child rows as a
 * ListViewItem[] tag and each child row carries its record, a layout that UpdateButtons,
 * SelectLatest and DeleteSelected all depend on. Delete and restore work goes to
 * ConnectionManager.TransferHubStore.Backup, whose Idle event triggers a full Reload.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using s3browser_win32.Properties;

/// <summary>
/// Tab page that owns the list view, a bottom tool strip, a context menu and a log strip. It may
/// exist without a parent, so its public entry points first check that it is the selected page of a
/// TabControl.
/// </summary>
internal sealed class ObjectListTab : TabPage
{
    private BufferedListView listView;
    private ToolStrip toolStrip = new ToolStrip();
    private ToolStripButton downloadButton = new ToolStripButton();
    private ToolStripButton restoreButton = new ToolStripButton();
    private ToolStripButton deleteButton = new ToolStripButton();
    private ToolStripButton refreshButton = new ToolStripButton();
    private ToolStripButton deletedOnlyButton = new ToolStripButton();
    private ToolStripLabel summaryLabel = new ToolStripLabel();
    private ContextMenuStrip contextMenu = new ContextMenuStrip();
    private ToolStripMenuItem downloadMenuItem;
    private ToolStripMenuItem restoreMenuItem;
    private ToolStripMenuItem editMenuItem;
    private ToolStripMenuItem copyToMenuItem;
    private ToolStripMenuItem deleteMenuItem;
    private ToolStripMenuItem fileBrowserMenuItem;
    private ToolStripMenuItem favoritesMenuItem;
    private ToolStripMenuItem previewMenuItem;
    private ToolStripMenuItem selectLatestMenuItem;
    private ToolStripMenuItem selectAllMenuItem;
    private ToolStripMenuItem copyListMenuItem;
    private ToolStripMenuItem refreshMenuItem;
    private ToolStripMenuItem infoMenuItem;
    /// <summary>
    /// Receives the endpoint and key or keys being listed, and is disabled by SetBusy while a
    /// listing is in progress.
    /// </summary>
    private LogToolStrip logStrip = new LogToolStrip();
    /// <summary>
    /// Backing field for Pool; it stays null until Pool is first read.
    /// </summary>
    private WorkerPool workerPool;
    /// <summary>
    /// Lazily creates a WorkerPool constructed with 1 and reuses that instance for every listing;
    /// ClearList stops it before LoadVersions queues the next task.
    /// </summary>
    private WorkerPool Pool
    {
        get
        {
            if (this.workerPool == null)
            {
                this.workerPool = new WorkerPool(1);
            }
            return this.workerPool;
        }
    }
    private PictureBox progressPicture;
    /// <summary>
    /// Created on first use at the list view's top-left corner and added to this page's Controls,
    /// so it depends on listView already being assigned; it is first read through SetBusy, which
    /// never runs during construction.
    /// </summary>
    private PictureBox ProgressPicture
    {
        get
        {
            if (this.progressPicture == null)
            {
                this.progressPicture = new PictureBox();
                this.progressPicture.Image = Resources.Image191;
                this.progressPicture.Size = Resources.Image191.Size;
                this.progressPicture.Location = new Point(this.listView.Left, this.listView.Top);
                this.Controls.Add(this.progressPicture);
            }
            return this.progressPicture;
        }
    }
    private Label progressLabel;
    /// <summary>
    /// Created on first use 3 pixels to the right of ProgressPicture and aligned with its top, so
    /// reading it forces ProgressPicture to exist first.
    /// </summary>
    private Label ProgressLabel
    {
        get
        {
            if (this.progressLabel == null)
            {
                this.progressLabel = new Label();
                this.progressLabel.AutoSize = true;
                this.progressLabel.Location = new Point(this.ProgressPicture.Right + 3, this.ProgressPicture.Top);
                this.Controls.Add(this.progressLabel);
            }
            return this.progressLabel;
        }
    }
    /// <summary>
    /// Endpoint and key whose records the list currently shows. They act as a cache key, so
    /// repeated selection events with unchanged ApiContext values skip a reload. Reload and
    /// Activate clear them to defeat that check.
    /// </summary>
    private string currentBucket;
    private string currentKey;
    /// <summary>
    /// Running totals for the summary label; OnVersionsReceived adds to them and ClearList resets
    /// them to zero.
    /// </summary>
    private int versionCount;
    private int deleteMarkerCount;
    private long totalSize;
    private InfoTabPage infoTab;
    private FileBrowserTab fileBrowserTab;
    private FavoritesTab favoritesTab;
    private PreviewTab previewTab;

    /// <summary>
    /// Subscribes to the owning TabControl's SelectedIndexChanged, so every tab switch calls
    /// LoadCurrentFolder, which returns at once unless this page is the selected one. The page does
    /// not add itself to tabControl, so Parent can still be null afterwards.
    /// </summary>
    public ObjectListTab(TabControl tabControl, InfoTabPage infoTab, FileBrowserTab fileBrowserTab, FavoritesTab favoritesTab, PreviewTab previewTab)
    {
        tabControl.SelectedIndexChanged += new System.EventHandler(this.OnTabControlSelectedIndexChanged);
        this.Text = StringTable.a(18142);
        this.previewTab = previewTab;
        this.infoTab = infoTab;
        this.AutoScroll = true;
        this.favoritesTab = favoritesTab;
        // Builds the list view first because the context menu is attached to it and the lazy
        // progress controls take their position from it.
        this.InitializeComponents();
        this.Padding = new Padding(3);
        this.fileBrowserTab = fileBrowserTab;
    }

    /// <summary>
    /// Brings this page to the front and requests a fresh endpoint-level listing. It does nothing
    /// while the page has no parent.
    /// </summary>
    public void Activate()
    {
        if (this.Parent == null)
        {
            return;
        }
        // Clearing the cached endpoint before the tab is selected means that whichever of
        // LoadCurrentFolder (raised through the tab-switch event) or SyncSelection runs first
        // finds no match and fetches a new listing.
        this.currentBucket = null;
        (this.Parent as TabControl).SelectedTab = this;
        this.currentKey = null;
        this.SyncSelection();
    }

    /// <summary>
    /// Lists ApiContext.EndpointUrl with a null key. It returns without loading when this page is
    /// hidden, when the endpoint is null or empty, or when that same endpoint is already shown with
    /// no key. Example: with currentBucket equal to the endpoint and currentKey null it returns; if
    /// currentKey is still set from an earlier key listing, it reloads the endpoint-level view.
    /// </summary>
    public void SyncSelection()
    {
        if (this.Parent == null || (this.Parent as TabControl).SelectedTab != this)
        {
            return;
        }
        if (string.IsNullOrEmpty(ApiContext.EndpointUrl) == true)
        {
            return;
        }
        if (ApiContext.EndpointUrl == this.currentBucket)
        {
            if ((this.currentKey == null) == true)
            {
                return;
            }
        }
        this.currentBucket = ApiContext.EndpointUrl;
        this.currentKey = null;
        this.LoadVersions(this.currentBucket, this.currentKey);
    }

    /// <summary>
    /// Chooses what to list from ApiContext. With no selection it defers to SyncSelection. With
    /// several selections it clears the list and only logs them. With one selection it lists
    /// ApiContext.FirstServerName under the endpoint, unless that endpoint and name pair is already
    /// the cached one.
    /// </summary>
    public void LoadCurrentFolder()
    {
        if (this.Parent == null || (this.Parent as TabControl).SelectedTab != this)
        {
            return;
        }
        if (ApiContext.HasSelection == false)
        {
            this.SyncSelection();
            return;
        }
        if (ApiContext.HasMultipleSelections == true)
        {
            // Resetting the cache here means a later return to a single selection, even the same
            // one as before, reloads instead of matching stale values.
            this.currentBucket = null;
            this.currentKey = null;
            this.ClearList();
            this.logStrip.AddItems(ApiContext.EndpointUrl, ApiContext.SelectedServers);
            return;
        }
        if (ApiContext.EndpointUrl == this.currentBucket)
        {
            if (ApiContext.FirstServerName == this.currentKey)
            {
                return;
            }
        }
        this.currentBucket = ApiContext.EndpointUrl;
        this.currentKey = ApiContext.FirstServerName;
        this.LoadVersions(this.currentBucket, this.currentKey);
    }

    /// <summary>
    /// Logs the request, empties the list and totals, then queues a ListFetchTask; key may be null
    /// for an endpoint-level listing. Results come back on a worker thread through
    /// OnVersionsReceived and OnLoadFinished. SetBusy receives the task's Status text, so the list
    /// stays hidden while that text is non-empty.
    /// </summary>
    private void LoadVersions(string bucket, string key)
    {
        this.logStrip.AddItem(bucket, new FileItem(key));
        // ClearList calls StopAll on a pool that is not idle, so a previous listing still running
        // is stopped before this task is queued.
        this.ClearList();
        ListFetchTask task = new ListFetchTask(bucket, key, null);
        // Both handlers are attached before Enqueue, so they are in place before the task can
        // start.
        task.ResultReceived += new AsyncOperation.OperationHandler(this.OnVersionsReceived);
        task.Completed += new AsyncOperation.OperationHandler(this.OnLoadFinished);
        this.Pool.Enqueue(task);
        this.SetBusy(task.Status);
    }

    /// <summary>
    /// Runs on the UI thread; when called from a worker it re-posts itself with BeginInvoke and
    /// returns. Totals accumulate across calls rather than being reset, so several partial results
    /// add up. Example: a result of three records of 10, 20 and 30 bytes followed by one of two
    /// records of 5 bytes each gives versionCount 5 and totalSize 70.
    /// </summary>
    private void OnVersionsReceived(AsyncOperation a)
    {
        if (this.InvokeRequired == true)
        {
            AsyncOperation.OperationHandler handler = new AsyncOperation.OperationHandler(this.OnVersionsReceived);
            object[] args = new object[1];
            args[0] = a;
            this.BeginInvoke(handler, args);
            return;
        }
        // Refreshes the busy message with the task's current Status text.
        this.SetBusy(a.Status);
        ItemRecord2[] versions = ((ListFetchTask)a).Result.Items;
        for (int i = 0; i < versions.Length; ++i)
        {
            ItemRecord2 version = versions[i];
            this.totalSize += version.Size;
            ++this.versionCount;
        }
        // Only the number of these entries is used, for the second count in the summary.
        ItemTag[] markers = ((ListFetchTask)a).Result.Groups;
        for (int i = 0; i < markers.Length; ++i)
        {
            ++this.deleteMarkerCount;
        }
        this.summaryLabel.Text = string.Format(StringTable.a(18113), this.versionCount, this.deleteMarkerCount, ByteSizeFormatter.FormatByteSize(this.totalSize, false));
    }

    /// <summary>
    /// Builds all rows once the fetch ends, after marshalling to the UI thread. Any State other
    /// than 7 is handled as a failure: the formatted error code and message go through SetBusy,
    /// which keeps the list hidden and the buttons disabled, and the progress picture is then
    /// hidden so only the text remains.
    /// </summary>
    private void OnLoadFinished(AsyncOperation a)
    {
        if (this.InvokeRequired == true)
        {
            AsyncOperation.OperationHandler handler = new AsyncOperation.OperationHandler(this.OnLoadFinished);
            object[] args = new object[1];
            args[0] = a;
            this.BeginInvoke(handler, args);
            return;
        }
        if (7 != a.State)
        {
            string message = string.Format(StringTable.a(31002), a.ErrorCode, a.ErrorMessage);
            this.SetBusy(message);
            this.ProgressPicture.Visible = false;
            return;
        }
        this.SetBusy(null);
        // Records are grouped by Key, so all ItemRecord2 versions of one key and that key's
        // ItemTag entries land in the same group.
        Dictionary<string, List<BaseRecord>> groups = new Dictionary<string, List<BaseRecord>>();
        List<string> extensions = new List<string>();
        ItemRecord2[] items = ((ListFetchTask)a).Items;
        for (int i = 0; i < items.Length; ++i)
        {
            ItemRecord2 item = items[i];
            if (groups.ContainsKey(item.Key) == false)
            {
                groups.Add(item.Key, new List<BaseRecord>());
            }
            groups[item.Key].Add(item);
            try
            {
                string extension = LongPathFileSystem.GetExtension(item.Key);
                if (extensions.Contains(extension) == false)
                {
                    extensions.Add(extension);
                }
            }
            catch
            {
            }
        }
        ItemTag[] markers = ((ListFetchTask)a).Entries;
        for (int i = 0; i < markers.Length; ++i)
        {
            ItemTag marker = markers[i];
            if (groups.ContainsKey(marker.Key) == false)
            {
                groups.Add(marker.Key, new List<BaseRecord>());
            }
            groups[marker.Key].Add(marker);
        }
        // Rows for all groups are collected first and added with one AddRange between BeginUpdate
        // and EndUpdate, so the list redraws once rather than once per row.
        List<ListViewItem> listItems = new List<ListViewItem>();
        foreach (string key in groups.Keys)
        {
            // Sorting with ItemComparer and then reversing gives the reverse of the comparer's
            // order. AddGroup takes the group's colour and its ItemTag status from the first
            // record in this order, and numbers the children downward from the group size.
            groups[key].Sort(new ItemComparer());
            groups[key].Reverse();
            this.AddGroup(groups[key], ref listItems);
        }
        this.listView.BeginUpdate();
        this.listView.Items.AddRange(listItems.ToArray());
        this.listView.EndUpdate();
    }

    /// <summary>
    /// Asks for a target folder and queues one transfer per selected ItemRecord2 row under
    /// currentBucket. In trial mode, selecting more than one row is refused with a prompt that can
    /// open a help topic. The chosen folder is saved back to AppSettings.Instance.Language.Value
    /// and offered as the starting folder next time.
    /// </summary>
    private void DownloadSelected()
    {
        if (LicenseActivator.IsTrial == true)
        {
            int selectedCount = this.listView.SelectedItems.Count;
            if (selectedCount > 1)
            {
                DialogResult result = MessageBox.Show(Resources.Text50 + StringTable.a(36193) + Resources.Text44,
                    this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                if (DialogResult.Yes == result)
                {
                    HelpLauncher.ShowHelpTopic(AppStrings.BuildLink(StringTable.a(31013)));
                }
                return;
            }
        }
        FolderBrowserDialog dialog = new FolderBrowserDialog();
        dialog.SelectedPath = AppSettings.Instance.Language.Value;

        if (DialogResult.OK != dialog.ShowDialog())
        {
            return;
        }

        AppSettings.Instance.Language.Value = dialog.SelectedPath;
        // Header rows, which have a ListViewItem[] tag, and ItemTag rows fail the type test and
        // are only logged as warnings.
        foreach (ListViewItem item in this.listView.SelectedItems)
        {
            if (item == null || (item.Tag is ItemRecord2) == false)
            {
                Logger.Instance.LogWarning(StringTable.a(31021));
                continue;
            }
            ItemRecord2 version = item.Tag as ItemRecord2;
            string fileName;
            // When IsLocked is false, the name is the key's base name without its directory, plus
            // the version timestamp formatted from month, day, year, hour, minute and second, plus
            // the extension. So 'docs/report.txt' becomes 'report', then the stamp, then '.txt',
            // and several versions of one key get different names. Otherwise the full key is used
            // when StaysInsideFolder accepts it, and only its last segment when it does not.
            if (version.IsLocked == false)
            {
                string baseName = Path.GetFileNameWithoutExtension(version.Key);
                string format = StringTable.a(31042);
                object[] parts = new object[6];
                parts[0] = version.Timestamp.Month;
                parts[1] = version.Timestamp.Day;
                parts[2] = version.Timestamp.Year;
                parts[3] = version.Timestamp.Hour;
                parts[4] = version.Timestamp.Minute;
                parts[5] = version.Timestamp.Second;
                fileName = baseName + string.Format(format, parts) + Path.GetExtension(version.Key);
            }
            else if (ObjectListTab.StaysInsideFolder(version.Key) == true)
            {
                fileName = version.Key;
            }
            else
            {
                fileName = Path.GetFileName(version.Key);
            }
            // ResolveRelativePath combines the chosen folder with the computed name; the account
            // passed is whatever AccountManager.SelectedAccount holds at queue time.
            AppController.QueueTransfer(this.currentBucket, new FileItem(version), LongPathFileSystem.ResolveRelativePath(dialog.SelectedPath, fileName), new CallbackFileFilter(), AccountManager.SelectedAccount);
        }
    }

    /// <summary>
    /// Decides whether a key can serve as a relative path under the chosen folder. It rejects an
    /// empty key, any colon, and a leading slash or backslash, then walks the segments split on
    /// both separators while tracking depth. Trailing spaces and dots are trimmed because Windows
    /// drops them from names, so '.. ' or '...' counts as a parent step, while '.' or an empty
    /// segment counts as nothing. Example: 'a/b/../c' goes 1, 2, 1, 2 and passes; 'a/../../b' goes
    /// 1, 0, -1 and fails.
    /// </summary>
    private static bool StaysInsideFolder(string relativePath)
    {
        if (string.IsNullOrEmpty(relativePath) || relativePath.IndexOf(':') >= 0 || relativePath[0] == '/' || relativePath[0] == '\\')
        {
            return false;
        }
        int depth = 0;
        foreach (string segment in relativePath.Split('/', '\\'))
        {
            string trimmed = segment.TrimEnd(' ', '.');
            if (trimmed.Length == 0 && segment.IndexOf("..", StringComparison.Ordinal) >= 0)
            {
                if (--depth < 0)
                {
                    return false;
                }
            }
            else if (trimmed.Length > 0)
            {
                ++depth;
            }
        }
        return true;
    }

    /// <summary>
    /// Refused outright in trial mode. Otherwise it queues one SequenceStep per selected row on the
    /// Backup pool, each naming the selected version with currentBucket as both the source and
    /// target bucket and the version's own Key as the target key. It then subscribes OnPoolIdle so
    /// the list reloads once the pool goes idle. The restore button and menu item that call it are
    /// enabled by UpdateButtons only when no header or ItemTag row is selected and no key is
    /// selected twice.
    /// </summary>
    private void RestoreSelected()
    {
        if (LicenseActivator.IsTrial == true)
        {
            DialogResult result = MessageBox.Show(Resources.Text51 + StringTable.a(36193) + Resources.Text44,
                this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
            if (DialogResult.Yes == result)
            {
                HelpLauncher.ShowHelpTopic(AppStrings.BuildLink(StringTable.a(31077)));
            }
            return;
        }
        foreach (ListViewItem item in this.listView.SelectedItems)
        {
            ItemRecord2 version = item.Tag as ItemRecord2;
            SequenceStep step = new SequenceStep(this.currentBucket, new FileItem(version), this.currentBucket, version.Key);
            ConnectionManager.TransferHubStore.Backup.Enqueue(step);
        }
        ConnectionManager.TransferHubStore.Backup.Idle += new WorkerPool.IdleCallback(this.OnPoolIdle);
    }

    /// <summary>
    /// Refused outright in trial mode. Otherwise it passes a FileItem for every selected row to
    /// BulkEditDialog for ApiContext.EndpointUrl and shows a message when the dialog returns OK;
    /// the list is not reloaded afterwards. The menu item that calls it is visible only while a
    /// selected ItemRecord2 has Level 2.
    /// </summary>
    private void EditSelected()
    {
        if (LicenseActivator.IsTrial == true)
        {
            DialogResult result = MessageBox.Show(Resources.Text51 + StringTable.a(36193) + Resources.Text44,
                this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
            if (DialogResult.Yes == result)
            {
                HelpLauncher.ShowHelpTopic(AppStrings.BuildLink(StringTable.a(31085)));
            }
            return;
        }
        List<FileItem> files = new List<FileItem>();
        foreach (ListViewItem item in this.listView.SelectedItems)
        {
            files.Add(new FileItem(item.Tag as ItemRecord2));
        }
        BulkEditDialog dialog = new BulkEditDialog(ApiContext.EndpointUrl, files.ToArray());

        if (DialogResult.OK == dialog.ShowDialog())
        {
            MessageBox.Show(StringTable.a(31133), AppStrings.DetailsText, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
    }

    /// <summary>
    /// Lets the user pick a target in BrowserForm, builds a Credential from its SelectedPath, and
    /// starts one transfer per selected row. Each transfer uses a HostRoute made from the current
    /// endpoint and API key plus that credential's user name and password. One FileFilter2 instance
    /// is shared by all of these transfers.
    /// </summary>
    private void CopySelectedToAccount()
    {
        BrowserForm form = new BrowserForm(null, true);
        if (DialogResult.OK != form.ShowDialog())
        {
            return;
        }
        Credential credential = new Credential(form.SelectedPath);
        FileFilter2 filter = new FileFilter2();

        foreach (ListViewItem item in this.listView.SelectedItems)
        {
            FileItem file = new FileItem(item.Tag as ItemRecord2);
            AppController.StartTransfer(file, new HostRoute(ApiContext.EndpointUrl, ApiContext.ApiKey, credential.UserName, credential.Password, false), null, filter);
        }
    }

    /// <summary>
    /// Collects the distinct records behind the selection. A child row adds its own record, and a
    /// header row adds every record in its ListViewItem[] tag, so selecting a header deletes the
    /// whole group. Selecting a header together with its children still adds each record only once.
    /// Rows with a null tag or any other tag type are logged and skipped.
    /// </summary>
    private void DeleteSelected()
    {
        List<BaseRecord> versions = new List<BaseRecord>();
        foreach (ListViewItem item in this.listView.SelectedItems)
        {
            if (item.Tag == null)
            {
                Logger.Instance.LogWarning(StringTable.a(30777) + item.Text);
                continue;
            }
            if ((item.Tag as BaseRecord) != null)
            {
                BaseRecord version = item.Tag as BaseRecord;
                if (versions.Contains(version) == false)
                {
                    versions.Add(version);
                }
                continue;
            }
            if ((item.Tag is ListViewItem[]) == false)
            {
                Logger.Instance.LogWarning(StringTable.a(30842) + item.Text);
                continue;
            }
            ListViewItem[] children = item.Tag as ListViewItem[];
            for (int i = 0; i < children.Length; ++i)
            {
                ListViewItem child = children[i];
                if (child.Tag != null && child.Tag is BaseRecord)
                {
                    BaseRecord version = child.Tag as BaseRecord;
                    if (versions.Contains(version) == false)
                    {
                        versions.Add(version);
                    }
                    continue;
                }
                Logger.Instance.LogWarning(StringTable.a(30791));
            }
        }

        // The trial limit checks the collected record count, so a single header row with several
        // children is refused just like several selected rows.
        if (LicenseActivator.IsTrial == true && versions.Count > 1)
        {
            DialogResult result = MessageBox.Show(Resources.Text49 + StringTable.a(36193) + Resources.Text44,
                this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
            if (DialogResult.Yes == result)
            {
                HelpLauncher.ShowHelpTopic(AppStrings.BuildLink(StringTable.a(30872)));
            }
            return;
        }
        // The confirmation shows the number of collected records, and only Yes continues.
        string message = string.Format(StringTable.a(30848), versions.Count);
        if (DialogResult.Yes != MessageBox.Show(message, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
        {
            return;
        }
        // Records are sent in batches of up to 1000. A batch is flushed when it reaches 1000
        // records or at the last record, and a batch of exactly one record uses HeadRequestTask
        // instead of BulkUploadTask. Example: 2001 records give batches of 1000, 1000 and 1, so
        // two BulkUploadTask and one HeadRequestTask are queued. With zero records nothing is
        // queued, but the Idle handler below is still attached.
        List<BaseRecord> batch = new List<BaseRecord>();
        for (int i = 0; i < versions.Count; ++i)
        {
            batch.Add(versions[i]);
            if (batch.Count != 1000 && i != versions.Count - 1)
            {
                continue;
            }
            AsyncOperation task = null;
            if (1 == batch.Count)
            {
                task = new HeadRequestTask(this.currentBucket, new FileItem(batch[0].Key, batch[0].Label));
            }
            else
            {
                task = new BulkUploadTask(this.currentBucket, batch.ToArray());
            }
            ConnectionManager.TransferHubStore.Backup.Enqueue(task);
            batch.Clear();
        }
        // OnPoolIdle detaches this handler when it runs, so it does not stay attached after the
        // reload.
        ConnectionManager.TransferHubStore.Backup.Idle += new WorkerPool.IdleCallback(this.OnPoolIdle);
    }

    /// <summary>
    /// Marshals to the UI thread, detaches itself from the Backup pool's Idle event, clears the
    /// application message and reloads the listing so that changes from the queued delete or
    /// restore work appear. The new delegate passed to -= removes the earlier one because delegates
    /// with the same target and method compare equal.
    /// </summary>
    private void OnPoolIdle()
    {
        if (this.InvokeRequired == true)
        {
            this.BeginInvoke(new WorkerPool.IdleCallback(this.OnPoolIdle));
            return;
        }
        ConnectionManager.TransferHubStore.Backup.Idle -= new WorkerPool.IdleCallback(this.OnPoolIdle);
        AppController.ClearMessage();
        this.Reload();
    }

    /// <summary>
    /// Forgets the cached endpoint and key so LoadCurrentFolder cannot match them and must fetch
    /// again. Like LoadCurrentFolder, it has no effect unless this page is the selected tab.
    /// </summary>
    private void Reload()
    {
        this.currentBucket = null;
        this.currentKey = null;
        this.LoadCurrentFolder();
    }

    /// <summary>
    /// Copies every row, header rows and child rows alike and regardless of selection. Each cell is
    /// formatted with one string-table format, and each row ends with another string-table text.
    /// Leading and trailing CR and LF characters are stripped from the result.
    /// </summary>
    private void CopyListToClipboard()
    {
        StringBuilder text = new StringBuilder();
        foreach (ListViewItem item in this.listView.Items)
        {
            foreach (ListViewItem.ListViewSubItem subItem in item.SubItems)
            {
                text.AppendFormat(StringTable.a(30919), subItem.Text);
            }
            text.Append(StringTable.a(36193));
        }
        ClipboardHelper.CopyToClipboard(text.ToString().Trim('\r', '\n'));
    }

    /// <summary>
    /// Opens the info tab for the first selected row. UpdateButtons enables this action only when
    /// HasOneSelected is true and no header or ItemTag row is selected, so the Tag here is expected
    /// to be an ItemRecord2.
    /// </summary>
    private void ShowInfo()
    {
        this.infoTab.ActivateWith(new FileItem(this.listView.SelectedItems[0].Tag as ItemRecord2), this);
    }

    /// <summary>
    /// Uses the same single-selection rule as ShowInfo and hands the selected version to the file
    /// browser tab, together with this page.
    /// </summary>
    private void ShowInFileBrowser()
    {
        this.fileBrowserTab.ActivatePage(new FileItem(this.listView.SelectedItems[0].Tag as ItemRecord2), this);
    }

    /// <summary>
    /// Uses the same single-selection rule as ShowInfo and hands the selected version to the
    /// favorites tab, together with this page.
    /// </summary>
    private void ShowInFavorites()
    {
        this.favoritesTab.Open(new FileItem(this.listView.SelectedItems[0].Tag as ItemRecord2), this);
    }

    /// <summary>
    /// Uses the same single-selection rule as ShowInfo and hands the selected version to the
    /// preview tab, together with this page.
    /// </summary>
    private void ShowPreview()
    {
        this.previewTab.ShowFile(new FileItem(this.listView.SelectedItems[0].Tag as ItemRecord2), this);
    }

    /// <summary>
    /// Empties the rows and selection, stops any listing task that is still running, and zeroes the
    /// summary totals and label. Reading Pool here creates the pool on first use.
    /// </summary>
    private void ClearList()
    {
        if (this.listView.Items.Count > 0)
        {
            this.listView.Items.Clear();
        }
        if (this.listView.SelectedItems.Count > 0)
        {
            this.listView.SelectedItems.Clear();
        }
        if ((this.Pool.IsIdle == true) == false)
        {
            this.Pool.StopAll();
        }
        this.versionCount = 0;
        this.summaryLabel.Text = null;
        this.deleteMarkerCount = 0;
        this.totalSize = 0L;
    }

    /// <summary>
    /// Order matters. The list view must exist before the context menu is attached to it. It is
    /// also added to Controls before the bottom-docked tool strip, and WinForms docks controls in
    /// reverse z-order, so the strip is placed first and the Fill-docked list takes the remaining
    /// space.
    /// </summary>
    private void InitializeComponents()
    {
        this.InitializeListView();
        this.InitializeLog();
        this.InitializeContextMenu();
        this.InitializeToolStrip();
    }

    private void InitializeLog()
    {
        this.Controls.Add(this.logStrip);
    }

    /// <summary>
    /// Creates seven columns, which child rows fill with their text plus six sub-items. The initial
    /// widths are replaced by OnListViewSizeChanged whenever the control resizes.
    /// </summary>
    private void InitializeListView()
    {
        this.listView = new BufferedListView();
        this.listView.Dock = DockStyle.Fill;
        this.listView.FullRowSelect = true;
        this.listView.GridLines = true;
        this.listView.HideSelection = false;
        this.listView.ShowItemToolTips = true;
        this.listView.UseCompatibleStateImageBehavior = false;
        this.listView.View = System.Windows.Forms.View.Details;
        this.listView.AutoArrange = false;
        this.listView.Sorting = SortOrder.None;
        // Header rows pick their icon from this list, using index 0 or an index from
        // IconCache.GetIconIndex.
        this.listView.SmallImageList = IconCache.Icons;

        ColumnHeader keyColumn = new ColumnHeader();
        keyColumn.Name = StringTable.a(23729);
        keyColumn.Text = StringTable.a(23742);
        keyColumn.Width = 200;
        this.listView.Columns.Add(keyColumn);
        ColumnHeader modifiedColumn = new ColumnHeader();
        modifiedColumn.Name = StringTable.a(53106);
        modifiedColumn.Text = StringTable.a(53090);
        modifiedColumn.Width = 200;
        this.listView.Columns.Add(modifiedColumn);
        ColumnHeader nameColumn = new ColumnHeader();
        nameColumn.Name = StringTable.a(30961);
        nameColumn.Text = StringTable.a(36022);
        nameColumn.Width = 200;
        this.listView.Columns.Add(nameColumn);
        ColumnHeader sizeColumn = new ColumnHeader();
        sizeColumn.Name = StringTable.a(17961);
        sizeColumn.Text = StringTable.a(15837);
        sizeColumn.Width = 200;
        this.listView.Columns.Add(sizeColumn);
        ColumnHeader statusColumn = new ColumnHeader();
        statusColumn.Name = StringTable.a(15755);
        statusColumn.Text = StringTable.a(15803);
        statusColumn.Width = 200;
        this.listView.Columns.Add(statusColumn);
        ColumnHeader sourceColumn = new ColumnHeader();
        sourceColumn.Name = StringTable.a(30969);
        sourceColumn.Text = StringTable.a(30944);
        sourceColumn.Width = 200;
        this.listView.Columns.Add(sourceColumn);
        ColumnHeader labelColumn = new ColumnHeader();
        labelColumn.Name = StringTable.a(30914);
        labelColumn.Text = StringTable.a(17727);
        labelColumn.Width = 100;
        this.listView.Columns.Add(labelColumn);
        this.Controls.Add(this.listView);

        // Selection changes drive UpdateButtons, so toolbar and menu state follow the selection.
        this.listView.SizeChanged += new System.EventHandler(this.OnListViewSizeChanged);
        this.listView.SelectedIndexChanged += new System.EventHandler(this.OnListViewSelectedIndexChanged);
        this.listView.KeyUp += new KeyEventHandler(ObjectListTab.OnListViewKeyUp);
    }

    /// <summary>
    /// Download, restore and delete start disabled and are enabled later by SetBusy and
    /// UpdateButtons; refresh and the deleted-only toggle start enabled. The toggle is
    /// right-aligned, and the summary label filled by OnVersionsReceived is the last item.
    /// </summary>
    private void InitializeToolStrip()
    {
        this.toolStrip.Font = new System.Drawing.Font(StringTable.a(52722), 9.75F);
        this.toolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
        this.toolStrip.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
        this.Controls.Add(this.toolStrip);
        this.downloadButton.Text = StringTable.a(42986);
        this.downloadButton.ToolTipText = StringTable.a(31522);
        this.downloadButton.Enabled = false;
        this.downloadButton.Image = Resources.Image82;
        this.downloadButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.downloadButton.Padding = new System.Windows.Forms.Padding(4);
        this.downloadButton.Margin = new System.Windows.Forms.Padding(1, 1, 3, 1);
        this.downloadButton.Click += new System.EventHandler(this.OnDownloadButtonClick);
        this.toolStrip.Items.Add(this.downloadButton);
        this.restoreButton.Text = StringTable.a(15849);
        this.restoreButton.ToolTipText = StringTable.a(31646);
        this.restoreButton.Enabled = false;
        this.restoreButton.Image = Resources.Image145;
        this.restoreButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.restoreButton.Padding = new System.Windows.Forms.Padding(4);
        this.restoreButton.Margin = new System.Windows.Forms.Padding(1, 1, 3, 1);
        this.restoreButton.Click += new System.EventHandler(this.OnRestoreButtonClick);
        this.toolStrip.Items.Add(this.restoreButton);
        this.deleteButton.Text = StringTable.a(62371);
        this.deleteButton.ToolTipText = StringTable.a(31654);
        this.deleteButton.Enabled = false;
        this.deleteButton.Image = Resources.Image76;
        this.deleteButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.deleteButton.Padding = new System.Windows.Forms.Padding(4);
        this.deleteButton.Margin = new System.Windows.Forms.Padding(1, 1, 3, 1);
        this.deleteButton.Click += new System.EventHandler(this.OnDeleteButtonClick);
        this.toolStrip.Items.Add(this.deleteButton);
        this.toolStrip.Items.Add(new System.Windows.Forms.ToolStripSeparator());
        this.refreshButton.Text = StringTable.a(51911);
        this.refreshButton.ToolTipText = StringTable.a(31609);
        this.refreshButton.Enabled = true;
        this.refreshButton.Image = Resources.Image146;
        this.refreshButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.refreshButton.Padding = new System.Windows.Forms.Padding(4);
        this.refreshButton.Margin = new System.Windows.Forms.Padding(1, 1, 3, 1);
        this.refreshButton.Click += new System.EventHandler(this.OnRefreshButtonClick);
        this.toolStrip.Items.Add(this.refreshButton);
        this.deletedOnlyButton.Text = StringTable.a(31498);
        this.deletedOnlyButton.ToolTipText = StringTable.a(30958);
        this.deletedOnlyButton.Checked = false;
        this.deletedOnlyButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
        this.deletedOnlyButton.Enabled = true;
        this.deletedOnlyButton.Image = Resources.Image170;
        this.deletedOnlyButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.deletedOnlyButton.Padding = new System.Windows.Forms.Padding(4);
        this.deletedOnlyButton.Margin = new System.Windows.Forms.Padding(1, 1, 3, 1);
        this.deletedOnlyButton.Click += new System.EventHandler(this.OnDeletedOnlyButtonClick);
        this.toolStrip.Items.Add(this.deletedOnlyButton);
        this.toolStrip.Items.Add(new System.Windows.Forms.ToolStripSeparator());
        this.summaryLabel.Text = "";
        this.summaryLabel.Font = new System.Drawing.Font(StringTable.a(52722), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)204);
        this.summaryLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.toolStrip.Items.Add(this.summaryLabel);
    }

    /// <summary>
    /// Items that depend on the selection start disabled until UpdateButtons runs, and the edit
    /// item also stays hidden until a Level 2 version is selected. Shortcuts: Delete for delete,
    /// Ctrl+Shift+A for select latest, Ctrl+A for select all, Ctrl+C for copy list and Ctrl+P for
    /// info.
    /// </summary>
    private void InitializeContextMenu()
    {
        this.downloadMenuItem = new System.Windows.Forms.ToolStripMenuItem(StringTable.a(31732));
        this.downloadMenuItem.Image = Resources.Image82;
        this.downloadMenuItem.Enabled = false;
        this.downloadMenuItem.Click += new System.EventHandler(this.OnDownloadMenuItemClick);
        this.restoreMenuItem = new System.Windows.Forms.ToolStripMenuItem(StringTable.a(31264));
        this.restoreMenuItem.Image = Resources.Image145;
        this.restoreMenuItem.Enabled = false;
        this.restoreMenuItem.Click += new System.EventHandler(this.OnRestoreMenuItemClick);
        this.editMenuItem = new System.Windows.Forms.ToolStripMenuItem(StringTable.a(31234));
        this.editMenuItem.Image = Resources.Image111;
        this.editMenuItem.Enabled = false;
        this.editMenuItem.Visible = false;
        this.editMenuItem.Click += new System.EventHandler(this.OnEditMenuItemClick);
        this.copyToMenuItem = new System.Windows.Forms.ToolStripMenuItem(StringTable.a(12442));
        this.copyToMenuItem.Image = Resources.Image65;
        this.copyToMenuItem.Enabled = false;
        this.copyToMenuItem.Click += new System.EventHandler(this.OnCopyToMenuItemClick);
        this.deleteMenuItem = new System.Windows.Forms.ToolStripMenuItem(StringTable.a(62371));
        this.deleteMenuItem.Image = Resources.Image76;
        this.deleteMenuItem.Enabled = false;
        this.deleteMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
        this.deleteMenuItem.Click += new System.EventHandler(this.OnDeleteMenuItemClick);
        this.fileBrowserMenuItem = new System.Windows.Forms.ToolStripMenuItem(StringTable.a(31321));
        this.fileBrowserMenuItem.Image = Resources.Image128;
        this.fileBrowserMenuItem.Enabled = false;
        this.fileBrowserMenuItem.Click += new System.EventHandler(this.OnFileBrowserMenuItemClick);
        this.favoritesMenuItem = new System.Windows.Forms.ToolStripMenuItem(StringTable.a(31737));
        this.favoritesMenuItem.Image = Resources.Image62;
        this.favoritesMenuItem.Enabled = false;
        this.favoritesMenuItem.Click += new System.EventHandler(this.OnFavoritesMenuItemClick);
        this.previewMenuItem = new System.Windows.Forms.ToolStripMenuItem(StringTable.a(31256));
        this.previewMenuItem.Image = Resources.Image120;
        this.previewMenuItem.Enabled = false;
        this.previewMenuItem.Click += new System.EventHandler(this.OnPreviewMenuItemClick);
        this.selectLatestMenuItem = new System.Windows.Forms.ToolStripMenuItem(StringTable.a(31340));
        this.selectLatestMenuItem.Image = Resources.Image161;
        this.selectLatestMenuItem.Enabled = true;
        this.selectLatestMenuItem.ShortcutKeys = System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control;
        this.selectLatestMenuItem.Click += new System.EventHandler(this.OnSelectLatestMenuItemClick);
        this.selectAllMenuItem = new System.Windows.Forms.ToolStripMenuItem(StringTable.a(31344));
        this.selectAllMenuItem.Image = Resources.Image160;
        this.selectAllMenuItem.Enabled = true;
        this.selectAllMenuItem.ShortcutKeys = System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Control;
        this.selectAllMenuItem.Click += new System.EventHandler(this.OnSelectAllMenuItemClick);
        this.copyListMenuItem = new System.Windows.Forms.ToolStripMenuItem(StringTable.a(53383));
        this.copyListMenuItem.Image = Resources.Image64;
        this.copyListMenuItem.Enabled = true;
        this.copyListMenuItem.ShortcutKeys = System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control;
        this.copyListMenuItem.Click += new System.EventHandler(this.OnCopyListMenuItemClick);
        this.refreshMenuItem = new System.Windows.Forms.ToolStripMenuItem(StringTable.a(51911));
        this.refreshMenuItem.Image = Resources.Image146;
        this.refreshMenuItem.Enabled = true;
        this.refreshMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
        this.refreshMenuItem.Click += new System.EventHandler(this.OnRefreshMenuItemClick);
        this.infoMenuItem = new System.Windows.Forms.ToolStripMenuItem(StringTable.a(31253));
        this.infoMenuItem.Image = Resources.Image163;
        this.infoMenuItem.Enabled = false;
        this.infoMenuItem.ShortcutKeys = System.Windows.Forms.Keys.P | System.Windows.Forms.Keys.Control;
        this.infoMenuItem.Click += new System.EventHandler(this.OnInfoMenuItemClick);
        this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                this.downloadMenuItem,
                this.restoreMenuItem,
                this.editMenuItem,
                this.copyToMenuItem,
                this.deleteMenuItem,
                new System.Windows.Forms.ToolStripSeparator(),
                this.fileBrowserMenuItem,
                this.favoritesMenuItem,
                this.previewMenuItem,
                new System.Windows.Forms.ToolStripSeparator(),
                this.selectLatestMenuItem,
                this.selectAllMenuItem,
                this.copyListMenuItem,
                new System.Windows.Forms.ToolStripSeparator(),
                this.infoMenuItem
            });
        this.listView.ContextMenuStrip = this.contextMenu;
    }

    /// <summary>
    /// Replaces the selection with one child row per group. Among a header's children that are not
    /// ItemTag rows, it picks the one with the greatest Timestamp; on a tie the earlier child is
    /// kept, because only a strictly greater value replaces it. Groups made only of ItemTag rows
    /// get no selection, and header rows stay unselected. Example: children stamped 10:00, 12:00
    /// and 11:00 select the 12:00 row.
    /// </summary>
    private void SelectLatest()
    {
        this.listView.BeginUpdate();
        if (this.listView.HasSelected == true)
        {
            this.listView.SelectedItems.Clear();
        }
        foreach (ListViewItem groupItem in this.listView.Items)
        {
            if (groupItem.Tag == null)
            {
                continue;
            }
            if (groupItem.Tag is ListViewItem[] == false)
            {
                continue;
            }
            ListViewItem[] children = groupItem.Tag as ListViewItem[];
            if (children.Length < 1)
            {
                continue;
            }
            ListViewItem latest = null;
            for (int j = 0; j < children.Length; ++j)
            {
                ListViewItem child = children[j];
                if (child.Tag is ItemTag)
                {
                    continue;
                }
                // The first non-ItemTag child seeds the search, and the next test then compares it
                // with itself and keeps it.
                if (latest == null)
                {
                    latest = child;
                }
                if ((child.Tag as BaseRecord).Timestamp > (latest.Tag as BaseRecord).Timestamp)
                {
                    latest = child;
                }
            }
            if (latest != null)
            {
                latest.Selected = true;
            }
        }
        this.listView.EndUpdate();
    }

    /// <summary>
    /// Selects every row, header rows included. Because UpdateButtons treats any selected header as
    /// a group selection, only delete stays enabled afterwards.
    /// </summary>
    private void SelectAll()
    {
        this.listView.BeginUpdate();
        for (int i = 0; i < this.listView.Items.Count; ++i)
        {
            this.listView.Items[i].Selected = true;
        }
        this.listView.EndUpdate();
    }

    /// <summary>
    /// A non-empty message means busy: the list view is hidden, the progress picture and label show
    /// the message, and the buttons and log strip are disabled. A null or empty message ends the
    /// busy state. UpdateButtons then runs after download, delete and restore have been switched
    /// back on, so the selection rules can turn them off again.
    /// </summary>
    private void SetBusy(string message)
    {
        bool busy = !string.IsNullOrEmpty(message);
        this.deleteButton.Enabled = !busy;
        this.downloadButton.Enabled = !busy;
        this.refreshButton.Enabled = !busy;
        this.ProgressPicture.Visible = busy;
        this.ProgressLabel.Visible = busy;
        this.restoreButton.Enabled = !busy;
        this.ProgressLabel.Text = message;
        this.logStrip.SetEnabled(!busy);
        if (busy == false)
        {
            this.UpdateButtons();
        }
        this.listView.Visible = !busy;
        this.deletedOnlyButton.Enabled = !busy;
        this.summaryLabel.Enabled = !busy;
    }

    /// <summary>
    /// Applies the selection rules in order and returns at the first one that matches: a header row
    /// selected, an ItemTag row selected, and otherwise ordinary versions. Delete stays enabled
    /// whenever anything is selected. Actions that open a single item also require HasOneSelected.
    /// </summary>
    private void UpdateButtons()
    {
        // When listView.HasSelected is false, every selection-based action is turned off.
        if (this.listView.HasSelected == false)
        {
            this.downloadButton.Enabled = false;
            this.deleteMenuItem.Enabled = false;
            this.downloadMenuItem.Enabled = false;
            this.deleteButton.Enabled = false;
            this.restoreMenuItem.Enabled = false;
            this.copyToMenuItem.Enabled = false;
            this.editMenuItem.Enabled = false;
            this.fileBrowserMenuItem.Enabled = false;
            this.favoritesMenuItem.Enabled = false;
            this.infoMenuItem.Enabled = false;
            this.previewMenuItem.Enabled = false;
            this.restoreButton.Enabled = false;
            return;
        }
        this.deleteButton.Enabled = true;
        this.deleteMenuItem.Enabled = true;
        // A header row carries its children as a ListViewItem[] tag. While one is selected only
        // delete applies, because the other actions read the Tag as a single ItemRecord2.
        bool groupSelected = false;
        foreach (ListViewItem item in this.listView.SelectedItems)
        {
            if (item.Tag == null)
            {
                continue;
            }
            if (item.Tag is ListViewItem[] == true)
            {
                groupSelected = true;
                break;
            }
        }
        if (groupSelected == true)
        {
            this.downloadButton.Enabled = false;
            this.restoreButton.Enabled = false;
            this.downloadMenuItem.Enabled = false;
            this.restoreMenuItem.Enabled = false;
            this.editMenuItem.Enabled = false;
            this.copyToMenuItem.Enabled = false;
            this.infoMenuItem.Enabled = false;
            this.fileBrowserMenuItem.Enabled = false;
            this.favoritesMenuItem.Enabled = false;
            this.previewMenuItem.Enabled = false;
            return;
        }
        // A selected ItemTag row gets the same treatment as a selected header row.
        bool markerSelected = false;
        foreach (ListViewItem item in this.listView.SelectedItems)
        {
            if (item.Tag == null)
            {
                continue;
            }
            if (item.Tag is ItemTag == true)
            {
                markerSelected = true;
                break;
            }
        }
        if (markerSelected == true)
        {
            this.downloadButton.Enabled = false;
            this.restoreButton.Enabled = false;
            this.downloadMenuItem.Enabled = false;
            this.restoreMenuItem.Enabled = false;
            this.editMenuItem.Enabled = false;
            this.copyToMenuItem.Enabled = false;
            this.infoMenuItem.Enabled = false;
            this.fileBrowserMenuItem.Enabled = false;
            this.favoritesMenuItem.Enabled = false;
            this.previewMenuItem.Enabled = false;
            return;
        }
        // Detects two selected versions of the same key. Restore, copy-to and edit are then
        // disabled, while download stays enabled.
        List<string> keys = new List<string>();
        bool sameKeySelected = false;
        foreach (ListViewItem item in this.listView.SelectedItems)
        {
            if (item.Tag == null || (item.Tag is ItemRecord2) == false)
            {
                continue;
            }
            string key = (item.Tag as ItemRecord2).Key;
            if (keys.Contains(key) == true)
            {
                sameKeySelected = true;
                break;
            }
            keys.Add(key);
        }
        // The edit item is shown only when some selected version has Level 2; whether it is
        // enabled follows the same-key rule below.
        bool archivedSelected = false;
        foreach (ListViewItem item in this.listView.SelectedItems)
        {
            if (item.Tag != null && item.Tag is ItemRecord2 && 2 == (item.Tag as ItemRecord2).Level)
            {
                archivedSelected = true;
                break;
            }
        }
        this.editMenuItem.Visible = archivedSelected;
        this.fileBrowserMenuItem.Enabled = this.listView.HasOneSelected;
        this.favoritesMenuItem.Enabled = this.listView.HasOneSelected;
        this.restoreButton.Enabled = sameKeySelected == false;
        this.copyToMenuItem.Enabled = sameKeySelected == false;
        this.downloadMenuItem.Enabled = true;
        this.restoreMenuItem.Enabled = sameKeySelected == false;
        this.editMenuItem.Enabled = sameKeySelected == false;
        this.downloadButton.Enabled = true;
        this.previewMenuItem.Enabled = this.listView.HasOneSelected;
        this.infoMenuItem.Enabled = this.listView.HasOneSelected;
    }

    /// <summary>
    /// Adds a header row for the group's key, followed by one child row per record, all to the flat
    /// items list. The child rows are stored as an array in the header's Tag, which SelectLatest,
    /// UpdateButtons and DeleteSelected use to tell headers from versions. When the deleted-only
    /// toggle is checked, groups whose first record is not an ItemTag are skipped entirely.
    /// </summary>
    private void AddGroup(List<BaseRecord> versions, ref List<ListViewItem> items)
    {
        bool isDeleted = versions[0] is ItemTag;
        if (this.deletedOnlyButton.Checked == true)
        {
            if (isDeleted == false)
            {
                return;
            }
        }
        ListViewItem groupItem = new ListViewItem(versions[0].Key);
        groupItem.ForeColor = isDeleted == true ? System.Drawing.SystemColors.GrayText : System.Drawing.SystemColors.ControlText;
        // Records flagged HasKnownSuffix use image index 0; others get an icon looked up from the
        // key text.
        groupItem.ImageIndex = versions[0].HasKnownSuffix == true ? 0 : IconCache.GetIconIndex(groupItem.Text);
        items.Add(groupItem);
        List<ListViewItem> children = new List<ListViewItem>();
        // Children are numbered downward from the group size, so a group of three records produces
        // labels ending in 3, 2 and 1, in that order.
        int remaining = versions.Count;
        foreach (BaseRecord version in versions)
        {
            ListViewItem child = new ListViewItem();
            child.Tag = version;
            child.Text = StringTable.a(31360) + (remaining--);
            if (version is ItemTag)
            {
                child.Text += StringTable.a(31415);
            }
            else if (version.IsLocked == true)
            {
                child.Text += StringTable.a(31416);
            }
            // Every child gets six sub-items so its cells line up with the seven columns; ItemTag
            // rows fill name, size and status with empty strings.
            child.SubItems.Add(version.Timestamp.ToString());
            if (version is ItemRecord2)
            {
                child.SubItems.Add((version as ItemRecord2).Name);
                child.SubItems.Add(ByteSizeFormatter.FormatByteSize((version as ItemRecord2).Size, false));
                child.SubItems.Add(StatusCodes.GetStatusName((version as ItemRecord2).Level));
            }
            else
            {
                child.SubItems.Add(string.Empty);
                child.SubItems.Add(string.Empty);
                child.SubItems.Add(string.Empty);
            }
            child.SubItems.Add(string.Format(StringTable.a(44758), version.Source, version.Note));
            child.SubItems.Add(version.Label);
            // Child rows use the header's grey or normal colour, which depends only on the group's
            // first record.
            child.ForeColor = isDeleted == true ? System.Drawing.SystemColors.GrayText : System.Drawing.SystemColors.ControlText;
            items.Add(child);
            children.Add(child);
        }
        groupItem.Tag = children.ToArray();
    }

    /// <summary>
    /// AddGroup reads the toggle only while it builds rows, so flipping it needs a full Reload to
    /// take effect.
    /// </summary>
    private void ToggleDeletedOnly()
    {
        this.deletedOnlyButton.Checked = (this.deletedOnlyButton.Checked != true);
        this.Reload();
    }

    /// <summary>
    /// Raised for any tab switch on the owning TabControl; LoadCurrentFolder returns unless this
    /// page is now the selected one.
    /// </summary>
    private void OnTabControlSelectedIndexChanged(object sender, System.EventArgs e)
    {
        this.LoadCurrentFolder();
    }

    /// <summary>
    /// Splits the client width into fixed fractions that sum to 97%: at 1000 pixels the columns get
    /// 250, 150, 200, 100, 100, 100 and 70. The casts truncate, so fractional pixels are dropped.
    /// </summary>
    private void OnListViewSizeChanged(object sender, System.EventArgs e)
    {
        this.listView.Columns[0].Width = (int)(this.listView.ClientSize.Width * 0.25);
        this.listView.Columns[1].Width = (int)(this.listView.ClientSize.Width * 0.15);
        this.listView.Columns[2].Width = (int)(this.listView.ClientSize.Width * 0.2);
        this.listView.Columns[3].Width = (int)(this.listView.ClientSize.Width * 0.1);
        this.listView.Columns[4].Width = (int)(this.listView.ClientSize.Width * 0.1);
        this.listView.Columns[5].Width = (int)(this.listView.ClientSize.Width * 0.1);
        this.listView.Columns[6].Width = (int)(this.listView.ClientSize.Width * 0.07);
    }

    private void OnListViewSelectedIndexChanged(object sender, System.EventArgs e)
    {
        this.UpdateButtons();
    }

    private static void OnListViewKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
    {
    }

    /// <summary>
    /// The button and menu handlers below only forward to the matching action, so a toolbar button
    /// and its menu item always run the same code.
    /// </summary>
    private void OnDownloadButtonClick(object sender, System.EventArgs e)
    {
        this.DownloadSelected();
    }

    private void OnRestoreButtonClick(object sender, System.EventArgs e)
    {
        this.RestoreSelected();
    }

    private void OnDeleteButtonClick(object sender, System.EventArgs e)
    {
        this.DeleteSelected();
    }

    private void OnRefreshButtonClick(object sender, System.EventArgs e)
    {
        this.Reload();
    }

    private void OnDeletedOnlyButtonClick(object sender, System.EventArgs e)
    {
        this.ToggleDeletedOnly();
    }

    private void OnDownloadMenuItemClick(object sender, System.EventArgs e)
    {
        this.DownloadSelected();
    }

    private void OnRestoreMenuItemClick(object sender, System.EventArgs e)
    {
        this.RestoreSelected();
    }

    private void OnEditMenuItemClick(object sender, System.EventArgs e)
    {
        this.EditSelected();
    }

    private void OnCopyToMenuItemClick(object sender, System.EventArgs e)
    {
        this.CopySelectedToAccount();
    }

    private void OnDeleteMenuItemClick(object sender, System.EventArgs e)
    {
        this.DeleteSelected();
    }

    private void OnFileBrowserMenuItemClick(object sender, System.EventArgs e)
    {
        this.ShowInFileBrowser();
    }

    private void OnFavoritesMenuItemClick(object sender, System.EventArgs e)
    {
        this.ShowInFavorites();
    }

    private void OnPreviewMenuItemClick(object sender, System.EventArgs e)
    {
        this.ShowPreview();
    }

    private void OnSelectLatestMenuItemClick(object sender, System.EventArgs e)
    {
        this.SelectLatest();
    }

    private void OnSelectAllMenuItemClick(object sender, System.EventArgs e)
    {
        this.SelectAll();
    }

    private void OnCopyListMenuItemClick(object sender, System.EventArgs e)
    {
        this.CopyListToClipboard();
    }

    private void OnRefreshMenuItemClick(object sender, System.EventArgs e)
    {
        this.Reload();
    }

    private void OnInfoMenuItemClick(object sender, System.EventArgs e)
    {
        this.ShowInfo();
    }
}
