/*
 * A wizard page that lists the details of the ConfigRecord passed as its context and submits that
 * record when the wizard finishes. Each time the page becomes visible, it rebuilds a two-column
 * list of name/value rows from the record. On Finish, it queues an XmlSubmitCommand on a
 * one-worker pool and shows a progress image while its controls are disabled. The completion
 * callback is moved onto the UI thread, which either closes the page with OK or shows an error
 * report. The rows can be copied with Ctrl+C or from a context menu.
 */
using s3browser_win32.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

public class ResultDetailsView : WizardPage {
    private WorkerPool workerPool = null;
    /// <summary>
    /// The pool is created on first use with a worker count of 1, so submitted commands run one at
    /// a time.
    /// </summary>
    private WorkerPool Pool {
        get {
            if (this.workerPool == null) {
                this.workerPool = new WorkerPool(1);
            }
            return this.workerPool;
        }
    }
    private IContainer components = null;
    private Label headerLabel;
    private Label statusLabel;
    private ListView resultsListView;
    private ColumnHeader nameColumn;
    private ColumnHeader valueColumn;
    private PictureBox progressPictureBox;
    public ResultDetailsView(object context) : base(context) {
        this.InitializeComponent();
        this.AttachEvents();
        this.headerText = StringTable.a(53531);
        this.footerText = StringTable.a(53558);
        this.CanGoNext = true;
        this.CanGoBack = true;
        this.CreateContextMenu();
    }
    protected override void OnVisibleChanged(System.EventArgs e) {
        base.OnVisibleChanged(e);
        if (this.Visible) {
            ConfigRecord record = context as ConfigRecord;
            bool isDefault = 0 == record.Mode;
            // The list is cleared first so that showing the page again does not add the rows a
            // second time.
            resultsListView.Items.Clear();
            this.AddRow(StringTable.a(53570), isDefault ? record.Active ? StringTable.a(42811) : StringTable.a(42986) : StringTable.a(42507));
            // A TextSetting body shows its Text between two table strings; any other body shows
            // its Value.
            this.AddRow(StringTable.a(53618), record.Body is TextSetting ? StringTable.a(53627) + (record.Body as TextSetting).Text + StringTable.a(53602) : record.Body.Value);
            if (record.Body is SizedSetting) {
                SizedSetting sized = record.Body as SizedSetting;
                this.AddRow(StringTable.a(53612), sized.Enabled != 0 ? StringTable.a(53637) : StringTable.a(55358));
                this.AddRow(StringTable.a(53711), sized.Size.ToString());
                this.AddRow(StringTable.a(53758), sized.Offset.ToString());
            }
            // Each line is followed by a table separator, so lines "a" and "b" give
            // "a"+sep+"b"+sep before Trim(',') strips comma characters from both ends. An empty
            // Lines array shows the fallback text that the other empty values also use.
            string tooltipMessage = "";
            if (record.Lines.Length > 0) {
                for (int i1 = 0; i1 < record.Lines.Length; i1++) {
                    string m = record.Lines[i1];
                    tooltipMessage += m + StringTable.a(37492);
                }
                tooltipMessage = tooltipMessage.Trim(',');
            } else {
                tooltipMessage = StringTable.a(33476);
            }
            this.AddRow(StringTable.a(53736), tooltipMessage);
            this.AddRow(StringTable.a(56240), record.Details != null ? StringTable.a(53265) + record.Details.Bucket + StringTable.a(53262) + record.Details.Prefix + StringTable.a(53256) : StringTable.a(33476));
            this.AddRow(StringTable.a(53258), StringTable.a(53286));
            this.AddRow(StringTable.a(53282), string.IsNullOrEmpty(record.Title) ? StringTable.a(33476) : record.Title);
            // These three rows are added only when Mode is 0, which is the same test that picks
            // the Active-based text for the first row.
            if (isDefault) {
                this.AddRow(StringTable.a(53290), record.Locked ? StringTable.a(53318) : StringTable.a(57132));
                this.AddRow(StringTable.a(53323), string.IsNullOrEmpty(record.Caption) ? StringTable.a(33476) : record.Caption);
                this.AddRow(StringTable.a(53351), record.Note.ToString() + StringTable.a(53394));
            }
        }
    }
    public override void Finish() {
        base.Finish();
        this.Submit(context as ConfigRecord);
    }
    /// <summary>
    /// The handler is attached before Enqueue so that a command which finishes quickly still
    /// reports back; the page then enters its busy state and shows the command's initial status.
    /// </summary>
    private void Submit(ConfigRecord record) {
        XmlSubmitCommand command = new XmlSubmitCommand(record);
        command.Completed += new AsyncOperation.OperationHandler(this.OnOperationChanged);
        this.Pool.Enqueue(command);
        this.SetBusy(true);
        this.SetStatus(command.Status);
    }
    /// <summary>
    /// Completed may be raised on a worker thread, so the call is posted back to the UI thread
    /// before any control is touched. Only state 7 closes the page with OK, and every other state
    /// shows an error report.
    /// </summary>
    private void OnOperationChanged(AsyncOperation operation) {
        if (this.InvokeRequired) {
            this.BeginInvoke(new AsyncOperation.OperationHandler(this.OnOperationChanged), new object[] { operation });
        } else {
            this.SetStatus(operation.Status);
            this.SetBusy(false);
            if (7 == operation.State) {
                this.OnCloseRequested(System.Windows.Forms.DialogResult.OK);
            } else {
                ErrorReporter.ShowErrorReport(operation);
            }
        }
    }
    private void AttachEvents() {
        this.resultsListView.SizeChanged += new System.EventHandler(ResultsListView_SizeChanged);
        this.resultsListView.KeyUp += new KeyEventHandler(ResultsListView_KeyUp);
    }
    private void AddRow(string name, string value) {
        ListViewItem item = new ListViewItem(name);
        item.SubItems.Add(value);
        this.resultsListView.Items.Add(item);
    }
    /// <summary>
    /// Busy shows the progress image, disables the header and list, and passes the inverse flag to
    /// the page's enabled and active notifications.
    /// </summary>
    private void SetBusy(bool busy) {
        this.progressPictureBox.Visible = busy;
        this.headerLabel.Enabled = !busy;
        this.resultsListView.Enabled = !busy;
        this.OnEnabledChanged(!busy);
        this.OnActiveChanged(!busy);
    }
    private void SetStatus(string text) {
        this.statusLabel.Text = text;
    }
    private void CreateContextMenu() {
        ContextMenuStrip menu = new ContextMenuStrip();
        ToolStripMenuItem copyItem = new ToolStripMenuItem(StringTable.a(53383));
        copyItem.Image = global::s3browser_win32.Properties.Resources.Image64;
        copyItem.ShortcutKeyDisplayString = StringTable.a(53425);
        copyItem.Enabled = true;
        copyItem.Click += new System.EventHandler(CopyMenuItem_Click);
        menu.Items.Add(copyItem);
        resultsListView.ContextMenuStrip = menu;
    }
    /// <summary>
    /// Each row becomes one line, with the name as format argument 0 and the value as argument 1;
    /// AddRow always creates both subitems.
    /// </summary>
    private void CopyItemsToClipboard() {
        StringBuilder text = new StringBuilder();
        foreach (ListViewItem item in this.resultsListView.Items) {
            text.AppendLine(string.Format(StringTable.a(35983), item.SubItems[0].Text, item.SubItems[1].Text));
        }
        ClipboardHelper.CopyToClipboard(text.ToString());
    }
    protected override void Dispose(bool disposing) {
        // This is equivalent to disposing && components != null.
        if (! (!disposing || components == null)) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    private void InitializeComponent() {
        this.headerLabel = new Label();
        this.statusLabel = new Label();
        this.resultsListView = new ListView();
        this.nameColumn = new ColumnHeader();
        this.valueColumn = new ColumnHeader();
        this.progressPictureBox = new PictureBox();
        ((ISupportInitialize)(this.progressPictureBox)).BeginInit();
        this.SuspendLayout();
        // 
        // headerLabel
        // 
        this.headerLabel.AutoSize = true;
        this.headerLabel.Location = new System.Drawing.Point(25, 16);
        this.headerLabel.Margin = new Padding(4, 0, 4, 0);
        this.headerLabel.Name = StringTable.a(54095);
        this.headerLabel.Size = new Size(246, 16);
        this.headerLabel.TabIndex = 74;
        this.headerLabel.Text = StringTable.a(53438);
        // 
        // statusLabel
        // 
        this.statusLabel.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left));
        this.statusLabel.AutoSize = true;
        this.statusLabel.ForeColor = SystemColors.ControlDark;
        this.statusLabel.Location = new System.Drawing.Point(25, 383);
        this.statusLabel.Name = StringTable.a(53442);
        this.statusLabel.Size = new Size(224, 16);
        this.statusLabel.TabIndex = 81;
        this.statusLabel.Text = StringTable.a(53473);
        // 
        // resultsListView
        // 
        this.resultsListView.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right))));
        this.resultsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.nameColumn,
            this.valueColumn});
        this.resultsListView.FullRowSelect = true;
        this.resultsListView.GridLines = true;
        this.resultsListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
        this.resultsListView.Location = new System.Drawing.Point(28, 45);
        this.resultsListView.Name = StringTable.a(54050);
        this.resultsListView.Size = new System.Drawing.Size(739, 335);
        this.resultsListView.TabIndex = 82;
        this.resultsListView.UseCompatibleStateImageBehavior = false;
        this.resultsListView.View = System.Windows.Forms.View.Details;
        // 
        // nameColumn
        // 
        this.nameColumn.Text = "";
        // 
        // valueColumn
        // 
        this.valueColumn.Text = "";
        // 
        // progressPictureBox
        // 
        this.progressPictureBox.Image = global::s3browser_win32.Properties.Resources.Image191;
        this.progressPictureBox.Location = new System.Drawing.Point(3, 383);
        this.progressPictureBox.Name = StringTable.a(54085);
        this.progressPictureBox.Size = new System.Drawing.Size(16, 16);
        this.progressPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.progressPictureBox.TabIndex = 83;
        this.progressPictureBox.TabStop = false;
        this.progressPictureBox.Visible = false;
        // 
        // ResultDetailsView
        // 
        this.AutoScaleDimensions = new SizeF(8F, 16F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add(this.progressPictureBox);
        this.Controls.Add(this.resultsListView);
        this.Controls.Add(this.statusLabel);
        this.Controls.Add(this.headerLabel);
        this.Font = new Font(StringTable.a(43007), 9.75F, FontStyle.Regular, GraphicsUnit.Point, (byte)(204));
        this.Margin = new Padding(4);
        this.Name = StringTable.a(54025);
        this.Size = new Size(781, 415);
        ((ISupportInitialize)(this.progressPictureBox)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    /// <summary>
    /// For a list that is 1000 pixels wide, the name column gets 290 and the value column 690, so
    /// the two columns are 20 pixels narrower in total than the list.
    /// </summary>
    private void ResultsListView_SizeChanged(object sender, System.EventArgs e) {
        this.nameColumn.Width = (int)(this.resultsListView.Width * 0.3 - 10d);
        this.valueColumn.Width = (int)(this.resultsListView.Width * 0.7 - 10d);
    }
    /// <summary>
    /// The copy runs when the key is released, and only if Control is held with C.
    /// </summary>
    private void ResultsListView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
        if (e.Control && Keys.C == e.KeyCode) {
            this.CopyItemsToClipboard();
        }
    }
    private void CopyMenuItem_Click(object sender, System.EventArgs e) {
        this.CopyItemsToClipboard();
    }
}
