/*
 * Orders list view rows by the current sort column, keeping a separate sort direction for each
 * column. Setting SortColumn selects the column and toggles its direction. Compare then applies
 * that direction as a sign to each comparison result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

public class ListViewColumnSorter : IComparer
{
    private int col;
    /// <summary>
    /// Sort direction for each column, keyed by column index. Column 0 starts ascending.
    /// </summary>
    public Dictionary<int, SortOrder> SortOrders = new Dictionary<int, SortOrder>();

    public ListViewColumnSorter()
    {
        SortOrders.Add(0, SortOrder.Ascending);
    }

    public int SortColumn
    {
        get
        {
            return col;
        }
        // A column seen for the first time starts ascending, and each later assignment flips it.
        // For example, setting 3 twice gives Ascending, then Descending.
        set
        {
            col = value;

            if (!SortOrders.ContainsKey(col))
            {
                SortOrders.Add(col, SortOrder.Ascending);
                return;
            }

            switch (SortOrders[col])
            {
                case SortOrder.Ascending:
                    SortOrders[col] = SortOrder.Descending;
                    break;
                default:
                    SortOrders[col] = SortOrder.Ascending;
                    break;
            }
        }
    }

    /// <summary>
    /// Multiplier for comparison results: 1 for ascending, -1 for any other order.
    /// </summary>
    private int Order
    {
        get
        {
            if (SortOrders[col] == SortOrder.Ascending)
            {
                return 1;
            }
            else { return -1; }
        }
    }

    /// <summary>
    /// Falls back to Ascending for a column that has no recorded direction.
    /// </summary>
    public SortOrder CurrentSortOrder
    {
        get
        {
            if (SortOrders.ContainsKey(col))
            {
                return SortOrders[col];
            }
            else
            {
                return SortOrder.Ascending;
            }
        }
    }


    public int Compare(object x, object y)
    {
        ListViewItem litem1 = x as ListViewItem;
        ListViewItem litem2 = y as ListViewItem;

        switch (this.SortColumn)
        {
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
			case 5:
			case 6:
                // Compares text without regard to case. When descending, the result of -1 for
                // "abc" vs "ABD" becomes 1.
                string s1 = litem1.SubItems[this.SortColumn].Text;
                string s2 = litem2.SubItems[this.SortColumn].Text;
                return string.Compare(s1, s2, true) * this.Order;
            case 7:
                // DateTime.Parse throws a FormatException if a cell's text is not a parseable
                // date.
                DateTime d1 = DateTime.Parse(litem1.SubItems[this.SortColumn].Text);
                DateTime d2 = DateTime.Parse(litem2.SubItems[this.SortColumn].Text);
                return DateTime.Compare(d1, d2) * this.Order;
            // Columns above 7 compare as equal, so they get no defined order.
            default:
                return 0;
        }
    }
}
