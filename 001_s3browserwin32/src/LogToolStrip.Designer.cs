internal sealed class LogToolStrip : System.Windows.Forms.ToolStrip
{
    private System.Windows.Forms.ToolStripLabel titleLabel = new System.Windows.Forms.ToolStripLabel();

    private OverflowTextBox urlTextBox = new OverflowTextBox();

    private System.Windows.Forms.ToolStripButton copyButton = new System.Windows.Forms.ToolStripButton();

    private System.Collections.Generic.List<FileItem> items = new System.Collections.Generic.List<FileItem>();

    private System.Collections.Generic.List<string> urls = new System.Collections.Generic.List<string>();

    public FileItem[] ServerItems
    {
        get
        {
            return items.ToArray();
        }
    }

    public LogToolStrip()
    {
        this.Font = new System.Drawing.Font(StringTable.a(52722), 9.75f);
        this.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
        ImageScalingSize = new System.Drawing.Size(32, 32);
        this.Dock = System.Windows.Forms.DockStyle.Top;
        GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;

        titleLabel.Text = StringTable.a(30278);
        titleLabel.Padding = new System.Windows.Forms.Padding(4);
        titleLabel.Margin = new System.Windows.Forms.Padding(1, 1, 3, 1);
        Items.Add(titleLabel);

        urlTextBox.Font = new System.Drawing.Font(StringTable.a(52722), 9.75f);
        urlTextBox.ReadOnly = true;
        urlTextBox.Padding = new System.Windows.Forms.Padding(4);
        urlTextBox.Margin = new System.Windows.Forms.Padding(1, 1, 3, 1);
        Items.Add(urlTextBox);

        copyButton.Text = StringTable.a(52619);
        copyButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
        copyButton.Image = s3browser_win32.Properties.Resources.Image64;
        copyButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        copyButton.Padding = new System.Windows.Forms.Padding(4);
        copyButton.Margin = new System.Windows.Forms.Padding(1, 1, 3, 1);
        copyButton.ToolTipText = StringTable.a(30267);
        copyButton.Click += new System.EventHandler(this.OnCopyButtonClick);
        Items.Add(copyButton);
    }

    public void AddItem(string bucketName, FileItem item)
    {
        if (null == item)
        {
            this.AddItems(bucketName, null);
            return;
        }
        FileItem[] array = new FileItem[1];
        array[0] = item;
        this.AddItems(bucketName, array);
    }

    public void AddItems(string bucketName, FileItem[] fileItems)
    {
        if (string.IsNullOrEmpty(bucketName))
        {
            throw new System.ArgumentNullException(StringTable.a(30285));
        }
        urls.Clear();
        items.Clear();
        if (null == fileItems)
        {
            urls.Add(ApiContext.BuildUrl(bucketName, null));
        }
        else
        {
            items.AddRange(fileItems);
            for (int i = 0; i < fileItems.Length; i++)
            {
                urls.Add(ApiContext.BuildUrl(bucketName, fileItems[i]));
            }
        }
        this.UpdateText();
    }

    public void SetEnabled(bool enabled)
    {
        foreach (System.Windows.Forms.Control control in Controls)
        {
            control.Enabled = enabled;
        }
        foreach (System.Windows.Forms.ToolStripItem item in Items)
        {
            item.Enabled = enabled;
        }
    }

    private void UpdateText()
    {
        if (urls.Count <= 0)
        {
            urlTextBox.Text = StringTable.a(30317);
            return;
        }
        if (urls.Count > 1)
        {
            urlTextBox.Text = string.Format(StringTable.a(30367), urls.Count);
            return;
        }
        urlTextBox.Text = urls[0];
    }

    private void CopyUrls()
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        foreach (string url in urls)
        {
            stringBuilder.AppendFormat(StringTable.a(21091), url);
        }
        ClipboardHelper.CopyToClipboard(stringBuilder.ToString().Trim(new char[]
        {
            '\r',
            '\n'
        }));
    }

    private void OnCopyButtonClick(object sender, System.EventArgs e)
    {
        this.CopyUrls();
    }
}
