/*
 * Lets the user pick one of three modes for a single bucket (disabled, enabled with index and
 * error document names, or redirect to a host) and stores the choice through operations queued on
 * DownloadQueue. When the form is shown it queues an endpoint lookup and a settings read. Their
 * callbacks move to the UI thread with BeginInvoke, fill the fields and check the matching radio
 * button. UpdateControls derives field visibility and enablement from the radio buttons, and all
 * three radio handlers, the settings callback and the progress toggle call it. Save queues either
 * a delete (disabled) or a write of a new ConnectionSettings, and a state-7 result closes the form
 * with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class ConnectionDialog2 : BackgroundTaskForm
{
    /// <summary>
    /// Last settings read from the bucket, or null when none came back; OnSaveClick builds a new
    /// instance instead of editing this one.
    /// </summary>
    private ConnectionSettings settings;

    /// <summary>
    /// Holds the rules text edited through rulesLink; its BodyText is filled on load and copied
    /// into field d on save.
    /// </summary>
    private MessageDialog rulesDialog;

    private string bucketName;

    private IContainer components = null;

    private PictureBox logoPictureBox;

    private Label messageLabel;

    private Label titleLabel;

    private Label indexExampleLabel;

    private Label indexDocumentLabel;

    private Label errorDocumentLabel;

    private Label errorExampleLabel;

    private TextBox errorDocumentTextBox;

    private Button saveButton;

    private Button cancelButton;

    private PictureBox progressPictureBox;

    private StatusStrip statusStrip;

    private ToolStripStatusLabel statusLabel;

    private BorderedUserControl lineTop;

    private TextBox indexDocumentTextBox;

    private TextBox endpointTextBox;

    private Label endpointLabel;

    private Label endpointExampleLabel;

    private Button copyEndpointButton;

    private HoverLinkLabel helpLink;

    private TextBox redirectHostTextBox;

    private Label redirectHostLabel;

    private RadioButton redirectRadioButton;

    private RadioButton disableRadioButton;

    private RadioButton enableRadioButton;

    private HoverLinkLabel rulesLink;

    /// <summary>
    /// The bucket name is stored before InitGuiControls because that method formats the radio texts
    /// with it and creates rulesDialog for it. Loading waits for Shown, so rulesDialog already
    /// exists when OnSettingsLoaded writes to it.
    /// </summary>
    public ConnectionDialog2(string a) : base(new System.Drawing.Size(655, 560))
    {
        this.InitializeComponent();
        this.RestoreSizeAndPosition();
        this.bucketName = a;
        InitGuiControls();
        BindToGuiEvents();
        // Starting the async loads only after the form is shown means the window handle exists,
        // and BeginInvoke in the callbacks needs that handle.
        this.Shown += new System.EventHandler(this.OnFormShown);
    }

    /// <summary>
    /// Queues a settings read for bucket a; the result arrives in OnSettingsLoaded, possibly on a
    /// worker thread.
    /// </summary>
    private void LoadSettings(string a)
    {
        ValueCodes task = new ValueCodes(a);
        ((AsyncOperation)task).a += new AsyncOperation.OperationHandler(this.OnSettingsLoaded);
        DownloadQueue.h(task);
    }

    /// <summary>
    /// Re-posts itself to the UI thread if needed, then maps the result to a mode. Null settings
    /// checks disable, hi_ true checks redirect and shows host c, otherwise enable is checked and
    /// cbt, cbu and d fill the two text boxes and the rules dialog.
    /// </summary>
    private void OnSettingsLoaded(AsyncOperation a)
    {
        if (this.InvokeRequired)
        {
            AsyncOperation.OperationHandler handler = new AsyncOperation.OperationHandler(this.OnSettingsLoaded);
            object[] args = new object[] { a };
            this.BeginInvoke(handler, args);
            return;
        }
        // Only state 7 applies results; any other state falls through to error reporting below.
        if (7 == a.State)
        {
            this.settings = ((ValueCodes)a).cbv;
            if (this.settings == null)
            {
                this.disableRadioButton.Checked = true;
            }
            else if (this.settings.hi_)
            {
                this.redirectRadioButton.Checked = true;
                this.redirectHostTextBox.Text = this.settings.c;
            }
            else
            {
                this.enableRadioButton.Checked = true;
                this.indexDocumentTextBox.Text = this.settings.cbt;
                this.errorDocumentTextBox.Text = this.settings.cbu;
                this.rulesDialog.BodyText = this.settings.d;
            }
            // Checking a radio button also fires its CheckedChanged handler, but this direct call
            // makes sure the layout matches even if the button was already checked.
            this.UpdateControls();
            return;
        }
        // An error code equal to string-table entry 6128 is left out of the status bar; all other
        // failures are shown there.
        if (StringTable.a(6128) != a.ErrorCode)
        {
            TransferErrorReporter.ShowTransferErrorInLabel(a, this.statusLabel);
        }
    }

    private void LoadEndpoint(string a)
    {
        AclRequest request = new AclRequest(a);
        ((AsyncOperation)request).a += new AsyncOperation.OperationHandler(this.OnEndpointLoaded);
        DownloadQueue.h(request);
    }

    /// <summary>
    /// Fills the read-only endpoint box with the bucket name, a string-table separator and the
    /// selected provider's h result for the request's a value. Any state other than 7 is reported
    /// in the status bar and the box stays empty.
    /// </summary>
    private void OnEndpointLoaded(AsyncOperation a)
    {
        if (this.InvokeRequired)
        {
            AsyncOperation.OperationHandler handler = new AsyncOperation.OperationHandler(this.OnEndpointLoaded);
            object[] args = new object[] { a };
            this.BeginInvoke(handler, args);
            return;
        }
        if (7 != a.State)
        {
            TransferErrorReporter.ShowTransferErrorInLabel(a, this.statusLabel);
            return;
        }
        this.endpointTextBox.Text = a.BucketName + StringTable.a(35620) + AccountStore.SelectedProvider.h((a as AclRequest).a);
    }

    /// <summary>
    /// Saving in disabled mode goes through here: the operation gets only the bucket name, with no
    /// settings.
    /// </summary>
    private void DeleteSettings(string a)
    {
        SaveOperation operation = new SaveOperation(a);
        operation.a += new AsyncOperation.OperationHandler(this.OnSettingsDeleted);
        DownloadQueue.h(operation);
    }

    /// <summary>
    /// On state 7 the form closes with OK; on failure it stays open and the error goes to the
    /// status label, so the user can retry.
    /// </summary>
    private void OnSettingsDeleted(AsyncOperation a)
    {
        if (this.InvokeRequired)
        {
            AsyncOperation.OperationHandler handler = new AsyncOperation.OperationHandler(this.OnSettingsDeleted);
            object[] args = new object[] { a };
            this.BeginInvoke(handler, args);
            return;
        }
        if (7 != a.State)
        {
            TransferErrorReporter.ShowTransferErrorInLabel(a, this.statusLabel);
            return;
        }
        this.DialogResult = System.Windows.Forms.DialogResult.OK;
        base.Close();
    }

    private void SaveSettings(string a, ConnectionSettings newSettings)
    {
        OffsetCodes task = new OffsetCodes(a, newSettings);
        ((AsyncOperation)task).a += new AsyncOperation.OperationHandler(this.OnSettingsSaved);
        DownloadQueue.h(task);
    }

    /// <summary>
    /// Success closes with OK. An error code equal to string-table entry 5917 gets a modal warning
    /// box instead of the status label, and the form stays open either way.
    /// </summary>
    private void OnSettingsSaved(AsyncOperation a)
    {
        if (this.InvokeRequired)
        {
            AsyncOperation.OperationHandler handler = new AsyncOperation.OperationHandler(this.OnSettingsSaved);
            object[] args = new object[] { a };
            this.BeginInvoke(handler, args);
            return;
        }
        if (7 == a.State)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            base.Close();
            return;
        }
        if (StringTable.a(5917) == a.ErrorCode)
        {
            System.Windows.Forms.MessageBox.Show(StringTable.a(5923), Endpoints.ReportUrl, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            return;
        }
        TransferErrorReporter.ShowTransferErrorInLabel(a, this.statusLabel);
    }

    /// <summary>
    /// Must run once, after InitializeComponent: the radio texts from the designer are used as
    /// format strings with the bucket name as argument, so a second call would format
    /// already-formatted text.
    /// </summary>
    protected override void InitGuiControls()
    {
        this.rulesDialog = new MessageDialog(this.bucketName);
        this.disableRadioButton.Text = string.Format(this.disableRadioButton.Text, this.bucketName);
        this.enableRadioButton.Text = string.Format(this.enableRadioButton.Text, this.bucketName);
        // Delays are in milliseconds: the tip appears after 500 and hides after 5000.
        System.Windows.Forms.ToolTip toolTip = new System.Windows.Forms.ToolTip();
        toolTip.AutoPopDelay = 5000;
        toolTip.InitialDelay = 500;
        toolTip.ReshowDelay = 500;
        toolTip.ShowAlways = true;
        toolTip.SetToolTip(this.copyEndpointButton, StringTable.a(5788));
    }

    protected override void BindToGuiEvents()
    {
        this.helpLink.Click += new System.EventHandler(OnHelpLinkClick);
        this.rulesLink.Click += new System.EventHandler(this.OnRulesLinkClick);
        this.disableRadioButton.CheckedChanged += new System.EventHandler(this.OnDisableCheckedChanged);
        this.enableRadioButton.CheckedChanged += new System.EventHandler(this.OnEnableCheckedChanged);
        this.redirectRadioButton.CheckedChanged += new System.EventHandler(this.OnRedirectCheckedChanged);
        this.indexDocumentTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnTextBoxKeyPress);
        this.errorDocumentTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnTextBoxKeyPress);
        this.copyEndpointButton.Click += new System.EventHandler(this.OnCopyEndpointClick);
        this.saveButton.Click += new System.EventHandler(this.OnSaveClick);
        this.cancelButton.Click += new System.EventHandler(this.OnCancelClick);
    }

    protected override void UpdateStatusBar(string text)
    {
        this.statusLabel.Text = text;
    }

    /// <summary>
    /// True shows the spinner and locks the mode choice and Save while an operation runs; false
    /// unlocks them. Save starts disabled in the designer, so it becomes usable only through a call
    /// with false. The trailing UpdateControls sets the settings fields from the enable radio
    /// button, not from animate.
    /// </summary>
    protected override void EnableGuiControlsAndShowAnimation(bool animate)
    {
        this.progressPictureBox.Visible = animate;
        this.disableRadioButton.Enabled = !animate;
        this.enableRadioButton.Enabled = !animate;
        this.redirectRadioButton.Enabled = !animate;
        this.saveButton.Enabled = !animate;
        this.UpdateControls();
    }

    /// <summary>
    /// Redirect mode shows only the host label and box, which sit at the same spot as the index
    /// document fields. Every other mode shows the document, endpoint and rules controls, but they
    /// are editable only while enable is checked, so in disabled mode they are visible but greyed.
    /// </summary>
    private void UpdateControls()
    {
        bool redirect = this.redirectRadioButton.Checked;
        this.redirectHostLabel.Visible = redirect;
        this.redirectHostTextBox.Visible = redirect;
        this.indexDocumentLabel.Visible = !redirect;
        this.indexDocumentTextBox.Visible = !redirect;
        this.indexExampleLabel.Visible = !redirect;
        this.errorDocumentLabel.Visible = !redirect;
        this.errorDocumentTextBox.Visible = !redirect;
        this.errorExampleLabel.Visible = !redirect;
        this.endpointLabel.Visible = !redirect;
        this.endpointTextBox.Visible = !redirect;
        this.endpointExampleLabel.Visible = !redirect;
        this.copyEndpointButton.Visible = !redirect;
        this.rulesLink.Visible = !redirect;
        this.SetSettingsControlsEnabled(this.enableRadioButton.Checked);
    }

    private void SetSettingsControlsEnabled(bool a)
    {
        this.indexDocumentLabel.Enabled = a;
        this.indexDocumentTextBox.Enabled = a;
        this.errorDocumentLabel.Enabled = a;
        this.errorDocumentTextBox.Enabled = a;
        this.endpointLabel.Enabled = a;
        this.endpointTextBox.Enabled = a;
        this.copyEndpointButton.Enabled = a;
        this.rulesLink.Enabled = a;
    }

    /// <summary>
    /// Enter ('\r') in either document box acts like clicking Save; other keys pass through
    /// untouched.
    /// </summary>
    private void OnTextBoxKeyPress(object a, System.Windows.Forms.KeyPressEventArgs e)
    {
        if (e.KeyChar != '\r')
        {
            return;
        }
        this.saveButton.PerformClick();
    }

    /// <summary>
    /// Yes opens the update page built from a; No just closes the box.
    /// </summary>
    private static void ShowPremiumOnlyMessage(string a)
    {
        System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show(global::s3browser_win32.Properties.Resources.gc + StringTable.a(34746) + global::s3browser_win32.Properties.Resources.fv, Endpoints.ReportUrl, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Asterisk);
        if (System.Windows.Forms.DialogResult.Yes == result)
        {
            HelpLauncher.ShowHelp(Endpoints.ForUpdateUrl(a));
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The redirect host label and box share locations 13,185 and 25,210 with the index document
    /// label and box; only visibility set in UpdateControls keeps them from overlapping.
    /// </summary>
    private void InitializeComponent()
    {
        this.logoPictureBox = new System.Windows.Forms.PictureBox();
        this.messageLabel = new System.Windows.Forms.Label();
        this.titleLabel = new System.Windows.Forms.Label();
        this.indexExampleLabel = new System.Windows.Forms.Label();
        this.indexDocumentLabel = new System.Windows.Forms.Label();
        this.errorDocumentLabel = new System.Windows.Forms.Label();
        this.errorExampleLabel = new System.Windows.Forms.Label();
        this.errorDocumentTextBox = new System.Windows.Forms.TextBox();
        this.saveButton = new System.Windows.Forms.Button();
        this.cancelButton = new System.Windows.Forms.Button();
        this.progressPictureBox = new System.Windows.Forms.PictureBox();
        this.statusStrip = new System.Windows.Forms.StatusStrip();
        this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
        this.lineTop = new BorderedUserControl();
        this.indexDocumentTextBox = new System.Windows.Forms.TextBox();
        this.endpointTextBox = new System.Windows.Forms.TextBox();
        this.endpointLabel = new System.Windows.Forms.Label();
        this.endpointExampleLabel = new System.Windows.Forms.Label();
        this.copyEndpointButton = new System.Windows.Forms.Button();
        this.helpLink = new HoverLinkLabel();
        this.redirectHostTextBox = new System.Windows.Forms.TextBox();
        this.redirectHostLabel = new System.Windows.Forms.Label();
        this.redirectRadioButton = new System.Windows.Forms.RadioButton();
        this.disableRadioButton = new System.Windows.Forms.RadioButton();
        this.enableRadioButton = new System.Windows.Forms.RadioButton();
        this.rulesLink = new HoverLinkLabel();
        ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.progressPictureBox)).BeginInit();
        this.statusStrip.SuspendLayout();
        this.SuspendLayout();
        this.logoPictureBox.Image = global::s3browser_win32.Properties.Resources.ct;
        this.logoPictureBox.Location = new System.Drawing.Point(16, 15);
        this.logoPictureBox.Margin = new System.Windows.Forms.Padding(4);
        this.logoPictureBox.Name = "logo";
        this.logoPictureBox.Size = new System.Drawing.Size(48, 48);
        this.logoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.logoPictureBox.TabIndex = 0;
        this.logoPictureBox.TabStop = false;
        this.messageLabel.AutoSize = true;
        this.messageLabel.Location = new System.Drawing.Point(79, 47);
        this.messageLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.messageLabel.Name = "l_message";
        this.messageLabel.Size = new System.Drawing.Size(412, 16);
        this.messageLabel.TabIndex = 4;
        this.messageLabel.Text = StringTable.a(5274);
        this.titleLabel.AutoSize = true;
        this.titleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)204);
        this.titleLabel.Location = new System.Drawing.Point(79, 15);
        this.titleLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.titleLabel.Name = "l_title";
        this.titleLabel.Size = new System.Drawing.Size(160, 16);
        this.titleLabel.TabIndex = 14;
        this.titleLabel.Text = StringTable.a(5577);
        this.indexExampleLabel.AutoSize = true;
        this.indexExampleLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.indexExampleLabel.Location = new System.Drawing.Point(22, 235);
        this.indexExampleLabel.Name = StringTable.a(5133);
        this.indexExampleLabel.Size = new System.Drawing.Size(471, 16);
        this.indexExampleLabel.TabIndex = 19;
        this.indexExampleLabel.Text = StringTable.a(5139);
        this.indexDocumentLabel.AutoSize = true;
        this.indexDocumentLabel.Location = new System.Drawing.Point(13, 185);
        this.indexDocumentLabel.Name = StringTable.a(5219);
        this.indexDocumentLabel.Size = new System.Drawing.Size(105, 16);
        this.indexDocumentLabel.TabIndex = 20;
        this.indexDocumentLabel.Text = StringTable.a(5245);
        this.errorDocumentLabel.AutoSize = true;
        this.errorDocumentLabel.Location = new System.Drawing.Point(13, 270);
        this.errorDocumentLabel.Name = StringTable.a(5341);
        this.errorDocumentLabel.Size = new System.Drawing.Size(102, 16);
        this.errorDocumentLabel.TabIndex = 23;
        this.errorDocumentLabel.Text = StringTable.a(5359);
        this.errorExampleLabel.AutoSize = true;
        this.errorExampleLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.errorExampleLabel.Location = new System.Drawing.Point(22, 320);
        this.errorExampleLabel.Name = "l_information";
        this.errorExampleLabel.Size = new System.Drawing.Size(382, 16);
        this.errorExampleLabel.TabIndex = 22;
        this.errorExampleLabel.Text = StringTable.a(7059);
        this.errorDocumentTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.errorDocumentTextBox.Location = new System.Drawing.Point(25, 295);
        this.errorDocumentTextBox.Name = StringTable.a(7132);
        this.errorDocumentTextBox.Size = new System.Drawing.Size(601, 22);
        this.errorDocumentTextBox.TabIndex = 2;
        this.saveButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        this.saveButton.Enabled = false;
        this.saveButton.Image = global::s3browser_win32.Properties.Resources.gj;
        this.saveButton.Location = new System.Drawing.Point(418, 460);
        this.saveButton.Margin = new System.Windows.Forms.Padding(4);
        this.saveButton.Name = "b_save";
        this.saveButton.Size = new System.Drawing.Size(100, 36);
        this.saveButton.TabIndex = 3;
        this.saveButton.Text = StringTable.a(52021);
        this.saveButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.saveButton.UseVisualStyleBackColor = true;
        this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.cancelButton.Image = global::s3browser_win32.Properties.Resources.ao;
        this.cancelButton.Location = new System.Drawing.Point(526, 460);
        this.cancelButton.Margin = new System.Windows.Forms.Padding(4);
        this.cancelButton.Name = "b_cancel";
        this.cancelButton.Size = new System.Drawing.Size(100, 36);
        this.cancelButton.TabIndex = 4;
        this.cancelButton.Text = StringTable.a(55363);
        this.cancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.cancelButton.UseVisualStyleBackColor = true;
        this.progressPictureBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        this.progressPictureBox.Image = global::s3browser_win32.Properties.Resources.ik;
        this.progressPictureBox.Location = new System.Drawing.Point(386, 466);
        this.progressPictureBox.Name = "pb_progressbar";
        this.progressPictureBox.Size = new System.Drawing.Size(25, 25);
        this.progressPictureBox.TabIndex = 38;
        this.progressPictureBox.TabStop = false;
        this.progressPictureBox.Visible = false;
        this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.statusLabel});
        this.statusStrip.Location = new System.Drawing.Point(0, 500);
        this.statusStrip.Name = "statusStrip";
        this.statusStrip.Size = new System.Drawing.Size(639, 22);
        this.statusStrip.TabIndex = 41;
        this.statusStrip.Text = "statusStrip";
        this.statusLabel.Name = "tl_statusbarlabel";
        this.statusLabel.Size = new System.Drawing.Size(624, 17);
        this.statusLabel.Spring = true;
        this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.lineTop.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.lineTop.Location = new System.Drawing.Point(16, 81);
        this.lineTop.Name = "p_line";
        this.lineTop.Size = new System.Drawing.Size(610, 2);
        this.lineTop.TabIndex = 42;
        this.lineTop.TabStop = false;
        this.indexDocumentTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.indexDocumentTextBox.Location = new System.Drawing.Point(25, 210);
        this.indexDocumentTextBox.Name = StringTable.a(5417);
        this.indexDocumentTextBox.Size = new System.Drawing.Size(601, 22);
        this.indexDocumentTextBox.TabIndex = 1;
        this.endpointTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.endpointTextBox.Location = new System.Drawing.Point(25, 380);
        this.endpointTextBox.Name = StringTable.a(5809);
        this.endpointTextBox.ReadOnly = true;
        this.endpointTextBox.Size = new System.Drawing.Size(569, 22);
        this.endpointTextBox.TabIndex = 47;
        this.endpointLabel.AutoSize = true;
        this.endpointLabel.Location = new System.Drawing.Point(13, 355);
        this.endpointLabel.Name = StringTable.a(5829);
        this.endpointLabel.Size = new System.Drawing.Size(116, 16);
        this.endpointLabel.TabIndex = 49;
        this.endpointLabel.Text = StringTable.a(5412);
        this.endpointExampleLabel.AutoSize = true;
        this.endpointExampleLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.endpointExampleLabel.Location = new System.Drawing.Point(22, 405);
        this.endpointExampleLabel.Name = StringTable.a(5450);
        this.endpointExampleLabel.Size = new System.Drawing.Size(337, 16);
        this.endpointExampleLabel.TabIndex = 48;
        this.endpointExampleLabel.Text = StringTable.a(5457);
        this.copyEndpointButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.copyEndpointButton.Enabled = false;
        this.copyEndpointButton.Image = global::s3browser_win32.Properties.Resources.bz;
        this.copyEndpointButton.Location = new System.Drawing.Point(601, 379);
        this.copyEndpointButton.Margin = new System.Windows.Forms.Padding(4);
        this.copyEndpointButton.Name = "b_copy_key_to_clipboard";
        this.copyEndpointButton.Size = new System.Drawing.Size(25, 25);
        this.copyEndpointButton.TabIndex = 50;
        this.copyEndpointButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.copyEndpointButton.UseVisualStyleBackColor = true;
        this.helpLink.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.helpLink.AutoSize = true;
        this.helpLink.Location = new System.Drawing.Point(553, 9);
        this.helpLink.Name = "l_help";
        this.helpLink.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.helpLink.Size = new System.Drawing.Size(73, 16);
        this.helpLink.TabIndex = 51;
        this.helpLink.TabStop = true;
        this.helpLink.Text = StringTable.a(55332);
        this.redirectHostTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.redirectHostTextBox.Location = new System.Drawing.Point(25, 210);
        this.redirectHostTextBox.Name = StringTable.a(5587);
        this.redirectHostTextBox.Size = new System.Drawing.Size(601, 22);
        this.redirectHostTextBox.TabIndex = 56;
        this.redirectHostTextBox.Visible = false;
        this.redirectHostLabel.AutoSize = true;
        this.redirectHostLabel.Location = new System.Drawing.Point(13, 185);
        this.redirectHostLabel.Name = StringTable.a(7151);
        this.redirectHostLabel.Size = new System.Drawing.Size(148, 16);
        this.redirectHostLabel.TabIndex = 57;
        this.redirectHostLabel.Text = StringTable.a(7156);
        this.redirectHostLabel.Visible = false;
        this.redirectRadioButton.AutoSize = true;
        this.redirectRadioButton.Location = new System.Drawing.Point(16, 149);
        this.redirectRadioButton.Name = StringTable.a(5864);
        this.redirectRadioButton.Size = new System.Drawing.Size(276, 20);
        this.redirectRadioButton.TabIndex = 60;
        this.redirectRadioButton.Text = StringTable.a(5872);
        this.redirectRadioButton.UseVisualStyleBackColor = true;
        this.disableRadioButton.AutoSize = true;
        this.disableRadioButton.Location = new System.Drawing.Point(16, 97);
        this.disableRadioButton.Name = StringTable.a(5677);
        this.disableRadioButton.Size = new System.Drawing.Size(277, 20);
        this.disableRadioButton.TabIndex = 59;
        this.disableRadioButton.Text = StringTable.a(5711);
        this.disableRadioButton.UseVisualStyleBackColor = true;
        this.enableRadioButton.AutoSize = true;
        this.enableRadioButton.Location = new System.Drawing.Point(16, 123);
        this.enableRadioButton.Name = StringTable.a(5512);
        this.enableRadioButton.Size = new System.Drawing.Size(236, 20);
        this.enableRadioButton.TabIndex = 58;
        this.enableRadioButton.Text = StringTable.a(5527);
        this.enableRadioButton.UseVisualStyleBackColor = true;
        this.rulesLink.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.rulesLink.AutoSize = true;
        this.rulesLink.Location = new System.Drawing.Point(13, 470);
        this.rulesLink.Name = "l_key_pair_file";
        this.rulesLink.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.rulesLink.Size = new System.Drawing.Size(156, 16);
        this.rulesLink.TabIndex = 61;
        this.rulesLink.TabStop = true;
        this.rulesLink.Text = StringTable.a(5379);
        this.AutoScaleDimensions = new System.Drawing.SizeF(8f, 16f);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(639, 522);
        this.Controls.Add(this.rulesLink);
        this.Controls.Add(this.redirectRadioButton);
        this.Controls.Add(this.disableRadioButton);
        this.Controls.Add(this.enableRadioButton);
        this.Controls.Add(this.indexDocumentLabel);
        this.Controls.Add(this.helpLink);
        this.Controls.Add(this.copyEndpointButton);
        this.Controls.Add(this.endpointTextBox);
        this.Controls.Add(this.endpointLabel);
        this.Controls.Add(this.endpointExampleLabel);
        this.Controls.Add(this.indexDocumentTextBox);
        this.Controls.Add(this.lineTop);
        this.Controls.Add(this.statusStrip);
        this.Controls.Add(this.progressPictureBox);
        this.Controls.Add(this.saveButton);
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(this.errorDocumentTextBox);
        this.Controls.Add(this.errorDocumentLabel);
        this.Controls.Add(this.errorExampleLabel);
        this.Controls.Add(this.indexExampleLabel);
        this.Controls.Add(this.titleLabel);
        this.Controls.Add(this.messageLabel);
        this.Controls.Add(this.logoPictureBox);
        this.Controls.Add(this.redirectHostTextBox);
        this.Controls.Add(this.redirectHostLabel);
        this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f);
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = "PropertiesForm";
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = StringTable.a(5577);
        ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.progressPictureBox)).EndInit();
        this.statusStrip.ResumeLayout(false);
        this.statusStrip.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    private void OnFormShown(object a, System.EventArgs e)
    {
        // Both requests go on the queue right away, and the form relies on no order between their
        // callbacks, since each writes different controls.
        this.LoadEndpoint(this.bucketName);
        this.LoadSettings(this.bucketName);
    }

    private static void OnHelpLinkClick(object a, System.EventArgs e)
    {
        HelpLauncher.ShowHelp(Endpoints.SupportUrl);
    }

    private void OnRulesLinkClick(object a, System.EventArgs e)
    {
        this.rulesDialog.ShowDialog();
    }

    private void OnDisableCheckedChanged(object a, System.EventArgs e)
    {
        this.UpdateControls();
    }

    private void OnEnableCheckedChanged(object a, System.EventArgs e)
    {
        this.UpdateControls();
    }

    private void OnRedirectCheckedChanged(object a, System.EventArgs e)
    {
        this.UpdateControls();
    }

    /// <summary>
    /// Copying requires a licence; otherwise a prompt offering the update page appears and the
    /// clipboard is left unchanged.
    /// </summary>
    private void OnCopyEndpointClick(object a, System.EventArgs e)
    {
        if (LicenseActivator.IsLicensed)
        {
            ClipboardHelper.CopyToClipboard(this.endpointTextBox.Text);
            return;
        }
        ShowPremiumOnlyMessage(StringTable.a(6930));
    }

    /// <summary>
    /// Disabled mode deletes the settings instead of saving an empty set.
    /// </summary>
    private void OnSaveClick(object a, System.EventArgs e)
    {
        if (this.disableRadioButton.Checked)
        {
            this.DeleteSettings(this.bucketName);
            return;
        }
        bool redirect = this.redirectRadioButton.Checked;
        // Only the active mode's fields are kept: redirect passes null for both documents, and
        // enable passes null for the host, so text in hidden boxes is dropped.
        ConnectionSettings newSettings = redirect ? new ConnectionSettings(null, null, this.redirectHostTextBox.Text) : new ConnectionSettings(this.indexDocumentTextBox.Text, this.errorDocumentTextBox.Text, null);
        // The rules text is copied in both modes, including redirect, where the load path never
        // filled it from the stored settings.
        newSettings.d = this.rulesDialog.BodyText;
        this.SaveSettings(this.bucketName, newSettings);
    }

    /// <summary>
    /// The designer also sets DialogResult.Cancel on this button; closing here does the same for
    /// handlers bound through BindToGuiEvents.
    /// </summary>
    private void OnCancelClick(object a, System.EventArgs e)
    {
        this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        base.Close();
    }
}
