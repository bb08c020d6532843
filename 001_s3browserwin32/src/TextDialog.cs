/// <summary>
/// A modal trial-expired form that collects a license: the caller shows it and, on an OK result,
/// reads the entered text through InputText. Edits in the box set whether Register is enabled, and
/// Enter in the box presses Register. Register and Cancel set DialogResult and close the form. A
/// borderless read-only note sits under the box, and the buy-online link opens a help topic.
/// </summary>
public class TextDialog : LayoutForm
{
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.PictureBox pictureBox;
    private System.Windows.Forms.Label introLabel;
    private System.Windows.Forms.Label titleLabel;
    private System.Windows.Forms.Label promptLabel;
    private System.Windows.Forms.TextBox licenseTextBox;

    private System.Windows.Forms.Button registerButton;

    private System.Windows.Forms.Button cancelButton;
    private SunkenBorderControl separator;
    private HoverLinkLabel buyOnlineLink;
    private ParentTintedTextBox noteTextBox;

    public string InputText
    {
        get { return licenseTextBox.Text; }
    }
    /// <summary>
    /// RestoreSizeAndPosition and AttachEvents both use controls that InitializeComponent creates,
    /// so they must come after it.
    /// </summary>
    public TextDialog() : base(new System.Drawing.Size(555, 270))
    {
        // This call is required by the Windows Form Designer.
        this.InitializeComponent();
        RestoreSizeAndPosition();
        this.AttachEvents();
    }

    private void AttachEvents()
    {
        registerButton.Click += new System.EventHandler(this.RegisterButton_Click);
        this.cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
        this.buyOnlineLink.Click += new System.EventHandler(BuyOnlineLink_Click);
        licenseTextBox.TextChanged += new System.EventHandler(this.LicenseTextBox_TextChanged);
        licenseTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.LicenseTextBox_KeyPress);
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
        registerButton = new System.Windows.Forms.Button();
        this.cancelButton = new System.Windows.Forms.Button();
        this.separator = new SunkenBorderControl();
        this.buyOnlineLink = new HoverLinkLabel();
        this.noteTextBox = new ParentTintedTextBox();
        ((System.ComponentModel.ISupportInitialize)(pictureBox)).BeginInit();
        this.SuspendLayout();
        // 
        // pictureBox1
        // 
        pictureBox.Image = s3browser_win32.Properties.Resources.Image129;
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
        introLabel.Size = new System.Drawing.Size(378, 16);
        introLabel.TabIndex = 4;
        introLabel.Text = "S3 Browser trial reached limit. Please enter your license to continue.";
        // 
        // label2
        // 
        titleLabel.AutoSize = true;
        titleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        titleLabel.Location = new System.Drawing.Point(79, 15);
        titleLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        titleLabel.Name = "label2";
        titleLabel.Size = new System.Drawing.Size(214, 16);
        titleLabel.TabIndex = 14;
        titleLabel.Text = "Your Trial Period is Over";
        // 
        // label4
        // 
        promptLabel.AutoSize = true;
        promptLabel.Location = new System.Drawing.Point(13, 97);
        promptLabel.Name = "label4";
        promptLabel.Size = new System.Drawing.Size(128, 16);
        promptLabel.TabIndex = 20;
        promptLabel.Text = "Enter your license:";
        // 
        // textBox1
        // 
        licenseTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        licenseTextBox.Location = new System.Drawing.Point(33, 123);
        licenseTextBox.Name = "textBox1";
        licenseTextBox.Size = new System.Drawing.Size(494, 22);
        licenseTextBox.TabIndex = 0;
        // 
        // register
        // 
        registerButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        registerButton.Image = s3browser_win32.Properties.Resources.Image138;
        registerButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
        registerButton.Location = new System.Drawing.Point(320, 183);
        registerButton.Margin = new System.Windows.Forms.Padding(4);
        registerButton.Name = "register";
        registerButton.Size = new System.Drawing.Size(100, 36);
        registerButton.TabIndex = 2;
        registerButton.Text = "Register";
        registerButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        registerButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        registerButton.UseVisualStyleBackColor = true;
        // 
        // button3
        // 
        this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.cancelButton.Image = s3browser_win32.Properties.Resources.Image29;
        this.cancelButton.Location = new System.Drawing.Point(428, 183);
        this.cancelButton.Margin = new System.Windows.Forms.Padding(4);
        this.cancelButton.Name = "button3";
        this.cancelButton.Size = new System.Drawing.Size(100, 36);
        this.cancelButton.TabIndex = 3;
        this.cancelButton.Text = "Cancel";
        this.cancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.cancelButton.UseVisualStyleBackColor = true;
        // 
        // groupBox1
        // 
        this.separator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.separator.Location = new System.Drawing.Point(16, 81);
        this.separator.Name = "groupBox1";
        this.separator.Size = new System.Drawing.Size(513, 2);
        this.separator.TabIndex = 42;
        this.separator.TabStop = false;
        // 
        // buyOnline
        // 
        this.buyOnlineLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.buyOnlineLink.AutoSize = true;
        this.buyOnlineLink.Location = new System.Drawing.Point(459, 9);
        this.buyOnlineLink.Name = "buyOnline";
        this.buyOnlineLink.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.buyOnlineLink.Size = new System.Drawing.Size(73, 16);
        this.buyOnlineLink.TabIndex = 43;
        this.buyOnlineLink.TabStop = true;
        this.buyOnlineLink.Text = "Buy online";
        // 
        // txtMessage
        // 
        this.noteTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.noteTextBox.BackColor = System.Drawing.SystemColors.Control;
        this.noteTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.noteTextBox.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.noteTextBox.Location = new System.Drawing.Point(33, 151);
        this.noteTextBox.Multiline = true;
        this.noteTextBox.Name = "txtMessage";
        this.noteTextBox.ReadOnly = true;
        this.noteTextBox.Size = new System.Drawing.Size(494, 22);
        this.noteTextBox.TabIndex = 96;
        this.noteTextBox.Text = "Note: licenses are not interchangeable between S3 Browser and S3 File Transfer.";
        // 
        // RegDialog2
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF((float)(8.0F), (float)(16.0F));
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(539, 232);
        this.Controls.Add(this.noteTextBox);
        this.Controls.Add(this.buyOnlineLink);
        this.Controls.Add(this.separator);
        this.Controls.Add(registerButton);
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(licenseTextBox);
        this.Controls.Add(promptLabel);
        this.Controls.Add(titleLabel);
        this.Controls.Add(introLabel);
        this.Controls.Add(pictureBox);
        this.Font = new System.Drawing.Font("Microsoft Sans Serif", ((float)(9.75F)));
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = "RegDialog2";
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = "Your Trial Period is Over";
        ((System.ComponentModel.ISupportInitialize)(pictureBox)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    private static void BuyOnlineLink_Click(object sender, System.EventArgs e)
    {
        HelpLauncher.ShowHelpTopic(AppStrings.Message43);
    }
    private void LicenseTextBox_TextChanged(object sender, System.EventArgs e)
    {
        // Each edit recomputes this flag: any non-empty text enables Register, and clearing the
        // box disables it.
        registerButton.Enabled = !(string.IsNullOrEmpty(licenseTextBox.Text));
    }
    private void LicenseTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
    {
        if (e.KeyChar == '\r')
        {
            // PerformClick raises Click only while Register is enabled, so Enter after clearing
            // the box does nothing.
            registerButton.PerformClick();
        }
    }
    private void RegisterButton_Click(object sender, System.EventArgs e)
    {
        // The caller should read InputText only after this OK result.
        DialogResult = System.Windows.Forms.DialogResult.OK;
        Close();
    }
    private void CancelButton_Click(object sender, System.EventArgs e)
    {
        // The designer also gives cancelButton DialogResult.Cancel, so this handler and the
        // button's own setting produce the same result.
        DialogResult = System.Windows.Forms.DialogResult.Cancel;
        Close();
    }
}
