/*
 * Sorts DownloadListItem rows by a chosen column and keeps a separate ascending or descending
 * state for each column. Setting ColumnIndex picks the column and updates its state, then Compare
 * reads that column and flips each result's sign for descending order.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;

public class ColumnSorter2 : IComparer {
    private int columnIndex;
    public Dictionary<Int32,SortOrder> SortOrders = new Dictionary<Int32, SortOrder>();

    /// <summary>
    /// columnIndex starts at 0, so column 0 is seeded as ascending and SortSign can read it before
    /// any column is set.
    /// </summary>
    public ColumnSorter2() {
        SortOrders.Add(columnIndex, SortOrder.Ascending);
    }

    public int ColumnIndex {
        get {
            return columnIndex;
        }
        // Choosing a new column starts it ascending, and choosing it again toggles it: setting 3
        // gives Ascending, setting 3 again gives Descending.
        set {
            columnIndex = value;
            if (!SortOrders.ContainsKey(columnIndex)) {
                SortOrders.Add(columnIndex, SortOrder.Ascending);
            }
            else {
                if (SortOrders[columnIndex] == SortOrder.Ascending) {
                    SortOrders[columnIndex] = SortOrder.Descending;
                }
                else {
                    SortOrders[columnIndex] = SortOrder.Ascending;
                }
            }
        }
    }

    /// <summary>
    /// Multiplies comparisons by 1 or -1. The key is always present because the constructor and the
    /// setter both add it.
    /// </summary>
    private int SortSign
    {
        get
        {
            return (SortOrders[columnIndex] == SortOrder.Ascending) ? 1 : -1;
        }
    }

    public SortOrder CurrentSortOrder
    {
        get
        {
            return SortOrders.ContainsKey(columnIndex) ? SortOrders[columnIndex] : SortOrder.Ascending;
        }
    }

    public int Compare(object x, object y) {
        DownloadListItem fnx = x as DownloadListItem;
        DownloadListItem fny = y as DownloadListItem;

        switch (this.ColumnIndex) {
            case 0:
            case 4:
                return String.Compare(fnx.SubItems[this.ColumnIndex].Text, fny.SubItems[this.ColumnIndex].Text, true) * this.SortSign;
            case 1:
                return ((fnx.Info.TimeoutTicks > fny.Info.TimeoutTicks) ? 1 : ((fnx.Info.TimeoutTicks < fny.Info.TimeoutTicks) ? -1 : 0)) * this.SortSign;
            case 2:
            case 3:
                // Ranks by StartTicks as a percentage of TimeoutTicks, so 50 of 200 gives 25. A
                // zero timeout gives 0, which avoids dividing by zero.
                float fxpx = 0;
                if (fnx.Info.TimeoutTicks > 0) fxpx = (float)fnx.Info.StartTicks * 100 / (float)fnx.Info.TimeoutTicks;
                float fypx = 0;
                if (fny.Info.TimeoutTicks > 0) fypx = (float)fny.Info.StartTicks * 100 / (float)fny.Info.TimeoutTicks;
                if(fxpx > fypx){
                    return this.SortSign;
                }else if(fxpx < fypx){
                    return (-1) * this.SortSign;
                }else{
                    return 0;
                }
            case 5:
                if (fnx.Info.EndTicks > fny.Info.EndTicks)
                {
                    return this.SortSign;
                }
                else if (fnx.Info.EndTicks < fny.Info.EndTicks)
                {
                    return (-1) * this.SortSign;
                }
                else
                {
                    return 0;
                }
        }
        // Any other column makes every pair compare equal.
        return 0;
    }
}
