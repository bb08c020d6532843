using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The notice bar the transfer list (TransferQueue) shows at its bottom. Its copy is in
/// 002/SubBrowser.cs, whose other class (DownloadListItem) is the twin of the built
/// TransferListItem, so that file stays out of the build; this is its InfoBanner under the 001
/// names (002 Logger.Log.Error, Locale.get, HelpLauncher.ShowHelp and Endpoints.FaqUrl are
/// Logger.Instance.LogWarning, StringTable.a, HelpLauncher.ShowHelpTopic and AppStrings.Message17).
/// </summary>
public class InfoBanner : Panel
{
    private Label lbl = new Label();
    private LinkLabel upLink = new LinkLabel();
    private LinkLabel closeLink = new LinkLabel();

    public InfoBanner(Control parent)
    {
        this.Visible = false;
        Parent = parent;
        Dock = DockStyle.Bottom;
        BackColor = Color.PaleGreen;

        lbl.Text = "";
        lbl.AutoSize = true;
        lbl.Parent = this;

        upLink.Parent = this;
        upLink.AutoSize = true;
        upLink.Click += new EventHandler(goToFolder);
        upLink.Text = "Go to source bucket.";

        closeLink.Parent = this;
        closeLink.Text = "Close";
        closeLink.AutoSize = true;
        closeLink.Click += new EventHandler(closeLink_Click);

        resize();
    }

    private void resize()
    {
        try
        {
            upLink.Left = lbl.Width;
            Size s = System.Windows.Forms.TextRenderer.MeasureText(lbl.Text, lbl.Font);
            Height = s.Height + 6;
            Padding = new System.Windows.Forms.Padding(2);
            // Links are placed in a row after the label, with a 3 pixel gap before Close.
            closeLink.Left = lbl.Width + upLink.Width + 3;
            Top = Parent.Height - Height;
        }
        catch (Exception e)
        {
            Logger.Instance.LogWarning(StringTable.a(16514) + e.ToString());
        }
    }

    public void ShowMessage(string msg)
    {
        // Premium users never see the banner.
        if (LicenseActivator.IsLicensed)
            return;

        // Don't flood users with such messages
        if (Environment.TickCount - _lastTick < (2 * 60 * 1000))
            return;

        // Messages within two minutes of the last shown one are dropped, not queued; the check
        // subtracts TickCount values, with _lastTick starting at 0.
        _lastTick = Environment.TickCount;

        lbl.Text = msg;

        resize();
        Show();
    }

    private static void goToFolder(object s, EventArgs e)
    {
        HelpLauncher.ShowHelpTopic(AppStrings.Message17);
    }

    private void closeLink_Click(object sender, EventArgs e)
    {
        closeLink.Parent.Hide();
    }

    private int _lastTick = 0;
}
