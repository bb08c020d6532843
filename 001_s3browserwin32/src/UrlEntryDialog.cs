/*
 * Asks for one text entry, checks it, and adds it to the selected account. The constructor builds
 * the layout, restores position, and fills the text box with a default value. Typing toggles
 * whether OK is enabled and hides any earlier error, and Enter acts as OK. OK first validates the
 * Credential's UserName against the selected account's default region, then rejects text already
 * in ApiContext.recentPaths. Only then does it call AddHeader and close with DialogResult.OK; any
 * failure leaves the dialog open with a red message.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class UrlEntryDialog : LayoutForm
{
    private System.ComponentModel.IContainer components;
    private PictureBox iconPictureBox;
    private Label formatLabel;
    private Label titleLabel;
    private Label promptLabel;
    private TextBox urlTextBox;
    private Button okButton;
    private Button cancelButton;
    private SunkenBorderControl separator;
    private HoverLinkLabel helpLinkLabel;
    private Label errorLabel;
    private ParentTintedTextBox noteTextBox;

    /// <summary>
    /// A new Credential is built from the current text on each read, so okButton_Click works with
    /// separate objects for validation and for AddHeader.
    /// </summary>
    public Credential EnteredUrl
    {
        get
        {
            return new Credential(this.urlTextBox.Text);
        }
    }

    public UrlEntryDialog()
        : base(new Size(555, 285))
    {
        this.InitializeComponent();
        this.RestoreSizeAndPosition();
        this.InitializeInput();
        this.helpLinkLabel.Click += (sender, args) => HelpLauncher.ShowHelpTopic(AppStrings.Message07);
    }

    private void InitializeInput()
    {
        // TextChanged is attached after this assignment, so OK's Enabled state is not recalculated
        // for the default text.
        this.urlTextBox.Text = StringTable.a(65010);
        this.urlTextBox.TextChanged += new EventHandler(this.urlTextBox_TextChanged);
        this.urlTextBox.KeyPress += new KeyPressEventHandler(this.urlTextBox_KeyPress);
        this.urlTextBox.Focus();
        this.urlTextBox.SelectAll();
    }

    private void okButton_Click(object sender, EventArgs e)
    {
        // A nonzero code means the name is invalid. The code is turned into a message, and the
        // dialog stays open for correction.
        int error = HostnameValidator.ValidateHostname(this.EnteredUrl.UserName, AccountManager.SelectedAccount.DefaultRegionCode);
        if (error != 0)
        {
            this.errorLabel.Text = HostnameValidator.GetErrorMessage(error);
            this.errorLabel.Visible = true;
            return;
        }
        // The raw text is compared, not the Credential, and a match is rejected with a fixed
        // message.
        if (ApiContext.recentPaths.Contains(this.urlTextBox.Text))
        {
            this.errorLabel.Text = StringTable.a(64539);
            this.errorLabel.Visible = true;
            return;
        }
        // This step is reached only when both checks pass.
        AccountManager.SelectedAccount.AddHeader(this.EnteredUrl);
        this.DialogResult = DialogResult.OK;
        this.Close();
    }

    private void cancelButton_Click(object sender, EventArgs e)
    {
        this.DialogResult = DialogResult.Cancel;
        this.Close();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
            this.components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.iconPictureBox = new PictureBox();
        this.formatLabel = new Label();
        this.titleLabel = new Label();
        this.promptLabel = new Label();
        this.urlTextBox = new TextBox();
        this.okButton = new Button();
        this.cancelButton = new Button();
        this.separator = new SunkenBorderControl();
        this.helpLinkLabel = new HoverLinkLabel();
        this.errorLabel = new Label();
        this.noteTextBox = new ParentTintedTextBox();
        ((ISupportInitialize) this.iconPictureBox).BeginInit();
        this.SuspendLayout();
        this.iconPictureBox.Image = s3browser_win32.Properties.Resources.Image88;
        this.iconPictureBox.Location = new Point(16, 15);
        this.iconPictureBox.Margin = new Padding(4);
        this.iconPictureBox.Name = StringTable.a(54548);
        this.iconPictureBox.Size = new Size(48, 48);
        this.iconPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
        this.iconPictureBox.TabIndex = 0;
        this.iconPictureBox.TabStop = false;
        this.formatLabel.AutoSize = true;
        this.formatLabel.Location = new Point(79, 47);
        this.formatLabel.Margin = new Padding(4, 0, 4, 0);
        this.formatLabel.Name = StringTable.a(54269);
        this.formatLabel.Size = new Size(343, 16);
        this.formatLabel.TabIndex = 4;
        this.formatLabel.Text = StringTable.a(65353);
        this.titleLabel.AutoSize = true;
        this.titleLabel.Font = new Font(StringTable.a(43007), 9.75f, FontStyle.Bold, GraphicsUnit.Point, 204);
        this.titleLabel.Location = new Point(79, 15);
        this.titleLabel.Margin = new Padding(4, 0, 4, 0);
        this.titleLabel.Name = StringTable.a(53944);
        this.titleLabel.Size = new Size(147, 16);
        this.titleLabel.TabIndex = 14;
        this.titleLabel.Text = StringTable.a(65409);
        this.promptLabel.AutoSize = true;
        this.promptLabel.Location = new Point(13, 97);
        this.promptLabel.Name = StringTable.a(64580);
        this.promptLabel.Size = new Size(89, 16);
        this.promptLabel.TabIndex = 20;
        this.promptLabel.Text = StringTable.a(64628);
        this.urlTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.urlTextBox.Location = new Point(33, 123);
        this.urlTextBox.Name = StringTable.a(65368);
        this.urlTextBox.Size = new Size(494, 22);
        this.urlTextBox.TabIndex = 0;
        this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.okButton.Image = s3browser_win32.Properties.Resources.Image138;
        this.okButton.ImageAlign = ContentAlignment.MiddleRight;
        this.okButton.Location = new Point(254, 198);
        this.okButton.Margin = new Padding(4);
        this.okButton.Name = StringTable.a(64703);
        this.okButton.Size = new Size(166, 36);
        this.okButton.TabIndex = 2;
        this.okButton.Text = StringTable.a(64635);
        this.okButton.TextAlign = ContentAlignment.MiddleLeft;
        this.okButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.okButton.UseVisualStyleBackColor = true;
        this.okButton.Click += new EventHandler(this.okButton_Click);
        this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.cancelButton.DialogResult = DialogResult.Cancel;
        this.cancelButton.Image = s3browser_win32.Properties.Resources.Image29;
        this.cancelButton.Location = new Point(428, 198);
        this.cancelButton.Margin = new Padding(4);
        this.cancelButton.Name = StringTable.a(54150);
        this.cancelButton.Size = new Size(100, 36);
        this.cancelButton.TabIndex = 3;
        this.cancelButton.Text = StringTable.a(54572);
        this.cancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.cancelButton.UseVisualStyleBackColor = true;
        this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
        this.separator.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.separator.Location = new Point(16, 81);
        this.separator.Name = StringTable.a(53958);
        this.separator.Size = new Size(513, 2);
        this.separator.TabIndex = 42;
        this.separator.TabStop = false;
        this.helpLinkLabel.AutoSize = true;
        this.helpLinkLabel.RightToLeft = RightToLeft.No;
        this.helpLinkLabel.Text = StringTable.a(54552);
        this.helpLinkLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.helpLinkLabel.Location = new Point(459, 9);
        this.helpLinkLabel.Name = StringTable.a(54206);
        this.helpLinkLabel.Size = new Size(73, 16);
        this.helpLinkLabel.TabIndex = 43;
        this.helpLinkLabel.TabStop = true;
        this.errorLabel.AutoSize = true;
        this.errorLabel.ForeColor = Color.Red;
        this.errorLabel.Location = new Point(108, 97);
        this.errorLabel.Name = StringTable.a(65469);
        this.errorLabel.Size = new Size(125, 16);
        this.errorLabel.TabIndex = 44;
        this.errorLabel.Text = StringTable.a(64643);
        this.errorLabel.Visible = false;
        this.noteTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.noteTextBox.BackColor = SystemColors.Control;
        this.noteTextBox.BorderStyle = BorderStyle.None;
        this.noteTextBox.ForeColor = SystemColors.ControlDarkDark;
        this.noteTextBox.Location = new Point(33, 151);
        this.noteTextBox.Multiline = true;
        this.noteTextBox.Name = StringTable.a(64663);
        this.noteTextBox.ReadOnly = true;
        this.noteTextBox.Size = new Size(494, 39);
        this.noteTextBox.TabIndex = 96;
        this.noteTextBox.Text = StringTable.a(64724);
        this.AutoScaleDimensions = new SizeF(8f, 16f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(539, 247);
        this.Margin = new Padding(4);
        this.Name = StringTable.a(65446);
        this.StartPosition = FormStartPosition.Manual;
        this.Text = StringTable.a(65409);
        this.Controls.Add(this.noteTextBox);
        this.Controls.Add(this.errorLabel);
        this.Controls.Add(this.helpLinkLabel);
        this.Controls.Add(this.separator);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(this.urlTextBox);
        this.Controls.Add(this.promptLabel);
        this.Controls.Add(this.titleLabel);
        this.Controls.Add(this.formatLabel);
        this.Controls.Add(this.iconPictureBox);
        this.Font = new Font(StringTable.a(43007), 9.75f);
        ((ISupportInitialize) this.iconPictureBox).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    private void urlTextBox_TextChanged(object sender, EventArgs e)
    {
        // Empty text disables OK, so an empty entry never reaches the validation in okButton_Click
        // by a button click.
        this.okButton.Enabled = !string.IsNullOrEmpty(this.urlTextBox.Text);
    }

    private void urlTextBox_KeyPress(object sender, KeyPressEventArgs e)
    {
        // Any keystroke hides a previous error, so a message stays only until the user edits
        // again.
        this.errorLabel.Visible = false;
        // Only Enter submits. PerformClick sends it through the same checks as a mouse click.
        if (e.KeyChar != '\r')
            return;
        this.okButton.PerformClick();
    }
}
