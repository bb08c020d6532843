/*
 * Shows a modal dialog that creates a new file filter or edits an existing one from a filter type,
 * a comparison type, an active flag and a type-specific editor control. Choosing a type in the
 * filter-by combo rebuilds the comparison list and swaps in that type's editor, which is one of
 * five editors built once with the form. The Filter property builds a concrete FileFilter from the
 * combos and the current editor, and when set it writes those values back. Run is enabled only
 * while the current editor reports its filter ready, and Enter or Escape in the editor presses Run
 * or Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using s3browser_win32;
using s3browser_win32.Properties;

public class FileFilterDialog : LayoutForm
{
    private Control filterUi;
    private IContainer components;
    private PictureBox pictureBox;
    private Label lblSubtitle;
    private Label lblTitle;
    private Button btnRun;
    private Button btnCancel;
    private SunkenBorderControl separator;
    private HoverLinkLabel lblLearnMore;
    private Label lblFilterBy;
    private ComboBox cbFilterBy;
    private Label lblComparisonHint;
    private ComboBox cbRuleConstructor;
    private Label label1;
    private Label lblFilterByHint;
    private CheckBox chkActive;
    private Label lblActiveHint;
    private Label lblHint;
    private Label lblFilterName;

    /// <summary>
    /// Instance id carried from the filter being edited onto the rebuilt one; it stays -1 for a new
    /// filter.
    /// </summary>
    private int filterId = -1;
    /// <summary>
    /// Each editor is reused whenever its type is chosen again, so a pattern typed earlier survives
    /// switching types back and forth.
    /// </summary>
    private FilterTextBox nameFilterUi = new FilterTextBox();
    private FileSizeFilter sizeFilterUi = new FileSizeFilter();
    private FileAttributesFilter attributesFilterUi = new FileAttributesFilter();
    private DateFilter creationTimeFilterUi = new DateFilter();
    private DateFilter2 modificationTimeFilterUi = new DateFilter2();

    private FileFilterType CurrentFilterType
    {
        get
        {
            // Falls back to Name when the combo text matches no type's display name, for example
            // while the combo is still empty.
            FileFilterType result = FileFilterType.Name;
            foreach (FileFilterType filterType in Enum.GetValues(typeof (FileFilterType)))
            {
                if (FileFilter.GetFilterTypeName(filterType) == cbFilterBy.Text)
                {
                    result = filterType;
                    break;
                }
            }
            return result;
        }
        set
        {
            cbFilterBy.Text = FileFilter.GetFilterTypeName(value);
            // Called explicitly because the SelectedIndexChanged handler is not attached yet when
            // the constructor uses this setter.
            OnFilterTypeChanged();
        }
    }

    private FileFilterComparisonType CurrentComparisonType
    {
        get
        {
            // Falls back to Equals when the combo text matches no comparison name.
            FileFilterComparisonType result = FileFilterComparisonType.Equals;
            foreach (FileFilterComparisonType comparisonType in Enum.GetValues(typeof (FileFilterComparisonType)))
            {
                if (FileFilter.GetComparisonTypeName(comparisonType) == cbRuleConstructor.Text)
                {
                    result = comparisonType;
                    break;
                }
            }
            return result;
        }
        set
        {
            cbRuleConstructor.Text = FileFilter.GetComparisonTypeName(value);
        }
    }

    private IFilterControl CurrentFilterTypeUi
    {
        get
        {
            switch (CurrentFilterType)
            {
                case FileFilterType.Name:
                    return nameFilterUi;
                case FileFilterType.Size:
                    return sizeFilterUi;
                case FileFilterType.Attributes:
                    return attributesFilterUi;
                case FileFilterType.CreationTime:
                    return creationTimeFilterUi;
                case FileFilterType.ModificationTime:
                    return modificationTimeFilterUi;
                default:
                    // Returns null after logging; callers such as InitializeUiFilter dereference
                    // the result without a check.
                    Logger.Instance.LogWarning(StringTable.Get(1880));
                    return null;
            }
        }
    }

    public FileFilter Filter
    {
        // Builds a new filter object on every read, so each call reflects the dialog's state at
        // that moment.
        get
        {
            FileFilter filter;
            switch (CurrentFilterType)
            {
                case FileFilterType.Name:
                    filter = new NameFilter(chkActive.Checked, CurrentComparisonType, nameFilterUi.Pattern);
                    break;
                case FileFilterType.Size:
                    filter = new SizeFilter(chkActive.Checked, CurrentComparisonType, sizeFilterUi.Pattern);
                    break;
                case FileFilterType.Attributes:
                    filter = new AttributesFilter(chkActive.Checked, CurrentComparisonType, attributesFilterUi.Pattern);
                    break;
                case FileFilterType.CreationTime:
                    filter = new CreationTimeFilter(chkActive.Checked, CurrentComparisonType, creationTimeFilterUi.Pattern);
                    break;
                case FileFilterType.ModificationTime:
                    filter = new ModificationTimeFilter(chkActive.Checked, CurrentComparisonType, modificationTimeFilterUi.Pattern);
                    break;
                default:
                    Logger.Instance.LogWarning(StringTable.Get(1951));
                    filter = null;
                    break;
            }
            if (filter != null)
                filter.SetInstanceId(filterId);
            return filter;
        }
        set
        {
            // The type must be set first because it rebuilds the comparison list and selects the
            // editor that the next two lines fill.
            CurrentFilterType = value.FilterType;
            CurrentComparisonType = value.ComparisonType;
            CurrentFilterTypeUi.Pattern = value.Pattern;
            chkActive.Checked = value.IsActive;
            filterId = value.InstanceId;
        }
    }

    private void AttachEventHandlers()
    {
        cbFilterBy.SelectedIndexChanged += FilterBy_IndexChanged;
        btnRun.Click += run_Click;
        btnCancel.Click += cancel_Click;
    }

    public FileFilterDialog(FileFilter filter)
        : base(new Size(700, 500))
    {
        InitializeComponent();
        RestoreSizeAndPosition();

        // The combo must hold the type names before Filter is assigned, because CurrentFilterType
        // finds the type by matching the combo text.
        InitializeFilterByControl();

        // A null argument means a new filter, which starts as Name with Equals and an empty
        // pattern.
        if (filter == null)
        {
            pictureBox.Image = Resources.Image96;
            base.Text = StringTable.Get(1960);
            lblTitle.Text = base.Text;
            btnRun.Text = StringTable.Get(2009);
            lblSubtitle.Text = StringTable.Get(1998) + btnRun.Text;
            Filter = new NameFilter(FileFilterComparisonType.Equals, "");
            lblLearnMore.Click += Filter_Help;
        }
        else
        {
            pictureBox.Image = Resources.Image97;
            base.Text = StringTable.Get(1547);
            lblTitle.Text = base.Text;
            btnRun.Text = StringTable.Get(54330);
            lblSubtitle.Text = StringTable.Get(2026) + btnRun.Text;

            Filter = filter;
            // When editing, the filter type is locked and Run starts enabled whatever the editor
            // reports.
            cbFilterBy.Enabled = false;
            btnRun.Enabled = true;
            lblLearnMore.Click += Filter_Save_Help;
        }

        // Attached last, so the programmatic selections above do not trigger
        // FilterBy_IndexChanged.
        AttachEventHandlers();
    }

    private void InitializeFilterByControl()
    {
        cbFilterBy.Items.Clear();
        foreach (FileFilterType filter in Enum.GetValues(typeof (FileFilterType)))
        {
            cbFilterBy.Items.Add(FileFilter.GetFilterTypeName(filter));
        }
        // Selects the first enum value before any handler is attached.
        cbFilterBy.SelectedIndex = 0;
    }

    private void OnFilterTypeChanged()
    {
        InitializeSupportedComparisonTypesList();
        InitializeUiFilter();
    }

    private void InitializeSupportedComparisonTypesList()
    {
        cbRuleConstructor.Items.Clear();
        // Reads Filter, which builds a temporary filter of the newly chosen type just to ask which
        // comparisons it supports.
        foreach (
            FileFilterComparisonType comparisonType in Filter.SupportedComparisonTypes)
        {
            cbRuleConstructor.Items.Add(FileFilter.GetComparisonTypeName(comparisonType));
        }
        // Expects at least one supported comparison type; the first one becomes the default.
        cbRuleConstructor.SelectedIndex = 0;
    }

    private void InitializeUiFilter()
    {
        // Removing before adding keeps one subscription on a reused editor, however often its type
        // is chosen again.
        CurrentFilterTypeUi.FilterChanged -= FilterUi_FilterChanged;
        CurrentFilterTypeUi.FilterChanged += FilterUi_FilterChanged;
        CurrentFilterTypeUi.KeyUp -= filter_uiBase_KeyUp;
        CurrentFilterTypeUi.KeyUp += filter_uiBase_KeyUp;

        lblFilterName.Text = CurrentFilterTypeUi.Name;
        lblHint.Text = CurrentFilterTypeUi.Hint;

        if (filterUi != null)
        {
            // The old editor is only detached, not disposed, so it can be added back later with
            // its state intact.
            Controls.Remove(filterUi);
            filterUi = null;
        }
        filterUi = CurrentFilterTypeUi.Control;

        // With label1 at Top 187 the editor lands at 305, between lblFilterName at 277 and lblHint
        // at 332.
        filterUi.Top = label1.Top + 118; //Sync as needed for designer changes
        filterUi.Left = cbRuleConstructor.Left;
        filterUi.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
        filterUi.Width = cbRuleConstructor.Width;

        Controls.Add(filterUi);
        // Recomputes Run for the newly shown editor; the constructor's edit branch overrides this
        // afterwards.
        btnRun.Enabled = CurrentFilterTypeUi.FilterIsReady;
    }

    private void FilterUi_FilterChanged(object sender, EventArgs e)
    {
        // Assumes the sender is one of the editors, since only they are subscribed to this
        // handler.
        btnRun.Enabled = (sender as IFilterControl).FilterIsReady;
    }

    private void filter_uiBase_KeyUp(object sender, KeyEventArgs e)
    {
        // 0x1B equals the value of Keys.Escape.
        const int ESC = 0x1B;
        switch ((int) e.KeyCode)
        {
            case ESC:
                btnCancel.PerformClick();
                break;
                
            default:
                if (Keys.Return == e.KeyCode)
                    btnRun.PerformClick();
                break;
        }
    }

    protected override void Dispose(bool disposing)
    {
        // Disposes designer-owned components; the five editors are plain fields and are not
        // included here.
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout; Run starts disabled until an editor reports a ready filter or the edit
    /// branch enables it.
    /// </summary>
    private void InitializeComponent()
    {
        pictureBox = new PictureBox();
        lblSubtitle = new Label();
        lblTitle = new Label();
        btnRun = new Button();
        btnCancel = new Button();
        separator = new SunkenBorderControl();
        lblLearnMore = new HoverLinkLabel();
        lblFilterBy = new Label();
        cbFilterBy = new ComboBox();
        lblComparisonHint = new Label();
        cbRuleConstructor = new ComboBox();
        label1 = new Label();
        lblFilterByHint = new Label();
        chkActive = new CheckBox();
        lblActiveHint = new Label();
        lblHint = new Label();
        lblFilterName = new Label();
        ((ISupportInitialize) pictureBox).BeginInit();
        SuspendLayout();
        // 
        // pictureBox
        // 
        pictureBox.Location = new Point(16, 15);
        pictureBox.Margin = new Padding(4);
        pictureBox.Name = StringTable.Get(54548);
        pictureBox.Size = new Size(48, 48);
        pictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
        pictureBox.TabIndex = 0;
        pictureBox.TabStop = false;
        // 
        // lblSubtitle
        // 
        lblSubtitle.AutoSize = true;
        lblSubtitle.Location = new Point(79, 47);
        lblSubtitle.Margin = new Padding(4, 0, 4, 0);
        lblSubtitle.Name = StringTable.Get(54269);
        lblSubtitle.Size = new Size(88, 16);
        lblSubtitle.TabIndex = 4;
        lblSubtitle.Text = StringTable.Get(1690);
        // 
        // lblTitle
        // 
        lblTitle.AutoSize = true;
        lblTitle.Font = new Font(StringTable.Get(43007), 9.75F, FontStyle.Bold, GraphicsUnit.Point, 204);
        lblTitle.Location = new Point(79, 15);
        lblTitle.Margin = new Padding(4, 0, 4, 0);
        lblTitle.Name = StringTable.Get(59421);
        lblTitle.Size = new Size(75, 16);
        lblTitle.TabIndex = 14;
        lblTitle.Text = StringTable.Get(65114);
        // 
        // btnRun
        // 
        btnRun.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btnRun.Enabled = false;
        btnRun.Image = Resources.Image138;
        btnRun.ImageAlign = ContentAlignment.MiddleRight;
        btnRun.Location = new Point(358, 428);
        btnRun.Margin = new Padding(4);
        btnRun.Name = StringTable.Get(49564);
        btnRun.Size = new Size(155, 36);
        btnRun.TabIndex = 2;
        btnRun.Text = StringTable.Get(1599);
        btnRun.TextAlign = ContentAlignment.MiddleLeft;
        btnRun.TextImageRelation = TextImageRelation.ImageBeforeText;
        btnRun.UseVisualStyleBackColor = true;
        // 
        // btnCancel
        // 
        btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btnCancel.DialogResult = DialogResult.Cancel;
        btnCancel.Image = Resources.Image29;
        btnCancel.Location = new Point(521, 428);
        btnCancel.Margin = new Padding(4);
        btnCancel.Name = StringTable.Get(54121);
        btnCancel.Size = new Size(100, 36);
        btnCancel.TabIndex = 3;
        btnCancel.Text = StringTable.Get(54572);
        btnCancel.TextImageRelation = TextImageRelation.ImageBeforeText;
        btnCancel.UseVisualStyleBackColor = true;
        // 
        // separator
        // 
        separator.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        separator.Location = new Point(16, 81);
        separator.Name = StringTable.Get(53958);
        separator.Size = new Size(608, 2);
        separator.TabIndex = 42;
        separator.TabStop = false;
        // 
        // lblLearnMore
        // 
        lblLearnMore.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblLearnMore.AutoSize = true;
        lblLearnMore.Location = new Point(554, 9);
        lblLearnMore.Name = StringTable.Get(54206);
        lblLearnMore.RightToLeft = RightToLeft.No;
        lblLearnMore.Size = new Size(73, 16);
        lblLearnMore.TabIndex = 43;
        ((Label) lblLearnMore).TabStop = true;
        lblLearnMore.Text = StringTable.Get(54552);
        // 
        // lblFilterBy
        // 
        lblFilterBy.AutoSize = true;
        lblFilterBy.Location = new Point(13, 97);
        lblFilterBy.Name = StringTable.Get(1673);
        lblFilterBy.Size = new Size(69, 16);
        lblFilterBy.TabIndex = 45;
        lblFilterBy.Text = StringTable.Get(1721);
        // 
        // cbFilterBy
        // 
        cbFilterBy.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        cbFilterBy.DropDownStyle = ComboBoxStyle.DropDownList;
        cbFilterBy.FormattingEnabled = true;
        cbFilterBy.Location = new Point(34, 123);
        cbFilterBy.Name = StringTable.Get(14788);
        cbFilterBy.Size = new Size(587, 24);
        cbFilterBy.TabIndex = 46;
        // 
        // lblComparisonHint
        // 
        lblComparisonHint.AutoSize = true;
        lblComparisonHint.ForeColor = SystemColors.ControlDarkDark;
        lblComparisonHint.Location = new Point(31, 242);
        lblComparisonHint.Name = StringTable.Get(42203);
        lblComparisonHint.Size = new Size(411, 16);
        lblComparisonHint.TabIndex = 56;
        lblComparisonHint.Text = StringTable.Get(1571);
        // 
        // cbRuleConstructor
        // 
        cbRuleConstructor.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        cbRuleConstructor.DropDownStyle = ComboBoxStyle.DropDownList;
        cbRuleConstructor.FormattingEnabled = true;
        cbRuleConstructor.Location = new Point(34, 215);
        cbRuleConstructor.Name = StringTable.Get(1641);
        cbRuleConstructor.Size = new Size(587, 24);
        cbRuleConstructor.TabIndex = 55;
        // 
        // label1
        // 
        label1.AutoSize = true;
        label1.Location = new Point(13, 187);
        label1.Margin = new Padding(4, 0, 4, 0);
        label1.Name = StringTable.Get(14708);
        label1.Size = new Size(113, 16);
        label1.TabIndex = 54;
        label1.Text = StringTable.Get(1708);
        // 
        // lblFilterByHint
        // 
        lblFilterByHint.AutoSize = true;
        lblFilterByHint.ForeColor = SystemColors.ControlDarkDark;
        lblFilterByHint.Location = new Point(31, 150);
        lblFilterByHint.Name = StringTable.Get(42802);
        lblFilterByHint.Size = new Size(475, 16);
        lblFilterByHint.TabIndex = 57;
        lblFilterByHint.Text = StringTable.Get(1759);
        // 
        // chkActive
        // 
        chkActive.AutoSize = true;
        chkActive.Location = new Point(16, 367);
        chkActive.Name = StringTable.Get(59548);
        chkActive.Size = new Size(78, 20);
        chkActive.TabIndex = 58;
        chkActive.Text = StringTable.Get(34607);
        chkActive.UseVisualStyleBackColor = true;
        // 
        // lblActiveHint
        // 
        lblActiveHint.AutoSize = true;
        lblActiveHint.ForeColor = SystemColors.ControlDarkDark;
        lblActiveHint.Location = new Point(32, 390);
        lblActiveHint.Name = StringTable.Get(42850);
        lblActiveHint.Size = new Size(342, 16);
        lblActiveHint.TabIndex = 59;
        lblActiveHint.Text = StringTable.Get(14688);
        // 
        // lblHint
        // 
        lblHint.AutoSize = true;
        lblHint.ForeColor = SystemColors.ControlDarkDark;
        lblHint.Location = new Point(31, 332);
        lblHint.Name = StringTable.Get(14676);
        lblHint.Size = new Size(86, 16);
        lblHint.TabIndex = 62;
        lblHint.Text = StringTable.Get(14663);
        // 
        // lblFilterName
        // 
        lblFilterName.AutoSize = true;
        lblFilterName.Location = new Point(13, 277);
        lblFilterName.Margin = new Padding(0);
        lblFilterName.Name = StringTable.Get(14640);
        lblFilterName.Size = new Size(100, 16);
        lblFilterName.TabIndex = 60;
        lblFilterName.Text = StringTable.Get(14631);
        // 
        // FileFilterDialog
        // 
        AutoScaleDimensions = new SizeF(8F, 16F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(634, 477);
        Controls.Add(lblHint);
        Controls.Add(lblFilterName);
        Controls.Add(lblActiveHint);
        Controls.Add(chkActive);
        Controls.Add(lblFilterByHint);
        Controls.Add(lblComparisonHint);
        Controls.Add(cbRuleConstructor);
        Controls.Add(label1);
        Controls.Add(cbFilterBy);
        Controls.Add(lblFilterBy);
        Controls.Add(lblLearnMore);
        Controls.Add(separator);
        Controls.Add(btnRun);
        Controls.Add(btnCancel);
        Controls.Add(lblTitle);
        Controls.Add(lblSubtitle);
        Controls.Add(pictureBox);
        Font = new Font(StringTable.Get(43007), 9.75F);
        Margin = new Padding(4);
        Name = StringTable.Get(14757);
        SizeGripStyle = SizeGripStyle.Show;
        StartPosition = FormStartPosition.Manual;
        Text = StringTable.Get(14807);
        ((ISupportInitialize) pictureBox).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }

    private static void Filter_Help(object sender, EventArgs e)
    {
        // Help for the new-filter form; the constructor attaches it only when no filter is passed.
        HelpLauncher.ShowHelpTopic(AppStrings.Message56);
    }

    private static void Filter_Save_Help(object sender, EventArgs e)
    {
        // Help for the edit form, attached when an existing filter is passed.
        HelpLauncher.ShowHelpTopic(AppStrings.Message57);
    }

    private void FilterBy_IndexChanged(object sender, EventArgs e)
    {
        OnFilterTypeChanged();
    }

    private void run_Click(object sender, EventArgs e)
    {
        // An OK result tells the caller to read Filter, which is built fresh from the dialog's
        // current state.
        DialogResult = DialogResult.OK;
        Close();
    }

    private void cancel_Click(object sender, EventArgs e)
    {
        // Same result as the designer's DialogResult on btnCancel, set explicitly because Escape
        // reaches here through PerformClick.
        DialogResult = DialogResult.Cancel;
        Close();
    }
}
