/*
 * Runs a dialog that creates a new file filter or edits an existing one, built from a filter-type
 * list, a comparison list, an inclusive check box and a value editor that changes with the type.
 * The Filter setter loads a filter into the controls and the Filter getter builds a new filter
 * object from them, keeping the loaded id. Five value editors are created once per form and
 * swapped in and out by ShowFilterControl, so each one keeps its pattern while another type is
 * shown. Event handlers are attached only at the end of the constructor, so the setup steps do not
 * trigger them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class FileFilterForm : BaseForm
{
    private Control filterControl;
    private IContainer components;
    private PictureBox iconPictureBox;
    private Label descriptionLabel;
    private Label titleLabel;
    private Button okButton;
    private Button cancelButton;
    private BorderedUserControl separator;
    private HoverLinkLabel helpLinkLabel;
    private Label filterTypeLabel;
    private ComboBox filterTypeComboBox;
    private Label comparisonHintLabel;
    private ComboBox comparisonComboBox;
    private Label comparisonLabel;
    private Label filterTypeHintLabel;
    private CheckBox inclusiveCheckBox;
    private Label inclusiveHintLabel;
    private Label valueHintLabel;
    private Label valueLabel;

    /// <summary>
    /// Finds the enum value whose display name equals the combo text and falls back to Name when
    /// nothing matches, for example when the text is empty. Setting it also refills the comparison
    /// list and swaps in that type's value editor.
    /// </summary>
    private s3browser_win32.FileFilterType SelectedFilterType
    {
        get
        {
            foreach (object on in System.Enum.GetValues(typeof(s3browser_win32.FileFilterType)))
            {
                if (FileFilter.GetFilterTypeName((s3browser_win32.FileFilterType) on) == this.filterTypeComboBox.Text)
                    return (s3browser_win32.FileFilterType) on;
            }
            return s3browser_win32.FileFilterType.Name;
        }
        set
        {
            this.filterTypeComboBox.Text = FileFilter.GetFilterTypeName(value);
            this.UpdateFilterControls();
        }
    }

    /// <summary>
    /// Same lookup for comparisons, with Equals as the fallback when the combo text matches no
    /// display name.
    /// </summary>
    private s3browser_win32.FileFilterComparisonType SelectedComparisonType
    {
        get
        {
            foreach (object on in System.Enum.GetValues(typeof(s3browser_win32.FileFilterComparisonType)))
            {
                if (FileFilter.GetComparisonTypeName((s3browser_win32.FileFilterComparisonType) on) == this.comparisonComboBox.Text)
                    return (s3browser_win32.FileFilterComparisonType) on;
            }
            return s3browser_win32.FileFilterComparisonType.Equals;
        }
        set
        {
            this.comparisonComboBox.Text = FileFilter.GetComparisonTypeName(value);
        }
    }
    /// <summary>
    /// Returns the editor instance held for the selected type; the five instances are form fields,
    /// so a given type always maps to the same object.
    /// </summary>
    private FilterBase CurrentFilterControl
        {
            get
        {
                s3browser_win32.FileFilterType on = SelectedFilterType;
                switch (on)
                {
                    case s3browser_win32.FileFilterType.Name: return textFilter;
                    case s3browser_win32.FileFilterType.Size: return sizeFilter;
                    case s3browser_win32.FileFilterType.Attributes: return attributeFilter;
                    case s3browser_win32.FileFilterType.CreationTime: return creationTimeFilter;
                    case s3browser_win32.FileFilterType.ModificationTime: return modificationTimeFilter;
                    default:
                        Logger.Instance.Error(StringTable.a(3457));
                        return null;
                }
            }
        }

    /// <summary>
    /// Each get builds a fresh filter from the current control values and stamps it with filterId,
    /// so an edited filter keeps its identity. That id is -1 when no filter was loaded.
    /// </summary>
    public FileFilter Filter
    {
        get
        {
            FileFilter filter = null;
            switch (SelectedFilterType)
            {
                case s3browser_win32.FileFilterType.Name:
                    filter = new NameFilter(this.inclusiveCheckBox.Checked, SelectedComparisonType, textFilter.Pattern);
                    break;
                case s3browser_win32.FileFilterType.Size:
                    filter = new SizeFileFilter(this.inclusiveCheckBox.Checked, SelectedComparisonType, sizeFilter.Pattern);
                    break;
                case s3browser_win32.FileFilterType.Attributes:
                    filter = new AttributesFilter(this.inclusiveCheckBox.Checked, SelectedComparisonType, attributeFilter.Pattern);
                    break;
                case s3browser_win32.FileFilterType.CreationTime:
                    filter = new CreationTimeFilter(this.inclusiveCheckBox.Checked, SelectedComparisonType, creationTimeFilter.Pattern);
                    break;
                case s3browser_win32.FileFilterType.ModificationTime:
                    filter = new ModificationTimeFilter(this.inclusiveCheckBox.Checked, SelectedComparisonType, modificationTimeFilter.Pattern);
                    break;
                default:
                    Logger.Instance.Error(StringTable.a(3532));
                    filter = null;
                    break;
            }
            if (filter != null)
                filter.SetId(filterId);
            return filter;
        }
        set
        {
            // Order matters: setting the type first refills the comparison list and resets it to
            // its first entry, so the comparison must be set after it. The pattern then goes to
            // the editor the type has just chosen.
            SelectedFilterType = value.FilterType;
            filterId = value.Id;
            inclusiveCheckBox.Checked = value.IsInclusive;
            SelectedComparisonType = value.ComparisonType;
            CurrentFilterControl.Pattern = value.Pattern;
        }
    }

    /// <summary>
    /// Stays -1 for a new filter and is replaced by the Id of a loaded filter in the Filter setter.
    /// </summary>
    private int filterId = -1;
    private TextFilter textFilter = new TextFilter();
    private SizeFilterControl sizeFilter = new SizeFilterControl();
    private AttributeFilter attributeFilter = new AttributeFilter();
    private DateFilter creationTimeFilter = new DateFilter();
    private DateFilter2 modificationTimeFilter = new DateFilter2();
    public FileFilterForm(FileFilter filter)
      : base(new System.Drawing.Size(700, 500))
    {
        this.InitializeComponent();
        RestoreSizeAndPosition();
        this.FillFilterTypes();
        // A null filter opens the dialog in create mode with a default Name filter using Equals;
        // otherwise it opens in edit mode on the given filter.
        if (filter == null)
        {
            this.iconPictureBox.Image = (Image)s3browser_win32.Properties.Resources.di;
            this.Text = (StringTable.a(3569));
            this.titleLabel.Text = this.Text;
            this.okButton.Text = (StringTable.a(3330));
            this.descriptionLabel.Text = (StringTable.a(3347) + this.okButton.Text);
            this.Filter = new NameFilter(s3browser_win32.FileFilterComparisonType.Equals,
                                (StringTable.a(36361)));
            this.helpLinkLabel.Click +=
                new System.EventHandler(
                    (
                        (sender, e) =>
                        HelpLauncher.ShowHelp(Endpoints.OrdersUrl)));
        }
        else
        {
            this.iconPictureBox.Image = (Image)s3browser_win32.Properties.Resources.dj;
            this.Text = (StringTable.a(3408));
            this.titleLabel.Text = this.Text;
            this.okButton.Text = (StringTable.a(57105));
            this.descriptionLabel.Text = (StringTable.a(3383) + this.okButton.Text);
            this.Filter = filter;
            // In edit mode the type cannot be changed, and OK is enabled even if the loaded editor
            // reports FilterIsReady as false.
            this.filterTypeComboBox.Enabled = false;
            this.okButton.Enabled = true;
            this.helpLinkLabel.Click +=
                new System.EventHandler(
                    (
                        (sender, e) =>
                        HelpLauncher.ShowHelp(Endpoints.InvoicesUrl)));
        }
        // Wired last, so the SelectedIndex set in FillFilterTypes and the Filter setter's changes
        // do not run OnFilterTypeChanged or OnOkClick during setup.
        WireEvents();
    }

    private void WireEvents()
    {
        this.filterTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.OnFilterTypeChanged);
        this.okButton.Click += new System.EventHandler(this.OnOkClick);
        this.cancelButton.Click += new System.EventHandler(this.OnCancelClick);
    }

    private void FillFilterTypes()
    {
        this.filterTypeComboBox.Items.Clear();
        foreach (object on in System.Enum.GetValues(typeof(s3browser_win32.FileFilterType)))
            this.filterTypeComboBox.Items.Add(FileFilter.GetFilterTypeName((s3browser_win32.FileFilterType) on));
        // This runs before WireEvents, so selecting the first type here does not update the
        // editors; in both modes the Filter setter does that.
        this.filterTypeComboBox.SelectedIndex = 0;
    }

    private void UpdateFilterControls()
    {
        this.FillComparisonTypes();
        this.ShowFilterControl();
    }

    private void FillComparisonTypes()
    {
        this.comparisonComboBox.Items.Clear();
        // Reads SupportedComparisonTypes from a filter built from the current controls, so the
        // list follows the filter type that is selected now.
        foreach (s3browser_win32.FileFilterComparisonType filterComparisonType in Filter.SupportedComparisonTypes)
            this.comparisonComboBox.Items.Add(FileFilter.GetComparisonTypeName(filterComparisonType));
        this.comparisonComboBox.SelectedIndex = 0;
    }

    private void ShowFilterControl()
    {
        // Removing each handler before adding it keeps a single subscription, since the same
        // editor instances are shown again each time the type changes.
        this.CurrentFilterControl.FilterChanged -= new System.EventHandler(this.OnFilterChanged);
        this.CurrentFilterControl.FilterChanged += new System.EventHandler(this.OnFilterChanged);
        this.CurrentFilterControl.KeyUp -= new System.Windows.Forms.KeyEventHandler(this.OnFilterKeyUp);
        this.CurrentFilterControl.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnFilterKeyUp);
        if (this.filterControl != null)
        {
            this.Controls.Remove(this.filterControl);
            this.filterControl = null;
        }
        // The editor is placed 118 pixels below the comparison label; with that label at 187 it
        // lands at 305, between the value label at 277 and its hint at 332. It takes the
        // comparison combo's left edge and width and stretches with the form.
        this.filterControl = this.CurrentFilterControl.Control;
        this.filterControl.Left = this.comparisonComboBox.Left;
        this.filterControl.Width = this.comparisonComboBox.Width;
        this.filterControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.valueHintLabel.Text = CurrentFilterControl.Hint;
        this.valueLabel.Text = CurrentFilterControl.Name;
        this.filterControl.Top = this.comparisonLabel.Top + 118;
        this.Controls.Add(this.filterControl);
        // OK follows FilterIsReady from the editor that is now shown, and OnFilterChanged keeps it
        // up to date after that.
        this.okButton.Enabled = this.CurrentFilterControl.FilterIsReady;
    }

    /// <summary>
    /// The sender is the editor that raised FilterChanged, which ShowFilterControl subscribes on
    /// editor instances.
    /// </summary>
    private void OnFilterChanged(object sender, EventArgs e) { this.okButton.Enabled = (sender as FilterBase).FilterIsReady; }

    private void OnFilterKeyUp(object sender, KeyEventArgs e)
    {
        // Enter and Escape in the editor go through PerformClick, so they run the same handlers as
        // the OK and Cancel buttons.
        if (System.Windows.Forms.Keys.Return == e.KeyCode)
            this.okButton.PerformClick();
        else if (System.Windows.Forms.Keys.Escape == e.KeyCode)
            this.cancelButton.PerformClick();
    }

    /// <summary>
    /// Disposes the components container when it exists, then lets the base form do its own
    /// disposal.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (this.components != null)
                this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds and places the fixed controls while layout is suspended. The value editor is not
    /// created here; ShowFilterControl adds it. StartPosition is Manual, so Windows Forms does not
    /// choose the window position itself.
    /// </summary>
    private void InitializeComponent()
    {
        this.iconPictureBox = new PictureBox();
        this.descriptionLabel = new Label();
        this.titleLabel = new Label();
        this.okButton = new Button();
        this.cancelButton = new Button();
        this.separator = new BorderedUserControl();
        this.helpLinkLabel = new HoverLinkLabel();
        this.filterTypeLabel = new Label();
        this.filterTypeComboBox = new ComboBox();
        this.comparisonHintLabel = new Label();
        this.comparisonComboBox = new ComboBox();
        this.comparisonLabel = new Label();
        this.filterTypeHintLabel = new Label();
        this.inclusiveCheckBox = new CheckBox();
        this.inclusiveHintLabel = new Label();
        this.valueHintLabel = new Label();
        this.valueLabel = new Label();

        ((ISupportInitialize) (this.iconPictureBox)).BeginInit();
        this.SuspendLayout();

        // iconPictureBox
        this.iconPictureBox.Location = new System.Drawing.Point(16, 15);
        this.iconPictureBox.Margin = new Padding(4);
        this.iconPictureBox.Name = (StringTable.a(55516));
        this.iconPictureBox.Size = new System.Drawing.Size(48, 48);
        this.iconPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
        this.iconPictureBox.TabIndex = 0;
        this.iconPictureBox.TabStop = false;
        // descriptionLabel
        this.descriptionLabel.AutoSize = true;
        this.descriptionLabel.Location = new System.Drawing.Point(79, 47);
        this.descriptionLabel.Margin = new Padding(4, 0, 4, 0);
        this.descriptionLabel.Name = (StringTable.a(55525));
        this.descriptionLabel.Size = new System.Drawing.Size(88, 16);
        this.descriptionLabel.TabIndex = 4;
        this.descriptionLabel.Text = (StringTable.a(3122));
        // titleLabel
        this.titleLabel.AutoSize = true;
        this.titleLabel.Font = new System.Drawing.Font(
            (StringTable.a(44661)),
            9.75F,
            System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point, ((byte) (204)));
        this.titleLabel.Location = new System.Drawing.Point(79, 15);
        this.titleLabel.Margin = new Padding(4, 0, 4, 0);
        this.titleLabel.Name = (StringTable.a(64602));
        this.titleLabel.Size = new System.Drawing.Size(75, 16);
        this.titleLabel.TabIndex = 14;
        this.titleLabel.Text = (StringTable.a(62650));
        // okButton
        this.okButton.Anchor = ((AnchorStyles) ((AnchorStyles.Bottom | AnchorStyles.Right)));
        this.okButton.Enabled = false;
        this.okButton.Image = (global::s3browser_win32.Properties.Resources.gj);
        this.okButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.okButton.Location = new System.Drawing.Point(358, 428);
        this.okButton.Margin = new Padding(4);
        this.okButton.Name = (StringTable.a(52029));
        this.okButton.Size = new System.Drawing.Size(155, 36);
        this.okButton.TabIndex = 2;
        this.okButton.Text = (StringTable.a(3268));
        this.okButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.okButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.okButton.UseVisualStyleBackColor = true;
        // cancelButton
        this.cancelButton.Anchor = ((AnchorStyles) ((AnchorStyles.Bottom | AnchorStyles.Right)));
        this.cancelButton.DialogResult = DialogResult.Cancel;
        this.cancelButton.Image = (global::s3browser_win32.Properties.Resources.ao);
        this.cancelButton.Location = new System.Drawing.Point(521, 428);
        this.cancelButton.Margin = new Padding(4);
        this.cancelButton.Name = (StringTable.a(55728));
        this.cancelButton.Size = new System.Drawing.Size(100, 36);
        this.cancelButton.TabIndex = 3;
        this.cancelButton.Text = (StringTable.a(55363));
        this.cancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.cancelButton.UseVisualStyleBackColor = true;
        // separator
        this.separator.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
        this.separator.Location = new System.Drawing.Point(16, 81);
        this.separator.Name = (StringTable.a(55364));
        this.separator.Size = new System.Drawing.Size(608, 2);
        this.separator.TabIndex = 42;
        this.separator.TabStop = false;
        // helpLinkLabel
        this.helpLinkLabel.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Right)));
        this.helpLinkLabel.AutoSize = true;
        this.helpLinkLabel.Location = new System.Drawing.Point(554, 9);
        this.helpLinkLabel.Name = (StringTable.a(55779));
        this.helpLinkLabel.RightToLeft = RightToLeft.No;
        this.helpLinkLabel.Size = new System.Drawing.Size(73, 16);
        this.helpLinkLabel.TabIndex = 43;
        ((Label) this.helpLinkLabel).TabStop = true;
        this.helpLinkLabel.Text = (StringTable.a(55332));
        // filterTypeLabel
        this.filterTypeLabel.AutoSize = true;
        this.filterTypeLabel.Location = new System.Drawing.Point(13, 97);
        this.filterTypeLabel.Name = (StringTable.a(3095));
        this.filterTypeLabel.Size = new System.Drawing.Size(69, 16);
        this.filterTypeLabel.TabIndex = 45;
        this.filterTypeLabel.Text = (StringTable.a(3111));
        // filterTypeComboBox
        this.filterTypeComboBox.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
        this.filterTypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        this.filterTypeComboBox.FormattingEnabled = true;
        this.filterTypeComboBox.Location = new System.Drawing.Point(34, 123);
        this.filterTypeComboBox.Name = (StringTable.a(3275));
        this.filterTypeComboBox.Size = new System.Drawing.Size(587, 24);
        this.filterTypeComboBox.TabIndex = 46;
        // comparisonHintLabel
        this.comparisonHintLabel.AutoSize = true;
        this.comparisonHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.comparisonHintLabel.Location = new System.Drawing.Point(31, 242);
        this.comparisonHintLabel.Name = (StringTable.a(44440));
        this.comparisonHintLabel.Size = new System.Drawing.Size(411, 16);
        this.comparisonHintLabel.TabIndex = 56;
        this.comparisonHintLabel.Text = (StringTable.a(3436));
        // comparisonComboBox
        this.comparisonComboBox.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
        this.comparisonComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        this.comparisonComboBox.FormattingEnabled = true;
        this.comparisonComboBox.Location = new System.Drawing.Point(34, 215);
        this.comparisonComboBox.Name = (StringTable.a(3238));
        this.comparisonComboBox.Size = new System.Drawing.Size(587, 24);
        this.comparisonComboBox.TabIndex = 55;
        // comparisonLabel
        this.comparisonLabel.AutoSize = true;
        this.comparisonLabel.Location = new System.Drawing.Point(13, 187);
        this.comparisonLabel.Margin = new Padding(4, 0, 4, 0);
        this.comparisonLabel.Name = (StringTable.a(3149));
        this.comparisonLabel.Size = new System.Drawing.Size(113, 16);
        this.comparisonLabel.TabIndex = 54;
        this.comparisonLabel.Text = (StringTable.a(13214));
        // filterTypeHintLabel
        this.filterTypeHintLabel.AutoSize = true;
        this.filterTypeHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.filterTypeHintLabel.Location = new System.Drawing.Point(31, 150);
        this.filterTypeHintLabel.Name = (StringTable.a(44597));
        this.filterTypeHintLabel.Size = new System.Drawing.Size(475, 16);
        this.filterTypeHintLabel.TabIndex = 57;
        this.filterTypeHintLabel.Text = (StringTable.a(13229));
        // inclusiveCheckBox
        this.inclusiveCheckBox.AutoSize = true;
        this.inclusiveCheckBox.Location = new System.Drawing.Point(16, 367);
        this.inclusiveCheckBox.Name = (StringTable.a(64709));
        this.inclusiveCheckBox.Size = new System.Drawing.Size(78, 20);
        this.inclusiveCheckBox.TabIndex = 58;
        this.inclusiveCheckBox.Text = (StringTable.a(36476));
        this.inclusiveCheckBox.UseVisualStyleBackColor = true;
        // inclusiveHintLabel
        this.inclusiveHintLabel.AutoSize = true;
        this.inclusiveHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.inclusiveHintLabel.Location = new System.Drawing.Point(32, 390);
        this.inclusiveHintLabel.Name = (StringTable.a(44591));
        this.inclusiveHintLabel.Size = new System.Drawing.Size(342, 16);
        this.inclusiveHintLabel.TabIndex = 59;
        this.inclusiveHintLabel.Text = (StringTable.a(3153));
        // valueHintLabel
        this.valueHintLabel.AutoSize = true;
        this.valueHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.valueHintLabel.Location = new System.Drawing.Point(31, 332);
        this.valueHintLabel.Name = (StringTable.a(3280));
        this.valueHintLabel.Size = new System.Drawing.Size(86, 16);
        this.valueHintLabel.TabIndex = 62;
        this.valueHintLabel.Text = (StringTable.a(3303));
        // valueLabel
        this.valueLabel.AutoSize = true;
        this.valueLabel.Location = new System.Drawing.Point(13, 277);
        this.valueLabel.Margin = new Padding(0);
        this.valueLabel.Name = (StringTable.a(13066));
        this.valueLabel.Size = new System.Drawing.Size(100, 16);
        this.valueLabel.TabIndex = 60;
        this.valueLabel.Text = (StringTable.a(13061));

        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(634, 477);
        this.Controls.Add(this.valueHintLabel);
        this.Controls.Add(this.valueLabel);
        this.Controls.Add(this.inclusiveHintLabel);
        this.Controls.Add(this.inclusiveCheckBox);
        this.Controls.Add(this.filterTypeHintLabel);
        this.Controls.Add(this.comparisonHintLabel);
        this.Controls.Add(this.comparisonComboBox);
        this.Controls.Add(this.comparisonLabel);
        this.Controls.Add(this.filterTypeComboBox);
        this.Controls.Add(this.filterTypeLabel);
        this.Controls.Add(this.helpLinkLabel);
        this.Controls.Add(this.separator);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(this.titleLabel);
        this.Controls.Add(this.descriptionLabel);
        this.Controls.Add(this.iconPictureBox);
        this.Font = new Font((StringTable.a(44661)), 9.75F);
        this.Margin = new Padding(4);
        this.Name = (StringTable.a(3312));
        this.SizeGripStyle = SizeGripStyle.Show;
        this.StartPosition = FormStartPosition.Manual;
        this.Text = (StringTable.a(3078));

        ((ISupportInitialize) (this.iconPictureBox)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    /// <summary>
    /// Fires only after WireEvents has run; in edit mode the type combo is disabled, so the user
    /// cannot change the type there.
    /// </summary>
    private void OnFilterTypeChanged(object sender, EventArgs e) { this.UpdateFilterControls(); }
    private void OnOkClick(object sender, EventArgs e)
    {
        // The result is set before Close so that code which showed the dialog can tell OK from
        // Cancel and then read Filter.
        this.DialogResult = DialogResult.OK;
        this.Close();
    }

    private void OnCancelClick(object sender, EventArgs e)
    {
        this.DialogResult = DialogResult.Cancel;
        this.Close();
    }
}
