/*
 * Shows transfer operations as rows of a ListView and shows a bottom banner that the user can
 * close. DownloadListItem keeps its AsyncOperation and a progress bar, created on first use, in a
 * two-slot Tag array. Callers build an item from an operation and call UpdateProgress repeatedly
 * to refresh its columns, its icon and a progress bar laid over the fourth column. Remove drops
 * the item together with that bar. InfoBanner docks to the bottom of its parent, stays hidden
 * until ShowMessage runs, and lays out its label and two links again whenever the text changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public class DownloadListItem : ListViewItem
{
    private ProgressBar pb
    {
        // On first read this creates the bar hidden and adds it to the owning ListView's controls,
        // so the item must already belong to a ListView.
        get
        {
            // Tag must be set to a two-slot object[] before any access: slot 0 holds the progress
            // bar, slot 1 the AsyncOperation.
            ProgressBar b = (ProgressBar)((object[])Tag)[0];
            if (b == null)
            {
                b = new ProgressBar();
                b.Maximum = 100;
                ((object[])Tag)[0] = b;
                b.Visible = false;
                ListView.Controls.Add(b);
            }

            return b;
        }
        set { ((object[])Tag)[0] = value; }
    }
    /// <summary>
    /// Reads the slot without going through pb, so checking for a bar never creates one.
    /// </summary>
    private bool hasPB
    {
        get { return (null != ((object[])Tag)[0]) ? true : false; }
    }
    public AsyncOperation Info
    {
        get { return (AsyncOperation)((object[])Tag)[1]; }
        set { ((object[])Tag)[1] = value; }
    }
    public string FileName
    {
        get
        {
            return Info.AuxiliaryText;
        }
    }
    /// <summary>
    /// True while the size column is empty because TimeoutTicks was -1; UpdateProgress fills that
    /// column once a size arrives.
    /// </summary>
    private bool firstTime = true;

    /// <summary>
    /// Tag is assigned before Info because Info writes into slot 1. The added columns are size,
    /// ETA, progress area, state name and prepare text.
    /// </summary>
    public DownloadListItem(AsyncOperation msi)
    {
        firstTime = (-1 == msi.TimeoutTicks);
        Tag = new object[2];
        Text = (String.IsNullOrEmpty(msi.Status)) ? msi.ObjectKey : msi.Status;
        SubItems.Add((firstTime) ? "" : SizeFormatter.FormatSize(msi.TimeoutTicks, false));
        SubItems.Add("");
        SubItems.Add("");
        SubItems.Add(msi.StateName);
        SubItems.Add("");
        Info = msi;
        SetImageIndex();
    }

    private void SetImageIndex()
    {
        // State 6 picks the second image of each pair, so a DeleteTask in state 6 gets 5 instead
        // of 4. CacheProbeTask always gets 6, and types that match no branch share 9 and 10.
        bool bOk = (6 != Info.State);
        if (Info is TransferTask1)
        {
            this.ImageIndex = (bOk) ? 0 : 1;
            return;
        }

        if (Info is TransferTask2)
        {
            this.ImageIndex = (bOk) ? 2 : 3;
            return;
        }

        if (Info is DeleteTask)
        {
            this.ImageIndex = (bOk) ? 4 : 5;
            return;
        }

        if (Info is CacheProbeTask)
        {
            this.ImageIndex = 6;
            return;
        }

        if (Info is CopyTask || Info is ChangeNotification || Info is DownloadTask)
        {
            this.ImageIndex = (bOk) ? 7 : 8;
            return;
        }

        if (Info is UploadTask3 || Info is ValidatedOperation)
        {
            this.ImageIndex = (bOk) ? 9 : 10;
            return;
        }

        this.ImageIndex = (bOk) ? 9 : 10;
    }

    public void UpdateProgress()
    {
        if (ListView == null)
            return;

        // With StartTicks 250 and TimeoutTicks 1000 this gives 25.
        float percent = (Info.StartTicks * 100f) / Info.TimeoutTicks;
        if (Info.TimeoutTicks > 0)
        {
            if (Info.StartTicks > 0)
                SubItems[2].Text = (percent > 0.001) ? String.Format(" ETA: {0:f1}s", percent) : String.Empty;
        }

        this.UpdateStatusText();

        if (!String.IsNullOrEmpty(Info.Status) && Text != Info.Status)
            Text = Info.Status;

        if (firstTime && -1 != Info.TimeoutTicks)
        {
            SubItems[1].Text = SizeFormatter.FormatSize(Info.TimeoutTicks, false);
            firstTime = false;
        }

        SubItems[5].Text = (Info.EndTicks > 0) ? String.Format("File prepare {0}", SizeFormatter.FormatSize(Info.EndTicks, false)) : String.Empty;

        // In state 2 the bar is shown and repositioned. A positive percent makes it continuous,
        // capped at 100, so 137.5 shows 100. Otherwise it runs as a marquee.
        if (2 == Info.State)
        {
            if (percent > 0.001)
            {
                pb.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
                pb.Value = (percent > 100.0) ? 100 : (int)percent;
            }
            else
            {
                pb.Style = ProgressBarStyle.Marquee;
            }

            pb.Visible = true;
            ResizeProgressBar();
            return;
        }

        // In other states an existing bar is hidden, and none is created.
        if (hasPB)
        {
            pb.Visible = false;
        }
    }

    public void UpdateStatusText()
    {
        // The column is rewritten only when the state name changed or the state is 6. After
        // rewriting, the icon is reselected.
        if (SubItems[4].Text != Info.StateName || 6 == Info.State)
        {
            SubItems[4].Text = Info.StateName;

            string str = "";
            if (!String.IsNullOrEmpty(Info.ErrorCode))
                str += String.Format("Temp file: {0}", Info.ErrorCode);

            if (!String.IsNullOrEmpty(Info.ErrorMessage))
                str += String.Format("x-amz-copy-source-range: {0}", Info.ErrorMessage);

            if (!String.IsNullOrEmpty(str))
                SubItems[4].Text += str;

            SetImageIndex();
        }
    }

    /// <summary>
    /// Matches the bar to the bounds of the fourth column, and any exception is swallowed.
    /// </summary>
    private void ResizeProgressBar()
    {
        try
        {
            if (false == hasPB)
                return;

            Rectangle r = SubItems[3].Bounds;
            ProgressBar pb = this.pb;
            if (pb.Top != r.Top)
                pb.Top = r.Top;
            if (pb.Left != r.Left)
                pb.Left = r.Left;
            if (pb.Width != r.Width)
                pb.Width = r.Width;
            if (pb.Height != r.Height)
                pb.Height = r.Height;
        }
        catch { }
    }

    /// <summary>
    /// The bar is a child control of the ListView rather than of the item, so it is removed and
    /// disposed before the item itself goes.
    /// </summary>
    public override void Remove()
    {
        if (hasPB)
        {
            ListView.Controls.Remove(pb);
            pb.Dispose();
            pb = null;
        }

        base.Remove();
    }
}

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

    /// <summary>
    /// Places upLink right after the label and closeLink 3 pixels after both. The height is the
    /// measured text plus 6, and the panel is moved to the bottom of its parent. Failures are
    /// logged.
    /// </summary>
    private void resize()
    {
        try
        {
            upLink.Left = lbl.Width;
            Size s = System.Windows.Forms.TextRenderer.MeasureText(lbl.Text, lbl.Font);
            Height = s.Height + 6;
            Padding = new System.Windows.Forms.Padding(2);
            closeLink.Left = lbl.Width + upLink.Width + 3;
            Top = Parent.Height - Height;
        }
        catch (Exception e)
        {
            Logger.Log.Error(Locale.get(16514) + e.ToString());
        }
    }

    public void ShowMessage(string msg)
    {
        // When licensed this returns at once. Otherwise at most one message is shown per 120000 ms
        // of Environment.TickCount.
        if (LicenseActivator.IsLicensed)
            return;

        // Don't flood users with such messages
        if (Environment.TickCount - _lastTick < (2 * 60 * 1000))
            return;

        _lastTick = Environment.TickCount;

        lbl.Text = msg;

        resize();
        Show();
    }

    private static void goToFolder(object s, EventArgs e)
    {
        HelpLauncher.ShowHelp(Endpoints.FaqUrl);
    }

    private void closeLink_Click(object sender, EventArgs e)
    {
        // The link's parent is this banner, so the whole banner hides until ShowMessage shows it
        // again.
        closeLink.Parent.Hide();
    }

    private int _lastTick = 0;
}
