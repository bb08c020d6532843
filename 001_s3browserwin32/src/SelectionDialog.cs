/*
 * Edits a per-bucket setting made of an enabled flag, a target and a prefix, loading and saving it
 * through requests queued on TaskProcessor. When the form is shown, a LoadRequest is queued; its
 * completion fills the controls and keeps the loaded AccountSettings in currentSettings. On OK,
 * ApplyChanges builds new settings from the controls and closes at once if they compare equal with
 * ==. Otherwise it queues a PageRequest for invalid settings or an UploadRequest for valid ones.
 * Each completion handler re-posts itself to the UI thread and closes the dialog with OK, or
 * reports an error in the status bar and leaves it open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using s3browser_win32.Properties;

public class SelectionDialog : BaseTaskForm
{
    /// <summary>
    /// Set only by OnLoadCompleted, so it stays null until a load succeeds.
    /// </summary>
    private AccountSettings currentSettings;
    private string bucketName;
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.PictureBox pictureBox1;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.CheckBox chkEnabled;
    private System.Windows.Forms.Label lblBucketName;
    private System.Windows.Forms.Label lblDescription;
    private System.Windows.Forms.Label lblTargetHint;
    private System.Windows.Forms.Label lblTarget;
    private System.Windows.Forms.ComboBox cmbTarget;
    private System.Windows.Forms.Label lblPrefix;
    private System.Windows.Forms.Label lblPrefixHint;
    private System.Windows.Forms.TextBox txtPrefix;
    private System.Windows.Forms.Button cmdOk;
    private System.Windows.Forms.Button cmdCancel;
    private System.Windows.Forms.PictureBox imlLoader;
    private System.Windows.Forms.StatusStrip statusBar;
    private System.Windows.Forms.ToolStripStatusLabel lblStatus;
    private HoverLinkLabel lblHelp;
    private SunkenBorderControl lblSeparator;

    /// <summary>
    /// InitializeComponent must run first because the later calls use the controls, and bucketName
    /// must be stored before InitGuiControls reads the field.
    /// </summary>
    public SelectionDialog(string bucketName)
        : base(new Size(565, 436))
    {
        InitializeComponent();
        this.bucketName = bucketName;
        RestoreSizeAndPosition();

        BindToGuiEvents();
        InitGuiControls();
        // The current settings are loaded on Shown, once the window handle exists for the
        // callback's BeginInvoke.
        Shown += (sender, args) => StartLoad(this.bucketName);
    }

    private void StartLoad(string bucketName)
    {
        LoadRequest request = new LoadRequest(bucketName);
        request.Completed += OnLoadCompleted;
        TaskProcessor.Enqueue(request);
    }

    /// <summary>
    /// Completion may arrive on a worker thread, so the handler re-posts itself through BeginInvoke
    /// and does its work on the UI thread.
    /// </summary>
    private void OnLoadCompleted(AsyncOperation operation)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new AsyncOperation.OperationHandler(OnLoadCompleted), operation);
            return;
        }

        // Any state other than 7 shows the error in lblStatus and returns, leaving the controls
        // and currentSettings untouched.
        if (7 != operation.State)
        {
            ErrorReporter.ShowErrorReportWithStatus(operation, lblStatus);
            return;
        }

        LoadRequest request = (LoadRequest)operation;
        if (request.Settings.IsValid)
        {
            cmbTarget.Text = request.Settings.Label;
            txtPrefix.Text = request.Settings.Address;
        }

        // When the loaded settings are invalid, the defaults from InitGuiControls remain in the
        // text controls and the checkbox is cleared.
        chkEnabled.Checked = request.Settings.IsValid;
        this.currentSettings = request.Settings;
    }

    private void StartReset(string bucketName)
    {
        PageRequest request = new PageRequest(bucketName);
        request.Completed += OnResetCompleted;
        TaskProcessor.Enqueue(request);
    }

    private void OnResetCompleted(AsyncOperation operation)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new AsyncOperation.OperationHandler(OnResetCompleted), operation);
            return;
        }

        // Same pattern as the load handler; a failed request keeps the dialog open so the user can
        // retry or cancel.
        if (7 != operation.State)
        {
            ErrorReporter.ShowErrorReportWithStatus(operation, lblStatus);
            return;
        }

        // Unlike the upload path, a completed PageRequest closes the dialog without calling
        // AppController.RaiseChanged.
        DialogResult = DialogResult.OK;
        Close();
    }

    private void StartUpload(string bucketName, AccountSettings newSettings)
    {
        UploadRequest request = new UploadRequest(bucketName, newSettings);
        request.Completed += OnUploadCompleted;
        TaskProcessor.Enqueue(request);
    }

    private void OnUploadCompleted(AsyncOperation operation)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new AsyncOperation.OperationHandler(OnUploadCompleted), operation);
            return;
        }

        if (7 != operation.State)
        {
            ErrorReporter.ShowErrorReportWithStatus(operation, lblStatus);
            return;
        }

        // The cast relies on this handler being attached only to the UploadRequest created in
        // StartUpload.
        var uploadResult = operation as UploadRequest;
        if (uploadResult.IsSucceeded)
        {
            // Listeners are notified only when IsSucceeded is true, but the dialog closes with OK
            // either way.
            AppController.RaiseChanged();
        }
        DialogResult = DialogResult.OK;
        Close();
    }

    protected override void InitGuiControls()
    {
        cmbTarget.Items.AddRange(ApiContext.recentPaths.ToArray());

        cmbTarget.Text = bucketName;
        lblBucketName.Text = bucketName;
        // Places the bold bucket name 2 pixels into the checkbox's right edge so it reads as part
        // of the caption; clicking it toggles the checkbox.
        lblBucketName.Left = chkEnabled.Left + chkEnabled.Width - 2;
        // The prefix default comes from a string-table format with bucketName as argument {0}.
        txtPrefix.Text = string.Format(StringTable.a(59623), bucketName);
    }

    protected override void BindToGuiEvents()
    {
        lblHelp.Click += OnHelpClicked;
        // Pressing Enter in either input box calls cmdOk.PerformClick, so it takes the same path
        // as clicking OK.
        cmbTarget.KeyUp += (sender, e) => { HandleKey(e.KeyCode); };
        chkEnabled.CheckedChanged += OnEnabledCheckedChanged;
        lblBucketName.Click += OnBucketNameClicked;
        txtPrefix.KeyUp += (sender, e) => { HandleKey(e.KeyCode); };
        cmdOk.Click += OnOkClicked;
        cmdCancel.Click += OnCancelClicked;
    }

    protected override void UpdateStatusBar(string text)
    {
        lblStatus.Text = text;
    }

    protected override void EnableGuiControlsAndShowAnimation(bool animate)
    {
        imlLoader.Visible = animate;
        lblBucketName.Enabled = !animate;
        SetOptionsEnabled(!animate);
        chkEnabled.Enabled = !animate;
        cmdOk.Enabled = !animate;
    }

    private void SetOptionsEnabled(bool enabled)
    {
        // The checkbox gates the option controls. For example, with animate false, enabled starts
        // true, but an unchecked box still disables the target and prefix fields.
        enabled &= chkEnabled.Checked;
        lblPrefix.Enabled = enabled;
        cmbTarget.Enabled = enabled;
        lblTarget.Enabled = enabled;
        txtPrefix.Enabled = enabled;
    }

    private void HandleKey(Keys key)
    {
        if (Keys.Return == key)
        {
            cmdOk.PerformClick();
        }
    }

    private void ApplyChanges()
    {
        var newSettings = new AccountSettings(chkEnabled.Checked, cmbTarget.Text, txtPrefix.Text);
        // If the result is equal, the dialog closes with OK and no request is queued.
        if (currentSettings == newSettings)
        {
            DialogResult = DialogResult.OK;
            Close();
            return;
        }

        // Settings that are not valid, such as those with the checkbox cleared, go to StartReset
        // rather than being uploaded.
        if (!newSettings.IsValid)
        {
            StartReset(bucketName);
            return;
        }
        StartUpload(bucketName, newSettings);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Designer Generated Code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.pictureBox1 = new System.Windows.Forms.PictureBox();
        this.label4 = new System.Windows.Forms.Label();
        this.label7 = new System.Windows.Forms.Label();
        this.chkEnabled = new System.Windows.Forms.CheckBox();
        this.lblBucketName = new System.Windows.Forms.Label();
        this.lblDescription = new System.Windows.Forms.Label();
        this.lblTargetHint = new System.Windows.Forms.Label();
        this.lblTarget = new System.Windows.Forms.Label();
        this.cmbTarget = new System.Windows.Forms.ComboBox();
        this.lblPrefix = new System.Windows.Forms.Label();
        this.lblPrefixHint = new System.Windows.Forms.Label();
        this.txtPrefix = new System.Windows.Forms.TextBox();
        this.cmdOk = new System.Windows.Forms.Button();
        this.cmdCancel = new System.Windows.Forms.Button();
        this.imlLoader = new System.Windows.Forms.PictureBox();
        this.statusBar = new System.Windows.Forms.StatusStrip();
        this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
        this.lblHelp = new HoverLinkLabel();
        this.lblSeparator = new SunkenBorderControl();
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.imlLoader)).BeginInit();
        this.statusBar.SuspendLayout();
        this.SuspendLayout();
        this.pictureBox1.Image = global::s3browser_win32.Properties.Resources.Image126;
        this.pictureBox1.Location = new System.Drawing.Point(16, 15);
        this.pictureBox1.Margin = new System.Windows.Forms.Padding(4);
        this.pictureBox1.Name = StringTable.a(54548);
        this.pictureBox1.Size = new System.Drawing.Size(48, 48);
        this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.pictureBox1.TabIndex = 0;
        this.pictureBox1.TabStop = false;
        this.label4.AutoSize = true;
        this.label4.Location = new System.Drawing.Point(79, 47);
        this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.label4.Name = StringTable.a(54269);
        this.label4.Size = new System.Drawing.Size(309, 16);
        this.label4.TabIndex = 4;
        this.label4.Text = StringTable.a(60036);
        this.label7.AutoSize = true;
        this.label7.Font = new System.Drawing.Font(StringTable.a(43007), 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this.label7.Location = new System.Drawing.Point(79, 15);
        this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.label7.Name = StringTable.a(53944);
        this.label7.Size = new System.Drawing.Size(175, 16);
        this.label7.TabIndex = 14;
        this.label7.Text = StringTable.a(60258);
        this.chkEnabled.AutoSize = true;
        this.chkEnabled.Location = new System.Drawing.Point(16, 97);
        this.chkEnabled.Name = StringTable.a(60314);
        this.chkEnabled.Size = new System.Drawing.Size(179, 20);
        this.chkEnabled.TabIndex = 15;
        this.chkEnabled.Text = StringTable.a(60349);
        this.chkEnabled.UseVisualStyleBackColor = true;
        this.lblBucketName.AutoSize = true;
        this.lblBucketName.Font = new System.Drawing.Font(StringTable.a(43007), 9.75F, System.Drawing.FontStyle.Bold);
        this.lblBucketName.Location = new System.Drawing.Point(201, 98);
        this.lblBucketName.Name = StringTable.a(64580);
        this.lblBucketName.Size = new System.Drawing.Size(207, 16);
        this.lblBucketName.TabIndex = 16;
        this.lblBucketName.Text = StringTable.a(62200);
        this.lblDescription.AutoSize = true;
        this.lblDescription.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.lblDescription.Location = new System.Drawing.Point(30, 121);
        this.lblDescription.Name = StringTable.a(55730);
        this.lblDescription.Size = new System.Drawing.Size(462, 16);
        this.lblDescription.TabIndex = 18;
        this.lblDescription.Text = StringTable.a(60375);
        this.lblTargetHint.AutoSize = true;
        this.lblTargetHint.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.lblTargetHint.Location = new System.Drawing.Point(30, 210);
        this.lblTargetHint.Name = StringTable.a(42850);
        this.lblTargetHint.Size = new System.Drawing.Size(498, 16);
        this.lblTargetHint.TabIndex = 19;
        this.lblTargetHint.Text = StringTable.a(59625);
        this.lblTarget.AutoSize = true;
        this.lblTarget.Location = new System.Drawing.Point(13, 154);
        this.lblTarget.Name = StringTable.a(60237);
        this.lblTarget.Size = new System.Drawing.Size(95, 16);
        this.lblTarget.TabIndex = 20;
        this.lblTarget.Text = StringTable.a(60285);
        this.cmbTarget.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
        this.cmbTarget.FormattingEnabled = true;
        this.cmbTarget.Location = new System.Drawing.Point(33, 180);
        this.cmbTarget.Name = StringTable.a(60113);
        this.cmbTarget.Size = new System.Drawing.Size(505, 24);
        this.cmbTarget.TabIndex = 21;
        this.lblPrefix.AutoSize = true;
        this.lblPrefix.Location = new System.Drawing.Point(13, 244);
        this.lblPrefix.Name = StringTable.a(60096);
        this.lblPrefix.Size = new System.Drawing.Size(87, 16);
        this.lblPrefix.TabIndex = 23;
        this.lblPrefix.Text = StringTable.a(60055);
        this.lblPrefixHint.AutoSize = true;
        this.lblPrefixHint.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.lblPrefixHint.Location = new System.Drawing.Point(30, 300);
        this.lblPrefixHint.Name = StringTable.a(63008);
        this.lblPrefixHint.Size = new System.Drawing.Size(445, 16);
        this.lblPrefixHint.TabIndex = 22;
        this.lblPrefixHint.Text = StringTable.a(59931);
        this.txtPrefix.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
        this.txtPrefix.Location = new System.Drawing.Point(33, 270);
        this.txtPrefix.Name = StringTable.a(59978);
        this.txtPrefix.Size = new System.Drawing.Size(505, 22);
        this.txtPrefix.TabIndex = 24;
        this.cmdOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.cmdOk.Enabled = false;
        this.cmdOk.Image = global::s3browser_win32.Properties.Resources.Image138;
        this.cmdOk.Location = new System.Drawing.Point(330, 335);
        this.cmdOk.Margin = new System.Windows.Forms.Padding(4);
        this.cmdOk.Name = StringTable.a(49564);
        this.cmdOk.Size = new System.Drawing.Size(100, 36);
        this.cmdOk.TabIndex = 25;
        this.cmdOk.Text = StringTable.a(49540);
        this.cmdOk.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.cmdOk.UseVisualStyleBackColor = true;
        this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.cmdCancel.Image = global::s3browser_win32.Properties.Resources.Image29;
        this.cmdCancel.Location = new System.Drawing.Point(438, 335);
        this.cmdCancel.Margin = new System.Windows.Forms.Padding(4);
        this.cmdCancel.Name = StringTable.a(54121);
        this.cmdCancel.Size = new System.Drawing.Size(100, 36);
        this.cmdCancel.TabIndex = 26;
        this.cmdCancel.Text = StringTable.a(54572);
        this.cmdCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.cmdCancel.UseVisualStyleBackColor = true;
        this.imlLoader.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.imlLoader.Image = global::s3browser_win32.Properties.Resources.Image189;
        this.imlLoader.Location = new System.Drawing.Point(298, 341);
        this.imlLoader.Name = StringTable.a(54564);
        this.imlLoader.Size = new System.Drawing.Size(25, 25);
        this.imlLoader.TabIndex = 38;
        this.imlLoader.TabStop = false;
        this.imlLoader.Visible = false;
        this.statusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblStatus});
        this.statusBar.Location = new System.Drawing.Point(0, 375);
        this.statusBar.Name = StringTable.a(54222);
        this.statusBar.Size = new System.Drawing.Size(549, 22);
        this.statusBar.TabIndex = 41;
        this.statusBar.Text = StringTable.a(54222);
        this.lblStatus.Name = StringTable.a(53890);
        this.lblStatus.Size = new System.Drawing.Size(534, 17);
        this.lblStatus.Spring = true;
        this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.lblHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.lblHelp.AutoSize = true;
        this.lblHelp.Location = new System.Drawing.Point(465, 9);
        this.lblHelp.Name = StringTable.a(54206);
        this.lblHelp.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.lblHelp.Size = new System.Drawing.Size(73, 16);
        this.lblHelp.TabIndex = 42;
        this.lblHelp.TabStop = true;
        this.lblHelp.Text = StringTable.a(54552);
        this.lblSeparator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
        this.lblSeparator.Location = new System.Drawing.Point(16, 81);
        this.lblSeparator.Name = StringTable.a(53958);
        this.lblSeparator.Size = new System.Drawing.Size(522, 2);
        this.lblSeparator.TabIndex = 44;
        this.lblSeparator.TabStop = false;
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(549, 397);
        this.Controls.Add(this.lblSeparator);
        this.Controls.Add(this.lblHelp);
        this.Controls.Add(this.statusBar);
        this.Controls.Add(this.imlLoader);
        this.Controls.Add(this.cmdOk);
        this.Controls.Add(this.cmdCancel);
        this.Controls.Add(this.txtPrefix);
        this.Controls.Add(this.lblPrefix);
        this.Controls.Add(this.lblPrefixHint);
        this.Controls.Add(this.cmbTarget);
        this.Controls.Add(this.lblTarget);
        this.Controls.Add(this.lblTargetHint);
        this.Controls.Add(this.lblDescription);
        this.Controls.Add(this.lblBucketName);
        this.Controls.Add(this.chkEnabled);
        this.Controls.Add(this.label7);
        this.Controls.Add(this.label4);
        this.Controls.Add(this.pictureBox1);
        this.Font = new System.Drawing.Font(StringTable.a(43007), 9.75F);
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = StringTable.a(60005);
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = StringTable.a(60258);
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.imlLoader)).EndInit();
        this.statusBar.ResumeLayout(false);
        this.statusBar.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion

    private static void OnHelpClicked(object sender, EventArgs e)
    {
        HelpLauncher.ShowHelpTopic(AppStrings.Message14);
    }

    private void OnEnabledCheckedChanged(object sender, EventArgs e)
    {
        // Passing true lets the checkbox state alone decide whether the option controls are
        // enabled.
        SetOptionsEnabled(true);
    }

    private void OnBucketNameClicked(object sender, EventArgs e)
    {
        chkEnabled.Checked = !chkEnabled.Checked;
    }

    private void OnOkClicked(object sender, EventArgs e)
    {
        ApplyChanges();
    }

    private void OnCancelClicked(object sender, EventArgs e)
    {
        // Cancel closes the dialog without queuing any request.
        DialogResult = DialogResult.Cancel;
        Close();
    }
}
