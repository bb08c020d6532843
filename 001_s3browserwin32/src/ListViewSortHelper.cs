/*
 * Shows sort arrows in a list view's column headers. It fetches the native header control, then
 * for each column reads the format flags, changes only the two arrow bits and writes them back.
 * Each get comes before its set so that other format bits survive.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

public static class ListViewSortHelper
{
    private const uint LVM_GETHEADER = 0x101F;
    private const uint HDM_GETITEM = 0x120B;
    private const uint HDM_SETITEM = 0x120C;
    /// <summary>
    /// Limits each get and set to the fmt field, so text and width are left alone.
    /// </summary>
    private const int HDI_FORMAT = 0x0004;
    private const int HDF_SORTDOWN = 0x0200;
    private const int HDF_SORTUP = 0x0400;

    /// <summary>
    /// Sets the arrow on columnIndex and clears it on every other column; SortOrder.None or an
    /// out-of-range index clears all of them. Outside Windows the native header has no arrows, so nothing is set.
    /// </summary>
    public static void SetSortOrder(ListView listView, int columnIndex, SortOrder order)
    {
        if (Environment.OSVersion.Platform != PlatformID.Win32NT) return;
        IntPtr columnHeader = NativeFileApi.SendMessage(listView.Handle, LVM_GETHEADER, IntPtr.Zero, IntPtr.Zero);
        for (int columnNumber = 0; columnNumber <= listView.Columns.Count - 1; columnNumber++)
        {
            IntPtr columnPtr = new IntPtr(columnNumber);
            NativeFileApi.HeaderItem headerItem = new NativeFileApi.HeaderItem();
            headerItem.mask = HDI_FORMAT;
            // A zero reply marks failure, and the throw ends the loop, so later columns keep their
            // old arrows.
            if (NativeFileApi.SendMessage(columnHeader, HDM_GETITEM, columnPtr, ref headerItem) == IntPtr.Zero)
            {
                throw new Win32Exception();
            }
            if (order == SortOrder.None || columnNumber != columnIndex)
            {
                // Clears both arrow bits but keeps the rest, e.g. 0x0401 becomes 0x0001.
                headerItem.fmt &= ~HDF_SORTDOWN & ~HDF_SORTUP;
            }
            else
            {
                switch (order)
                {
                    case SortOrder.Ascending:
                        // Clearing the opposite bit first stops both arrows from showing, e.g.
                        // 0x0200 becomes 0x0400.
                        headerItem.fmt &= ~HDF_SORTDOWN;
                        headerItem.fmt |= HDF_SORTUP;
                        break;
                    case SortOrder.Descending:
                        headerItem.fmt &= ~HDF_SORTUP;
                        headerItem.fmt |= HDF_SORTDOWN;
                        break;
                }
            }
            if (NativeFileApi.SendMessage(columnHeader, HDM_SETITEM, columnPtr, ref headerItem) == IntPtr.Zero)
            {
                throw new Win32Exception();
            }
        }
    }
}
