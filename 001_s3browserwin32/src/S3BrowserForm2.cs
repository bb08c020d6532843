/*
 * A list-and-detail window for entries. A background search fills the list, and the selected
 * entry's detail is rendered into an embedded HTML page; the user can create, edit, delete,
 * enable, disable and invalidate entries. Each fetch or save is queued on a lazily created
 * WorkerPool. Completion callbacks re-post themselves to the UI thread with BeginInvoke, and the
 * toolbar is disabled from task start until the pool reports Idle. The form keeps three pieces of
 * state: the cached search results in entries, the label to reselect in selectedId, and the last
 * rendered detail in currentDetail. Rows are mapped back to cached entries through the label text
 * in sub-item 1.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using s3browser_win32.Properties;

public class S3BrowserForm2 : LayoutForm
{
    private WorkerPool workers;
    private ScriptableBrowser browser;
    private string kindZeroIconData;
    private string kindOneIconData;
    private string enabledIconData;
    private string disabledIconData;
    /// <summary>
    /// Shared by every instance of the form; its image indices 0 and 1 are the ones AddEntry
    /// assigns from Kind.
    /// </summary>
    private static ImageList kindImages;
    /// <summary>
    /// Copy of the last search results, replaced on each successful search; selection lookups and
    /// ShowDetail's enabled-state sync both match on Label against this list.
    /// </summary>
    private List<CacheItem2> entries;
    /// <summary>
    /// Label of the row to reselect when the list is rebuilt; it starts as the constructor argument
    /// and follows each single selection.
    /// </summary>
    private string selectedId;
    /// <summary>
    /// Detail object last passed to ShowDetail; the page's toggle clicks mutate it in place and
    /// save it.
    /// </summary>
    private ItemDetail currentDetail;
    private ContextMenuStrip listContextMenu = new ContextMenuStrip();
    private ToolStripMenuItem createMenuItem;
    private ToolStripMenuItem editMenuItem;
    private ToolStripMenuItem deleteMenuItem;
    private ToolStripMenuItem invalidateMenuItem;
    private ToolStripMenuItem invalidationsMenuItem;
    private ToolStripMenuItem enableMenuItem;
    private ToolStripMenuItem disableMenuItem;
    private ToolStripMenuItem refreshMenuItem;
    private System.ComponentModel.IContainer components;
    private PictureBox headerPicture;
    private Label descriptionLabel;
    private Label titleLabel;
    private SunkenBorderControl separatorLine;
    private StatusStrip statusStrip;
    private ToolStripStatusLabel statusLabel;
    private SplitContainer splitContainer;
    private ListView entryList;
    private Label listLabel;
    private ColumnHeader nameColumn;
    private ColumnHeader idColumn;
    private ColumnHeader addressColumn;
    private ColumnHeader titleColumn;
    private ColumnHeader sourceColumn;
    private ColumnHeader statusColumn;
    private ColumnHeader enabledColumn;
    private ColumnHeader modifiedColumn;
    private ToolStrip toolStrip;
    private ToolStripButton createButton;
    private ToolStripButton editButton;
    private ToolStripButton deleteButton;
    private ToolStripButton closeButton;
    private ToolStripButton refreshButton;
    private HoverLinkLabel helpLink;

    static S3BrowserForm2()
    {
        // Runs once per process, before the first instance is built or any static member is used.
        BootstrapHelper.Initialize();
    }

    public S3BrowserForm2(string initialId) : base(new Size(900, 700))
    {
        selectedId = initialId;
        // Must come before anything that touches Browser, because the Browser getter sizes itself
        // from entryList, splitContainer and toolStrip, and HookEvents is the first caller of that
        // getter.
        InitializeComponent();
        RestoreSizeAndPosition();
        HookEvents();
        // The handle comes first, so the first request's completion is posted to this thread.
        CreateHandle();
        // The search only gets queued here. BuildContextMenus must still run before the first
        // selection change, because OnEntrySelectionChanged writes the Enabled state of the menu
        // items it creates.
        RefreshEntries();
        entryList.SmallImageList = KindImages;
        BuildContextMenus();
    }

    /// <summary>
    /// Built on first use, so no pool exists until something is queued. Its start, idle and
    /// form-closing hooks are attached exactly once, together with the pool.
    /// </summary>
    private WorkerPool Workers
    {
        get
        {
            if (workers == null)
            {
                workers = new WorkerPool(1);
                workers.ItemStarted += OnTaskStarted;
                workers.Idle += OnWorkersIdle;
                // Registered only when the pool is created, so StopWorkersOnClosing never sees a
                // null workers field.
                FormClosing += StopWorkersOnClosing;
            }
            return workers;
        }
    }

    private void OnTaskStarted(AsyncOperation operation)
    {
        if (InvokeRequired)
        {
            // Pool events may arrive on a worker thread. The handler re-posts itself with the same
            // argument to the form's thread and returns, so the code below only ever runs on the
            // UI thread.
            BeginInvoke(new WorkerPool.TaskCallback(OnTaskStarted), new[] { (object)operation });
            return;
        }
        // Subscribing to Completed lets the status bar show the operation's final status text as
        // well as its starting one.
        operation.Completed += OnTaskProgress;
        SetStatus(operation.Status);
        // The toolbar stays disabled until OnWorkersIdle re-enables it, so the user cannot queue
        // conflicting commands mid-run.
        SetBusy(true);
    }

    private void OnTaskProgress(AsyncOperation operation)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new AsyncOperation.OperationHandler(OnTaskProgress), new[] { (object)operation });
            return;
        }
        SetStatus(operation.Status);
    }

    private void OnWorkersIdle()
    {
        if (InvokeRequired)
        {
            BeginInvoke(new WorkerPool.IdleCallback(OnWorkersIdle));
            return;
        }
        SetBusy(false);
    }

    public ScriptableBrowser Browser
    {
        get
        {
            if (browser == null)
            {
                browser = new ScriptableBrowser();
                browser.AllowWebBrowserDrop = false;
                browser.IsWebBrowserContextMenuEnabled = false;
                browser.WebBrowserShortcutsEnabled = false;
                browser.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                browser.Location = new Point(4, 4);
                browser.Width = entryList.Width;
                // The browser fills Panel2 above the docked toolbar with a 4-pixel margin on each
                // side. For example, a Panel2 height of 309 gives 309 - 4*2 - 42 = 259.
                browser.Height = splitContainer.Panel2.Height - browser.Top * 2 - toolStrip.Height;
                browser.TabIndex = 0;
                browser.Url = new Uri(StringTable.a(54792), UriKind.RelativeOrAbsolute);
                splitContainer.Panel2.Controls.Add(browser);
            }
            return browser;
        }
    }

    private string KindZeroIconData
    {
        // Encoded once and cached. ShowDetail hands these Base64 PNG strings to page elements
        // through SetElementValue.
        get { return kindZeroIconData ?? (kindZeroIconData = System.Convert.ToBase64String(BitmapEncoder.ToBytes(Resources.Image30, ImageFormat.Png))); }
    }

    private string KindOneIconData
    {
        get { return kindOneIconData ?? (kindOneIconData = System.Convert.ToBase64String(BitmapEncoder.ToBytes(Resources.Image71, ImageFormat.Png))); }
    }

    private string EnabledIconData
    {
        get { return enabledIconData ?? (enabledIconData = System.Convert.ToBase64String(BitmapEncoder.ToBytes(Resources.Image113, ImageFormat.Png))); }
    }

    private string DisabledIconData
    {
        get { return disabledIconData ?? (disabledIconData = System.Convert.ToBase64String(BitmapEncoder.ToBytes(Resources.Image144, ImageFormat.Png))); }
    }

    private static ImageList KindImages
    {
        get
        {
            return kindImages ?? (kindImages = new ImageList
            {
                Images = { Resources.Image30, Resources.Image71 }
            });
        }
    }

    private void RefreshEntries()
    {
        // The list is cleared and the detail page reset as soon as the search is queued; the new
        // rows appear only when OnEntriesLoaded runs.
        var task = new SearchTask();
        task.Completed += OnEntriesLoaded;
        Workers.Enqueue(task);
        entryList.Items.Clear();
        ResetDetailsView();
    }

    private void OnEntriesLoaded(AsyncOperation operation)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new AsyncOperation.OperationHandler(OnEntriesLoaded), new[] { (object)operation });
            return;
        }
        // The value 7 in State marks a successful operation here; any other value is reported in the
        // status bar, and the list stays empty.
        if (7 != operation.State)
        {
            ErrorReporter.ShowErrorReportWithStatus(operation, statusLabel);
            return;
        }
        // A returned error code and message are shown on the page but do not stop the list from
        // being filled; both must be non-empty for the notice to appear.
        if (!string.IsNullOrEmpty(operation.ErrorCode) && !string.IsNullOrEmpty(operation.ErrorMessage))
        {
            Browser.SetElementText(StringTable.a(54844), operation.ErrorCode + StringTable.a(54876) + operation.ErrorMessage);
            try
            {
                HtmlElement notice = Browser.Document.GetElementById(StringTable.a(54844));
                if (notice != null)
                {
                    notice.Style = StringTable.a(54873);
                }
            }
            catch
            {
            }
            // This particular ErrorCode value disables every list-changing button and shows an extra
            // page element, so the window becomes read-only for the session.
            if (StringTable.a(54862) == operation.ErrorCode)
            {
                createButton.Enabled = false;
                editButton.Enabled = false;
                deleteButton.Enabled = false;
                refreshButton.Enabled = false;
                Browser.SetElementVisible(StringTable.a(54908), true);
            }
        }
        var results = (operation as SearchTask).Results;
        // Stored as a new list, so later edits to entries (for example from ShowDetail) do not
        // change the search task's own Results collection.
        entries = new List<CacheItem2>(results);
        foreach (var entry in results)
        {
            AddEntry(entry);
        }
        // AddEntry already reselects the row whose label equals selectedId. The first row is
        // chosen only when nothing matched, and either selection then triggers a detail load
        // through the selection handler.
        if (entryList.Items.Count > 0 && entryList.SelectedItems.Count == 0)
        {
            entryList.Items[0].Selected = true;
        }
    }

    private void LoadSelectedDetail()
    {
        // Called only from the selection handler under HasSingleSelection, so SelectedEntry refers
        // to exactly one row here.
        var task = new ItemDetailTask(SelectedEntry);
        task.Completed += OnDetailLoaded;
        Workers.Enqueue(task);
        ResetDetailsView();
    }

    private void OnDetailLoaded(AsyncOperation operation)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new AsyncOperation.OperationHandler(OnDetailLoaded), new[] { (object)operation });
            return;
        }
        if (7 != operation.State)
        {
            ErrorReporter.ShowErrorReportWithStatus(operation, statusLabel);
            return;
        }
        ShowDetail((operation as ItemDetailTask).Detail);
    }

    private void SaveDetail(ItemDetail detail)
    {
        var task = new ProfileUpdateCommand(detail);
        task.Completed += OnDetailSaved;
        Workers.Enqueue(task);
        // The page is reset while the save is pending. On success the saved data comes back and is
        // re-rendered by OnDetailSaved.
        ResetDetailsView();
    }

    private void OnDetailSaved(AsyncOperation operation)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new AsyncOperation.OperationHandler(OnDetailSaved), new[] { (object)operation });
            return;
        }
        if (7 != operation.State)
        {
            ErrorReporter.ShowErrorReportWithStatus(operation, statusLabel);
            return;
        }
        ShowDetail((operation as ProfileUpdateCommand).Data);
    }

    private void DeleteEntry(CacheItem2 entry)
    {
        // Queues one delete per entry and does not refresh. DeleteSelected schedules a single
        // refresh for the whole batch through OnBatchFinished.
        var task = new ResourceFetchCommand(entry);
        task.Completed += OnEntryDeleted;
        Workers.Enqueue(task);
    }

    private void OnEntryDeleted(AsyncOperation operation)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new AsyncOperation.OperationHandler(OnEntryDeleted), new[] { (object)operation });
            return;
        }
        // Success needs no UI work here because the list is rebuilt once the pool goes idle.
        if (7 != operation.State)
        {
            ErrorReporter.ShowErrorReportWithStatus(operation, statusLabel);
        }
    }

    private void SetEntriesEnabled(CacheItem2[] items, bool enabled)
    {
        // Entries already in the requested state are skipped. For example, enabling A (enabled)
        // and B (disabled) fetches only B, whose Visible flag OnToggleDetailLoaded then flips from
        // false to true.
        foreach (var entry in items)
        {
            if (entry.IsEnabled == enabled)
            {
                continue;
            }
            var task = new ItemDetailTask(entry);
            task.Completed += OnToggleDetailLoaded;
            Workers.Enqueue(task);
        }
        // Subscribed once per call, even when every entry was skipped; the handler removes itself
        // on first use.
        Workers.Idle += OnBatchFinished;
    }

    /// <summary>
    /// Runs on a worker thread with no marshalling, because it touches no controls and only
    /// enqueues the follow-up save. A failed fetch or a missing Detail queues no save.
    /// </summary>
    private void OnToggleDetailLoaded(AsyncOperation operation)
    {
        ItemDetail detail = (operation as ItemDetailTask).Detail;
        if (7 != operation.State || detail == null)
        {
            return;
        }
        detail.f.Visible = !detail.f.Visible;
        var update = new ProfileUpdateCommand(detail);
        Workers.Enqueue(update);
    }

    private void OnBatchFinished()
    {
        // Removed before marshalling, so one subscription causes at most one refresh; the second
        // removal after the re-post finds nothing to remove.
        Workers.Idle -= OnBatchFinished;
        if (InvokeRequired)
        {
            BeginInvoke(new WorkerPool.IdleCallback(OnBatchFinished));
            return;
        }
        // Goes through the refresh button so the list is rebuilt by the same path as a user click.
        refreshButton.PerformClick();
    }

    private void DeleteSelected()
    {
        // The confirmation uses the plural format with the count when more than one row is
        // selected, or the singular format with the label otherwise. For example, three rows
        // format the number 3.
        string format = SelectedEntries.Length > 1 ? StringTable.a(54946) : StringTable.a(54890);
        string message = string.Format(format, SelectedEntries.Length > 1 ? (object)SelectedEntries.Length : SelectedEntry.Label);
        if (DialogResult.Yes != MessageBox.Show(message, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
        {
            return;
        }
        // Enabled entries and entries whose b flag is set are refused with a warning each; only
        // the remaining ones are queued for deletion.
        foreach (var entry in SelectedEntries)
        {
            if (entry.IsEnabled)
            {
                MessageBox.Show(string.Format(StringTable.a(55013), entry.Label), Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else if (((BaseEntry)entry).b)
            {
                MessageBox.Show(string.Format(StringTable.a(51513), entry.Label), Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                DeleteEntry(entry);
            }
        }
        // The refresh is scheduled whenever something was selected, even if every entry was
        // refused.
        if (SelectedEntries.Length > 0)
        {
            Workers.Idle += OnBatchFinished;
        }
    }

    private void InvalidateSelected()
    {
        // In trial mode nothing is processed. The user is only offered a help topic, and the
        // method returns whatever they answer.
        if (LicenseActivator.IsTrial)
        {
            DialogResult answer = MessageBox.Show(Resources.Text45 + StringTable.a(37499) + Resources.Text44, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
            if (DialogResult.Yes == answer)
            {
                HelpLauncher.ShowHelpTopic(AppStrings.BuildLink(StringTable.a(51552)));
            }
            return;
        }
        string message = string.Format(SelectedEntries.Length > 1 ? StringTable.a(51625) : StringTable.a(51605), SelectedEntries.Length > 1 ? (object)SelectedEntries.Length : SelectedEntry.Label);
        if (DialogResult.Yes != MessageBox.Show(message, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
        {
            return;
        }
        // Entries whose Content is a TextSetting are passed with their text to
        // AppController.StartRename; every other entry opens a modal ImportDialog, one at a time.
        foreach (var entry in SelectedEntries)
        {
            if (entry.Content is TextSetting)
            {
                AppController.StartRename(entry.Label, (entry.Content as TextSetting).Text);
            }
            else
            {
                new ImportDialog(entry.Label).ShowDialog();
            }
        }
        // The list is reloaded once after all entries are handled.
        RefreshEntries();
    }

    private void HookEvents()
    {
        entryList.SelectedIndexChanged += OnEntrySelectionChanged;
        entryList.DoubleClick += OnEntryDoubleClick;
        entryList.ColumnClick += OnEntryColumnClick;
        createButton.Click += OnCreateClick;
        editButton.Click += OnEditClick;
        deleteButton.Click += OnDeleteClick;
        refreshButton.Click += OnRefreshClick;
        closeButton.Click += OnCloseClick;
        helpLink.Click += OnHelpLinkClick;
        Shown += OnFormShown;
        // This is the first access to Browser, so the browser control is created and its initial
        // URL set here in the constructor.
        Browser.DocumentCompleted += OnDocumentCompleted;
    }

    private void SetStatus(string text)
    {
        statusLabel.Text = text;
    }

    private void SetBusy(bool busy)
    {
        try
        {
            toolStrip.Enabled = !busy;
        }
        catch
        {
        }
    }

    private void ResetDetailsView()
    {
        // Browsers with a Version.Major above 6 get Resources.Text10 and older ones get Text11.
        // Setting DocumentText raises DocumentCompleted, which re-attaches the page's click
        // handlers.
        if (Browser.Version.Major > 6)
        {
            Browser.DocumentText = Resources.Text10;
            return;
        }
        Browser.DocumentText = Resources.Text11;
    }

    /// <summary>
    /// Fills the page elements from the detail. It then updates the selected row and the cached
    /// entry so list colors and the enable/disable menu state match the saved data, and finally
    /// hides the notice and shows the detail section.
    /// </summary>
    private void ShowDetail(ItemDetail detail)
    {
        currentDetail = detail;
        Browser.SetElementText(StringTable.a(51692), detail.a);
        Browser.SetElementText(StringTable.a(51228), detail.f.Visible ? StringTable.a(34607) : StringTable.a(34596));
        Browser.SetElementValue(StringTable.a(51208), detail.f.Visible ? EnabledIconData : DisabledIconData);
        Browser.SetElementText(StringTable.a(51232), ((BaseEntry)detail).a);
        // Only Kind 0 and 1 have icons; any other Kind leaves the icon element as the page
        // template set it.
        if (detail.Kind == 0)
        {
            Browser.SetElementValue(StringTable.a(51280), KindZeroIconData);
        }
        else if (1 == detail.Kind)
        {
            Browser.SetElementValue(StringTable.a(51280), KindOneIconData);
        }
        Browser.SetElementText(StringTable.a(51276), detail.d);
        Browser.SetElementText(StringTable.a(51312), detail.cgp);
        Browser.SetElementText(StringTable.a(51326), DateTime.Parse(detail.b).ToString());
        // This element and the value written just below are shown only for Kind 0.
        Browser.SetElementVisible(StringTable.a(51308), 0 == detail.Kind);
        if (detail.Kind == 0)
        {
            Browser.SetElementText(StringTable.a(51341), detail.c.ToString());
        }
        Browser.SetElementText(StringTable.a(51384), detail.f.Locked ? StringTable.a(53526) : StringTable.a(57132));

        string lines = StringTable.a(33476);
        // Each line is followed by the separator. The result is trimmed and its final character
        // removed, so the trailing separator does not end the text. Null or empty Lines keep the
        // default text.
        if (detail.f.Lines != null && detail.f.Lines.Length > 0)
        {
            lines = "";
            foreach (string line in detail.f.Lines)
            {
                lines = lines + line + StringTable.a(51412);
            }
            lines = lines.Trim();
            lines = lines.Remove(lines.Length - 1, 1);
        }
        Browser.SetElementText(StringTable.a(51409), lines);
        Browser.SetElementText(StringTable.a(51422), string.IsNullOrEmpty(detail.f.Caption) ? StringTable.a(33476) : detail.f.Caption);
        if (detail.f.Details != null)
        {
            Browser.SetElementText(StringTable.a(51402), detail.f.Details.Bucket);
            Browser.SetElementText(StringTable.a(51455), detail.f.Details.Prefix);
        }
        Browser.SetElementText(StringTable.a(51424), detail.f.Details != null ? StringTable.a(34607) : StringTable.a(34596));
        Browser.SetElementVisible(StringTable.a(51432), null != detail.f.Details);
        Browser.SetElementText(StringTable.a(51972), string.IsNullOrEmpty(detail.f.Title) ? StringTable.a(33476) : detail.f.Title);

        if (!string.IsNullOrEmpty(detail.f.Note))
        {
            try
            {
                // Note holds seconds and is shown in the largest whole unit below the next
                // threshold, using integer division. For example, 7200 falls in [3600, 86400) and
                // gives 7200 / 3600 = 2; 90 gives 1 with the minutes format.
                int seconds = int.Parse(detail.f.Note);
                string duration = null;
                if (seconds < 60)
                {
                    duration = string.Format(StringTable.a(51980), seconds);
                }
                else if (seconds < 3600)
                {
                    duration = string.Format(StringTable.a(52018), seconds / 60);
                }
                else if (seconds < 86400)
                {
                    duration = string.Format(StringTable.a(52000), seconds / 3600);
                }
                else
                {
                    duration = string.Format(StringTable.a(52052), seconds / 86400);
                }
                Browser.SetElementText(StringTable.a(52057), duration);
            }
            catch (Exception ex)
            {
                // A Note that int.Parse rejects shows the exception text in the same element
                // instead of a duration.
                Browser.SetElementText(StringTable.a(52057), ex.ToString());
            }
        }
        Browser.SetElementVisible(StringTable.a(52033), !string.IsNullOrEmpty(detail.f.Note));

        Browser.SetElementText(StringTable.a(52083), detail.f.Body.Value);
        if (detail.f.Body is SizedSetting)
        {
            var sized = detail.f.Body as SizedSetting;
            string mode = StringTable.a(52088);
            // Enabled 0 and 1 pick their own texts; any other value keeps the default text and
            // logs a warning.
            switch (sized.Enabled)
            {
                case 0:
                    mode = StringTable.a(55358);
                    break;
                case 1:
                    mode = StringTable.a(52064);
                    break;
                default:
                    Logger.Instance.LogWarning(StringTable.a(52119));
                    break;
            }
            Browser.SetElementText(StringTable.a(52146), mode);
            Browser.SetElementText(StringTable.a(52139), sized.Offset.ToString());
            Browser.SetElementText(StringTable.a(52165), sized.Size.ToString());
        }
        Browser.SetElementVisible(StringTable.a(52212), detail.f.Body is SizedSetting);

        // Sub-items 1 to 7 are written in the same column order AddEntry builds. With several rows
        // selected no row is updated.
        if (HasSingleSelection)
        {
            ListViewItem row = entryList.SelectedItems[0];
            row.SubItems[1].Text = detail.a;
            row.SubItems[2].Text = detail.d;
            row.SubItems[3].Text = detail.f.Title;
            row.SubItems[4].Text = detail.f.Body.Value;
            row.SubItems[5].Text = detail.cgp;
            row.SubItems[6].Text = detail.f.Visible ? StringTable.a(34607) : StringTable.a(34596);
            row.SubItems[7].Text = DateTime.Parse(detail.b).ToString();
            // Color priority: blue when the b flag is set, otherwise normal text when visible and
            // gray when not. AddEntry uses the same rule.
            row.ForeColor = ((BaseEntry)detail).b ? Color.Blue : detail.f.Visible ? SystemColors.WindowText : Color.Gray;
        }

        // Only the first cached entry whose Label equals detail.a is updated, so
        // AllSelectedEnabled and AllSelectedDisabled reflect the new state.
        foreach (var entry in entries)
        {
            if (entry.Label == detail.a)
            {
                entry.IsEnabled = detail.f.Visible;
                entry.cgp = detail.cgp;
                break;
            }
        }
        Browser.SetElementVisible(StringTable.a(54844), false);
        Browser.SetElementVisible(StringTable.a(52193), true);
    }

    private void AddEntry(CacheItem2 entry)
    {
        // Column 0 takes the BaseEntry a value and sub-item 1 the Label. SelectedEntry and
        // SelectedEntries read sub-item 1 back to find the cached entry.
        var row = new ListViewItem(((BaseEntry)entry).a);
        row.SubItems.Add(entry.Label);
        row.SubItems.Add(entry.Title);
        row.SubItems.Add(entry.Description);
        row.SubItems.Add(entry.Content.Value);
        row.SubItems.Add(entry.cgp);
        row.SubItems.Add(entry.IsEnabled ? StringTable.a(34607) : StringTable.a(34596));
        row.SubItems.Add(DateTime.Parse(entry.Id).ToString());
        row.ForeColor = ((BaseEntry)entry).b ? Color.Blue : entry.IsEnabled ? SystemColors.WindowText : Color.Gray;
        // Reselects the previously chosen entry when the list is rebuilt.
        row.Selected = selectedId == entry.Label;
        // Any non-zero Kind uses image index 1, so only Kind 0 gets index 0.
        row.ImageIndex = entry.Kind != 0 ? 1 : 0;
        entryList.Items.Add(row);
    }

    private bool HasSelection
    {
        get { return entryList.SelectedItems != null && entryList.SelectedItems.Count > 0; }
    }

    private bool HasSingleSelection
    {
        get { return entryList.SelectedItems != null && entryList.SelectedItems.Count == 1; }
    }

    /// <summary>
    /// Returns the first cached entry whose Label matches the first selected row, or null when
    /// nothing is selected or no label matches.
    /// </summary>
    private CacheItem2 SelectedEntry
    {
        get
        {
            if (!HasSelection)
            {
                return null;
            }
            var id = entryList.SelectedItems[0].SubItems[1].Text;
            foreach (var item in entries)
            {
                if (id == item.Label)
                {
                    return item;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Rebuilt on every access by scanning all selected rows against all cached entries; a cached
    /// entry with a repeated Label is added once per match.
    /// </summary>
    private CacheItem2[] SelectedEntries
    {
        get
        {
            var selected = new List<CacheItem2>();
            if (!HasSelection)
            {
                return selected.ToArray();
            }
            foreach (ListViewItem item in entryList.SelectedItems)
            {
                string id = item.SubItems[1].Text;
                foreach (CacheItem2 entry in entries)
                {
                    if (id == entry.Label)
                    {
                       selected.Add(entry);
                    }                    
                }
            }
            return selected.ToArray();
        }
    }

    /// <summary>
    /// With no selection the loop never runs and the result is true; callers combine it with
    /// HasSelection.
    /// </summary>
    private bool AllSelectedEnabled
    {
        get
        {
            foreach (var entry in SelectedEntries)
            {
                if (!entry.IsEnabled)
                {
                    return false;
                }
            }
            return true;
        }
    }

    private bool AllSelectedDisabled
    {
        get
        {
            foreach (var entry in SelectedEntries)
            {
                if (entry.IsEnabled)
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// True when no selected entry has Kind 1, including when nothing is selected.
    /// </summary>
    private bool NoSelectedOfKindOne
    {
        get
        {
            foreach (var item in SelectedEntries)
            {
                if (1 == item.Kind)
                {
                    return false;
                }
            }
            return true;
        }
    }

    private void OnInvalidationsClicked(object sender, HtmlElementEventArgs e)
    {
        if (SelectedEntry != null)
        {
            // The dialog is opened for the entry's label and shown modally, blocking this window
            // until it closes.
            new S3BrowserForm(SelectedEntry.Label).ShowDialog();
        }
    }

    private void OnToggleEnabledClicked(object sender, HtmlElementEventArgs e)
    {
        if (currentDetail != null)
        {
            // The flag is flipped on the cached detail object itself before the save is queued.
            currentDetail.f.Visible = !currentDetail.f.Visible;
            SaveDetail(currentDetail);
        }
    }

    private void OnToggleLockedClicked(object sender, HtmlElementEventArgs e)
    {
        if (currentDetail != null)
        {
            currentDetail.f.Locked = !currentDetail.f.Locked;
            SaveDetail(currentDetail);
        }            
    }

    private void OnDetailsSectionClicked(object sender, HtmlElementEventArgs e)
    {
        // The section's text is chosen from whether the element checked as hidden is visible.
        bool shown = Browser.IsElementVisible(StringTable.a(51719));
        bool hidden = Browser.IsElementVisible(StringTable.a(51762));
        Browser.SetElementText(StringTable.a(51432), hidden ? StringTable.a(51797) : StringTable.a(51753));
    }

    private void OnSizedSectionClicked(object sender, HtmlElementEventArgs e)
    {
        bool shown = Browser.IsElementVisible(StringTable.a(51793));
        Browser.IsElementVisible(StringTable.a(51824));
        bool hidden = Browser.IsElementVisible(StringTable.a(51860));
        Browser.SetElementText(StringTable.a(52212), hidden ? StringTable.a(51797) : StringTable.a(51753));
    }

    private void BuildContextMenus()
    {
        // Create and Refresh start enabled; the other items are enabled or disabled by
        // OnEntrySelectionChanged according to the selection.
        createMenuItem = new ToolStripMenuItem(StringTable.a(51849))
        {
            Image = Resources.Image31,
            Enabled = true,
            ShortcutKeys = Keys.N | Keys.Control
        };
        createMenuItem.Click += OnCreateMenuClick;
        editMenuItem = new ToolStripMenuItem(StringTable.a(52534))
        {
            Image = Resources.Image37,
            Enabled = false,
            ShortcutKeys = Keys.E | Keys.Control
        };
        editMenuItem.Click += OnEditMenuClick;
        deleteMenuItem = new ToolStripMenuItem(StringTable.a(52587))
        {
            Image = Resources.Image33,
            Enabled = false,
            ShortcutKeys = Keys.Delete
        };
        deleteMenuItem.Click += OnDeleteMenuClick;
        var firstSeparator = new ToolStripSeparator();
        invalidateMenuItem = new ToolStripMenuItem(StringTable.a(51944))
        {
            Image = Resources.Image40,
            Enabled = false,
            ShortcutKeys = Keys.I | Keys.Control
        };
        invalidateMenuItem.Click += OnInvalidateMenuClick;
        invalidationsMenuItem = new ToolStripMenuItem(StringTable.a(51875))
        {
            Image = Resources.Image42,
            Enabled = false,
            ShortcutKeys = Keys.I | Keys.Shift | Keys.Control
        };
        invalidationsMenuItem.Click += OnInvalidationsMenuClick;
        var secondSeparator = new ToolStripSeparator();
        enableMenuItem = new ToolStripMenuItem(StringTable.a(52553))
        {
            Image = Resources.Image39,
            Enabled = false,
            ShortcutKeys = Keys.Q | Keys.Control
        };
        enableMenuItem.Click += OnEnableMenuClick;
        disableMenuItem = new ToolStripMenuItem(StringTable.a(51919))
        {
            Image = Resources.Image34,
            Enabled = false,
            ShortcutKeys = Keys.W | Keys.Control
        };
        disableMenuItem.Click += OnDisableMenuClick;
        var thirdSeparator = new ToolStripSeparator();
        refreshMenuItem = new ToolStripMenuItem(StringTable.a(51911))
        {
            Image = Resources.Image147,
            Enabled = true,
            ShortcutKeys = Keys.S | Keys.Control
        };
        refreshMenuItem.Click += OnRefreshMenuClick;
        // Separators split the menu into create/edit/delete, the two invalidation commands,
        // enable/disable, and refresh.
        listContextMenu.Items.AddRange(new ToolStripItem[] { createMenuItem, editMenuItem, deleteMenuItem, firstSeparator, invalidateMenuItem, invalidationsMenuItem, secondSeparator, enableMenuItem, disableMenuItem, thirdSeparator, refreshMenuItem });
        entryList.ContextMenuStrip = listContextMenu;
        var copyMenuItem = new ToolStripMenuItem(StringTable.a(52565))
        {
            Image = Resources.Image64,
            Enabled = true,
            ShortcutKeys = Keys.C | Keys.Control
        };
        copyMenuItem.Click += OnCopyMenuClick;
        var browserMenu = new ContextMenuStrip();
        browserMenu.Items.Add(copyMenuItem);
        // The browser gets its own menu with only Copy, in place of the built-in page menu
        // disabled in the Browser getter.
        Browser.ContextMenuStrip = browserMenu;
    }

    private void CopySelection()
    {
        Browser.Document.ExecCommand(StringTable.a(52619), false, null);
    }

    /// <summary>
    /// Every wizard page receives the same ConfigRecord, so values chosen on one page are visible
    /// to the later ones. The dialog result is returned so the caller can refresh on OK.
    /// </summary>
    public static DialogResult ShowSettings()
    {
        var wizard = new WizardForm();
        wizard.IconImage = Resources.Image32;
        wizard.Text = StringTable.a(52662);
        wizard.HelpUrl = AppStrings.Message35;
        var settings = new ConfigRecord(0);
        wizard.SetPages(new WizardPage[]
        {
            new ChoicePage(settings),
            new ServerSelectionForm(ApiContext.recentPaths.ToArray(), ApiContext.EndpointUrl, settings),
            new ExpiryPanel(ApiContext.recentPaths.ToArray(), settings),
            new DurationPanel(settings),
            new ResultDetailsView(settings)
        });
        return wizard.ShowDialog();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S3BrowserForm2));
        this.headerPicture = new PictureBox();
        this.descriptionLabel = new Label();
        this.titleLabel = new Label();
        this.separatorLine = new SunkenBorderControl();
        this.statusStrip = new StatusStrip();
        this.statusLabel = new ToolStripStatusLabel();
        this.splitContainer = new SplitContainer();
        this.entryList = new ListView();
        this.nameColumn = new ColumnHeader();
        this.idColumn = new ColumnHeader();
        this.addressColumn = new ColumnHeader();
        this.titleColumn = new ColumnHeader();
        this.sourceColumn = new ColumnHeader();
        this.statusColumn = new ColumnHeader();
        this.enabledColumn = new ColumnHeader();
        this.modifiedColumn = new ColumnHeader();
        this.listLabel = new Label();
        this.toolStrip = new ToolStrip();
        this.createButton = new ToolStripButton();
        this.editButton = new ToolStripButton();
        this.deleteButton = new ToolStripButton();
        this.closeButton = new ToolStripButton();
        this.refreshButton = new ToolStripButton();
        this.helpLink = new HoverLinkLabel();
        ((System.ComponentModel.ISupportInitialize)(this.headerPicture)).BeginInit();
        this.statusStrip.SuspendLayout();
        this.splitContainer.Panel1.SuspendLayout();
        this.splitContainer.Panel2.SuspendLayout();
        this.splitContainer.SuspendLayout();
        this.toolStrip.SuspendLayout();
        this.SuspendLayout();
        // 
        // headerPicture
        // 
        this.headerPicture.Image = (Image)resources.GetObject(StringTable.a(52757));
        this.headerPicture.Location = new Point(16, 15);
        this.headerPicture.Margin = new Padding(4);
        this.headerPicture.Name = StringTable.a(55111);
        this.headerPicture.Size = new Size(48, 48);
        this.headerPicture.SizeMode = PictureBoxSizeMode.AutoSize;
        this.headerPicture.TabIndex = 0;
        this.headerPicture.TabStop = false;
        // 
        // descriptionLabel
        // 
        this.descriptionLabel.AutoSize = true;
        this.descriptionLabel.Location = new Point(79, 47);
        this.descriptionLabel.Margin = new Padding(4, 0, 4, 0);
        this.descriptionLabel.Name = StringTable.a(55160);
        this.descriptionLabel.Size = new Size(400, 16);
        this.descriptionLabel.TabIndex = 4;
        this.descriptionLabel.Text = StringTable.a(53167);
        // 
        // titleLabel
        // 
        this.titleLabel.AutoSize = true;
        this.titleLabel.Font = new Font(StringTable.a(43007), 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
        this.titleLabel.Location = new Point(79, 15);
        this.titleLabel.Margin = new Padding(4, 0, 4, 0);
        this.titleLabel.Name = StringTable.a(53944);
        this.titleLabel.Size = new Size(148, 16);
        this.titleLabel.TabIndex = 14;
        this.titleLabel.Text = StringTable.a(53170);
        // 
        // separatorLine
        // 
        this.separatorLine.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.separatorLine.Location = new Point(16, 81);
        this.separatorLine.Name = StringTable.a(53958);
        this.separatorLine.Size = new Size(834, 2);
        this.separatorLine.TabIndex = 35;
        this.separatorLine.TabStop = false;
        // 
        // statusStrip
        // 
        this.statusStrip.Items.AddRange(new ToolStripItem[] {
        this.statusLabel});
        this.statusStrip.Location = new Point(0, 681);
        this.statusStrip.Name = StringTable.a(54222);
        this.statusStrip.Size = new Size(863, 22);
        this.statusStrip.TabIndex = 42;
        this.statusStrip.Text = StringTable.a(54222);
        // 
        // statusLabel
        // 
        this.statusLabel.Name = StringTable.a(53890);
        this.statusLabel.Size = new Size(848, 17);
        this.statusLabel.Spring = true;
        this.statusLabel.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // splitContainer
        // 
        this.splitContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.splitContainer.Location = new Point(16, 89);
        this.splitContainer.Name = StringTable.a(55112);
        this.splitContainer.Orientation = Orientation.Horizontal;
        this.splitContainer.Panel1.Controls.Add(this.entryList);
        this.splitContainer.Panel1.Controls.Add(this.listLabel);
        this.splitContainer.Panel2.Controls.Add(this.toolStrip);
        this.splitContainer.Size = new Size(835, 589);
        this.splitContainer.SplitterDistance = 276;
        this.splitContainer.TabIndex = 45;
        // 
        // entryList
        // 
        this.entryList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.entryList.Columns.AddRange(new ColumnHeader[] {
        this.nameColumn,
        this.idColumn,
        this.addressColumn,
        this.titleColumn,
        this.sourceColumn,
        this.statusColumn,
        this.enabledColumn,
        this.modifiedColumn});
        this.entryList.FullRowSelect = true;
        this.entryList.GridLines = true;
        this.entryList.HideSelection = false;
        this.entryList.Location = new Point(4, 40);
        this.entryList.Name = StringTable.a(52363);
        this.entryList.ShowItemToolTips = true;
        this.entryList.Size = new Size(828, 233);
        this.entryList.TabIndex = 54;
        this.entryList.UseCompatibleStateImageBehavior = false;
        this.entryList.View = View.Details;
        // 
        // nameColumn
        // 
        this.nameColumn.Name = StringTable.a(52388);
        this.nameColumn.Text = StringTable.a(42115);
        this.nameColumn.Width = 120;
        // 
        // idColumn
        // 
        this.idColumn.Name = StringTable.a(54488);
        this.idColumn.Text = StringTable.a(39482);
        this.idColumn.Width = 100;
        // 
        // addressColumn
        // 
        this.addressColumn.Name = StringTable.a(52438);
        this.addressColumn.Text = StringTable.a(52420);
        this.addressColumn.Width = 100;
        // 
        // titleColumn
        // 
        this.titleColumn.Name = StringTable.a(52424);
        this.titleColumn.Text = StringTable.a(53282);
        this.titleColumn.Width = 100;
        // 
        // sourceColumn
        // 
        this.sourceColumn.Name = StringTable.a(52477);
        this.sourceColumn.Text = StringTable.a(53618);
        this.sourceColumn.Width = 100;
        // 
        // statusColumn
        // 
        this.statusColumn.Name = StringTable.a(54470);
        this.statusColumn.Text = StringTable.a(54472);
        this.statusColumn.Width = 100;
        // 
        // enabledColumn
        // 
        this.enabledColumn.Name = StringTable.a(53069);
        this.enabledColumn.Text = StringTable.a(53108);
        this.enabledColumn.Width = 100;
        // 
        // modifiedColumn
        // 
        this.modifiedColumn.Name = StringTable.a(53106);
        this.modifiedColumn.Text = StringTable.a(53090);
        this.modifiedColumn.Width = 100;
        // 
        // listLabel
        // 
        this.listLabel.AutoSize = true;
        this.listLabel.Location = new Point(2, 10);
        this.listLabel.Margin = new Padding(4, 0, 4, 0);
        this.listLabel.Name = StringTable.a(55241);
        this.listLabel.Size = new Size(152, 16);
        this.listLabel.TabIndex = 53;
        this.listLabel.Text = StringTable.a(52696);
        // 
        // toolStrip
        // 
        this.toolStrip.AutoSize = false;
        this.toolStrip.Dock = DockStyle.Bottom;
        this.toolStrip.Font = new Font(StringTable.a(52722), 9.75F);
        this.toolStrip.ImageScalingSize = new Size(32, 32);
        this.toolStrip.Items.AddRange(new ToolStripItem[] {
        this.createButton,
        this.editButton,
        this.deleteButton,
        this.closeButton,
        this.refreshButton});
        this.toolStrip.Location = new Point(0, 267);
        this.toolStrip.Margin = new Padding(5);
        this.toolStrip.Name = StringTable.a(53136);
        this.toolStrip.Size = new Size(835, 42);
        this.toolStrip.TabIndex = 47;
        // 
        // createButton
        // 
        this.createButton.Image = Resources.Image6;
        this.createButton.ImageScaling = ToolStripItemImageScaling.None;
        this.createButton.ImageTransparentColor = Color.Magenta;
        this.createButton.Name = StringTable.a(52293);
        this.createButton.Padding = new Padding(5, 0, 5, 0);
        this.createButton.Size = new Size(131, 39);
        this.createButton.Text = StringTable.a(52336);
        this.createButton.ToolTipText = StringTable.a(52323);
        // 
        // editButton
        // 
        this.editButton.Image = Resources.Image85;
        this.editButton.ImageScaling = ToolStripItemImageScaling.None;
        this.editButton.ImageTransparentColor = Color.Magenta;
        this.editButton.Name = StringTable.a(52455);
        this.editButton.Padding = new Padding(5, 0, 5, 0);
        this.editButton.Size = new Size(127, 39);
        this.editButton.Text = StringTable.a(53021);
        this.editButton.ToolTipText = StringTable.a(53007);
        // 
        // deleteButton
        // 
        this.deleteButton.Image = Resources.Image76;
        this.deleteButton.ImageScaling = ToolStripItemImageScaling.None;
        this.deleteButton.ImageTransparentColor = Color.Magenta;
        this.deleteButton.Name = StringTable.a(53077);
        this.deleteButton.Padding = new Padding(5, 0, 5, 0);
        this.deleteButton.Size = new Size(142, 39);
        this.deleteButton.Text = StringTable.a(52225);
        this.deleteButton.ToolTipText = StringTable.a(52285);
        // 
        // closeButton
        // 
        this.closeButton.Alignment = ToolStripItemAlignment.Right;
        this.closeButton.Image = Resources.Image138;
        this.closeButton.ImageScaling = ToolStripItemImageScaling.None;
        this.closeButton.ImageTransparentColor = Color.Magenta;
        this.closeButton.Name = StringTable.a(54173);
        this.closeButton.Padding = new Padding(10, 0, 10, 0);
        this.closeButton.Size = new Size(79, 39);
        this.closeButton.Text = StringTable.a(55129);
        this.closeButton.ToolTipText = StringTable.a(52731);
        // 
        // refreshButton
        // 
        this.refreshButton.Alignment = ToolStripItemAlignment.Right;
        this.refreshButton.Image = Resources.Image147;
        this.refreshButton.ImageScaling = ToolStripItemImageScaling.None;
        this.refreshButton.ImageTransparentColor = Color.Magenta;
        this.refreshButton.Name = StringTable.a(52242);
        this.refreshButton.Padding = new Padding(10, 0, 10, 0);
        this.refreshButton.Size = new Size(92, 39);
        this.refreshButton.Text = StringTable.a(51911);
        // 
        // helpLink
        // 
        this.helpLink.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.helpLink.AutoSize = true;
        this.helpLink.Location = new Point(777, 9);
        this.helpLink.Name = StringTable.a(54206);
        this.helpLink.RightToLeft = RightToLeft.No;
        this.helpLink.Size = new Size(73, 16);
        this.helpLink.TabIndex = 47;
        this.helpLink.TabStop = true;
        this.helpLink.Text = StringTable.a(54552);
        // 
        // S3BrowserForm2
        // 
        this.AutoScaleDimensions = new SizeF(8F, 16F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(863, 703);
        this.Controls.Add(this.helpLink);
        this.Controls.Add(this.splitContainer);
        this.Controls.Add(this.statusStrip);
        this.Controls.Add(this.separatorLine);
        this.Controls.Add(this.titleLabel);
        this.Controls.Add(this.descriptionLabel);
        this.Controls.Add(this.headerPicture);
        this.Font = new Font(StringTable.a(43007), 9.75F);
        this.Margin = new Padding(4);
        this.Name = StringTable.a(53132);
        this.StartPosition = FormStartPosition.Manual;
        this.Text = StringTable.a(53170);
        ((System.ComponentModel.ISupportInitialize)(this.headerPicture)).EndInit();
        this.statusStrip.ResumeLayout(false);
        this.statusStrip.PerformLayout();
        this.splitContainer.Panel1.ResumeLayout(false);
        this.splitContainer.Panel1.PerformLayout();
        this.splitContainer.Panel2.ResumeLayout(false);
        this.splitContainer.ResumeLayout(false);
        this.toolStrip.ResumeLayout(false);
        this.toolStrip.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    private void StopWorkersOnClosing(object sender, FormClosingEventArgs e)
    {
        // Stops queued and running work when the window closes, so no callback posts to a closing
        // form.
        workers.StopAll();
    }

    private void OnEntrySelectionChanged(object sender, EventArgs e)
    {
        // Only a single selection loads a detail. With several rows selected the page keeps
        // whatever it showed before.
        if (HasSingleSelection)
        {
            selectedId = SelectedEntry.Label;
            LoadSelectedDetail();
        }
        editButton.Enabled = HasSingleSelection;
        editMenuItem.Enabled = HasSingleSelection;
        // The invalidations command needs exactly one selected row of Kind 0.
        invalidationsMenuItem.Enabled = HasSingleSelection && 0 == SelectedEntry.Kind;
        invalidateMenuItem.Enabled = HasSelection && NoSelectedOfKindOne;
        deleteButton.Enabled = HasSelection;
        deleteMenuItem.Enabled = HasSelection;
        // Enable is offered when at least one selected entry is disabled, and Disable when at
        // least one is enabled; a mixed selection enables both.
        enableMenuItem.Enabled = HasSelection && !AllSelectedEnabled;
        disableMenuItem.Enabled = HasSelection && !AllSelectedDisabled;
    }

    private void OnEntryDoubleClick(object sender, EventArgs e)
    {
        editButton.PerformClick();
    }

    private void OnEntryColumnClick(object sender, ColumnClickEventArgs e)
    {
        if (entryList.ListViewItemSorter == null)
        {
            // One sorter is created on the first header click and reused after that, with only its
            // column updated.
            entryList.ListViewItemSorter = new ListViewColumnSorter();
        }
        var sorter = entryList.ListViewItemSorter as ListViewColumnSorter;
        sorter.SortColumn = e.Column;
        entryList.Sort();
        ListViewSortHelper.SetSortOrder(entryList, sorter.SortColumn, sorter.CurrentSortOrder);
    }

    private void OnCreateClick(object sender, EventArgs e)
    {
        // A new entry appears only after the list is reloaded, which is done only when the wizard
        // ends with OK.
        if (DialogResult.OK == ShowSettings())
        {
            refreshButton.PerformClick();
        }
    }

    private void OnEditClick(object sender, EventArgs e)
    {
        // Reached only through the edit button, which the selection handler enables only for a
        // single selection, so SelectedEntry is normally set.
        new EntryEditorForm(SelectedEntry).ShowDialog();
    }

    private void OnDeleteClick(object sender, EventArgs e)
    {
        DeleteSelected();
    }

    private void OnRefreshClick(object sender, EventArgs e)
    {
        RefreshEntries();
    }

    private void OnCloseClick(object sender, EventArgs e)
    {
        Close();
    }

    private static void OnHelpLinkClick(object sender, EventArgs e)
    {
        HelpLauncher.ShowHelpTopic(AppStrings.Message33);
    }

    private void OnFormShown(object sender, EventArgs e)
    {
        ResetDetailsView();
    }

    private void OnDocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
    {
        // Runs after every page load, because each DocumentText change gives new elements.
        // Handlers are removed and re-added so an element never gets a second subscription. Each
        // step returns early when its element is missing, leaving the later elements unwired.
        var invalidationsElement = Browser.Document.GetElementById(StringTable.a(52740));
        if (null == invalidationsElement)
        {
            return;
        }
        invalidationsElement.Click -= OnInvalidationsClicked;
        invalidationsElement.Click += OnInvalidationsClicked;

        var enabledElement = Browser.Document.GetElementById(StringTable.a(51228));
        if (null == enabledElement)
        {
            return;
        }
        enabledElement.Click -= OnToggleEnabledClicked;
        enabledElement.Click += OnToggleEnabledClicked;

        var lockedElement = Browser.Document.GetElementById(StringTable.a(51384));
        if (null == lockedElement)
        {
            return;
        }
        lockedElement.Click -= OnToggleLockedClicked;
        lockedElement.Click += OnToggleLockedClicked;

        var detailsElement = Browser.Document.GetElementById(StringTable.a(51432));
        if (null == detailsElement)
        {
            return;
        }
        detailsElement.Click -= OnDetailsSectionClicked;
        detailsElement.Click += OnDetailsSectionClicked;

        var sizedElement = Browser.Document.GetElementById(StringTable.a(52212));
        if (null == sizedElement)
        {
            return;
        }
        sizedElement.Click -= OnSizedSectionClicked;
        sizedElement.Click += OnSizedSectionClicked;
    }

    private void OnCreateMenuClick(object sender, EventArgs e)
    {
        createButton.PerformClick();
    }

    private void OnEditMenuClick(object sender, EventArgs e)
    {
        editButton.PerformClick();
    }

    private void OnDeleteMenuClick(object sender, EventArgs e)
    {
        deleteButton.PerformClick();
    }

    private void OnInvalidateMenuClick(object sender, EventArgs e)
    {
        InvalidateSelected();
    }

    private void OnInvalidationsMenuClick(object sender, EventArgs e)
    {
        // Passes nulls because OnInvalidationsClicked reads only the current selection, not its
        // arguments.
        OnInvalidationsClicked(null, null);
    }

    private void OnEnableMenuClick(object sender, EventArgs e)
    {
        // Uses the selection as it is when the menu is clicked; entries already enabled are
        // skipped inside SetEntriesEnabled.
        SetEntriesEnabled(SelectedEntries, true);
    }

    private void OnDisableMenuClick(object sender, EventArgs e)
    {
        SetEntriesEnabled(SelectedEntries, false);
    }

    private void OnRefreshMenuClick(object sender, EventArgs e)
    {
        refreshButton.PerformClick();
    }

    private void OnCopyMenuClick(object sender, EventArgs e)
    {
        CopySelection();
    }
}
