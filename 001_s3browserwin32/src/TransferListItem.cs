/*
 * A list-view row that shows one asynchronous operation: its name or status, size, percent, an
 * embedded progress bar, state with error details, and an icon chosen by operation type and state.
 * Tag holds a two-slot array, with the lazily created ProgressBar in slot 0 and the operation in
 * slot 1. The constructor fills the columns and sets the icon. UpdateDisplay then refreshes text,
 * size, percent and details, and shows the bar over column 3 only while State is 2. Remove
 * detaches and disposes the bar before removing the row.
 */
using System.Drawing;
using System.Windows.Forms;

public class TransferListItem : ListViewItem
{
    private ProgressBar ProgressControl
    {
        get
        {
            // Slot 0 of Tag. On first read the bar is created hidden with range 0 to 100 and added
            // to the owning ListView's Controls so it draws over the row, so the item must already
            // be in a ListView.
            var l = (ProgressBar)((object[])Tag)[0];
            if (null == l)
            {
                l = new ProgressBar();
                l.Visible = false;
                l.Maximum = 100;
                ((object[])Tag)[0] = l;
                ListView.Controls.Add(l);
            }
            return l;
        }
        set
        {
            ((object[])Tag)[0] = value;
        }
    }

    private bool HasProgressControl
    {
        get
        {
            // Tests slot 0 directly, so checking never creates a bar the way the ProgressControl
            // getter does.
            return null != ((object[])Tag)[0];
        }
    }

    public AsyncOperation Info
    {
        get
        {
            return (AsyncOperation)((object[])Tag)[1];
        }

        set
        {
            ((object[])Tag)[1] = value;
        }
    }

    public  string InfoKey
    {
        get
        {
            return Info.AuxiliaryText;
        }
    }
    private bool sizeUnknown = true;

    public  TransferListItem(AsyncOperation operation) {
        // A TimeoutTicks of -1 leaves the size column blank until UpdateDisplay sees a known
        // value.
        sizeUnknown = -1L == operation.TimeoutTicks;
        Tag = new object[2];
        Text = string.IsNullOrEmpty(operation.Status) ? operation.ObjectKey : operation.Status;
        SubItems.Add(!sizeUnknown ? ByteSizeFormatter.FormatByteSize(operation.TimeoutTicks, false) : "");
        Info = operation;
        UpdateIcon();
        SubItems.Add(operation.StateName);
        SubItems.Add("");
        SubItems.Add("");
        SubItems.Add("");
    }

    private void UpdateIcon() {
        // State 6 picks the second icon of each pair. HeadRequestTask gets icon 6 in every state.
        bool notFailed = 6 != Info.State;

        var l = Info as HttpFileTransfer;

        if (null != l)
        {
            ImageIndex = notFailed ? 0 : 1;
            return;
        }

        if (Info is ZipJobBase)
        {
            ImageIndex = notFailed ? 2 : 3;
            return;
        }

        if (Info is SimpleRequestTask)
        {
            ImageIndex = notFailed ? 4 : 5;
            return;
        }

        if (Info is HeadRequestTask)
        {
            ImageIndex = 6;
            return;
        }

        if ((Info is PathResolver) || (Info is FeedDownloadTask) || (Info is XmlPageCrawler))
        {
            ImageIndex = notFailed ? 7 : 8;
            return;
        }

        if ((Info is SequenceStep) || (Info is SignedRequest))
        {
            ImageIndex = notFailed ? 9 : 10;
            return;
        }

        // Any other operation type shares the SequenceStep and SignedRequest pair.
        ImageIndex = notFailed ? 9 : 10;
        return;
    }

    public  void UpdateDisplay() {
        ListView v = ListView;

        if (null == v)
        {
            return;
        }


        // The percent is StartTicks over TimeoutTicks, so 250 of 1000 gives 25. Column 2 is
        // written only when both counts are positive, and a value at or below 0.001 clears it.
        float percent = Info.StartTicks * 100.0f / Info.TimeoutTicks;

        if (Info.TimeoutTicks > 0 && Info.StartTicks > 0)
        {
            SubItems[2].Text = percent > 0.001f ? string.Format(StringTable.a(29078), percent) : string.Empty;
        }

        UpdateDetails();

        if (!string.IsNullOrEmpty(Info.Status))
        {
            if (Text != Info.Status)
            {
                Text = Info.Status;
            }
        }

        // The size is written once, when it first becomes known. Clearing the flag stops later
        // writes.
        if (sizeUnknown && -1L != Info.TimeoutTicks)
        {
            SubItems[1].Text = ByteSizeFormatter.FormatByteSize(Info.TimeoutTicks, false);
            sizeUnknown = false;
        }

        // A positive EndTicks is shown in column 5 as a formatted byte size; otherwise the column
        // is emptied.
        SubItems[5].Text = Info.EndTicks > 0 ? string.Format(StringTable.a(29081), ByteSizeFormatter.FormatByteSize(Info.EndTicks, false)) : string.Empty;

        // In state 2, a percent above 0.001 gives a continuous bar clamped to 100, so 130 shows
        // 100; otherwise the bar runs as a marquee. In other states an existing bar is hidden, and
        // no bar is created.
        if (2 == Info.State)
        {
            if (percent > 0.001f)
            {
                ProgressControl.Style = ProgressBarStyle.Continuous;
                ProgressControl.Value = percent > 100 ? 100 : (int)percent;
                ProgressControl.Visible = true;
                PositionProgressControl();
            }
            else
            {
                ProgressControl.Style = ProgressBarStyle.Marquee;
                ProgressControl.Visible = true;
                PositionProgressControl();
            }
        }
        else if (HasProgressControl)
        {
            ProgressControl.Visible = false;
        }
    }

    public  void UpdateDetails() {
        // Rebuilt when StateName changes, and on every call while State is 6, so failure details and the
        // failed icon appear. Once details are appended, the text no longer equals StateName, so the
        // rebuild repeats on each call.
        if (SubItems[4].Text != Info.StateName || 6 == Info.State)
        {
            SubItems[4].Text = Info.StateName;

            string details = "";

            if (!string.IsNullOrEmpty(Info.ErrorCode))
            {
                details += string.Format(StringTable.a(29063), Info.ErrorCode);
            }

            if (!string.IsNullOrEmpty(Info.ErrorMessage))
            {
                details += string.Format(StringTable.a(29068), Info.ErrorMessage);
            }

            if (!string.IsNullOrEmpty(details))
            {
                SubItems[4].Text += details;
            }

            UpdateIcon();
        }

    }

    /// <summary>
    /// Fits the bar to column 3's bounds, assigning only the properties that differ. Any exception
    /// from reading the bounds or setting them is ignored.
    /// </summary>
    private void PositionProgressControl() {
        try
        {
            if (!HasProgressControl)
            {
                return;
            }

            Rectangle bounds = SubItems[3].Bounds;

            if (ProgressControl.Top != bounds.Top)
            {
                ProgressControl.Top = bounds.Top;
            }

            if (ProgressControl.Left != bounds.Left)
            {
                ProgressControl.Left = bounds.Left;
            }

            if (ProgressControl.Width != bounds.Width)
            {
                ProgressControl.Width = bounds.Width;
            }

            if (ProgressControl.Height != bounds.Height)
            {
                ProgressControl.Height = bounds.Height;
            }

        }
        catch { }
    }

    /// <summary>
    /// The bar is removed from ListView.Controls while ListView is still set, then disposed.
    /// Clearing slot 0 makes HasProgressControl false afterwards.
    /// </summary>
    public  override void Remove() {
        if (HasProgressControl)
        {
            ListView.Controls.Remove(ProgressControl);
            ProgressControl.Dispose();
            ProgressControl = null;
        }

        base.Remove();
    }
}
