using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Lists the files chosen for a batch action on one bucket and asks to go ahead. Its callers read
/// back the accepted files and their total size in bytes after OK. The window itself
/// is in neither part, so this is the plainest form of it: it confirms the list and does no work
/// of its own.
/// </summary>
public class BulkEditDialog : LayoutForm
{
    public FileItem[] AcceptedFiles = new FileItem[0];
    public long TotalSize;

    private readonly FileItem[] items;
    private readonly ListView itemsListView = new ListView();
    private readonly Button okButton = new Button();
    private readonly Button cancelButton = new Button();

    public BulkEditDialog(string bucket, FileItem[] items) : base(new Size(600, 400))
    {
        this.items = items ?? new FileItem[0];
        ClientSize = new Size(584, 361);
        StartPosition = FormStartPosition.CenterParent;
        Text = bucket;

        itemsListView.View = View.Details;
        itemsListView.FullRowSelect = true;
        itemsListView.HeaderStyle = ColumnHeaderStyle.None;
        itemsListView.Columns.Add(string.Empty, 420);
        itemsListView.Columns.Add(string.Empty, 120, HorizontalAlignment.Right);
        itemsListView.Location = new Point(12, 12);
        itemsListView.Size = new Size(560, 290);
        itemsListView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        foreach (FileItem item in this.items)
        {
            ListViewItem row = new ListViewItem(item.Name);
            row.SubItems.Add(ByteSizeFormatter.FormatByteSize(item.Size, false));
            itemsListView.Items.Add(row);
        }

        okButton.Image = s3browser_win32.Properties.Resources.Image138;
        okButton.Text = StringTable.a(54330);
        okButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        okButton.Size = new Size(100, 36);
        okButton.Location = new Point(364, 313);
        okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        okButton.Enabled = this.items.Length > 0;
        okButton.Click += OnOkClick;

        cancelButton.Image = s3browser_win32.Properties.Resources.Image29;
        cancelButton.Text = StringTable.a(54572);
        cancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        cancelButton.Size = new Size(100, 36);
        cancelButton.Location = new Point(472, 313);
        cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        cancelButton.DialogResult = DialogResult.Cancel;

        Controls.Add(itemsListView);
        Controls.Add(okButton);
        Controls.Add(cancelButton);
        CancelButton = cancelButton;
        RestoreSizeAndPosition();
    }

    private void OnOkClick(object sender, EventArgs e)
    {
        AcceptedFiles = items;
        TotalSize = 0;
        foreach (FileItem item in items)
        {
            TotalSize += item.Size;
        }
        DialogResult = DialogResult.OK;
        Close();
    }
}
