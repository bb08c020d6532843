/*
 * Shows the entries that belong to one owner name, and lets the user add, toggle and delete them
 * through a pool with a single worker. Each action builds a request, subscribes a completion
 * handler, queues the request, shows its status text and marks the form busy. Each handler first
 * re-posts itself to the UI thread when needed, then reports a failure or updates the list. After
 * a toggle or an add succeeds, the whole list is reloaded, while a delete removes only the
 * matching row. The pool is created on first use and stopped when the form closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class ObjectListForm : LayoutForm
{
    /// <summary>
    /// Stays null until Workers is first read, which happens when the first request is queued.
    /// </summary>
    private WorkerPool workerPool;

    private string ownerName;

    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.PictureBox iconPictureBox;

    private System.Windows.Forms.Label descriptionLabel;

    private System.Windows.Forms.Label titleLabel;

    private System.Windows.Forms.Button closeButton;

    private System.Windows.Forms.Label captionLabel;

    private SunkenBorderControl separator;

    private System.Windows.Forms.PictureBox progressPictureBox;

    private System.Windows.Forms.StatusStrip statusStrip;

    private System.Windows.Forms.ToolStripStatusLabel statusLabel;

    private System.Windows.Forms.ListView entriesListView;

    private System.Windows.Forms.ColumnHeader nameColumnHeader;

    private System.Windows.Forms.ColumnHeader stateColumnHeader;

    private System.Windows.Forms.Button addButton;

    private System.Windows.Forms.Button toggleButton;

    private System.Windows.Forms.Button deleteButton;

    /// <summary>
    /// The pool has one worker, so queued requests run one at a time. The FormClosing handler is
    /// attached only in the same branch that creates the pool, so it is attached once and
    /// OnFormClosingStopWorkers never finds the pool null.
    /// </summary>
    private WorkerPool Workers
    {
        get
        {
            if (this.workerPool == null)
            {
                this.workerPool = new WorkerPool(1);
                FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosingStopWorkers);
            }
            return this.workerPool;
        }
    }

    private bool HasSelection
    {
        get
        {
            return this.entriesListView.SelectedItems != null && this.entriesListView.SelectedItems.Count > 0;
        }
    }

    private bool HasSingleSelection
    {
        get
        {
            return this.HasSelection && this.entriesListView.SelectedItems.Count == 1;
        }
    }

    /// <summary>
    /// True only when exactly one row is selected and its second column matches the string that
    /// OnEntriesLoaded uses to draw a row in the normal window colour. With no row or several rows
    /// selected it is false.
    /// </summary>
    private bool IsSelectedActive
    {
        get
        {
            if (!this.HasSingleSelection)
            {
                return false;
            }
            string text = this.entriesListView.SelectedItems[0].SubItems[1].Text;
            return StringTable.a(21556) == text;
        }
    }

    private string SelectedName
    {
        get
        {
            if (!this.HasSingleSelection)
            {
                return null;
            }
            return this.entriesListView.SelectedItems[0].SubItems[0].Text;
        }
    }

    /// <summary>
    /// Returns null rather than an empty list when nothing is selected, so callers must check
    /// HasSelection first, as DeleteSelected does.
    /// </summary>
    private List<string> SelectedNames
    {
        get
        {
            if (!this.HasSelection)
            {
                return null;
            }
            List<string> list = new List<string>();
            foreach (System.Windows.Forms.ListViewItem listViewItem in this.entriesListView.SelectedItems)
            {
                list.Add(listViewItem.SubItems[0].Text);
            }
            return list;
        }
    }

    /// <summary>
    /// The caption's designer text is used as a format string, with the owner name as its argument.
    /// Events are hooked before the first load, so the buttons and the list react as soon as
    /// results arrive.
    /// </summary>
    public ObjectListForm(string name, System.Drawing.Size size)
        : base(size)
    {
        this.InitializeComponent();
        this.RestoreSizeAndPosition();
        this.ownerName = name;
        this.captionLabel.Text = string.Format(this.captionLabel.Text, this.ownerName);
        this.HookEvents();
        // The handle comes first, so the first request's completion is posted to this thread.
        this.CreateHandle();
        this.LoadEntries();
    }

    private void HookEvents()
    {
        this.addButton.Click += new System.EventHandler(this.addButton_Click);
        this.toggleButton.Click += new System.EventHandler(this.toggleButton_Click);
        this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
        this.entriesListView.SelectedIndexChanged += new System.EventHandler(this.entriesListView_SelectedIndexChanged);
    }

    /// <summary>
    /// The status text is shown right after the request is queued, and the action buttons stay
    /// disabled until OnEntriesLoaded clears the busy state.
    /// </summary>
    private void LoadEntries()
    {
        RecordListLoader loader = new RecordListLoader(this.ownerName);
        loader.Completed += new AsyncOperation.OperationHandler(this.OnEntriesLoaded);
        Workers.Enqueue(loader);
        this.SetStatus(loader.Status);
        this.SetBusy(true);
    }

    /// <summary>
    /// Completion can arrive on a worker thread. In that case the same operation is re-posted
    /// through BeginInvoke, and the handler runs again on the UI thread. Busy is cleared before the
    /// outcome is checked, so a failure leaves the old rows in place with the buttons enabled
    /// again.
    /// </summary>
    private void OnEntriesLoaded(AsyncOperation operation)
    {
        if (this.InvokeRequired)
        {
            this.BeginInvoke(new AsyncOperation.OperationHandler(this.OnEntriesLoaded), new object[]
			{
				operation
			});
            return;
        }
        string status = operation.Status;
        bool flag = false;
        this.SetStatus(status);
        this.SetBusy(flag);
        // Any State other than 7 is treated as a failure and reported through the status label.
        if (7 != operation.State)
        {
            ErrorReporter.ShowErrorReportWithStatus(operation, this.statusLabel);
            return;
        }
        RecordListLoader loader = operation as RecordListLoader;
        // Clearing the list also drops the selection, so UpdateButtons disables toggle and delete
        // until the user picks a row again.
        this.entriesListView.Items.Clear();
        this.UpdateButtons();
        ArticleEntry[] entries = loader.Records;
        int num = 0;
        while (num < entries.Length)
        {
            ArticleEntry entry = entries[num];
            // Each record becomes one row, with Value in column 0 and Category in column 1. For
            // example, with two records where only the first Category matches the compared string,
            // the first row uses WindowText and the second is drawn in GrayText.
            System.Windows.Forms.ListViewItem listViewItem = new System.Windows.Forms.ListViewItem(entry.Value);
            listViewItem.SubItems.Add(entry.Category);
            listViewItem.ForeColor = ((StringTable.a(21556) == entry.Category) ? System.Drawing.SystemColors.WindowText : System.Drawing.SystemColors.GrayText);
            this.entriesListView.Items.Add(listViewItem);
            num++;
        }
    }

    private void ToggleSelected()
    {
        // The new state is the inverse of IsSelectedActive, so a row shown as active is sent with
        // false. This relies on a single selected row, and UpdateButtons enables the toggle button
        // only in that case.
        AccessKeyStateRequest toggleTask = new AccessKeyStateRequest(new ArticleEntry(this.ownerName, this.SelectedName, !this.IsSelectedActive));
        toggleTask.Completed += new AsyncOperation.OperationHandler(this.OnToggled);
        Workers.Enqueue(toggleTask);
        this.SetStatus(toggleTask.Status);
        this.SetBusy(true);
    }

    private void OnToggled(AsyncOperation operation)
    {
        if (this.InvokeRequired)
        {
            this.BeginInvoke(new AsyncOperation.OperationHandler(this.OnToggled), new object[]
			{
				operation
			});
            return;
        }
        // Busy is not cleared here on success because LoadEntries sets it again straight away; on
        // failure it is cleared before the error report is shown.
        this.SetStatus(operation.Status);
        if (7 != operation.State)
        {
            this.SetBusy(false);
            ErrorReporter.ShowErrorReportWithStatus(operation, this.statusLabel);
            return;
        }
        this.LoadEntries();
    }

    private void AddEntry()
    {
        RecordLoader loader = new RecordLoader(this.ownerName);
        loader.Completed += new AsyncOperation.OperationHandler(this.OnEntryAdded);
        Workers.Enqueue(loader);
        this.SetStatus(loader.Status);
        this.SetBusy(true);
    }

    private void OnEntryAdded(AsyncOperation operation)
    {
        if (this.InvokeRequired)
        {
            this.BeginInvoke(new AsyncOperation.OperationHandler(this.OnEntryAdded), new object[]
			{
				operation
			});
            return;
        }
        this.SetStatus(operation.Status);
        if (7 != operation.State)
        {
            this.SetBusy(false);
            ErrorReporter.ShowErrorReportWithStatus(operation, this.statusLabel);
            return;
        }
        RecordLoader loader = operation as RecordLoader;
        // The result dialog is modal, so LoadEntries runs only after the user closes it. The form
        // stays busy while the dialog is open.
        new ResultDialog(loader.Record.Value, loader.Record.Note).ShowDialog();
        this.LoadEntries();
    }

    private void DeleteSelected()
    {
        if (!this.HasSelection)
        {
            return;
        }
        // Any answer other than Yes returns without queuing anything.
        string text = StringTable.a(21565);
        if (DialogResult.Yes != MessageBox.Show(text, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
        {
            return;
        }
        // One delete request is queued for each selected name, each with its own completion, and
        // the single worker runs them in queue order.
        foreach (string current in this.SelectedNames)
        {
            this.DeleteEntry(current);
        }
    }

    private void DeleteEntry(string name)
    {
        // The third constructor argument is always true here, whatever state the row shows.
        AccessKeyDeleteRequest deleteTask = new AccessKeyDeleteRequest(new ArticleEntry(this.ownerName, name, true));
        deleteTask.Completed += new AsyncOperation.OperationHandler(this.OnEntryDeleted);
        Workers.Enqueue(deleteTask);
        this.SetStatus(deleteTask.Status);
        this.SetBusy(true);
    }

    private void OnEntryDeleted(AsyncOperation operation)
    {
        if (this.InvokeRequired)
        {
            this.BeginInvoke(new AsyncOperation.OperationHandler(this.OnEntryDeleted), new object[]
			{
				operation
			});
            return;
        }
        this.SetStatus(operation.Status);
        this.SetBusy(false);
        if (7 != operation.State)
        {
            ErrorReporter.ShowErrorReportWithStatus(operation, this.statusLabel);
            return;
        }
        // The row is found by its column 0 text. If it is already gone and the lookup returns
        // null, nothing more happens. No reload follows a delete.
        System.Windows.Forms.ListViewItem listViewItem = LayoutForm.FindListViewItem((operation as AccessKeyDeleteRequest).Entry.Value, this.entriesListView, 0);
        if (listViewItem == null)
        {
            return;
        }
        this.entriesListView.Items.Remove(listViewItem);
    }

    private void SetStatus(string text)
    {
        this.statusLabel.Text = text;
    }

    /// <summary>
    /// While busy, the progress image is shown and the caption and all three action buttons are
    /// disabled. When busy is cleared, UpdateButtons applies the selection rules again: add stays
    /// enabled, toggle needs exactly one selected row, and delete needs at least one.
    /// </summary>
    private void SetBusy(bool busy)
    {
        this.progressPictureBox.Visible = busy;
        this.captionLabel.Enabled = !busy;
        this.toggleButton.Enabled = !busy;
        this.addButton.Enabled = !busy;
        this.deleteButton.Enabled = !busy;
        if (!busy)
        {
            this.UpdateButtons();
        }
    }

    private void UpdateButtons()
    {
        this.toggleButton.Enabled = this.HasSingleSelection;
        this.deleteButton.Enabled = this.HasSelection;
        // With no row or several rows selected, IsSelectedActive is false, so the second string is
        // used.
        this.toggleButton.Text = (this.IsSelectedActive ? StringTable.a(21580) : StringTable.a(50186));
    }

    private void closeButton_Click(object sender, System.EventArgs e)
    {
        base.DialogResult = DialogResult.Cancel;
        base.Close();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// progressPictureBox starts hidden, and only SetBusy shows or hides it after this point.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(ObjectListForm));
        this.iconPictureBox = new System.Windows.Forms.PictureBox();
        this.descriptionLabel = new System.Windows.Forms.Label();
        this.titleLabel = new System.Windows.Forms.Label();
        this.closeButton = new System.Windows.Forms.Button();
        this.captionLabel = new System.Windows.Forms.Label();
        this.separator = new SunkenBorderControl();
        this.progressPictureBox = new System.Windows.Forms.PictureBox();
        this.statusStrip = new System.Windows.Forms.StatusStrip();
        this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
        this.entriesListView = new System.Windows.Forms.ListView();
        this.nameColumnHeader = new System.Windows.Forms.ColumnHeader();
        this.stateColumnHeader = new System.Windows.Forms.ColumnHeader();
        this.addButton = new System.Windows.Forms.Button();
        this.toggleButton = new System.Windows.Forms.Button();
        this.deleteButton = new System.Windows.Forms.Button();
        ((System.ComponentModel.ISupportInitialize)this.iconPictureBox).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.progressPictureBox).BeginInit();
        this.statusStrip.SuspendLayout();
        base.SuspendLayout();
        this.iconPictureBox.Image = s3browser_win32.Properties.Resources.Image124;
        this.iconPictureBox.Location = new System.Drawing.Point(16, 15);
        this.iconPictureBox.Margin = new System.Windows.Forms.Padding(4);
        this.iconPictureBox.Name = StringTable.a(55111);
        this.iconPictureBox.Size = new System.Drawing.Size(48, 48);
        this.iconPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.iconPictureBox.TabIndex = 0;
        this.iconPictureBox.TabStop = false;
        this.descriptionLabel.AutoSize = true;
        this.descriptionLabel.Location = new System.Drawing.Point(79, 47);
        this.descriptionLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.descriptionLabel.Name = StringTable.a(55160);
        this.descriptionLabel.Size = new System.Drawing.Size(411, 16);
        this.descriptionLabel.TabIndex = 4;
        this.descriptionLabel.Text = StringTable.a(21641);
        this.titleLabel.AutoSize = true;
        this.titleLabel.Font = new System.Drawing.Font(StringTable.a(43007), 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
        this.titleLabel.Location = new System.Drawing.Point(79, 15);
        this.titleLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.titleLabel.Name = StringTable.a(53944);
        this.titleLabel.Size = new System.Drawing.Size(162, 16);
        this.titleLabel.TabIndex = 14;
        this.titleLabel.Text = StringTable.a(21741);
        this.closeButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        this.closeButton.Image = s3browser_win32.Properties.Resources.Image138;
        this.closeButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.closeButton.Location = new System.Drawing.Point(411, 300);
        this.closeButton.Margin = new System.Windows.Forms.Padding(4);
        this.closeButton.Name = StringTable.a(54150);
        this.closeButton.Size = new System.Drawing.Size(153, 36);
        this.closeButton.TabIndex = 3;
        this.closeButton.Text = StringTable.a(55129);
        this.closeButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.closeButton.UseVisualStyleBackColor = true;
        this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
        this.captionLabel.AutoSize = true;
        this.captionLabel.Location = new System.Drawing.Point(13, 97);
        this.captionLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.captionLabel.Name = StringTable.a(21601);
        this.captionLabel.Size = new System.Drawing.Size(155, 16);
        this.captionLabel.TabIndex = 19;
        this.captionLabel.Text = StringTable.a(21655);
        this.separator.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.separator.Location = new System.Drawing.Point(16, 81);
        this.separator.Name = StringTable.a(53958);
        this.separator.Size = new System.Drawing.Size(548, 2);
        this.separator.TabIndex = 35;
        this.separator.TabStop = false;
        this.progressPictureBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        this.progressPictureBox.Image = s3browser_win32.Properties.Resources.Image189;
        this.progressPictureBox.Location = new System.Drawing.Point(16, 127);
        this.progressPictureBox.Name = StringTable.a(54564);
        this.progressPictureBox.Size = new System.Drawing.Size(25, 25);
        this.progressPictureBox.TabIndex = 39;
        this.progressPictureBox.TabStop = false;
        this.progressPictureBox.Visible = false;
        this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
		{
			this.statusLabel
		});
        this.statusStrip.Location = new System.Drawing.Point(0, 349);
        this.statusStrip.Name = StringTable.a(54222);
        this.statusStrip.Size = new System.Drawing.Size(577, 22);
        this.statusStrip.TabIndex = 42;
        this.statusStrip.Text = StringTable.a(54222);
        this.statusLabel.Name = StringTable.a(53890);
        this.statusLabel.Size = new System.Drawing.Size(562, 17);
        this.statusLabel.Spring = true;
        this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.entriesListView.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.entriesListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[]
		{
			this.nameColumnHeader,
			this.stateColumnHeader
		});
        this.entriesListView.FullRowSelect = true;
        this.entriesListView.GridLines = true;
        this.entriesListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
        this.entriesListView.HideSelection = false;
        this.entriesListView.Location = new System.Drawing.Point(16, 127);
        this.entriesListView.Name = StringTable.a(22384);
        this.entriesListView.ShowItemToolTips = true;
        this.entriesListView.Size = new System.Drawing.Size(379, 209);
        this.entriesListView.TabIndex = 43;
        this.entriesListView.UseCompatibleStateImageBehavior = false;
        this.entriesListView.View = System.Windows.Forms.View.Details;
        this.nameColumnHeader.Name = StringTable.a(22327);
        this.nameColumnHeader.Text = StringTable.a(22308);
        this.nameColumnHeader.Width = 190;
        this.stateColumnHeader.Name = StringTable.a(54470);
        this.stateColumnHeader.Text = StringTable.a(54472);
        this.stateColumnHeader.Width = 98;
        this.addButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.addButton.Image = s3browser_win32.Properties.Resources.Image6;
        this.addButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.addButton.Location = new System.Drawing.Point(411, 127);
        this.addButton.Margin = new System.Windows.Forms.Padding(4);
        this.addButton.Name = StringTable.a(22297);
        this.addButton.Size = new System.Drawing.Size(153, 36);
        this.addButton.TabIndex = 44;
        this.addButton.Text = StringTable.a(21617);
        this.addButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.addButton.UseVisualStyleBackColor = true;
        this.toggleButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.toggleButton.Image = s3browser_win32.Properties.Resources.Image85;
        this.toggleButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.toggleButton.Location = new System.Drawing.Point(411, 171);
        this.toggleButton.Margin = new System.Windows.Forms.Padding(4);
        this.toggleButton.Name = StringTable.a(22364);
        this.toggleButton.Size = new System.Drawing.Size(153, 36);
        this.toggleButton.TabIndex = 45;
        this.toggleButton.Text = StringTable.a(22340);
        this.toggleButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.toggleButton.UseVisualStyleBackColor = true;
        this.deleteButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.deleteButton.Image = s3browser_win32.Properties.Resources.Image76;
        this.deleteButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.deleteButton.Location = new System.Drawing.Point(411, 215);
        this.deleteButton.Margin = new System.Windows.Forms.Padding(4);
        this.deleteButton.Name = StringTable.a(22314);
        this.deleteButton.Size = new System.Drawing.Size(153, 36);
        this.deleteButton.TabIndex = 46;
        this.deleteButton.Text = StringTable.a(22275);
        this.deleteButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.deleteButton.UseVisualStyleBackColor = true;
        this.AutoScaleDimensions = new System.Drawing.SizeF(8f, 16f);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        base.ClientSize = new System.Drawing.Size(577, 371);
        this.Controls.Add(this.deleteButton);
        this.Controls.Add(this.toggleButton);
        this.Controls.Add(this.addButton);
        this.Controls.Add(this.entriesListView);
        this.Controls.Add(this.statusStrip);
        this.Controls.Add(this.progressPictureBox);
        this.Controls.Add(this.separator);
        this.Controls.Add(this.captionLabel);
        this.Controls.Add(this.closeButton);
        this.Controls.Add(this.titleLabel);
        this.Controls.Add(this.descriptionLabel);
        this.Controls.Add(this.iconPictureBox);
        this.Font = new System.Drawing.Font(StringTable.a(43007), 9.75f);
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = StringTable.a(21749);
        base.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = StringTable.a(21741);
        ((System.ComponentModel.ISupportInitialize)this.iconPictureBox).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.progressPictureBox).EndInit();
        this.statusStrip.ResumeLayout(false);
        this.statusStrip.PerformLayout();
        base.ResumeLayout(false);
        base.PerformLayout();
    }

    /// <summary>
    /// Runs only if the pool exists, because this handler is attached by the Workers getter when it
    /// creates the pool.
    /// </summary>
    private void OnFormClosingStopWorkers(object sender, System.Windows.Forms.FormClosingEventArgs e)
    {
        this.workerPool.StopAll();
    }

    /// <summary>
    /// Keeps the enabled state and the label of the toggle and delete buttons in step with the
    /// current selection.
    /// </summary>
    private void entriesListView_SelectedIndexChanged(object sender, System.EventArgs e)
    {
        this.UpdateButtons();
    }

    private void addButton_Click(object sender, System.EventArgs e)
    {
        this.AddEntry();
    }

    private void toggleButton_Click(object sender, System.EventArgs e)
    {
        this.ToggleSelected();
    }

    private void deleteButton_Click(object sender, System.EventArgs e)
    {
        this.DeleteSelected();
    }
}
