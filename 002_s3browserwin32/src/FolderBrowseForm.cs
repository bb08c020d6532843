/*
 * Dialog for editing one UpdateEntry filter; the Criteria property copies an entry into the name,
 * path, checkbox, radio and numeric controls, and reads them back into a new entry. The
 * constructor fills default values, loads the given entry or a new default one, and only then
 * attaches event handlers, so loading the entry fires none of them; UpdateControlsState then syncs
 * the enabled states once. Two radio pairs, one per filter checkbox, are kept in step: choosing
 * the number or date option in either pair selects the same option in the other. The Add/Save
 * button closes with DialogResult.OK and needs a non-empty name plus at least one filter checkbox
 * ticked. The browse button turns a path picked under the root into a relative prefix.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public partial class FolderBrowseForm : BaseForm
{
    /// <summary>
    /// Root path given to the constructor; BrowsePath passes it to the picker and cuts that many
    /// leading characters from the chosen path.
    /// </summary>
    private string BucketToPrefixPath;

    /// <summary>
    /// The getter skips any field whose checkbox or radio is off, so that field keeps whatever a
    /// new UpdateEntry holds; the setter treats -1 and DateTime.MinValue as absent.
    /// </summary>
    public UpdateEntry Criteria
    {
        get
        {
            UpdateEntry aparms = new UpdateEntry();

            if (LastUpdate_Check.Checked)
            {
                if (AfterCondition_Radio.Checked)
                {
                    aparms.Version = (long)LastUpdate_N.Value;
                }
                if (BeforeCondition_Radio.Checked)
                {
                    aparms.VersionDate = LastUpdate_DTP.Value;
                }
            }

            // Size_Check feeds Revision or RevisionDate through the second radio pair on the same
            // tab.
            if (Size_Check.Checked)
            {
                if (GreaterFileSize_Radio.Checked)
                {
                    aparms.Revision = (long)SizeMore_Val.Value;
                }
                if (SmallerFileSize_Radio.Checked)
                {
                    aparms.RevisionDate = SizeDate_DTP.Value;
                }
            }

            // These come from the optional second tab; when the constructor removed that tab, its
            // controls still exist and keep the values the setter gave them.
            if (MaxKeys_Check.Checked)
            {
                aparms.Size = (long)MaxKeys_Val.Value;
            }

            if (DeleteRange_Check.Checked)
            {
                aparms.Length = (long)DeleteLimit_N.Value;
            }

            aparms.Name = NamePattern_Text.Text;
            aparms.Path = BucketToPrefix_Text.Text;
            aparms.IsEnabled = Enabled_Check.Checked;

            return aparms;
        }
        set
        {
            NamePattern_Text.Text = value.Name;
            BucketToPrefix_Text.Text = value.Path;

            // Either the count or the date turns this section on.
            LastUpdate_Check.Checked = -1L != value.Version || DateTime.MinValue != value.VersionDate;
            // Version and VersionDate also move the size pair, and the date branch runs second, so
            // an entry with both ends on the date options. Example: Version 31 plus a VersionDate
            // leaves BeforeCondition and SmallerFileSize checked.
            if (-1L != value.Version)
            {
                // Assigning a NumericUpDown value outside its Minimum..Maximum range throws
                // ArgumentOutOfRangeException; the same holds for the other numeric assignments
                // below.
                LastUpdate_N.Value = value.Version;
                SelectAfterCondition();
                SelectGreaterFileSize();
            }
            if (DateTime.MinValue != value.VersionDate)
            {
                LastUpdate_DTP.Value = value.VersionDate;
                SelectBeforeCondition();
                SelectSmallerFileSize();
            }

            // These branches run after the Version ones and move both pairs again, so the last
            // present value among Version, VersionDate, Revision and RevisionDate decides which
            // option both pairs show.
            Size_Check.Checked = -1L != value.Revision || DateTime.MinValue != value.RevisionDate;
            if (-1L != value.Revision)
            {
                SizeMore_Val.Value = value.Revision;
                SelectAfterCondition();
                SelectGreaterFileSize();
            }
            if (DateTime.MinValue != value.RevisionDate)
            {
                SizeDate_DTP.Value = value.RevisionDate;
                SelectBeforeCondition();
                SelectSmallerFileSize();
            }

            // Each of these has a single numeric field, so only -1 means absent.
            MaxKeys_Check.Checked = !(-1L == value.Size);
            if (MaxKeys_Check.Checked)
            {
                MaxKeys_Val.Value = value.Size;
            }

            DeleteRange_Check.Checked = !(-1L == value.Length);
            if (DeleteRange_Check.Checked)
            {
                DeleteLimit_N.Value = value.Length;
            }

            Enabled_Check.Checked = value.IsEnabled;
        }
    }

    /// <summary>
    /// With showLimitsTab false the Delete tab is removed; a null criteria starts a new entry,
    /// otherwise the given entry replaces the defaults.
    /// </summary>
    public FolderBrowseForm(string rootPath, bool showLimitsTab, UpdateEntry criteria)
        : base(new Size(640, 710))
    {
        InitializeComponent();
        RestoreSizeAndPosition();
        BucketToPrefixPath = rootPath;
        if (!showLimitsTab)
        {
            TabPages.TabPages.Remove(DeleteTab);
        }
        // Defaults go in before Criteria, so a field that the entry leaves absent still shows a
        // starting value in its disabled control.
        SetState();
        if (criteria == null)
        {
            criteria = new UpdateEntry();
            // A new entry gets a generated name, the wildcard path, and IsEnabled set; its
            // Revision of 365 ticks Size_Check and selects the number options.
            criteria.Name = "Folder-" + IdGenerator.NewShortId();
            criteria.Path = "*";
            criteria.IsEnabled = true;
            criteria.Revision = 365L;
            Criteria = criteria;
            this.Text = "Specify filter for files";
            Title_Label.Text = "New folder";
            info_label.Text = "Add filter for files";
            SearchButton.Text = "Add";
            Header_Pic.Image = s3browser_win32.Properties.Resources.gg;
            Help_Link.Click += NewHelp_Click;
        }
        else
        {
            Criteria = criteria;
            this.Text = "Edit folder";
            Title_Label.Text = "Edit folder";
            info_label.Text = "Change filter for files";
            SearchButton.Text = "Save";
            Header_Pic.Image = s3browser_win32.Properties.Resources.gh;
            Help_Link.Click += EditHelp_Click;
        }
        // Handlers attach only after Criteria is assigned, so the setter's Checked changes
        // triggered no CheckedChanged work; the two calls below apply the button state and the
        // enabled states once by hand.
        InitializeEvents();
        SetSearchButtonState();
        UpdateControlsState();
    }

    /// <summary>
    /// Frees the designer's components container before the base form does its own cleanup.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void SetState()
    {
        // The date pickers start one and ten months after today's date.
        LastUpdate_DTP.Value = DateTime.Today;
        LastUpdate_DTP.Value = LastUpdate_DTP.Value.AddMonths(1);
        SizeDate_DTP.Value = DateTime.Today;
        SizeDate_DTP.Value = SizeDate_DTP.Value.AddMonths(10);
        LastUpdate_N.Value = 31;
        SizeMore_Val.Value = 365;
        MaxKeys_Val.Value = 31;
        DeleteLimit_N.Value = 365;
    }

    private void InitializeEvents()
    {
        NamePattern_Text.TextChanged += Text_TextChanged;
        NamePattern_Text.KeyPress += EnterPress;
        BucketToPrefix_Text.KeyPress += EnterPress;
        TabPages.Selecting += TabPages_Selecting;
        LastUpdate_Check.CheckedChanged += LastUpdateCheck_CheckedChanged;
        Size_Check.CheckedChanged += FileSizeCheck_CheckedChanged;
        AfterCondition_Radio.Click += AfterCheck_CheckedChanged;
        BeforeCondition_Radio.Click += BeforeCheck_CheckedChanged;
        GreaterFileSize_Radio.Click += FileSizeAfterCheck_CheckedChanged;
        SmallerFileSize_Radio.Click += FileSizeBeforeCheck_CheckedChanged;
        LastUpdate_N.KeyPress += EnterPress;
        SizeMore_Val.KeyPress += EnterPress;
        MaxKeys_Check.CheckedChanged += MaxKeysCheck_CheckedChanged;
        DeleteRange_Check.CheckedChanged += DeleteRangeCheck_CheckedChanged;
        Browse_Btn.Click += Browse_Btn_Click;
        SearchButton.Click += SearchButton_Click;
        Cancel_Btn.Click += CancelButton_Click;
    }

    private void UpdateControlsState()
    {
        SetLastUpdateState();
        SetSizeState();
        SetMaxKeysState();
        SetDeleteLimitState();
    }

    void TabPages_Selecting(object sender, TabControlCancelEventArgs e)
    {
        // The two pairs are kept in step, so checking either date radio shows whether a date
        // option is chosen.
        bool dateSelected = SmallerFileSize_Radio.Checked || BeforeCondition_Radio.Checked;
        if (!dateSelected)
        {
            return;
        }
        // Index 1 is DeleteTab only while it is present; once it is removed there is no second tab
        // and this never matches.
        if (1 == e.TabPageIndex)
        {
            MessageBox.Show("Use date or size filter", Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            e.Cancel = true;
            TabPages.SelectedIndex = 0;
        }
    }

    /// <summary>
    /// Re-running the Select method for the current option recomputes its input's Enabled, which
    /// depends on the radio Enabled values just set; when neither option is checked, the number
    /// options become the default.
    /// </summary>
    private void SetLastUpdateState()
    {
        AfterCondition_Radio.Enabled = LastUpdate_Check.Checked;
        BeforeCondition_Radio.Enabled = LastUpdate_Check.Checked;
        if (AfterCondition_Radio.Checked)
        {
            SelectAfterCondition();
            SelectGreaterFileSize();
        }
        if (BeforeCondition_Radio.Checked)
        {
            SelectBeforeCondition();
            SelectSmallerFileSize();
        }
        if (!AfterCondition_Radio.Checked && !BeforeCondition_Radio.Checked)
        {
            SelectAfterCondition();
            SelectGreaterFileSize();
        }
    }

    /// <summary>
    /// This tests the LastUpdate pair, not its own pair, relying on the two pairs being in step.
    /// </summary>
    private void SetSizeState()
    {
        GreaterFileSize_Radio.Enabled = Size_Check.Checked;
        SmallerFileSize_Radio.Enabled = Size_Check.Checked;
        if (AfterCondition_Radio.Checked)
        {
            SelectAfterCondition();
            SelectGreaterFileSize();
        }
        if (BeforeCondition_Radio.Checked)
        {
            SelectBeforeCondition();
            SelectSmallerFileSize();
        }
        if (!AfterCondition_Radio.Checked && !BeforeCondition_Radio.Checked)
        {
            SelectAfterCondition();
            SelectGreaterFileSize();
        }
    }

    /// <summary>
    /// The designer sets AutoCheck false on all four radios, so clicks don't toggle them and they
    /// don't clear each other; each Select method sets both members of its pair. An input is
    /// enabled only while its radio is both checked and enabled, so unticking the section checkbox
    /// disables that input.
    /// </summary>
    private void SelectAfterCondition()
    {
        AfterCondition_Radio.Checked = true;
        LastUpdate_N.Enabled = AfterCondition_Radio.Checked && AfterCondition_Radio.Enabled;
        BeforeCondition_Radio.Checked = false;
        LastUpdate_DTP.Enabled = BeforeCondition_Radio.Checked && BeforeCondition_Radio.Enabled;
    }

    private void SelectBeforeCondition()
    {
        AfterCondition_Radio.Checked = false;
        LastUpdate_N.Enabled = AfterCondition_Radio.Checked && AfterCondition_Radio.Enabled;
        BeforeCondition_Radio.Checked = true;
        LastUpdate_DTP.Enabled = BeforeCondition_Radio.Checked && BeforeCondition_Radio.Enabled;
    }

    private void SelectGreaterFileSize()
    {
        GreaterFileSize_Radio.Checked = true;
        SizeMore_Val.Enabled = GreaterFileSize_Radio.Checked && GreaterFileSize_Radio.Enabled;
        SmallerFileSize_Radio.Checked = false;
        SizeDate_DTP.Enabled = SmallerFileSize_Radio.Checked && SmallerFileSize_Radio.Enabled;
    }

    private void SelectSmallerFileSize()
    {
        GreaterFileSize_Radio.Checked = false;
        SizeMore_Val.Enabled = GreaterFileSize_Radio.Checked && GreaterFileSize_Radio.Enabled;
        SmallerFileSize_Radio.Checked = true;
        SizeDate_DTP.Enabled = SmallerFileSize_Radio.Checked && SmallerFileSize_Radio.Enabled;
    }

    private void SetMaxKeysState()
    {
        MaxKeys_Label.Enabled = MaxKeys_Check.Checked;
        MaxKeys_Val.Enabled = MaxKeys_Check.Checked;
    }

    private void SetDeleteLimitState()
    {
        DeleteLimit_Label.Enabled = DeleteRange_Check.Checked;
        DeleteLimit_N.Enabled = DeleteRange_Check.Checked;
    }

    /// <summary>
    /// Runs on name edits and on the two filter checkboxes only. Example: a name with only
    /// MaxKeys_Check ticked still leaves the button disabled.
    /// </summary>
    private void SetSearchButtonState()
    {
        SearchButton.Enabled = !String.IsNullOrEmpty(NamePattern_Text.Text) && (Size_Check.Checked || LastUpdate_Check.Checked);
    }

    void EnterPress(object sender, KeyPressEventArgs e)
    {
        // 13 is the carriage return that Enter sends; PerformClick does nothing while the button
        // is disabled, so Enter obeys the same rule as a click.
        if (e.KeyChar == 13)
        {
            SearchButton.PerformClick();
        }
    }

    private void BrowsePath()
    {
        // The picker opens at the root with the current prefix; cancelling leaves the text box
        // unchanged.
        ConnectionDialog dialog = new ConnectionDialog(new NameValuePair(BucketToPrefixPath, BucketToPrefix_Text.Text), false);
        if (DialogResult.OK != dialog.ShowDialog())
        {
            return;
        }
        string path = dialog.SelectedPath;
        if (!String.IsNullOrEmpty(path))
        {
            // This relies on the chosen path starting with the root. Example: root "bucket" and
            // selection "bucket/org/dir/" leave "/org/dir/".
            path = path.Remove(0, BucketToPrefixPath.Length);
        }
        if (!String.IsNullOrEmpty(path))
        {
            // Only the delimiter's first character is trimmed, from both ends; with '/' the
            // example becomes "org/dir" before the suffix step. Choosing the root itself skips
            // these steps and leaves an empty prefix.
            path = path.Trim(LinkHelper.Delimiter[0]);
        }
        if (!String.IsNullOrEmpty(path))
        {
            path = LinkHelper.EnsureSuffix(path);
        }
        BucketToPrefix_Text.Text = path;
    }

    /// <summary>
    /// The constructor attaches either this handler or EditHelp_Click, so new and edit dialogs each
    /// open a different help endpoint.
    /// </summary>
    private static void NewHelp_Click(object sender, EventArgs e)
    {
        HelpLauncher.ShowHelp(Endpoints.NewsFeedUrlNamed);
    }

    private static void EditHelp_Click(object sender, EventArgs e)
    {
        HelpLauncher.ShowHelp(Endpoints.NewsArchiveUrl);
    }

    void Text_TextChanged(object sender, EventArgs e)
    {
        SetSearchButtonState();
    }

    void LastUpdateCheck_CheckedChanged(object sender, EventArgs e)
    {
        SetLastUpdateState();
        SetSearchButtonState();
    }

    void FileSizeCheck_CheckedChanged(object sender, EventArgs e)
    {
        SetSizeState();
        SetSearchButtonState();
    }

    /// <summary>
    /// The Click handlers of both radio pairs select the same option in both pairs.
    /// </summary>
    void AfterCheck_CheckedChanged(object sender, EventArgs e)
    {
        SelectAfterCondition();
        SelectGreaterFileSize();
    }

    void BeforeCheck_CheckedChanged(object sender, EventArgs e)
    {
        SelectBeforeCondition();
        SelectSmallerFileSize();
    }

    void FileSizeAfterCheck_CheckedChanged(object sender, EventArgs e)
    {
        SelectAfterCondition();
        SelectGreaterFileSize();
    }

    void FileSizeBeforeCheck_CheckedChanged(object sender, EventArgs e)
    {
        SelectBeforeCondition();
        SelectSmallerFileSize();
    }

    /// <summary>
    /// The tab-two checkboxes only toggle their own label and input.
    /// </summary>
    void MaxKeysCheck_CheckedChanged(object sender, EventArgs e)
    {
        SetMaxKeysState();
    }

    void DeleteRangeCheck_CheckedChanged(object sender, EventArgs e)
    {
        SetDeleteLimitState();
    }

    void Browse_Btn_Click(object sender, EventArgs e)
    {
        BrowsePath();
    }

    void SearchButton_Click(object sender, EventArgs e)
    {
        // Nothing is stored here; the edited values are available only through the Criteria getter
        // after the dialog closes.
        DialogResult = DialogResult.OK;
        Close();
    }

    void CancelButton_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }
}
