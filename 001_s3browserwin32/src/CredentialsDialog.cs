/*
 * Lets the user view and change how a bucket serves documents: turned off, serving index and error
 * documents plus routing rules, or redirecting to another host. When the form is first shown, it
 * enqueues two background tasks. One fetches the current settings and the other resolves the
 * bucket's location to build the endpoint text. Every task goes through TaskProcessor and reports
 * back through a Completed handler, which re-posts itself onto the UI thread with BeginInvoke
 * before touching any control. OK either enqueues a probe task (for the off choice) or an upload
 * of new settings, and the form closes with DialogResult.OK only when that task ends in state 7.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using s3browser_win32;

public class CredentialsDialog : BaseTaskForm
{
    /// <summary>
    /// Last fetched settings; a successful fetch that yields null is shown as the off choice.
    /// </summary>
    private ConnectionSettings settings;

    /// <summary>
    /// Created once in InitGuiControls and kept for the form's life, so its BodyText carries the
    /// routing rules from loading, through editing via the link, to OnOkClick.
    /// </summary>
    private TextInputDialog routingRulesDialog;

    private string bucketName;

    private IContainer components;

    private PictureBox iconPictureBox;

    private Label descriptionLabel;

    private Label titleLabel;

    private Label indexDocumentHintLabel;

    private Label indexDocumentLabel;

    private Label errorDocumentLabel;

    private Label errorDocumentHintLabel;

    private TextBox errorDocumentTextBox;

    private Button okButton;

    private Button cancelButton;

    private PictureBox progressPictureBox;

    private StatusStrip statusStrip;

    private ToolStripStatusLabel statusLabel;

    private SunkenBorderControl separator;

    private TextBox indexDocumentTextBox;

    private TextBox endpointTextBox;

    private Label endpointLabel;

    private Label endpointHintLabel;

    private Button copyEndpointButton;

    private HoverLinkLabel helpLinkLabel;

    private TextBox redirectHostTextBox;

    private Label redirectHostLabel;

    private RadioButton redirectRadioButton;

    private RadioButton disabledRadioButton;

    private RadioButton enabledRadioButton;

    private HoverLinkLabel routingRulesLinkLabel;

    /// <summary>
    /// The order matters here. InitializeComponent creates the controls that InitGuiControls
    /// formats, and bucketName must be set before InitGuiControls uses it. Both loads wait for
    /// Shown, so the form's handle already exists when their callbacks call BeginInvoke.
    /// </summary>
    public CredentialsDialog(string bucket)
        : base(new Size(655, 560))
    {
        InitializeComponent();
        RestoreSizeAndPosition();
        bucketName = bucket;
        InitGuiControls();
        BindToGuiEvents();
        Shown += delegate
        {
            LoadEndpoint(bucketName);
            LoadConfiguration(bucketName);
        };
    }

    private void LoadConfiguration(string bucket)
    {
        ObjectFetchTask task = new ObjectFetchTask(bucket);
        ((AsyncOperation)task).Completed += OnConfigurationLoaded;
        TaskProcessor.Enqueue(task);
    }

    private void OnConfigurationLoaded(AsyncOperation operation)
    {
        // Completed may fire on a worker thread, so the handler re-posts itself to the UI thread
        // and returns, and controls are only changed there.
        if ((InvokeRequired ? true : false))
        {
            BeginInvoke(new AsyncOperation.OperationHandler(OnConfigurationLoaded), operation);
            return;
        }
        // Any state other than 7 counts as failure. One error code from StringTable is dropped
        // silently; every other failure is reported in the status bar.
        if (7 != operation.State)
        {
            if (StringTable.a(7595) != operation.ErrorCode)
            {
                ErrorReporter.ShowErrorReportWithStatus(operation, statusLabel);
            }
            return;
        }
        settings = ((ObjectFetchTask)operation).Result;
        // Null selects the off choice. A redirect fills only the host box. Otherwise the index
        // document, error document and routing rules are filled.
        if (settings == null)
        {
            disabledRadioButton.Checked = true;
        }
        else if (settings.IsRedirect)
        {
            redirectRadioButton.Checked = true;
            redirectHostTextBox.Text = settings.RedirectHost;
        }
        else
        {
            enabledRadioButton.Checked = true;
            indexDocumentTextBox.Text = settings.IndexDocument;
            errorDocumentTextBox.Text = settings.ErrorDocument;
            routingRulesDialog.BodyText = settings.RoutingRules;
        }
        // Setting Checked to the value it already has raises no CheckedChanged event, so this call
        // makes sure the layout matches the loaded state.
        UpdateControls();
    }

    private void LoadEndpoint(string bucket)
    {
        PathMessage message = new PathMessage(bucket);
        ((AsyncOperation)message).Completed += OnEndpointLoaded;
        TaskProcessor.Enqueue(message);
    }

    private void OnEndpointLoaded(AsyncOperation operation)
    {
        if ((InvokeRequired ? true : false))
        {
            BeginInvoke(new AsyncOperation.OperationHandler(OnEndpointLoaded), operation);
        }
        else
        {
            // Failure leaves the endpoint box empty.
            if (7 != operation.State)
            {
                ErrorReporter.ShowErrorReportWithStatus(operation, statusLabel);
                return;
            }
            // The endpoint text is the bucket name, a fixed joining string from StringTable, and
            // the website endpoint the selected account returns for the Location the task
            // resolved.
            endpointTextBox.Text = operation.BucketName + StringTable.a(32880) + AccountManager.SelectedAccount.GetWebsiteEndpoint((operation as PathMessage).Location);
        }
    }

    /// <summary>
    /// Used only when the off choice is confirmed; nothing is uploaded in that case.
    /// </summary>
    private void StartProbe(string bucket)
    {
        ProbeTask task = new ProbeTask(bucket);
        task.Completed += OnProbeCompleted;
        TaskProcessor.Enqueue(task);
    }

    private void OnProbeCompleted(AsyncOperation operation)
    {
        if ((InvokeRequired ? true : false))
        {
            BeginInvoke(new AsyncOperation.OperationHandler(OnProbeCompleted), operation);
            return;
        }
        // On failure the dialog stays open with the error shown, so the user can retry.
        if (7 != operation.State)
        {
            ErrorReporter.ShowErrorReportWithStatus(operation, statusLabel);
        }
        else
        {
            DialogResult = DialogResult.OK;
            Close();
        }
    }

    private void SaveConfiguration(string bucket, ConnectionSettings newSettings)
    {
        UploadObjectTask task = new UploadObjectTask(bucket, newSettings);
        ((AsyncOperation)task).Completed += OnConfigurationSaved;
        TaskProcessor.Enqueue(task);
    }

    private void OnConfigurationSaved(AsyncOperation operation)
    {
        if ((InvokeRequired ? true : false))
        {
            BeginInvoke(new AsyncOperation.OperationHandler(OnConfigurationSaved), operation);
            return;
        }
        // One error code from StringTable gets a warning message box instead of a status-bar
        // report; either way the dialog stays open.
        if (7 != operation.State)
        {
            if (StringTable.a(7628) == operation.ErrorCode)
            {
                MessageBox.Show(StringTable.a(7678), AppStrings.DetailsText, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                ErrorReporter.ShowErrorReportWithStatus(operation, statusLabel);
            }
        }
        else
        {
            DialogResult = DialogResult.OK;
            Close();
        }
    }

    /// <summary>
    /// The tooltip delays are in milliseconds.
    /// </summary>
    protected override void InitGuiControls()
    {
        ToolTip toolTip = default(ToolTip);
        routingRulesDialog = new TextInputDialog(bucketName);
        toolTip = new ToolTip();
        toolTip.AutoPopDelay = 5000;
        toolTip.InitialDelay = 500;
        toolTip.ReshowDelay = 500;
        toolTip.ShowAlways = true;
        // The designer texts of these two radio buttons act as format strings, so any {0}
        // placeholder receives the bucket name.
        disabledRadioButton.Text = string.Format(disabledRadioButton.Text, bucketName);
        enabledRadioButton.Text = string.Format(enabledRadioButton.Text, bucketName);
        toolTip.SetToolTip(copyEndpointButton, StringTable.a(7247));
    }

    protected override void BindToGuiEvents()
    {
        helpLinkLabel.Click += delegate
        {
            HelpLauncher.ShowHelpTopic(AppStrings.Message15);
        };
        copyEndpointButton.Click += delegate
        {
            // num is 0 only when licensed. In that case the endpoint text is copied; otherwise the
            // user is asked whether to open a help topic.
            int num;
            if (LicenseActivator.IsLicensed)
            {
                num = 0;
            }
            else
            {
                num = 1;
            }
            if (num == 0)
            {
                ClipboardHelper.CopyToClipboard(endpointTextBox.Text);
            }
            else
            {
                ShowLicenseRequired(StringTable.a(4553));
            }
        };
        routingRulesLinkLabel.Click += delegate
        {
            routingRulesDialog.ShowDialog();
        };
        // Switching choices raises CheckedChanged on both the old and the new button, so
        // UpdateControls runs twice. This causes no harm because it recomputes everything from the
        // current Checked states.
        redirectRadioButton.CheckedChanged += delegate
        {
            UpdateControls();
        };
        enabledRadioButton.CheckedChanged += delegate
        {
            UpdateControls();
        };
        disabledRadioButton.CheckedChanged += delegate
        {
            UpdateControls();
        };
        cancelButton.Click += delegate
        {
            OnCancelClick();
        };
        okButton.Click += delegate
        {
            OnOkClick();
        };
        // Enter in either document box acts as OK; the redirect host box has no such handler.
        indexDocumentTextBox.KeyPress += OnTextBoxKeyPress;
        errorDocumentTextBox.KeyPress += OnTextBoxKeyPress;
    }

    /// <summary>
    /// For the redirect choice, the routing rules text is still attached to the new settings, taken
    /// from the same dialog as for the enabled choice.
    /// </summary>
    private void OnOkClick()
    {
        if (disabledRadioButton.Checked)
        {
            StartProbe(bucketName);
            return;
        }
        ConnectionSettings newSettings = redirectRadioButton.Checked
            ? new ConnectionSettings(null, null, redirectHostTextBox.Text)
            : new ConnectionSettings(indexDocumentTextBox.Text, errorDocumentTextBox.Text, null);
        newSettings.RoutingRules = routingRulesDialog.BodyText;
        SaveConfiguration(bucketName, newSettings);
    }

    private void OnCancelClick()
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    protected override void UpdateStatusBar(string text)
    {
        statusLabel.Text = text;
    }

    /// <summary>
    /// When animate is true, a task is running, so the spinner shows and the radio buttons and OK
    /// are disabled. UpdateControls then re-applies the enabled state of the hosting fields, which
    /// depends only on the enabled radio button.
    /// </summary>
    protected override void EnableGuiControlsAndShowAnimation(bool animate)
    {
        progressPictureBox.Visible = animate;
        redirectRadioButton.Enabled = !animate;
        disabledRadioButton.Enabled = !animate;
        okButton.Enabled = !animate;
        enabledRadioButton.Enabled = !animate;
        UpdateControls();
    }

    /// <summary>
    /// Visibility follows the redirect choice, while enabled state follows the enabled choice. For
    /// example, with off checked the document fields stay visible but greyed out; with redirect
    /// checked only the host label and box are visible.
    /// </summary>
    private void UpdateControls()
    {
        bool isRedirect = redirectRadioButton.Checked;
        redirectHostLabel.Visible = isRedirect;
        redirectHostTextBox.Visible = isRedirect;
        indexDocumentLabel.Visible = !isRedirect;
        indexDocumentTextBox.Visible = !isRedirect;
        endpointHintLabel.Visible = !isRedirect;
        errorDocumentHintLabel.Visible = !isRedirect;
        copyEndpointButton.Visible = !isRedirect;
        SetHostingControlsEnabled(enabledRadioButton.Checked);
        routingRulesLinkLabel.Visible = !isRedirect;
        endpointLabel.Visible = !isRedirect;
        errorDocumentTextBox.Visible = !isRedirect;
        endpointTextBox.Visible = !isRedirect;
        indexDocumentHintLabel.Visible = !isRedirect;
        errorDocumentLabel.Visible = !isRedirect;
    }

    private void SetHostingControlsEnabled(bool enabled)
    {
        indexDocumentLabel.Enabled = enabled;
        indexDocumentTextBox.Enabled = enabled;
        endpointLabel.Enabled = enabled;
        errorDocumentLabel.Enabled = enabled;
        endpointTextBox.Enabled = enabled;
        routingRulesLinkLabel.Enabled = enabled;
        copyEndpointButton.Enabled = enabled;
        errorDocumentTextBox.Enabled = enabled;
    }

    /// <summary>
    /// Enter arrives in KeyPress as a carriage return, which is turned into a click on OK.
    /// </summary>
    private void OnTextBoxKeyPress(object sender, KeyPressEventArgs on)
    {
        if ('\r' == on.KeyChar)
        {
            okButton.PerformClick();
        }
    }

    /// <summary>
    /// Answering Yes opens the help topic built from topic; any other answer does nothing.
    /// </summary>
    private static void ShowLicenseRequired(string topic)
    {
        DialogResult ds = MessageBox.Show(s3browser_win32.Properties.Resources.Text51 + StringTable.a(36193) + s3browser_win32.Properties.Resources.Text44, AppStrings.DetailsText, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
        if (DialogResult.Yes == ds)
        {
            HelpLauncher.ShowHelpTopic(AppStrings.BuildLink(topic));
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The OK and copy buttons start disabled and the redirect host controls start hidden. Those
    /// host controls sit at the same place as the index document controls, and UpdateControls shows
    /// only one of the two sets.
    /// </summary>
    private void InitializeComponent()
    {
        iconPictureBox = new PictureBox();
        descriptionLabel = new Label();
        titleLabel = new Label();
        indexDocumentHintLabel = new Label();
        indexDocumentLabel = new Label();
        errorDocumentLabel = new Label();
        errorDocumentHintLabel = new Label();
        errorDocumentTextBox = new TextBox();
        okButton = new Button();
        cancelButton = new Button();
        progressPictureBox = new PictureBox();
        statusStrip = new StatusStrip();
        statusLabel = new ToolStripStatusLabel();
        separator = new SunkenBorderControl();
        indexDocumentTextBox = new TextBox();
        endpointTextBox = new TextBox();
        endpointLabel = new Label();
        endpointHintLabel = new Label();
        copyEndpointButton = new Button();
        helpLinkLabel = new HoverLinkLabel();
        redirectHostTextBox = new TextBox();
        redirectHostLabel = new Label();
        redirectRadioButton = new RadioButton();
        disabledRadioButton = new RadioButton();
        enabledRadioButton = new RadioButton();
        routingRulesLinkLabel = new HoverLinkLabel();
        ((System.ComponentModel.ISupportInitialize)iconPictureBox).BeginInit();
        ((System.ComponentModel.ISupportInitialize)progressPictureBox).BeginInit();
        statusStrip.SuspendLayout();
        SuspendLayout();
        iconPictureBox.Image = s3browser_win32.Properties.Resources.Image81;
        iconPictureBox.Location = new Point(16, 15);
        iconPictureBox.Margin = new Padding(4);
        iconPictureBox.Name = StringTable.a(54548);
        iconPictureBox.Size = new Size(48, 48);
        iconPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
        iconPictureBox.TabIndex = 0;
        iconPictureBox.TabStop = false;
        descriptionLabel.AutoSize = true;
        descriptionLabel.Location = new Point(79, 47);
        descriptionLabel.Margin = new Padding(4, 0, 4, 0);
        descriptionLabel.Name = StringTable.a(54269);
        descriptionLabel.Size = new Size(412, 16);
        descriptionLabel.TabIndex = 4;
        descriptionLabel.Text = StringTable.a(7335);
        titleLabel.AutoSize = true;
        titleLabel.Font = new Font(StringTable.a(43007), 9.75f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
        titleLabel.Location = new Point(79, 15);
        titleLabel.Margin = new Padding(4, 0, 4, 0);
        titleLabel.Name = StringTable.a(53944);
        titleLabel.Size = new Size(160, 16);
        titleLabel.TabIndex = 14;
        titleLabel.Text = StringTable.a(7809);
        indexDocumentHintLabel.AutoSize = true;
        indexDocumentHintLabel.ForeColor = SystemColors.ControlDarkDark;
        indexDocumentHintLabel.Location = new Point(22, 235);
        indexDocumentHintLabel.Name = StringTable.a(8140);
        indexDocumentHintLabel.Size = new Size(471, 16);
        indexDocumentHintLabel.TabIndex = 19;
        indexDocumentHintLabel.Text = StringTable.a(8190);
        indexDocumentLabel.AutoSize = true;
        indexDocumentLabel.Location = new Point(13, 185);
        indexDocumentLabel.Name = StringTable.a(7726);
        indexDocumentLabel.Size = new Size(105, 16);
        indexDocumentLabel.TabIndex = 20;
        indexDocumentLabel.Text = StringTable.a(7772);
        errorDocumentLabel.AutoSize = true;
        errorDocumentLabel.Location = new Point(13, 270);
        errorDocumentLabel.Name = StringTable.a(4537);
        errorDocumentLabel.Size = new Size(102, 16);
        errorDocumentLabel.TabIndex = 23;
        errorDocumentLabel.Text = StringTable.a(4527);
        errorDocumentHintLabel.AutoSize = true;
        errorDocumentHintLabel.ForeColor = SystemColors.ControlDarkDark;
        errorDocumentHintLabel.Location = new Point(22, 320);
        errorDocumentHintLabel.Name = StringTable.a(4575);
        errorDocumentHintLabel.Size = new Size(382, 16);
        errorDocumentHintLabel.TabIndex = 22;
        errorDocumentHintLabel.Text = StringTable.a(7394);
        errorDocumentTextBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
        errorDocumentTextBox.Location = new Point(25, 295);
        errorDocumentTextBox.Name = StringTable.a(7971);
        errorDocumentTextBox.Size = new Size(601, 22);
        errorDocumentTextBox.TabIndex = 2;
        okButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
        okButton.Enabled = false;
        okButton.Image = s3browser_win32.Properties.Resources.Image138;
        okButton.Location = new Point(418, 460);
        okButton.Margin = new Padding(4);
        okButton.Name = StringTable.a(49564);
        okButton.Size = new Size(100, 36);
        okButton.TabIndex = 3;
        okButton.Text = StringTable.a(49540);
        okButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        okButton.UseVisualStyleBackColor = true;
        cancelButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
        cancelButton.DialogResult = DialogResult.Cancel;
        cancelButton.Image = s3browser_win32.Properties.Resources.Image29;
        cancelButton.Location = new Point(526, 460);
        cancelButton.Margin = new Padding(4);
        cancelButton.Name = StringTable.a(54121);
        cancelButton.Size = new Size(100, 36);
        cancelButton.TabIndex = 4;
        cancelButton.Text = StringTable.a(54572);
        cancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        cancelButton.UseVisualStyleBackColor = true;
        progressPictureBox.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
        progressPictureBox.Image = s3browser_win32.Properties.Resources.Image189;
        progressPictureBox.Location = new Point(386, 466);
        progressPictureBox.Name = StringTable.a(54564);
        progressPictureBox.Size = new Size(25, 25);
        progressPictureBox.TabIndex = 38;
        progressPictureBox.TabStop = false;
        progressPictureBox.Visible = false;
        statusStrip.Items.AddRange(new ToolStripItem[]
        {
            statusLabel
        });
        statusStrip.Location = new Point(0, 500);
        statusStrip.Name = StringTable.a(54222);
        statusStrip.Size = new Size(639, 22);
        statusStrip.TabIndex = 41;
        statusStrip.Text = StringTable.a(54222);
        statusLabel.Name = StringTable.a(53890);
        statusLabel.Size = new Size(624, 17);
        statusLabel.Spring = true;
        statusLabel.TextAlign = ContentAlignment.MiddleLeft;
        separator.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
        separator.Location = new Point(16, 81);
        separator.Name = StringTable.a(53958);
        separator.Size = new Size(610, 2);
        separator.TabIndex = 42;
        separator.TabStop = false;
        indexDocumentTextBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
        indexDocumentTextBox.Location = new Point(25, 210);
        indexDocumentTextBox.Name = StringTable.a(8022);
        indexDocumentTextBox.Size = new Size(601, 22);
        indexDocumentTextBox.TabIndex = 1;
        endpointTextBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
        endpointTextBox.Location = new Point(25, 380);
        endpointTextBox.Name = StringTable.a(7756);
        endpointTextBox.ReadOnly = true;
        endpointTextBox.Size = new Size(569, 22);
        endpointTextBox.TabIndex = 47;
        endpointLabel.AutoSize = true;
        endpointLabel.Location = new Point(13, 355);
        endpointLabel.Name = StringTable.a(7800);
        endpointLabel.Size = new Size(116, 16);
        endpointLabel.TabIndex = 49;
        endpointLabel.Text = StringTable.a(7849);
        endpointHintLabel.AutoSize = true;
        endpointHintLabel.ForeColor = SystemColors.ControlDarkDark;
        endpointHintLabel.Location = new Point(22, 405);
        endpointHintLabel.Name = StringTable.a(7899);
        endpointHintLabel.Size = new Size(337, 16);
        endpointHintLabel.TabIndex = 48;
        endpointHintLabel.Text = StringTable.a(7922);
        copyEndpointButton.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
        copyEndpointButton.Enabled = false;
        copyEndpointButton.Image = s3browser_win32.Properties.Resources.Image64;
        copyEndpointButton.Location = new Point(601, 379);
        copyEndpointButton.Margin = new Padding(4);
        copyEndpointButton.Name = StringTable.a(7871);
        copyEndpointButton.Size = new Size(25, 25);
        copyEndpointButton.TabIndex = 50;
        copyEndpointButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        copyEndpointButton.UseVisualStyleBackColor = true;
        helpLinkLabel.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
        helpLinkLabel.AutoSize = true;
        helpLinkLabel.Location = new Point(553, 9);
        helpLinkLabel.Name = StringTable.a(54206);
        helpLinkLabel.RightToLeft = RightToLeft.No;
        helpLinkLabel.Size = new Size(73, 16);
        helpLinkLabel.TabIndex = 51;
        helpLinkLabel.TabStop = true;
        helpLinkLabel.Text = StringTable.a(54552);
        redirectHostTextBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
        redirectHostTextBox.Location = new Point(25, 210);
        redirectHostTextBox.Name = StringTable.a(8106);
        redirectHostTextBox.Size = new Size(601, 22);
        redirectHostTextBox.TabIndex = 56;
        redirectHostTextBox.Visible = false;
        redirectHostLabel.AutoSize = true;
        redirectHostLabel.Location = new Point(13, 185);
        redirectHostLabel.Name = StringTable.a(7272);
        redirectHostLabel.Size = new Size(148, 16);
        redirectHostLabel.TabIndex = 57;
        redirectHostLabel.Text = StringTable.a(7309);
        redirectHostLabel.Visible = false;
        redirectRadioButton.AutoSize = true;
        redirectRadioButton.Location = new Point(16, 149);
        redirectRadioButton.Name = StringTable.a(4363);
        redirectRadioButton.Size = new Size(276, 20);
        redirectRadioButton.TabIndex = 60;
        redirectRadioButton.Text = StringTable.a(4387);
        redirectRadioButton.UseVisualStyleBackColor = true;
        disabledRadioButton.AutoSize = true;
        disabledRadioButton.Location = new Point(16, 97);
        disabledRadioButton.Name = StringTable.a(4468);
        disabledRadioButton.Size = new Size(277, 20);
        disabledRadioButton.TabIndex = 59;
        disabledRadioButton.Text = StringTable.a(4458);
        disabledRadioButton.UseVisualStyleBackColor = true;
        enabledRadioButton.AutoSize = true;
        enabledRadioButton.Location = new Point(16, 123);
        enabledRadioButton.Name = StringTable.a(8005);
        enabledRadioButton.Size = new Size(236, 20);
        enabledRadioButton.TabIndex = 58;
        enabledRadioButton.Text = StringTable.a(8060);
        enabledRadioButton.UseVisualStyleBackColor = true;
        routingRulesLinkLabel.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
        routingRulesLinkLabel.AutoSize = true;
        routingRulesLinkLabel.Location = new Point(13, 470);
        routingRulesLinkLabel.Name = StringTable.a(8090);
        routingRulesLinkLabel.RightToLeft = RightToLeft.No;
        routingRulesLinkLabel.Size = new Size(156, 16);
        routingRulesLinkLabel.TabIndex = 61;
        routingRulesLinkLabel.TabStop = true;
        routingRulesLinkLabel.Text = StringTable.a(8112);
        AutoScaleDimensions = new SizeF(8f, 16f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(639, 522);
        Controls.Add(routingRulesLinkLabel);
        Controls.Add(redirectRadioButton);
        Controls.Add(redirectHostLabel);
        Controls.Add(redirectHostTextBox);
        Controls.Add(helpLinkLabel);
        Controls.Add(copyEndpointButton);
        Controls.Add(endpointHintLabel);
        Controls.Add(endpointLabel);
        Controls.Add(endpointTextBox);
        Controls.Add(indexDocumentTextBox);
        Controls.Add(separator);
        Controls.Add(statusStrip);
        Controls.Add(progressPictureBox);
        Controls.Add(cancelButton);
        Controls.Add(okButton);
        Controls.Add(errorDocumentTextBox);
        Controls.Add(errorDocumentLabel);
        Controls.Add(indexDocumentLabel);
        Controls.Add(disabledRadioButton);
        Controls.Add(enabledRadioButton);
        Controls.Add(errorDocumentHintLabel);
        Controls.Add(indexDocumentHintLabel);
        Controls.Add(titleLabel);
        Controls.Add(descriptionLabel);
        Controls.Add(iconPictureBox);
        Font = new Font(StringTable.a(43007), 9.75f);
        Margin = new Padding(4);
        Name = StringTable.a(7831);
        StartPosition = FormStartPosition.Manual;
        Text = StringTable.a(7809);
        ((System.ComponentModel.ISupportInitialize)iconPictureBox).EndInit();
        ((System.ComponentModel.ISupportInitialize)progressPictureBox).EndInit();
        statusStrip.ResumeLayout(false);
        statusStrip.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
