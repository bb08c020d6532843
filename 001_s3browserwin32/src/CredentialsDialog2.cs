/// <summary>
/// A modal license-entry form: the caller builds it with a message, shows it, and on an OK result
/// reads the masked text through PasswordText. Typing in the license box sets whether Register is
/// enabled, and Enter presses Register. Any key hides the trial-limit label and link that
/// SetErrorVisible can reveal. Register and Cancel set DialogResult and close the form, and the two
/// links open help topics.
/// </summary>
public class CredentialsDialog2 : LayoutForm
{
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.PictureBox pictureBox;
    private System.Windows.Forms.Label introLabel;
    private System.Windows.Forms.Label titleLabel;
    private System.Windows.Forms.Label promptLabel;
    private System.Windows.Forms.TextBox licenseTextBox;

    private System.Windows.Forms.Button cancelButton;

    private SunkenBorderControl separator;
    private HoverLinkLabel buyOnlineLink;
    private System.Windows.Forms.Button registerButton;
    private HoverLinkLabel getTrialLink;
    private System.Windows.Forms.Label trialLimitLabel;

    public string PasswordText
    {
        get { return licenseTextBox.Text; }
    }
    /// <summary>
    /// InitializeComponent creates every control, so the image, events and message text can only be
    /// set after it.
    /// </summary>
    public CredentialsDialog2(string message) : base(new System.Drawing.Size(530, 260))
    {
        // This call is required by the Windows Form Designer.
        this.InitializeComponent();
        pictureBox.Image = s3browser_win32.Properties.Resources.Image154;
        RestoreSizeAndPosition();
        this.AttachEvents();
        this.messageLabel.Text = message;
        // Places the message just right of the prompt, overlapping it by 8 pixels; with the
        // designer bounds 13 + 312 = 325, Left becomes 317.
        this.messageLabel.Left = promptLabel.Right - 8;
    }
    /// <summary>
    /// Shows or hides the red label and the trial link as a pair; the key-press handler passes
    /// false, so both vanish once the user types.
    /// </summary>
    public void SetErrorVisible(bool visible)
    {
        trialLimitLabel.Visible = visible;
        getTrialLink.Visible = visible;
    }

    private void AttachEvents()
    {
        getTrialLink.Click += new System.EventHandler(GetTrialLink_Click);
        buyOnlineLink.Click += new System.EventHandler(BuyOnlineLink_Click);
        pictureBox.MouseEnter += new System.EventHandler(this.PictureBox_MouseEnter);
        pictureBox.MouseLeave += new System.EventHandler(this.PictureBox_MouseLeave);
        licenseTextBox.TextChanged += new System.EventHandler(this.LicenseTextBox_TextChanged);
        licenseTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.LicenseTextBox_KeyPress);
        registerButton.Click += new System.EventHandler(this.RegisterButton_Click);
        cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
        Shown += new System.EventHandler(this.Dialog_Shown);
    }
    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        pictureBox = new System.Windows.Forms.PictureBox();
        introLabel = new System.Windows.Forms.Label();
        titleLabel = new System.Windows.Forms.Label();
        promptLabel = new System.Windows.Forms.Label();
        licenseTextBox = new System.Windows.Forms.TextBox();
        cancelButton = new System.Windows.Forms.Button();
        separator = new SunkenBorderControl();
        buyOnlineLink = new HoverLinkLabel();
        registerButton = new System.Windows.Forms.Button();
        getTrialLink = new HoverLinkLabel();
        trialLimitLabel = new System.Windows.Forms.Label();
        this.messageLabel = new System.Windows.Forms.Label();
        ((System.ComponentModel.ISupportInitialize)(pictureBox)).BeginInit();
        this.SuspendLayout();
        // 
        // pictureBox1
        // 
        pictureBox.Location = new System.Drawing.Point(16, 15);
        pictureBox.Margin = new System.Windows.Forms.Padding(4);
        pictureBox.Name = "pictureBox1";
        pictureBox.Size = new System.Drawing.Size(48, 48);
        pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        pictureBox.TabIndex = 0;
        pictureBox.TabStop = false;
        // 
        // label1
        // 
        introLabel.AutoSize = true;
        introLabel.Location = new System.Drawing.Point(79, 47);
        introLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        introLabel.Name = "label1";
        introLabel.Size = new System.Drawing.Size(324, 16);
        introLabel.TabIndex = 4;
        introLabel.Text = "To continue using S3 Browser you must first enter your license number below.";
        // 
        // label2
        // 
        titleLabel.AutoSize = true;
        titleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        titleLabel.Location = new System.Drawing.Point(79, 15);
        titleLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        titleLabel.Name = "label2";
        titleLabel.Size = new System.Drawing.Size(115, 16);
        titleLabel.TabIndex = 14;
        titleLabel.Text = "Insert License";
        // 
        // label4
        // 
        promptLabel.AutoSize = true;
        promptLabel.Location = new System.Drawing.Point(13, 97);
        promptLabel.Name = "label4";
        promptLabel.Size = new System.Drawing.Size(312, 16);
        promptLabel.TabIndex = 20;
        promptLabel.Text = "To register this copy of S3 Browser, please enter your license.";
        // 
        // textBox1
        // 
        licenseTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        licenseTextBox.Location = new System.Drawing.Point(34, 123);
        licenseTextBox.Name = "textBox1";
        licenseTextBox.Size = new System.Drawing.Size(469, 22);
        licenseTextBox.TabIndex = 0;
        licenseTextBox.UseSystemPasswordChar = true;
        // 
        // button3
        // 
        cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        cancelButton.Image = s3browser_win32.Properties.Resources.Image29;
        cancelButton.Location = new System.Drawing.Point(401, 183);
        cancelButton.Margin = new System.Windows.Forms.Padding(4);
        cancelButton.Name = "button3";
        cancelButton.Size = new System.Drawing.Size(100, 36);
        cancelButton.TabIndex = 3;
        cancelButton.Text = "Cancel";
        cancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        cancelButton.UseVisualStyleBackColor = true;
        // 
        // groupBox1
        // 
        separator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        separator.Location = new System.Drawing.Point(16, 81);
        separator.Name = "groupBox1";
        separator.Size = new System.Drawing.Size(488, 2);
        separator.TabIndex = 42;
        separator.TabStop = false;
        // 
        // buyOnline
        // 
        buyOnlineLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        buyOnlineLink.AutoSize = true;
        buyOnlineLink.Location = new System.Drawing.Point(434, 9);
        buyOnlineLink.Name = "buyOnline";
        buyOnlineLink.RightToLeft = System.Windows.Forms.RightToLeft.No;
        buyOnlineLink.Size = new System.Drawing.Size(73, 16);
        buyOnlineLink.TabIndex = 43;
        buyOnlineLink.TabStop = true;
        buyOnlineLink.Text = "Buy online";
        // 
        // register
        // 
        registerButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        registerButton.Enabled = false;
        registerButton.Image = s3browser_win32.Properties.Resources.Image138;
        registerButton.Location = new System.Drawing.Point(293, 183);
        registerButton.Margin = new System.Windows.Forms.Padding(4);
        registerButton.Name = "register";
        registerButton.Size = new System.Drawing.Size(100, 36);
        registerButton.TabIndex = 44;
        registerButton.Text = "Register";
        registerButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        registerButton.UseVisualStyleBackColor = true;
        // 
        // btnGetTrial
        // 
        trialLimitLabel.AutoSize = true;
        trialLimitLabel.ForeColor = System.Drawing.Color.Red;
        trialLimitLabel.Location = new System.Drawing.Point(31, 148);
        trialLimitLabel.Name = "btnGetTrial";
        trialLimitLabel.Size = new System.Drawing.Size(340, 16);
        trialLimitLabel.TabIndex = 46;
        trialLimitLabel.Text = "S3 Browser trial reached limit. Click here to get license.";
        trialLimitLabel.Visible = false;
        // 
        // ngetTrial
        // 
        getTrialLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        getTrialLink.AutoSize = true;
        getTrialLink.Location = new System.Drawing.Point(12, 203);
        getTrialLink.Name = "ngetTrial";
        getTrialLink.RightToLeft = System.Windows.Forms.RightToLeft.No;
        getTrialLink.Size = new System.Drawing.Size(145, 16);
        getTrialLink.TabIndex = 45;
        getTrialLink.TabStop = true;
        getTrialLink.Text = "Get 14 days fully functional trial";
        getTrialLink.Visible = false;
        // 
        // txtMessage
        // 
        this.messageLabel.AutoSize = true;
        this.messageLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this.messageLabel.Location = new System.Drawing.Point(435, 97);
        this.messageLabel.Name = "txtMessage";
        this.messageLabel.Size = new System.Drawing.Size(62, 16);
        this.messageLabel.TabIndex = 47;
        this.messageLabel.Text = "Message";
        // 
        // RegDialog2
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8.0F, 16.0F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(514, 232);
        this.Controls.Add(this.messageLabel);
        this.Controls.Add(trialLimitLabel);
        this.Controls.Add(getTrialLink);
        this.Controls.Add(registerButton);
        this.Controls.Add(buyOnlineLink);
        this.Controls.Add(separator);
        this.Controls.Add(cancelButton);
        this.Controls.Add(licenseTextBox);
        this.Controls.Add(promptLabel);
        this.Controls.Add(titleLabel);
        this.Controls.Add(introLabel);
        this.Controls.Add(pictureBox);
        this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = "RegDialog2";
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = "Insert License";
        ((System.ComponentModel.ISupportInitialize)(pictureBox)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    private void Dialog_Shown(object sender, System.EventArgs e)
    {
        // Selecting existing text lets a newly typed license replace it; an empty box is left
        // alone.
        if (!string.IsNullOrEmpty(licenseTextBox.Text))
        {
            licenseTextBox.SelectAll();
        }
    }
    /// <summary>
    /// Hovering swaps in a second image; MouseLeave puts back the image the constructor set.
    /// </summary>
    private void PictureBox_MouseEnter(object sender, System.EventArgs e)
    {
        pictureBox.Image = s3browser_win32.Properties.Resources.Image155;
    }
    private void PictureBox_MouseLeave(object sender, System.EventArgs e)
    {
        pictureBox.Image = s3browser_win32.Properties.Resources.Image154;
    }
    private void LicenseTextBox_TextChanged(object sender, System.EventArgs e)
    {
        // The designer starts Register disabled to match the empty box, and each edit keeps it
        // enabled only while text is present.
        registerButton.Enabled = !(string.IsNullOrEmpty(licenseTextBox.Text));
    }
    private void LicenseTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
    {
        this.SetErrorVisible(false);
        if (e.KeyChar == '\r')
        {
            // PerformClick raises Click only while Register is enabled, so Enter on an empty box
            // leaves the dialog open.
            registerButton.PerformClick();
        }
    }
    private void RegisterButton_Click(object sender, System.EventArgs e)
    {
        // OK is the signal for the caller to read PasswordText.
        DialogResult = System.Windows.Forms.DialogResult.OK;
        Close();
    }
    private void CancelButton_Click(object sender, System.EventArgs e)
    {
        DialogResult = System.Windows.Forms.DialogResult.Cancel;
        Close();
    }
    private static void BuyOnlineLink_Click(object sender, System.EventArgs e)
    {
        HelpLauncher.ShowHelpTopic(AppStrings.Message58);
    }
    private static void GetTrialLink_Click(object sender, System.EventArgs e)
    {
        HelpLauncher.ShowHelpTopic(AppStrings.Message59);
    }
    private System.Windows.Forms.Label messageLabel;
}
