/*
 * Shows a dialog that creates or edits an upload task: a target bucket and folder, an optional
 * compression level, an optional encryption password and a dismiss flag. The constructor loads an
 * ArchiveSettings into the controls through Options, then attaches the event handlers and syncs
 * which controls are enabled. The handlers keep the OK button and option controls consistent with
 * the two checkboxes. The caller reads Options back after the dialog closes with OK.
 */
using System;

using System.Windows.Forms;

using Ionic.Zlib;

public class ArchiveForm : LayoutForm
{
  private System.ComponentModel.IContainer components;
  private System.Windows.Forms.PictureBox wizardPictureBox;
  private System.Windows.Forms.Label subtitleLabel;
  private System.Windows.Forms.Label titleLabel;
  private System.Windows.Forms.Button cancelButton;
  private System.Windows.Forms.Button okButton;
  private SunkenBorderControl separator;
  private System.Windows.Forms.TextBox bucketTextBox;
  private System.Windows.Forms.TextBox folderTextBox;
  private System.Windows.Forms.Label folderLabel;
  private System.Windows.Forms.Label folderWarningLabel;
  private System.Windows.Forms.Label bucketLabel;
  private System.Windows.Forms.Label bucketHintLabel;
  private HoverLinkLabel helpLink;
  private System.Windows.Forms.CheckBox dismissCheckBox;
  private System.Windows.Forms.Label dismissHintLabel;
  private System.Windows.Forms.Button browseButton;
  private System.Windows.Forms.TabPage encryptionTabPage;
  private System.Windows.Forms.CheckBox encryptCheckBox;
  private System.Windows.Forms.TabPage compressionTabPage;
  private System.Windows.Forms.CheckBox compressCheckBox;
  private System.Windows.Forms.TabControl optionsTabControl;
  private System.Windows.Forms.Label compressionLevelLabel;
  /// <summary>
  /// Slider bounded to 1..9 with a designer default of 6; its value is cast directly to
  /// CompressionLevel.
  /// </summary>
  private System.Windows.Forms.TrackBar compressionTrackBar;
  private System.Windows.Forms.Label lessCompressionLabel;
  private System.Windows.Forms.Label moreCompressionLabel;
  private System.Windows.Forms.Label passwordNoteLabel;
  private System.Windows.Forms.Label passwordLabel;
  private PasswordTextBox passwordTextBox;
  private System.Windows.Forms.Label compressionValueLabel;
  private System.Windows.Forms.Button dropDownButton;
  public ArchiveSettings Options
  {
    get
    {
      ArchiveSettings a = new ArchiveSettings();
      a.Pattern = bucketTextBox.Text;
      a.PathPattern = folderTextBox.Text;
      // An unchecked compression box yields Level0 regardless of the slider; a checked box with
      // the slider at 4 yields (CompressionLevel)4.
      a.Level = this.compressCheckBox.Checked ? (CompressionLevel) this.compressionTrackBar.Value : CompressionLevel.Level0;
      // The password is carried in Folder, and only when encryption is checked; otherwise null.
      a.Folder = this.encryptCheckBox.Checked ? this.passwordTextBox.Text : null;
      a.Enabled = dismissCheckBox.Checked;
      return a;
    }
    set
    {
      bucketTextBox.Text = value.Pattern;
      folderTextBox.Text = value.PathPattern;
      // Any level above Level0 checks the box. The slider is moved only in that case, so Level0
      // leaves it at its current position.
      this.compressCheckBox.Checked = value.Level > CompressionLevel.Level0;
      if (this.compressCheckBox.Checked) this.compressionTrackBar.Value = (int) value.Level;
      // Encryption counts as on exactly when Folder is non-empty, mirroring the getter's use of
      // null for "off".
      this.encryptCheckBox.Checked = !System.String.IsNullOrEmpty(value.Folder);
      if (this.encryptCheckBox.Checked) this.passwordTextBox.Text = value.Folder;
      dismissCheckBox.Checked = value.Enabled;
    }
  }
  /// <summary>
  /// A null argument opens the form in "new task" mode with default settings; otherwise the given
  /// settings are edited.
  /// </summary>
  public ArchiveForm(ArchiveSettings a)
    : base(new System.Drawing.Size(675, 645))
  {
    //
    // Required for Windows Form Designer support
    //
    InitializeComponent();
    RestoreSizeAndPosition();
    if (null == a)
    {
      Options = new ArchiveSettings();
      subtitleLabel.Text = "Please choose the target and the options of the new task:";
      wizardPictureBox.Image = s3browser_win32.Properties.Resources.Image58;
      okButton.Text = "Create";
      this.Text = "New Upload Task";
      titleLabel.Text = "Create a new upload task";
      helpLink.Click += new System.EventHandler(newTaskHelp_click);
    }
    else
    {
      Options = a;
      subtitleLabel.Text = "Please change the target and the options of the task:";
      wizardPictureBox.Image = s3browser_win32.Properties.Resources.Image59;
      okButton.Text = "Save";
      this.Text = "Edit Upload Task";
      titleLabel.Text = "Edit Upload Task";
      helpLink.Click += new System.EventHandler(editTaskHelp_click);
    }
    // Handlers are attached only after Options has been applied, so loading settings fires none of
    // them. This includes the trial check on the slider. setOtherControlsStates then syncs the
    // controls explicitly.
    setEventsHandlers();
    setOtherControlsStates();
  }
  private void setEventsHandlers()
  {
    bucketTextBox.KeyPress += new KeyPressEventHandler(modalKey_KeyPressed);
    folderTextBox.KeyPress += new KeyPressEventHandler(modalKey_KeyPressed);
    passwordTextBox.KeyPress += new KeyPressEventHandler(modalKey_KeyPressed);
    okButton.Click += new EventHandler(okBtn_clk);
    cancelButton.Click += new EventHandler(cancelBtn_clk);
    passwordTextBox.TextChanged += new EventHandler(enabling_of_ok_button_changed);
    compressionTrackBar.ValueChanged += new EventHandler(zip_level_label_changed);
    compressionTrackBar.ValueChanged += new EventHandler(zip_level_value_changed);
    compressCheckBox.CheckedChanged += new EventHandler(zip_checkbox_value_changed);
    encryptCheckBox.CheckedChanged += new EventHandler(encrypt_checkbox_value_changed);
    dropDownButton.Click += new EventHandler(buckets_drop_down_click);
    browseButton.Click += new EventHandler(folder_browse_click);
  }
  private void setOtherControlsStates()
  {
    compressionLevelLabel.Enabled = compressCheckBox.Checked;
    moreCompressionLabel.Enabled = compressCheckBox.Checked;
    passwordTextBox.Enabled = encryptCheckBox.Checked;
    compressionTrackBar.Enabled = compressCheckBox.Checked;
    lessCompressionLabel.Enabled = compressCheckBox.Checked;
    compressionValueLabel.Enabled = compressCheckBox.Checked;
    passwordLabel.Enabled = encryptCheckBox.Checked;
    controlOkButtonEnabling();
    showCompressionLevel();
  }
  private void controlOkButtonEnabling()
  {
    okButton.Enabled = compressCheckBox.Checked || encryptCheckBox.Checked;
    // OK needs at least one of compression or encryption. With encryption on, it also needs a
    // password: compress on, encrypt on and an empty password leaves it disabled.
    if (encryptCheckBox.Checked) okButton.Enabled &= !System.String.IsNullOrEmpty(passwordTextBox.Text);
  }
  private void showCompressionLevel()
  {
    compressionValueLabel.Text = compressionTrackBar.Value.ToString();
  }
  private void modalKey_KeyPressed(object a, KeyPressEventArgs e)
  {
    //
    // Enter key
    //
    if (13 == e.KeyChar) okButton.PerformClick();
    // KeyPress runs before the keystroke reaches the text, so this sees the old text. The password
    // box's TextChanged handler recomputes with the new text.
    controlOkButtonEnabling();
  }
  private void browseBucketAndFolder()
  {
    BrowserForm browser = new BrowserForm(new Credential(bucketTextBox.Text, folderTextBox.Text.TrimEnd('*')), true);
    // On OK the selection is split back into bucket and folder, and "*" is appended to the folder
    // again. A chosen folder "docs" becomes "docs*".
    if (DialogResult.OK == browser.ShowDialog()) { Credential target = new Credential(browser.SelectedPath); bucketTextBox.Text = target.UserName; folderTextBox.Text = target.Password + "*"; }
  }
  protected override void Dispose(bool disposing)
  {
    // components is disposed only on an explicit Dispose, not from the finalizer path.
    if (disposing && (components != null))
      components.Dispose();
    base.Dispose(disposing);
  }
  #region Windows Form Designer generated code

  /// <summary>
  /// Required method for Designer support - do not modify
  /// the contents of this method with the code editor.
  /// </summary>
  private void InitializeComponent()
  {
    wizardPictureBox = new System.Windows.Forms.PictureBox();
    subtitleLabel = new System.Windows.Forms.Label();
    titleLabel = new System.Windows.Forms.Label();
    cancelButton = new System.Windows.Forms.Button();
    okButton = new System.Windows.Forms.Button();
    separator = new SunkenBorderControl();
    bucketTextBox = new System.Windows.Forms.TextBox();
    folderTextBox = new System.Windows.Forms.TextBox();
    folderLabel = new System.Windows.Forms.Label();
    folderWarningLabel = new System.Windows.Forms.Label();
    bucketLabel = new System.Windows.Forms.Label();
    bucketHintLabel = new System.Windows.Forms.Label();
    helpLink = new HoverLinkLabel();
    dismissCheckBox = new System.Windows.Forms.CheckBox();
    dismissHintLabel = new System.Windows.Forms.Label();
    browseButton = new System.Windows.Forms.Button();
    encryptionTabPage = new System.Windows.Forms.TabPage();
    passwordNoteLabel = new System.Windows.Forms.Label();
    passwordTextBox = new PasswordTextBox();
    passwordLabel = new System.Windows.Forms.Label();
    encryptCheckBox = new System.Windows.Forms.CheckBox();
    compressionTabPage = new System.Windows.Forms.TabPage();
    compressionValueLabel = new System.Windows.Forms.Label();
    moreCompressionLabel = new System.Windows.Forms.Label();
    lessCompressionLabel = new System.Windows.Forms.Label();
    compressionLevelLabel = new System.Windows.Forms.Label();
    compressionTrackBar = new System.Windows.Forms.TrackBar();
    compressCheckBox = new System.Windows.Forms.CheckBox();
    optionsTabControl = new System.Windows.Forms.TabControl();
    dropDownButton = new System.Windows.Forms.Button();
    ((System.ComponentModel.ISupportInitialize)(wizardPictureBox)).BeginInit();
    encryptionTabPage.SuspendLayout();
    compressionTabPage.SuspendLayout();
    ((System.ComponentModel.ISupportInitialize)(compressionTrackBar)).BeginInit();
    optionsTabControl.SuspendLayout();
    SuspendLayout();
    // 
    // pictureBox1
    // 
    wizardPictureBox.Location = new System.Drawing.Point(16, 15);
    wizardPictureBox.Margin = new System.Windows.Forms.Padding(4);
    wizardPictureBox.Name = "pictureBox1";
    wizardPictureBox.Size = new System.Drawing.Size(48, 48);
    wizardPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
    wizardPictureBox.TabIndex = 0;
    wizardPictureBox.TabStop = false;
    // 
    // lblWizardTitle
    // 
    subtitleLabel.AutoSize = true;
    subtitleLabel.Location = new System.Drawing.Point(79, 47);
    subtitleLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
    subtitleLabel.Name = "lblWizardTitle";
    subtitleLabel.Size = new System.Drawing.Size(163, 16);
    subtitleLabel.TabIndex = 4;
    subtitleLabel.Text = "Please upload these files:";
    // 
    // lblWizardDescription
    // 
    titleLabel.AutoSize = true;
    titleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
    titleLabel.Location = new System.Drawing.Point(79, 15);
    titleLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
    titleLabel.Name = "lblWizardDescription";
    titleLabel.Size = new System.Drawing.Size(187, 16);
    titleLabel.TabIndex = 14;
    titleLabel.Text = "Some files are waiting for upload";
    // 
    // Cancel_btn
    // 
    cancelButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
    cancelButton.Image = s3browser_win32.Properties.Resources.Image29;
    cancelButton.Location = new System.Drawing.Point(548, 558);
    cancelButton.Margin = new System.Windows.Forms.Padding(4);
    cancelButton.Name = "Cancel_btn";
    cancelButton.Size = new System.Drawing.Size(100, 36);
    cancelButton.TabIndex = 16;
    cancelButton.Text = "Dismiss";
    cancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
    cancelButton.UseVisualStyleBackColor = true;
    // 
    // OK_btn
    // 
    okButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
    okButton.Image = s3browser_win32.Properties.Resources.Image138;
    okButton.Location = new System.Drawing.Point(392, 558);
    okButton.Margin = new System.Windows.Forms.Padding(4);
    okButton.Name = "OK_btn";
    okButton.Size = new System.Drawing.Size(148, 36);
    okButton.TabIndex = 15;
    okButton.Text = "Upload (and Dismiss)";
    okButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
    okButton.UseVisualStyleBackColor = true;
    // 
    // Separator_lbl
    // 
    separator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
    separator.Location = new System.Drawing.Point(16, 81);
    separator.Name = "Separator_lbl";
    separator.Size = new System.Drawing.Size(630, 2);
    separator.TabIndex = 35;
    separator.TabStop = false;
    // 
    // textBox1
    // 
    bucketTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
    bucketTextBox.Location = new System.Drawing.Point(34, 123);
    bucketTextBox.Name = "textBox1";
    bucketTextBox.Size = new System.Drawing.Size(562, 22);
    bucketTextBox.TabIndex = 0;
    // 
    // textBox2
    // 
    folderTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
    folderTextBox.Location = new System.Drawing.Point(34, 215);
    folderTextBox.Name = "textBox2";
    folderTextBox.Size = new System.Drawing.Size(562, 22);
    folderTextBox.TabIndex = 1;
    // 
    // label1
    // 
    folderLabel.AutoSize = true;
    folderLabel.Location = new System.Drawing.Point(13, 189);
    folderLabel.Name = "label1";
    folderLabel.Size = new System.Drawing.Size(167, 16);
    folderLabel.TabIndex = 55;
    folderLabel.Text = "To the bucket and folder:";
    // 
    // label2
    // 
    folderWarningLabel.AutoSize = true;
    folderWarningLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
    folderWarningLabel.Location = new System.Drawing.Point(31, 245);
    folderWarningLabel.Name = "label2";
    folderWarningLabel.Size = new System.Drawing.Size(623, 16);
    folderWarningLabel.TabIndex = 54;
    folderWarningLabel.Text = "A leading/trailing \"/\" or ending with \"*\" in the folder name could cause errors!" +
        "";
    // 
    // label3
    // 
    bucketLabel.AutoSize = true;
    bucketLabel.Location = new System.Drawing.Point(13, 97);
    bucketLabel.Name = "label3";
    bucketLabel.Size = new System.Drawing.Size(140, 16);
    bucketLabel.TabIndex = 53;
    bucketLabel.Text = "Target bucket/folder:";
    // 
    // label4
    // 
    bucketHintLabel.AutoSize = true;
    bucketHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
    bucketHintLabel.Location = new System.Drawing.Point(31, 153);
    bucketHintLabel.Name = "label4";
    bucketHintLabel.Size = new System.Drawing.Size(575, 16);
    bucketHintLabel.TabIndex = 52;
    bucketHintLabel.Text = "If a bucket does not exist, it will be automatically created as a private bucket " +
        "";
    // 
    // linkAdvanced
    // 
    helpLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
    helpLink.AutoSize = true;
    helpLink.Location = new System.Drawing.Point(574, 9);
    helpLink.Name = "linkAdvanced";
    helpLink.Size = new System.Drawing.Size(73, 16);
    helpLink.TabIndex = 17;
    helpLink.TabStop = true;
    helpLink.Text = "Properties";
    // 
    // checkBox1
    // 
    dismissCheckBox.AutoSize = true;
    dismissCheckBox.Location = new System.Drawing.Point(16, 499);
    dismissCheckBox.Name = "checkBox1";
    dismissCheckBox.Size = new System.Drawing.Size(78, 20);
    dismissCheckBox.TabIndex = 14;
    dismissCheckBox.Text = "Dismiss";
    dismissCheckBox.UseVisualStyleBackColor = true;
    // 
    // label5
    // 
    dismissHintLabel.AutoSize = true;
    dismissHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
    dismissHintLabel.Location = new System.Drawing.Point(13, 524);
    dismissHintLabel.Name = "label5";
    dismissHintLabel.Size = new System.Drawing.Size(519, 16);
    dismissHintLabel.TabIndex = 66;
    dismissHintLabel.Text = "After upload is done, even if one file failed, this wizard will be dismissed.";
    // 
    // Browse_btn
    // 
    browseButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
    browseButton.Image = s3browser_win32.Properties.Resources.Image18;
    browseButton.Location = new System.Drawing.Point(611, 213);
    browseButton.Margin = new System.Windows.Forms.Padding(4);
    browseButton.Name = "Browse_btn";
    browseButton.Size = new System.Drawing.Size(32, 27);
    browseButton.TabIndex = 2;
    browseButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
    browseButton.UseVisualStyleBackColor = true;
    // 
    // tabPage2
    // 
    encryptionTabPage.BackColor = System.Drawing.SystemColors.Control;
    encryptionTabPage.Controls.Add(passwordLabel);
    encryptionTabPage.Controls.Add(passwordNoteLabel);
    encryptionTabPage.Controls.Add(passwordTextBox);
    encryptionTabPage.Controls.Add(encryptCheckBox);
    encryptionTabPage.Location = new System.Drawing.Point(4, 25);
    encryptionTabPage.Name = "tabPage2";
    encryptionTabPage.Padding = new System.Windows.Forms.Padding(3);
    encryptionTabPage.Size = new System.Drawing.Size(616, 168);
    encryptionTabPage.TabIndex = 1;
    encryptionTabPage.Text = "Encryption";
    // 
    // label8
    // 
    passwordNoteLabel.AutoSize = true;
    passwordNoteLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
    passwordNoteLabel.Location = new System.Drawing.Point(18, 120);
    passwordNoteLabel.Name = "label8";
    passwordNoteLabel.Size = new System.Drawing.Size(292, 16);
    passwordNoteLabel.TabIndex = 53;
    passwordNoteLabel.Text = "* Password will never be saved. It won\'t be stored anywhere.";
    // 
    // textBox3
    // 
    passwordTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
    passwordTextBox.Location = new System.Drawing.Point(18, 86);
    passwordTextBox.Name = "textBox3";
    passwordTextBox.Size = new System.Drawing.Size(527, 22);
    passwordTextBox.TabIndex = 25;
    passwordTextBox.UseSystemPasswordChar = true;
    // 
    // label7
    // 
    passwordLabel.AutoSize = true;
    passwordLabel.Location = new System.Drawing.Point(15, 60);
    passwordLabel.Name = "label7";
    passwordLabel.Size = new System.Drawing.Size(136, 16);
    passwordLabel.TabIndex = 24;
    passwordLabel.Text = "Password* to be used:";
    // 
    // checkBoxEncrypt
    // 
    encryptCheckBox.AutoSize = true;
    encryptCheckBox.Location = new System.Drawing.Point(18, 20);
    encryptCheckBox.Name = "checkBoxEncrypt";
    encryptCheckBox.Size = new System.Drawing.Size(204, 20);
    encryptCheckBox.TabIndex = 14;
    encryptCheckBox.Text = "Encrypt content before upload";
    encryptCheckBox.UseVisualStyleBackColor = true;
    // 
    // tabPage1
    // 
    compressionTabPage.BackColor = System.Drawing.SystemColors.Control;
    compressionTabPage.Controls.Add(compressionValueLabel);
    compressionTabPage.Controls.Add(moreCompressionLabel);
    compressionTabPage.Controls.Add(lessCompressionLabel);
    compressionTabPage.Controls.Add(compressionLevelLabel);
    compressionTabPage.Controls.Add(compressionTrackBar);
    compressionTabPage.Controls.Add(compressCheckBox);
    compressionTabPage.Location = new System.Drawing.Point(4, 25);
    compressionTabPage.Name = "tabPage1";
    compressionTabPage.Padding = new System.Windows.Forms.Padding(3);
    compressionTabPage.Size = new System.Drawing.Size(616, 168);
    compressionTabPage.TabIndex = 0;
    compressionTabPage.Text = "Compression";
    // 
    // label10
    // 
    compressionValueLabel.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right);
    compressionValueLabel.AutoSize = true;
    compressionValueLabel.Location = new System.Drawing.Point(588, 93);
    compressionValueLabel.Name = "label10";
    compressionValueLabel.Size = new System.Drawing.Size(22, 16);
    compressionValueLabel.TabIndex = 28;
    compressionValueLabel.Text = "(6)";
    // 
    // label9
    // 
    moreCompressionLabel.AutoSize = true;
    moreCompressionLabel.Location = new System.Drawing.Point(495, 130);
    moreCompressionLabel.Name = "label9";
    moreCompressionLabel.Size = new System.Drawing.Size(115, 16);
    moreCompressionLabel.TabIndex = 27;
    moreCompressionLabel.Text = "More Compression";
    // 
    // label6
    // 
    lessCompressionLabel.AutoSize = true;
    lessCompressionLabel.Location = new System.Drawing.Point(15, 130);
    lessCompressionLabel.Name = "label6";
    lessCompressionLabel.Size = new System.Drawing.Size(76, 16);
    lessCompressionLabel.TabIndex = 26;
    lessCompressionLabel.Text = "Less Storage";
    // 
    // label2
    // 
    compressionLevelLabel.AutoSize = true;
    compressionLevelLabel.Location = new System.Drawing.Point(15, 60);
    compressionLevelLabel.Name = "label2";
    compressionLevelLabel.Size = new System.Drawing.Size(171, 16);
    compressionLevelLabel.TabIndex = 25;
    compressionLevelLabel.Text = "Select compression level:";
    // 
    // trackBar1
    // 
    compressionTrackBar.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
    compressionTrackBar.Location = new System.Drawing.Point(18, 82);
    compressionTrackBar.Maximum = 9;
    compressionTrackBar.Minimum = 1;
    compressionTrackBar.Name = "trackBar1";
    compressionTrackBar.Size = new System.Drawing.Size(555, 45);
    compressionTrackBar.TabIndex = 5;
    compressionTrackBar.TickStyle = System.Windows.Forms.TickStyle.Both;
    compressionTrackBar.Value = 6;
    // 
    // checkBoxZip
    // 
    compressCheckBox.AutoSize = true;
    compressCheckBox.Location = new System.Drawing.Point(18, 20);
    compressCheckBox.Name = "checkBoxZip";
    compressCheckBox.Size = new System.Drawing.Size(221, 20);
    compressCheckBox.TabIndex = 4;
    compressCheckBox.Text = "Compress content before upload";
    compressCheckBox.UseVisualStyleBackColor = true;
    // 
    // tabControl1
    // 
    optionsTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
    optionsTabControl.Controls.Add(compressionTabPage);
    optionsTabControl.Controls.Add(encryptionTabPage);
    optionsTabControl.Location = new System.Drawing.Point(19, 287);
    optionsTabControl.Name = "tabControl1";
    optionsTabControl.SelectedIndex = 0;
    optionsTabControl.Size = new System.Drawing.Size(624, 197);
    optionsTabControl.TabIndex = 3;
    // 
    // Dropdown_btn
    // 
    dropDownButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
    dropDownButton.Image = s3browser_win32.Properties.Resources.Image18;
    dropDownButton.Location = new System.Drawing.Point(611, 121);
    dropDownButton.Margin = new System.Windows.Forms.Padding(4);
    dropDownButton.Name = "Dropdown_btn";
    dropDownButton.Size = new System.Drawing.Size(32, 27);
    dropDownButton.TabIndex = 67;
    dropDownButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
    dropDownButton.UseVisualStyleBackColor = true;
    // 
    // ArchiveForm
    // 
    this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    this.ClientSize = new System.Drawing.Size(659, 607);
    this.Controls.Add(dropDownButton);
    this.Controls.Add(optionsTabControl);
    this.Controls.Add(browseButton);
    this.Controls.Add(dismissHintLabel);
    this.Controls.Add(dismissCheckBox);
    this.Controls.Add(helpLink);
    this.Controls.Add(bucketTextBox);
    this.Controls.Add(folderTextBox);
    this.Controls.Add(folderLabel);
    this.Controls.Add(folderWarningLabel);
    this.Controls.Add(bucketLabel);
    this.Controls.Add(bucketHintLabel);
    this.Controls.Add(separator);
    this.Controls.Add(okButton);
    this.Controls.Add(cancelButton);
    this.Controls.Add(titleLabel);
    this.Controls.Add(subtitleLabel);
    this.Controls.Add(wizardPictureBox);
    this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
    this.Margin = new System.Windows.Forms.Padding(4);
    this.Name = "UploadFilesForm";
    this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
    this.Text = "Upload Files";
    ((System.ComponentModel.ISupportInitialize)(wizardPictureBox)).EndInit();
    encryptionTabPage.ResumeLayout(false);
    encryptionTabPage.PerformLayout();
    compressionTabPage.ResumeLayout(false);
    compressionTabPage.PerformLayout();
    ((System.ComponentModel.ISupportInitialize)(compressionTrackBar)).EndInit();
    optionsTabControl.ResumeLayout(false);
    this.ResumeLayout(false);
    this.PerformLayout();

  }

  #endregion
  private static void newTaskHelp_click(object a, System.EventArgs e)
  {
    HelpLauncher.ShowHelpTopic(AppStrings.Message38);
  }
  private static void editTaskHelp_click(object a, System.EventArgs e)
  {
    HelpLauncher.ShowHelpTopic(AppStrings.Message39);
  }
  private void enabling_of_ok_button_changed(object a, System.EventArgs e)
  {
    controlOkButtonEnabling();
  }
  private void buckets_drop_down_click(object a, System.EventArgs e)
  {
    browseBucketAndFolder();
  }
  private void folder_browse_click(object a, System.EventArgs e)
  {
    browseBucketAndFolder();
  }
  private void zip_checkbox_value_changed(object a, System.EventArgs e)
  {
    setOtherControlsStates();
  }
  private void encrypt_checkbox_value_changed(object a, System.EventArgs e)
  {
    setOtherControlsStates();
  }
  private void zip_level_label_changed(object a, System.EventArgs e)
  {
    showCompressionLevel();
  }
  private void okBtn_clk(object a, System.EventArgs e)
   {
     // Setting DialogResult before Close lets the caller of ShowDialog tell Create/Save from
     // Dismiss.
     DialogResult = DialogResult.OK;
     Close();
   }
  private void cancelBtn_clk(object a, System.EventArgs e)
  {
    DialogResult = DialogResult.Cancel;
    Close();
  }

  private void zip_level_value_changed(object a, System.EventArgs e)
  {
    // Outside trial mode, or when the slider is already at 6, nothing happens.
    if (!LicenseActivator.IsTrial || compressionTrackBar.Value == 6) return;
    // A "Yes" answer opens the pricing help topic; either answer leads to the reset below.
    if (DialogResult.Yes == MessageBox.Show(s3browser_win32.Properties.Resources.Text51 + "\r\n\r\n" + s3browser_win32.Properties.Resources.Text44, AppStrings.DetailsText, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk))
      HelpLauncher.ShowHelpTopic(AppStrings.BuildLink("pricing"));
    // The slider is forced back to 6. That raises ValueChanged again: the label handler shows 6,
    // and this handler returns early because the value is now 6.
    compressionTrackBar.Value = 6;
  }
}
