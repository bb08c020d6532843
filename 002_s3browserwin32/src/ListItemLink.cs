/*
 * Overlays a LinkLabel on a FileListView, aligned to the second subitem of the list item found by
 * key, with a second label just right of it for detail text. Each hooked list event (column
 * resize, selection change, info dismissal, directory opened) reruns SetPosition. SetPosition
 * hides both controls when no item matches and otherwise moves them. The link's colours mirror
 * whether the matched item is selected, and leaving the list resets them.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

public class ListItemLink : LinkLabel
{
    private FileListView m_Et2;

    public string LinkText { set { Text = value; SetPosition(); } }
    public string DetailText { set { m_Text3Label.Text = value; SetPosition(); } }
    private Label m_Text3Label;

    /// <summary>
    /// Overwritten in the constructor with the current LinkColor, so DeselectThisList restores the
    /// link's own starting colour.
    /// </summary>
    private Color m_NormalHighlightColor = SystemColors.HotTrack;

    private string listviewItemKey;

    /// <summary>
    /// Looked up again on every read, so it follows changes to the list's contents; it may be null.
    /// </summary>
    public ListViewItem MatchedItem { get { return BaseForm.FoundInExtraItemsListView(listviewItemKey, m_Et2, 0); } }

    public ListItemLink(FileListView et2, string key)
    {
        // Captured before anything recolours the link.
        m_NormalHighlightColor = LinkColor;
        Parent = et2;
        AutoSize = true;
        listviewItemKey = key;
        m_Et2 = et2;

        HookEvents();

        MouseDown += new MouseEventHandler(this.MouseDownItemCount);

        m_Text3Label = new Label();
        m_Text3Label.Parent = m_Et2;
        m_Text3Label.AutoSize = true;

        // Runs after the detail label exists, so both controls are placed at once.
        SetPosition();
    }


    private void HookEvents()
    {
        m_Et2.ColumnWidthChanging += new ColumnWidthChangingEventHandler(this.EtColumnWidthChanging);
        m_Et2.SelectedIndexChanged += new EventHandler(this.EtSelectedIndexChanged);
        m_Et2.InfoDismissed += new EventHandler(this.EtInfoDismissed);
        m_Et2.DirectoryOpened += new EventHandler(this.EtDirectoryOpened);
        m_Et2.Leave += new EventHandler(this.EtLeave);
    }

    private void SetPosition()
    {
        if (m_Et2.IsDisposed)
            return;

        ListViewItem thatItem = this.MatchedItem;
        ListViewItem.ListViewSubItem largestSubitem = null;

        if (thatItem != null && thatItem.SubItems != null)
        {
            largestSubitem = thatItem.SubItems[1];
        }

        // Without a matched item, both controls are hidden rather than left at stale positions.
        Visible = !(null == thatItem);

        if (m_Text3Label != null)
            m_Text3Label.Visible = !(null == thatItem);

        // An item that exists but has no subitem to align to is logged as an error.
        if (null == largestSubitem)
        {
            if (thatItem != null)
                Logger.Instance.Error(StringTable.a(19934));
            return;
        }

        Size measure = TextRenderer.MeasureText(largestSubitem.Text, thatItem.Font);

        int iconWidth = (null != thatItem.ListView.SmallImageList) ? thatItem.ListView.SmallImageList.ImageSize.Width : 0;

        try
        {
            // Centres the link vertically in the subitem, e.g. bounds top 40, height 20 and link
            // height 14 give Top 43.
            Top = largestSubitem.Bounds.Top + (largestSubitem.Bounds.Height - this.Height) / 2;
            // Starts after the subitem's measured text plus the small icon width and a 2-pixel
            // gap, e.g. 100 + 30 + 16 + 2 = 148.
            Left = largestSubitem.Bounds.Left + measure.Width + iconWidth + 2;
            Width = largestSubitem.Bounds.Width - 3;

            if (m_Text3Label != null)
            {
                m_Text3Label.Left = Left + Width;
                m_Text3Label.Top = Top;
            }
            
        }
        catch (Exception ex)
        {
            Logger.Instance.Error("Etlink.SetPosition:" + ex.ToString());
        }
    }

    private void SelectThisList()
    {
        BackColor = SystemColors.MenuHighlight;
        LinkColor = SystemColors.HighlightText;
    }

    private void DeselectThisList()
    {
        BackColor = SystemColors.Window;
        LinkColor = m_NormalHighlightColor;
    }


    private void MouseDownItemCount(object sender, MouseEventArgs e)
    {
        // Pressing the link clears an existing selection of its item instead of selecting it.
        ListViewItem et = this.MatchedItem;
        if (et != null && et.Selected)
        {
            et.Selected = false;
            DeselectThisList();
        }
    }
    private void EtColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
    {
        SetPosition();
    }

    private void EtInfoDismissed(object sender, EventArgs e)
    {
        SetPosition();
    }

    private void EtDirectoryOpened(object sender, EventArgs e)
    {
        SetPosition();
    }

    private void EtSelectedIndexChanged(object sender, EventArgs e)
    {
        SetPosition();

        ListViewItem et = this.MatchedItem;

        if (et != null && et.Selected)
            SelectThisList();
        else
            DeselectThisList();
    }

    private void EtLeave(object sender, EventArgs e)
    {
        DeselectThisList();
    }


}
