/*
 * Shows a read-only summary of a DetailPayload taken from Data as name/value rows in a two-column
 * list, and posts that payload when the user finishes. Finish builds a PostRequest and queues it
 * on a controller that is created on first use. While the request runs, the panel is locked and a
 * progress image is shown. Completion returns to the UI thread, then either reports an error or
 * closes with OK. Ctrl+C and the context menu both copy every row to the clipboard.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

public class ItemDetailsPanel : DetailPanelBase
{
    /// <summary>
    /// Created on first read of Controller with argument 1, then reused for every later request
    /// from this panel.
    /// </summary>
    private AccountController controller;
    private IContainer components;
    private Label titleLabel;
    private Label statusLabel;
    private ListView detailsListView;
    private ColumnHeader nameColumn;
    private ColumnHeader valueColumn;
    private PictureBox progressPictureBox;

    private AccountController Controller
    {
        get
        {
            if (controller == null)
            {
                controller = new AccountController(1);
            }
            return controller;
        }
    }

    /// <summary>
    /// InitializeComponent must run first, because CreateContextMenu and AttachEvents both use
    /// detailsListView.
    /// </summary>
    public ItemDetailsPanel(object a) : base(a)
    {
        this.InitializeComponent();
        FinishEnabled = true;
        base.IsConfigured = true;
        Caption = StringTable.Get(54336);
        Description = StringTable.Get(54379);
        this.CreateContextMenu();
        this.AttachEvents();
    }

    /// <summary>
    /// Data must be a non-null DetailPayload on every visibility change, since Kind is read before
    /// the Visible check.
    /// </summary>
    protected override void OnVisibleChanged(EventArgs e)
    {
        DetailPayload on;
        bool or;
        base.OnVisibleChanged(e);
        on = Data as DetailPayload;
        // True when Kind is 0. It selects the enabled/disabled text for the first row and allows
        // the last three rows to be added.
        or = 0 == on.Kind;
        if (!Visible)
        {
            return;
        }
        // The rows are rebuilt on each show, so the list reflects the current Data.
        detailsListView.Items.Clear();
        this.AddRow(StringTable.Get(56223), (or ? (on.IsEnabled ? StringTable.Get(44311) : StringTable.Get(44576)) : StringTable.Get(44607)));
        // LocalizedString targets show their Text between two table strings; all other targets
        // show Name.
        this.AddRow(StringTable.Get(56239), on.Target is LocalizedString ? StringTable.Get(56224) + ((LocalizedString)on.Target).Text + StringTable.Get(56255) : on.Target.Name);
        if (on.Target is FileItem)
        {
            FileItem tp = (FileItem)on.Target;
            this.AddRow(StringTable.Get(56253), tp.Mode == 0 ? StringTable.Get(53633) : StringTable.Get(56262));
            this.AddRow(StringTable.Get(56092), tp.Value.ToString());
            this.AddRow(StringTable.Get(56099), tp.Limit.ToString());
        }
        string add = "";
        // Each tag is followed by the separator string. Trim(',') then removes commas at both
        // ends, which drops the final separator only if that separator ends in a comma. An empty
        // array shows the fallback text instead.
        if (on.Tags.Length > 0)
        {
            string[] ckh = on.Tags;
            for (int and = 0; and < ckh.Length; and++)
            {
                string on0 = ckh[and];
                add = add + on0 + StringTable.Get(39061);
            }
            add = add.Trim(',');
        }
        else
        {
            add = StringTable.Get(34821);
        }
        this.AddRow(StringTable.Get(56113), add);
        this.AddRow(StringTable.Get(53737), on.Owner != null ? StringTable.Get(56138) + on.Owner.DisplayName + StringTable.Get(56147) + on.Owner.Id + StringTable.Get(56145) : StringTable.Get(34821));
        this.AddRow(StringTable.Get(56151), StringTable.Get(56187));
        this.AddRow(StringTable.Get(56191), string.IsNullOrEmpty(on.Comment) ? StringTable.Get(34821) : on.Comment);
        // Rows below this point are shown only when Kind is 0.
        if (!or)
        {
            return;
        }
        this.AddRow(StringTable.Get(56183), on.IsPublic ? StringTable.Get(55963) : StringTable.Get(55276));
        this.AddRow(StringTable.Get(55952), string.IsNullOrEmpty(on.Location) ? StringTable.Get(34821) : on.Location);
        this.AddRow(StringTable.Get(55972), on.Count.ToString() + StringTable.Get(56015));
    }

    public override void Finish()
    {
        base.Finish();
        this.StartRequest(Data as DetailPayload);
    }

    /// <summary>
    /// The Finished handler is attached before Enqueue so the request cannot complete unobserved.
    /// </summary>
    private void StartRequest(DetailPayload a)
    {
        PostRequest on = new PostRequest(a);
        ((AsyncOperation)on).Finished += new AsyncOperation.OperationHandler(this.OnRequestFinished);
        Controller.Enqueue(on);
        this.SetBusy(true);
        this.SetStatus(on.Status);
    }

    /// <summary>
    /// Finished may fire off the UI thread, so the method re-posts itself through BeginInvoke. Only
    /// State 7 closes the panel. Any other state shows an error and leaves the panel open with its
    /// controls re-enabled.
    /// </summary>
    private void OnRequestFinished(AsyncOperation a)
    {
        if (InvokeRequired)
        {
            AsyncOperation.OperationHandler cki = new AsyncOperation.OperationHandler(this.OnRequestFinished);
            this.BeginInvoke(cki, new object[] { a });
            return;
        }
        this.SetStatus(a.Status);
        this.SetBusy(false);
        if (a.State != 7)
        {
            TransferErrorReporter.ShowTransferError(a);
            return;
        }
        this.CloseWithResult(DialogResult.OK);
    }

    private void AttachEvents()
    {
        detailsListView.SizeChanged += new EventHandler(this.OnListSizeChanged);
        detailsListView.KeyUp += new KeyEventHandler(this.OnListKeyUp);
    }

    private void AddRow(string a, string on)
    {
        ListViewItem or = new ListViewItem(a);
        detailsListView.Items.Add(or);
        or.SubItems.Add(on);
    }

    /// <summary>
    /// Passing true shows the progress image and disables Back, Next, the title and the list;
    /// passing false reverses all of these.
    /// </summary>
    private void SetBusy(bool a)
    {
        progressPictureBox.Visible = a;
        this.SetBackEnabled(!a);
        this.SetNextEnabled(!a);
        titleLabel.Enabled = !a;
        detailsListView.Enabled = !a;
    }

    private void SetStatus(string a)
    {
        statusLabel.Text = a;
    }

    private void CreateContextMenu()
    {
        ContextMenuStrip or = null;
        ToolStripMenuItem on = new ToolStripMenuItem(StringTable.Get(56004));
        on.Click += new EventHandler(this.OnCopyClick);
        or = new ContextMenuStrip();
        detailsListView.ContextMenuStrip = or;
        or.Items.Add(on);
        on.Image = s3browser_win32.Properties.Resources.bz;
        on.ShortcutKeyDisplayString = StringTable.Get(56042);
        on.Enabled = true;
    }

    /// <summary>
    /// Copies every row, not only the selected ones. SubItems[1] always exists because AddRow adds
    /// the value to each item.
    /// </summary>
    private void CopyToClipboard()
    {
        StringBuilder on = new StringBuilder();
        foreach (ListViewItem or in detailsListView.Items)
        {
            on.AppendLine(string.Format(StringTable.Get(34524), or.SubItems[0].Text, or.SubItems[1].Text));
        }
        ClipboardHelper.CopyToClipboard(on.ToString());
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The column headers are hidden, so the rows alone label the data. The progress image stays
    /// hidden until SetBusy(true).
    /// </summary>
    private void InitializeComponent()
    {
        titleLabel = new Label();
        statusLabel = new Label();
        detailsListView = new ListView();
        nameColumn = new ColumnHeader();
        valueColumn = new ColumnHeader();
        progressPictureBox = new PictureBox();
        ((ISupportInitialize)progressPictureBox).BeginInit();
        SuspendLayout();
        titleLabel.AutoSize = true;
        titleLabel.Location = new Point(25, 16);
        titleLabel.Margin = new Padding(4, 0, 4, 0);
        titleLabel.Name = StringTable.Get(55840);
        titleLabel.Size = new Size(246, 16);
        titleLabel.TabIndex = 74;
        titleLabel.Text = StringTable.Get(55916);
        statusLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        statusLabel.AutoSize = true;
        statusLabel.ForeColor = SystemColors.ControlDark;
        statusLabel.Location = new Point(25, 383);
        statusLabel.Name = StringTable.Get(55704);
        statusLabel.Size = new Size(224, 16);
        statusLabel.TabIndex = 81;
        statusLabel.Text = StringTable.Get(55816);
        detailsListView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        detailsListView.Columns.AddRange(new ColumnHeader[] { nameColumn, valueColumn });
        detailsListView.FullRowSelect = true;
        detailsListView.GridLines = true;
        detailsListView.HeaderStyle = ColumnHeaderStyle.None;
        detailsListView.Location = new Point(28, 45);
        detailsListView.Name = StringTable.Get(55887);
        detailsListView.Size = new Size(739, 335);
        detailsListView.TabIndex = 82;
        detailsListView.UseCompatibleStateImageBehavior = false;
        detailsListView.View = View.Details;
        nameColumn.Text = "";
        valueColumn.Text = "";
        progressPictureBox.Image = s3browser_win32.Properties.Resources.im;
        progressPictureBox.Location = new Point(3, 383);
        progressPictureBox.Name = StringTable.Get(55894);
        progressPictureBox.Size = new Size(16, 16);
        progressPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
        progressPictureBox.TabIndex = 83;
        progressPictureBox.TabStop = false;
        progressPictureBox.Visible = false;
        AutoScaleDimensions = new SizeF(8f, 16f);
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(titleLabel);
        Controls.Add(progressPictureBox);
        Controls.Add(detailsListView);
        Controls.Add(statusLabel);
        Font = new Font(StringTable.Get(44661), 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
        Margin = new Padding(4);
        Name = StringTable.Get(56035);
        Size = new Size(781, 415);
        ((ISupportInitialize)progressPictureBox).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    /// <summary>
    /// The columns split the width 30/70, each minus 10 pixels. For a width of 739, this gives 211
    /// and 507.
    /// </summary>
    private void OnListSizeChanged(object a, EventArgs on)
    {
        nameColumn.Width = (int)(detailsListView.Width * 0.3 - 10);
        valueColumn.Width = (int)(detailsListView.Width * 0.7 - 10);
    }

    /// <summary>
    /// Checked on KeyUp with Control held. This has the same effect as the context menu item.
    /// </summary>
    private void OnListKeyUp(object a, KeyEventArgs on)
    {
        if (on.Control && Keys.C == on.KeyCode)
        {
            this.CopyToClipboard();
        }
    }

    private void OnCopyClick(object a, EventArgs on)
    {
        this.CopyToClipboard();
    }
}
