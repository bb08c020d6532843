using s3browser_win32.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Tab page that shows log entries as they arrive. Entries are buffered from any thread and moved
/// into the list view by a UI timer, and the view keeps only the newest 1000 lines.
/// </summary>
public class ResultsTabPage : TabPage
{
    #region Variables
    private FileListView m_listView = null;
    /// <summary>
    /// Image indexes are static but set by every instance in InitialListView. They stay correct
    /// only while each instance adds the same images in the same order.
    /// </summary>
    private static int m_iImageFile = 0;
    private static int m_iImageFolder = 0;
    private static int m_iImageBucket = 0;
    #endregion

    #region Input/Output
    /// <summary>
    /// Pending entries not yet shown. This list is also the lock object shared by AddEntries and
    /// Timer_Tick.
    /// </summary>
    private List<Logger.LogEntry> m_lstLogEntries = new List<Logger.LogEntry>();
    #endregion

    #region Flag
    /// <summary>
    /// True means auto-scroll is stopped. The menu check mark mirrors this flag, so a checked item
    /// means scrolling is off.
    /// </summary>
    private bool m_bFlagStopAutoScroll = false;
    #endregion

    #region Menu
    private ContextMenuStrip m_cmSDetailsControl = new ContextMenuStrip();
    private ToolStripMenuItem m_smClear;
    private ToolStripMenuItem m_smCopy;
    private ToolStripMenuItem m_smCopySelected;
    private ToolStripMenuItem m_smSavetoFile;
    private ToolStripMenuItem m_smSelectAll;
    private ToolStripMenuItem m_smAutoScroll;
    private ToolStripMenuItem m_smOpenLog;
    #endregion

    #region Constructor
    /// <summary>
    /// Constructor of this class.
    /// </summary>
    public ResultsTabPage()
    {
        // Column headers are hidden, so the tab text is the only caption for this page.
        Text = StringTable.Get(18356);
        AutoScroll = true;
        Padding = new Padding(3);

        /// Create List View
        InitListView();

        /// Receive new log entries
        Logger.Instance.EntriesWritten += new Logger.LogEntriesHandler(AddEntries);

        /// Move pending entries to the list view periodically
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        // A Windows Forms timer raises Tick on the UI thread, so Timer_Tick may touch the list
        // view directly. Entries arriving on other threads wait at most about half a second before
        // they are shown.
        timer.Interval = 500;
        timer.Enabled = true;
        timer.Tick += Timer_Tick;
    }
    #endregion

    #region Init ListView
    /// <summary>
    /// Init ListView
    /// </summary>
    private void InitListView()
    {
        /// Init ListView
        InitialListView();

        /// Init context menu of the list view
        InitialContextMenu();
    }

    /// <summary>
    /// Init Stuff for Listview.
    /// </summary>
    private void InitialListView()
    {
        /// Create List View
        m_listView = new FileListView();
        m_listView.View = View.Details;
        m_listView.FullRowSelect = true;
        m_listView.GridLines = true;
        m_listView.Sorting = SortOrder.None;
        m_listView.ShowItemToolTips = true;
        m_listView.Dock = DockStyle.Fill;
        // The single column is sized to the control in M_listView_SizeChanged, so no header is
        // needed.
        m_listView.HeaderStyle = ColumnHeaderStyle.None;
        m_listView.AutoArrange = false;
        m_listView.HideSelection = false;
        m_listView.UseCompatibleStateImageBehavior = false;

        /// Create ImageList
        m_listView.SmallImageList = new ImageList();
        m_listView.SmallImageList.ColorDepth = ColorDepth.Depth8Bit;
        m_listView.SmallImageList.ImageSize = new Size(16, 16);
        m_listView.SmallImageList.TransparentColor = Color.Transparent;

        /// Add images
        m_iImageFile = m_listView.SmallImageList.Images.Count;
        m_listView.SmallImageList.Images.Add(Resources.generic_data);
        m_iImageFolder = m_listView.SmallImageList.Images.Count;
        m_listView.SmallImageList.Images.Add(Resources.SearchFolder);
        m_iImageBucket = m_listView.SmallImageList.Images.Count;
        m_listView.SmallImageList.Images.Add(Resources.S3Bucket);

        /// Add Columns
        m_listView.Columns.Add(new ColumnHeader());

        /// Add List View
        Controls.Add(m_listView);

        /// Resize width for Column
        m_listView.SizeChanged += M_listView_SizeChanged;
    }

    /// <summary>
    /// Init context menu of the list view
    /// </summary>
    private void InitialContextMenu()
    {
        /// Create Clear Item
        m_smClear = new ToolStripMenuItem(StringTable.Get(18371));
        m_smClear.Image = Resources.clear;
        // Items that need list content start disabled. cmSDetailsControl_Opened enables them each
        // time the menu opens.
        m_smClear.Enabled = false;
        m_smClear.ShortcutKeys = Keys.Control | Keys.L;
        m_smClear.Click += MenuItem_Clear;

        /// Create Copy to Clipboard Item
        m_smCopy = new ToolStripMenuItem(StringTable.Get(18401));
        m_smCopy.ShortcutKeys = Keys.Control | Keys.Shift | Keys.C;
        m_smCopy.Image = Resources.copy;
        m_smCopy.Enabled = false;
        m_smCopy.Click += CopyToClipboard;

        /// Create Copy selected items to clipboard item
        m_smCopySelected = new ToolStripMenuItem(StringTable.Get(18423));
        // Ctrl+C copies only the selection, while Ctrl+Shift+C copies every line.
        m_smCopySelected.ShortcutKeys = Keys.Control | Keys.C;
        m_smCopySelected.Image = Resources.copy;
        m_smCopySelected.Enabled = false;
        m_smCopySelected.Click += CopySelectedToClipboard;

        /// Create Save Text
        m_smSavetoFile = new ToolStripMenuItem(StringTable.Get(18387));
        m_smSavetoFile.Image = Resources.SaveHS;
        m_smSavetoFile.Enabled = false;
        m_smSavetoFile.ShortcutKeys = Keys.Control | Keys.S;
        m_smSavetoFile.Click += SaveToFile;

        /// Create selected All
        m_smSelectAll = new ToolStripMenuItem(StringTable.Get(18176));
        m_smSelectAll.Image = Resources.SelectHS;
        m_smSelectAll.Enabled = false;
        m_smSelectAll.ShortcutKeys = Keys.Control | Keys.A;
        m_smSelectAll.Click += SelectAll;

        /// Create an autoscroll
        m_smAutoScroll = new ToolStripMenuItem(StringTable.Get(18213));
        m_smAutoScroll.ShortcutKeys = Keys.Control | Keys.E;
        m_smAutoScroll.Image = Resources.check;
        // Auto-scroll and open-log do not depend on the list content, so they are always enabled
        // and never changed in the Opened handler.
        m_smAutoScroll.Enabled = true;
        m_smAutoScroll.Click += SetAutoScroll;

        /// Create an item that opens the log file.
        m_smOpenLog = new ToolStripMenuItem(StringTable.Get(18196));
        m_smOpenLog.ShortcutKeys = Keys.Control | Keys.F;
        m_smOpenLog.Enabled = true;
        m_smOpenLog.Image = Resources.option;
        m_smOpenLog.Click += MenuItem_OpenLog;

        /// Redefine items.
        m_cmSDetailsControl.Items.Clear();

        /// Add items
        m_cmSDetailsControl.Items.AddRange(new ToolStripItem[] {
            m_smClear,
            new ToolStripSeparator(),
            m_smCopy,
            m_smCopySelected,
            new ToolStripSeparator(),
            m_smSavetoFile,
            m_smSelectAll,
            new ToolStripSeparator(),
            m_smAutoScroll,
            new ToolStripSeparator(),
            m_smOpenLog
        });

        /// Update item states when the menu opens
        m_cmSDetailsControl.Opened += cmSDetailsControl_Opened;

        /// Attach to LIST VIEW.
        m_listView.ContextMenuStrip = m_cmSDetailsControl;
    }

    #region Events Handler
    /// <summary>
    /// Menu Open Log File
    /// </summary>
    private static void MenuItem_OpenLog(object sender, EventArgs e)
    {
        /// Open the log file
        Logger.OpenLogFile();
    }

    /// <summary>
    /// Menu Clear
    /// </summary>
    private void MenuItem_Clear(object sender, EventArgs e)
    {
        ClearAll();
    }

    /// <summary>
    /// Menu Copy
    /// </summary>
    private void CopyToClipboard(object sender, EventArgs e)
    {
        ClipboardHelper.CopyToClipboard(GetAllText());
    }

    /// <summary>
    /// Menu Copy Selected
    /// </summary>
    private void CopySelectedToClipboard(object sender, EventArgs e)
    {
        System.Text.StringBuilder sbSelectedItems = new System.Text.StringBuilder();
        foreach (ListViewItem item in m_listView.Items)
        {
            // The method walks all items and skips unselected ones, so the copied lines keep their
            // list order.
            if (false == item.Selected)
                continue;
            sbSelectedItems.AppendLine(item.Text);
        }

        // With no selection, an empty string is passed.
        ClipboardHelper.CopyToClipboard(sbSelectedItems.ToString());
    }

    /// <summary>
    /// Menu Save text to file.
    /// </summary>
    private void SaveToFile(object sender, EventArgs e)
    {
        SaveFileDialog saveFileDialog = new SaveFileDialog();
        saveFileDialog.Filter = StringTable.Get(18251);
        if (DialogResult.OK == saveFileDialog.ShowDialog())
        {
            // Any existing file is overwritten. Write errors are not caught here.
            System.IO.File.WriteAllText(saveFileDialog.FileName, GetAllText(), System.Text.Encoding.UTF8);
        }
    }

    /// <summary>
    /// Menu Select All Items
    /// </summary>
    private void SelectAll(object sender, EventArgs e)
    {
        // The lock only guards against code that also locks the list view. Menu clicks already run
        // on the UI thread.
        lock (m_listView)
        {
            foreach (ListViewItem item in m_listView.Items)
            {
                item.Selected = true;
            }
        }
    }

    /// <summary>
    /// Menu Set Auto Scroll
    /// </summary>
    private void SetAutoScroll(object sender, EventArgs e)
    {
        m_bFlagStopAutoScroll = !m_bFlagStopAutoScroll;
        // The check mark follows the stop flag, so a checked item means scrolling is off.
        m_smAutoScroll.Checked = m_bFlagStopAutoScroll;
    }

    /// <summary>
    /// Enable the menu items according to the list view content.
    /// </summary>
    private void cmSDetailsControl_Opened(object sender, EventArgs e)
    {
        bool bHasItems = m_listView.Items.Count > 0;
        // The item counts are read when the menu opens, so entries added while it is open do not
        // update the states.
        bool bHasSelection = m_listView.SelectedItems != null ? m_listView.SelectedItems.Count > 0 : false;

        m_smClear.Enabled = bHasItems;
        m_smCopy.Enabled = bHasItems;
        m_smCopySelected.Enabled = bHasItems && bHasSelection;
        m_smSavetoFile.Enabled = bHasItems;
        m_smSelectAll.Enabled = bHasItems;
    }

    /// <summary>
    /// Move the pending log entries to the list view.
    /// </summary>
    private void Timer_Tick(object sender, EventArgs e)
    {
        // The timer is never stopped, so ticks can arrive after the list view is disposed.
        if (m_listView == null || m_listView.IsDisposed) return;

        List<ListViewItem> lstItems = new List<ListViewItem>();
        lock (m_lstLogEntries)
        {
            // Returning inside the lock still releases it. With nothing pending, the view is left
            // untouched, including trimming and scrolling.
            if (m_lstLogEntries.Count < 1) return;

            foreach (Logger.LogEntry entry in m_lstLogEntries)
            {
                int iImage = m_iImageFile;
                // Levels 0 and 1 share the file icon, 2 gets the folder icon and 3 the bucket
                // icon. Any other level logs an error and falls back to the file icon.
                switch (entry.Level)
                {
                    case 0:
                        iImage = m_iImageFile;
                        break;
                    case 1:
                        iImage = m_iImageFile;
                        break;
                    case 2:
                        iImage = m_iImageFolder;
                        break;
                    case 3:
                        iImage = m_iImageBucket;
                        break;
                    default:
                        Logger.Instance.Error(StringTable.Get(18278));
                        break;
                }
                // Items are built inside the lock, and the shared list is cleared in the same
                // lock. An entry added concurrently is therefore shown exactly once.
                lstItems.Add(new ListViewItem(Logger.FormatEntry(entry), iImage));
            }
            m_lstLogEntries.Clear();
        }

        // BeginUpdate suppresses redraw while adding, trimming and scrolling. It must pair with
        // the EndUpdate below.
        m_listView.BeginUpdate();
        if (lstItems.Count > 0)
        {
            m_listView.Items.AddRange(lstItems.ToArray());
        }

        /// Keep at most 1000 lines
        while (m_listView.Items.Count > 1000)
        {
            m_listView.Items.RemoveAt(0);
        }

        // Any exception from EnsureVisible is swallowed so that EndUpdate still runs.
        try
        {
            if (m_listView.Items.Count > 0 && !m_bFlagStopAutoScroll)
            {
                m_listView.EnsureVisible(m_listView.Items.Count - 1);
            }
        }
        catch
        {
        }
        m_listView.EndUpdate();
    }

    /// <summary>
    /// Resize width for the list view.
    /// </summary>
    private void M_listView_SizeChanged(object sender, EventArgs e)
    {
        /// Resize column
        m_listView.Columns[0].Width = m_listView.Width - SystemInformation.VerticalScrollBarWidth * 2;
    }
    #endregion
    #endregion

    #region Interface
    /// <summary>
    /// Add log entries waiting to be shown
    /// </summary>
    /// <param name="a_entries">New log entries</param>
    private void AddEntries(Logger.LogEntry[] a_entries)
    {
        lock (m_lstLogEntries)
        {
            // Entries are appended in arrival order, and a null array would throw here.
            m_lstLogEntries.AddRange(a_entries);
        }
    }

    /// <summary>
    /// Clear all data for list view.
    /// </summary>
    private void ClearAll()
    {
        /// Clear Items.
        this.m_listView.Items.Clear();
    }

    /// <summary>
    /// Get All Detais in the List View
    /// </summary>
    public string GetAllText()
    {
        // Each line ends with a newline, and an empty list yields an empty string.
        System.Text.StringBuilder sbText = new System.Text.StringBuilder();
        foreach (ListViewItem item in m_listView.Items)
        {
            sbText.AppendLine(item.Text);
        }
        return sbText.ToString();
    }
    #endregion
}
