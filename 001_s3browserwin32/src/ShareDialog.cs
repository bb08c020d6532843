/*
 * Dialog that takes one line of text and, on OK, queues a request built from the stored
 * credential's user name and its password with the typed text appended. The request's completion
 * can arrive on another thread, so the handler re-posts itself to the UI thread before touching
 * controls. Only operation state 7 closes the dialog with OK; any other state is shown in the
 * status bar and the dialog stays open for another try. Cancel closes it with Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class ShareDialog : BaseTaskForm
{
    private Credential credential;
    private IContainer components;
    private PictureBox iconPictureBox;
    private Label descriptionLabel;
    private Label titleLabel;
    private Label inputLabel;
    private TextBox inputTextBox;
    private Button okButton;
    private Button cancelButton;
    private PictureBox progressPictureBox;
    private StatusStrip statusStrip;
    private ToolStripStatusLabel statusLabel;
    private SunkenBorderControl separator;
    private HoverLinkLabel helpLinkLabel;

    /// <summary>
    /// Controls must exist before size and position are restored; events are bound last, so setting
    /// the initial text does not raise TextChanged.
    /// </summary>
    public ShareDialog(Credential credential) : base(new Size(520, 260))
    {
        this.InitializeComponent();
        this.RestoreSizeAndPosition();
        this.credential = credential;
        this.InitGuiControls();
        this.BindToGuiEvents();
    }

    private void StartRequest(Credential credential, string text)
    {
        // The typed text is concatenated directly onto the password string with no separator.
        var request = new SimpleRequestTask(credential.UserName, credential.Password + text);
        request.Completed += new AsyncOperation.OperationHandler(this.OnOperationCompleted);
        this.TaskProcessor.Enqueue(request);
    }

    private void OnOperationCompleted(AsyncOperation operation)
    {
        // Re-entering through BeginInvoke runs the rest of this method on the UI thread without
        // blocking the worker that completed the operation.
        if (this.InvokeRequired)
        {
            var handler = new AsyncOperation.OperationHandler(this.OnOperationCompleted);
            var args = new object[] { operation };
            this.BeginInvoke(handler, args);
            return;
        }

        if (7 != operation.State)
        {
            ErrorReporter.ShowErrorReportWithStatus(operation, this.statusLabel);
            return;
        }

        this.DialogResult = DialogResult.OK;
        this.Close();
    }

    protected override void InitGuiControls()
    {
        // Selecting all of the preset text means the first keystroke replaces it.
        this.inputTextBox.Text = StringTable.a(3011);
        this.inputTextBox.Focus();
        this.inputTextBox.SelectAll();
    }

    protected override void BindToGuiEvents()
    {
        this.helpLinkLabel.Click += new EventHandler(ShareDialog.OnHelpLinkClicked);
        this.inputTextBox.TextChanged += new EventHandler(this.OnInputTextChanged);
        this.inputTextBox.KeyPress += new KeyPressEventHandler(this.OnInputKeyPress);
        this.okButton.Click += new EventHandler(this.OnOkButtonClick);
        this.cancelButton.Click += new EventHandler(this.OnCancelButtonClick);
    }

    protected override void UpdateStatusBar(string text)
    {
        this.statusLabel.Text = text;
    }

    /// <summary>
    /// The Cancel button is left enabled while a request is running.
    /// </summary>
    protected override void EnableGuiControlsAndShowAnimation(bool animate)
    {
        this.progressPictureBox.Visible = animate;
        this.inputLabel.Enabled = !animate;
        this.inputTextBox.Enabled = !animate;
        this.okButton.Enabled = !animate;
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
        this.inputLabel = new Label();
        this.inputTextBox = new TextBox();
        this.okButton = new Button();
        this.cancelButton = new Button();
        this.progressPictureBox = new PictureBox();
        this.statusStrip = new StatusStrip();
        this.statusLabel = new ToolStripStatusLabel();
        this.separator = new SunkenBorderControl();
        this.helpLinkLabel = new HoverLinkLabel();
        ((ISupportInitialize)this.iconPictureBox).BeginInit();
        ((ISupportInitialize)this.progressPictureBox).BeginInit();
        this.statusStrip.SuspendLayout();
        this.SuspendLayout();

        this.iconPictureBox.Image = s3browser_win32.Properties.Resources.Image100;
        this.iconPictureBox.Location = new Point(16, 15);
        this.iconPictureBox.Margin = new Padding(4);
        this.iconPictureBox.Name = StringTable.a(54548);
        this.iconPictureBox.Size = new Size(48, 48);
        this.iconPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
        this.iconPictureBox.TabIndex = 0;
        this.iconPictureBox.TabStop = false;

        this.descriptionLabel.AutoSize = true;
        this.descriptionLabel.Location = new Point(79, 47);
        this.descriptionLabel.Margin = new Padding(4, 0, 4, 0);
        this.descriptionLabel.Name = StringTable.a(54269);
        this.descriptionLabel.Size = new Size(276, 16);
        this.descriptionLabel.TabIndex = 4;
        this.descriptionLabel.Text = StringTable.a(2578);

        this.titleLabel.AutoSize = true;
        this.titleLabel.Font = new Font(StringTable.a(43007), 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
        this.titleLabel.Location = new Point(79, 15);
        this.titleLabel.Margin = new Padding(4, 0, 4, 0);
        this.titleLabel.Name = StringTable.a(53944);
        this.titleLabel.Size = new Size(137, 16);
        this.titleLabel.TabIndex = 14;
        this.titleLabel.Text = StringTable.a(3040);

        this.inputLabel.AutoSize = true;
        this.inputLabel.Location = new Point(13, 97);
        this.inputLabel.Name = StringTable.a(5929);
        this.inputLabel.Size = new Size(87, 16);
        this.inputLabel.TabIndex = 20;
        this.inputLabel.Text = StringTable.a(2592);

        this.inputTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.inputTextBox.Location = new Point(34, 123);
        this.inputTextBox.Name = StringTable.a(2647);
        this.inputTextBox.Size = new Size(459, 22);
        this.inputTextBox.TabIndex = 0;

        this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.okButton.Image = s3browser_win32.Properties.Resources.Image138;
        this.okButton.ImageAlign = ContentAlignment.MiddleRight;
        this.okButton.Location = new Point(209, 160);
        this.okButton.Margin = new Padding(4);
        this.okButton.Name = StringTable.a(61749);
        this.okButton.Size = new Size(176, 36);
        this.okButton.TabIndex = 2;
        this.okButton.Text = StringTable.a(61728);
        this.okButton.TextAlign = ContentAlignment.MiddleLeft;
        this.okButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.okButton.UseVisualStyleBackColor = true;

        this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.cancelButton.DialogResult = DialogResult.Cancel;
        this.cancelButton.Image = s3browser_win32.Properties.Resources.Image29;
        this.cancelButton.Location = new Point(393, 160);
        this.cancelButton.Margin = new Padding(4);
        this.cancelButton.Name = StringTable.a(54121);
        this.cancelButton.Size = new Size(100, 36);
        this.cancelButton.TabIndex = 3;
        this.cancelButton.Text = StringTable.a(54572);
        this.cancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.cancelButton.UseVisualStyleBackColor = true;

        this.progressPictureBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.progressPictureBox.Image = s3browser_win32.Properties.Resources.Image189;
        this.progressPictureBox.Location = new Point(177, 165);
        this.progressPictureBox.Name = StringTable.a(54564);
        this.progressPictureBox.Size = new Size(25, 25);
        this.progressPictureBox.TabIndex = 38;
        this.progressPictureBox.TabStop = false;
        this.progressPictureBox.Visible = false;

        this.statusStrip.Items.AddRange(new ToolStripItem[] { this.statusLabel });
        this.statusStrip.Location = new Point(0, 200);
        this.statusStrip.Name = StringTable.a(54222);
        this.statusStrip.Size = new Size(504, 22);
        this.statusStrip.TabIndex = 41;
        this.statusStrip.Text = StringTable.a(54222);

        this.statusLabel.Name = StringTable.a(53890);
        this.statusLabel.Size = new Size(489, 17);
        this.statusLabel.Spring = true;
        this.statusLabel.TextAlign = ContentAlignment.MiddleLeft;

        this.separator.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.separator.Location = new Point(16, 81);
        this.separator.Name = StringTable.a(53958);
        this.separator.Size = new Size(478, 2);
        this.separator.TabIndex = 42;
        this.separator.TabStop = false;

        this.helpLinkLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.helpLinkLabel.AutoSize = true;
        this.helpLinkLabel.Location = new Point(424, 9);
        this.helpLinkLabel.Name = StringTable.a(54206);
        this.helpLinkLabel.RightToLeft = RightToLeft.No;
        this.helpLinkLabel.Size = new Size(73, 16);
        this.helpLinkLabel.TabIndex = 43;
        this.helpLinkLabel.TabStop = true;
        this.helpLinkLabel.Text = StringTable.a(54552);

        this.AutoScaleDimensions = new SizeF(8F, 16F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(504, 222);
        this.Controls.Add(this.helpLinkLabel);
        this.Controls.Add(this.separator);
        this.Controls.Add(this.statusStrip);
        this.Controls.Add(this.progressPictureBox);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(this.inputTextBox);
        this.Controls.Add(this.inputLabel);
        this.Controls.Add(this.titleLabel);
        this.Controls.Add(this.descriptionLabel);
        this.Controls.Add(this.iconPictureBox);
        this.Font = new Font(StringTable.a(43007), 9.75F);
        this.Margin = new Padding(4);
        this.Name = StringTable.a(3060);
        this.StartPosition = FormStartPosition.Manual;
        this.Text = StringTable.a(3040);
        ((ISupportInitialize)this.iconPictureBox).EndInit();
        ((ISupportInitialize)this.progressPictureBox).EndInit();
        this.statusStrip.ResumeLayout(false);
        this.statusStrip.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    private static void OnHelpLinkClicked(object sender, EventArgs e)
    {
        HelpLauncher.ShowHelpTopic(AppStrings.Message09);
    }

    private void OnInputTextChanged(object sender, EventArgs e)
    {
        // An empty box disables OK, which also stops Enter from sending an empty value.
        this.okButton.Enabled = !string.IsNullOrEmpty(this.inputTextBox.Text);
    }

    private void OnInputKeyPress(object sender, KeyPressEventArgs e)
    {
        // Enter is routed through the OK button's click, so both paths start the same request.
        if (e.KeyChar == '\r')
        {
            this.okButton.PerformClick();
        }
    }

    private void OnOkButtonClick(object sender, EventArgs e)
    {
        this.StartRequest(this.credential, this.inputTextBox.Text);
    }

    private void OnCancelButtonClick(object sender, EventArgs e)
    {
        this.DialogResult = DialogResult.Cancel;
        this.Close();
    }
}
