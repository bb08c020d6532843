/*
 * Dialog that activates the product. It shows the device identifier, accepts a 24-character key,
 * and runs registration through LicenseActivator on TaskProcessor; once the product is licensed,
 * it offers a license request instead. Each start method enqueues an operation, attaches a
 * completion handler and shows progress text. The handler moves back to the UI thread, sends
 * failures to ErrorReporter, and on success shows a message and closes with DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

public class ActivationForm : BaseTaskForm
{
    /// <summary>
    /// Loaded once, when the type is first used, and shared by every instance.
    /// </summary>
    private static readonly string ProgressText = StringTable.Get(50337);
    private static readonly string RequestCompletedText = StringTable.Get(50422);
    private static readonly string RegisteredText = StringTable.Get(50951);

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.PictureBox logoPictureBox;
    private System.Windows.Forms.Label descriptionLabel;
    private HoverLinkLabel helpLinkLabel;
    private System.Windows.Forms.Label titleLabel;
    private System.Windows.Forms.Button registerButton;
    private System.Windows.Forms.Button cancelButton;
    private System.Windows.Forms.TextBox keyTextBox;
    public System.Windows.Forms.Label KeyLabel;
    private System.Windows.Forms.TextBox deviceIdTextBox;
    public System.Windows.Forms.Label IdentifierLabel;
    private SunkenBorderControl separator;
    private System.Windows.Forms.StatusStrip statusStrip;
    private System.Windows.Forms.ToolStripStatusLabel statusLabel;
    private System.Windows.Forms.PictureBox progressPictureBox;
    public System.Windows.Forms.Label SuccessLabel;
    private HoverLinkLabel licenseRequestLinkLabel;

    /// <summary>
    /// InitializeComponent must run first because the later calls use its controls;
    /// UpdateLicensedState runs last because it rearranges controls the earlier steps set up.
    /// </summary>
    public ActivationForm() : base(new Size(615, 285))
    {
        InitializeComponent();
        RestoreSizeAndPosition();
        InitGuiControls();
        BindToGuiEvents();
        UpdateLicensedState();
    }

    private void StartRegistration(string apiKey)
    {
        // The handler is attached before enqueuing, so it is in place whenever the operation
        // completes.
        LicenseActivator operation = new LicenseActivator(1, apiKey);
        operation.Completed += OnRegistrationCompleted;
        TaskProcessor.Enqueue(operation);
        UpdateStatusBar(ProgressText);
    }

    /// <summary>
    /// Completion can arrive off the UI thread, so the method re-posts itself with BeginInvoke and
    /// returns; the second call does the work. A State other than 7 goes to the error report;
    /// otherwise SaveAndVerify returns a code, where 0 closes with OK.
    /// </summary>
    private void OnRegistrationCompleted(AsyncOperation e)
    {
        DialogResult dialogResult;
        bool isHelpStatus;
        bool isApikey;
        if (this.InvokeRequired)
        {
            BeginInvoke(new AsyncOperation.OperationHandler(OnRegistrationCompleted), new object[] { e });
            return;
        }
        if (e.State != 7)
        {
            this.ShowOperationError(e);
            return;
        }

        int result = ((LicenseActivator)e).SaveAndVerify();
        if (result == 0)
        {
            UpdateStatusBar(RegisteredText);
            MessageBox.Show(RegisteredText, AppStrings.DetailsText,
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            DialogResult = DialogResult.OK;
            Close();
            return;
        }

        String message;
        message = GetStatusMessage(result);
        UpdateStatusBar(message);

        // Only codes 4 and 7 get Yes/No buttons, and Yes opens the matching help topic; for
        // example, code 7 opens Message51. Every other code gets a plain OK box with no follow-up.
        isHelpStatus = 4 == result;
        isApikey = 7 == result;
        dialogResult = MessageBox.Show(message, AppStrings.DetailsText,
                        isHelpStatus || isApikey ? MessageBoxButtons.YesNo : MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation);

        if (DialogResult.Yes == dialogResult && isHelpStatus)
            HelpLauncher.ShowHelpTopic(AppStrings.Message50);
        if (DialogResult.Yes == dialogResult && isApikey)
            HelpLauncher.ShowHelpTopic(AppStrings.Message51);
    }

    private void StartLicenseRequest()
    {
        // Mode 2 with no key; reached only through the link that UpdateLicensedState binds.
        LicenseActivator operation = new LicenseActivator(2, null);
        operation.Completed += OnLicenseRequestCompleted;
        TaskProcessor.Enqueue(operation);
        UpdateStatusBar(ProgressText);
    }

    /// <summary>
    /// Uses the same thread hand-off and State check as OnRegistrationCompleted, but success needs
    /// no verification step.
    /// </summary>
    private void OnLicenseRequestCompleted(AsyncOperation e)
    {
        if (this.InvokeRequired)
        {
            BeginInvoke(new AsyncOperation.OperationHandler(OnLicenseRequestCompleted), new object[] { e });
            return;
        }
        if (e.State != 7)
        {
            this.ShowOperationError(e);
            return;
        }
        UpdateStatusBar(RequestCompletedText);
        MessageBox.Show(RequestCompletedText, AppStrings.DetailsText,
                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        this.DialogResult = DialogResult.OK;
        this.Close();
    }

    protected override void InitGuiControls()
    {
        this.deviceIdTextBox.Text = LicenseActivator.DeviceId;
    }

    /// <summary>
    /// The license request link is not bound here, because it applies only to a licensed product.
    /// </summary>
    protected override void BindToGuiEvents()
    {
        this.helpLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(OnHelpLinkClicked);
        this.keyTextBox.TextChanged += new System.EventHandler(this.OnKeyTextChanged);
        this.keyTextBox.KeyPress += new KeyPressEventHandler(this.OnKeyPress);
        this.registerButton.Click += new System.EventHandler(this.OnRegisterClick);
        this.cancelButton.Click += new System.EventHandler(this.OnCancelClick);
    }

    /// <summary>
    /// Does nothing for an unlicensed product. Otherwise the success label takes the key label's
    /// place and the request link sits 2 pixels to its right: with designer sizes, 16 + 255 + 2 =
    /// 273. The progress image goes 10 pixels left of cancel (493 - 25 - 10 = 458), into the space
    /// left by the hidden register button.
    /// </summary>
    private void UpdateLicensedState()
    {
        if (!LicenseActivator.IsLicensed)
            return;
        this.SuccessLabel.Left = KeyLabel.Left;
        this.SuccessLabel.Top = KeyLabel.Top;
        this.SuccessLabel.Visible = true;
        this.licenseRequestLinkLabel.Top = this.SuccessLabel.Top;
        this.licenseRequestLinkLabel.Visible = true;
        this.licenseRequestLinkLabel.Left = this.SuccessLabel.Left + this.SuccessLabel.Width + 2;
        this.licenseRequestLinkLabel.Click += new System.EventHandler(this.OnLicenseRequestClick);
        helpLinkLabel.Visible = false;
        registerButton.Visible = false;
        cancelButton.Text = StringTable.Get(55129);
        cancelButton.Image = s3browser_win32.Properties.Resources.Image138;
        KeyLabel.Visible = false;
        keyTextBox.Visible = false;
        this.progressPictureBox.Left = cancelButton.Left - this.progressPictureBox.Width - 10;
    }

    /// <summary>
    /// Codes without a case, such as 5, fall to the default text. Code 6 fills a format string with
    /// the product name and folder; code 7 puts the product name between two fixed pieces.
    /// </summary>
    private static String GetStatusMessage(int status)
    {
        switch (status)
        {
            case 1: return StringTable.Get(49178);
            case 2: return StringTable.Get(49196);
            case 3: return StringTable.Get(49249);
            case 4: return StringTable.Get(49340);
            case 6: return string.Format(StringTable.Get(49988), AppStrings.ProductName, AppStrings.ProductFolder);
            case 8: return StringTable.Get(49927);
            case 7: return StringTable.Get(50131) + AppStrings.ProductName + StringTable.Get(49681);
            default: return StringTable.Get(49814);
        }
    }

    private void ShowOperationError(AsyncOperation e)
    {
        // Names the product, the running executable's file name and the product folder.
        string details = String.Format(StringTable.Get(49839), AppStrings.ProductName, Path.GetFileName(Application.ExecutablePath), AppStrings.ProductFolder);
        ErrorReporter.ShowErrorReportDetailed(e, null, details);
    }

    protected override void UpdateStatusBar(string text)
    {
        this.statusLabel.Text = text;
    }

    /// <summary>
    /// When animate is true, the progress image shows and the inputs are disabled; when it is
    /// false, they are restored. Cancel stays enabled either way.
    /// </summary>
    protected override void EnableGuiControlsAndShowAnimation(bool animate)
    {
        this.progressPictureBox.Visible = animate;
        this.deviceIdTextBox.Enabled = !animate;
        this.keyTextBox.Enabled = !animate;
        this.registerButton.Enabled = !animate;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.logoPictureBox = new System.Windows.Forms.PictureBox();
        this.descriptionLabel = new System.Windows.Forms.Label();
        this.helpLinkLabel = new HoverLinkLabel();
        this.titleLabel = new System.Windows.Forms.Label();
        this.registerButton = new System.Windows.Forms.Button();
        this.cancelButton = new System.Windows.Forms.Button();
        this.keyTextBox = new System.Windows.Forms.TextBox();
        this.KeyLabel = new System.Windows.Forms.Label();
        this.deviceIdTextBox = new System.Windows.Forms.TextBox();
        this.IdentifierLabel = new System.Windows.Forms.Label();
        this.separator = new SunkenBorderControl();
        this.statusStrip = new System.Windows.Forms.StatusStrip();
        this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
        this.progressPictureBox = new System.Windows.Forms.PictureBox();
        this.SuccessLabel = new System.Windows.Forms.Label();
        this.licenseRequestLinkLabel = new HoverLinkLabel();
        ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
        this.statusStrip.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.progressPictureBox)).BeginInit();
        this.SuspendLayout();
        // 
        // logoPictureBox
        // 
        this.logoPictureBox.Image = ((System.Drawing.Image)(s3browser_win32.Properties.Resources.Image5));
        this.logoPictureBox.Location = new System.Drawing.Point(16, 15);
        this.logoPictureBox.Margin = new System.Windows.Forms.Padding(4);
        this.logoPictureBox.Name = StringTable.Get(54548);
        this.logoPictureBox.Size = new System.Drawing.Size(48, 48);
        this.logoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.logoPictureBox.TabIndex = 0;
        this.logoPictureBox.TabStop = false;
        // 
        // descriptionLabel
        // 
        this.descriptionLabel.AutoSize = true;
        this.descriptionLabel.Location = new System.Drawing.Point(79, 47);
        this.descriptionLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.descriptionLabel.Name = StringTable.Get(54269);
        this.descriptionLabel.Size = new System.Drawing.Size(514, 16);
        this.descriptionLabel.TabIndex = 4;
        this.descriptionLabel.Text = StringTable.Get(50510);
        // 
        // helpLinkLabel
        // 
        this.helpLinkLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.helpLinkLabel.AutoSize = true;
        this.helpLinkLabel.Location = new System.Drawing.Point(12, 209);
        this.helpLinkLabel.Name = StringTable.Get(49474);
        this.helpLinkLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.helpLinkLabel.Size = new System.Drawing.Size(202, 16);
        this.helpLinkLabel.TabIndex = 12;
        ((System.Windows.Forms.Label)(this.helpLinkLabel)).TabStop = true;
        this.helpLinkLabel.Text = StringTable.Get(50477);
        // 
        // titleLabel
        // 
        this.titleLabel.AutoSize = true;
        this.titleLabel.Font = new System.Drawing.Font(StringTable.Get(43007), 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this.titleLabel.Location = new System.Drawing.Point(79, 15);
        this.titleLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.titleLabel.Name = StringTable.Get(53944);
        this.titleLabel.Size = new System.Drawing.Size(161, 16);
        this.titleLabel.TabIndex = 14;
        this.titleLabel.Text = StringTable.Get(50484);
        // 
        // registerButton
        // 
        this.registerButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.registerButton.Enabled = false;
        this.registerButton.Image = ((System.Drawing.Image)(s3browser_win32.Properties.Resources.Image138));
        this.registerButton.Location = new System.Drawing.Point(385, 189);
        this.registerButton.Margin = new System.Windows.Forms.Padding(4);
        this.registerButton.Name = StringTable.Get(50180);
        this.registerButton.Size = new System.Drawing.Size(100, 36);
        this.registerButton.TabIndex = 1;
        this.registerButton.Text = StringTable.Get(50186);
        this.registerButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.registerButton.UseVisualStyleBackColor = true;
        // 
        // cancelButton
        // 
        this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.cancelButton.Image = ((System.Drawing.Image)(s3browser_win32.Properties.Resources.Image29));
        this.cancelButton.Location = new System.Drawing.Point(493, 189);
        this.cancelButton.Margin = new System.Windows.Forms.Padding(4);
        this.cancelButton.Name = StringTable.Get(54121);
        this.cancelButton.Size = new System.Drawing.Size(100, 36);
        this.cancelButton.TabIndex = 2;
        this.cancelButton.Text = StringTable.Get(54572);
        this.cancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.cancelButton.UseVisualStyleBackColor = true;
        // 
        // keyTextBox
        // 
        this.keyTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.keyTextBox.Location = new System.Drawing.Point(119, 149);
        this.keyTextBox.Margin = new System.Windows.Forms.Padding(4);
        this.keyTextBox.Name = StringTable.Get(50256);
        this.keyTextBox.Size = new System.Drawing.Size(475, 22);
        this.keyTextBox.TabIndex = 0;
        // 
        // KeyLabel
        // 
        this.KeyLabel.AutoSize = true;
        this.KeyLabel.Location = new System.Drawing.Point(16, 152);
        this.KeyLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.KeyLabel.Name = StringTable.Get(50459);
        this.KeyLabel.Size = new System.Drawing.Size(95, 16);
        this.KeyLabel.TabIndex = 15;
        this.KeyLabel.Text = StringTable.Get(50593);
        // 
        // deviceIdTextBox
        // 
        this.deviceIdTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.deviceIdTextBox.Location = new System.Drawing.Point(119, 102);
        this.deviceIdTextBox.Margin = new System.Windows.Forms.Padding(4);
        this.deviceIdTextBox.Name = StringTable.Get(50641);
        this.deviceIdTextBox.ReadOnly = true;
        this.deviceIdTextBox.Size = new System.Drawing.Size(478, 22);
        this.deviceIdTextBox.TabIndex = 23;
        // 
        // IdentifierLabel
        // 
        this.IdentifierLabel.AutoSize = true;
        this.IdentifierLabel.Location = new System.Drawing.Point(16, 105);
        this.IdentifierLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.IdentifierLabel.Name = StringTable.Get(42203);
        this.IdentifierLabel.Size = new System.Drawing.Size(86, 16);
        this.IdentifierLabel.TabIndex = 22;
        this.IdentifierLabel.Text = StringTable.Get(50221);
        // 
        // separator
        // 
        this.separator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.separator.Location = new System.Drawing.Point(16, 81);
        this.separator.Name = StringTable.Get(53958);
        this.separator.Size = new System.Drawing.Size(578, 2);
        this.separator.TabIndex = 36;
        this.separator.TabStop = false;
        // 
        // statusStrip
        // 
        this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
        this.statusStrip.Location = new System.Drawing.Point(0, 234);
        this.statusStrip.Name = StringTable.Get(54222);
        this.statusStrip.Size = new System.Drawing.Size(607, 22);
        this.statusStrip.TabIndex = 42;
        this.statusStrip.Text = StringTable.Get(54222);
        // 
        // statusLabel
        // 
        this.statusLabel.Name = StringTable.Get(53890);
        this.statusLabel.Size = new System.Drawing.Size(592, 17);
        this.statusLabel.Spring = true;
        this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // progressPictureBox
        // 
        this.progressPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.progressPictureBox.Image = ((System.Drawing.Image)(s3browser_win32.Properties.Resources.Image189));
        this.progressPictureBox.Location = new System.Drawing.Point(353, 194);
        this.progressPictureBox.Name = StringTable.Get(54564);
        this.progressPictureBox.Size = new System.Drawing.Size(25, 25);
        this.progressPictureBox.TabIndex = 43;
        this.progressPictureBox.TabStop = false;
        this.progressPictureBox.Visible = false;
        // 
        // SuccessLabel
        // 
        this.SuccessLabel.AutoSize = true;
        this.SuccessLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
        this.SuccessLabel.Location = new System.Drawing.Point(16, 175);
        this.SuccessLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.SuccessLabel.Name = StringTable.Get(50628);
        this.SuccessLabel.Size = new System.Drawing.Size(255, 16);
        this.SuccessLabel.TabIndex = 44;
        this.SuccessLabel.Text = StringTable.Get(50674);
        this.SuccessLabel.Visible = false;
        // 
        // licenseRequestLinkLabel
        // 
        this.licenseRequestLinkLabel.AutoSize = true;
        this.licenseRequestLinkLabel.Location = new System.Drawing.Point(273, 175);
        this.licenseRequestLinkLabel.Name = StringTable.Get(50242);
        this.licenseRequestLinkLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.licenseRequestLinkLabel.Size = new System.Drawing.Size(320, 16);
        this.licenseRequestLinkLabel.TabIndex = 45;
        ((System.Windows.Forms.Label)(this.licenseRequestLinkLabel)).TabStop = true;
        this.licenseRequestLinkLabel.Text = StringTable.Get(50303);
        this.licenseRequestLinkLabel.Visible = false;
        // 
        // ActivationForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(607, 256);
        this.Controls.Add(this.licenseRequestLinkLabel);
        this.Controls.Add(this.SuccessLabel);
        this.Controls.Add(this.progressPictureBox);
        this.Controls.Add(this.statusStrip);
        this.Controls.Add(this.separator);
        this.Controls.Add(this.deviceIdTextBox);
        this.Controls.Add(this.IdentifierLabel);
        this.Controls.Add(this.registerButton);
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(this.keyTextBox);
        this.Controls.Add(this.KeyLabel);
        this.Controls.Add(this.titleLabel);
        this.Controls.Add(this.helpLinkLabel);
        this.Controls.Add(this.descriptionLabel);
        this.Controls.Add(this.logoPictureBox);
        this.Font = new System.Drawing.Font(StringTable.Get(43007), 9.75F);
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = StringTable.Get(50237);
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = StringTable.Get(50484);
        ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).EndInit();
        this.statusStrip.ResumeLayout(false);
        this.statusStrip.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.progressPictureBox)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }
    #endregion

    private static void OnHelpLinkClicked(Object sender, LinkLabelLinkClickedEventArgs e)
    {
        HelpLauncher.ShowHelpTopic(AppStrings.BuildLink(StringTable.Get(50356)));
    }

    /// <summary>
    /// Enabled only for exactly 24 characters that start with the table prefix; a 23-character
    /// entry, or one with another prefix, leaves the button disabled.
    /// </summary>
    private void OnKeyTextChanged(Object sender, EventArgs e)
    {
        string text = keyTextBox.Text;
        bool flag = !string.IsNullOrEmpty(text);
        flag = flag & text.Length == 24;
        flag &= text.StartsWith(StringTable.Get(50363));
        registerButton.Enabled = flag;
    }

    private void OnKeyPress(Object sender, KeyPressEventArgs e)
    {
        // 13 is Enter and 27 is Escape. PerformClick does nothing on a disabled button, so Enter
        // cannot submit an invalid key.
        char kc = e.KeyChar;
        if (kc == 13)
            this.registerButton.PerformClick();
        if(e.KeyChar == 27)
            this.cancelButton.PerformClick();
    }

    private void OnRegisterClick(Object sender, EventArgs e)
    {
        this.StartRegistration(this.keyTextBox.Text);
    }

    private void OnCancelClick(Object sender, EventArgs e)
    {
        // Once the product is licensed, this button shows other text and an image but still closes
        // with Cancel.
        this.DialogResult = DialogResult.Cancel;
        this.Close();
    }

    private void OnLicenseRequestClick(Object sender, EventArgs e)
    {
        this.StartLicenseRequest();
    }
}
