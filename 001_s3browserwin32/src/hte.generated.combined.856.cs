/*
 * Orders ListView rows by a chosen column and flips direction when the same column is chosen
 * again. Setting SortColumn records or toggles that column's direction in a dictionary. Compare
 * then applies it through DirectionFactor. Column 2 compares each item's Tag as a long, column 9
 * parses dates, and the other listed columns compare text case-insensitively.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

internal sealed class ColumnSorter : IComparer {
	int sortColumn;
	public Dictionary<int, SortOrder> ColumnSortOrders = new Dictionary<int, SortOrder>();

	public ColumnSorter() {
		// Column 0 is pre-registered, so setting SortColumn to 0 the first time flips it to
		// Descending.
		ColumnSortOrders.Add(sortColumn, SortOrder.Ascending);
	}

	public int SortColumn { get { return sortColumn; } set {
		sortColumn = value;
		// A new column starts Ascending, and any later assignment, even of the same value, flips
		// its direction.
		if (!ColumnSortOrders.ContainsKey(sortColumn)) {
			ColumnSortOrders.Add(sortColumn, SortOrder.Ascending);
			return;
		}
		if (ColumnSortOrders[sortColumn] == SortOrder.Ascending) ColumnSortOrders[sortColumn] = SortOrder.Descending;
		else ColumnSortOrders[sortColumn] = SortOrder.Ascending;
	} }

	private int DirectionFactor { get {
		// Descending yields -1, so multiplying a comparison result by it reverses the order, for
		// example turning 1 into -1.
		if (ColumnSortOrders[sortColumn] != SortOrder.Ascending) return -1;
		return 1;
	} }

	public SortOrder CurrentSortOrder { get {
		if (ColumnSortOrders.ContainsKey(sortColumn)) return ColumnSortOrders[sortColumn];
		return SortOrder.Ascending;
	} }

	public int Compare(object x, object y) {
		ListViewItem first = x as ListViewItem;
		ListViewItem second = y as ListViewItem;
		switch (SortColumn) {
		case 0:
		case 1:
		case 3:
		case 4:
		case 5:
		case 6:
		case 7:
		case 8:
			string firstText = first.SubItems[SortColumn].Text;
			string secondText = second.SubItems[SortColumn].Text;
			return string.Compare(firstText, secondText, true) * DirectionFactor;
		case 2:
			// Size sorts on the Tag, which must hold a boxed long, rather than on the displayed
			// text.
			decimal firstSize = (decimal)(long)first.Tag;
			decimal secondSize = (decimal)(long)second.Tag;
			return decimal.Compare(firstSize, secondSize) * DirectionFactor;
		case 9:
			DateTime firstDate = DateTime.Parse(first.SubItems[SortColumn].Text);
			DateTime secondDate = DateTime.Parse(second.SubItems[SortColumn].Text);
			return DateTime.Compare(firstDate, secondDate) * DirectionFactor;
		default:
			return 0;
		}
	}
}
