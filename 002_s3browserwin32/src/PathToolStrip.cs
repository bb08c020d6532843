/*
 * A breadcrumb tool strip that shows the current path either as one button per segment or as an
 * editable text box. It reports navigation through PathChanged and filter edits through
 * FilterChanged. The strip starts with the fixed items, a label plus copy, filter and toggle
 * buttons, which FixedItems builds once. Every item after them counts as a path item, so
 * PathItems, ClearPathItems and ShrinkToFit depend on the fixed items staying at the front.
 * viewMode picks the display: 1 for buttons, 0 for the text box.
 */
using s3browser_win32.Properties;
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

public class PathToolStrip : ToolStrip
{
	public delegate void PathChangedHandler(string _path);

	public delegate void FilterChangedHandler(string _filter);

	/// <summary>
	/// Holds the browse and toggle buttons and the owning strip, so their click handlers can reach
	/// them.
	/// </summary>
	private sealed class ButtonHandlers
	{
		public ToolStripButton BrowseButton;

		public ToolStripButton ToggleButton;

		public PathToolStrip Owner;

		public ButtonHandlers()
		{
		}

		public void OnBrowseClick(object sender, EventArgs e)
		{
			if (DialogResult.OK == this.Owner.FilterDialog.ShowDialog())
			{
				if (this.Owner.FilterChanged != null)
				{
					this.Owner.FilterChanged(this.Owner.FilterDialog.InputText);
				}
				// The filter button stays checked while a non-empty filter is active.
				BrowseButton.Checked = !string.IsNullOrEmpty(this.Owner.FilterDialog.InputText);
			}
		}

		public void OnToggleClick(object sender, EventArgs e)
		{
			this.ToggleButton.Checked = !this.ToggleButton.Checked;
			// The choice is saved, so the constructor opens in the same mode next time.
			AppSettings.hc_.az.hb_ = this.ToggleButton.Checked;
			if (!this.ToggleButton.Checked)
			{
				this.Owner.ShowButtons();
			}
			else
			{
				this.Owner.ShowTextBox();
			}
		}
	}

	public PathChangedHandler PathChanged;

	public FilterChangedHandler FilterChanged;

	private int viewMode = 1;

	private TextInputDialog filterDialog;

	private System.Collections.Generic.List<ToolStripItem> fixedItems;

	private OverflowTextBox pathTextBox;

	/// <summary>
	/// Shared by every instance and created on first use.
	/// </summary>
	private static EventHandler copyClickHandler;

	private static Comparison<ToolStripItem> widthComparison;

	private TextInputDialog FilterDialog
	{
		get
		{
			if (this.filterDialog == null)
			{
				this.filterDialog = new TextInputDialog();
			}
			return this.filterDialog;
		}
	}

	private ToolStripItem[] FixedItems
	{
		get
		{
			// Built once. Later calls return a fresh array over the same four items, so its Length
			// is the number of leading fixed items.
			if (this.fixedItems == null)
			{
				ButtonHandlers handlers = new ButtonHandlers();
				handlers.Owner = this;
				this.fixedItems = new System.Collections.Generic.List<ToolStripItem>();
				this.fixedItems.Add(new ToolStripLabel(StringTable.a(65366)));
				ToolStripButton copyButton = new ToolStripButton();
				copyButton.Alignment = ToolStripItemAlignment.Right;
				copyButton.Margin = new Padding(2, 0, 2, 2);
				copyButton.Image = Resources.bz;
				copyButton.ToolTipText = StringTable.a(28786);
				if (PathToolStrip.copyClickHandler == null)
				{
					PathToolStrip.copyClickHandler = PathToolStrip.CopyPathToClipboard;
				}
				copyButton.Click += PathToolStrip.copyClickHandler;
				this.fixedItems.Add(copyButton);
				handlers.BrowseButton = new ToolStripButton();
				handlers.BrowseButton.Alignment = ToolStripItemAlignment.Right;
				handlers.BrowseButton.Margin = new Padding(2, 0, 2, 2);
				handlers.BrowseButton.Image = Resources.dg;
				handlers.BrowseButton.ToolTipText = StringTable.a(30640);
				handlers.BrowseButton.Click += handlers.OnBrowseClick;
				this.fixedItems.Add(handlers.BrowseButton);
				handlers.ToggleButton = new ToolStripButton();
				handlers.ToggleButton.Alignment = ToolStripItemAlignment.Right;
				handlers.ToggleButton.Margin = new Padding(2, 0, 2, 2);
				handlers.ToggleButton.Image = Resources.cx;
				handlers.ToggleButton.ToolTipText = StringTable.a(30610);
				handlers.ToggleButton.Checked = AppSettings.hc_.az.hb_;
				handlers.ToggleButton.Click += handlers.OnToggleClick;
				this.fixedItems.Add(handlers.ToggleButton);
			}
			return this.fixedItems.ToArray();
		}
	}

	private ToolStripItem[] PathItems
	{
		get
		{
			System.Collections.Generic.List<ToolStripItem> list = new System.Collections.Generic.List<ToolStripItem>();
			// Everything past the fixed items counts as a path item, including the text box in
			// text mode.
			for (int i = this.FixedItems.Length; i < base.Items.Count; i++)
			{
				list.Add(base.Items[i]);
			}
			return list.ToArray();
		}
	}

	private OverflowTextBox PathTextBox
	{
		get
		{
			if (pathTextBox == null)
			{
				pathTextBox = new OverflowTextBox();
				pathTextBox.Margin = new Padding(0, 0, 3, 3);
				pathTextBox.KeyPress += this.OnPathTextKeyPress;
			}
			return pathTextBox;
		}
	}

	public PathToolStrip()
	{
		base.GripStyle = ToolStripGripStyle.Hidden;
		this.Dock = DockStyle.Top;
		this.Padding = new Padding(0, 1, 0, 1);
		base.TabStop = true;
		base.Items.AddRange(FixedItems);
		// This disabled root button stands until SetPath rebuilds the path items.
		this.AddPathButton(LinkHelper.Delimiter, string.Empty).Enabled = false;
		if (AppSettings.hc_.az.hb_)
		{
			this.ShowTextBox();
		}
	}

	public void SetPath(string path)
	{
		// In text mode only the text changes and no buttons are built.
		if (this.viewMode == 0)
		{
			PathTextBox.Text = path;
			return;
		}
		this.ClearPathItems();
		ToolStripButton _ToolStripButton = this.AddPathButton(LinkHelper.Delimiter, string.Empty);
		// A null or empty path leaves only the root button, and it is checked.
		if (string.IsNullOrEmpty(path))
		{
			_ToolStripButton.Checked = true;
			return;
		}
		// Empty segments are dropped, so doubled or trailing delimiters add no buttons. If the
		// delimiter is '/', "a/b" gives button "a/" tagged "a/" and button "b/" tagged "a/b/". The
		// root button's tag is empty.
		string[] segments = path.Split(new char[] { LinkHelper.Delimiter[0] }, StringSplitOptions.RemoveEmptyEntries);
		string prefix = null;
		for (int i = 0; i < segments.Length; i++)
		{
			prefix = prefix + segments[i] + LinkHelper.Delimiter;
			_ToolStripButton = this.AddPathButton(segments[i] + LinkHelper.Delimiter, prefix);
		}
		// The deepest segment is marked as current, then shrunk back into view if it overflowed.
		if (_ToolStripButton != null)
		{
			_ToolStripButton.Checked = true;
		}
		this.ShrinkToFit(_ToolStripButton);
	}

	private void ClearPathItems()
	{
		ToolStripItem[] array = this.PathItems;
		for (int i = 0; i < array.Length; i++)
		{
			ToolStripItem item = array[i];
			base.Items.Remove(item);
		}
	}

	private void ShrinkToFit(ToolStripItem item)
	{
		// Acts only when the deepest button has been pushed into the overflow menu.
		if (item != null && ToolStripItemPlacement.Overflow == item.Placement)
		{
			System.Collections.Generic.List<ToolStripItem> list = new System.Collections.Generic.List<ToolStripItem>(this.PathItems);

            if (widthComparison == null)
                widthComparison = new Comparison<ToolStripItem>(CompareWidthDescending);
            // Sorted once by starting width, widest first, so the widest items are trimmed
            // earliest in each pass.
            list.Sort(widthComparison);
			// The target is reset to its measured text width first. Because it is also a path
			// item, it may be trimmed as well.
			item.Width = TextRenderer.MeasureText(item.Text, item.Font).Width;
			while (ToolStripItemPlacement.Overflow == item.Placement)
			{
				bool shrunk = false;
				foreach (ToolStripItem current in list)
				{
					if (current.Width <= 0)
					{
						continue;
					}
					int before = current.Width;
					current.AutoSize = false;
					current.TextAlign = ContentAlignment.MiddleLeft;
					// Each pass cuts 10% plus one pixel, so 80 becomes 71 and 5 becomes 4. Widths
					// therefore reach zero and are then skipped.
					current.Width -= (int)(current.Width * 0.1f) + 1;
					if (current.Width < before)
					{
						shrunk = true;
					}
					if (ToolStripItemPlacement.Overflow != item.Placement)
					{
						break;
					}
				}
				// Stops when a full pass trims nothing, which leaves the item in overflow.
				if (!shrunk)
				{
					break;
				}
			}
		}
	}

	private ToolStripButton AddPathButton(string text, string path)
	{
		ToolStripButton _ToolStripButton = new ToolStripButton();
		_ToolStripButton.Text = text;
		_ToolStripButton.Tag = path;
		_ToolStripButton.Click += this.OnPathButtonClick;
		_ToolStripButton.Padding = new Padding(0, 2, 0, 2);
		_ToolStripButton.ToolTipText = StringTable.a(30676) + path;
		base.Items.Add(_ToolStripButton);
		return _ToolStripButton;
	}

	private void ShowTextBox()
	{
		this.viewMode = 0;
		// Removes the segment buttons, then shows LinkHelper.ClientKey in the text box.
		this.ClearPathItems();
		base.Items.Add(PathTextBox);
		PathTextBox.Text = LinkHelper.ClientKey;
	}

	private void ShowButtons()
	{
		this.viewMode = 1;
		// ClearPathItems also removes the text box, since it sits after the fixed items. SetPath
		// then rebuilds the buttons from LinkHelper.ClientKey.
		this.ClearPathItems();
		this.SetPath(LinkHelper.ClientKey);
	}

	private static void CopyPathToClipboard(object sender, EventArgs e)
	{
		// With no current key, only the delimiter is copied.
		if (!string.IsNullOrEmpty(LinkHelper.ClientKey))
		{
			ClipboardHelper.CopyToClipboard(LinkHelper.ClientKey);
			return;
		}
		ClipboardHelper.CopyToClipboard(LinkHelper.Delimiter);
	}

	private void OnPathTextKeyPress(object sender, KeyPressEventArgs e)
	{
		// 13 is the carriage return sent by Enter. Only then is the typed path reported.
		if (this.PathChanged != null && 13 == e.KeyChar)
		{
			this.PathChanged(this.pathTextBox.Text);
		}
	}

	private static int CompareWidthDescending(ToolStripItem x, ToolStripItem y)
	{
		return y.Width.CompareTo(x.Width);
	}

	private void OnPathButtonClick(object sender, EventArgs e)
	{
		if (this.PathChanged != null)
		{
			// Reports the clicked button's cumulative prefix. The root button reports an empty
			// string.
			this.PathChanged((sender as ToolStripItem).Tag as string);
		}
	}
}
