using System;
using System.ComponentModel;
using System.Windows.Forms;

public static class ListViewSortHelper
{
	/// <summary>
	/// Shows a sort indicator on one column header of a ListView and clears it from every other
	/// column. Each header's flags are read, changed and written back through native calls, and a
	/// failed call throws Win32Exception.
	/// </summary>
	public static void SetColumnSortIndicator(ListView listView, int sortColumn, SortOrder order)
	{
		NativeFileMethods.pe item = default(NativeFileMethods.pe);
		IntPtr header = NativeFileMethods.v(listView.Handle, 4127u, IntPtr.Zero, IntPtr.Zero);
		for (int column = 0; column <= listView.Columns.Count - 1; column++)
		{
			IntPtr index = new IntPtr(column);
			item = default(NativeFileMethods.pe);
			item.a = 4;
			if (NativeFileMethods.w(header, 4619u, index, ref item) == IntPtr.Zero)
			{
				throw new Win32Exception();
			}
			if (order != SortOrder.None && column == sortColumn)
			{
				switch (order)
				{
				case SortOrder.Ascending:
					// 1024 (0x400) and 512 (0x200) are opposite indicator bits. -513 clears 0x200
					// before 0x400 is set, and descending does the reverse.
					item.f &= -513;
					item.f |= 1024;
					break;
				case SortOrder.Descending:
					item.f &= -1025;
					item.f |= 512;
					break;
				}
			}
			else
			{
				// -1537 is ~0x600, which clears both bits. With SortOrder.None, every column ends
				// up with no indicator.
				item.f &= -1537;
			}
			if (NativeFileMethods.w(header, 4620u, index, ref item) == IntPtr.Zero)
			{
				throw new Win32Exception();
			}
		}
	}
}
