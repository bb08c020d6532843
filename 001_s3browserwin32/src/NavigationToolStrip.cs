/*
 * Builds a top toolbar from a fixed set of items (a label and three right-aligned buttons),
 * followed by either one path button per segment of the current path or a single text box, chosen
 * by a saved setting that one of the buttons toggles. Path buttons and the Enter key in the text
 * box report a path through PathCallback, and the input dialog button reports a filter through
 * FilterCallback. Everything after the fixed items can be replaced: each mode switch or SetPath
 * call removes it and builds it again. When the last path button lands in the overflow area,
 * buttons are shrunk until it fits.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using s3browser_win32.Properties;


public class NavigationToolStrip : ToolStrip
{
    /// <summary>
    /// Invoked with the chosen path by a path button or the path text box
    /// </summary>
    public delegate void PathInvokedHandler(string _path);
    /// <summary>
    /// Delegate to the handler
    /// </summary>
    public PathInvokedHandler PathCallback;

    public delegate void FilterInvokedHandler(string _filter);
    public FilterInvokedHandler FilterCallback;

    private InputDialog _SearchPatternDlg;

    /// <summary>
    /// Cached list of the fixed items; its count decides where the replaceable items begin in
    /// Items.
    /// </summary>
    private List<ToolStripItem> _items;

    private OverflowTextBox _FilterTextBox;

    /// <summary>
    /// True while path buttons are shown, false while the text box replaces them; SetPath uses it
    /// to choose what to update.
    /// </summary>
    private bool _Buttons = true;

    /// <summary>
    /// Return handler for the filter input dialog
    /// </summary>
    private InputDialog SearchPatternDlg
    {
        get
        {
            if (_SearchPatternDlg == null)
            {
                _SearchPatternDlg = new InputDialog();
            }
            return _SearchPatternDlg;
        }
    }

    /// <summary>
    /// Toolsrip items
    /// </summary>
    private ToolStripItem[] ToolStripItems
    {
        get
        {
            // Built once, so later calls return the same item instances; the constructor adds them
            // first, which keeps them at the front of Items.
            if (_items == null)
            {
                _items = new List<ToolStripItem>();

                _items.Add(new ToolStripLabel("Show:"));

                ToolStripButton _btnCopyPath = new ToolStripButton();
                {
                    _btnCopyPath.Alignment = ToolStripItemAlignment.Right;
                    _btnCopyPath.Margin = new Padding(2, 0, 2, 2);
                    _btnCopyPath.Image = Resources.Image64;
                    _btnCopyPath.ToolTipText = "Choose search pattern";

                    // Copies ApiContext.ApiKey when it is non-empty, and ApiContext.ApiSuffix
                    // otherwise.
                    _btnCopyPath.Click += delegate(object sender, EventArgs e)
                    {
                        if (!string.IsNullOrEmpty(ApiContext.ApiKey))
                        {
                            ClipboardHelper.CopyToClipboard(ApiContext.ApiKey);
                            return;
                        }

                        ClipboardHelper.CopyToClipboard(ApiContext.ApiSuffix);
                    };

                    _items.Add(_btnCopyPath);
                }

                ToolStripButton _btnFilterFilesFolders = new ToolStripButton();
                {
                    _btnFilterFilesFolders.Image = Resources.Image94;
                    _btnFilterFilesFolders.Margin = new Padding(2, 0, 2, 2);
                    _btnFilterFilesFolders.ToolTipText = "Show files and folders only";
                    _btnFilterFilesFolders.Alignment = ToolStripItemAlignment.Right;


                    _btnFilterFilesFolders.Click += delegate(object sender, EventArgs e)
                    {
                        // Only an OK result acts; an empty entry is still passed to
                        // FilterCallback, and the button stays checked only while the entered text
                        // is non-empty.
                        DialogResult _res = SearchPatternDlg.ShowDialog();
                        if (DialogResult.OK == _res)
                        {
                            if (FilterCallback != null)
                            {
                                FilterCallback(SearchPatternDlg.InputText);
                            }

                            _btnFilterFilesFolders.Checked = !string.IsNullOrEmpty(SearchPatternDlg.InputText);
                        }
                    };

                    _items.Add(_btnFilterFilesFolders);
                }

                ToolStripButton _btnCustomFilter = new ToolStripButton();
                {
                    _btnCustomFilter.Alignment = ToolStripItemAlignment.Right;
                    _btnCustomFilter.Margin = new Padding(2, 0, 2, 2);
                    _btnCustomFilter.Image = Resources.Image85;
                    _btnCustomFilter.ToolTipText = "Folders/Files Filter";
                    // Starts from the saved setting, and each click flips both the button and the
                    // setting before switching modes.
                    _btnCustomFilter.Checked = AppSettings.Instance.Dirty.BoolValue;

                    _btnCustomFilter.Click += delegate(object sender, EventArgs e)
                    {
                        _btnCustomFilter.Checked = !_btnCustomFilter.Checked;
                        AppSettings.Instance.Dirty.BoolValue = _btnCustomFilter.Checked;

                        if (_btnCustomFilter.Checked)
                        {
                            ShowFilter();
                        }
                        else
                        {
                            HideFilter();
                        }
                    };

                    _items.Add(_btnCustomFilter);
                }
            }

            return _items.ToArray();
        }
    }

    /// <summary>
    /// Items that follow the fixed toolstrip items
    /// </summary>
    private ToolStripItem[] ToolStripButtons
    {
        get
        {
            List<ToolStripItem> _items = new List<ToolStripItem>();
            // Everything after the fixed items counts, the filter text box included, which is why
            // HideToolstripButtons also removes that box.
            for (int i = ToolStripItems.Length; i < Items.Count; i++)
            {
                _items.Add(Items[i]);
            }

            return _items.ToArray();
        }
    }

    /// <summary>
    /// Path text box, created on first use
    /// </summary>
    private OverflowTextBox FilterTextBox
    {
        get
        {
            if (_FilterTextBox == null)
            {
                _FilterTextBox = new OverflowTextBox();
                _FilterTextBox.Margin = new Padding(0, 0, 3, 3);
                // Attached to KeyPress, and the handler acts only on Enter.
                _FilterTextBox.KeyPress += KeyDown;
            }
            return _FilterTextBox;
        }
    }

    public NavigationToolStrip()
    {
        GripStyle = ToolStripGripStyle.Hidden;
        Items.AddRange(ToolStripItems);
        // This first root button has an empty tag and is disabled; SetPath removes it and appends
        // an enabled one.
        AppendButton(ApiContext.ApiSuffix, string.Empty).Enabled = false;
        if (AppSettings.Instance.Dirty.BoolValue)
        {
            ShowFilter();
        }

        this.Dock = DockStyle.Top;

        TabStop = true;
        Padding = new Padding(0, 1, 0, 1);
    }

    /// <summary>
    /// Append a path button
    /// </summary>
    private ToolStripButton AppendButton(string _text, string description)
    {
        ToolStripButton _tsBtn = new ToolStripButton();
        {
            _tsBtn.Text = _text;
            Items.Add(_tsBtn);

            _tsBtn.ToolTipText = "Go to " + description;
            _tsBtn.Tag = description;
            // The handler reads the tag of the clicked item, so the callback gets the cumulative
            // path built in SetPath, or an empty string for the root button.
            _tsBtn.Click += delegate(object sender, EventArgs e)
            {
                if (PathCallback != null)
                {
                    PathCallback((sender as ToolStripItem).Tag as string);
                }
            };
            _tsBtn.Padding = new Padding(0, 2, 0, 2);
        }

        return _tsBtn;
    }

    private void ShowFilter()
    {
        _Buttons = false;
        // Path buttons are removed before the text box is added, so the two are never shown
        // together.
        HideToolstripButtons();

        Items.Add(FilterTextBox);
        FilterTextBox.Text = ApiContext.ApiKey;
    }

    private void HideFilter()
    {
        _Buttons = true;
        HideToolstripButtons();

        // Removal above also took the text box away; SetPath then rebuilds the path buttons from
        // ApiContext.ApiKey.
        this.SetPath(ApiContext.ApiKey);
    }

    private void KeyDown(object sender, KeyPressEventArgs e)
    {
        char _keyPressed = e.KeyChar;

        const int enterKeyCode = 13;

        if (enterKeyCode != _keyPressed)
        {
            return;
        }

        if (PathCallback != null)
        {
            PathCallback(_FilterTextBox.Text);
        }
    }

    private void HideToolstripButtons()
    {
        ToolStripItem[] _itemsToRemove = ToolStripButtons;

        for (int i = 0; i < _itemsToRemove.Length; i++)
        {
            Items.Remove(_itemsToRemove[i]);
        }
    }

    private void CollapsableItem(ToolStripItem item)
    {
        // Does nothing unless the item has been placed in the overflow area.
        if (item == null || ToolStripItemPlacement.Overflow != item.Placement)
        {
            return;
        }

        // Sorted once, widest first, so in each pass the widest buttons shrink before narrower
        // ones; the target item is in this list too.
        List<ToolStripItem> _sortedItems = new List<ToolStripItem>(ToolStripButtons);
        _sortedItems.Sort(delegate(ToolStripItem a, ToolStripItem b)
        {
            return b.Width.CompareTo(a.Width);
        });

        // The target item starts from its measured text width before any shrinking.
        item.Width = TextRenderer.MeasureText(item.Text, item.Font).Width;

        // The loop ends once the target item leaves the overflow, or once no button can shrink
        // any further.
        while (ToolStripItemPlacement.Overflow == item.Placement)
        {
            bool _shrunk = false;
            foreach (ToolStripItem _toolStripItem in _sortedItems)
            {
                _toolStripItem.AutoSize = false;
                _toolStripItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                // Each step removes 10 percent plus one pixel, never below 1: a 100 px button
                // becomes 89, a 5 px button becomes 4, and a 1 px button stays 1, which counts as
                // no shrink.
                int _newWidth = Math.Max(1, _toolStripItem.Width - ((int)(_toolStripItem.Width * 0.1f) + 1));
                if (_newWidth < _toolStripItem.Width)
                {
                    _toolStripItem.Width = _newWidth;
                    _shrunk = true;
                }

                if (ToolStripItemPlacement.Overflow != item.Placement)
                {
                    break;
                }
            }

            // A pass with no change means every button is no wider than 1 px, so the loop stops
            // even if the item is still in the overflow.
            if (!_shrunk)
            {
                break;
            }
        }
    }

    public void SetPath(string path)
    {
        if (!_Buttons)
        {
            FilterTextBox.Text = path;
            return;
        }

        // Removes every item after the fixed ones, text box included, before rebuilding from the
        // root button.
        HideToolstripButtons();

        ToolStripButton _ts = AppendButton(ApiContext.ApiSuffix, string.Empty);
        // A null or empty path leaves just the root button, shown checked.
        if (string.IsNullOrEmpty(path))
        {
            _ts.Checked = true;
            return;
        }

        string _btnText = string.Empty;
        // Splits on the first character of ApiContext.ApiSuffix and drops empty parts; with a
        // suffix of "/" and path "/a/b", the buttons read "/", "a/", "b/" with tags "", "a/",
        // "a/b/", and the last one is checked.
        string[] _fileParts = path.Split(new char[] { ApiContext.ApiSuffix[0] }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < _fileParts.Length; i++)
        {
            _btnText = _btnText + _fileParts[i] + ApiContext.ApiSuffix;
            _ts = AppendButton(_fileParts[i] + ApiContext.ApiSuffix, _btnText);
        }

        if (_ts != null)
        {
            _ts.Checked = true;
        }

        // Only the last button is checked for overflow.
        CollapsableItem(_ts);
    }
}
