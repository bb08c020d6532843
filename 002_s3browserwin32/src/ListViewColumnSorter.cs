/*
 * Sorts ListView items by one column and remembers a sort direction for each column index. Setting
 * SortColumn toggles that column's direction, and Compare multiplies each column comparison by
 * OrderSign.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

internal sealed class ListViewColumnSorter : IComparer
{
	public ListViewColumnSorter()
	{
		// Seeds column 0 so that OrderSign finds an entry before any column is set.
		this.SortOrders.Add(this.sortColumn, SortOrder.Ascending);
	}

	public int SortColumn
	{
		get
		{
			return this.sortColumn;
		}
		// Setting a column flips its direction: a new column starts Ascending, and setting it
		// again makes it Descending.
		set
		{
			this.sortColumn = value;
			if (!this.SortOrders.ContainsKey(this.sortColumn))
			{
				this.SortOrders.Add(this.sortColumn, SortOrder.Ascending);
				return;
			}
			if (SortOrder.Ascending == this.SortOrders[this.sortColumn])
			{
				this.SortOrders[this.sortColumn] = SortOrder.Descending;
				return;
			}
			this.SortOrders[this.sortColumn] = SortOrder.Ascending;
		}
	}

	private int OrderSign
	{
		get
		{
			if (SortOrder.Ascending != this.SortOrders[this.sortColumn])
			{
				return -1;
			}
			return 1;
		}
	}

	public SortOrder CurrentOrder
	{
		get
		{
			if (this.SortOrders.ContainsKey(this.sortColumn))
			{
				return this.SortOrders[this.sortColumn];
			}
			return SortOrder.Ascending;
		}
	}

	public int Compare(object x, object y)
	{
		ListViewItem listViewItem = x as ListViewItem;
		ListViewItem listViewItem2 = y as ListViewItem;
		switch (this.SortColumn)
		{
		case 0:
		case 1:
		case 3:
		case 4:
		case 5:
		case 6:
		case 7:
		case 8:
			return string.Compare(listViewItem.SubItems[this.SortColumn].Text, listViewItem2.SubItems[this.SortColumn].Text, true) * this.OrderSign;
		case 2:
			// Column 2 compares the Tag unboxed as a long, not the displayed text.
			return decimal.Compare((decimal)((long)listViewItem.Tag), (decimal)((long)listViewItem2.Tag)) * this.OrderSign;
		case 9:
			// Date text that cannot be parsed throws out of the sort.
			return DateTime.Compare(DateTime.Parse(listViewItem.SubItems[this.SortColumn].Text), DateTime.Parse(listViewItem2.SubItems[this.SortColumn].Text)) * this.OrderSign;
		default:
			// Any other column counts the two items as equal.
			return 0;
		}
	}

	private int sortColumn;

	public Dictionary<int, SortOrder> SortOrders = new Dictionary<int, SortOrder>();
}
