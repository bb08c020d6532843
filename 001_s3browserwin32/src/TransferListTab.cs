/*
 * Builds a tab page that shows transfer tasks in a detail-view list, with a bottom tool strip
 * holding filter buttons, the Start/Pause/Clear All buttons and a status label. The constructor
 * creates the list view before handing it to Flusher.Initialize, then subscribes to Flusher's
 * ListUpdated and ListCleared events. Their handlers move onto the UI thread and rebuild button
 * captions, the tab title and the status label from Flusher's counters. The filter buttons act as
 * one exclusive group through SetTasks, which checks one button, may ask for confirmation on very
 * large lists, and passes the chosen index to Flusher.SetFilter. Clicking a column header sorts
 * the list with a ColumnSorter2 that is created the first time it is needed.
 */
using System;
using System.Windows.Forms;

public class TransferListTab : TabPage
{
    /// <summary>
    /// Base tab caption. OnTaskFinished appends the total task count to it, so 12 tasks give "Tasks
    /// (12)".
    /// </summary>
    private static readonly string WINDOW_TITLE = "Tasks";

    private readonly ToolStrip m_toolStrip = new ToolStrip();
    private readonly ToolStripButton m_runningTasksButton = new ToolStripButton();
    private readonly ToolStripButton m_queuedTasksButton = new ToolStripButton();
    private readonly ToolStripButton m_failedTasksButton = new ToolStripButton();
    private readonly ToolStripButton m_completedTasksButton = new ToolStripButton();
    private readonly ToolStripButton m_alltasksButton = new ToolStripButton();
    private readonly ToolStripButton m_startButton = new ToolStripButton();
    private readonly ToolStripButton m_pauseButton = new ToolStripButton();
    private readonly ToolStripButton m_clearButton = new ToolStripButton();
    private readonly ToolStripLabel m_totalSpeedLabel = new ToolStripLabel();

    /// <summary>
    /// Not readonly because it is created in AddControls instead of at declaration. It stays null
    /// until then, which is why AddHandlers must run after AddControls.
    /// </summary>
    private BufferedListView m_uploadView;

    /// <summary>
    /// Base captions for the filter buttons. OnTaskFinished resets each button to its constant
    /// before appending a count, so counts never pile up across updates.
    /// </summary>
    private static readonly string ALL_TASKS = "All";
    private static readonly string RUNNING_TASKS = "Running";
    private static readonly string QUEUED_TASKS = "Queued";
    private static readonly string FAILED_TASKS = "Failed";
    private static readonly string COMPLETED_TASKS = "Completed";


    /// <summary>
    /// Write-only. Assigning it just forwards the value to Flusher.AutoRefresh, and this class
    /// keeps no copy to read back.
    /// </summary>
    public bool DetailedLogging
    {
        set
        {
            Flusher.AutoRefresh = value;
        }
    }

    /// <summary>
    /// The call order matters: AddControls creates m_uploadView and adds it before the tool strip,
    /// which the docking below relies on. AddHandlers passes that view to Flusher, so it must come
    /// last.
    /// </summary>
    public TransferListTab()
    {
        Text = WINDOW_TITLE;
        Initialize();
        AddControls();
        InitializeToolStrip();
        AddHandlers();
    }

    /// <summary>
    /// Gives Flusher the list view and routes its two change events to the handlers below. Both
    /// handlers check InvokeRequired before touching any control.
    /// </summary>
    private void AddHandlers()
    {
        Flusher.Initialize(m_uploadView);
        Flusher.ListUpdated += OnTaskFinished;
        Flusher.ListCleared += OnTasksCompleted;
    }

    private void InitializeToolStrip()
    {
        m_toolStrip.Font = new System.Drawing.Font("Courier New", 9.75f);
        m_toolStrip.Padding = new System.Windows.Forms.Padding(0, 2, 0, 0);
        // ImageScalingSize only affects items that scale their images. Every button here sets
        // ImageScaling to None, so icons are drawn at their resource size.
        m_toolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
        m_toolStrip.Dock = DockStyle.Bottom;

        m_alltasksButton.Text = ALL_TASKS;
        // Starts checked to match the unfiltered state that SetTasks(0) sets, since no SetTasks
        // call is made at construction.
        m_alltasksButton.Checked = true;
        m_alltasksButton.Image = s3browser_win32.Properties.Resources.Image141;
        m_alltasksButton.ImageScaling = ToolStripItemImageScaling.None;
        m_alltasksButton.Padding = new System.Windows.Forms.Padding(4);
        m_alltasksButton.Margin = new System.Windows.Forms.Padding(0, 1, 3, 1);
        m_alltasksButton.Click += OnAllTasksButton;
        m_toolStrip.Items.Add(m_alltasksButton);

        m_runningTasksButton.Text = RUNNING_TASKS;
        m_runningTasksButton.Image = s3browser_win32.Properties.Resources.Image190;
        m_runningTasksButton.ImageScaling = ToolStripItemImageScaling.None;
        m_runningTasksButton.Padding = new System.Windows.Forms.Padding(4);
        m_runningTasksButton.Margin = new System.Windows.Forms.Padding(1, 1, 3, 1);
        m_runningTasksButton.Click += OnRunningTasksButton;
        m_toolStrip.Items.Add(m_runningTasksButton);

        m_queuedTasksButton.Text = QUEUED_TASKS;
        m_queuedTasksButton.Image = s3browser_win32.Properties.Resources.Image164;
        m_queuedTasksButton.ImageScaling = ToolStripItemImageScaling.None;
        m_queuedTasksButton.Padding = new System.Windows.Forms.Padding(4);
        m_queuedTasksButton.Margin = new System.Windows.Forms.Padding(1, 1, 3, 1);
        m_queuedTasksButton.Click += OnQueuedTasksButton;
        m_toolStrip.Items.Add(m_queuedTasksButton);

        m_failedTasksButton.Text = FAILED_TASKS;
        m_failedTasksButton.Image = s3browser_win32.Properties.Resources.Image142;
        m_failedTasksButton.ImageScaling = ToolStripItemImageScaling.None;
        m_failedTasksButton.Padding = new System.Windows.Forms.Padding(4);
        m_failedTasksButton.Margin = new System.Windows.Forms.Padding(1, 1, 3, 1);
        m_failedTasksButton.Click += OnFailedTasksButton;
        m_toolStrip.Items.Add(m_failedTasksButton);

        m_completedTasksButton.Text = COMPLETED_TASKS;
        m_completedTasksButton.Image = s3browser_win32.Properties.Resources.Image169;
        m_completedTasksButton.ImageScaling = ToolStripItemImageScaling.None;
        m_completedTasksButton.Padding = new System.Windows.Forms.Padding(4);
        m_completedTasksButton.Margin = new System.Windows.Forms.Padding(1, 1, 3, 1);
        m_completedTasksButton.Click += OnCompletedTasksButton;
        m_toolStrip.Items.Add(m_completedTasksButton);

        // Separates the five filter buttons from the status label that follows.
        m_toolStrip.Items.Add(new ToolStripSeparator());

        m_totalSpeedLabel.Font = new System.Drawing.Font("Courier New", 8.25f);
        m_totalSpeedLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        // The label's text comes only from UpdateTotalSpeed. Passing null leaves the label blank.
        m_totalSpeedLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

        m_toolStrip.Items.Add(m_totalSpeedLabel);

        m_clearButton.Text = "Clear All";
        // Right-aligned ToolStrip items are placed from the right edge in the order they are
        // added. Clear All is added first, so it sits rightmost, and the strip reads Start All,
        // Pause All, Clear All from left to right.
        m_clearButton.Alignment = ToolStripItemAlignment.Right;
        m_clearButton.Image = s3browser_win32.Properties.Resources.Image28;
        m_clearButton.ImageScaling = ToolStripItemImageScaling.None;
        m_clearButton.Padding = new System.Windows.Forms.Padding(4);
        m_clearButton.Margin = new System.Windows.Forms.Padding(1, 1, 3, 1);
        m_clearButton.Click += OnClearButton;
        m_toolStrip.Items.Add(m_clearButton);

        m_pauseButton.Text = "Pause All";
        m_pauseButton.Alignment = ToolStripItemAlignment.Right;
        m_pauseButton.Image = s3browser_win32.Properties.Resources.Image140;
        m_pauseButton.ImageScaling = ToolStripItemImageScaling.None;
        m_pauseButton.Padding = new System.Windows.Forms.Padding(4);
        m_pauseButton.Margin = new System.Windows.Forms.Padding(1, 1, 3, 1);
        // The Pause All button is wired to OnStopButton, which calls Flusher.SuspendAllTasks.
        m_pauseButton.Click += OnStopButton;
        m_toolStrip.Items.Add(m_pauseButton);

        m_startButton.Text = "Start All";
        m_startButton.Alignment = ToolStripItemAlignment.Right;
        m_startButton.Image = s3browser_win32.Properties.Resources.Image143;
        m_startButton.ImageScaling = ToolStripItemImageScaling.None;
        m_startButton.Padding = new System.Windows.Forms.Padding(4);
        m_startButton.Margin = new System.Windows.Forms.Padding(1, 1, 3, 1);
        m_startButton.Click += OnStartButton;
        m_toolStrip.Items.Add(m_startButton);

        m_toolStrip.GripStyle = ToolStripGripStyle.Hidden;
        // The strip is added after the Fill-docked list view. WinForms docks controls from the
        // back of the collection forward, so the strip claims the bottom first and the view fills
        // the rest.
        Controls.Add(m_toolStrip);
    }

    /// <summary>
    /// Padding of 3 keeps both docked children inset from the tab edge.
    /// </summary>
    private void Initialize()
    {
        AutoScroll = true;

        Padding = new System.Windows.Forms.Padding(3);
    }

    /// <summary>
    /// Handles Flusher.ListUpdated by rebuilding every caption and the status line from Flusher's
    /// current counters. It does not use any values passed with the event.
    /// </summary>
    private void OnTaskFinished()
    {
        if (InvokeRequired)
        {
            // BeginInvoke queues the same method on the UI thread and returns at once. The queued
            // call sees InvokeRequired as false and does the real work.
            BeginInvoke(new Flusher.ChangedHandler(OnTaskFinished));
            return;
        }

        // Each caption restarts from its base text and gets a count in parentheses only when that
        // counter is positive. With a count of 3 it reads "All (3)", and with zero it reads plain
        // "All".
        m_alltasksButton.Text = ALL_TASKS;
        if (Flusher.CompletedCount > 0)
        {
            m_alltasksButton.Text += " (" + Flusher.CompletedCount + ")";
        }

        m_runningTasksButton.Text = RUNNING_TASKS;
        if (Flusher.QueuedCount > 0)
        {
            m_runningTasksButton.Text += " (" + Flusher.QueuedCount + ")";
        }

        m_queuedTasksButton.Text = QUEUED_TASKS;
        if (Flusher.FailedCount > 0)
        {
            m_queuedTasksButton.Text += " (" + Flusher.FailedCount + ")";
        }

        m_failedTasksButton.Text = FAILED_TASKS;
        if (Flusher.CancelledCount > 0)
        {
            m_failedTasksButton.Text += " (" + Flusher.CancelledCount + ")";
        }

        m_completedTasksButton.Text = COMPLETED_TASKS;
        if (Flusher.TotalCount > 0)
        {
            m_completedTasksButton.Text += " (" + Flusher.TotalCount + ")";
        }

        // With TotalCount 12 the title becomes "Tasks (12)". With zero it goes back to "Tasks".
        var newText = WINDOW_TITLE;
        if (Flusher.TotalCount > 0)
        {
            newText += " (" + Flusher.TotalCount + ")";

        }

        // Assigns only when the text really changed, so frequent updates do not keep resetting the
        // tab caption.
        if (Text != newText)
        {
            Text = newText;
        }
        // The status line is shown only when there are tasks and ReceivedBytes is positive.
        // Otherwise the label is blanked.
        if (Flusher.TotalCount > 0 && Flusher.ReceivedBytes > 0)
        {
            // Received minus sent bytes: 5,000,000 received and 2,000,000 sent leave 3,000,000.
            var remainedSize = Flusher.ReceivedBytes - Flusher.SentBytes;
            // The second value shown is Flusher.RemainingBytes. The time is remainedSize divided
            // by it, so 3,000,000 / 1,000,000 gives TimeSpan "00:00:03". When the divisor is zero
            // or less it prints "-", which avoids dividing by zero.
            var speedInfo = string.Format("Remaining size: {0}, speed: {1}/sec, remained time: {2}", ByteSizeFormatter.FormatByteSize(remainedSize, false), ByteSizeFormatter.FormatByteSize(Flusher.RemainingBytes, false), Flusher.RemainingBytes > 0 ? TimeSpan.FromSeconds(remainedSize / Flusher.RemainingBytes).ToString() : "-");
            UpdateTotalSpeed(speedInfo);
        }
        else
        {
            UpdateTotalSpeed(null);
        }

        // Tints the Failed button pink while CancelledCount is positive, unless that filter is
        // already selected.
        if (Flusher.CancelledCount > 0)
        {

            if (!m_failedTasksButton.Checked)
            {
                m_failedTasksButton.BackColor = System.Drawing.Color.FromArgb(255, 196, 196);
                // Returning here skips the reset below, so the tint stays.
                return;
            }
        }

        // Reached when the count is zero or the button is checked, which restores the normal
        // background.
        m_failedTasksButton.BackColor = System.Drawing.SystemColors.Control;
    }

    /// <summary>
    /// Handles Flusher.ListCleared, and SetTasks also calls it directly after switching back to
    /// All. It only blanks the status label.
    /// </summary>
    private void OnTasksCompleted()
    {
        if (InvokeRequired)
        {
            BeginInvoke(new Flusher.ChangedHandler(OnTasksCompleted));
            return;
        }

        UpdateTotalSpeed(null);
    }

    private void AddControls()
    {
        m_uploadView = new BufferedListView();

        // Placeholders that are replaced by the new ColumnHeader objects below.
        var column9 = default(ColumnHeader);
        var column10 = default(ColumnHeader);
        var column11 = default(ColumnHeader);
        var column12 = default(ColumnHeader);
        var column13 = default(ColumnHeader);
        var column8 = default(ColumnHeader);

        m_uploadView.Dock = DockStyle.Fill;
        m_uploadView.FullRowSelect = true;
        m_uploadView.GridLines = true;
        m_uploadView.HideSelection = false;
        m_uploadView.ShowItemToolTips = true;
        m_uploadView.SmallImageList = new ImageList();
        m_uploadView.SmallImageList.TransparentColor = System.Drawing.Color.Transparent;
        // ImageList indexes follow the order of adding, 0 to 10, so any item ImageIndex on this
        // view refers to this sequence. Inserting or reordering images shifts which icon a row
        // shows.
        m_uploadView.SmallImageList.Images.Add((System.Drawing.Image)s3browser_win32.Properties.Resources.Image82);
        m_uploadView.SmallImageList.Images.Add((System.Drawing.Image)s3browser_win32.Properties.Resources.Image83);
        m_uploadView.SmallImageList.Images.Add((System.Drawing.Image)s3browser_win32.Properties.Resources.Image174);
        m_uploadView.SmallImageList.Images.Add((System.Drawing.Image)s3browser_win32.Properties.Resources.Image175);
        m_uploadView.SmallImageList.Images.Add((System.Drawing.Image)s3browser_win32.Properties.Resources.Image98);
        m_uploadView.SmallImageList.Images.Add((System.Drawing.Image)s3browser_win32.Properties.Resources.Image101);
        m_uploadView.SmallImageList.Images.Add((System.Drawing.Image)s3browser_win32.Properties.Resources.Image76);
        m_uploadView.SmallImageList.Images.Add((System.Drawing.Image)s3browser_win32.Properties.Resources.Image166);
        m_uploadView.SmallImageList.Images.Add((System.Drawing.Image)s3browser_win32.Properties.Resources.Image167);
        m_uploadView.SmallImageList.Images.Add((System.Drawing.Image)s3browser_win32.Properties.Resources.Image141);
        m_uploadView.SmallImageList.Images.Add((System.Drawing.Image)s3browser_win32.Properties.Resources.Image142);
        // Required for ImageList icons to render correctly in Details view with current visual
        // styles.
        m_uploadView.UseCompatibleStateImageBehavior = false;
        m_uploadView.View = View.Details;
        m_uploadView.AutoArrange = false;
        // With Sorting off, the ListView never reorders items by itself. Order changes only
        // through the column-click handler.
        m_uploadView.Sorting = SortOrder.None;

        column9 = new ColumnHeader();
        column9.Name = "columnHeaderLocal";
        column9.Text = "Local File Path";
        column9.Width = 456;
        column10 = new ColumnHeader();
        column10.Name = "columnHeaderSize";
        column10.Text = "Size";
        column10.Width = 86;
        column11 = new ColumnHeader();
        column11.Name = "columnHeaderProgress";
        column11.Text = "Progress";
        column11.TextAlign = HorizontalAlignment.Center;
        column11.Width = 51;
        column12 = new ColumnHeader();
        column12.Name = "columnHeaderBucket";
        column12.Text = "Destination";
        column12.Width = 116;
        column13 = new ColumnHeader();
        column13.Name = "columnHeaderMessage";
        column13.Text = "Message";
        column13.Width = 117;
        column8 = new ColumnHeader();
        column8.Name = "columnHeaderTime";
        column8.Text = "Spent Time";
        column8.TextAlign = HorizontalAlignment.Center;
        column8.Width = 53;

        // Column indexes follow this array, not the variable names: 0 Local File Path, 1 Size, 2
        // Progress, 3 Destination, 4 Message, 5 Spent Time. ColumnClickEventArgs.Column uses these
        // same indexes.
        m_uploadView.Columns.AddRange(new ColumnHeader[] { column9, column10, column11, column12, column13, column8 });

        m_uploadView.ColumnClick += m_uploadView_ColumnClick;
        Controls.Add(m_uploadView);
    }

    /// <summary>
    /// Selects filter 0 (All), 1 (Running), 2 (Queued), 3 (Failed) or 4 (Completed). It checks only
    /// the matching button, then hands the index to Flusher.SetFilter.
    /// </summary>
    private void SetTasks(int taskType)
    {
        // Shown immediately. It is replaced only when OnTaskFinished or OnTasksCompleted next
        // runs.
        UpdateTotalSpeed("Loading...");

        // Stays 0 for All and for unknown indexes, so the large-list prompt below can only fire
        // for filters 1 to 4.
        var taskCount = 0;
        switch (taskType)
        {
            case 0:
                m_alltasksButton.Checked = true;
                m_runningTasksButton.Checked = false;
                m_queuedTasksButton.Checked = false;
                m_failedTasksButton.Checked = false;
                m_completedTasksButton.Checked = false;
                break;
            case 1:
                m_alltasksButton.Checked = false;
                m_runningTasksButton.Checked = true;
                m_queuedTasksButton.Checked = false;
                m_failedTasksButton.Checked = false;
                m_completedTasksButton.Checked = false;
                taskCount = Flusher.QueuedCount;
                break;
            case 2:
                m_alltasksButton.Checked = false;
                m_runningTasksButton.Checked = false;
                m_queuedTasksButton.Checked = true;
                m_failedTasksButton.Checked = false;
                m_completedTasksButton.Checked = false;
                taskCount = Flusher.FailedCount;
                break;
            case 3:
                m_alltasksButton.Checked = false;
                m_runningTasksButton.Checked = false;
                m_queuedTasksButton.Checked = false;
                m_failedTasksButton.Checked = true;
                m_completedTasksButton.Checked = false;
                taskCount = Flusher.CancelledCount;
                break;
            case 4:
                m_alltasksButton.Checked = false;
                m_runningTasksButton.Checked = false;
                m_queuedTasksButton.Checked = false;
                m_failedTasksButton.Checked = false;
                m_completedTasksButton.Checked = true;
                taskCount = Flusher.TotalCount;
                break;
            // An unknown index is logged, and every button keeps its checked state. The index
            // still reaches SetFilter.
            default:
                Logger.Instance.LogWarning("Unknown TaskType");
                break;
        }

        // Only lists above 100000 tasks, with Tracking enabled, show the YesNoDialog. Any other
        // answer than No falls through to SetFilter.
        if (taskCount > 100000)
        {
            if (AppSettings.Instance.Tracking.BoolValue)
            {
                var dialog = new YesNoDialog();
                if (System.Windows.Forms.DialogResult.No == dialog.ShowDialog())
                {
                    AppSettings.Instance.Tracking.BoolValue = dialog.RememberChoice == false;
                    // Recursing with 0 cannot loop, because case 0 leaves taskCount at 0 and skips
                    // this block. The return also keeps the rejected filter from reaching
                    // SetFilter.
                    SetTasks(0);
                    OnTasksCompleted();
                    return;
                }
            }
        }

        Flusher.SetFilter(taskType);
    }

    private void UpdateTotalSpeed(string info)
    {
        m_totalSpeedLabel.Text = info;
    }

    /// <summary>
    /// Sorts by the clicked column. The first click installs a ColumnSorter2, and every later click
    /// reuses that same instance.
    /// </summary>
    void m_uploadView_ColumnClick(object o, ColumnClickEventArgs e)
    {
        var beforeSort = m_uploadView.ListViewItemSorter;
        if (beforeSort == null)
        {
            // Created only when no sorter is set, so state kept inside the sorter between clicks
            // survives.
            m_uploadView.ListViewItemSorter = new ColumnSorter2();
        }

        var icomparer = m_uploadView.ListViewItemSorter as ColumnSorter2;
        // e.Column is the header index from the AddControls order. For example, clicking Size sets
        // 1.
        icomparer.SortColumn = e.Column;
        m_uploadView.Sort();
        // Passes the sorter's column and its CurrentSortOrder after sorting, so the helper
        // receives the order that was just applied.
        ListViewSortHelper.SetSortOrder(m_uploadView, icomparer.SortColumn, icomparer.CurrentSortOrder);
    }

    /// <summary>
    /// The five filter handlers differ only in the index they pass to SetTasks, which must match
    /// that method's cases.
    /// </summary>
    private void OnRunningTasksButton(object o, EventArgs e)
    {
        SetTasks(1);
    }

    private void OnQueuedTasksButton(object o, EventArgs e)
    {
        SetTasks(2);
    }

    private void OnFailedTasksButton(object o, EventArgs e)
    {
        SetTasks(3);
    }

    private void OnCompletedTasksButton(object o, EventArgs e)
    {
        SetTasks(4);
    }

    private void OnAllTasksButton(object o, EventArgs e)
    {
        SetTasks(0);
    }

    /// <summary>
    /// The three bulk handlers are static because they call static Flusher members and touch
    /// nothing in this tab.
    /// </summary>
    private static void OnClearButton(object o, EventArgs e)
    {
        Flusher.CancelAllTasks();
    }

    private static void OnStopButton(object o, EventArgs e)
    {
        Flusher.SuspendAllTasks();
    }

    private static void OnStartButton(object o, EventArgs e)
    {
        Flusher.StartAllTasks();
    }

}
