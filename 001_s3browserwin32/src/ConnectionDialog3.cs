using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The tool window of Tools>9 (MainForm3.RunFifthTool). Neither part declares it (002 calls it da), so only what its caller shows is written: a window, and Close.
/// </summary>
public class ConnectionDialog3 : LayoutForm
{
    private Button closeButton;

    public ConnectionDialog3() : base(new Size(400, 300))
    {
        InitializeComponent();
        RestoreSizeAndPosition();
    }

    private void closeButton_Click(object sender, EventArgs e)
    {
        Close();
    }

    private void InitializeComponent()
    {
        closeButton = new Button();
        SuspendLayout();

        // The Escape key presses the button of this name (LayoutForm.OnKeyDown).
        closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        closeButton.Image = (Image)s3browser_win32.Properties.Resources.Image138;
        closeButton.Location = new Point(ClientSize.Width - 113, ClientSize.Height - 49);
        closeButton.Margin = new Padding(4);
        closeButton.Name = StringTable.Get(54150);
        closeButton.Size = new Size(100, 36);
        closeButton.TabIndex = 0;
        closeButton.Text = StringTable.Get(55129);
        closeButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        closeButton.UseVisualStyleBackColor = true;
        closeButton.Click += new EventHandler(closeButton_Click);

        AutoScaleDimensions = new SizeF(8f, 16f);
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(closeButton);
        Font = new Font(StringTable.Get(43007), 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
        Margin = new Padding(4);
        StartPosition = FormStartPosition.Manual;
        ResumeLayout(false);
    }
}
