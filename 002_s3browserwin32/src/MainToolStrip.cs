/*
 * Builds a top-docked toolbar with no grip and three buttons. The options and action buttons start
 * disabled until callers turn them on through SetOptionsEnabled and SetActionEnabled. The static
 * click handlers open a ServerAddressDialog, pass the current LinkHelper.Endpoint to
 * FileOperations.ay, or call FileOperations.d.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

internal sealed class MainToolStrip : ToolStrip
{
    public MainToolStrip()
    {
        GripStyle = ToolStripGripStyle.Hidden;
        Dock = DockStyle.Top;
        Padding = new Padding(0, 1, 0, 1);
        InitializeComponent();
    }

    public void ShowBalloonTip(string title, string text)
    {
        // A new ToolTip is made on each call.
        var toolTip = new ToolTip();
        toolTip.UseAnimation = true;
        toolTip.ToolTipIcon = ToolTipIcon.Info;
        toolTip.ToolTipTitle = title;
        toolTip.IsBalloon = true;
        toolTip.UseFading = true;
        toolTip.Show(string.Empty, this, 0);
        // The offsets are half the options button's size, measured from the strip's corner.
        // Because that button is added first, the balloon lands near its centre, and it closes
        // after 10000 ms.
        toolTip.Show(text, this, optionsButton.Width / 2, optionsButton.Height / 2, 10000);
    }

    public void SetOptionsEnabled(bool enabled)
    {
        optionsButton.Enabled = enabled;
    }

    public void SetActionEnabled(bool enabled)
    {
        actionButton.Enabled = enabled;
    }

    private void InitializeComponent()
    {
        SuspendLayout();
        optionsButton = new ToolStripButton();
        optionsButton.Enabled = false;
        optionsButton.Image = s3browser_win32.Properties.Resources.h;
        optionsButton.Padding = new Padding(0, 2, 0, 2);
        optionsButton.Text = StringTable.a(28926);
        optionsButton.ImageTransparentColor = Color.Magenta;
        optionsButton.ToolTipText = StringTable.a(754);
        optionsButton.Click += OnOptionsClick;
        Items.Add(optionsButton);
        actionButton = new ToolStripButton();
        actionButton.Image = s3browser_win32.Properties.Resources.co;
        actionButton.Padding = new Padding(0, 2, 0, 2);
        actionButton.Text = StringTable.a(28683);
        actionButton.ImageTransparentColor = Color.Magenta;
        actionButton.ToolTipText = StringTable.a(28677);
        actionButton.Click += OnActionClick;
        actionButton.Enabled = false;
        Items.Add(actionButton);
        toolsButton = new ToolStripButton();
        toolsButton.Image = s3browser_win32.Properties.Resources.gs;
        toolsButton.Padding = new Padding(0, 2, 0, 2);
        toolsButton.Text = StringTable.a(49220);
        toolsButton.ImageTransparentColor = Color.Magenta;
        toolsButton.ToolTipText = StringTable.a(28718);
        toolsButton.Enabled = true;
        toolsButton.Click += OnToolsClick;
        Items.Add(toolsButton);
        ResumeLayout();
        PerformLayout();
    }

    private static void OnOptionsClick(object sender, EventArgs e)
    {
        var asClient = new ServerAddressDialog();
        asClient.ShowDialog();
    }

    private static void OnActionClick(object sender, EventArgs e)
    {
        // This uses whichever endpoint the folder tree selected last.
        FileOperations.ay(LinkHelper.Endpoint);
    }

    private static void OnToolsClick(object sender, EventArgs e)
    {
        FileOperations.d();
    }

    private ToolStripButton optionsButton;
    private ToolStripButton actionButton;
    private ToolStripButton toolsButton;
}
