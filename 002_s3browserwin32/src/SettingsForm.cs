/*
 * Dialog that edits one ArchiveRule, pairing a remote path and a local folder with an optional
 * compression level and encryption key. The constructor loads the controls through the Settings
 * setter before any event handler is attached. It then calls UpdateControlStates once by hand.
 * After that, checkbox, text and trackbar events keep dependent controls and the Save button in
 * step. Save and Cancel only set DialogResult and close, and the Settings getter builds a new rule
 * from the current control values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Form to edit local and remote folder pair settings
/// </summary>
public class SettingsForm : BaseForm
{
    private IContainer components;
    private System.Windows.Forms.PictureBox pictureBoxIcon;
    private System.Windows.Forms.Label labelDescription;
    private System.Windows.Forms.Label labelTitle;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.Button buttonSave;
    private BorderedUserControl separator;
    private System.Windows.Forms.TextBox textBoxRemotePath;
    private System.Windows.Forms.TextBox textBoxLocalFolder;
    private System.Windows.Forms.Label labelLocalFolder;
    private System.Windows.Forms.Label labelLocalFolderHint;
    private System.Windows.Forms.Label labelRemotePath;
    private System.Windows.Forms.Label labelRemotePathHint;
    private HoverLinkLabel linkHowTo;
    private System.Windows.Forms.CheckBox checkBoxEnabled;
    private System.Windows.Forms.Label labelEnabledHint;
    private System.Windows.Forms.Button buttonBrowseLocal;
    private System.Windows.Forms.TabPage tabPageEncryption;
    private System.Windows.Forms.CheckBox checkBoxEncrypt;
    private System.Windows.Forms.TabPage tabPageCompression;
    private System.Windows.Forms.CheckBox checkBoxCompress;
    private System.Windows.Forms.TabControl tabControlOptions;
    private System.Windows.Forms.Label labelCompressionLevel;
    private System.Windows.Forms.TrackBar trackBarLevel;
    private System.Windows.Forms.Label labelSlowest;
    private System.Windows.Forms.Label labelFastest;
    private System.Windows.Forms.Label labelKeyHint;
    private System.Windows.Forms.Label labelKey;
    private PasswordRevealTextBox textBoxKey;
    private System.Windows.Forms.Label labelLevelValue;
    private System.Windows.Forms.Button buttonBrowseRemote;

    /// <summary>
    /// Settings to create and edit local and remote folder pair
    /// </summary>
    public ArchiveRule Settings
    {
        // A fresh rule is built on each read, so edits to the returned object do not reach the
        // form. An unchecked box discards its control's value: with compression off and the slider
        // at 7, Level is None; with encryption off, Folder is null even if a key was typed.
        get
        {
            ArchiveRule a = new ArchiveRule();
            a.Pattern = this.textBoxRemotePath.Text;
            a.PathPattern = this.textBoxLocalFolder.Text;
            a.Level = (this.checkBoxCompress.Checked ? (Ionic.Zlib.CompressionLevel) this.trackBarLevel.Value : Ionic.Zlib.CompressionLevel.None);
            a.Folder = (this.checkBoxEncrypt.Checked ? this.textBoxKey.Text : null);
            a.Enabled = this.checkBoxEnabled.Checked;
            return a;
        }

        // Compression is ticked only when Level is above None, and only then is the slider moved,
        // so a rule with None leaves the slider where it was. A level outside the slider's 1..9
        // range makes TrackBar throw. A non-empty Folder ticks encryption and fills the key box.
        set
        {
            this.textBoxRemotePath.Text = value.Pattern;
            this.textBoxLocalFolder.Text = value.PathPattern;
            this.checkBoxCompress.Checked = value.Level > Ionic.Zlib.CompressionLevel.None;
            if (this.checkBoxCompress.Checked)
            {
                this.trackBarLevel.Value = (int) value.Level;
            }
            this.checkBoxEncrypt.Checked = !String.IsNullOrEmpty(value.Folder);
            if (this.checkBoxEncrypt.Checked)
            {
                this.textBoxKey.Text = value.Folder;
            }
            this.checkBoxEnabled.Checked = value.Enabled;
        }
    }

    /// <summary>
    /// Constructor for SettingsForm
    /// </summary>
    /// <param name="settings">Settings to create or edit local and remote folder pair</param>
    public SettingsForm(ArchiveRule settings) : base(new System.Drawing.Size(675, 645))
    {
        InitializeComponent();
        RestoreSizeAndPosition();
        // A null rule means create mode: an empty ArchiveRule is loaded and the title, texts,
        // icon, Save caption and help link switch to their create variants.
        if (settings != null)
        {
            this.Settings = settings;
            this.Text = StringTable.a(6434);
            this.labelTitle.Text = StringTable.a(6434);
            this.labelDescription.Text = StringTable.a(65491);
            this.pictureBoxIcon.Image = s3browser_win32.Properties.Resources.bu;
            this.buttonSave.Text = StringTable.a(57105);
            this.linkHowTo.Click += new EventHandler(OnHelpLinkEditClick);
        } else
        {
            this.Settings = new ArchiveRule();
            this.Text = StringTable.a(6588);
            this.labelTitle.Text = StringTable.a(6556);
            this.labelDescription.Text = StringTable.a(6608);
            this.pictureBoxIcon.Image = s3browser_win32.Properties.Resources.bt;
            this.buttonSave.Text = StringTable.a(63567);
            this.linkHowTo.Click += new EventHandler(OnHelpLinkNewClick);
        }

        // Handlers are attached only after loading, so the setter's slider and checkbox changes
        // skip the trial check; UpdateControlStates then syncs enabled states, Save and the level
        // label.
        AddEvents();
        UpdateControlStates();
    }

    private void AddEvents()
    {
        this.textBoxRemotePath.KeyPress += new KeyPressEventHandler(this.OnTextBoxKeyPress);
        this.buttonCancel.Click += new EventHandler(this.OnCancelClick);
        this.textBoxKey.KeyPress += new KeyPressEventHandler(this.OnTextBoxKeyPress);
        this.trackBarLevel.ValueChanged += new EventHandler(this.OnLevelChangedCheckLicense);
        this.checkBoxCompress.CheckedChanged += new EventHandler(this.OnCompressCheckedChanged);
        this.textBoxKey.TextChanged += new EventHandler(this.OnKeyTextChanged);
        this.textBoxLocalFolder.KeyPress += new KeyPressEventHandler(this.OnTextBoxKeyPress);
        this.buttonBrowseLocal.Click += new EventHandler(this.OnBrowseLocalClick);
        this.buttonBrowseRemote.Click += new EventHandler(this.OnBrowseRemoteClick);
        // Added after the trial check, so the label reads the value that remains after any reset.
        this.trackBarLevel.ValueChanged += new EventHandler(this.OnLevelValueChanged);
        this.buttonSave.Click += new EventHandler(this.OnSaveClick);
        this.checkBoxEncrypt.CheckedChanged += new EventHandler(this.OnEncryptCheckedChanged);
    }

    void InitializeComponent()
    {
        this.pictureBoxIcon = new System.Windows.Forms.PictureBox();
        this.labelDescription = new System.Windows.Forms.Label();
        this.labelTitle = new System.Windows.Forms.Label();
        this.buttonCancel = new System.Windows.Forms.Button();
        this.buttonSave = new System.Windows.Forms.Button();
        this.separator = new BorderedUserControl();
        this.textBoxRemotePath = new System.Windows.Forms.TextBox();
        this.textBoxLocalFolder = new System.Windows.Forms.TextBox();
        this.labelLocalFolder = new System.Windows.Forms.Label();
        this.labelLocalFolderHint = new System.Windows.Forms.Label();
        this.labelRemotePath = new System.Windows.Forms.Label();
        this.labelRemotePathHint = new System.Windows.Forms.Label();
        this.linkHowTo = new HoverLinkLabel();
        this.checkBoxEnabled = new System.Windows.Forms.CheckBox();
        this.labelEnabledHint = new System.Windows.Forms.Label();
        this.buttonBrowseLocal = new System.Windows.Forms.Button();
        this.tabPageEncryption = new System.Windows.Forms.TabPage();
        this.labelKeyHint = new System.Windows.Forms.Label();
        this.textBoxKey = new PasswordRevealTextBox();
        this.labelKey = new System.Windows.Forms.Label();
        this.checkBoxEncrypt = new System.Windows.Forms.CheckBox();
        this.tabPageCompression = new System.Windows.Forms.TabPage();
        this.labelLevelValue = new System.Windows.Forms.Label();
        this.labelFastest = new System.Windows.Forms.Label();
        this.labelSlowest = new System.Windows.Forms.Label();
        this.labelCompressionLevel = new System.Windows.Forms.Label();
        this.trackBarLevel = new System.Windows.Forms.TrackBar();
        this.checkBoxCompress = new System.Windows.Forms.CheckBox();
        this.tabControlOptions = new System.Windows.Forms.TabControl();
        this.buttonBrowseRemote = new System.Windows.Forms.Button();
        ((System.ComponentModel.ISupportInitialize) (this.pictureBoxIcon)).BeginInit();
        this.tabPageEncryption.SuspendLayout();
        this.tabPageCompression.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize) (this.trackBarLevel)).BeginInit();
        this.tabControlOptions.SuspendLayout();
        this.SuspendLayout();

        this.pictureBoxIcon.Location = new System.Drawing.Point(16, 15);
        this.pictureBoxIcon.Margin = new System.Windows.Forms.Padding(4);
        this.pictureBoxIcon.Name = "SvYsPvHUX";
        this.pictureBoxIcon.Size = new System.Drawing.Size(48, 48);
        this.pictureBoxIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.pictureBoxIcon.TabIndex = 0;
        this.pictureBoxIcon.TabStop = false;
        this.labelDescription.AutoSize = true;
        this.labelDescription.Location = new System.Drawing.Point(79, 47);
        this.labelDescription.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.labelDescription.Name = "mImmcg";
        this.labelDescription.Size = new System.Drawing.Size(163, 16);
        this.labelDescription.TabIndex = 4;
        this.labelDescription.Text = "Remote Path";
        this.labelTitle.AutoSize = true;
        this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this.labelTitle.Location = new System.Drawing.Point(79, 15);
        this.labelTitle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.labelTitle.Name = "pLeLknzlV";
        this.labelTitle.Size = new System.Drawing.Size(187, 16);
        this.labelTitle.TabIndex = 14;
        this.labelTitle.Text = "Remote Path & Local Folder";
        this.buttonCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
        this.buttonCancel.Image = s3browser_win32.Properties.Resources.ao;
        this.buttonCancel.Location = new System.Drawing.Point(548, 558);
        this.buttonCancel.Margin = new System.Windows.Forms.Padding(4);
        this.buttonCancel.Name = "Kqtqsy";
        this.buttonCancel.Size = new System.Drawing.Size(100, 36);
        this.buttonCancel.TabIndex = 16;
        this.buttonCancel.Text = "Cancel";
        this.buttonCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.buttonCancel.UseVisualStyleBackColor = true;
        this.buttonSave.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
        this.buttonSave.Image = s3browser_win32.Properties.Resources.gj;
        this.buttonSave.Location = new System.Drawing.Point(392, 558);
        this.buttonSave.Margin = new System.Windows.Forms.Padding(4);
        this.buttonSave.Name = "yxvVJgzGF";
        this.buttonSave.Size = new System.Drawing.Size(148, 36);
        this.buttonSave.TabIndex = 15;
        this.buttonSave.Text = "Save changes";
        this.buttonSave.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.buttonSave.UseVisualStyleBackColor = true;
        this.separator.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
        this.separator.Location = new System.Drawing.Point(16, 81);
        this.separator.Name = "Jpru";
        this.separator.Size = new System.Drawing.Size(630, 2);
        this.separator.TabIndex = 35;
        this.separator.TabStop = false;
        this.textBoxRemotePath.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
        this.textBoxRemotePath.Location = new System.Drawing.Point(34, 123);
        this.textBoxRemotePath.Name = "yPmaUk";
        this.textBoxRemotePath.Size = new System.Drawing.Size(562, 22);
        this.textBoxRemotePath.TabIndex = 0;
        this.textBoxLocalFolder.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
        this.textBoxLocalFolder.Location = new System.Drawing.Point(34, 215);
        this.textBoxLocalFolder.Name = "wcrinj";
        this.textBoxLocalFolder.Size = new System.Drawing.Size(562, 22);
        this.textBoxLocalFolder.TabIndex = 1;
        this.labelLocalFolder.AutoSize = true;
        this.labelLocalFolder.Location = new System.Drawing.Point(13, 189);
        this.labelLocalFolder.Name = "pOfihgI";
        this.labelLocalFolder.Size = new System.Drawing.Size(167, 16);
        this.labelLocalFolder.TabIndex = 55;
        this.labelLocalFolder.Text = "PC Folder (local-side):";
        this.labelLocalFolderHint.AutoSize = true;
        this.labelLocalFolderHint.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.labelLocalFolderHint.Location = new System.Drawing.Point(31, 245);
        this.labelLocalFolderHint.Name = "KLyfV";
        this.labelLocalFolderHint.Size = new System.Drawing.Size(623, 16);
        this.labelLocalFolderHint.TabIndex = 54;
        this.labelLocalFolderHint.Text = "Your current working PC folder name where your files are stored. For example: c:\\My Documents";
        this.labelRemotePath.AutoSize = true;
        this.labelRemotePath.Location = new System.Drawing.Point(13, 97);
        this.labelRemotePath.Name = "vKrlNN";
        this.labelRemotePath.Size = new System.Drawing.Size(140, 16);
        this.labelRemotePath.TabIndex = 53;
        this.labelRemotePath.Text = "Remote Path (mybox):";
        this.labelRemotePathHint.AutoSize = true;
        this.labelRemotePathHint.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.labelRemotePathHint.Location = new System.Drawing.Point(31, 153);
        this.labelRemotePathHint.Name = "oOMqQA";
        this.labelRemotePathHint.Size = new System.Drawing.Size(575, 16);
        this.labelRemotePathHint.TabIndex = 52;
        this.labelRemotePathHint.Text = "Your Amazon S3 folder name, example: reports/2012 (leave empty for the root folder)";
        this.linkHowTo.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
        this.linkHowTo.AutoSize = true;
        this.linkHowTo.Location = new System.Drawing.Point(574, 9);
        this.linkHowTo.Name = "fBvnUNmks";
        this.linkHowTo.Size = new System.Drawing.Size(73, 16);
        this.linkHowTo.TabIndex = 17;
        this.linkHowTo.TabStop = true;
        this.linkHowTo.Text = "How to sync";
        this.checkBoxEnabled.AutoSize = true;
        this.checkBoxEnabled.Location = new System.Drawing.Point(16, 499);
        this.checkBoxEnabled.Name = "HmbBkqJPP";
        this.checkBoxEnabled.Size = new System.Drawing.Size(78, 20);
        this.checkBoxEnabled.TabIndex = 14;
        this.checkBoxEnabled.Text = "Enabled";
        this.checkBoxEnabled.UseVisualStyleBackColor = true;
        this.labelEnabledHint.AutoSize = true;
        this.labelEnabledHint.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.labelEnabledHint.Location = new System.Drawing.Point(13, 524);
        this.labelEnabledHint.Name = "hQbBT";
        this.labelEnabledHint.Size = new System.Drawing.Size(519, 16);
        this.labelEnabledHint.TabIndex = 66;
        this.labelEnabledHint.Text = "During full synchronization please remove remote folder subitems that are missing in the locale folder";
        this.buttonBrowseLocal.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
        this.buttonBrowseLocal.Image = s3browser_win32.Properties.Resources.u;
        this.buttonBrowseLocal.Location = new System.Drawing.Point(611, 213);
        this.buttonBrowseLocal.Margin = new System.Windows.Forms.Padding(4);
        this.buttonBrowseLocal.Name = "sczrIJja";
        this.buttonBrowseLocal.Size = new System.Drawing.Size(32, 27);
        this.buttonBrowseLocal.TabIndex = 2;
        this.buttonBrowseLocal.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.buttonBrowseLocal.UseVisualStyleBackColor = true;
        this.tabPageEncryption.BackColor = System.Drawing.SystemColors.Control;
        this.tabPageEncryption.Controls.Add(this.labelKey);
        this.tabPageEncryption.Controls.Add(this.checkBoxEncrypt);
        this.tabPageEncryption.Controls.Add(this.labelKeyHint);
        this.tabPageEncryption.Controls.Add(this.textBoxKey);
        this.tabPageEncryption.Location = new System.Drawing.Point(4, 25);
        this.tabPageEncryption.Name = "Xgcuszzgq";
        this.tabPageEncryption.Padding = new System.Windows.Forms.Padding(3);
        this.tabPageEncryption.Size = new System.Drawing.Size(616, 168);
        this.tabPageEncryption.TabIndex = 1;
        this.tabPageEncryption.Text = "Encryption";
        this.labelKeyHint.AutoSize = true;
        this.labelKeyHint.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.labelKeyHint.Location = new System.Drawing.Point(18, 120);
        this.labelKeyHint.Name = StringTable.a(7997);
        this.labelKeyHint.Size = new System.Drawing.Size(292, 16);
        this.labelKeyHint.TabIndex = 53;
        this.labelKeyHint.Text = StringTable.a(8003);
        this.textBoxKey.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
        this.textBoxKey.Location = new System.Drawing.Point(18, 86);
        this.textBoxKey.Name = "sOrvwhcK";
        this.textBoxKey.Size = new System.Drawing.Size(527, 22);
        this.textBoxKey.TabIndex = 25;
        this.textBoxKey.UseSystemPasswordChar = true;
        this.labelKey.AutoSize = true;
        this.labelKey.Location = new System.Drawing.Point(15, 60);
        this.labelKey.Name = "lKhMIcOXT";
        this.labelKey.Size = new System.Drawing.Size(136, 16);
        this.labelKey.TabIndex = 24;
        this.labelKey.Text = "Your cipher word:";
        this.checkBoxEncrypt.AutoSize = true;
        this.checkBoxEncrypt.Location = new System.Drawing.Point(18, 20);
        this.checkBoxEncrypt.Name = "Snjzf";
        this.checkBoxEncrypt.Size = new System.Drawing.Size(204, 20);
        this.checkBoxEncrypt.TabIndex = 14;
        this.checkBoxEncrypt.Text = "Encrypt uploaded files with key";
        this.checkBoxEncrypt.UseVisualStyleBackColor = true;
        this.tabPageCompression.BackColor = System.Drawing.SystemColors.Control;
        this.tabPageCompression.Controls.Add(this.labelLevelValue);
        this.tabPageCompression.Controls.Add(this.labelFastest);
        this.tabPageCompression.Controls.Add(this.labelSlowest);
        this.tabPageCompression.Controls.Add(this.labelCompressionLevel);
        this.tabPageCompression.Controls.Add(this.trackBarLevel);
        this.tabPageCompression.Controls.Add(this.checkBoxCompress);
        this.tabPageCompression.Location = new System.Drawing.Point(4, 25);
        this.tabPageCompression.Name = StringTable.a(7808);
        this.tabPageCompression.Padding = new System.Windows.Forms.Padding(3);
        this.tabPageCompression.Size = new System.Drawing.Size(616, 168);
        this.tabPageCompression.TabIndex = 0;
        this.tabPageCompression.Text = StringTable.a(7824);
        this.labelLevelValue.Anchor = System.Windows.Forms.AnchorStyles.Right;
        this.labelLevelValue.AutoSize = true;
        this.labelLevelValue.Location = new System.Drawing.Point(588, 93);
        this.labelLevelValue.Name = "hQCYNbqb";
        this.labelLevelValue.Size = new System.Drawing.Size(22, 16);
        this.labelLevelValue.TabIndex = 28;
        this.labelLevelValue.Text = "90";
        this.labelFastest.AutoSize = true;
        this.labelFastest.Location = new System.Drawing.Point(495, 130);
        this.labelFastest.Name = "cEBdcJjl";
        this.labelFastest.Size = new System.Drawing.Size(115, 16);
        this.labelFastest.TabIndex = 27;
        this.labelFastest.Text = "(fastest & biggest)";
        this.labelSlowest.AutoSize = true;
        this.labelSlowest.Location = new System.Drawing.Point(15, 130);
        this.labelSlowest.Name = "ieiQUuVe";
        this.labelSlowest.Size = new System.Drawing.Size(76, 16);
        this.labelSlowest.TabIndex = 26;
        this.labelSlowest.Text = "(slowest)";
        this.labelCompressionLevel.AutoSize = true;
        this.labelCompressionLevel.Location = new System.Drawing.Point(15, 60);
        this.labelCompressionLevel.Name = "XBILffyHJ";
        this.labelCompressionLevel.Size = new System.Drawing.Size(171, 16);
        this.labelCompressionLevel.TabIndex = 25;
        this.labelCompressionLevel.Text = "Select compression level:";
        this.trackBarLevel.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
        this.trackBarLevel.Location = new System.Drawing.Point(18, 82);
        this.trackBarLevel.Maximum = 9;
        this.trackBarLevel.Minimum = 1;
        this.trackBarLevel.Name = "rtkJKx_m";
        this.trackBarLevel.Size = new System.Drawing.Size(555, 45);
        this.trackBarLevel.TabIndex = 5;
        this.trackBarLevel.TickStyle = System.Windows.Forms.TickStyle.Both;
        this.trackBarLevel.Value = 6;
        this.checkBoxCompress.AutoSize = true;
        this.checkBoxCompress.Location = new System.Drawing.Point(18, 20);
        this.checkBoxCompress.Name = "uiMNDHZFw";
        this.checkBoxCompress.Size = new System.Drawing.Size(221, 20);
        this.checkBoxCompress.TabIndex = 4;
        this.checkBoxCompress.Text = "Compress uploaded files with level";
        this.checkBoxCompress.UseVisualStyleBackColor = true;
        this.tabControlOptions.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
        this.tabControlOptions.Controls.Add(this.tabPageCompression);
        this.tabControlOptions.Controls.Add(this.tabPageEncryption);
        this.tabControlOptions.Location = new System.Drawing.Point(19, 287);
        this.tabControlOptions.Name = "wfGQpKK";
        this.tabControlOptions.SelectedIndex = 0;
        this.tabControlOptions.Size = new System.Drawing.Size(624, 197);
        this.tabControlOptions.TabIndex = 3;
        this.buttonBrowseRemote.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
        this.buttonBrowseRemote.Image = s3browser_win32.Properties.Resources.u;
        this.buttonBrowseRemote.Location = new System.Drawing.Point(611, 121);
        this.buttonBrowseRemote.Margin = new System.Windows.Forms.Padding(4);
        this.buttonBrowseRemote.Name = "yqxjLpL";
        this.buttonBrowseRemote.Size = new System.Drawing.Size(32, 27);
        this.buttonBrowseRemote.TabIndex = 67;
        this.buttonBrowseRemote.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.buttonBrowseRemote.UseVisualStyleBackColor = true;
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(659, 607);
        this.Controls.Add(this.buttonBrowseRemote);
        this.Controls.Add(this.tabControlOptions);
        this.Controls.Add(this.buttonBrowseLocal);
        this.Controls.Add(this.labelEnabledHint);
        this.Controls.Add(this.checkBoxEnabled);
        this.Controls.Add(this.linkHowTo);
        this.Controls.Add(this.textBoxRemotePath);
        this.Controls.Add(this.textBoxLocalFolder);
        this.Controls.Add(this.labelLocalFolder);
        this.Controls.Add(this.labelLocalFolderHint);
        this.Controls.Add(this.labelRemotePath);
        this.Controls.Add(this.labelRemotePathHint);
        this.Controls.Add(this.separator);
        this.Controls.Add(this.buttonSave);
        this.Controls.Add(this.buttonCancel);
        this.Controls.Add(this.labelTitle);
        this.Controls.Add(this.labelDescription);
        this.Controls.Add(this.pictureBoxIcon);
        this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = "Dkkux";
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = "Edit Remote Path & Local Folder";
        ((System.ComponentModel.ISupportInitialize) (this.pictureBoxIcon)).EndInit();
        this.tabPageEncryption.ResumeLayout(false);
        this.tabPageEncryption.PerformLayout();
        this.tabPageCompression.ResumeLayout(false);
        this.tabPageCompression.PerformLayout();
        ((System.ComponentModel.ISupportInitialize) (this.trackBarLevel)).EndInit();
        this.tabControlOptions.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    private static void OnHelpLinkNewClick(object sender, EventArgs e)
    {
        global::HelpLauncher.ShowHelp(global::Endpoints.ApiV1UrlNamed);
    }

    private static void OnHelpLinkEditClick(object sender, EventArgs e)
    {
        global::HelpLauncher.ShowHelp(global::Endpoints.ApiV2Url);
    }

    private void OnKeyTextChanged(object sender, EventArgs e)
    {
        this.UpdateSaveButton();
    }

    private void OnBrowseRemoteClick(object sender, EventArgs e)
    {
        // Both browse buttons open the same dialog, which can rewrite both path boxes.
        this.BrowseFolders();
    }

    private void OnBrowseLocalClick(object sender, EventArgs e)
    {
        this.BrowseFolders();
    }

    private void OnCompressCheckedChanged(object sender, EventArgs e)
    {
        this.UpdateControlStates();
    }

    private void OnEncryptCheckedChanged(object sender, EventArgs e)
    {
        this.UpdateControlStates();
    }

    private void OnLevelValueChanged(object sender, EventArgs e)
    {
        this.UpdateLevelLabel();
    }

    private void OnSaveClick(object sender, EventArgs e)
    {
        this.DialogResult = DialogResult.OK;
        this.Close();
    }

    private void OnCancelClick(object sender, EventArgs e)
    {
        this.DialogResult = DialogResult.Cancel;
        this.Close();
    }

    private void OnLevelChangedCheckLicense(object sender, EventArgs e)
    {
        // For trial users, any level other than 6 shows a Yes/No box, Yes opens an update page,
        // and the slider is forced back to 6. That reset raises ValueChanged again, but at 6 the
        // condition is false, so it does not recurse. Dragging to 9 ends with slider and label at
        // 6.
        if (LicenseActivator.IsTrial && this.trackBarLevel.Value != 6)
        {
            DialogResult result = MessageBox.Show(s3browser_win32.Properties.Resources.gc + StringTable.a(34746) + s3browser_win32.Properties.Resources.fv, Endpoints.ReportUrl, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
            if (result == DialogResult.Yes)
            {
                HelpLauncher.ShowHelp(Endpoints.ForUpdateUrl("gzip=6"));
            }
            this.trackBarLevel.Value = 6;
        }
    }

    /// <summary>
    /// Key hint label and the checkboxes themselves stay enabled; only the option controls follow
    /// their box.
    /// </summary>
    private void UpdateControlStates()
    {
        this.labelCompressionLevel.Enabled = this.checkBoxCompress.Checked;
        this.trackBarLevel.Enabled = this.checkBoxCompress.Checked;
        this.labelSlowest.Enabled = this.checkBoxCompress.Checked;
        this.labelFastest.Enabled = this.checkBoxCompress.Checked;
        this.labelLevelValue.Enabled = this.checkBoxCompress.Checked;
        this.labelKey.Enabled = this.checkBoxEncrypt.Checked;
        this.textBoxKey.Enabled = this.checkBoxEncrypt.Checked;
        this.UpdateSaveButton();
        this.UpdateLevelLabel();
    }

    private void UpdateSaveButton()
    {
        // At least one option must be on, and with encryption on a non-empty key also decides.
        // Both off gives disabled; compress and encrypt on with an empty key gives disabled;
        // encrypt on with key "x" gives enabled.
        this.buttonSave.Enabled = (this.checkBoxCompress.Checked || this.checkBoxEncrypt.Checked);
        if (this.checkBoxEncrypt.Checked)
        {
            this.buttonSave.Enabled = !String.IsNullOrEmpty(this.textBoxKey.Text);
        }
    }

    private void UpdateLevelLabel()
    {
        this.labelLevelValue.Text = this.trackBarLevel.Value.ToString();
    }

    private void OnTextBoxKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
    {
        // KeyPress fires before the character reaches the text, so UpdateSaveButton here sees the
        // old text; the key box's TextChanged handler covers the change. Character 13 is Enter,
        // and PerformClick does nothing while Save is disabled.
        char key = e.KeyChar;
        char ch = (char) 13;
        if (key == ch)
        {
            this.buttonSave.PerformClick();
        }
        this.UpdateSaveButton();
    }

    private void BrowseFolders()
    {
        NameValuePair pair = default(NameValuePair);
        ConnectionDialog dialog = new ConnectionDialog(new NameValuePair(this.textBoxRemotePath.Text, this.textBoxLocalFolder.Text.TrimEnd('*')), true);
        if (DialogResult.OK == dialog.ShowDialog())
        {
            pair = new NameValuePair(dialog.br_);
            this.textBoxRemotePath.Text = pair.Name;
            this.textBoxLocalFolder.Text = pair.Value + "/*";
        }
    }

    protected override void Dispose(bool disposing)
    {
        // The container is released only on explicit disposal; the base form then releases the
        // rest.
        if (disposing)
        {
            if (components != null)
            {
                this.components.Dispose();
            }
        }
        base.Dispose(disposing);
    }
}
