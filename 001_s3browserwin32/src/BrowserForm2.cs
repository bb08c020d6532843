using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The bucket window of Buckets>15 and the bucket context menu (MainForm3.ShowBrowserDialog, ShowFifthDialog), opened for the current bucket. Neither part declares it (002 calls it RunMaintenanceTask), so only what its callers show is written: the bucket it is opened for, and Close.
/// </summary>
public class BrowserForm2 : LayoutForm
{
    private string bucketName;
    private Label nameLabel;
    private Button closeButton;

    public BrowserForm2(string bucket) : base(new Size(400, 300))
    {
        InitializeComponent();
        RestoreSizeAndPosition();
        bucketName = bucket;
        nameLabel.Text = bucketName;
    }

    private void closeButton_Click(object sender, EventArgs e)
    {
        Close();
    }

    private void InitializeComponent()
    {
        nameLabel = new Label();
        closeButton = new Button();
        SuspendLayout();

        nameLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        nameLabel.AutoEllipsis = true;
        nameLabel.Location = new Point(13, 13);
        nameLabel.Size = new Size(ClientSize.Width - 26, 20);
        nameLabel.TabIndex = 0;

        // The Escape key presses the button of this name (LayoutForm.OnKeyDown).
        closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        closeButton.Image = (Image)s3browser_win32.Properties.Resources.Image138;
        closeButton.Location = new Point(ClientSize.Width - 113, ClientSize.Height - 49);
        closeButton.Margin = new Padding(4);
        closeButton.Name = StringTable.Get(54150);
        closeButton.Size = new Size(100, 36);
        closeButton.TabIndex = 1;
        closeButton.Text = StringTable.Get(55129);
        closeButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        closeButton.UseVisualStyleBackColor = true;
        closeButton.Click += new EventHandler(closeButton_Click);

        AutoScaleDimensions = new SizeF(8f, 16f);
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(closeButton);
        Controls.Add(nameLabel);
        Font = new Font(StringTable.Get(43007), 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
        Margin = new Padding(4);
        StartPosition = FormStartPosition.Manual;
        ResumeLayout(false);
    }
}
