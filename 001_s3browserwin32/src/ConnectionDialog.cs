/*
 * Loads an account's stored mode setting in the background once the dialog is shown, mirrors it
 * onto two checkboxes, and queues a save when the user confirms a different choice. Both the load
 * and the save are queued on TaskProcessor. Their Completed handlers use BeginInvoke to move back
 * to the UI thread before they touch any control. The key text box is written back to the selected
 * account's Remarks on OK. A save closes the dialog with OK only after its task reports state 7.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using s3browser_win32.Properties;


public class ConnectionDialog : BaseTaskForm
{
    private string accountName;
    private ModeSetting currentSetting;
    private IContainer components = null;
    private PictureBox iconPictureBox;
    private Label warningLabel;
    private Label titleLabel;
    private CheckBox modeCheckBox;
    private Label modeLabel;
    private Label modeHintLabel;
    private Button okButton;
    private Button cancelButton;
    private PictureBox progressPictureBox;
    private StatusStrip statusStrip;
    private ToolStripStatusLabel statusLabel;
    private HoverLinkLabel helpLinkLabel;
    private SunkenBorderControl separator;
    private CheckBox keyCheckBox;
    private ParentTintedTextBox keyHintTextBox;
    private ParentTintedTextBox keyInfoTextBox;
    private TextBox keyTextBox;
    private Label keyLabel;

    /// <summary>
    /// Base receives the default form size. InitializeComponent must run first because every later
    /// step reads its controls. accountName is stored before InitGuiControls, which puts it in
    /// modeLabel.
    /// </summary>
    public ConnectionDialog(string accountName)
        : base(new Size(565, 450))
    {
        InitializeComponent();
        this.accountName = accountName;
        RestoreSizeAndPosition();

        BindToGuiEvents();
        InitGuiControls();
        // Loading on Shown rather than here lets the window appear before the queued task runs.
        Shown += (sender, args) => DealWithProxyIfNeeded(this.accountName);
    }

    /// <summary>
    /// Completion handler for the save task. State 7 closes the dialog with OK, and any other state
    /// is reported in statusLabel.
    /// </summary>
    private void SetStatusBarTextThreadSafe(AsyncOperation operation)
    {
        if (InvokeRequired)
        {
            // Completed may fire off the UI thread, so the call is re-posted to the form's thread
            // and this invocation stops.
            BeginInvoke(new AsyncOperation.OperationHandler(SetStatusBarTextThreadSafe), new object[] { operation });
            return;
        }

        if (operation.State == 7)
        {
            DialogResult = DialogResult.OK;
            Close();
        }
        else
        {
            ErrorReporter.ShowErrorReportWithStatus(operation, statusLabel);
        }
    }

    private void UpdateProxyStatusPlaceholder(AsyncOperation operation)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new AsyncOperation.OperationHandler(UpdateProxyStatusPlaceholder), new object[] { operation });
            return;
        }

        DownloadTask fs = (DownloadTask)operation;

        // currentSetting stays unset until this load succeeds; without it ProceedWithPut saves the
        // chosen setting.
        modeCheckBox.Checked = fs.Result.IsModeZero;
        currentSetting = fs.Result;
        keyCheckBox.Checked = fs.Result.Flag;

    }

    /// <summary>
    /// Completion handler for the load task: state 7 applies the loaded setting, and any other
    /// state is reported in the status bar.
    /// </summary>
    private void SetStatusBarTextThreadSafe2(AsyncOperation operation)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new AsyncOperation.OperationHandler(SetStatusBarTextThreadSafe2), new object[] { operation });
            return;
        }

        if (operation.State == 7)
        {
            UpdateProxyStatusPlaceholder(operation);
        }
        else
        {
            ErrorReporter.ShowErrorReportWithStatus(operation, statusLabel);
        }

    }

    /// <summary>
    /// Queues the load for the given account. Its result reaches UpdateProxyStatusPlaceholder
    /// through SetStatusBarTextThreadSafe2.
    /// </summary>
    private void DealWithProxyIfNeeded(string account)
    {
        DownloadTask task = new DownloadTask(account);
        ((AsyncOperation)task).Completed += new AsyncOperation.OperationHandler(SetStatusBarTextThreadSafe2);
        TaskProcessor.Enqueue(task);
    }


    /// <summary>
    /// Queues the save, passing the setting's Flag separately. SetStatusBarTextThreadSafe decides
    /// whether the dialog closes.
    /// </summary>
    private void ProceedWithPutThreadSafe(string account, ModeSetting setting)
    {
        UploadTask2 task = new UploadTask2(account, setting, setting.Flag);
        ((AsyncOperation)task).Completed += new AsyncOperation.OperationHandler(SetStatusBarTextThreadSafe);
        TaskProcessor.Enqueue(task);
    }


    protected override void BindToGuiEvents()
    {
        helpLinkLabel.Click += (sender, args) => { HelpLauncher.ShowHelpTopic(AppStrings.Message42); };

        modeCheckBox.CheckedChanged += (sender, args) => { ToggleProxyPlaceholderControls(true); };

        // Clicking the account name label toggles the checkbox, so it acts as the checkbox's
        // caption.
        modeLabel.Click += (sender, args) =>
        {
            modeCheckBox.Checked = !modeCheckBox.Checked;
        };

        keyCheckBox.CheckedChanged += (sender, args) =>
        {
            ToggleProxyKeyControls(true);
            // Re-evaluates whether OK may be enabled, since checking the key box can make an empty
            // key block it.
            ToggleBuckets();
        };

        keyTextBox.KeyUp += (sender, args) =>
        {
            ProceedWithPutIfEnter(args.KeyCode);
        };

        keyTextBox.TextChanged += (sender, args) =>
        {
            ToggleBuckets();
        };

        okButton.Click += (sender, args) =>
        {
            ProceedWithPut();
        };

        cancelButton.Click += (sender, args) =>
            {
                DialogResult = DialogResult.Cancel;
                Close();
            };
    }


    protected override void InitGuiControls()
    {
        modeLabel.Text = accountName;
        // Places the label 2 px inside the checkbox's right edge so it reads as the checkbox text.
        modeLabel.Left = modeCheckBox.Left + modeCheckBox.Width - 2;

        keyInfoTextBox.Text = StringTable.a(6916);
        keyInfoTextBox.Text += StringTable.a(6356);
        keyInfoTextBox.Text += StringTable.a(6977);
        // Prefills the key box from the selected account, not necessarily the account passed to
        // the constructor.
        keyTextBox.Text = AccountManager.SelectedAccount.Remarks;
    }

    protected override void UpdateStatusBar(string text)
    {
        statusLabel.Text = text;
    }


    protected override void EnableGuiControlsAndShowAnimation(bool animate)
    {
        progressPictureBox.Visible = animate;
        modeCheckBox.Enabled = !animate;
        ToggleProxyPlaceholderControls(!animate);
        okButton.Enabled = !animate;
        modeLabel.Enabled = !animate;
    }


    /// <summary>
    /// The enabled argument is ANDed with modeCheckBox. For example, a call with true while
    /// modeCheckBox is unchecked disables the hint, keyCheckBox and all key controls.
    /// </summary>
    private void ToggleProxyPlaceholderControls(bool enabled)
    {
        enabled &= modeCheckBox.Checked;
        modeHintLabel.Enabled = enabled;
        keyCheckBox.Enabled = enabled;
        keyHintTextBox.Enabled = enabled;
        ToggleProxyKeyControls(enabled);
    }

    private void ToggleProxyKeyControls(bool enabled)
    {
        enabled &= keyCheckBox.Checked;
        keyLabel.Enabled = enabled;
        keyInfoTextBox.Enabled = enabled;
        keyTextBox.Enabled = enabled;
    }

    /// <summary>
    /// PerformClick does nothing while okButton is disabled, so Enter cannot bypass the empty-key
    /// rule.
    /// </summary>
    private void ProceedWithPutIfEnter(Keys key)
    {
        if (Keys.Enter == key)
        {
            okButton.PerformClick();
        }
    }

    /// <summary>
    /// OK starts disabled, and this is one of the two places in this class that enable it. It
    /// requires non-empty key text only while keyCheckBox is checked.
    /// </summary>
    private void ToggleBuckets()
    {
        if (keyCheckBox.Checked)
            okButton.Enabled = !string.IsNullOrEmpty(keyTextBox.Text);
        else
            okButton.Enabled = true;
    }

    /// <summary>
    /// Remarks is saved and the accounts reloaded before the mode decision, so a changed key is
    /// kept even when no save task is queued.
    /// </summary>
    private void ProceedWithPut()
    {
        if (AccountManager.SelectedAccount.Remarks != keyTextBox.Text)
        {
            AccountManager.SelectedAccount.Remarks = keyTextBox.Text;
            AccountManager.ReloadAccounts();
        }

        // A checked modeCheckBox maps to mode 0 and an unchecked one to mode 1.
        ModeSetting proxyCred = new ModeSetting(modeCheckBox.Checked ? 0 : 1, keyCheckBox.Checked);
        // Example: with the box unchecked (mode 1) and a loaded setting of mode two, the dialog
        // closes with OK and queues nothing.
        if (proxyCred.IsModeOne && currentSetting != null && currentSetting.IsModeTwo)
        {
            DialogResult = DialogResult.OK;
            Close();
        }
        else if (currentSetting == proxyCred)
        {
            DialogResult = DialogResult.OK;
            Close();
        }
        else
        {
            ProceedWithPutThreadSafe(accountName, proxyCred);
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(ConnectionDialog));
        iconPictureBox = new PictureBox();
        warningLabel = new Label();
        titleLabel = new Label();
        modeCheckBox = new CheckBox();
        modeLabel = new Label();
        modeHintLabel = new Label();
        okButton = new Button();
        cancelButton = new Button();
        progressPictureBox = new PictureBox();
        statusStrip = new StatusStrip();
        statusLabel = new ToolStripStatusLabel();
        helpLinkLabel = new HoverLinkLabel();
        separator = new SunkenBorderControl();
        keyCheckBox = new CheckBox();
        keyHintTextBox = new ParentTintedTextBox();
        keyTextBox = new TextBox();
        keyLabel = new Label();
        keyInfoTextBox = new ParentTintedTextBox();
        ((ISupportInitialize)(iconPictureBox)).BeginInit();
        ((ISupportInitialize)(progressPictureBox)).BeginInit();
        statusStrip.SuspendLayout();
        SuspendLayout();
        iconPictureBox.Image = Resources.Image188;
        iconPictureBox.Location = new Point(16, 15);
        iconPictureBox.Margin = new Padding(4);
        iconPictureBox.Name = "_1";
        iconPictureBox.Size = new Size(48, 48);
        iconPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
        iconPictureBox.TabIndex = 0;
        iconPictureBox.TabStop = false;
        warningLabel.AutoSize = true;
        warningLabel.Location = new Point(79, 47);
        warningLabel.Margin = new Padding(4, 0, 4, 0);
        warningLabel.Name = "_2";
        warningLabel.Size = new Size(245, 16);
        warningLabel.TabIndex = 4;
        warningLabel.Text = "*** WARNING: YOU DO NOT NEED A PROXY SERVER in all 99.9% of the cases ***";
        titleLabel.AutoSize = true;
        titleLabel.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
        titleLabel.Location = new Point(79, 15);
        titleLabel.Margin = new Padding(4, 0, 4, 0);
        titleLabel.Name = "_3";
        titleLabel.Size = new Size(193, 16);
        titleLabel.TabIndex = 14;
        titleLabel.Text = "Transfer PUT";
        modeCheckBox.AutoSize = true;
        modeCheckBox.Location = new Point(16, 97);
        modeCheckBox.Name = "_4";
        modeCheckBox.Size = new Size(196, 20);
        modeCheckBox.TabIndex = 15;
        modeCheckBox.Text = "Use HTTP Web Proxy for this transfer";
        modeCheckBox.UseVisualStyleBackColor = true;
        modeLabel.AutoSize = true;
        modeLabel.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold);
        modeLabel.Location = new Point(326, 98);
        modeLabel.Name = "_5";
        modeLabel.Size = new Size(207, 16);
        modeLabel.TabIndex = 16;
        modeLabel.Text = "Specify proxy server and its port";
        modeHintLabel.AutoSize = true;
        modeHintLabel.ForeColor = SystemColors.ControlDarkDark;
        modeHintLabel.Location = new Point(30, 121);
        modeHintLabel.Name = "_6";
        modeHintLabel.Size = new Size(386, 16);
        modeHintLabel.TabIndex = 18;
        modeHintLabel.Text = "Example for Apache Web Server: mycorpproxy.com:80";
        okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        okButton.Enabled = false;
        okButton.Image = Resources.Image138;
        okButton.Location = new Point(330, 350);
        okButton.Name = "_7";
        okButton.Size = new Size(100, 36);
        okButton.TabIndex = 25;
        okButton.Text = "     OK";
        okButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        okButton.UseVisualStyleBackColor = true;
        cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        cancelButton.DialogResult = DialogResult.Cancel;
        cancelButton.Image = Resources.Image29;
        cancelButton.Location = new Point(438, 350);
        cancelButton.Margin = new Padding(4);
        cancelButton.Name = "_8";
        cancelButton.Size = new Size(100, 36);
        cancelButton.TabIndex = 26;
        cancelButton.Text = "Cancel";
        cancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        cancelButton.UseVisualStyleBackColor = true;
        progressPictureBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        progressPictureBox.Image = Resources.Image189;
        progressPictureBox.Location = new Point(298, 356);
        progressPictureBox.Name = "_9";
        progressPictureBox.Size = new Size(25, 25);
        progressPictureBox.TabIndex = 38;
        progressPictureBox.TabStop = false;
        progressPictureBox.Visible = false;
        statusStrip.Items.AddRange(new ToolStripItem[] { statusLabel });
        statusStrip.Location = new Point(0, 390);
        statusStrip.Name = "_a";
        statusStrip.Size = new Size(549, 22);
        statusStrip.TabIndex = 41;
        statusStrip.Text = "statusStrip1";
        statusLabel.Name = "_b";
        statusLabel.Size = new Size(534, 17);
        statusLabel.Spring = true;
        statusLabel.TextAlign = ContentAlignment.MiddleLeft;
        helpLinkLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        helpLinkLabel.AutoSize = true;
        helpLinkLabel.Location = new Point(465, 9);
        helpLinkLabel.Name = "_c";
        helpLinkLabel.RightToLeft = RightToLeft.No;
        helpLinkLabel.Size = new Size(73, 16);
        helpLinkLabel.TabIndex = 42;
        helpLinkLabel.TabStop = true;
        helpLinkLabel.Text = "Check updates";
        separator.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        separator.Location = new Point(16, 81);
        separator.Name = "_d";
        separator.Size = new Size(522, 2);
        separator.TabIndex = 44;
        separator.TabStop = false;
        keyCheckBox.AutoSize = true;
        keyCheckBox.Location = new Point(16, 154);
        keyCheckBox.Name = "_e";
        keyCheckBox.Size = new Size(144, 20);
        keyCheckBox.TabIndex = 45;
        keyCheckBox.Text = "Use network proxy key";
        keyCheckBox.UseVisualStyleBackColor = true;
        keyHintTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        keyHintTextBox.BackColor = SystemColors.Control;
        keyHintTextBox.BorderStyle = BorderStyle.None;
        keyHintTextBox.ForeColor = SystemColors.ControlDarkDark;
        keyHintTextBox.Location = new Point(33, 178);
        keyHintTextBox.Multiline = true;
        keyHintTextBox.Name = "_f";
        keyHintTextBox.ReadOnly = true;
        keyHintTextBox.Size = new Size(505, 39);
        keyHintTextBox.TabIndex = 46;
        keyHintTextBox.TabStop = false;
        keyHintTextBox.Text = "Proxy server needs username & password. Specify them as host.doamin.com:1234:username:password";
        keyTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        keyTextBox.Location = new Point(33, 253);
        keyTextBox.Name = "_10";
        keyTextBox.Size = new Size(505, 22);
        keyTextBox.TabIndex = 49;
        keyLabel.AutoSize = true;
        keyLabel.ForeColor = SystemColors.ControlText;
        keyLabel.Location = new Point(13, 227);
        keyLabel.Name = "_11";
        keyLabel.Size = new Size(123, 16);
        keyLabel.TabIndex = 48;
        keyLabel.Text = "Network proxy key";
        keyInfoTextBox.AcceptsReturn = true;
        keyInfoTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        keyInfoTextBox.BackColor = SystemColors.Control;
        keyInfoTextBox.BorderStyle = BorderStyle.None;
        keyInfoTextBox.ForeColor = SystemColors.ControlDarkDark;
        keyInfoTextBox.Location = new Point(33, 283);
        keyInfoTextBox.Multiline = true;
        keyInfoTextBox.Name = "_12";
        keyInfoTextBox.ReadOnly = true;
        keyInfoTextBox.Size = new Size(505, 49);
        keyInfoTextBox.TabIndex = 50;
        keyInfoTextBox.TabStop = false;
        keyInfoTextBox.Text = resources.GetString("_13");
        AutoScaleDimensions = new SizeF(8F, 16F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(549, 412);
        Controls.Add(keyInfoTextBox);
        Controls.Add(keyTextBox);
        Controls.Add(keyLabel);
        Controls.Add(keyHintTextBox);
        Controls.Add(keyCheckBox);
        Controls.Add(separator);
        Controls.Add(helpLinkLabel);
        Controls.Add(statusStrip);
        Controls.Add(progressPictureBox);
        Controls.Add(okButton);
        Controls.Add(cancelButton);
        Controls.Add(modeHintLabel);
        Controls.Add(modeLabel);
        Controls.Add(modeCheckBox);
        Controls.Add(titleLabel);
        Controls.Add(warningLabel);
        Controls.Add(iconPictureBox);
        Font = new Font("Segoe UI", 9.75F);
        Margin = new Padding(4);
        Name = "Form3";
        StartPosition = FormStartPosition.Manual;
        Text = "Transfer PUT";
        ((ISupportInitialize)(iconPictureBox)).EndInit();
        ((ISupportInitialize)(progressPictureBox)).EndInit();
        statusStrip.ResumeLayout(false);
        statusStrip.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
