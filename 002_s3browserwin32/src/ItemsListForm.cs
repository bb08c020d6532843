/*
 * Lists buckets whose fetched rules produce non-empty text, and lets the user upload cleaned
 * versions of the selected ones. Showing the form or clicking Refresh clears the list and queues a
 * FeedDownloadTask. When that task succeeds, one ResultDownloadTask is queued per returned item,
 * and each successful fetch becomes a coral, preselected row whose Tag holds its ProxyManager.
 * Delete strips empty entries from each selected row's rules and queues an upload, and a
 * successful upload turns that row pale green. Every task handler hops to the UI thread before
 * touching controls.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using System.Windows.Forms;
using s3browser_win32.Properties;

public partial class MainForm4 : BaseTaskForm
{
    public MainForm4(System.Drawing.Size size)
      : base(size)
    {
        InitializeComponent();
        RestoreSizeAndPosition();
        BindToGuiEvents();
        InitGuiControls();
        // Loading starts only once the form is shown, after the setup calls above have run.
        Shown += delegate { RefreshList(); };
    }

    private void RefreshList()
    {
        // Rows are cleared before new tasks are queued, so each refresh rebuilds the list.
        itemsListView.Items.Clear();
        var notification = new FeedDownloadTask();
        notification.Completed += OnChangeNotificationFinished;
        TaskProcessor.Enqueue(notification);
    }

    private void OnChangeNotificationFinished(AsyncOperation task)
    {
        // Completed may fire off the UI thread. Invoke re-enters this method synchronously on the
        // UI thread, where the else branch runs.
        if (InvokeRequired)
        {
            Invoke(new AsyncOperation.OperationHandler(OnChangeNotificationFinished), task);
        }
        else
        {
            switch (task.State)
            {
                // Only state 7 goes on to fetch buckets; every other state is reported through the
                // status label.
                case 7:
                    var notification = task as FeedDownloadTask;
                    {
                        var values = notification.Items;
                        // After the loop, this holds the task queued last; with three items it is
                        // the third. With no items it stays null, so no last-fetch handler is
                        // attached and no empty-list message appears.
                        ResultDownloadTask fetch = null;

                        for (var i = 0; i < values.Length; i++)
                        {
                            fetch = new ResultDownloadTask(values[i].Name, null);
                            fetch.Completed += OnFetchFinished;

                            TaskProcessor.Enqueue(fetch);
                        }

                        if (fetch != null)
                        {
                            // Added after OnFetchFinished on the same task, so that task's row is
                            // queued for adding before the empty-list check runs.
                            fetch.Completed += OnLastFetchFinished;
                        }

                        break;
                    }
                default:
                    ErrorReporter.ShowErrorReportWithStatus(task, statusLabel);
                    break;
            }
        }
    }

    private void OnFetchFinished(AsyncOperation task)
    {
        // BeginInvoke queues the call and returns without waiting, unlike the Invoke used for the
        // feed task.
        if (InvokeRequired)
            BeginInvoke(new AsyncOperation.OperationHandler(OnFetchFinished), new object[]{task});
        else
        {
            switch (task.State)
            {
                case 7:
                    // AddItem may still drop this bucket if its rules render as empty text.
                    var rules = new ProxyManager(((ResultDownloadTask) task).Result);
                    AddItem(task.BucketName, rules);
                    break;
                default:
                    ErrorReporter.ShowErrorReportWithStatus(task, statusLabel);
                    break;
            }
        }
    }

    private void OnLastFetchFinished(AsyncOperation task)
    {
        if (InvokeRequired)
            BeginInvoke(new AsyncOperation.OperationHandler(OnLastFetchFinished), new object[]{task});
        else
        {
            // Reached after the handler chain of the last queued fetch; it warns the user only
            // when no row has been added.
            if (itemsListView.Items.Count < 1)
            {
                System.Windows.Forms.MessageBox.Show
                    (StringTable.a(20481), AppStrings.DetailsText, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
        }
    }

    private void DeleteSelected()
    {
        int count = itemsListView.SelectedItems.Count;

        if (count <= 0)
        {
            return;
        }

        // Each selected row is uploaded as its own task, using the ProxyManager that AddItem
        // stored in Tag.
        foreach (ListViewItem lvi in itemsListView.SelectedItems)
        {
            ProxyManager rules = lvi.Tag as ProxyManager;

            // This changes the object held in Tag before it is turned into settings for upload.
            rules.RemoveEmptyEntries();

            ResultUploadTask upload = new ResultUploadTask(lvi.Text, null, rules.ToSettings());

            upload.Completed += OnUploadFinished;

            TaskProcessor.Enqueue(upload);
        }
    }

    private void OnUploadFinished(AsyncOperation task)
    {
        if (InvokeRequired)
            BeginInvoke(new AsyncOperation.OperationHandler(OnUploadFinished), new object[]{task});
        else
        {
            switch (task.State)
            {
                case 7:
                    // Rows are matched by bucket name in column 0. If a refresh has cleared the
                    // list meanwhile, no row is found, and a warning is logged instead.
                    var lvi = LayoutForm.FindListViewItem(task.BucketName, itemsListView, 0);
                    if (lvi == null)
                    {
                        Logger.Instance.LogWarning(StringTable.a(20550) + task.BucketName);
                        return;
                    }

                    // Deselecting also raises SelectedIndexChanged, so Delete turns off once no
                    // rows are selected.
                    lvi.Selected = false;
                    lvi.BackColor = System.Drawing.Color.PaleGreen;
                    break;
                default:
                    ErrorReporter.ShowErrorReportWithStatus(task, statusLabel);
                    break;
            }
        }
    }

    protected override void InitGuiControls()
    {
        InitContextMenu();
    }

    protected override void BindToGuiEvents()
    {
        itemsListView.SelectedIndexChanged += delegate { deleteButton.Enabled = itemsListView.HasSelected; };
        itemsListView.SizeChanged += delegate
        {
            // 20 pixels are left spare and the rest is split 25/75; a width of 666 gives w = 646
            // and columns of 161 and 484.
            int w = itemsListView.Width - 20;
            itemsListView.Columns[0].Width = (int) (0.25*w);
            itemsListView.Columns[1].Width = (int) (0.75*w);
        };
        refreshButton.Click += delegate { RefreshList(); };
        deleteButton.Click += delegate { DeleteSelected(); };
        closeButton.Click += delegate { Close(); };
        billingInfoLinkLabel.Click += delegate { HelpLauncher.ShowHelpTopic(AppStrings.Message48); };
    }

    protected override void UpdateStatusBar(string text)
    {
        statusLabel.Text = text;
    }

    protected override void EnableGuiControlsAndShowAnimation(bool animate)
    {
        // While busy, the list and Refresh are disabled; Delete and Close keep their state.
        itemsListView.Enabled = !animate;
        refreshButton.Enabled = !animate;
        busyAnimation.Visible = animate;
    }

    private void AddItem(string name, ProxyManager rules)
    {
        string s = rules.ToText();
        // Buckets whose rules give empty text get no row.
        if (string.IsNullOrEmpty(s))
            return;
        var lvi = new ListViewItem(name);
        // New rows start coral and selected, so Delete acts on every listed bucket unless the user
        // deselects some.
        lvi.BackColor = System.Drawing.Color.Coral;
        {
            itemsListView.Items.Add(lvi);
            lvi.SubItems.Add(s);
            lvi.Selected = true;
            lvi.Tag = rules;
        }
    }


    private void InitContextMenu()
    {
        contextMenu = new ContextMenuStrip();

        ContextMenuStrip = contextMenu;

        exportMenuItem = new ToolStripMenuItem(StringTable.a(20583));

        exportMenuItem.Image = Resources.@is;

        contextMenu.Items.Add(exportMenuItem);

        exportMenuItem.Click += delegate { ExportToFile(); };
    }

    private void ExportToFile()
    {
        var dialog = new SaveFileDialog();
        dialog.Filter = StringTable.a(22204);

        // Cancelling the dialog writes nothing.
        if (DialogResult.OK != dialog.ShowDialog())
            return;

        var text = new StringBuilder();
        // Each row becomes one line, with each cell, name first, formatted through the same format
        // string.
        foreach (ListViewItem item in itemsListView.Items)
        {
            foreach (ListViewItem.ListViewSubItem subItem in item.SubItems)
            {
                text.AppendFormat(StringTable.a(22231), subItem.Text);
            }
            text.AppendLine();
        }

        // Any existing file at the chosen path is replaced.
        File.WriteAllText(dialog.FileName, text.ToString());
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }
}
