/*
 * A tab page that edits the grant rules for the current endpoint or for selected items, shown as a
 * grid of checkboxes. Loading a policy runs a download task on a lazily created one-worker pool.
 * Its completion handler rebuilds a ProxyManager from the result, rebuilds the grant rows and
 * checks the boxes that match each grant. Each checkbox click adds or removes one rule in that
 * manager. The apply buttons send the manager's settings, with the log strip's items, to
 * AppController.RegisterItems. currentName and currentSource hold what is shown, so repeated
 * refreshes of the same target are skipped.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

public class FileBrowserTab : TabPage
{
    /// <summary>
    /// Records the target of each load, and the selected items that the apply buttons act on.
    /// </summary>
    LogToolStrip logStrip = new LogToolStrip();
    /// <summary>
    /// Holds the grant rows; the permission checkboxes are child controls of this list, placed over
    /// the cells rather than being list items.
    /// </summary>
    BufferedListView listView;
    ToolStrip toolStrip = new ToolStrip();
    StatusTipPanel statusPanel;
    ToolStripButton applyButton = new ToolStripButton();
    ToolStripButton applyDefaultButton = new ToolStripButton();
    ToolStripDropDownButton grantsDropDown = new ToolStripDropDownButton();
    ToolStripMenuItem addGranteeItem = new ToolStripMenuItem();
    ToolStripMenuItem removeGranteeItem = new ToolStripMenuItem();
    ToolStripMenuItem settingsItem = new ToolStripMenuItem();
    /// <summary>
    /// Mirrors AppSettings.Instance.Hidden.BoolValue; OnRememberClick writes it back on every
    /// click.
    /// </summary>
    CheckBoxHost rememberCheckBox = new CheckBoxHost();
    ToolStripSeparator rememberSeparator = new ToolStripSeparator();
    ToolStripButton reloadButton = new ToolStripButton();
    ToolStripButton applyToAllButton = new ToolStripButton();
    /// <summary>
    /// Created on first use with a single worker, so policy loads run one at a time.
    /// </summary>
    WorkerPool Workers
    {
        get
        {
            if (workerPool == null)
            {
                workerPool = new WorkerPool(1);
            }
            return workerPool;
        }
    }
    WorkerPool workerPool = null;


    TabControl tabControl = null;
    TabPage previousTab = null;
    /// <summary>
    /// Endpoint whose policy is shown, or null to force the next refresh or sync to reload.
    /// </summary>
    public string currentName = null;
    /// <summary>
    /// Item whose policy is shown; null with a non-null currentName means the endpoint-level policy
    /// is shown.
    /// </summary>
    public FileItem currentSource = null;

    /// <summary>
    /// Holds the grant rules being edited; OnLoadFinished and SetRepository replace it, and every
    /// checkbox click and apply action changes this instance.
    /// </summary>
    ProxyManager manager = new ProxyManager(new Grantee(StringTable.Get(52088)));

    public FileBrowserTab(TabControl tb)
    {
        tabControl = tb;
        // Every tab change runs SyncTab, which only acts while this page is the selected tab.
        tabControl.SelectedIndexChanged += new EventHandler(this.OnTabSelectionChanged);

        this.Text = StringTable.Get(20146);
        this.Padding = new Padding(3);

        AutoScroll = true;

        this.BuildControls();

        // Must follow BuildControls, because BuildToolStrip sets the checkbox to false and would
        // overwrite the stored setting.
        rememberCheckBox.Checked = AppSettings.Instance.Hidden.BoolValue;

        AppController.FilesChosen += new AppController.FilesHandler(this.OnFilesChosen);
    }

    /// <summary>
    /// Switches to the endpoint-level policy: clearing both fields makes RefreshTab's "already
    /// shown" check fail, so the policy is loaded again.
    /// </summary>
    public void DeactivateTab()
    {
        if (this.Parent == null)
        {
            return;
        }

        currentName = null;
        currentSource = null;

        (this.Parent as TabControl).SelectedTab = this;
        // Selecting the tab raises SelectedIndexChanged only when the selection changes; this
        // explicit call also covers the case where the tab was already selected.
        this.RefreshTab();
    }

    /// <summary>
    /// Loads the endpoint-level policy only when this page is visible, an endpoint is set, and that
    /// policy is not already shown.
    /// </summary>
    public void RefreshTab()
    {
        if (this.Parent == null)
        {
            return;
        }

        if (this != (this.Parent as TabControl).SelectedTab)
        {
            return;
        }

        if (String.IsNullOrEmpty(ApiContext.EndpointUrl))
        {
            // With no endpoint, the controls stay disabled and nothing is loaded.
            this.SetControlsEnabled(false);
            return;
        }

        // Same endpoint and no item means the endpoint-level policy is already displayed.
        if (currentName == ApiContext.EndpointUrl && currentSource == null)
            return;

        currentName = ApiContext.EndpointUrl;
        currentSource = null;
        this.LoadPolicy(currentName, currentSource);
    }

    /// <summary>
    /// Like DeactivateTab, but goes through SyncTab so a current selection is honoured rather than
    /// always showing the endpoint policy.
    /// </summary>
    public void ClearTab()
    {
        if (this.Parent == null)
        {
            return;
        }

        currentName = null;
        currentSource = null;

        (this.Parent as TabControl).SelectedTab = this;
        this.SyncTab();
    }

    /// <summary>
    /// Picks what to show from the current selection: none falls back to RefreshTab, several only
    /// lists them in the log strip, and one loads that item's policy unless it is already shown.
    /// </summary>
    public void SyncTab()
    {
        if (this.Parent == null)
        {
            return;
        }

        if (this != (this.Parent as TabControl).SelectedTab)
        {
            return;
        }

        if (!ApiContext.HasSelection)
        {
            this.RefreshTab();
            return;
        }

        if (ApiContext.HasMultipleSelections)
        {
            // Clearing these makes the next single selection reload even if it matches the item
            // shown before.
            currentName = null;
            currentSource = null;

            if (manager == null)
                this.LoadPolicy(ApiContext.EndpointUrl, ApiContext.FirstSelected);

            // With several items selected, the grid keeps its current rules; the log strip's items
            // become the targets for the apply buttons.
            logStrip.AddItems(ApiContext.EndpointUrl, ApiContext.SelectedServers);
            // Passing false makes the remember option visible only if some listed item has a
            // suffix.
            this.UpdateRememberVisibility(false);
            return;
        }

        // The same endpoint and item are already shown, so another download is skipped.
        if (ApiContext.EndpointUrl == currentName && ApiContext.FirstSelected == currentSource)
        {
            return;
        }

        currentName = ApiContext.EndpointUrl;
        currentSource = ApiContext.FirstSelected;
        this.LoadPolicy(currentName, currentSource);
    }

    /// <summary>
    /// Loads the policy for an item chosen from another tab, and records that tab so Backspace in
    /// the list returns to it.
    /// </summary>
    public void ActivatePage(FileItem dd, TabPage tb)
    {
        if (this.Parent == null)
        {
            return;
        }

        (this.Parent as TabControl).SelectedTab = this;

        currentName = ApiContext.EndpointUrl;
        currentSource = dd;
        previousTab = tb;
        this.LoadPolicy(currentName, dd);
    }

    /// <summary>
    /// Replaces the rule set with an empty manager for the given default grantee. ReloadGrants then
    /// rebuilds the three fixed rows with all boxes unchecked.
    /// </summary>
    public void SetRepository(Grantee npath)
    {
        manager = new ProxyManager(npath);
        this.ReloadGrants();
    }

    /// <summary>
    /// The list must exist before StatusTipPanel is built, because the panel is given the list.
    /// </summary>
    private void BuildControls()
    {
        this.BuildListView();
        this.AddLogStrip();
        this.BuildToolStrip();
        statusPanel = new StatusTipPanel(listView);
    }

    private void AddLogStrip()
    {
        Controls.Add(logStrip);
    }

    /// <summary>
    /// Builds a details-view grid of six columns. Column 0 names the grantee, and columns 1 to 5
    /// each hold one permission checkbox per row.
    /// </summary>
    private void BuildListView()
    {
        listView = new BufferedListView();

        listView.Dock = DockStyle.Fill;
        listView.GridLines = true;
        listView.HideSelection = false;
        listView.ShowItemToolTips = true;

        listView.SmallImageList = new ImageList();

        listView.SmallImageList.TransparentColor = System.Drawing.Color.Transparent;
        listView.SmallImageList.ColorDepth = ColorDepth.Depth8Bit;
        // An image 1 pixel wide and 24 high adds no visible icon, but the small image list's
        // height sets the row height in details view, giving the checkboxes room.
        listView.SmallImageList.ImageSize = new Size(1, 24);

        listView.UseCompatibleStateImageBehavior = false;
        listView.View = View.Details;
        listView.AutoArrange = false;

        listView.Sorting = SortOrder.None;

        listView.Columns.Add(new ColumnHeader()
        {
            Text = StringTable.Get(20141),
        });

        listView.Columns.Add(new ColumnHeader()
        {
            Text = StringTable.Get(20161),
        });

        listView.Columns.Add(new ColumnHeader()
        {
            Text = StringTable.Get(20134),
        });

        listView.Columns.Add(new ColumnHeader()
        {
            Text = StringTable.Get(20212),
        });

        listView.Columns.Add(new ColumnHeader()
        {
            Text = StringTable.Get(20210),
        });

        listView.Columns.Add(new ColumnHeader()
        {
            Text = StringTable.Get(20183),
        });

        listView.SelectedIndexChanged += new EventHandler(this.OnListSelectionChanged);

        listView.KeyUp += new KeyEventHandler(this.OnListKeyUp);
        // Checkboxes are positioned by cell bounds, so every change in column width, scroll
        // position or key-driven movement repositions them.
        listView.ColumnWidthChanged += new ColumnWidthChangedEventHandler(this.OnColumnWidthChanged);

        listView.SizeChanged += new EventHandler(this.OnListSizeChanged);

        listView.Scrolled += new EventHandler(this.OnListScrolled);

        // This is a second KeyUp handler; OnListKeyUp handles Backspace, while this one
        // repositions the checkboxes after keyboard scrolling.
        listView.KeyUp += new KeyEventHandler(this.OnListKeyReleased);
        this.ResizeColumns();

        Controls.Add(listView);
    }

    /// <summary>
    /// Enables Remove only when at least one row is selected and none of the selected rows is one
    /// of the first three. Those fixed rows come from ReloadGrants.
    /// </summary>
    private void UpdateRemoveItemState()
    {
        removeGranteeItem.Enabled = false;

        if (listView.SelectedItems.Count <= 0)
            return;

        removeGranteeItem.Enabled = true;

        foreach (ListViewItem li in listView.SelectedItems)
        {
            if (li.Index < 3)
            {
                removeGranteeItem.Enabled = false;
                break;
            }
        }
    }

    //creates tab page tool bar
    private void BuildToolStrip()
    {
        toolStrip.Font = new System.Drawing.Font(StringTable.Get(52722), 9.75F);


# region ToolStrip

        //
        // toolStrip
        //
        toolStrip.Padding = new Padding(0, 2, 0, 0);
        toolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
        toolStrip.Dock = DockStyle.Bottom;
        toolStrip.GripStyle = ToolStripGripStyle.Hidden;

        this.Controls.Add(toolStrip);

        //
        // applyButton
        // 
        applyButton.Text = StringTable.Get(16851);
        // Each toolbar button uses ImageScaling None, so its image is drawn at its own size rather
        // than the strip's 32x32 scaling size.
        applyButton.Image = s3browser_win32.Properties.Resources.Image128;
        applyButton.ImageScaling = ToolStripItemImageScaling.None;

        applyButton.Padding = new Padding(4);
        applyButton.Margin = new Padding(1, 1, 3, 1);
        applyButton.ToolTipText = StringTable.Get(20205);
        applyButton.Click += new System.EventHandler(this.OnApplyClick);

        toolStrip.Items.Add(applyButton);
        toolStrip.Items.Add(new ToolStripSeparator());

        //
        // applyDefaultButton
        // 
        applyDefaultButton.Text = StringTable.Get(16807);
        applyDefaultButton.Image = s3browser_win32.Properties.Resources.Image127;
        applyDefaultButton.ImageScaling = ToolStripItemImageScaling.None;
        applyDefaultButton.Padding = new Padding(4);

        applyDefaultButton.Margin = new Padding(1, 1, 3, 1);
        applyDefaultButton.ToolTipText = StringTable.Get(16799);
        applyDefaultButton.Click += new System.EventHandler(this.OnApplyDefaultClick);

        toolStrip.Items.Add(applyDefaultButton);
        toolStrip.Items.Add(new ToolStripSeparator());

        //
        // grantsDropDown
        // 
        grantsDropDown.Text = StringTable.Get(16810);
        grantsDropDown.Image = s3browser_win32.Properties.Resources.Image130;
        grantsDropDown.ImageScaling = ToolStripItemImageScaling.None;

        grantsDropDown.Padding = new System.Windows.Forms.Padding(4);
        grantsDropDown.Margin = new Padding(1, 1, 3, 1);

        grantsDropDown.ToolTipText = StringTable.Get(16681);
        grantsDropDown.DropDown = new ContextMenuStrip();

        grantsDropDown.DropDown.Font = new System.Drawing.Font(StringTable.Get(52722), 9.75F);
        grantsDropDown.DropDown.OwnerItem = grantsDropDown;

        //
        // addGranteeItem
        // 
        addGranteeItem.Text = StringTable.Get(16736);
        addGranteeItem.Image = s3browser_win32.Properties.Resources.Image2;
        addGranteeItem.Padding = new Padding(2);
        addGranteeItem.Click += new System.EventHandler(this.OnAddGranteeClick);

        grantsDropDown.DropDown.Items.Add(addGranteeItem);

        //
        // removeGranteeItem
        // 
        removeGranteeItem.Text = StringTable.Get(16677);
        removeGranteeItem.Enabled = false;
        removeGranteeItem.Image = s3browser_win32.Properties.Resources.Image3;
        removeGranteeItem.Padding = new Padding(2);
        removeGranteeItem.Click += new System.EventHandler(this.OnRemoveGranteeClick);

        grantsDropDown.DropDown.Items.Add(removeGranteeItem);

        grantsDropDown.DropDown.Items.Add(new ToolStripSeparator());

        //
        // settingsItem
        // 
        settingsItem.Text = StringTable.Get(15904);
        settingsItem.Image = s3browser_win32.Properties.Resources.Image26;

        settingsItem.Padding = new Padding(2);
        settingsItem.Click += new System.EventHandler(OnSettingsClick);

        grantsDropDown.DropDown.Items.Add(settingsItem);

        toolStrip.Items.Add(grantsDropDown);
#endregion ToolStrip


#region Bottom Options

        //
        // reloadButton
        //
        reloadButton.Text = StringTable.Get(20478);
        // Right-aligned items are laid out from the right edge in the order added, so reload ends
        // up rightmost and the remember checkbox leftmost of that group.
        reloadButton.Alignment = ToolStripItemAlignment.Right;

        reloadButton.Image = s3browser_win32.Properties.Resources.Image146;
        reloadButton.ImageScaling = ToolStripItemImageScaling.None;

        reloadButton.Padding = new Padding(4);
        reloadButton.Margin = new Padding(1, 1, 3, 1);

        reloadButton.ToolTipText = StringTable.Get(16839);
        reloadButton.Click += new System.EventHandler(this.OnReloadClick);

        toolStrip.Items.Add(reloadButton);

        //
        // padding
        // 
        ToolStripSeparator sep = new ToolStripSeparator();
        sep.Alignment = ToolStripItemAlignment.Right;
        toolStrip.Items.Add(sep);

        //
        // applyToAllButton
        //
        applyToAllButton.Text = StringTable.Get(20345);
        applyToAllButton.Alignment = ToolStripItemAlignment.Right;

        applyToAllButton.Image = s3browser_win32.Properties.Resources.Image138;
        applyToAllButton.ImageScaling = ToolStripItemImageScaling.None;

        applyToAllButton.Padding = new Padding(4);
        applyToAllButton.Margin = new Padding(1, 1, 3, 1);

        applyToAllButton.ToolTipText = StringTable.Get(20388);
        applyToAllButton.Click += new System.EventHandler(this.OnApplyToAllClick);

        toolStrip.Items.Add(applyToAllButton);

        rememberSeparator.Alignment = ToolStripItemAlignment.Right;

        toolStrip.Items.Add(rememberSeparator);

        //
        // rememberCheckBox
        //
        rememberCheckBox.Text = StringTable.Get(20445);

        rememberCheckBox.Margin = new Padding(0, 5, 1, 0);
        rememberCheckBox.Alignment = ToolStripItemAlignment.Right;

        // Reset here; the constructor restores the stored value after BuildControls.
        rememberCheckBox.Checked = false;
        rememberCheckBox.Click += new System.EventHandler(this.OnRememberClick);

        toolStrip.Items.Add(rememberCheckBox);

#endregion Bottom Options
    }

    /// <summary>
    /// Adds a row for a typed grantee; passing is_new false leaves all of its boxes unchecked.
    /// </summary>
    private void AddGrantee(string f)
    {
        Grant lvid = new Grant();

        lvid.Grantee = new Grantee(f);

        this.AddGrantRow(lvid, false);
    }

    //reload list
    private void ReloadGrants()
    {
        bool must_add;

        listView.Items.Clear();

        //remove all checkboxes from listview
        this.RemoveCheckBoxes();

        must_add = false;

        Grant lviq;

        lviq = new Grant();
        lviq.Grantee = manager.DefaultAddress;
        this.AddGrantRow(lviq, must_add);

        Grant lvid = new Grant();
        lvid.Grantee = new CanonicalUserGrantee();

        this.AddGrantRow(lvid, must_add);

        lviq = new Grant();
        lviq.Grantee = new EmailGrantee();

        this.AddGrantRow(lviq, must_add);
    }


    //remove all checkboxes from listview
    private void RemoveCheckBoxes()
    {
        List<Control> to_remove = new List<Control>();

        foreach (Control c in listView.Controls)
        {
            var o = c as CheckBox;

            if (o != null)
            {
                to_remove.Add(c);
            }
        }

        foreach (var c in to_remove)
        {
            listView.Controls.Remove(c);
        }
    }

    /// <summary>
    /// Finds a row by the Identifier of its Tag grantee, or appends one, then makes sure that row
    /// has its checkboxes. A grant for a grantee already present reuses that row, so several grants
    /// for one grantee check several boxes in one row.
    /// </summary>
    private void AddGrantRow(Grant lvid, bool is_new)
    {
        System.Windows.Forms.ListViewItem a_li = null;
        foreach (ListViewItem li in listView.Items)
            if ((li.Tag as Grantee).Identifier == lvid.Grantee.Identifier)
            {
                a_li = li;
                break;
            }

        if (a_li == null)
        {
            a_li = new ListViewItem(new string[] { "", "", "", "", "", "" });
            a_li.Text = lvid.Grantee.XsiType;
            a_li.Tag = lvid.Grantee;

            listView.Items.Add(a_li);
        }

        if(manager.IsDefaultAddress(lvid.Grantee))
        { 
            // This relabels row 0 instead of a_li, which relies on ReloadGrants adding the
            // default-address row first.
            listView.Items[0].Text = String.Format(StringTable.Get(16413), lvid.Grantee.XsiType);
        } 

        // The checkbox keys are built from the row text, so they take the label just set; a row
        // renamed later would no longer find its existing checkboxes.
        this.AddPermissionCheckBoxes(a_li, is_new, lvid);
    }


    /// <summary>
    /// Creates or reuses one checkbox per permission column, keyed by row text plus column header
    /// text. With is_new set, it checks the box whose permission code equals fil.Permission. Boxes
    /// are never unchecked here; callers run UncheckAll first when needed.
    /// </summary>
    private void AddPermissionCheckBoxes(ListViewItem a_li, bool is_new, Grant fil)
    {
        Grant tmp_info = null;
        
        foreach (ColumnHeader aci in listView.Columns)
        {
            if (aci.Index == 0)
                continue;

            // Maps the column position to a permission code: column 1 gives 4, and columns 2 to 5
            // give 0 to 3. For example, a grant with Permission 2 checks the box in column 4.
            int cbox_col = 0;

            if (aci.Index == 1)
                cbox_col = 4;

            if (aci.Index == 2)
                cbox_col = 0;

            if (aci.Index == 3)
                cbox_col = 1;

            if (aci.Index == 4)
                cbox_col = 2;

            if (aci.Index == 5)
                cbox_col = 3;

            CheckBox cbox = null;
            Control[] cb;

            // An existing checkbox keeps the Tag it was created with, so its grantee and code are
            // not updated here.
            if ((cb = listView.Controls.Find(a_li.Text + aci.Text, false)) != null && (cb.Length > 0) && (cb[0] as CheckBox)!=null )
            {
                cbox = (CheckBox)cb[0];
            }
            else
            {
                cbox = new CheckBox();

                cbox.Name = a_li.Text + aci.Text;

                cbox.Click += new System.EventHandler(this.OnPermissionClick);

                tmp_info = new Grant();
                tmp_info.Grantee = fil.Grantee;
                tmp_info.Permission = cbox_col;

                cbox.Tag = tmp_info;

                // Insets of 1 pixel top, 2 pixels left, and 2 and 4 pixels off the width and
                // height keep the grid lines visible around each checkbox.
                cbox.Top = a_li.SubItems[aci.Index].Bounds.Top + 1;
                cbox.Left = a_li.SubItems[aci.Index].Bounds.Left + 2;
                cbox.Width = a_li.SubItems[aci.Index].Bounds.Width - 2;
                cbox.Height = a_li.SubItems[aci.Index].Bounds.Height - 4;

                listView.Controls.Add(cbox);
            }

            if (is_new)
            {
                if (cbox_col == fil.Permission)
                {
                    cbox.Checked = true;
                }
            }
        }
    }

    /// <summary>
    /// Splits the list width evenly. For example, a 600-pixel list with 6 columns gives 600/6-2 =
    /// 98 pixels per column; the 2 pixels per column leave slack for borders.
    /// </summary>
    private void ResizeColumns()
    {
        int w = listView.Width / listView.Columns.Count - 2;

        foreach (ColumnHeader ch in listView.Columns)
        {
            ch.Width = w;
        }
    }

    /// <summary>
    /// Moves each checkbox back onto its cell after scrolling or resizing, looking it up by the
    /// same row-text plus header-text key used at creation.
    /// </summary>
    private void PositionCheckBoxes()
    {
        foreach (ListViewItem li in listView.Items)
        {
            foreach (ColumnHeader ch in listView.Columns)
            {
                if (li == null)
                    continue;

                if (ch==null)
                    continue;

                int cbox_col = ch.Index;

                if (cbox_col <= 0)
                    continue;

                string key = li.Text + ch.Text;

                Control[] cb;

                if ((cb = listView.Controls.Find(key, false)) == null)
                    continue;

                if (cb.Length <= 0)
                    continue;

                if (!(cb[0] is CheckBox))
                    continue;

                CheckBox cbox = cb[0] as CheckBox;
              
                if (li.SubItems == null || li.SubItems.Count < cbox_col || cbox_col<0) //item not initialized
                    continue;

                // A row scrolled above the visible area reports a cell top of 5 or less, and its
                // checkbox is hidden rather than drawn over the header.
                cbox.Visible = li.SubItems[cbox_col].Bounds.Top > 5;

                cbox.Width = li.SubItems[cbox_col].Bounds.Width - 2;
                cbox.Top = li.SubItems[cbox_col].Bounds.Top + 1;
                cbox.Left = li.SubItems[cbox_col].Bounds.Left + 2;
                cbox.Height = li.SubItems[cbox_col].Bounds.Height - 4;

            }
        }
    }

    /// <summary>
    /// Keeps the three fixed rows (indices 0 to 2), removes every row after them with its
    /// checkboxes, then clears all remaining checks.
    /// </summary>
    private void RemoveCustomRows()
    {
        foreach (ListViewItem li in listView.Items)
        {
            if (li.Index <= 2)
                continue;

            this.RemoveRow(li);
        }

        this.UncheckAll();
    }

    private void UncheckAll()
    {
        foreach (Control co in listView.Controls)
        {
            var cbox = co as CheckBox;
            if (cbox != null)
            {
                cbox.Checked = false;
            }
        }
    }

    /// <summary>
    /// Removes the row's checkboxes by key first; once the row is gone, its text and columns can no
    /// longer be reached through li.ListView.
    /// </summary>
    private void RemoveRow(ListViewItem li)
    {
        foreach (ColumnHeader ch in li.ListView.Columns)
        {
            if (ch.Index <= 0)
                continue;

            string key = li.Text + ch.Text;
            Control[] cb = listView.Controls.Find(key, false);

            if (cb == null)
                continue;

            if (cb.Length <= 0)
                continue;


            listView.Controls.Remove(cb[0]);
        }

        listView.Items.Remove(li);
        return;
    }

    /// <summary>
    /// Toggles the log strip, the toolbar's hosted controls and items, and every checkbox at once;
    /// LoadPolicy disables them and OnLoadFinished enables them again, whatever the outcome.
    /// </summary>
    private void SetControlsEnabled(bool b)
    {
        logStrip.SetEnabled( b );
        foreach (Control c in toolStrip.Controls)
        {
            c.Enabled = b;
        }

        foreach (ToolStripItem c in toolStrip.Items)
        {
            c.Enabled = b;
        }

        foreach (Control c in listView.Controls)
        {
            c.Enabled = b;
        }
    }


    /// <summary>
    /// Shows the manager's rules by unchecking everything, then adding or reusing a row for each
    /// grant and checking its permission box.
    /// </summary>
    private void ShowPolicy(ProxyManager cb)
    {
        this.UncheckAll();

        Grant[] fls = cb.ToSettings().Grants;
        for (int i = 0; i < fls.Length; i++)
        {
            this.AddGrantRow(fls[i], true);
        }
    }

    /// <summary>
    /// Turns a checkbox click into a rule change. The Tag's Grant holds the row's grantee and the
    /// column's permission code, so checking adds that rule and unchecking removes it.
    /// </summary>
    private void OnPermissionClick(object sender, EventArgs e)
    {
        CheckBox cb = sender as CheckBox;

        if (cb == null)
            return;

        CheckBox cbox = (CheckBox)sender;

        if (!(cbox.Tag is Grant))
            return;

        Grant cbx = (Grant)cbox.Tag;

        if (cbox.Checked)
        {
            manager.SetRule(cbx);
            return;
        }

        manager.RemoveValue(cbx);
    }


    /// <summary>
    /// A true flag always shows the remember option; otherwise it is shown only when at least one
    /// log-strip item has a suffix.
    /// </summary>
    private void UpdateRememberVisibility(bool flag)
    {
        bool visible = flag;

        if (!visible)
        {
            foreach (var k in logStrip.ServerItems)
            {
                if (k.HasSuffix)
                {
                    visible = true;
                    break;
                }
            }
        }

        rememberSeparator.Visible = visible;
        rememberCheckBox.Visible = visible;
    }

    /// <summary>
    /// Records the target in the log strip and empties the grid down to the fixed rows. It then
    /// disables input until OnLoadFinished runs, stops any work still in the single-worker pool,
    /// and queues the download.
    /// </summary>
    private void LoadPolicy(string start_path, FileItem from)
    {
        logStrip.AddItem(start_path, from);

        this.UpdateRememberVisibility(from==null);
        this.RemoveCustomRows();
        this.SetControlsEnabled(false);

        if ( !Workers.IsIdle)
            Workers.StopAll();
 
        ResultDownloadTask kk = new ResultDownloadTask(start_path, from);

        kk.Completed += new AsyncOperation.OperationHandler(this.OnLoadFinished);
        Workers.Enqueue(kk);
    }


    /// <summary>
    /// Completed may fire off the UI thread, so the call is re-posted through BeginInvoke before
    /// any control is touched.
    /// </summary>
    private void OnLoadFinished(AsyncOperation er)
    {

        if (this.InvokeRequired)
        {
            this.BeginInvoke(new AsyncOperation.OperationHandler(this.OnLoadFinished), new object[] { er });
            return;
        }

        this.SetControlsEnabled(true);

        // Only state 7 is taken as a loaded result. The grid is rebuilt from the new manager, with
        // fixed rows first and then the loaded grants checked.
        if (7 == er.State )
        {
            manager = new ProxyManager(((ResultDownloadTask)er).Result);
            this.ReloadGrants();
            this.ShowPolicy(manager);
            return;
        }

        // For these two error codes, an item with a suffix gets a retried SimpleRequestTask. If
        // that returns true, the policy is loaded again for the same key; in every case the error
        // report is skipped.
        if (StringTable.Get(19564) == er.ErrorCode || StringTable.Get(19606) == er.ErrorCode)
        {
            if (new FileItem(er.ObjectKey).HasSuffix)
            {
                if (WorkerPool.ProcessWithRetry(new SimpleRequestTask(er.BucketName, er.ObjectKey)))
                {
                    this.LoadPolicy(er.BucketName, new FileItem(er.ObjectKey));
                }
            }
            return;
        }

        string ny1 = null;
        // ny1 stays null for other codes; this one adds two extra text pieces to the detailed
        // report.
        if (StringTable.Get(62244) == er.ErrorCode)
        { 
            ny1 += StringTable.Get(19587); 
            ny1 += StringTable.Get(16385); 
        }

        ErrorReporter.ShowErrorReportDetailed(er, null, ny1);
    }

    /// <summary>
    /// Sets two rules on the current manager while keeping all others: code 4 for the default
    /// address and code 0 for the email grantee. It redraws the grid and registers the settings for
    /// the given items.
    /// </summary>
    private void ApplyPolicy(string bucket_name, FileItem[] src)
    {

        Grant a_li = new Grant();

        a_li.Grantee = manager.DefaultAddress;
        a_li.Permission = 4;
        manager.SetRule(a_li);

        Grant r = new Grant(new EmailGrantee(), 0);
        manager.SetRule(r);        

        this.ShowPolicy( manager);

        AppController.RegisterItems(manager.ToSettings(), bucket_name, src);
    }


    /// <summary>
    /// Unlike ApplyPolicy, this first clears all rules, so the only rule left is code 4 for the
    /// default address.
    /// </summary>
    private void ApplyDefaultPolicy(string bucket_name, FileItem[] src)
    {
        Grant lvif;
        manager.ClearValues();

        lvif = new Grant();
        lvif.Grantee = manager.DefaultAddress;
        lvif.Permission = 4;
        manager.SetRule(lvif);

        this.ShowPolicy(manager);

        AppController.RegisterItems(manager.ToSettings(), bucket_name, src);
    }

    /// <summary>
    /// Registers the manager's settings exactly as they stand, with no rules added or removed.
    /// </summary>
    private void ApplyPolicyToAll(string bucket_name_to, FileItem[] src)
    {
        AppController.RegisterItems(manager.ToSettings(), bucket_name_to, src);
    }

    //add new
    private void AddGranteeInteractive()
    {
        DialogResult dr;


        // Trial licences get a message box instead of the dialog; answering Yes opens a help
        // topic, and no grantee is added either way.
        if (LicenseActivator.IsTrial)
        {
            dr = System.Windows.Forms.MessageBox.Show(s3browser_win32.Properties.Resources.Text51 + StringTable.Get(36193) + s3browser_win32.Properties.Resources.Text44,
        this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);

            if (DialogResult.Yes == dr)
                HelpLauncher.ShowHelpTopic(AppStrings.BuildLink(StringTable.Get(16448)));

            return;
        }

        AutoCompleteDialog lcfb = new AutoCompleteDialog(new Size(380, 135));
        lcfb.Text = StringTable.Get(16736);
        lcfb.HintLabel.Text = StringTable.Get(16460);

        // The dialog reopens with an error for as long as the typed text equals an existing row's
        // text; Cancel leaves without adding anything.
        bool bucket_not_exists = true;
        do
        {
            if (DialogResult.OK != lcfb.ShowDialog())
                return;

            foreach (ListViewItem li in listView.Items)
            {
                if (li.Text == lcfb.InputText)
                {
                    lcfb.ShowError(StringTable.Get(16484));
                    bucket_not_exists = false;
                    break;
                }

                bucket_not_exists = true;
            }
        }
        while (!bucket_not_exists);

        this.AddGrantee( lcfb.InputText );
    }

    //delete selected
    private void RemoveSelectedGrantees()
    {
        DialogResult dr;


        if (LicenseActivator.IsTrial)
        {
            dr = System.Windows.Forms.MessageBox.Show(s3browser_win32.Properties.Resources.Text51 + StringTable.Get(36193) + s3browser_win32.Properties.Resources.Text44,
        this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);

            if (DialogResult.Yes == dr)
                HelpLauncher.ShowHelpTopic(AppStrings.BuildLink(StringTable.Get(16448)));

            return;
        }

        if (listView.SelectedItems.Count <= 0)
            return;

        // Each selected row loses its checkboxes and its grantee's rules in the manager;
        // ShowPolicy then re-checks the rules that remain.
        foreach (ListViewItem lvi in listView.SelectedItems)
        {
            this.RemoveRow(lvi);
            manager.RemoveAddress(lvi.Tag as Grantee);
        }

        this.ShowPolicy(manager);

        // Removing rows shifts the rows below them up, so the remaining checkboxes are moved onto
        // their new cells.
        this.PositionCheckBoxes();
    }


    /// <summary>
    /// Reports the outcome of AppController's registration in the status panel, re-posting to the
    /// UI thread first when needed. A null argument gets its own message, passed 7000 rather than
    /// the 3000 used below.
    /// </summary>
    private void OnFilesChosen(object a)
    {
        if (this.InvokeRequired)
        {
            this.BeginInvoke(new AppController.FilesHandler(this.OnFilesChosen), new object[] { a });
            return;
        }

        if (a == null)
        {
            statusPanel.ShowMessage(StringTable.Get(19995), 7000);
            return;
        }

        string msg = null;

        // A string and an int each select a different message format; any other type leaves msg
        // null inside the outer format.
        if (a is string)
        {
            msg = String.Format(StringTable.Get(20084), (string)a);
        }
        else
            if ((a is int))
            {
                msg = String.Format(StringTable.Get(20092), (int)a);
            }

        statusPanel.ShowMessage(String.Format(StringTable.Get(16573), msg), 3000);
    }

    private void OnTabSelectionChanged(object sender, EventArgs e)
    {
        this.SyncTab();
    }

    private void OnListSelectionChanged(object sender, EventArgs e)
    {
        this.UpdateRemoveItemState();
    }

    private void OnListKeyUp(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Back)
        {
            if (null != previousTab)
            {
                tabControl.SelectedTab = previousTab;
            }
        }
    }

    private void OnColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
    {
        this.PositionCheckBoxes();
    }

    private void OnListSizeChanged(object sender, EventArgs e)
    {
        this.ResizeColumns();
    }

    private void OnListScrolled(object sender, EventArgs e)
    {
        this.PositionCheckBoxes();
    }

    private void OnListKeyReleased(object sender, KeyEventArgs e)
    {
        this.PositionCheckBoxes();
    }

    private void OnApplyClick(object sender, EventArgs e)
    {
        this.ApplyPolicy(ApiContext.EndpointUrl, logStrip.ServerItems);
    }

    private void OnApplyDefaultClick(object sender, EventArgs e)
    {
        this.ApplyDefaultPolicy(ApiContext.EndpointUrl, logStrip.ServerItems);
    }

    private void OnAddGranteeClick(object sender, EventArgs e)
    {
        this.AddGranteeInteractive();
    }

    private void OnRemoveGranteeClick(object sender, EventArgs e)
    {
        this.RemoveSelectedGrantees();
    }

    /// <summary>
    /// Static because it uses no tab state; it opens the main form or brings it to the front.
    /// </summary>
    private static void OnSettingsClick(object sender, EventArgs e)
    {
        new MainForm().ShowOrFocus();
    }

    private void OnReloadClick(object sender, EventArgs e)
    {
        // Reloads whatever item is shown, or the endpoint policy when currentSource is null, even
        // if that target is already displayed.
        this.LoadPolicy(ApiContext.EndpointUrl, currentSource);
    }

    private void OnApplyToAllClick(object sender, EventArgs e)
    {
        this.ApplyPolicyToAll(ApiContext.EndpointUrl, logStrip.ServerItems);
    }

    private void OnRememberClick(object sender, EventArgs e)
    {
        // Saves the checkbox state to the setting on every click, without a separate save step.
        AppSettings.Instance.Hidden.BoolValue = rememberCheckBox.Checked;
    }
}
