/// <summary>
/// Text-entry dialog: the caller reads DialogResult and, on OK, takes EnteredText straight from the
/// input box. The constructor builds the controls, calls the base form's RestoreSizeAndPosition,
/// and only then wires the handlers. Typing turns OK on or off depending on whether the box is
/// empty. Enter in the box goes through OK's click, and both buttons set DialogResult before
/// closing.
/// </summary>
public class InputDialog2 : BaseForm
{
	private System.ComponentModel.IContainer components = null;
	private System.Windows.Forms.PictureBox iconPictureBox = null;
	private System.Windows.Forms.Label descriptionLabel = null;
	private System.Windows.Forms.Label titleLabel = null;
	private System.Windows.Forms.Label promptLabel = null;
	private System.Windows.Forms.TextBox inputTextBox = null;
	private System.Windows.Forms.Button okButton = null;
	private System.Windows.Forms.Button cancelButton = null;
	private BorderedUserControl separator = null;
	private HoverLinkLabel helpLink = null;
	private FlatTextBox hintTextBox = null;
	
	public string EnteredText { get { return inputTextBox.Text; } }
	
	public InputDialog2() : base(new System.Drawing.Size(555, 270))
	{
		this.InitializeComponent();
		RestoreSizeAndPosition();
		this.AttachEvents();
	}
	
	private void AttachEvents()
	{
		helpLink.Click += OnHelpLinkClick;
		inputTextBox.TextChanged += OnInputTextChanged;
		inputTextBox.KeyPress += OnInputKeyPress;
		okButton.Click += OnOkClick;
		cancelButton.Click += OnCancelClick;
	}
	
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
			components.Dispose();
		base.Dispose(disposing);
	}
	
	/// <summary>
	/// Creates and lays out the controls. StartPosition is Manual so that the location applied by
	/// RestoreSizeAndPosition, which runs right after this, is used instead of a system-chosen
	/// placement.
	/// </summary>
	private void InitializeComponent()
	{
		iconPictureBox = new System.Windows.Forms.PictureBox();
		descriptionLabel = new System.Windows.Forms.Label();
		titleLabel = new System.Windows.Forms.Label();
		promptLabel = new System.Windows.Forms.Label();
		inputTextBox = new System.Windows.Forms.TextBox();
		okButton = new System.Windows.Forms.Button();
		cancelButton = new System.Windows.Forms.Button();
		separator = new BorderedUserControl();
		helpLink = new HoverLinkLabel();
		hintTextBox = new FlatTextBox();
		((System.ComponentModel.ISupportInitialize)(iconPictureBox)).BeginInit();
		this.SuspendLayout();
		iconPictureBox.Image = global::s3browser_win32.Properties.Resources.fs;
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
		descriptionLabel.Size = new System.Drawing.Size(378, 16);
		descriptionLabel.TabIndex = 4;
		descriptionLabel.Text = StringTable.a(2282);
		titleLabel.AutoSize = true;
		titleLabel.Font = new System.Drawing.Font(StringTable.a(44661), 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
		titleLabel.Location = new System.Drawing.Point(79, 15);
		titleLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		titleLabel.Name = StringTable.a(64602);
		titleLabel.Size = new System.Drawing.Size(214, 16);
		titleLabel.TabIndex = 14;
		titleLabel.Text = StringTable.a(2255);
		promptLabel.AutoSize = true;
		promptLabel.Location = new System.Drawing.Point(13, 97);
		promptLabel.Name = StringTable.a(3981);
		promptLabel.Size = new System.Drawing.Size(128, 16);
		promptLabel.TabIndex = 20;
		promptLabel.Text = StringTable.a(3992);
		inputTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
		inputTextBox.Location = new System.Drawing.Point(33, 123);
		inputTextBox.Name = StringTable.a(2068);
		inputTextBox.Size = new System.Drawing.Size(494, 22);
		inputTextBox.TabIndex = 0;
		okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		okButton.Image = global::s3browser_win32.Properties.Resources.gj;
		okButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
		okButton.Location = new System.Drawing.Point(320, 183);
		okButton.Margin = new System.Windows.Forms.Padding(4);
		okButton.Name = StringTable.a(52029);
		okButton.Size = new System.Drawing.Size(100, 36);
		okButton.TabIndex = 2;
		okButton.Text = StringTable.a(52021);
		okButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		okButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		okButton.UseVisualStyleBackColor = true;
		cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		cancelButton.Image = global::s3browser_win32.Properties.Resources.ao;
		cancelButton.Location = new System.Drawing.Point(428, 183);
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
		separator.Size = new System.Drawing.Size(513, 2);
		separator.TabIndex = 42;
		separator.TabStop = false;
		helpLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		helpLink.AutoSize = true;
		helpLink.Location = new System.Drawing.Point(459, 9);
		helpLink.Name = StringTable.a(55779);
		helpLink.RightToLeft = System.Windows.Forms.RightToLeft.No;
		helpLink.Size = new System.Drawing.Size(73, 16);
		helpLink.TabIndex = 43;
		helpLink.TabStop = true;
		helpLink.Text = StringTable.a(55332);
		hintTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right))));
		hintTextBox.BackColor = System.Drawing.SystemColors.Control;
		hintTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
		hintTextBox.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		hintTextBox.Location = new System.Drawing.Point(33, 151);
		hintTextBox.Multiline = true;
		hintTextBox.Name = StringTable.a(63153);
		hintTextBox.ReadOnly = true;
		hintTextBox.Size = new System.Drawing.Size(494, 22);
		hintTextBox.TabIndex = 96;
		hintTextBox.Text = StringTable.a(2103);
		this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(539, 232);
		this.Controls.Add(hintTextBox);
		this.Controls.Add(helpLink);
		this.Controls.Add(separator);
		this.Controls.Add(okButton);
		this.Controls.Add(cancelButton);
		this.Controls.Add(inputTextBox);
		this.Controls.Add(promptLabel);
		this.Controls.Add(titleLabel);
		this.Controls.Add(descriptionLabel);
		this.Controls.Add(iconPictureBox);
		this.Font = new System.Drawing.Font(StringTable.a(44661), 9.75F);
		this.Margin = new System.Windows.Forms.Padding(4);
		this.Name = StringTable.a(2080);
		StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		this.Text = StringTable.a(2255);
		((System.ComponentModel.ISupportInitialize)(iconPictureBox)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();
	}
	
	private static void OnHelpLinkClick(object sender, System.EventArgs e)
	{
		HelpLauncher.ShowHelp(Endpoints.ApiStatusUrlNamed);
	}
	
	private void OnInputTextChanged(object sender, System.EventArgs e)
	{
		// An empty string disables OK, and PerformClick does nothing on a disabled button, so
		// Enter cannot submit empty text either.
		okButton.Enabled = !string.IsNullOrEmpty(inputTextBox.Text);
	}
	
	private void OnInputKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
	{
		switch (e.KeyChar)
		{
			case '\r':
				// Enter reuses OK's Click handler, so the keyboard and the mouse close the dialog
				// the same way.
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
}
