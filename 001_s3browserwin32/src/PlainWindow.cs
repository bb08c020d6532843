using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The shared body of the windows that neither part declares and whose callers show no more than
/// what they are opened for (BrowserForm2, TextPromptDialog, ConnectionDialog3, MainForm2,
/// ObjectBrowserForm, S3BrowserForm): a window with the name it is opened for, if any, and Close.
/// </summary>
public class PlainWindow : LayoutForm
{
    private Label nameLabel;
    private Button closeButton;

    public PlainWindow(Size size, string name) : base(size)
    {
        InitializeComponent(name);
        RestoreSizeAndPosition();
    }

    private void closeButton_Click(object sender, EventArgs e)
    {
        Close();
    }

    private void InitializeComponent(string name)
    {
        closeButton = new Button();
        SuspendLayout();

        // The Escape key presses the button of this name (LayoutForm.OnKeyDown).
        closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        closeButton.Image = s3browser_win32.Properties.Resources.Image138;
        closeButton.Location = new Point(ClientSize.Width - 113, ClientSize.Height - 49);
        closeButton.Margin = new Padding(4);
        closeButton.Name = StringTable.Get(54150);
        closeButton.Size = new Size(100, 36);
        closeButton.TabIndex = 1;
        closeButton.Text = StringTable.Get(55129);
        closeButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        closeButton.UseVisualStyleBackColor = true;
        closeButton.Click += new EventHandler(closeButton_Click);
        Controls.Add(closeButton);

        if (null != name)
        {
            nameLabel = new Label();
            nameLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            nameLabel.AutoEllipsis = true;
            nameLabel.Location = new Point(13, 13);
            nameLabel.Size = new Size(ClientSize.Width - 26, 20);
            nameLabel.TabIndex = 0;
            nameLabel.Text = name;
            Controls.Add(nameLabel);
        }

        AutoScaleDimensions = new SizeF(8f, 16f);
        AutoScaleMode = AutoScaleMode.Font;
        Font = new Font(StringTable.Get(43007), 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
        Margin = new Padding(4);
        StartPosition = FormStartPosition.Manual;
        ResumeLayout(false);
    }
}
