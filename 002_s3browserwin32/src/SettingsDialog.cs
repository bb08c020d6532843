/// <summary>
/// A dialog that, once shown, loads a cache entry for the target name through a background task. It
/// copies the entry's two flags into the two checkboxes, and on OK either closes straight away or
/// uploads a new entry built from those checkboxes. Both tasks go through the base form's
/// Processor. Their completion handlers hop back to the UI thread with BeginInvoke before they
/// touch any control. Enablement cascades down the form: the extra option follows the first
/// checkbox, and the log-name box needs both checkboxes to be checked.
/// </summary>
public class SettingsDialog : BackgroundTaskForm {
    private string targetName;
    private CacheEntry currentSettings;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.PictureBox iconPictureBox;
    private System.Windows.Forms.Label descriptionLabel;
    private System.Windows.Forms.Label headerLabel;
    private System.Windows.Forms.CheckBox enabledCheckBox;
    private System.Windows.Forms.Label targetLabel;
    private System.Windows.Forms.Label enabledHintLabel;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Button cancelButton;
    private System.Windows.Forms.PictureBox progressPictureBox;
    private System.Windows.Forms.StatusStrip statusStrip;
    private System.Windows.Forms.ToolStripStatusLabel statusLabel;
    private HoverLinkLabel helpLinkLabel;
    private BorderedUserControl separatorPanel;
    private System.Windows.Forms.CheckBox extraOptionCheckBox;
    private FlatTextBox extraOptionHintTextBox;
    private System.Windows.Forms.TextBox nameTextBox;
    private System.Windows.Forms.Label nameLabel;
    private FlatTextBox nameHintTextBox;

    /// <summary>
    /// InitializeComponent must run first, because every later step reads or wires controls that it
    /// creates. Settings are not fetched here; OnShown starts the fetch once the form is on screen.
    /// </summary>
    public SettingsDialog(string name) : base(new System.Drawing.Size(565, 450)) {
        this.InitializeComponent();
        this.targetName = name;
        this.RestoreSizeAndPosition();
        this.InitGuiControls();
        this.BindToGuiEvents();
        this.Shown += this.OnShown;
    }

    private void LoadSettings(string name) {
        // The completion handler is attached before the task is handed to Processor, so a fast
        // completion still reaches OnSettingsLoaded.
        CacheDownloadTask task = new CacheDownloadTask(name);
        ((AsyncOperation)task).a += this.OnSettingsLoaded;
        this.Processor.h(task);
    }

    private void OnSettingsLoaded(AsyncOperation task) {
        if (this.InvokeRequired) {
            // Re-enters this same method on the UI thread with the same task, so the else branch
            // always runs where controls may be touched.
            this.BeginInvoke(new AsyncOperation.OperationHandler(this.OnSettingsLoaded), new object[] { task });
        } else {
            // Only state 7 applies the loaded entry. Every other state is reported in the status
            // label, and currentSettings then stays null.
            if (7 == task.State) {
                CacheDownloadTask downloadTask = (CacheDownloadTask)task;
                this.currentSettings = downloadTask.Entry;
                this.enabledCheckBox.Checked = downloadTask.Entry.gn_;
                this.extraOptionCheckBox.Checked = downloadTask.Entry.byn;
            } else {
                TransferErrorReporter.ShowTransferErrorInLabel(task, this.statusLabel);
            }
        }
    }

    private void SaveSettings(string name, CacheEntry settings) {
        // The entry's byn flag is passed both inside the entry and as a separate argument.
        CacheUploadTask task = new CacheUploadTask(name, settings, settings.byn);
        ((AsyncOperation)task).a += this.OnSettingsSaved;
        this.Processor.h(task);
    }

    private void OnSettingsSaved(AsyncOperation task) {
        if (this.InvokeRequired) {
            this.BeginInvoke(new AsyncOperation.OperationHandler(this.OnSettingsSaved), new object[] { task });
        } else {
            // On failure the dialog stays open with the error shown, so the user can press OK
            // again or cancel.
            if (7 != task.State) {
                TransferErrorReporter.ShowTransferErrorInLabel(task, this.statusLabel);
                return;
            }

            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }
    }

    protected override void BindToGuiEvents() {
        this.helpLinkLabel.Click += OnHelpLinkClicked;
        this.okButton.Click += this.OnOkClicked;
        this.cancelButton.Click += this.OnCancelClicked;
        this.extraOptionCheckBox.CheckedChanged += this.OnExtraOptionCheckedChanged;
        this.targetLabel.Click += this.OnTargetLabelClicked;
        this.nameTextBox.KeyUp += this.OnNameKeyUp;
        this.nameTextBox.TextChanged += this.OnNameTextChanged;
        this.enabledCheckBox.CheckedChanged += this.OnEnabledCheckedChanged;
    }

    protected override void InitGuiControls() {
        this.targetLabel.Text = this.targetName;
        this.nameTextBox.Text = AccountStore.SelectedProvider.qe;
        // Places the bold target label 2 px inside the right edge of the auto-sized checkbox.
        // Clicking the label toggles that checkbox (see OnTargetLabelClicked).
        this.targetLabel.Left = this.enabledCheckBox.Left + this.enabledCheckBox.Width - 2;
        // This text replaces the resource text that InitializeComponent loaded, because this
        // method runs afterwards.
        this.nameHintTextBox.Text  = "This tool compares local files to the files in storage and finds the missing and/or different files. ";
        this.nameHintTextBox.Text += "\r\nOriginal file has the HASH value either equal to HEX-string of its MD5 or MD5 of its multi-part upload. \r\nThe files that were uploaded as multi-part uploads will be considered identical to local files if HASH values are the same.";
        this.nameHintTextBox.Text += "\r\nFiles that have extra metadata will be considered missing and will be uploaded again.";
    }

    protected override void UpdateStatusBar(string text) {
        this.statusLabel.Text = text;
    }

    /// <summary>
    /// While busy (animate true), the progress image shows and OK, the first checkbox and the label
    /// are disabled. The cascade then disables the dependent options too. Cancel is left enabled.
    /// </summary>
    protected override void EnableGuiControlsAndShowAnimation(bool animate) {
        this.progressPictureBox.Visible = animate;
        this.okButton.Enabled = !animate;
        this.enabledCheckBox.Enabled = !animate;
        this.targetLabel.Enabled = !animate;
        this.UpdateEnabledOptions(!animate);
    }

    private void UpdateEnabledOptions(bool enabled) {
        // A control is enabled only if the caller allows it and the first checkbox is checked. For
        // example, (true, unchecked) gives false for everything below.
        enabled &= this.enabledCheckBox.Checked;
        this.enabledHintLabel.Enabled = enabled;
        this.UpdateExtraOptions(enabled);
        this.extraOptionCheckBox.Enabled = enabled;
        this.extraOptionHintTextBox.Enabled = enabled;
    }

    private void UpdateExtraOptions(bool enabled) {
        // A second AND with the extra checkbox, so the name controls need both checkboxes checked
        // and the caller's permission.
        enabled &= this.extraOptionCheckBox.Checked;
        this.nameHintTextBox.Enabled = enabled;
        this.nameLabel.Enabled = enabled;
        this.nameTextBox.Enabled = enabled;
    }

    private void HandleKey(System.Windows.Forms.Keys key) {
        if (System.Windows.Forms.Keys.Return == key) {
            // PerformClick raises Click only when the button is enabled, so Enter cannot bypass
            // UpdateOkButton.
            this.okButton.PerformClick();
        }
    }

    private void UpdateOkButton() {
        if (this.extraOptionCheckBox.Checked) {
            // An empty log name blocks OK only while the extra option is checked.
            this.okButton.Enabled = !string.IsNullOrEmpty(this.nameTextBox.Text);
        } else {
            this.okButton.Enabled = true;
        }
    }

    private void ApplySettings() {
        // The provider list is saved only when the name actually changed.
        if (AccountStore.SelectedProvider.qe != this.nameTextBox.Text) {
            AccountStore.SelectedProvider.qe = this.nameTextBox.Text;
            AccountStore.SaveCurrentProviders();
        }

        // The checkbox state maps inversely to the first argument: checked gives 0 and unchecked
        // gives 1. For example, both boxes checked gives CacheEntry(0, true).
        CacheEntry settings = new CacheEntry(this.enabledCheckBox.Checked ? 0 : 1, this.extraOptionCheckBox.Checked);
        bool nothingToSave = settings.go_ && this.currentSettings != null && this.currentSettings.gp_;
        // Closes with OK without uploading when the entry compares equal to the loaded one, or
        // when the new entry's go_ and the loaded entry's gp_ are both set.
        if (this.currentSettings == settings || nothingToSave) {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
            return;
        }

        this.SaveSettings(this.targetName, settings);
    }

    protected override void Dispose(bool disposing) {
        if (disposing && this.components != null) {
            this.components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// OK starts out disabled and the progress image hidden. Cancel carries DialogResult.Cancel.
    /// </summary>
    private void InitializeComponent() {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsDialog));
        this.iconPictureBox = new System.Windows.Forms.PictureBox();
        this.descriptionLabel = new System.Windows.Forms.Label();
        this.headerLabel = new System.Windows.Forms.Label();
        this.enabledCheckBox = new System.Windows.Forms.CheckBox();
        this.targetLabel = new System.Windows.Forms.Label();
        this.enabledHintLabel = new System.Windows.Forms.Label();
        this.okButton = new System.Windows.Forms.Button();
        this.cancelButton = new System.Windows.Forms.Button();
        this.progressPictureBox = new System.Windows.Forms.PictureBox();
        this.statusStrip = new System.Windows.Forms.StatusStrip();
        this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
        this.helpLinkLabel = new HoverLinkLabel();
        this.separatorPanel = new BorderedUserControl();
        this.extraOptionCheckBox = new System.Windows.Forms.CheckBox();
        this.extraOptionHintTextBox = new FlatTextBox();
        this.nameTextBox = new System.Windows.Forms.TextBox();
        this.nameLabel = new System.Windows.Forms.Label();
        this.nameHintTextBox = new FlatTextBox();
        ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.progressPictureBox)).BeginInit();
        this.statusStrip.SuspendLayout();
        this.SuspendLayout();
        this.iconPictureBox.Image = (System.Drawing.Image) s3browser_win32.Properties.Resources.ij;
        this.iconPictureBox.Location = new System.Drawing.Point(16, 15);
        this.iconPictureBox.Margin = new System.Windows.Forms.Padding(4);
        this.iconPictureBox.Name = "coolIconPictureBox";
        this.iconPictureBox.Size = new System.Drawing.Size(48, 48);
        this.iconPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.iconPictureBox.TabIndex = 0;
        this.iconPictureBox.TabStop = false;
        this.descriptionLabel.AutoSize = true;
        this.descriptionLabel.Location = new System.Drawing.Point(79, 47);
        this.descriptionLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.descriptionLabel.Name = "textLabel1";
        this.descriptionLabel.Size = new System.Drawing.Size(245, 16);
        this.descriptionLabel.TabIndex = 4;
        this.descriptionLabel.Text = "Compare local files to bucket items";
        this.headerLabel.AutoSize = true;
        this.headerLabel.Font = new System.Drawing.Font("Tahoma", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte) 204);
        this.headerLabel.Location = new System.Drawing.Point(79, 15);
        this.headerLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.headerLabel.Name = "headerLabel";
        this.headerLabel.Size = new System.Drawing.Size(193, 16);
        this.headerLabel.TabIndex = 14;
        this.headerLabel.Text = "Compare Local And Remote";
        this.enabledCheckBox.AutoSize = true;
        this.enabledCheckBox.Location = new System.Drawing.Point(16, 97);
        this.enabledCheckBox.Name = "textCheckBox1";
        this.enabledCheckBox.Size = new System.Drawing.Size(196, 20);
        this.enabledCheckBox.TabIndex = 15;
        this.enabledCheckBox.Text = "Check subfolders as well";
        this.enabledCheckBox.UseVisualStyleBackColor = true;
        this.targetLabel.AutoSize = true;
        this.targetLabel.Font = new System.Drawing.Font("Tahoma", 9.75f, System.Drawing.FontStyle.Bold);
        this.targetLabel.Location = new System.Drawing.Point(326, 98);
        this.targetLabel.Name = "textLabel2";
        this.targetLabel.Size = new System.Drawing.Size(207, 16);
        this.targetLabel.TabIndex = 16;
        this.targetLabel.Text = "Services compare Local and Remote";
        this.enabledHintLabel.AutoSize = true;
        this.enabledHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.enabledHintLabel.Location = new System.Drawing.Point(30, 121);
        this.enabledHintLabel.Name = "textLabel3";
        this.enabledHintLabel.Size = new System.Drawing.Size(386, 16);
        this.enabledHintLabel.TabIndex = 18;
        this.enabledHintLabel.Text = "When checked, subfolders will be recalculated after this window is closed.";
        this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        this.okButton.Enabled = false;
        this.okButton.Image = (System.Drawing.Image) s3browser_win32.Properties.Resources.gj;
        this.okButton.Location = new System.Drawing.Point(330, 350);
        this.okButton.Margin = new System.Windows.Forms.Padding(4);
        this.okButton.Name = "button3";
        this.okButton.Size = new System.Drawing.Size(100, 36);
        this.okButton.TabIndex = 25;
        this.okButton.Text = "OK";
        this.okButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.okButton.UseVisualStyleBackColor = true;
        this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.cancelButton.Image = (System.Drawing.Image) s3browser_win32.Properties.Resources.ao;
        this.cancelButton.Location = new System.Drawing.Point(438, 350);
        this.cancelButton.Margin = new System.Windows.Forms.Padding(4);
        this.cancelButton.Name = "button2";
        this.cancelButton.Size = new System.Drawing.Size(100, 36);
        this.cancelButton.TabIndex = 26;
        this.cancelButton.Text = "Cancel";
        this.cancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.cancelButton.UseVisualStyleBackColor = true;
        this.progressPictureBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        this.progressPictureBox.Image = (System.Drawing.Image) s3browser_win32.Properties.Resources.ik;
        this.progressPictureBox.Location = new System.Drawing.Point(298, 356);
        this.progressPictureBox.Name = "imagePictureBox23";
        this.progressPictureBox.Size = new System.Drawing.Size(25, 25);
        this.progressPictureBox.TabIndex = 38;
        this.progressPictureBox.TabStop = false;
        this.progressPictureBox.Visible = false;
        this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel
        });
        this.statusStrip.Location = new System.Drawing.Point(0, 390);
        this.statusStrip.Name = "statusStrip1";
        this.statusStrip.Size = new System.Drawing.Size(549, 22);
        this.statusStrip.TabIndex = 41;
        this.statusStrip.Text = "statusStrip1";
        this.statusLabel.Name = "toolStripStatusLabel1";
        this.statusLabel.Size = new System.Drawing.Size(534, 17);
        this.statusLabel.Spring = true;
        this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.helpLinkLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.helpLinkLabel.AutoSize = true;
        this.helpLinkLabel.Location = new System.Drawing.Point(465, 9);
        this.helpLinkLabel.Name = "linkLabel1";
        this.helpLinkLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.helpLinkLabel.Size = new System.Drawing.Size(73, 16);
        this.helpLinkLabel.TabIndex = 42;
        ((System.Windows.Forms.Label) this.helpLinkLabel).TabStop = true;
        this.helpLinkLabel.Text = "What\'s New?";
        this.separatorPanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.separatorPanel.Location = new System.Drawing.Point(16, 81);
        this.separatorPanel.Name = "vidaFinePanel31";
        this.separatorPanel.Size = new System.Drawing.Size(522, 2);
        this.separatorPanel.TabIndex = 44;
        this.separatorPanel.TabStop = false;
        this.extraOptionCheckBox.AutoSize = true;
        this.extraOptionCheckBox.Location = new System.Drawing.Point(16, 154);
        this.extraOptionCheckBox.Name = "checkBox1";
        this.extraOptionCheckBox.Size = new System.Drawing.Size(144, 20);
        this.extraOptionCheckBox.TabIndex = 45;
        this.extraOptionCheckBox.Text = "Find details of failure";
        this.extraOptionCheckBox.UseVisualStyleBackColor = true;
        this.extraOptionHintTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.extraOptionHintTextBox.BackColor = System.Drawing.SystemColors.Control;
        this.extraOptionHintTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.extraOptionHintTextBox.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.extraOptionHintTextBox.Location = new System.Drawing.Point(33, 178);
        this.extraOptionHintTextBox.Multiline = true;
        this.extraOptionHintTextBox.Name = "textBox1";
        this.extraOptionHintTextBox.ReadOnly = true;
        this.extraOptionHintTextBox.Size = new System.Drawing.Size(505, 39);
        this.extraOptionHintTextBox.TabIndex = 46;
        this.extraOptionHintTextBox.TabStop = false;
        this.extraOptionHintTextBox.Text = "This will provide additional details about failures, that can be retrieved from the service. Use only when you did not succeed with compare command before!";
        this.nameTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.nameTextBox.Location = new System.Drawing.Point(33, 253);
        this.nameTextBox.Name = "textBox2";
        this.nameTextBox.Size = new System.Drawing.Size(505, 22);
        this.nameTextBox.TabIndex = 49;
        this.nameLabel.AutoSize = true;
        this.nameLabel.ForeColor = System.Drawing.SystemColors.ControlText;
        this.nameLabel.Location = new System.Drawing.Point(13, 227);
        this.nameLabel.Name = "textLabel4";
        this.nameLabel.Size = new System.Drawing.Size(123, 16);
        this.nameLabel.TabIndex = 48;
        this.nameLabel.Text = "Name for log file:";
        this.nameHintTextBox.AcceptsReturn = true;
        this.nameHintTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.nameHintTextBox.BackColor = System.Drawing.SystemColors.Control;
        this.nameHintTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.nameHintTextBox.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.nameHintTextBox.Location = new System.Drawing.Point(33, 283);
        this.nameHintTextBox.Multiline = true;
        this.nameHintTextBox.Name = "textBox3";
        this.nameHintTextBox.ReadOnly = true;
        this.nameHintTextBox.Size = new System.Drawing.Size(505, 49);
        this.nameHintTextBox.TabIndex = 50;
        this.nameHintTextBox.TabStop = false;
        this.nameHintTextBox.Text = resources.GetString("textBox3.Text");
        this.AutoScaleDimensions = new System.Drawing.SizeF(8f, 16f);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(549, 412);
        this.Controls.Add((System.Windows.Forms.Control) this.nameHintTextBox);
        this.Controls.Add((System.Windows.Forms.Control) this.nameTextBox);
        this.Controls.Add((System.Windows.Forms.Control) this.nameLabel);
        this.Controls.Add((System.Windows.Forms.Control) this.extraOptionHintTextBox);
        this.Controls.Add((System.Windows.Forms.Control) this.extraOptionCheckBox);
        this.Controls.Add((System.Windows.Forms.Control) this.separatorPanel);
        this.Controls.Add((System.Windows.Forms.Control) this.helpLinkLabel);
        this.Controls.Add((System.Windows.Forms.Control) this.statusStrip);
        this.Controls.Add((System.Windows.Forms.Control) this.progressPictureBox);
        this.Controls.Add((System.Windows.Forms.Control) this.okButton);
        this.Controls.Add((System.Windows.Forms.Control) this.cancelButton);
        this.Controls.Add((System.Windows.Forms.Control) this.enabledHintLabel);
        this.Controls.Add((System.Windows.Forms.Control) this.targetLabel);
        this.Controls.Add((System.Windows.Forms.Control) this.enabledCheckBox);
        this.Controls.Add((System.Windows.Forms.Control) this.headerLabel);
        this.Controls.Add((System.Windows.Forms.Control) this.descriptionLabel);
        this.Controls.Add((System.Windows.Forms.Control) this.iconPictureBox);
        this.Font = new System.Drawing.Font("Tahoma", 9.75f);
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = "CompareForm";
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = "Compare Local And Remote";
        ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.progressPictureBox)).EndInit();
        this.statusStrip.ResumeLayout(false);
        this.statusStrip.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    private void OnShown(object sender, System.EventArgs e) {
        this.LoadSettings(this.targetName);
    }

    private static void OnHelpLinkClicked(object sender, System.EventArgs e) {
        HelpLauncher.ShowHelp(Endpoints.ApiStatusUrl);
    }

    private void OnEnabledCheckedChanged(object sender, System.EventArgs e) {
        // Passes true so that only the checkbox states decide the cascade.
        this.UpdateEnabledOptions(true);
    }

    private void OnExtraOptionCheckedChanged(object sender, System.EventArgs e) {
        this.UpdateExtraOptions(true);
        // The extra option changes whether an empty name blocks OK, so OK is re-evaluated as well.
        this.UpdateOkButton();
    }

    private void OnTargetLabelClicked(object sender, System.EventArgs e) {
        this.enabledCheckBox.Checked = !this.enabledCheckBox.Checked;
    }

    private void OnNameKeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
        this.HandleKey(e.KeyCode);
    }

    private void OnNameTextChanged(object sender, System.EventArgs e) {
        this.UpdateOkButton();
    }

    private void OnOkClicked(object sender, System.EventArgs e) {
        this.ApplySettings();
    }

    private void OnCancelClicked(object sender, System.EventArgs e) {
        // Sets the result explicitly before closing, on top of the button's own DialogResult.
        this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.Close();
    }
}
