/*
 * Shows a listing in a five-column details view with an optional parent row, selection restore,
 * wildcard filtering, column sorting, drag-and-drop and an info panel. PopulateItems turns a
 * record's children into rows and adds them to allItems, the full unfiltered list. ApplyFilter
 * then rebuilds the visible Items from allItems using the stored filter. Opening a row raises
 * ItemsChanged with a new path and pushes the row's name onto selectionHistory, so a later
 * PopulateItems can reselect it. Most selection or content changes end in UpdateSelection, which
 * syncs ApiContext and raises SelectionChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

internal sealed class FileListView : BufferedListView
{
	public delegate void NotifyHandler();

	public delegate void DirectoryChangedHandler(string _new_directory);

	private class ListViewItemComparer : IComparer
	{
		/// <summary>
		/// Holds a sort order for each column index clicked so far, so each column keeps its own
		/// direction between clicks.
		/// </summary>
		public Dictionary<int, SortOrder> sortOrders = new Dictionary<int, SortOrder>();

		private int sortColumn;

		public int SortColumn
		{
			get
			{
				return sortColumn;
			}
			set
			{
				// Setting this property is also a toggle. A column seen for the first time starts
				// Ascending, and each later assignment flips its order.
				sortColumn = value;
				if (!sortOrders.ContainsKey(sortColumn))
				{
					sortOrders.Add(sortColumn, SortOrder.Ascending);
				}
				else if (SortOrder.Ascending == sortOrders[sortColumn])
				{
					sortOrders[sortColumn] = SortOrder.Descending;
				}
				else
				{
					sortOrders[sortColumn] = SortOrder.Ascending;
				}
			}
		}

		private int SortDirection
		{
			get
			{
				// Gives the multiplier applied to every column comparison: 1 for Ascending and -1
				// otherwise.
				if (SortOrder.Ascending != sortOrders[sortColumn])
				{
					return -1;
				}
				return 1;
			}
		}

		public SortOrder CurrentSortOrder
		{
			get
			{
				if (sortOrders.ContainsKey(sortColumn))
				{
					return sortOrders[sortColumn];
				}
				return SortOrder.Ascending;
			}
		}

		public ListViewItemComparer()
		{
			// sortColumn is 0 at this point, so column 0 is pre-seeded as Ascending. Its first
			// header click therefore flips it to Descending, while other columns start Ascending.
			sortOrders.Add(sortColumn, SortOrder.Ascending);
		}

		public int Compare(object x, object y)
		{
			ListViewItem listViewItem = x as ListViewItem;
			ListViewItem listViewItem2 = y as ListViewItem;
			// The DefaultHost row is checked before its Tag is read because AddParentItem gives
			// that row no Tag. It also sorts first whatever the direction.
			if (ApiContext.DefaultHost == listViewItem.Text)
			{
				return -1;
			}
			if (ApiContext.DefaultHost == listViewItem2.Text)
			{
				return 1;
			}
			bool isFolder = (listViewItem.Tag as FileItem).HasSuffix;
			bool isFolder2 = (listViewItem2.Tag as FileItem).HasSuffix;
			// Rows whose FileItem has HasSuffix set come before the others in both directions,
			// because this test is not multiplied by SortDirection.
			if (isFolder && !isFolder2)
			{
				return -1;
			}
			if (!isFolder && isFolder2)
			{
				return 1;
			}
			string text;
			string text2;
			switch (SortColumn)
			{
			case 0:
			case 2:
			case 4:
				// Columns 0, 2 and 4 compare their displayed text, ignoring case.
				text = listViewItem.SubItems[SortColumn].Text;
				text2 = listViewItem2.SubItems[SortColumn].Text;
				return string.Compare(text, text2, true) * SortDirection;
			case 1:
			{
				// Size is compared from the FileItem, not from the formatted text. For example,
				// 900 bytes sorts before 2 KB even though "9" comes after "2" as text.
				decimal num = (decimal)(listViewItem.Tag as FileItem).Size;
				decimal d2 = (decimal)(listViewItem2.Tag as FileItem).Size;
				return decimal.Compare(num, d2) * SortDirection;
			}
			case 3:
			{
				// Modified is compared as a DateTime, so the order does not depend on the culture
				// used to format the displayed text.
				DateTime byf = (listViewItem.Tag as FileItem).Modified;
				DateTime byf2 = (listViewItem2.Tag as FileItem).Modified;
				return DateTime.Compare(byf, byf2) * SortDirection;
			}
			default:
				return 0;
			}
		}
	}

	private class InfoPanel : Panel
	{
		public delegate void LinkClickHandler();

		private PictureBox iconBox;

		private Label countLabel;

		private LinkLabel hideLink;

		private LinkClickHandler linkClicked;

		public event LinkClickHandler LinkClicked
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.linkClicked += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.linkClicked -= value;
			}
		}

		public InfoPanel()
		{
			base.Visible = false;
			iconBox = new PictureBox();
			countLabel = new Label();
			hideLink = new LinkLabel();
			iconBox.Image = s3browser_win32.Properties.Resources.Image191;
			iconBox.Size = new Size(16, 16);
			countLabel.AutoSize = true;
			hideLink.AutoSize = true;
			countLabel.Text = "0 off " + "0";
			hideLink.Text = "click here to hide me";
			hideLink.Click += OnLinkClicked;
			Controls.Add(iconBox);
			Controls.Add(countLabel);
			Controls.Add(hideLink);
		}

		private void UpdateLayout()
		{
			iconBox.Left = 4;
			iconBox.Top = 1;
			countLabel.Left = iconBox.Left + iconBox.Width;
			hideLink.Left = countLabel.Left + countLabel.Width + 3;
			Size size = TextRenderer.MeasureText(countLabel.Text, countLabel.Font);
			base.Height = size.Height;
			// Rows exist only inside a parent ListView, so the panel is placed over the bounds of
			// the first row.
			ListView listView = (ListView)base.Parent;
			if (listView.Items.Count <= 0)
			{
				// When the list is empty, a blank row is added only to read the first row's bounds
				// and is then removed.
				listView.Items.Add(new ListViewItem());
				base.Bounds = listView.Items[0].Bounds;
				listView.Items[0].Remove();
			}
			else
			{
				base.Bounds = listView.Items[0].Bounds;
			}
		}

		public void ShowCount(int count)
		{
			countLabel.Text = string.Format("Total Scanned: 0");
			if (count > 0)
			{
				// The count is appended only when it is positive, so zero leaves just the base
				// text.
				countLabel.Text += string.Format(" ({0})", count);
			}
			Show();
			// The panel is shown before it is laid out, which places it after any change to the
			// label text.
			UpdateLayout();
		}

		private void OnLinkClicked(object sender, EventArgs e)
		{
			Hide();
			if (linkClicked != null)
			{
				linkClicked();
			}
		}
	}

	private NotifyHandler scrolled;

	private DirectoryChangedHandler itemsChanged;

	private NotifyHandler selectionChanged;

	/// <summary>
	/// A stack of names of the rows opened so far. PopulateItems peeks at the top entry to pick the
	/// row to reselect.
	/// </summary>
	private Stack selectionHistory = new Stack(8);

	private InfoPanel infoPanel;

	/// <summary>
	/// Kept so that PopulateItems can reapply the last filter after new rows arrive.
	/// </summary>
	private string filter;

	/// <summary>
	/// The master list of rows. Items holds only the subset that passes the current filter.
	/// </summary>
	private List<ListViewItem> allItems = new List<ListViewItem>();

	public event NotifyHandler Scrolled
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			scrolled += value;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove
		{
			scrolled -= value;
		}
	}

	public event DirectoryChangedHandler ItemsChanged
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			itemsChanged += value;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove
		{
			itemsChanged -= value;
		}
	}

	public event NotifyHandler SelectionChanged
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			selectionChanged += value;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove
		{
			selectionChanged -= value;
		}
	}

	public FileListView()
	{
		InitializeColumns();
		infoPanel = new InfoPanel();
		infoPanel.LinkClicked += OnInfoPanelLinkClicked;
		Controls.Add(infoPanel);
	}

	public void PopulateItems(XmlPageCrawler crawler, ItemRecord record)
	{
		ShowItemCount(crawler.PageSize * crawler.Pages.Length);
		// The parent row is added only when the crawler has exactly one page.
		if (crawler.Pages.Length == 1)
		{
			AddParentItem();
		}
		// The top of the history stack, or null when the stack is empty. No child name compares
		// equal to null, so nothing is reselected in that case.
		string text = ((selectionHistory.Count <= 0) ? null : ((string)selectionHistory.Peek()));
		ListViewItem listViewItem = null;
		for (int i = 0; i < record.Children.Length; i++)
		{
			FileItem fileItem = record.Children[i];
			string text2 = fileItem.StripPrefix(record.Path);
			// Children whose name comes back empty after StripPrefix get no row.
			if (!string.IsNullOrEmpty(text2))
			{
				ListViewItem listViewItem2 = new ListViewItem(text2);
				listViewItem2.Tag = fileItem;
				if (fileItem.HasSuffix)
				{
					// Rows with HasSuffix set get four blank subitems so that all five columns
					// exist, plus image 0.
					listViewItem2.SubItems.Add(string.Empty);
					listViewItem2.SubItems.Add(string.Empty);
					listViewItem2.SubItems.Add(string.Empty);
					listViewItem2.SubItems.Add(string.Empty);
					listViewItem2.ImageIndex = 0;
				}
				else
				{
					listViewItem2.SubItems.Add(ByteSizeFormatter.FormatByteSize(fileItem.Size, false));
					listViewItem2.SubItems.Add(TranslationCache.Resolve(text2));
					listViewItem2.SubItems.Add(fileItem.Modified.ToString());
					listViewItem2.SubItems.Add(StatusCodes.GetStatusName(fileItem.Kind));
					listViewItem2.ImageIndex = IconCache.GetIconIndex(text2);
				}
				allItems.Add(listViewItem2);
				if (text == fileItem.Name)
				{
					// Once its row is found, the matched name is removed, so the history shrinks
					// by one each time a listing restores a selection.
					selectionHistory.Pop();
					listViewItem = listViewItem2;
				}
			}
		}
		// Without a remembered row, the focus falls on an existing DefaultHost row at the top, if
		// there is one.
		if (listViewItem == null && Items.Count > 0 && ApiContext.DefaultHost == Items[0].Text)
		{
			Items[0].Selected = true;
			Items[0].Focused = true;
			Items[0].EnsureVisible();
		}
		if (listViewItem != null)
		{
			listViewItem.Selected = true;
			listViewItem.Focused = true;
			listViewItem.EnsureVisible();
		}
		// Rows have only been added to allItems so far. This call is what puts them into Items.
		ApplyFilter(filter);
	}

	private void AddParentItem()
	{
		// With no ApiKey there is nothing to go up to, so no parent row is added.
		if (string.IsNullOrEmpty(ApiContext.ApiKey))
		{
			return;
		}
		// Uses image 0, the same icon as rows with HasSuffix set. The row has no Tag.
		ListViewItem listViewItem = new ListViewItem(ApiContext.DefaultHost, 0);
		listViewItem.SubItems.Add(string.Empty);
		listViewItem.SubItems.Add(string.Empty);
		listViewItem.SubItems.Add(string.Empty);
		listViewItem.SubItems.Add(string.Empty);
		allItems.Add(listViewItem);
	}

	public void ClearItems()
	{
		allItems.Clear();
		Items.Clear();
		UpdateSelection();
	}

	public void SelectAll()
	{
		// BeginUpdate and EndUpdate suppress redrawing while each row is changed.
		BeginUpdate();
		for (int num = 0; num < Items.Count; num++)
		{
			Items[num].Selected = true;
		}
		EndUpdate();
		UpdateSelection();
	}

	public void ToggleSelection()
	{
		BeginUpdate();
		for (int num = 0; num < Items.Count; num++)
		{
			ListViewItem listViewItem = Items[num];
			listViewItem.Selected = !listViewItem.Selected;
		}
		EndUpdate();
		UpdateSelection();
	}

	public void ShowItemCount(int count)
	{
		infoPanel.ShowCount(count);
	}

	public void HideInfo()
	{
		infoPanel.Hide();
	}

	public void ApplyFilter(string filterText)
	{
		filter = filterText;
		BeginUpdate();
		Items.Clear();
		if (!string.IsNullOrEmpty(filter))
		{
			List<ListViewItem> list = new List<ListViewItem>();
			// Both the pattern and the row text are upper-cased, so the match ignores case.
			WildcardRegex wildcardRegex = new WildcardRegex(filter.ToUpper());
			foreach (ListViewItem item in allItems)
			{
				// The DefaultHost row and rows with HasSuffix set are always kept. Only the
				// remaining rows are tested against the pattern. Testing the text first keeps the
				// Tag of the parent row, which is null, from being read.
				if (ApiContext.DefaultHost != item.Text && !(item.Tag as FileItem).HasSuffix)
				{
					if (wildcardRegex.IsMatch(item.Text.ToUpper()))
					{
						list.Add(item);
					}
				}
				else
				{
					list.Add(item);
				}
			}
			Items.AddRange(list.ToArray());
		}
		else
		{
			Items.AddRange(allItems.ToArray());
		}
		EndUpdate();
		UpdateSelection();
	}

	private void InitializeColumns()
	{
		ColumnHeader columnHeader = null;
		ColumnHeader columnHeader2 = null;
		ColumnHeader columnHeader3 = null;
		ColumnHeader columnHeader4 = null;
		ColumnHeader columnHeader5 = null;
		AllowDrop = true;
		columnHeader = new ColumnHeader();
		columnHeader.Name = "NameHeader";
		columnHeader.Text = "Name";
		columnHeader.Width = 115;
		Columns.Add(columnHeader);
		columnHeader2 = new ColumnHeader();
		columnHeader2.Name = "SizeHeader";
		columnHeader2.Text = "Size";
		columnHeader2.Width = 110;
		Columns.Add(columnHeader2);
		columnHeader3 = new ColumnHeader();
		columnHeader3.Name = "TypeHeader";
		columnHeader3.Text = "Type";
		columnHeader3.Width = 120;
		Columns.Add(columnHeader3);
		columnHeader4 = new ColumnHeader();
		columnHeader4.Name = "LastModifiedHeader";
		columnHeader4.Text = "Modified";
		columnHeader4.Width = 145;
		Columns.Add(columnHeader4);
		columnHeader5 = new ColumnHeader();
		columnHeader5.Name = "StorageClassHeader";
		columnHeader5.Text = "Storage";
		columnHeader5.Width = 145;
		Columns.Add(columnHeader5);
		GridLines = true;
		HideSelection = false;
		ShowItemToolTips = true;
		UseCompatibleStateImageBehavior = false;
		// Image indexes used by the rows refer to this shared list, with index 0 used for the
		// parent row and for rows with HasSuffix set.
		SmallImageList = IconCache.Icons;
		View = View.Details;
		Dock = DockStyle.Fill;
		FullRowSelect = true;
	}

	private void OpenItem(ListViewItem item)
	{
		// Opening the parent row goes up one level. Rows without HasSuffix are ignored here.
		if (ApiContext.DefaultHost == item.Text)
		{
			NavigateUp();
			return;
		}
		if (!(item.Tag as FileItem).HasSuffix)
		{
			return;
		}
		selectionHistory.Push((item.Tag as FileItem).Name);
		if (itemsChanged != null)
		{
			// The new location is the current ApiKey followed by the row's text. Listeners are
			// expected to reload the view for it.
			itemsChanged(ApiContext.ApiKey + item.Text);
		}
	}

	private void NavigateUp()
	{
		if (string.IsNullOrEmpty(ApiContext.ApiKey))
		{
			return;
		}
		// The trailing suffix character is trimmed first so LastIndexOf finds the separator before
		// the current folder's name. Everything after that separator is then cut. A separator
		// found at index 0, or none found, gives null, which means the top level.
		string text = ApiContext.ApiKey.TrimEnd(ApiContext.ApiSuffix[0]);
		int index = text.LastIndexOf(ApiContext.ApiSuffix);
		// For example, with a one-character suffix S and the key "aSbS": trimming gives "aSb",
		// LastIndexOf returns 1, and Remove(2) leaves "aS".
		text = ((index > 0) ? text.Remove(index + ApiContext.ApiSuffix.Length) : null);
		if (itemsChanged != null)
		{
			itemsChanged(text);
		}
	}

	private void UpdateSelection()
	{
		if (base.HasSelected)
		{
			// The parent row may stay selected only when it is the only selection. In a
			// multi-selection it is deselected.
			if (ApiContext.DefaultHost == base.SelectedItems[0].Text)
			{
				base.SelectedItems[0].Selected = base.HasOneSelected;
			}
		}
		// ApiContext is refreshed before listeners are notified, so handlers see the current
		// selection.
		ApiContext.LoadSelectionFromView(this);
		if (selectionChanged != null)
		{
			selectionChanged();
		}
	}

	protected override void OnColumnClick(ColumnClickEventArgs e)
	{
		base.OnColumnClick(e);
		// The comparer is created on the first header click. Later clicks reuse it so that
		// per-column orders persist.
		if (base.ListViewItemSorter == null)
		{
			base.ListViewItemSorter = new ListViewItemComparer();
		}
		ListViewItemComparer comparer = base.ListViewItemSorter as ListViewItemComparer;
		comparer.SortColumn = e.Column;
		Sort();
		// The sort indicator is updated after Sort, using the order that the SortColumn assignment
		// just toggled.
		ListViewSortHelper.SetSortOrder(this, comparer.SortColumn, comparer.CurrentSortOrder);
	}

	protected override void OnMouseDoubleClick(MouseEventArgs e)
	{
		base.OnMouseDoubleClick(e);
		ListViewItem item = GetItemAt(e.X, e.Y);
		if (item != null)
		{
			OpenItem(item);
		}
	}

	protected override void OnKeyDown(KeyEventArgs e)
	{
		base.OnKeyDown(e);
		if (e.KeyCode == Keys.Enter && base.HasSelected)
		{
			// Enter opens only the first selected row, even when several rows are selected.
			OpenItem(base.SelectedItems[0]);
		}
		// Ctrl+Insert and Shift+Insert call into AppController.
		if (e.Control && e.KeyCode == Keys.Insert)
		{
			AppController.DisableOption();
		}
		if (e.Shift && e.KeyCode == Keys.Insert)
		{
			AppController.SaveSettings();
		}
	}

	protected override void OnKeyUp(KeyEventArgs e)
	{
		base.OnKeyUp(e);
		UpdateSelection();
	}

	protected override void OnMouseUp(MouseEventArgs e)
	{
		base.OnMouseUp(e);
		// The first extra mouse button opens the parent row, but only while that row is shown at
		// the top.
		if (Items.Count > 0 && e.Button == MouseButtons.XButton1 && ApiContext.DefaultHost == Items[0].Text)
		{
			OpenItem(Items[0]);
		}
		UpdateSelection();
	}

	protected override void OnDragEnter(DragEventArgs drgevent)
	{
		base.OnDragEnter(drgevent);
		// Drops are accepted only when ApiContext has an EndpointUrl.
		drgevent.Effect = ((!string.IsNullOrEmpty(ApiContext.EndpointUrl)) ? (DragDropEffects.Copy | DragDropEffects.Move) : DragDropEffects.None);
	}

	protected override void OnDragDrop(DragEventArgs drgevent)
	{
		base.OnDragDrop(drgevent);
		// Only file-drop data is read. Dropped paths are passed on together with the current
		// EndpointUrl and ApiKey.
		string[] array = (string[])drgevent.Data.GetData(DataFormats.FileDrop, false);
		if (array != null && array.Length != 0)
		{
			AppController.StartCopyItems(ApiContext.EndpointUrl, ApiContext.ApiKey, array);
		}
	}

	protected override void OnDragOver(DragEventArgs drgevent)
	{
		base.OnDragOver(drgevent);
		if (string.IsNullOrEmpty(ApiContext.EndpointUrl))
		{
			drgevent.Effect = DragDropEffects.None;
			return;
		}
		// KeyState bit 4 is Shift, which requests Move when the source allows it.
		if ((drgevent.KeyState & 4) == 4 && (drgevent.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
		{
			drgevent.Effect = DragDropEffects.Move;
			return;
		}
		// Bit 8 is Ctrl and bit 1 is the left mouse button. Either one gives Copy when the source
		// allows it. Otherwise the effect set earlier is kept.
		if ((drgevent.KeyState & 8) == 8 || (drgevent.KeyState & 1) == 1)
		{
			if ((drgevent.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
			{
				drgevent.Effect = DragDropEffects.Copy;
			}
		}
	}

	private void OnInfoPanelLinkClicked()
	{
		// Clicking the panel's hide link is forwarded to listeners as the Scrolled event.
		if (scrolled != null)
		{
			scrolled();
		}
	}
}
