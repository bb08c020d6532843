/*
 * Orders ListView items by one column while remembering a sort direction per column. Assigning
 * SortColumn selects the column and sets or flips its direction; Compare then reads both,
 * comparing text case-insensitively for columns 0 to 6 and parsed dates for column 7.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

// Implements a column sorter for ListView
public class ColumnSorter : IComparer {
    private int sortColumn;
    public Dictionary<int, SortOrder> SortOrders = new Dictionary<int, SortOrder>();

    public ColumnSorter() {
        // sortColumn is still 0 here, so column 0 starts ascending and its first explicit
        // selection flips it to descending.
        SortOrders.Add(sortColumn, SortOrder.Ascending);
    }

    public int SortColumn {
        get { return sortColumn; }
        set {
            sortColumn = value;

            // A newly selected column starts ascending and reselecting it toggles, so column 3 set
            // twice gives Ascending then Descending.
            if (!SortOrders.ContainsKey(sortColumn)) {
                // Set to ascending order
                SortOrders.Add(sortColumn, SortOrder.Ascending);
            }
            else
            {
                // Swap sort order
                if (SortOrder.Ascending == SortOrders[sortColumn])
                    SortOrders[sortColumn] = SortOrder.Descending;
                else
                    SortOrders[sortColumn] = SortOrder.Ascending;
            }
        }
    }

    /// <summary>
    /// Returns -1 for Descending, so multiplying a comparison result by it reverses the order.
    /// </summary>
    private int SortDirection {
        get {
            // Sort order
            if (SortOrder.Ascending != SortOrders[sortColumn])
                return -1;

            return 1;
        }
    }

    public SortOrder CurrentSortOrder {
        get {
            if (SortOrders.ContainsKey(sortColumn))
                return SortOrders[sortColumn];
            else
                return SortOrder.Ascending;
        }
    }

    public int Compare(object x, object y) {
        ListViewItem item1 = x as ListViewItem;
        ListViewItem item2 = y as ListViewItem;

        // Compare Key values
        switch (this.SortColumn)
        {
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
                return string.Compare(item1.SubItems[this.SortColumn].Text, item2.SubItems[this.SortColumn].Text, true) * this.SortDirection;

            case 7:
                // Column 7 text must parse as a date, otherwise Parse throws.
                DateTime date1 = DateTime.Parse(item1.SubItems[this.SortColumn].Text);
                DateTime date2 = DateTime.Parse(item2.SubItems[this.SortColumn].Text);
                return DateTime.Compare(date1, date2) * this.SortDirection;
        }

        // Columns outside 0 to 7 compare as equal, leaving items unordered.
        return 0;
    }
}
