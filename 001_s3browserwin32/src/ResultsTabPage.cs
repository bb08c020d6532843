using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Text;
using System;

/// <summary>
/// Control for viewing Log.
/// </summary>
public class ResultsTabPage : TabPage
{
    /// <summary>
    /// ListView component for describing infomation of Log.
    /// </summary>
    private BufferedListView listView;
    /// <summary>
    /// The image index of entries with level 0 or 1.
    /// </summary>
    private static int DEBUG_ImageKey, 
    /// <summary>
    /// The image index of entries with level 2.
    /// </summary>
    BLUE_ImageKey, 
    /// <summary>
    /// The image index of entries with level 3.
    /// </summary>
    RED_ImageKey;

    /// <summary>
    /// Log list
    /// </summary>
    private List<Logger.LogEntry> queue;

    /// <summary>
    /// When set, the list does not scroll to the newest entry.
    /// </summary>
    private bool scrollLocked;

    /// <summary>
    /// ContextMenu control for ListView.
    /// </summary>
    private ContextMenuStrip ctxMenu;

    /// <summary>
    /// ToolStripMenuItem for mnuEmptyLog.
    /// </summary>
    private ToolStripMenuItem mnuEmptyLog,
    /// <summary>
    /// ToolStripMenuItem for mnuCopyAllLogText.
    /// </summary>
    mnuCopyAllLogText,
    /// <summary>
    /// ToolStripMenuItem for mnuCopySelectedLogText.
    /// </summary>
    mnuCopySelectedLogText,
    /// <summary>
    /// ToolStripMenuItem for mnuSaveLogAs.
    /// </summary>
    mnuSaveLogAs,
    /// <summary>
    /// ToolStripMenuItem for mnuSelectAll.
    /// </summary>
    mnuSelectAll,
    /// <summary>
    /// ToolStripMenuItem for mnuScrollLock.
    /// </summary>
    mnuScrollLock,
    /// <summary>
    /// ToolStripMenuItem for mnuOpenLogFile.
    /// </summary>
    mnuOpenLogFile;

    /// <summary>
    /// Default constructor.
    /// </summary>
    public ResultsTabPage()
    {
        // The timer moves queued entries into the list every 500 ms, so logging from any thread
        // never touches the control directly.
        System.Windows.Forms.Timer timer;
        queue = new List<Logger.LogEntry>();
        ctxMenu = new ContextMenuStrip();

        Text = StringTable.Get(19863);

        Padding = new Padding(3);
        AutoScroll = true;

        InitializeComponents();

        // Entries from the logger only land in the queue; the timer is what displays them.
        Logger.Instance.EntriesLogged += new Logger.LogEntriesHandler(AddEntries);

        timer = new System.Windows.Forms.Timer();
        timer.Interval = 500;
        timer.Enabled = true;
        timer.Tick += new EventHandler(timer_Tick);
    }

    /// <summary>
    /// Initialize ListView and ContextMenuStrip.
    /// </summary>
    private void InitializeComponents()
    {
        InitializeListView();
        InitializeControlMenu();
    }

    /// <summary>
    /// Initialzie ListView header and create instance and bind of ListView.
    /// </summary>
    private void InitializeListView()
    {
        listView = new BufferedListView();

        listView.Dock = DockStyle.Fill;
        listView.GridLines = true;
        listView.HideSelection = false;
        listView.ShowItemToolTips = true;
        listView.UseCompatibleStateImageBehavior = false;
        listView.View = System.Windows.Forms.View.Details;
        listView.AutoArrange = false;
        listView.Sorting = SortOrder.None;
        listView.HeaderStyle = ColumnHeaderStyle.None;

        listView.Columns.Add(new ColumnHeader());

        listView.SmallImageList = new ImageList();
        listView.SmallImageList.ImageSize = new System.Drawing.Size(16, 16);
        listView.SmallImageList.ColorDepth = ColorDepth.Depth8Bit;
        listView.SmallImageList.TransparentColor = Color.Transparent;

        // Each key is the image count read just before its Add, so the keys are 0, 1 and 2 in this
        // order. Reordering these lines changes which icon each level gets.
        DEBUG_ImageKey = listView.SmallImageList.Images.Count;
        listView.SmallImageList.Images.Add(s3browser_win32.Properties.Resources.Image121);
        BLUE_ImageKey = listView.SmallImageList.Images.Count;
        listView.SmallImageList.Images.Add(s3browser_win32.Properties.Resources.Image192);
        RED_ImageKey = listView.SmallImageList.Images.Count;
        listView.SmallImageList.Images.Add(s3browser_win32.Properties.Resources.Image86);

        //----------------------------------------
        listView.SizeChanged += new EventHandler(listView_SizeChanged);

        Controls.Add(listView);
    }

    /// <summary>
    /// Handling SizeChanged.
    /// </summary>
    /// <param name="sender">Instance of object that occurs event.</param>
    /// <param name="e">EventArgs.</param>
    void listView_SizeChanged(object sender, EventArgs e)
    { 
        // The single header-less column fills the width minus two scroll bar widths, which leaves
        // room for a vertical scroll bar.
        listView.Columns[0].Width = 
            listView.Width - 
            SystemInformation.VerticalScrollBarWidth * 2;
    }

    /// <summary>
    /// Initialize ContextMenuStrip.
    /// </summary>
    void InitializeControlMenu()
    { 
        ToolStripSeparator sep1, sep2, sep3, sep4;

        //-------------------------------
        // Main Menu
        //-------------------------------
        mnuEmptyLog = new ToolStripMenuItem(StringTable.Get(19870));
        mnuEmptyLog.Image = s3browser_win32.Properties.Resources.Image173;
        // These items start disabled; ctxMenu_Opened sets them from the list contents every time
        // the menu opens.
        mnuEmptyLog.Enabled = false;
        mnuEmptyLog.Click += new EventHandler(mnuEmptyLog_Click);
        mnuEmptyLog.ShortcutKeys = Keys.L | Keys.Control;

        sep1 = new ToolStripSeparator();

        mnuCopyAllLogText = new ToolStripMenuItem(StringTable.Get(19934));
        mnuCopyAllLogText.Image = s3browser_win32.Properties.Resources.Image64;
        mnuCopyAllLogText.Enabled = false;
        mnuCopyAllLogText.Click += new EventHandler(mnuCopyAllLogText_Click);
        mnuCopyAllLogText.ShortcutKeys = Keys.C | Keys.Shift | Keys.Control;

        mnuCopySelectedLogText = new ToolStripMenuItem(StringTable.Get(19854));
        mnuCopySelectedLogText.Image = s3browser_win32.Properties.Resources.Image64;
        mnuCopySelectedLogText.Enabled = false;
        mnuCopySelectedLogText.Click += new EventHandler(mnuCopySelectedLogText_Click);
        mnuCopySelectedLogText.ShortcutKeys = Keys.C | Keys.Control;

        sep2 = new ToolStripSeparator();

        mnuSaveLogAs = new ToolStripMenuItem(StringTable.Get(19903));
        mnuSaveLogAs.Image = s3browser_win32.Properties.Resources.Image156;
        mnuSaveLogAs.Enabled = false;
        mnuSaveLogAs.Click += new EventHandler(mnuSaveLogAs_Click);
        mnuSaveLogAs.ShortcutKeys = Keys.S | Keys.Control;

        mnuSelectAll = new ToolStripMenuItem(StringTable.Get(19912));
        mnuSelectAll.Image = s3browser_win32.Properties.Resources.Image160;
        mnuSelectAll.Enabled = false;
        mnuSelectAll.Click += new EventHandler(mnuSelectAll_Click);
        mnuSelectAll.ShortcutKeys = Keys.A | Keys.Control;

        sep3 = new ToolStripSeparator();

        mnuScrollLock = new ToolStripMenuItem(StringTable.Get(19940));
        mnuScrollLock.Image = s3browser_win32.Properties.Resources.Image9;
        mnuScrollLock.Enabled = true;
        mnuScrollLock.Click += new EventHandler(mnuScrollLock_Click);
        mnuScrollLock.ShortcutKeys = Keys.E | Keys.Control;

        sep4 = new ToolStripSeparator();

        mnuOpenLogFile = new ToolStripMenuItem(StringTable.Get(19881));
        mnuOpenLogFile.Image = s3browser_win32.Properties.Resources.Image109;
        mnuOpenLogFile.Enabled = true;
        mnuOpenLogFile.Click += new EventHandler(mnuOpenLogFile_Click);
        mnuOpenLogFile.ShortcutKeys = Keys.F | Keys.Control;

        // Clear first, so that running this again does not duplicate the items.
        ctxMenu.Items.Clear();
        ctxMenu.Items.AddRange(new ToolStripItem[] 
	    {
            mnuEmptyLog,
            sep1,
            mnuCopyAllLogText,
            mnuCopySelectedLogText,
            sep2,
            mnuSaveLogAs,
            mnuSelectAll,
            sep3,
            mnuScrollLock,
            sep4,
            mnuOpenLogFile
        });

        // The Opened handler sets each item's Enabled state from the current list every time the
        // menu opens.
        ctxMenu.Opened += new EventHandler(ctxMenu_Opened);
        //---------------------------------
        listView.ContextMenuStrip = ctxMenu;
    }

    /// <summary>
    /// Queues log entries received from the logger.
    /// </summary>
    /// <param name="entries">Log entries.</param>
    void AddEntries(Logger.LogEntry[] entries)
    {
        lock (queue)
        {
            queue.AddRange(entries);
        }
    }

    /// <summary>
    /// Handling for EmptyLog interface.
    /// </summary>
    void EmptyLog()
    {
        // Only the shown items are cleared. Entries still waiting in the queue appear on the next
        // tick.
        listView.Items.Clear();
    }

    /// <summary>
    /// Returns the text of all log lines.
    /// </summary>
    /// <returns>All log text.</returns>
    public string GetAllText()
    {
        // Each item's text becomes one line, in display order, so at most the 1000 kept items are
        // included.
        StringBuilder sb = new StringBuilder();

        foreach (ListViewItem lvi in listView.Items)
            sb.AppendLine(lvi.Text);

        return sb.ToString();
    }

    /// <summary>
    /// Handling for CopyAllLog interface.
    /// </summary>
    void CopyAllLog()
    {
        ClipboardHelper.CopyToClipboard(GetAllText());
    }

    /// <summary>
    /// Handling for CopySelectedLog interface.
    /// </summary>
    void CopySelectedLog()
    {
        StringBuilder sb = new StringBuilder();

        // Selected items are copied in list order, not in the order they were selected.
        foreach (ListViewItem lvi in listView.Items)
            if (lvi.Selected == true)
                sb.AppendLine(lvi.Text);

        ClipboardHelper.CopyToClipboard(sb.ToString());
    }

    /// <summary>
    /// Handling for SaveLogAs interface.
    /// </summary>
    void SaveLogAs()
    {
        SaveFileDialog f = new SaveFileDialog();
        f.Filter = StringTable.Get(19478);

        if (DialogResult.OK == f.ShowDialog())
            File.WriteAllText(f.FileName, this.GetAllText(), Encoding.UTF8);


    }

    /// <summary>
    /// Handling for SelectAll interface.
    /// </summary>
    void SelectAll()
    {
        lock (listView)
        {
            foreach (ListViewItem lvi in listView.Items)
                lvi.Selected = true;
        }
    }

    /// <summary>
    /// Toggles scrolling to the newest entry.
    /// </summary>
    void ToggleScrollLock()
    {
        // The menu check mark mirrors the flag, so the two always agree.
        scrollLocked = !scrollLocked;
        mnuScrollLock.Checked = scrollLocked;
    }

    /// <summary>
    /// Opens the log file.
    /// </summary>
    static void OpenLogFile()
    {
        Logger.OpenLogFile();
    }

    /// <summary>
    /// Handling for timer Tick event.
    /// </summary>
    /// <param name="sender">Instance of object that occurs event.</param>
    /// <param name="e">EventArgs.</param>
    void timer_Tick(object sender, EventArgs e)
    {
        // The timer can still tick after the list view is disposed, so it stops here before
        // touching it.
        if (listView == null || listView.IsDisposed) return;

        List<ListViewItem> lvis = new List<ListViewItem>();
        // The logger's event can arrive on another thread while the tick runs on the UI thread.
        // The queue is drained under the lock, and the list view is updated only after the lock is
        // released.
        lock (queue)
        {
            // Returning inside the lock still releases it, and BeginUpdate is never reached, so no
            // EndUpdate is owed.
            if (queue.Count < 1) return;

            foreach (Logger.LogEntry q in queue)
            {
                int p;
                p = DEBUG_ImageKey;
                // Levels 0 and 1 share the debug icon. Any other level keeps the debug icon and
                // also logs a warning, which reaches this queue on a later tick.
                switch (q.Level)
                {
                    case 0:
                        p = DEBUG_ImageKey;
                        break;

                    case 1:
                        p = DEBUG_ImageKey;
                        break;

                    case 2:
                        p = BLUE_ImageKey;
                        break;

                    case 3:
                        p = RED_ImageKey;
                        break;

                    default:
                        Logger.Instance.LogWarning(StringTable.Get(19493));
                        break;

                }


                lvis.Add(new ListViewItem(Logger.FormatEntry(q), p));
            }
            queue.Clear();
        }

        // BeginUpdate and EndUpdate wrap the add, trim and scroll, so they repaint once per tick.
        listView.BeginUpdate();

        if (lvis.Count > 0)
            listView.Items.AddRange(lvis.ToArray());

        // Only the newest 1000 items are kept, and the oldest are dropped from the top. For
        // example, 990 shown plus 25 new gives 1015, so the first 15 are removed.
        while (listView.Items.Count > 1000)
            listView.Items.RemoveAt(0);

        // Errors from EnsureVisible are swallowed so that EndUpdate below still runs.
        try
        {
            if (listView.Items.Count > 0)
                if (scrollLocked == false)
                    listView.EnsureVisible(listView.Items.Count - 1);
        }
        catch { }

        listView.EndUpdate();
    }

    /// <summary>
    /// Deletate for ToolStripMenuItem ClickEvent.
    /// </summary>
    /// <param name="sender">Instance of object that occurs event.</param>
    /// <param name="e">EventArgs.</param>
    void mnuEmptyLog_Click(object sender, EventArgs e)
    {
        EmptyLog();
    }

    /// <summary>
    /// Deletate for ToolStripMenuItem ClickEvent.
    /// </summary>
    /// <param name="sender">Instance of object that occurs event.</param>
    /// <param name="e">EventArgs.</param>
    void mnuCopyAllLogText_Click(object sender, EventArgs e)
    {
        CopyAllLog();

    }

    /// <summary>
    /// Deletate for ToolStripMenuItem ClickEvent.
    /// </summary>
    /// <param name="sender">Instance of object that occurs event.</param>
    /// <param name="e">EventArgs.</param>
    void mnuCopySelectedLogText_Click(object sender, EventArgs e)
    {
        CopySelectedLog();
    }

    /// <summary>
    /// Deletate for ToolStripMenuItem ClickEvent.
    /// </summary>
    /// <param name="sender">Instance of object that occurs event.</param>
    /// <param name="e">EventArgs.</param>
    void mnuSaveLogAs_Click(object sender, EventArgs e)
    {
        SaveLogAs();
    }

    /// <summary>
    /// Deletate for ToolStripMenuItem ClickEvent.
    /// </summary>
    /// <param name="sender">Instance of object that occurs event.</param>
    /// <param name="e">EventArgs.</param>
    void mnuSelectAll_Click(object sender, EventArgs e)
    {
        SelectAll();
    }

    /// <summary>
    /// Deletate for ToolStripMenuItem ClickEvent.
    /// </summary>
    /// <param name="sender">Instance of object that occurs event.</param>
    /// <param name="e">EventArgs.</param>
    void mnuScrollLock_Click(object sender, EventArgs e)
    {
        ToggleScrollLock();
    }

    /// <summary>
    /// Deletate for ToolStripMenuItem ClickEvent.
    /// </summary>
    /// <param name="sender">Instance of object that occurs event.</param>
    /// <param name="e">EventArgs.</param>
    static void mnuOpenLogFile_Click(object sender, EventArgs e)
    {
        OpenLogFile();
    }

    /// <summary>
    /// Handling for ContextMenuStrip Opened event.
    /// </summary>
    /// <param name="sender">Instance of object that occurs event.</param>
    /// <param name="e">EventArgs.</param>
    void ctxMenu_Opened(object sender, EventArgs e)
    {
        bool canmenu = listView.Items.Count > 0;
        // Copy Selected needs both a non-empty list and a selection. The other items need only a
        // non-empty list.
        bool canselect = listView.SelectedItems != null && listView.SelectedItems.Count > 0;

        mnuEmptyLog.Enabled = canmenu;
        mnuCopyAllLogText.Enabled = canmenu;
        mnuCopySelectedLogText.Enabled = canmenu ? canselect : false;
        mnuSaveLogAs.Enabled = canmenu;
        mnuSelectAll.Enabled = canmenu;
    }
}
