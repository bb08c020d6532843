/*
 * A link label that floats over a BufferedListView on column 1 of the row matching its key, with a
 * plain label to its right for detail text. The row is looked up again by key through
 * LayoutForm.FindListViewItem each time it is needed, so both labels are moved on scrolling, item
 * changes, column resizing and selection changes. Both labels are hidden when no row matches the
 * key. Colors switch to highlight while the row is selected and back to normal when the list loses
 * focus or a mouse press deselects the row.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public class ListViewLinkLabel : LinkLabel
{
	private Color originalLinkColor;

	private BufferedListView listView;

	private string itemKey;

	private Label detailLabel;

	public string Caption
	{
		set
		{
			this.Text = value;
			this.UpdatePosition();
		}
	}

	public string Detail
	{
		set
		{
			this.detailLabel.Text = value;
			this.UpdatePosition();
		}
	}

	public ListViewItem Item
	{
		get
		{
			return LayoutForm.FindListViewItem(this.itemKey, this.listView, 0);
		}
	}

	public ListViewLinkLabel(BufferedListView listView, string itemKey)
	{
		this.originalLinkColor = SystemColors.HotTrack;
		// Overwrites the HotTrack value set just above, so the saved color is the base LinkColor
		// at construction.
		this.originalLinkColor = base.LinkColor;
		this.listView = listView;
		this.HookListViewEvents();
		this.itemKey = itemKey;
		this.Parent = listView;
		this.AutoSize = true;
		base.MouseDown += this.OnMouseDown;
		this.detailLabel = new Label();
		this.detailLabel.Parent = this.listView;
		this.detailLabel.AutoSize = true;
		// Runs after detailLabel exists, so both labels are placed and shown or hidden together.
		this.UpdatePosition();
	}

	private void HookListViewEvents()
	{
		this.listView.ColumnWidthChanging += delegate(object sender, ColumnWidthChangingEventArgs _)
		{
			this.UpdatePosition();
		};
		this.listView.Scrolled += delegate(object sender, EventArgs _)
		{
			this.UpdatePosition();
		};
		this.listView.ItemsChanged += delegate(object sender, EventArgs _)
		{
			this.UpdatePosition();
		};
		this.listView.Leave += delegate(object sender, EventArgs _)
		{
			this.ApplyNormalColors();
		};
		this.listView.SelectedIndexChanged += delegate(object sender, EventArgs _)
		{
			this.UpdatePosition();
			ListViewItem listViewItem = this.Item;
			if (listViewItem != null && listViewItem.Selected)
			{
				this.ApplySelectedColors();
				return;
			}
			this.ApplyNormalColors();
		};
	}

	private void UpdatePosition()
	{
		if (this.listView.IsDisposed)
		{
			return;
		}
		ListViewItem listViewItem = this.Item;
		if (listViewItem != null)
		{
			this.PlaceOnSubItem(listViewItem, 1);
		}
		// The labels are hidden whenever the key no longer matches a row, for example after that
		// row is removed.
		this.Visible = !(null == listViewItem);
		if (this.detailLabel != null)
		{
			this.detailLabel.Visible = !(null == listViewItem);
		}
	}

	private void PlaceOnSubItem(ListViewItem listViewItem, int column)
	{
		if (listViewItem == null || listViewItem.SubItems == null || column >= listViewItem.SubItems.Count || listViewItem.SubItems[column] == null)
		{
			Logger.Instance.LogWarning(StringTable.a(18317));
			return;
		}
		ListViewItem.ListViewSubItem listViewSubItem = listViewItem.SubItems[column];
		Size textSize = TextRenderer.MeasureText(listViewSubItem.Text, listViewItem.Font);
		int width;
		if (listViewItem.ListView.SmallImageList != null)
		{
			width = listViewItem.ListView.SmallImageList.ImageSize.Width;
		}
		else
		{
			width = 0;
		}
		try
		{
			Rectangle bounds = listViewSubItem.Bounds;
			// Centers vertically in the cell: a cell with Top 40 and Height 20 and a label 14 high
			// gives Top 43.
			this.Top = bounds.Top + (bounds.Height - this.Height) / 2;
			bounds = listViewSubItem.Bounds;
			// Starts after the cell's own text, the small-image width and a 2-pixel gap: Left 100,
			// text 60 wide and a 16-pixel icon give 178.
			this.Left = bounds.Left + textSize.Width + width + 2;
			bounds = listViewSubItem.Bounds;
			this.Width = bounds.Width - 3;
			if (this.detailLabel != null)
			{
				// The detail label sits immediately right of the link label's full width, on the
				// same top.
				this.detailLabel.Left = this.Left + this.Width;
				this.detailLabel.Top = this.Top;
			}
		}
		catch (Exception ex)
		{
			Logger.Instance.LogWarning(StringTable.a(18385) + ex.ToString());
		}
	}

	private void ApplySelectedColors()
	{
		base.BackColor = SystemColors.MenuHighlight;
		base.LinkColor = SystemColors.HighlightText;
	}

	private void ApplyNormalColors()
	{
		this.BackColor = SystemColors.Window;
		base.LinkColor = this.originalLinkColor;
	}

	private void OnMouseDown(object sender, MouseEventArgs e)
	{
		ListViewItem listViewItem = this.Item;
		// A press on the link of a selected row clears that row's selection and restores the
		// normal colors.
		if (listViewItem != null && listViewItem.Selected)
		{
			listViewItem.Selected = false;
			this.ApplyNormalColors();
		}
	}
}
