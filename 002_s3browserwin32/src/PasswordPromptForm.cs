/// <summary>
/// Asks for a password for the named account and exposes the typed text as PasswordText once the
/// caller sees DialogResult OK. The constructor builds the controls, restores size and position,
/// sets the icon and the name label, and then wires the handlers. OK starts disabled and turns on
/// only while the box holds text. The caller can call SetWarningVisible to show the red warning and
/// the recovery link together, and any key press in the box hides both again. The help and recovery
/// links each open their own Endpoints address through HelpLauncher.
/// </summary>
public class PasswordPromptForm : BaseForm
{
	private System.ComponentModel.IContainer components = null;
	private System.Windows.Forms.PictureBox iconPictureBox = null;
	private System.Windows.Forms.Label descriptionLabel = null;
	private System.Windows.Forms.Label titleLabel = null;
	private System.Windows.Forms.Label promptLabel = null;
	private System.Windows.Forms.TextBox passwordTextBox = null;
	private System.Windows.Forms.Button cancelButton = null;
	private BorderedUserControl separator = null;
	private HoverLinkLabel helpLink = null;
	private System.Windows.Forms.Button okButton = null;
	private HoverLinkLabel recoveryLink = null;
	private System.Windows.Forms.Label warningLabel = null;
	private System.Windows.Forms.Label nameLabel = null;
	
	public string PasswordText { get { return passwordTextBox.Text; } }
	
	public PasswordPromptForm(string accountName) : base(new System.Drawing.Size(530, 260))
	{
		this.InitializeComponent();
		RestoreSizeAndPosition();
		// Uses the same image as the mouse-leave handler, which swaps back to it after the hover
		// image.
		iconPictureBox.Image = global::s3browser_win32.Properties.Resources.hb;
		nameLabel.Text = accountName;
		// The prompt label sizes itself to its text, so the name follows the prompt's real right
		// edge, pulled left by 8 px. At design size the prompt spans 13 to 325, which puts the
		// name at 317.
		nameLabel.Left = promptLabel.Right - 8;
		this.AttachEvents();
	}
	
	public void SetWarningVisible(bool visible)
	{
		// The warning and the recovery link are always shown or hidden as a pair.
		warningLabel.Visible = recoveryLink.Visible = visible;
	}
	
	private void AttachEvents()
	{
		Shown += OnShown;
		iconPictureBox.MouseEnter += OnIconMouseEnter;
		iconPictureBox.MouseLeave += OnIconMouseLeave;
		passwordTextBox.TextChanged += OnPasswordTextChanged;
		passwordTextBox.KeyPress += OnPasswordKeyPress;
		okButton.Click += OnOkClick;
		cancelButton.Click += OnCancelClick;
		helpLink.Click += OnHelpLinkClick;
		recoveryLink.Click += OnRecoveryLinkClick;
	}
	
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
			components.Dispose();
		base.Dispose(disposing);
	}
	
	private void InitializeComponent()
	{
		iconPictureBox = new System.Windows.Forms.PictureBox();
		descriptionLabel = new System.Windows.Forms.Label();
		titleLabel = new System.Windows.Forms.Label();
		promptLabel = new System.Windows.Forms.Label();
		passwordTextBox = new System.Windows.Forms.TextBox();
		cancelButton = new System.Windows.Forms.Button();
		separator = new BorderedUserControl();
		helpLink = new HoverLinkLabel();
		okButton = new System.Windows.Forms.Button();
		recoveryLink = new HoverLinkLabel();
		warningLabel = new System.Windows.Forms.Label();
		nameLabel = new System.Windows.Forms.Label();
		((System.ComponentModel.ISupportInitialize)(iconPictureBox)).BeginInit();
		this.SuspendLayout();
		iconPictureBox.Location = new System.Drawing.Point(16, 15);
		iconPictureBox.Margin = new System.Windows.Forms.Padding(4);
		iconPictureBox.Name = StringTable.a(55516);
		iconPictureBox.Size = new System.Drawing.Size(48, 48);
		iconPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
		iconPictureBox.TabIndex = 0;
		iconPictureBox.TabStop = false;
		descriptionLabel.AutoSize = true;
		descriptionLabel.Location = new System.Drawing.Point(79, 47);
		descriptionLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		descriptionLabel.Name = StringTable.a(55525);
		descriptionLabel.Size = new System.Drawing.Size(324, 16);
		descriptionLabel.TabIndex = 4;
		descriptionLabel.Text = StringTable.a(2378);
		titleLabel.AutoSize = true;
		titleLabel.Font = new System.Drawing.Font(StringTable.a(44661), 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
		titleLabel.Location = new System.Drawing.Point(79, 15);
		titleLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		titleLabel.Name = StringTable.a(55453);
		titleLabel.Size = new System.Drawing.Size(115, 16);
		titleLabel.TabIndex = 14;
		titleLabel.Text = StringTable.a(2180);
		promptLabel.AutoSize = true;
		promptLabel.Location = new System.Drawing.Point(13, 97);
		promptLabel.Name = StringTable.a(74);
		promptLabel.Size = new System.Drawing.Size(312, 16);
		promptLabel.TabIndex = 20;
		promptLabel.Text = StringTable.a(2511);
		passwordTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
		passwordTextBox.Location = new System.Drawing.Point(34, 123);
		passwordTextBox.Name = StringTable.a(6);
		passwordTextBox.Size = new System.Drawing.Size(469, 22);
		passwordTextBox.TabIndex = 0;
		passwordTextBox.UseSystemPasswordChar = true;
		cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		cancelButton.Image = global::s3browser_win32.Properties.Resources.ao;
		cancelButton.Location = new System.Drawing.Point(401, 183);
		cancelButton.Margin = new System.Windows.Forms.Padding(4);
		cancelButton.Name = StringTable.a(55728);
		cancelButton.Size = new System.Drawing.Size(100, 36);
		cancelButton.TabIndex = 3;
		cancelButton.Text = StringTable.a(55363);
		cancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		cancelButton.UseVisualStyleBackColor = true;
		separator.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right))));
		separator.Location = new System.Drawing.Point(16, 81);
		separator.Name = StringTable.a(55364);
		separator.Size = new System.Drawing.Size(488, 2);
		separator.TabIndex = 42;
		separator.TabStop = false;
		helpLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		helpLink.AutoSize = true;
		helpLink.Location = new System.Drawing.Point(434, 9);
		helpLink.Name = StringTable.a(55779);
		helpLink.RightToLeft = System.Windows.Forms.RightToLeft.No;
		helpLink.Size = new System.Drawing.Size(73, 16);
		helpLink.TabIndex = 43;
		helpLink.TabStop = true;
		helpLink.Text = StringTable.a(55332);
		okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		okButton.Enabled = false;
		okButton.Image = global::s3browser_win32.Properties.Resources.gj;
		okButton.Location = new System.Drawing.Point(293, 183);
		okButton.Margin = new System.Windows.Forms.Padding(4);
		okButton.Name = StringTable.a(52029);
		okButton.Size = new System.Drawing.Size(100, 36);
		okButton.TabIndex = 44;
		okButton.Text = StringTable.a(52021);
		okButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		okButton.UseVisualStyleBackColor = true;
		recoveryLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		recoveryLink.AutoSize = true;
		recoveryLink.Location = new System.Drawing.Point(12, 203);
		recoveryLink.Name = StringTable.a(2424);
		recoveryLink.RightToLeft = System.Windows.Forms.RightToLeft.No;
		recoveryLink.Size = new System.Drawing.Size(145, 16);
		recoveryLink.TabIndex = 45;
		recoveryLink.TabStop = true;
		recoveryLink.Text = StringTable.a(2557);
		recoveryLink.Visible = false;
		warningLabel.AutoSize = true;
		warningLabel.ForeColor = System.Drawing.Color.Red;
		warningLabel.Location = new System.Drawing.Point(31, 148);
		warningLabel.Name = StringTable.a(62959);
		warningLabel.Size = new System.Drawing.Size(340, 16);
		warningLabel.TabIndex = 46;
		warningLabel.Text = StringTable.a(2311);
		warningLabel.Visible = false;
		nameLabel.AutoSize = true;
		nameLabel.Font = new System.Drawing.Font(StringTable.a(44661), 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
		nameLabel.Location = new System.Drawing.Point(435, 97);
		nameLabel.Name = StringTable.a(2236);
		nameLabel.Size = new System.Drawing.Size(62, 16);
		nameLabel.TabIndex = 47;
		nameLabel.Text = StringTable.a(2188);
		this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(514, 232);
		this.Controls.Add(nameLabel);
		this.Controls.Add(warningLabel);
		this.Controls.Add(recoveryLink);
		this.Controls.Add(okButton);
		this.Controls.Add(helpLink);
		this.Controls.Add(separator);
		this.Controls.Add(cancelButton);
		this.Controls.Add(passwordTextBox);
		this.Controls.Add(promptLabel);
		this.Controls.Add(titleLabel);
		this.Controls.Add(descriptionLabel);
		this.Controls.Add(iconPictureBox);
		this.Font = new System.Drawing.Font(StringTable.a(44661), 9.75F);
		this.Margin = new System.Windows.Forms.Padding(4);
		this.Name = StringTable.a(2197);
		StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		this.Text = StringTable.a(2180);
		((System.ComponentModel.ISupportInitialize)(iconPictureBox)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();
	}
	
	private void OnShown(object sender, System.EventArgs e)
	{
		// Selects any text already in the box when the form first appears, so typing replaces it.
		// An empty box is left untouched.
		if (!string.IsNullOrEmpty(passwordTextBox.Text))
			passwordTextBox.SelectAll();
	}
	
	private void OnIconMouseEnter(object sender, System.EventArgs e)
	{
		iconPictureBox.Image = global::s3browser_win32.Properties.Resources.hc;
	}
	
	private void OnIconMouseLeave(object sender, System.EventArgs e)
	{
		iconPictureBox.Image = global::s3browser_win32.Properties.Resources.hb;
	}
	
	private void OnPasswordTextChanged(object sender, System.EventArgs e)
	{
		okButton.Enabled = !string.IsNullOrEmpty(passwordTextBox.Text);
	}
	
	private void OnPasswordKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
	{
		// Every key, Enter included, first hides the warning, so a new attempt clears the old
		// message before OK is clicked.
		this.SetWarningVisible(false);
		switch (e.KeyChar)
		{
			case '\r':
				okButton.PerformClick();
				break;
		}
	}
	
	private void OnOkClick(object sender, System.EventArgs e)
	{
		DialogResult = System.Windows.Forms.DialogResult.OK;
		Close();
	}
	
	private void OnCancelClick(object sender, System.EventArgs e)
	{
		DialogResult = System.Windows.Forms.DialogResult.Cancel;
		Close();
	}

	private static void OnHelpLinkClick(object sender, System.EventArgs e)
	{
		HelpLauncher.ShowHelp(Endpoints.SupportTicketsUrl);
	}

	private static void OnRecoveryLinkClick(object sender, System.EventArgs e)
	{
		HelpLauncher.ShowHelp(Endpoints.SupportTicketsUrlNamed);
	}
}
