/*
 * Lets the user type an S3 end-point host, prefilled with the default host, and applies it to the
 * selected provider. Typing hides any shown error, Enter goes through the Connect button, and
 * Connect stays enabled only while the box is non-empty. On Connect the text must pass hostname
 * validation and must not be among the pending links; only then is it handed to the selected
 * provider and the dialog closes with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class PathPickerDialog : BaseForm
{
    private IContainer components;
    private PictureBox iconPictureBox;
    private Label descriptionLabel;
    private Label titleLabel;
    private Label endpointLabel;
    private TextBox endpointTextBox;
    private Button connectButton;
    private Button cancelButton;
    private BorderedUserControl separatorLine;
    private HoverLinkLabel helpLinkLabel;

    private Label errorLabel;
    private FlatTextBox hintTextBox;

    /// <summary>
    /// Builds a new pair from the current text on every read, so each read reflects the box as it
    /// is at that moment.
    /// </summary>
    public NameValuePair CurrentQuery
    {
        get
        {
            return new NameValuePair(this.endpointTextBox.Text);
        }
    }

    public PathPickerDialog()
        : base(new Size(555, 285))
    {
        this.InitializeComponent();
        RestoreSizeAndPosition();
        this.InitializeEndpointBox();
        this.helpLinkLabel.Click += (EventHandler)((sender, args) => HelpLauncher.ShowHelp(Endpoints.RegisterUrlReturn));
    }

    private void InitializeEndpointBox()
    {
        this.endpointTextBox.Text = "s3.amazonaws.com";
        this.endpointTextBox.SelectAll();
        this.endpointTextBox.Focus();
        // Any key hides the error. Enter (char 13) clicks Connect, which does nothing while the
        // button is disabled.
        this.endpointTextBox.KeyPress += (KeyPressEventHandler)((sender, args) =>
        {
            this.errorLabel.Visible = false;
            if ((int)args.KeyChar != 13)
            {
                return;
            }
            this.connectButton.PerformClick();
        });

        // This handler is attached after the default text is set, so it does not fire for it.
        // Connect keeps its designer-enabled state, which matches the non-empty default.
        this.endpointTextBox.TextChanged += (EventHandler)((sender, args) =>
        {
            this.connectButton.Enabled = !string.IsNullOrEmpty(this.endpointTextBox.Text);
        });
    }

    private void ConnectButton_Click(object sender, EventArgs e)
    {
        // Any non-zero status means the host was rejected, and the status picks the message that
        // is shown.
        int status = HostnameValidator.ValidateHostname(CurrentQuery.Name, AccountStore.SelectedProvider.k_);
        if (status != 0)
        {
            this.errorLabel.Text = HostnameValidator.GetStatusIcon(status);
            this.errorLabel.Visible = true;
            return;
        }

        if (LinkHelper.pendingLinks.Contains(this.endpointTextBox.Text))
        {
            this.errorLabel.Text = Strings.MsgTooManyRedirects;
            this.errorLabel.Visible = true;
            return;
        }

        AccountStore.SelectedProvider.b(this.CurrentQuery);

        this.DialogResult = DialogResult.OK;
        this.Close();
    }

    private void CancelButton_Click(object sender, EventArgs e)
    {
        this.DialogResult = DialogResult.Cancel;
        this.Close();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    private void InitializeComponent()
    {
        this.iconPictureBox = new PictureBox();
        this.descriptionLabel = new Label();
        this.titleLabel = new Label();
        this.endpointLabel = new Label();
        this.endpointTextBox = new TextBox();
        this.connectButton = new Button();
        this.cancelButton = new Button();
        this.separatorLine = new BorderedUserControl();
        this.helpLinkLabel = new HoverLinkLabel();
        this.errorLabel = new Label();
        this.hintTextBox = new FlatTextBox();
        ((ISupportInitialize)this.iconPictureBox).BeginInit();

        this.SuspendLayout();
        this.endpointTextBox.Location = new Point(33, 123);
        this.endpointTextBox.Name = "AWSRegion";
        this.endpointTextBox.Size = new Size(494, 22);
        this.endpointTextBox.TabIndex = 0;
        this.connectButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
        this.connectButton.Image = s3browser_win32.Properties.Resources.upload_2;
        this.connectButton.ImageAlign = ContentAlignment.MiddleRight;
        this.connectButton.Location = new Point(254, 198);
        this.connectButton.Margin = new Padding(4);
        this.connectButton.Name = "region_okButton";
        this.connectButton.Size = new Size(166, 36);
        this.connectButton.TabIndex = 2;
        this.connectButton.Text = "Connect";
        this.connectButton.TextAlign = ContentAlignment.MiddleLeft;
        this.connectButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.connectButton.UseVisualStyleBackColor = true;
        this.connectButton.Click += new EventHandler(this.ConnectButton_Click);
        this.endpointLabel.AutoSize = true;
        this.endpointLabel.Location = new Point(13, 97);
        this.endpointLabel.Name = "label7";
        this.endpointLabel.Size = new Size(89, 16);
        this.endpointLabel.TabIndex = 20;
        this.endpointLabel.Text = "End-point URL";
        this.endpointTextBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
        this.cancelButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
        this.cancelButton.DialogResult = DialogResult.Cancel;
        this.cancelButton.Image = s3browser_win32.Properties.Resources.cancel2;
        this.cancelButton.Location = new Point(428, 198);
        this.cancelButton.Margin = new Padding(4);
        this.cancelButton.Name = "button1";
        this.cancelButton.Size = new Size(100, 36);
        this.cancelButton.TabIndex = 3;
        this.cancelButton.Text = "Cancel";
        this.cancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.cancelButton.UseVisualStyleBackColor = true;
        this.cancelButton.Click += new EventHandler(this.CancelButton_Click);
        this.separatorLine.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
        this.separatorLine.Location = new Point(16, 81);
        this.separatorLine.Name = "horizontalLine2";
        this.separatorLine.Size = new Size(513, 2);
        this.separatorLine.TabIndex = 42;
        this.separatorLine.TabStop = false;
        this.helpLinkLabel.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
        this.helpLinkLabel.AutoSize = true;
        this.helpLinkLabel.Location = new Point(459, 9);
        this.helpLinkLabel.Name = "linkLabel1";
        this.helpLinkLabel.RightToLeft = RightToLeft.No;
        this.helpLinkLabel.Size = new Size(73, 16);
        this.helpLinkLabel.TabIndex = 43;
        this.helpLinkLabel.TabStop = true;
        this.helpLinkLabel.Text = "Get help...";
        this.iconPictureBox.Image = s3browser_win32.Properties.Resources.cpicon;
        this.iconPictureBox.Location = new Point(16, 15);
        this.iconPictureBox.Margin = new Padding(4);
        this.iconPictureBox.Name = "pictureBox2";
        this.iconPictureBox.Size = new Size(48, 48);
        this.iconPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
        this.iconPictureBox.TabIndex = 0;
        this.iconPictureBox.TabStop = false;
        this.descriptionLabel.AutoSize = true;
        this.descriptionLabel.Location = new Point(79, 47);
        this.descriptionLabel.Margin = new Padding(4, 0, 4, 0);
        this.descriptionLabel.Name = "label1";
        this.descriptionLabel.Size = new Size(343, 16);
        this.descriptionLabel.TabIndex = 4;
        this.descriptionLabel.Text = "To access buckets in another region of S3, please provide the end-point";
        this.titleLabel.AutoSize = true;
        this.titleLabel.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
        this.titleLabel.Location = new Point(79, 15);
        this.titleLabel.Margin = new Padding(4, 0, 4, 0);
        this.titleLabel.Name = "label2";
        this.titleLabel.Size = new Size(147, 16);
        this.titleLabel.TabIndex = 14;
        this.titleLabel.Text = "Choose another region";
        this.errorLabel.AutoSize = true;
        this.errorLabel.ForeColor = Color.Red;
        this.errorLabel.Location = new Point(108, 97);
        this.errorLabel.Name = "maxRedirects";
        this.errorLabel.Size = new Size(125, 16);
        this.errorLabel.TabIndex = 44;
        this.errorLabel.Text = "Cannot connect to end-point";
        this.errorLabel.Visible = false; 
        this.hintTextBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
        this.hintTextBox.BackColor = SystemColors.Control;
        this.hintTextBox.BorderStyle = BorderStyle.None;
        this.hintTextBox.ForeColor = SystemColors.ControlDarkDark;
        this.hintTextBox.Location = new Point(33, 151);
        this.hintTextBox.Multiline = true;
        this.hintTextBox.Name = "maxRedirectsLabel";
        this.hintTextBox.ReadOnly = true;
        this.hintTextBox.Size = new Size(494, 39);
        this.hintTextBox.TabIndex = 96;
        this.hintTextBox.Text = "For example: s3-ap-southeast-1.amazonaws.com\r\nFor a list of S3 end-points, please" +
            " visit the AWS website";
        this.AutoScaleDimensions = new SizeF(8f, 16f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(539, 247);
        this.Controls.Add((Control)this.hintTextBox);
        this.Controls.Add((Control)this.errorLabel);
        this.Controls.Add((Control)this.helpLinkLabel);
        this.Controls.Add((Control)this.separatorLine);
        this.Controls.Add((Control)this.connectButton);
        this.Controls.Add((Control)this.cancelButton);
        this.Controls.Add((Control)this.endpointTextBox);
        this.Controls.Add((Control)this.endpointLabel);
        this.Controls.Add((Control)this.titleLabel);
        this.Controls.Add((Control)this.descriptionLabel);
        this.Controls.Add((Control)this.iconPictureBox);
        this.Font = new Font("Microsoft Sans Serif", 9.75f);
        this.Margin = new Padding(4);
        this.Name = "AWSRegionWindow";
        this.StartPosition = FormStartPosition.Manual;
        this.Text = "Choose another region";
        ((ISupportInitialize)this.iconPictureBox).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    #endregion
}
