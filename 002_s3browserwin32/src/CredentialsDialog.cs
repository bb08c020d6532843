/*
 * A modal form that edits a name/value pair. The constructor picks add mode when given null,
 * seeding a generated default name, or edit mode otherwise, and sets captions, icon and help
 * handler to match. Callers read CurrentCredentials from the two text boxes after the dialog
 * closes with OK or Cancel. The OK button stays disabled while the name box is empty, and Enter in
 * either box clicks it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class LoginDialog : LayoutForm
{
    private IContainer components;
    private PictureBox iconPictureBox;
    private Label descriptionLabel;
    private Label titleLabel;
    private Button cancelButton;
    private Button okButton;
    private SunkenBorderControl separator;
    private StatusStrip statusStrip;
    private ToolStripStatusLabel statusLabel;
    private TextBox nameTextBox;
    private TextBox valueTextBox;
    private Label valueLabel;
    private Label nameLabel;
    private HoverLinkLabel helpLink;

    /// <summary>
    /// The getter builds a new Pair from the boxes on each call, so the result is not linked to
    /// them; the setter copies Name and Value into the boxes.
    /// </summary>
    public Pair CurrentCredentials
    {
        get
        {
            return new Pair(this.nameTextBox.Text, this.valueTextBox.Text);
        }
        set
        {
            this.nameTextBox.Text = value.Name;
            this.valueTextBox.Text = value.Value;
        }
    }

    public LoginDialog(Pair credentials)
        : base(new Size(630, 350))
    {
        this.InitializeComponent();
        // Runs after InitializeComponent so the controls exist; StartPosition is Manual, so the
        // restored position is the one used.
        RestoreSizeAndPosition();
        if (credentials == null)
        {
            // Add mode: the default name joins a fixed prefix and a fresh short id, so each new
            // entry starts with its own name.
            this.CurrentCredentials = new Pair(StringTable.a(60631) + IdGenerator.NewShortId(), StringTable.a(60654));
            this.Text = StringTable.a(60640);
            this.titleLabel.Text = StringTable.a(60428);
            this.descriptionLabel.Text = StringTable.a(60436);
            this.okButton.Text = StringTable.a(60514);
            this.iconPictureBox.Image = s3browser_win32.Properties.Resources.cb;
            this.helpLink.Click += new EventHandler(LoginDialog.OnAddHelpClick);
        }
        else
        {
            this.CurrentCredentials = credentials;
            this.Text = StringTable.a(60542);
            this.titleLabel.Text = StringTable.a(60542);
            this.descriptionLabel.Text = StringTable.a(4997);
            this.okButton.Text = StringTable.a(57105);
            this.iconPictureBox.Image = s3browser_win32.Properties.Resources.cc;
            this.helpLink.Click += new EventHandler(LoginDialog.OnEditHelpClick);
        }
        // Attached only after CurrentCredentials is set, so the first text assignment does not
        // fire the handler; UpdateOkButton sets the starting state instead.
        this.nameTextBox.TextChanged += new EventHandler(this.OnNameTextChanged);
        this.nameTextBox.KeyPress += new KeyPressEventHandler(this.OnTextBoxKeyPress);
        this.valueTextBox.KeyPress += new KeyPressEventHandler(this.OnTextBoxKeyPress);
        this.UpdateOkButton();
    }
    private void UpdateOkButton()
    {
        // A name of only spaces counts as non-empty and enables OK.
        this.okButton.Enabled = !string.IsNullOrEmpty(this.nameTextBox.Text);
    }
    private void OnTextBoxKeyPress(object sender, KeyPressEventArgs e)
    {
        // '\r' is the character Enter produces in KeyPress.
        if (e.KeyChar == '\r')
        {
            this.okButton.PerformClick();
        }
    }
    private void OnCancelClick(object sender, EventArgs e)
    {
        base.DialogResult = DialogResult.Cancel;
        base.Close();
    }
    private void OnOkClick(object sender, EventArgs e)
    {
        base.DialogResult = DialogResult.OK;
        base.Close();
    }
    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }
    private void InitializeComponent()
    {
        this.iconPictureBox = new PictureBox();
        this.descriptionLabel = new Label();
        this.titleLabel = new Label();
        this.cancelButton = new Button();
        this.okButton = new Button();
        this.separator = new SunkenBorderControl();
        this.statusStrip = new StatusStrip();
        this.statusLabel = new ToolStripStatusLabel();
        this.nameTextBox = new TextBox();
        this.valueTextBox = new TextBox();
        this.valueLabel = new Label();
        this.nameLabel = new Label();
        this.helpLink = new HoverLinkLabel();
        ((ISupportInitialize)this.iconPictureBox).BeginInit();
        this.statusStrip.SuspendLayout();
        this.SuspendLayout();
        this.iconPictureBox.Location = new Point(16, 15);
        this.iconPictureBox.Margin = new Padding(4);
        this.iconPictureBox.Name = StringTable.a(56788);
        this.iconPictureBox.Size = new Size(48, 48);
        this.iconPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
        this.iconPictureBox.TabIndex = 0;
        this.iconPictureBox.TabStop = false;
        this.descriptionLabel.AutoSize = true;
        this.descriptionLabel.Location = new Point(79, 47);
        this.descriptionLabel.Margin = new Padding(4, 0, 4, 0);
        this.descriptionLabel.Name = StringTable.a(55525);
        this.descriptionLabel.Size = new Size(163, 16);
        this.descriptionLabel.TabIndex = 4;
        this.descriptionLabel.Text = StringTable.a(64572);
        this.titleLabel.AutoSize = true;
        this.titleLabel.Font = new Font(StringTable.a(44661), 9.75f, FontStyle.Bold, GraphicsUnit.Point, 204);
        this.titleLabel.Location = new Point(79, 15);
        this.titleLabel.Margin = new Padding(4, 0, 4, 0);
        this.titleLabel.Name = StringTable.a(64602);
        this.titleLabel.Size = new Size(187, 16);
        this.titleLabel.TabIndex = 14;
        this.titleLabel.Text = StringTable.a(64597);
        this.cancelButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
        this.cancelButton.Image = s3browser_win32.Properties.Resources.Image29;
        this.cancelButton.Location = new Point(501, 250);
        this.cancelButton.Margin = new Padding(4);
        this.cancelButton.Name = StringTable.a(55756);
        this.cancelButton.Size = new Size(100, 36);
        this.cancelButton.TabIndex = 5;
        this.cancelButton.Text = StringTable.a(55363);
        this.cancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.cancelButton.UseVisualStyleBackColor = true;
        this.cancelButton.Click += new EventHandler(this.OnCancelClick);
        this.okButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
        this.okButton.Image = s3browser_win32.Properties.Resources.Image138;
        this.okButton.Location = new Point(345, 250);
        this.okButton.Margin = new Padding(4);
        this.okButton.Name = StringTable.a(52029);
        this.okButton.Size = new Size(148, 36);
        this.okButton.TabIndex = 4;
        this.okButton.Text = StringTable.a(64842);
        this.okButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.okButton.UseVisualStyleBackColor = true;
        this.okButton.Click += new EventHandler(this.OnOkClick);
        this.separator.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
        this.separator.Location = new Point(16, 81);
        this.separator.Name = StringTable.a(55364);
        this.separator.Size = new Size(585, 2);
        this.separator.TabIndex = 35;
        this.separator.TabStop = false;
        this.statusStrip.Items.AddRange(new ToolStripItem[]
        {
            this.statusLabel
        });
        this.statusStrip.Location = new Point(0, 290);
        this.statusStrip.Name = StringTable.a(55571);
        this.statusStrip.Size = new Size(614, 22);
        this.statusStrip.TabIndex = 42;
        this.statusStrip.Text = StringTable.a(55571);
        this.statusLabel.Name = StringTable.a(55598);
        this.statusLabel.Size = new Size(599, 17);
        this.statusLabel.Spring = true;
        this.statusLabel.TextAlign = ContentAlignment.MiddleLeft;
        this.nameTextBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
        this.nameTextBox.Location = new Point(36, 135);
        this.nameTextBox.Name = StringTable.a(5086);
        this.nameTextBox.Size = new Size(565, 22);
        this.nameTextBox.TabIndex = 0;
        this.valueTextBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
        this.valueTextBox.Location = new Point(36, 204);
        this.valueTextBox.Name = StringTable.a(5056);
        this.valueTextBox.Size = new Size(565, 22);
        this.valueTextBox.TabIndex = 1;
        this.valueLabel.AutoSize = true;
        this.valueLabel.Location = new Point(16, 174);
        this.valueLabel.Name = StringTable.a(64770);
        this.valueLabel.Size = new Size(103, 16);
        this.valueLabel.TabIndex = 55;
        this.valueLabel.Text = StringTable.a(5042);
        this.nameLabel.AutoSize = true;
        this.nameLabel.Location = new Point(16, 105);
        this.nameLabel.Name = StringTable.a(65244);
        this.nameLabel.Size = new Size(105, 16);
        this.nameLabel.TabIndex = 53;
        this.nameLabel.Text = StringTable.a(5078);
        this.helpLink.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
        this.helpLink.AutoSize = true;
        this.helpLink.Location = new Point(529, 9);
        this.helpLink.Name = StringTable.a(55779);
        this.helpLink.Size = new Size(73, 16);
        this.helpLink.TabIndex = 63;
        this.helpLink.TabStop = true;
        this.helpLink.Text = StringTable.a(55332);
        this.AutoScaleDimensions = new SizeF(8f, 16f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(614, 312);
        this.Controls.Add(this.helpLink);
        this.Controls.Add(this.nameTextBox);
        this.Controls.Add(this.valueTextBox);
        this.Controls.Add(this.valueLabel);
        this.Controls.Add(this.nameLabel);
        this.Controls.Add(this.statusStrip);
        this.Controls.Add(this.separator);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(this.titleLabel);
        this.Controls.Add(this.descriptionLabel);
        this.Controls.Add(this.iconPictureBox);
        this.Font = new Font(StringTable.a(44661), 9.75f);
        this.Margin = new Padding(4);
        this.Name = StringTable.a(5093);
        this.StartPosition = FormStartPosition.Manual;
        this.Text = StringTable.a(52561);
        ((ISupportInitialize)this.iconPictureBox).EndInit();
        this.statusStrip.ResumeLayout(false);
        this.statusStrip.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    /// <summary>
    /// Static because it uses no instance state; the constructor attaches this or OnEditHelpClick,
    /// one per mode.
    /// </summary>
    private static void OnAddHelpClick(object sender, EventArgs e)
    {
        HelpLauncher.ShowHelpTopic(AppStrings.Message26);
    }
    private static void OnEditHelpClick(object sender, EventArgs e)
    {
        HelpLauncher.ShowHelpTopic(AppStrings.Message27);
    }
    private void OnNameTextChanged(object sender, EventArgs e)
    {
        this.UpdateOkButton();
    }
}
