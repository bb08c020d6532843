/*
 * Orders TransferListItem rows of a list view by the selected column, reversing direction when the
 * same column is selected again. The SortColumn setter records a per-column SortOrder in
 * SortOrders, and Compare reads it through SortSign to negate results for descending sorts. Assign
 * SortColumn before sorting, since only that setter changes the order and Compare merely reads it.
 */
using System.Collections;

using System.Windows.Forms;
using System.Collections.Generic;

public class ColumnSorter2 : IComparer
{
    private int sortColumn;
    public Dictionary<int, SortOrder> SortOrders = new Dictionary<int, SortOrder>();
    public ColumnSorter2()
    {
        // sortColumn starts at 0, so column 0 is seeded Ascending and the first assignment of
        // SortColumn = 0 flips it to Descending, while any other column starts Ascending.
        SortOrders.Add(sortColumn, SortOrder.Ascending);
    }
    public int SortColumn
    {
        get
        {
            return sortColumn;
        }
        set
        {
            sortColumn = value;
            // Each column remembers its own last order, so reselecting a column, even after others
            // were sorted, flips its stored order.
            if (SortOrders.ContainsKey(sortColumn))
            {
                if (SortOrder.Ascending == this.SortOrders[sortColumn])
                {
                    this.SortOrders[sortColumn] = SortOrder.Descending;
                }
                else
                {
                    this.SortOrders[sortColumn] = SortOrder.Ascending;
                }
            }
            else
            {
                SortOrders.Add(sortColumn, SortOrder.Ascending);
            }

        }
    }
    private int SortSign
    {
        get
        {
            // The key is always present, since both the constructor and the setter add the current
            // column.
            return (SortOrder.Ascending == this.SortOrders[sortColumn]) ? 1 : -1;
        }
    }
    public SortOrder CurrentSortOrder
    {
        get
        {
            return SortOrders.ContainsKey(sortColumn) ? this.SortOrders[sortColumn] : SortOrder.Ascending;
        }
    }
    public int Compare(object x, object y)
    {
        TransferListItem left = x as TransferListItem;
        TransferListItem right = y as TransferListItem;
        switch (this.SortColumn)
        {
            case 0:
            case 4:
                // Case-insensitive comparison of the text shown in this column.
                return string.Compare(left.SubItems[this.SortColumn].Text, right.SubItems[this.SortColumn].Text, true) * this.SortSign;
            case 1:
                if (left.Info.TimeoutTicks > right.Info.TimeoutTicks)
                {
                    return this.SortSign;
                }
                else if (left.Info.TimeoutTicks < right.Info.TimeoutTicks)
                {
                    return -1 * this.SortSign;
                }
                else
                {
                    return 0;
                }
            case 2:
            case 3:
                {
                    // Progress is StartTicks as a percentage of TimeoutTicks, e.g. 50 of 200 gives
                    // 25; a zero or negative TimeoutTicks leaves progress at 0 rather than
                    // dividing by it.
                    float leftProgress = 0;
                    if (left.Info.TimeoutTicks > 0)
                    {
                        leftProgress = ((float)left.Info.StartTicks * 100) / ((float)left.Info.TimeoutTicks);
                    }

                    float rightProgress = 0;
                    if (right.Info.TimeoutTicks > 0)
                    {
                        rightProgress = ((float)right.Info.StartTicks * 100) / ((float)right.Info.TimeoutTicks);
                    }

                    if (leftProgress > rightProgress)
                    {
                        return this.SortSign;
                    }
                    else if (leftProgress < rightProgress)
                    {
                        return -1 * this.SortSign;
                    }
                    return 0;
                }
            case 5:
                {
                    if (left.Info.EndTicks > right.Info.EndTicks)
                    {
                        return this.SortSign;
                    }
                    else if (left.Info.EndTicks < right.Info.EndTicks)
                    {
                        return -1 * this.SortSign;
                    }
                    return 0;
                }
        }
        // Columns without a case compare as equal.
        return 0;
    }
}
