/*
 * Edits one FileEntry in a modal dialog. The Cookie setter copies an entry's fields into text
 * boxes, date pickers, numeric fields and checkboxes, and the Cookie getter builds a new entry
 * from whatever is on screen. The constructor either loads a given entry or makes a new one with a
 * generated name, then sets titles, header image and help topic for that mode. Two option groups
 * each offer a length choice and a modified-date choice, and the Select methods keep both groups
 * on the same choice. The constructor must load values before wiring events, then refresh the OK
 * button and control states once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public class CookieEditorForm : LayoutForm {
  /// <summary>
  /// Folder root passed to the folder browser; BrowseFolder cuts this many characters off the front
  /// of the path the user picks.
  /// </summary>
  private string rootPath;
  private System.ComponentModel.IContainer components;
  System.Windows.Forms.PictureBox S3BrowserForm;
  System.Windows.Forms.Label descriptionLabel;
  System.Windows.Forms.Label titleLabel;
  System.Windows.Forms.Button cancelButton;
  System.Windows.Forms.Button okButton;
  SunkenBorderControl separator;
  System.Windows.Forms.StatusStrip statusStrip;
  System.Windows.Forms.ToolStripStatusLabel statusLabel;
  System.Windows.Forms.TextBox nameTextBox;
  System.Windows.Forms.TextBox pathTextBox;
  System.Windows.Forms.Label pathLabel;
  System.Windows.Forms.Label pathHintLabel;
  System.Windows.Forms.Label nameLabel;
  System.Windows.Forms.Label nameHintLabel;
  HoverLinkLabel helpLink;
  System.Windows.Forms.CheckBox enabledCheckBox;
  System.Windows.Forms.Label enabledHintLabel;
  System.Windows.Forms.Button browseButton;
  System.Windows.Forms.TabControl optionsTabControl;
  System.Windows.Forms.TabPage mainTabPage;
  System.Windows.Forms.CheckBox compressedGroupCheckBox;
  System.Windows.Forms.DateTimePicker modifiedDatePicker;
  System.Windows.Forms.CheckBox lengthGroupCheckBox;
  System.Windows.Forms.NumericUpDown lengthNumeric;
  System.Windows.Forms.TabPage advancedTabPage;
  System.Windows.Forms.RadioButton lengthRadio;
  System.Windows.Forms.RadioButton modifiedRadio;
  System.Windows.Forms.RadioButton compressedModifiedRadio;
  System.Windows.Forms.RadioButton compressedLengthRadio;
  System.Windows.Forms.DateTimePicker compressedModifiedDatePicker;
  System.Windows.Forms.NumericUpDown compressedLengthNumeric;
  System.Windows.Forms.Label offsetLabel;
  System.Windows.Forms.Label checksumLabel;
  System.Windows.Forms.NumericUpDown offsetNumeric;
  System.Windows.Forms.CheckBox offsetCheckBox;
  System.Windows.Forms.CheckBox checksumCheckBox;
  System.Windows.Forms.NumericUpDown checksumNumeric;
  /// <summary>
  /// Builds a new FileEntry from the current control values on every read. A field is written only
  /// when its checkbox is checked and, for the two groups, its radio button is too. Otherwise the
  /// field keeps whatever FileEntry's constructor gives it. Checksum and offset are read even when
  /// the advanced tab was removed.
  /// </summary>
  public FileEntry Cookie {
    get {
      FileEntry entry = new FileEntry();
      if (this.lengthGroupCheckBox.Checked) {
        if (this.lengthRadio.Checked) {
          entry.Length = (long)this.lengthNumeric.Value;
        }
        if (this.modifiedRadio.Checked) {
          entry.Modified = this.modifiedDatePicker.Value;
        }
      }
      if (this.compressedGroupCheckBox.Checked) {
        if (this.compressedLengthRadio.Checked) {
          entry.CompressedLength = (long)this.compressedLengthNumeric.Value;
        }
        if (this.compressedModifiedRadio.Checked) {
          entry.CompressedModified = this.compressedModifiedDatePicker.Value;
        }
      }
      if (this.checksumCheckBox.Checked) {
        entry.Checksum = (long)this.checksumNumeric.Value;
      }
      if (this.offsetCheckBox.Checked) {
        entry.Offset = (long)this.offsetNumeric.Value;
      }
      entry.Name = this.nameTextBox.Text;
      entry.Description = this.pathTextBox.Text;
      entry.IsEnabled = this.enabledCheckBox.Checked;
      return entry;
    }
    // Treats -1 and DateTime.MinValue as "not set". Each set field selects its option in both
    // groups, so the last set field among Length, Modified, CompressedLength and
    // CompressedModified decides the choice. For example, an entry with only CompressedLength 365
    // checks the compressed group, leaves the length group unchecked and selects the length option
    // in both groups.
    set {
      this.nameTextBox.Text = value.Name;
      this.pathTextBox.Text = value.Description;
      this.lengthGroupCheckBox.Checked = (-1 != value.Length || System.DateTime.MinValue != value.Modified);
      if (-1 != value.Length) {
        // Assigning a value outside the NumericUpDown's Minimum and Maximum throws
        // ArgumentOutOfRangeException, so a negative value other than -1 fails here.
        this.lengthNumeric.Value = (decimal)value.Length;
        this.SelectLengthOption();
        this.SelectCompressedLengthOption();
      }
      if (System.DateTime.MinValue != value.Modified) {
        this.modifiedDatePicker.Value = value.Modified;
        this.SelectModifiedOption();
        this.SelectCompressedModifiedOption();
      }
      this.compressedGroupCheckBox.Checked = (-1 != value.CompressedLength || System.DateTime.MinValue != value.CompressedModified);
      if (-1 != value.CompressedLength) {
        this.compressedLengthNumeric.Value = (decimal)value.CompressedLength;
        this.SelectLengthOption();
        this.SelectCompressedLengthOption();
      }
      if (System.DateTime.MinValue != value.CompressedModified) {
        this.compressedModifiedDatePicker.Value = value.CompressedModified;
        this.SelectModifiedOption();
        this.SelectCompressedModifiedOption();
      }
      // Checksum and offset follow the same -1 rule. The numeric is written only when its box is
      // checked; otherwise the default from SetDefaultValues stays.
      this.checksumCheckBox.Checked = !(-1 == value.Checksum);
      if (this.checksumCheckBox.Checked) {
        this.checksumNumeric.Value = (decimal)value.Checksum;
      }
      this.offsetCheckBox.Checked = !(-1 == value.Offset);
      if (this.offsetCheckBox.Checked) {
        this.offsetNumeric.Value = (decimal)value.Offset;
      }
      this.enabledCheckBox.Checked = value.IsEnabled;
    }
  }
  /// <summary>
  /// Order matters here. SetDefaultValues runs before the Cookie setter so loaded values replace
  /// the defaults. BindEvents runs after the setter so its checkbox changes fire no handlers.
  /// UpdateOkButton and UpdateControlStates then bring the OK button and field enabling in line
  /// with the loaded values.
  /// </summary>
  public CookieEditorForm(string fullpath, bool hasFileOrderParameters, FileEntry initialFileOrderParameters):base(new System.Drawing.Size(640,710)) {
    InitializeComponent();
    RestoreSizeAndPosition();
    this.rootPath = fullpath;
    // Without file-order parameters the advanced tab is removed, leaving a single tab.
    if (!hasFileOrderParameters) {
      this.optionsTabControl.TabPages.Remove(this.advancedTabPage);
    }
    this.SetDefaultValues();
    // A null entry means create mode. The new entry gets a generated name, is enabled and has
    // CompressedLength 365, so the compressed group starts checked with the length option
    // selected.
    if (initialFileOrderParameters == null) {
      initialFileOrderParameters = new FileEntry();
      initialFileOrderParameters.Name = StringTable.a(62738) + IdGenerator.NewShortId();
      initialFileOrderParameters.Description = StringTable.a(62813);
      initialFileOrderParameters.IsEnabled = true;
      initialFileOrderParameters.CompressedLength = 365L;
      this.Cookie = initialFileOrderParameters;
      this.Text = StringTable.a(62821);
      this.titleLabel.Text = StringTable.a(62789);
      this.descriptionLabel.Text = StringTable.a(62724);
      this.okButton.Text = StringTable.a(62838);
      this.S3BrowserForm.Image = s3browser_win32.Properties.Resources.Image135;
      this.helpLink.Click += Button2Click;
    } else {
      this.Cookie = initialFileOrderParameters;
      this.Text = StringTable.a(62866);
      this.titleLabel.Text = StringTable.a(62866);
      this.descriptionLabel.Text = StringTable.a(62862);
      this.okButton.Text = StringTable.a(54330);
      this.S3BrowserForm.Image = s3browser_win32.Properties.Resources.Image136;
      this.helpLink.Click += Button3Click;
    }
    BindEvents();
    UpdateOkButton();
    UpdateControlStates();
  }
  /// <summary>
  /// Both dates start at today's midnight, plus one month and plus ten months. AddMonths clamps the
  /// day, so January 31 plus one month gives the last day of February.
  /// </summary>
  void SetDefaultValues() {
    this.modifiedDatePicker.Value = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
    this.modifiedDatePicker.Value = this.modifiedDatePicker.Value.AddMonths(1);
    this.compressedModifiedDatePicker.Value = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
    this.compressedModifiedDatePicker.Value = this.compressedModifiedDatePicker.Value.AddMonths(10);
    this.lengthNumeric.Value = new decimal(31);
    this.compressedLengthNumeric.Value = new decimal(365);
    this.checksumNumeric.Value = new decimal(31);
    this.offsetNumeric.Value = new decimal(365);
    return;}
  void BindEvents() {
    this.nameTextBox.TextChanged += this.TextBox1TextChanged;
    this.nameTextBox.KeyPress += this.TextBoxKeyPress;
    this.pathTextBox.KeyPress += this.TextBoxKeyPress;
    this.optionsTabControl.Selecting += this.TabControlSelecting;
    this.lengthGroupCheckBox.CheckedChanged += this.RadioButton7CheckedChanged;
    this.compressedGroupCheckBox.CheckedChanged += this.RadioButton8CheckedChanged;
    this.lengthRadio.Click += this.RadioButton2Click;
    this.modifiedRadio.Click += this.RadioButton3Click;
    this.compressedLengthRadio.Click += this.RadioButton4Click;
    this.compressedModifiedRadio.Click += this.RadioButton6Click;
    this.lengthNumeric.KeyPress += this.TextBoxKeyPress;
    this.compressedLengthNumeric.KeyPress += this.TextBoxKeyPress;
    this.checksumCheckBox.CheckedChanged += this.CheckBox7CheckedChanged;
    this.offsetCheckBox.CheckedChanged += this.CheckBox8CheckedChanged;
    this.browseButton.Click += this.PictureBox2Click;
    this.okButton.Click += this.SButton2Click;
    this.cancelButton.Click += this.CButton2Click;
    return;}
  void UpdateControlStates() {
    this.UpdateLengthGroup();
    this.UpdateCompressedGroup();
    this.UpdateChecksumControls();
    this.UpdateOffsetControls();
    return;}
  /// <summary>
  /// Blocks switching to the second tab while the modified-date option is selected, shows a message
  /// and stays on the first tab. The two modified radios are always checked together, so testing
  /// either is enough. With the advanced tab removed, index 1 never exists.
  /// </summary>
  void TabControlSelecting(object sender, System.Windows.Forms.TabControlCancelEventArgs e) {
    if (this.compressedModifiedRadio.Checked || this.modifiedRadio.Checked) {
      if (1 == e.TabPageIndex) {
        System.Windows.Forms.MessageBox.Show(StringTable.a(62930), this.Text, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
        e.Cancel = true;
        this.optionsTabControl.SelectedIndex = 0;
      }
    }
    return;}
  /// <summary>
  /// Enables the radios from the group checkbox, then reapplies the current choice so the numeric
  /// and date fields follow the radios' new Enabled state. If neither radio is checked, it falls
  /// back to the length option.
  /// </summary>
  void UpdateLengthGroup() {
    this.lengthRadio.Enabled = this.lengthGroupCheckBox.Checked;
    this.modifiedRadio.Enabled = this.lengthGroupCheckBox.Checked;
    if (this.lengthRadio.Checked) {
      this.SelectLengthOption();
      this.SelectCompressedLengthOption();
    }
    if (this.modifiedRadio.Checked) {
      this.SelectModifiedOption();
      this.SelectCompressedModifiedOption();
    }
    if (!this.lengthRadio.Checked && !this.modifiedRadio.Checked) {
      this.SelectLengthOption();
      this.SelectCompressedLengthOption();
    }
    return;}
  /// <summary>
  /// Works like UpdateLengthGroup for the compressed group. It tests the length-group radios, which
  /// relies on both groups always holding the same choice.
  /// </summary>
  void UpdateCompressedGroup() {
    this.compressedLengthRadio.Enabled = this.compressedGroupCheckBox.Checked;
    this.compressedModifiedRadio.Enabled = this.compressedGroupCheckBox.Checked;
    if (this.lengthRadio.Checked) {
      this.SelectLengthOption();
      this.SelectCompressedLengthOption();
    }
    if (this.modifiedRadio.Checked) {
      this.SelectModifiedOption();
      this.SelectCompressedModifiedOption();
    }
    if (!this.lengthRadio.Checked && !this.modifiedRadio.Checked) {
      this.SelectLengthOption();
      this.SelectCompressedLengthOption();
    }
    return;}
  /// <summary>
  /// Checks one radio and unchecks the other by hand, because the radios have AutoCheck off. A
  /// field is enabled only when its radio is both checked and enabled, so an unchecked group keeps
  /// its field disabled while its choice is remembered.
  /// </summary>
  void SelectLengthOption() {
    this.lengthRadio.Checked = true;
    this.lengthNumeric.Enabled = this.lengthRadio.Checked && this.lengthRadio.Enabled;
    this.modifiedRadio.Checked = false;
    this.modifiedDatePicker.Enabled = this.modifiedRadio.Checked && this.modifiedRadio.Enabled;
    return;}
  void SelectModifiedOption() {
    this.lengthRadio.Checked = false;
    this.lengthNumeric.Enabled = this.lengthRadio.Checked && this.lengthRadio.Enabled;
    this.modifiedRadio.Checked = true;
    this.modifiedDatePicker.Enabled = this.modifiedRadio.Checked && this.modifiedRadio.Enabled;
    return;}
  /// <summary>
  /// Compressed-group counterpart of SelectLengthOption. Callers always pair the two so both groups
  /// stay on the same choice.
  /// </summary>
  void SelectCompressedLengthOption() {
    this.compressedLengthRadio.Checked = true;
    this.compressedLengthNumeric.Enabled = this.compressedLengthRadio.Checked && this.compressedLengthRadio.Enabled;
    this.compressedModifiedRadio.Checked = false;
    this.compressedModifiedDatePicker.Enabled = this.compressedModifiedRadio.Checked && this.compressedModifiedRadio.Enabled;
    return;}
  void SelectCompressedModifiedOption() {
    this.compressedLengthRadio.Checked = false;
    this.compressedLengthNumeric.Enabled = this.compressedLengthRadio.Checked && this.compressedLengthRadio.Enabled;
    this.compressedModifiedRadio.Checked = true;
    this.compressedModifiedDatePicker.Enabled = this.compressedModifiedRadio.Checked && this.compressedModifiedRadio.Enabled;
    return;}
  void UpdateChecksumControls() {
    this.checksumLabel.Enabled = this.checksumCheckBox.Checked;
    this.checksumNumeric.Enabled = this.checksumCheckBox.Checked;
    return;}
  void UpdateOffsetControls() {
    this.offsetLabel.Enabled = this.offsetCheckBox.Checked;
    this.offsetNumeric.Enabled = this.offsetCheckBox.Checked;
    return;}
  /// <summary>
  /// OK needs a non-empty name and at least one of the two groups checked; the path and advanced
  /// fields don't affect it.
  /// </summary>
  void UpdateOkButton() {
    this.okButton.Enabled = !string.IsNullOrEmpty(this.nameTextBox.Text) && ((this.compressedGroupCheckBox.Checked)||(this.lengthGroupCheckBox.Checked));
    return;}
  /// <summary>
  /// Pressing Enter in the name box, path box or either length field clicks OK.
  /// </summary>
  void TextBoxKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
    if (e.KeyChar == '\r') {
      this.okButton.PerformClick();
    }
    return;}
  /// <summary>
  /// Opens the folder browser at the current path; cancelling leaves the path box untouched. On OK
  /// the first rootPath.Length characters are dropped without checking that they match the root.
  /// The suffix character is then trimmed from both ends, and EnsureSuffix adds one back. Picking
  /// the root itself gives an empty string after Remove, which skips the later steps and clears the
  /// path box.
  /// </summary>
  void BrowseFolder() {
    BrowserForm browser = new BrowserForm(new Credential(this.rootPath, this.pathTextBox.Text), false);
    if (System.Windows.Forms.DialogResult.OK != browser.ShowDialog()) {
      return;
    }
    string tp = browser.SelectedPath;
    if (!string.IsNullOrEmpty(tp)) {
      tp = tp.Remove(0, this.rootPath.Length);
    }
    if (!string.IsNullOrEmpty(tp)) {
      tp = tp.Trim(ApiContext.ApiSuffix[0]);
    }
    if (!string.IsNullOrEmpty(tp)) {
      tp = ApiContext.EnsureSuffix(tp);
    }
    this.pathTextBox.Text = tp;
    return;}
  protected override void Dispose(bool disposing) {
    if ((disposing) && (this.components != null)) {
      this.components.Dispose();
    }
    base.Dispose(disposing);
    return;}
  /// <summary>
  /// Layout setup. The four option radios get AutoCheck false, so only the Select methods change
  /// their Checked state.
  /// </summary>
  void InitializeComponent() {
    this.S3BrowserForm = new System.Windows.Forms.PictureBox();
    this.descriptionLabel = new System.Windows.Forms.Label();
    this.titleLabel = new System.Windows.Forms.Label();
    this.cancelButton = new System.Windows.Forms.Button();
    this.okButton = new System.Windows.Forms.Button();
    this.separator = new SunkenBorderControl();
    this.statusStrip = new System.Windows.Forms.StatusStrip();
    this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
    this.nameTextBox = new System.Windows.Forms.TextBox();
    this.pathTextBox = new System.Windows.Forms.TextBox();
    this.pathLabel = new System.Windows.Forms.Label();
    this.pathHintLabel = new System.Windows.Forms.Label();
    this.nameLabel = new System.Windows.Forms.Label();
    this.nameHintLabel = new System.Windows.Forms.Label();
    this.helpLink = new HoverLinkLabel();
    this.enabledCheckBox = new System.Windows.Forms.CheckBox();
    this.enabledHintLabel = new System.Windows.Forms.Label();
    this.browseButton = new System.Windows.Forms.Button();
    this.optionsTabControl = new System.Windows.Forms.TabControl();
    this.mainTabPage = new System.Windows.Forms.TabPage();
    this.compressedModifiedRadio = new System.Windows.Forms.RadioButton();
    this.compressedLengthRadio = new System.Windows.Forms.RadioButton();
    this.compressedModifiedDatePicker = new System.Windows.Forms.DateTimePicker();
    this.compressedLengthNumeric = new System.Windows.Forms.NumericUpDown();
    this.modifiedRadio = new System.Windows.Forms.RadioButton();
    this.lengthRadio = new System.Windows.Forms.RadioButton();
    this.compressedGroupCheckBox = new System.Windows.Forms.CheckBox();
    this.modifiedDatePicker = new System.Windows.Forms.DateTimePicker();
    this.lengthGroupCheckBox = new System.Windows.Forms.CheckBox();
    this.lengthNumeric = new System.Windows.Forms.NumericUpDown();
    this.advancedTabPage = new System.Windows.Forms.TabPage();
    this.offsetLabel = new System.Windows.Forms.Label();
    this.checksumLabel = new System.Windows.Forms.Label();
    this.offsetNumeric = new System.Windows.Forms.NumericUpDown();
    this.offsetCheckBox = new System.Windows.Forms.CheckBox();
    this.checksumCheckBox = new System.Windows.Forms.CheckBox();
    this.checksumNumeric = new System.Windows.Forms.NumericUpDown();
    ((System.ComponentModel.ISupportInitialize)(this.S3BrowserForm)).BeginInit();
    this.statusStrip.SuspendLayout();
    this.optionsTabControl.SuspendLayout();
    this.mainTabPage.SuspendLayout();
    ((System.ComponentModel.ISupportInitialize)(this.compressedLengthNumeric)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.lengthNumeric)).BeginInit();
    this.advancedTabPage.SuspendLayout();
    ((System.ComponentModel.ISupportInitialize)(this.offsetNumeric)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.checksumNumeric)).BeginInit();
    this.SuspendLayout();
    this.S3BrowserForm.Image = s3browser_win32.Properties.Resources.Image135;
    this.S3BrowserForm.Location = new System.Drawing.Point(16, 15);
    this.S3BrowserForm.Margin = new System.Windows.Forms.Padding(4);
    this.S3BrowserForm.Name = StringTable.a(55111);
    this.S3BrowserForm.Size = new System.Drawing.Size(48, 48);
    this.S3BrowserForm.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
    this.S3BrowserForm.TabIndex = 0;
    this.S3BrowserForm.TabStop = false;
    this.descriptionLabel.AutoSize = true;
    this.descriptionLabel.Location = new System.Drawing.Point(79, 47);
    this.descriptionLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
    this.descriptionLabel.Name = StringTable.a(54269);
    this.descriptionLabel.Size = new System.Drawing.Size(163, 16);
    this.descriptionLabel.TabIndex = 4;
    this.descriptionLabel.Text = StringTable.a(59899);
    this.titleLabel.AutoSize = true;
    this.titleLabel.Font = new System.Drawing.Font(StringTable.a(43007), 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)204);
    this.titleLabel.Location = new System.Drawing.Point(79, 15);
    this.titleLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
    this.titleLabel.Name = StringTable.a(59421);
    this.titleLabel.Size = new System.Drawing.Size(187, 16);
    this.titleLabel.TabIndex = 14;
    this.titleLabel.Text = StringTable.a(59392);
    this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
    this.cancelButton.Image = s3browser_win32.Properties.Resources.Image29;
    this.cancelButton.Location = new System.Drawing.Point(511, 610);
    this.cancelButton.Margin = new System.Windows.Forms.Padding(4);
    this.cancelButton.Name = StringTable.a(54121);
    this.cancelButton.Size = new System.Drawing.Size(100, 36);
    this.cancelButton.TabIndex = 16;
    this.cancelButton.Text = StringTable.a(54572);
    this.cancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
    this.cancelButton.UseVisualStyleBackColor = true;
    this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
    this.okButton.Image = s3browser_win32.Properties.Resources.Image138;
    this.okButton.Location = new System.Drawing.Point(355, 610);
    this.okButton.Margin = new System.Windows.Forms.Padding(4);
    this.okButton.Name = StringTable.a(49564);
    this.okButton.Size = new System.Drawing.Size(148, 36);
    this.okButton.TabIndex = 15;
    this.okButton.Text = StringTable.a(62687);
    this.okButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
    this.okButton.UseVisualStyleBackColor = true;
    this.separator.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
    this.separator.Location = new System.Drawing.Point(16, 81);
    this.separator.Name = StringTable.a(53958);
    this.separator.Size = new System.Drawing.Size(595, 2);
    this.separator.TabIndex = 35;
    this.separator.TabStop = false;
    this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
this.statusLabel} );
    this.statusStrip.Location = new System.Drawing.Point(0, 650);
    this.statusStrip.Name = StringTable.a(54222);
    this.statusStrip.Size = new System.Drawing.Size(624, 22);
    this.statusStrip.TabIndex = 42;
    this.statusStrip.Text = StringTable.a(54222);
    this.statusLabel.Name = StringTable.a(53890);
    this.statusLabel.Size = new System.Drawing.Size(609, 17);
    this.statusLabel.Spring = true;
    this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    this.nameTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
    this.nameTextBox.Location = new System.Drawing.Point(141, 99);
    this.nameTextBox.Name = StringTable.a(59707);
    this.nameTextBox.Size = new System.Drawing.Size(467, 22);
    this.nameTextBox.TabIndex = 0;
    this.pathTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
    this.pathTextBox.Location = new System.Drawing.Point(141, 162);
    this.pathTextBox.Name = StringTable.a(59682);
    this.pathTextBox.Size = new System.Drawing.Size(428, 22);
    this.pathTextBox.TabIndex = 1;
    this.pathLabel.AutoSize = true;
    this.pathLabel.Location = new System.Drawing.Point(16, 165);
    this.pathLabel.Name = StringTable.a(59735);
    this.pathLabel.Size = new System.Drawing.Size(38, 16);
    this.pathLabel.TabIndex = 55;
    this.pathLabel.Text = StringTable.a(63034);
    this.pathHintLabel.AutoSize = true;
    this.pathHintLabel.ForeColor = System.Drawing.SystemColors.ControlDark;
    this.pathHintLabel.Location = new System.Drawing.Point(16, 190);
    this.pathHintLabel.Name = StringTable.a(63008);
    this.pathHintLabel.Size = new System.Drawing.Size(582, 16);
    this.pathHintLabel.TabIndex = 54;
    this.pathHintLabel.Text = StringTable.a(63017);
    this.nameLabel.AutoSize = true;
    this.nameLabel.Location = new System.Drawing.Point(16, 105);
    this.nameLabel.Name = StringTable.a(63164);
    this.nameLabel.Size = new System.Drawing.Size(76, 16);
    this.nameLabel.TabIndex = 53;
    this.nameLabel.Text = StringTable.a(63138);
    this.nameHintLabel.AutoSize = true;
    this.nameHintLabel.ForeColor = System.Drawing.SystemColors.ControlDark;
    this.nameHintLabel.Location = new System.Drawing.Point(16, 130);
    this.nameHintLabel.Name = StringTable.a(42850);
    this.nameHintLabel.Size = new System.Drawing.Size(276, 16);
    this.nameHintLabel.TabIndex = 52;
    this.nameHintLabel.Text = StringTable.a(62999);
    this.helpLink.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
    this.helpLink.AutoSize = true;
    this.helpLink.Location = new System.Drawing.Point(539, 9);
    this.helpLink.Name = StringTable.a(54206);
    this.helpLink.Size = new System.Drawing.Size(73, 16);
    this.helpLink.TabIndex = 17;
    this.helpLink.TabStop = true;
    this.helpLink.Text = StringTable.a(54552);
    this.enabledCheckBox.AutoSize = true;
    this.enabledCheckBox.Location = new System.Drawing.Point(19, 545);
    this.enabledCheckBox.Name = StringTable.a(59548);
    this.enabledCheckBox.Size = new System.Drawing.Size(78, 20);
    this.enabledCheckBox.TabIndex = 14;
    this.enabledCheckBox.Text = StringTable.a(34607);
    this.enabledCheckBox.UseVisualStyleBackColor = true;
    this.enabledHintLabel.AutoSize = true;
    this.enabledHintLabel.ForeColor = System.Drawing.SystemColors.ControlDark;
    this.enabledHintLabel.Location = new System.Drawing.Point(16, 570);
    this.enabledHintLabel.Name = StringTable.a(42203);
    this.enabledHintLabel.Size = new System.Drawing.Size(519, 16);
    this.enabledHintLabel.TabIndex = 66;
    this.enabledHintLabel.Text = StringTable.a(59523);
    this.browseButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
    this.browseButton.Image = s3browser_win32.Properties.Resources.Image18;
    this.browseButton.Location = new System.Drawing.Point(576, 160);
    this.browseButton.Margin = new System.Windows.Forms.Padding(4);
    this.browseButton.Name = StringTable.a(62517);
    this.browseButton.Size = new System.Drawing.Size(32, 27);
    this.browseButton.TabIndex = 2;
    this.browseButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
    this.browseButton.UseVisualStyleBackColor = true;
    this.optionsTabControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
    this.optionsTabControl.Controls.Add(this.mainTabPage);
    this.optionsTabControl.Controls.Add(this.advancedTabPage);
    this.optionsTabControl.Location = new System.Drawing.Point(19, 228);
    this.optionsTabControl.Name = StringTable.a(62496);
    this.optionsTabControl.SelectedIndex = 0;
    this.optionsTabControl.Size = new System.Drawing.Size(589, 301);
    this.optionsTabControl.TabIndex = 3;
    this.mainTabPage.BackColor = System.Drawing.SystemColors.Control;
    this.mainTabPage.Controls.Add(this.compressedModifiedRadio);
    this.mainTabPage.Controls.Add(this.compressedLengthRadio);
    this.mainTabPage.Controls.Add(this.compressedModifiedDatePicker);
    this.mainTabPage.Controls.Add(this.compressedLengthNumeric);
    this.mainTabPage.Controls.Add(this.modifiedRadio);
    this.mainTabPage.Controls.Add(this.lengthRadio);
    this.mainTabPage.Controls.Add(this.compressedGroupCheckBox);
    this.mainTabPage.Controls.Add(this.modifiedDatePicker);
    this.mainTabPage.Controls.Add(this.lengthGroupCheckBox);
    this.mainTabPage.Controls.Add(this.lengthNumeric);
    this.mainTabPage.Location = new System.Drawing.Point(4, 25);
    this.mainTabPage.Name = StringTable.a(63191);
    this.mainTabPage.Padding = new System.Windows.Forms.Padding(3);
    this.mainTabPage.Size = new System.Drawing.Size(581, 272);
    this.mainTabPage.TabIndex = 0;
    this.mainTabPage.Text = StringTable.a(59836);
    this.compressedModifiedRadio.AutoCheck = false;
    this.compressedModifiedRadio.AutoSize = true;
    this.compressedModifiedRadio.Location = new System.Drawing.Point(31, 215);
    this.compressedModifiedRadio.Name = StringTable.a(59823);
    this.compressedModifiedRadio.Size = new System.Drawing.Size(145, 20);
    this.compressedModifiedRadio.TabIndex = 12;
    this.compressedModifiedRadio.TabStop = true;
    this.compressedModifiedRadio.Text = StringTable.a(63431);
    this.compressedModifiedRadio.UseVisualStyleBackColor = true;
    this.compressedLengthRadio.AutoCheck = false;
    this.compressedLengthRadio.AutoSize = true;
    this.compressedLengthRadio.Location = new System.Drawing.Point(31, 180);
    this.compressedLengthRadio.Name = StringTable.a(59841);
    this.compressedLengthRadio.Size = new System.Drawing.Size(280, 20);
    this.compressedLengthRadio.TabIndex = 10;
    this.compressedLengthRadio.TabStop = true;
    this.compressedLengthRadio.Text = StringTable.a(62581);
    this.compressedLengthRadio.UseVisualStyleBackColor = true;
    this.compressedModifiedDatePicker.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
    this.compressedModifiedDatePicker.Location = new System.Drawing.Point(379, 213);
    this.compressedModifiedDatePicker.Name = StringTable.a(59451);
    this.compressedModifiedDatePicker.Size = new System.Drawing.Size(181, 22);
    this.compressedModifiedDatePicker.TabIndex = 13;
    this.compressedLengthNumeric.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
    this.compressedLengthNumeric.Location = new System.Drawing.Point(379, 178);
    this.compressedLengthNumeric.Maximum = new decimal(new int[] {
276447232,
23283,
0,
0} );
    this.compressedLengthNumeric.Name = StringTable.a(59487);
    this.compressedLengthNumeric.Size = new System.Drawing.Size(181, 22);
    this.compressedLengthNumeric.TabIndex = 11;
    this.compressedLengthNumeric.Value = new decimal(new int[] {
1,
0,
0,
0} );
    this.modifiedRadio.AutoCheck = false;
    this.modifiedRadio.AutoSize = true;
    this.modifiedRadio.Location = new System.Drawing.Point(31, 90);
    this.modifiedRadio.Name = StringTable.a(63405);
    this.modifiedRadio.Size = new System.Drawing.Size(145, 20);
    this.modifiedRadio.TabIndex = 7;
    this.modifiedRadio.TabStop = true;
    this.modifiedRadio.Text = StringTable.a(63431);
    this.modifiedRadio.UseVisualStyleBackColor = true;
    this.lengthRadio.AutoCheck = false;
    this.lengthRadio.AutoSize = true;
    this.lengthRadio.Location = new System.Drawing.Point(31, 55);
    this.lengthRadio.Name = StringTable.a(63485);
    this.lengthRadio.Size = new System.Drawing.Size(280, 20);
    this.lengthRadio.TabIndex = 5;
    this.lengthRadio.TabStop = true;
    this.lengthRadio.Text = StringTable.a(62581);
    this.lengthRadio.UseVisualStyleBackColor = true;
    this.compressedGroupCheckBox.AutoSize = true;
    this.compressedGroupCheckBox.Location = new System.Drawing.Point(18, 145);
    this.compressedGroupCheckBox.Name = StringTable.a(59739);
    this.compressedGroupCheckBox.Size = new System.Drawing.Size(245, 20);
    this.compressedGroupCheckBox.TabIndex = 9;
    this.compressedGroupCheckBox.Text = StringTable.a(59760);
    this.compressedGroupCheckBox.UseVisualStyleBackColor = true;
    this.modifiedDatePicker.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
    this.modifiedDatePicker.Location = new System.Drawing.Point(379, 88);
    this.modifiedDatePicker.Name = StringTable.a(59800);
    this.modifiedDatePicker.Size = new System.Drawing.Size(181, 22);
    this.modifiedDatePicker.TabIndex = 8;
    this.lengthGroupCheckBox.AutoSize = true;
    this.lengthGroupCheckBox.Location = new System.Drawing.Point(18, 20);
    this.lengthGroupCheckBox.Name = StringTable.a(62659);
    this.lengthGroupCheckBox.Size = new System.Drawing.Size(353, 20);
    this.lengthGroupCheckBox.TabIndex = 4;
    this.lengthGroupCheckBox.Text = StringTable.a(62712);
    this.lengthGroupCheckBox.UseVisualStyleBackColor = true;
    this.lengthNumeric.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
    this.lengthNumeric.Location = new System.Drawing.Point(379, 53);
    this.lengthNumeric.Maximum = new decimal(new int[] {
276447232,
23283,
0,
0} );
    this.lengthNumeric.Name = StringTable.a(63280);
    this.lengthNumeric.Size = new System.Drawing.Size(181, 22);
    this.lengthNumeric.TabIndex = 6;
    this.lengthNumeric.Value = new decimal(new int[] {
1,
0,
0,
0} );
    this.advancedTabPage.BackColor = System.Drawing.SystemColors.Control;
    this.advancedTabPage.Controls.Add(this.offsetLabel);
    this.advancedTabPage.Controls.Add(this.checksumLabel);
    this.advancedTabPage.Controls.Add(this.offsetNumeric);
    this.advancedTabPage.Controls.Add(this.offsetCheckBox);
    this.advancedTabPage.Controls.Add(this.checksumCheckBox);
    this.advancedTabPage.Controls.Add(this.checksumNumeric);
    this.advancedTabPage.Location = new System.Drawing.Point(4, 25);
    this.advancedTabPage.Name = StringTable.a(59504);
    this.advancedTabPage.Padding = new System.Windows.Forms.Padding(3);
    this.advancedTabPage.Size = new System.Drawing.Size(581, 272);
    this.advancedTabPage.TabIndex = 1;
    this.advancedTabPage.Text = StringTable.a(59488);
    this.offsetLabel.AutoSize = true;
    this.offsetLabel.Location = new System.Drawing.Point(35, 145);
    this.offsetLabel.Name = StringTable.a(62551);
    this.offsetLabel.Size = new System.Drawing.Size(262, 16);
    this.offsetLabel.TabIndex = 25;
    this.offsetLabel.Text = StringTable.a(62581);
    this.checksumLabel.AutoSize = true;
    this.checksumLabel.Location = new System.Drawing.Point(35, 55);
    this.checksumLabel.Name = StringTable.a(62619);
    this.checksumLabel.Size = new System.Drawing.Size(262, 16);
    this.checksumLabel.TabIndex = 24;
    this.checksumLabel.Text = StringTable.a(62581);
    this.offsetNumeric.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
    this.offsetNumeric.Location = new System.Drawing.Point(379, 143);
    this.offsetNumeric.Maximum = new decimal(new int[] {
276447232,
23283,
0,
0} );
    this.offsetNumeric.Name = StringTable.a(62649);
    this.offsetNumeric.Size = new System.Drawing.Size(181, 22);
    this.offsetNumeric.TabIndex = 21;
    this.offsetNumeric.Value = new decimal(new int[] {
1,
0,
0,
0} );
    this.offsetCheckBox.AutoSize = true;
    this.offsetCheckBox.Location = new System.Drawing.Point(18, 110);
    this.offsetCheckBox.Name = StringTable.a(63194);
    this.offsetCheckBox.Size = new System.Drawing.Size(272, 20);
    this.offsetCheckBox.TabIndex = 19;
    this.offsetCheckBox.Text = StringTable.a(63228);
    this.offsetCheckBox.UseVisualStyleBackColor = true;
    this.checksumCheckBox.AutoSize = true;
    this.checksumCheckBox.Location = new System.Drawing.Point(18, 20);
    this.checksumCheckBox.Name = StringTable.a(59649);
    this.checksumCheckBox.Size = new System.Drawing.Size(380, 20);
    this.checksumCheckBox.TabIndex = 14;
    this.checksumCheckBox.Text = StringTable.a(63317);
    this.checksumCheckBox.UseVisualStyleBackColor = true;
    this.checksumNumeric.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
    this.checksumNumeric.Location = new System.Drawing.Point(379, 53);
    this.checksumNumeric.Maximum = new decimal(new int[] {
276447232,
23283,
0,
0} );
    this.checksumNumeric.Name = StringTable.a(63342);
    this.checksumNumeric.Size = new System.Drawing.Size(181, 22);
    this.checksumNumeric.TabIndex = 16;
    this.checksumNumeric.Value = new decimal(new int[] {
1,
0,
0,
0} );
    this.AutoScaleDimensions = new System.Drawing.SizeF(8f, 16f);
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    this.ClientSize = new System.Drawing.Size(624, 672);
    this.Controls.Add(this.optionsTabControl);
    this.Controls.Add(this.browseButton);
    this.Controls.Add(this.enabledHintLabel);
    this.Controls.Add(this.enabledCheckBox);
    this.Controls.Add(this.helpLink);
    this.Controls.Add(this.nameTextBox);
    this.Controls.Add(this.pathTextBox);
    this.Controls.Add(this.pathLabel);
    this.Controls.Add(this.pathHintLabel);
    this.Controls.Add(this.nameLabel);
    this.Controls.Add(this.nameHintLabel);
    this.Controls.Add(this.statusStrip);
    this.Controls.Add(this.separator);
    this.Controls.Add(this.okButton);
    this.Controls.Add(this.cancelButton);
    this.Controls.Add(this.titleLabel);
    this.Controls.Add(this.descriptionLabel);
    this.Controls.Add(this.S3BrowserForm);
    this.Font = new System.Drawing.Font(StringTable.a(43007), 9.75f);
    this.Margin = new System.Windows.Forms.Padding(4);
    this.Name = StringTable.a(63372);
    this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
    this.Text = StringTable.a(63982);
    ((System.ComponentModel.ISupportInitialize)(this.S3BrowserForm)).EndInit();
    this.statusStrip.ResumeLayout(false);
    this.statusStrip.PerformLayout();
    this.optionsTabControl.ResumeLayout(false);
    this.mainTabPage.ResumeLayout(false);
    this.mainTabPage.PerformLayout();
    ((System.ComponentModel.ISupportInitialize)(this.compressedLengthNumeric)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.lengthNumeric)).EndInit();
    this.advancedTabPage.ResumeLayout(false);
    this.advancedTabPage.PerformLayout();
    ((System.ComponentModel.ISupportInitialize)(this.offsetNumeric)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.checksumNumeric)).EndInit();
    this.ResumeLayout(false);
    this.PerformLayout();
    return;}
  /// <summary>
  /// Help handlers. The constructor attaches Button2Click in create mode and Button3Click when
  /// editing.
  /// </summary>
  static void Button2Click(object sender, System.EventArgs e) {
    HelpLauncher.ShowHelpTopic(AppStrings.Message23);
    return;}
  static void Button3Click(object sender, System.EventArgs e) {
    HelpLauncher.ShowHelpTopic(AppStrings.Message24);
    return;}
  void TextBox1TextChanged(object sender, System.EventArgs e) {
    this.UpdateOkButton();
    return;}
  /// <summary>
  /// Group checkbox handlers refresh that group's field enabling and then the OK button, since OK
  /// depends on the group checkboxes.
  /// </summary>
  void RadioButton7CheckedChanged(object sender, System.EventArgs e) {
    this.UpdateLengthGroup();
    this.UpdateOkButton();
    return;}
  void RadioButton8CheckedChanged(object sender, System.EventArgs e) {
    this.UpdateCompressedGroup();
    this.UpdateOkButton();
    return;}
  /// <summary>
  /// Clicking a length radio in either group selects the length option in both groups; the modified
  /// radios do the same for the date option.
  /// </summary>
  void RadioButton2Click(object sender, System.EventArgs e) {
    this.SelectLengthOption();
    this.SelectCompressedLengthOption();
    return;}
  void RadioButton3Click(object sender, System.EventArgs e) {
    this.SelectModifiedOption();
    this.SelectCompressedModifiedOption();
    return;}
  void RadioButton4Click(object sender, System.EventArgs e) {
    this.SelectLengthOption();
    this.SelectCompressedLengthOption();
    return;}
  void RadioButton6Click(object sender, System.EventArgs e) {
    this.SelectModifiedOption();
    this.SelectCompressedModifiedOption();
    return;}
  /// <summary>
  /// The checksum and offset checkboxes toggle only their own label and numeric field.
  /// </summary>
  void CheckBox7CheckedChanged(object sender, System.EventArgs e) {
    this.UpdateChecksumControls();
    return;}
  void CheckBox8CheckedChanged(object sender, System.EventArgs e) {
    this.UpdateOffsetControls();
    return;}
  void PictureBox2Click(object sender, System.EventArgs e) {
    this.BrowseFolder();
    return;}
  /// <summary>
  /// Sets DialogResult before Close so ShowDialog returns OK.
  /// </summary>
  void SButton2Click(object sender, System.EventArgs e) {
    this.DialogResult = System.Windows.Forms.DialogResult.OK;
    this.Close();
    return;}
  void CButton2Click(object sender, System.EventArgs e) {
    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    this.Close();
    return;}
}
