/*
 * Collects multi-line text in a dialog, turns each line into a DocumentEntry and hands them, with
 * the target given to the constructor, to a lazily created AccountController as one BundleUploader
 * job. The controller's events are marshalled to the UI thread. They update the status label and
 * switch a busy state that locks the input. When the upload ends in state 7 the dialog closes with
 * OK; otherwise the error is shown in the status strip. Closing the form calls the controller's g
 * method.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class BulkSubmitForm : BaseForm
{
    private AccountController controller;
    private string target;
    private IContainer components;
    private PictureBox iconPictureBox;
    private Label descriptionLabel;
    private Label titleLabel;
    private Button submitButton;
    private Button cancelButton;
    private PictureBox busyPictureBox;
    private StatusStrip statusStrip;
    private ToolStripStatusLabel statusLabel;
    private BorderedUserControl separator;
    private HoverLinkLabel helpLink;
    private Label inputLabel;
    private HelpProvider helpProvider;
    private TextBox inputTextBox;
    private Label hintLabel;

    /// <summary>
    /// The controller is created on first use. Its handlers, including the closing handler, are
    /// attached only then, so a form that never submits never subscribes to FormClosing.
    /// </summary>
    private AccountController Controller {
        get {
            if (controller == null)
            {
                controller = new AccountController(2);
                controller.c += new AccountController.ClearBusyHandler(OnClearBusy);
                controller.a += new AccountController.JobUpdateHandler(OnJobUpdated);
                FormClosing += new FormClosingEventHandler(BulkSubmitForm_FormClosing);
            }

            return controller;
        }
    }

    /// <summary>
    /// Each job the controller reports gets OnJobStatusChanged attached, so its later status text
    /// reaches the label. The form stays busy until the controller raises its clear event.
    /// </summary>
    private void OnJobUpdated(AsyncOperation task)
    {
        // Controller events may arrive off the UI thread. BeginInvoke re-enters on the UI thread
        // without blocking the raising thread.
        if (InvokeRequired)
        {
            BeginInvoke(new AccountController.JobUpdateHandler(OnJobUpdated), new object[] {task});
            return;
        }

        // Locking the task serialises the subscription and the status read with any other code
        // that locks the same task object.
        lock (task)
        {
            task.a += new AsyncOperation.OperationHandler(OnJobStatusChanged);
            SetStatus(task.Status);
            SetBusy(true);
        }
    }

    private void OnJobStatusChanged(AsyncOperation task)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new AccountController.JobUpdateHandler(OnJobStatusChanged), new object[] {task});
            return;
        }

        lock (task)
        {
            SetStatus(task.Status);
        }
    }

    private void OnClearBusy()
    {
        if (InvokeRequired)
        {
            BeginInvoke(new AccountController.ClearBusyHandler(OnClearBusy));
            return;
        }

        SetBusy(false);
    }

    public BulkSubmitForm(string a) : base(new Size(640, 480))
    {
        target = a;
        InitializeComponent();
        RestoreSizeAndPosition();
        WireEvents();
    }

    private void Submit(string targetName, DocumentEntry[] entries)
    {
        BundleUploader uploader;

        uploader = new BundleUploader(targetName, entries);
        ((AsyncOperation) uploader).a += new AsyncOperation.OperationHandler(OnSubmitFinished);
        Controller.h(uploader);
    }

    private void OnSubmitFinished(AsyncOperation task)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new AsyncOperation.OperationHandler(OnSubmitFinished), new object[] {task});
            return;
        }

        // Only state 7 closes the dialog with OK. Any other state leaves it open so the user can
        // correct the input and retry.
        if (task.State == 7)
        {
            DialogResult = DialogResult.OK;
            Close();
            return;
        }

        TransferErrorReporter.ShowTransferErrorInLabel(task, statusLabel);
    }

    private void WireEvents()
    {
        helpLink.Click += new EventHandler(HelpLink_Click);
        submitButton.Click += new EventHandler(SubmitButton_Click);
        cancelButton.Click += new EventHandler(CancelButton_Click);
        inputTextBox.TextChanged += new EventHandler(InputTextBox_TextChanged);
    }

    private void SetStatus(string text)
    {
        statusLabel.Text = text;
    }

    /// <summary>
    /// Cancel stays enabled while busy, but the text and Submit are locked, so the input can't
    /// change mid-job.
    /// </summary>
    private void SetBusy(bool busy)
    {
        busyPictureBox.Visible = busy;
        inputTextBox.Enabled = !busy;
        submitButton.Enabled = !busy;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
            components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Submit starts disabled and the busy image hidden, matching an empty box and SetBusy(false).
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof (BulkSubmitForm));
        iconPictureBox = new PictureBox();
        descriptionLabel = new Label();
        titleLabel = new Label();
        submitButton = new Button();
        cancelButton = new Button();
        busyPictureBox = new PictureBox();
        statusStrip = new StatusStrip();
        statusLabel = new ToolStripStatusLabel();
        separator = new BorderedUserControl();
        helpLink = new HoverLinkLabel();
        inputLabel = new Label();
        helpProvider = new HelpProvider();
        inputTextBox = new TextBox();
        hintLabel = new Label();
        ((ISupportInitialize) (iconPictureBox)).BeginInit();
        ((ISupportInitialize) (busyPictureBox)).BeginInit();
        statusStrip.SuspendLayout();
        SuspendLayout();
        iconPictureBox.Image = s3browser_win32.Properties.Resources.bc;
        iconPictureBox.Location = new Point(16, 15);
        iconPictureBox.Margin = new Padding(4);
        iconPictureBox.Name = StringTable.a(55516);
        iconPictureBox.Size = new Size(48, 48);
        iconPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
        iconPictureBox.TabIndex = 0;
        iconPictureBox.TabStop = false;
        descriptionLabel.AutoSize = true;
        descriptionLabel.Location = new Point(79, 47);
        descriptionLabel.Margin = new Padding(4, 0, 4, 0);
        descriptionLabel.Name = StringTable.a(55525);
        descriptionLabel.Size = new Size(272, 16);
        descriptionLabel.TabIndex = 4;
        descriptionLabel.Text = StringTable.a(55541);
        titleLabel.AutoSize = true;
        titleLabel.Font = new Font(StringTable.a(44661), 9.75f, FontStyle.Bold, GraphicsUnit.Point, 204);
        titleLabel.Location = new Point(79, 15);
        titleLabel.Margin = new Padding(4, 0, 4, 0);
        titleLabel.Name = StringTable.a(55453);
        titleLabel.Size = new Size(188, 16);
        titleLabel.TabIndex = 14;
        titleLabel.Text = StringTable.a(55466);
        submitButton.Anchor = ((AnchorStyles) ((AnchorStyles.Bottom | AnchorStyles.Right)));
        submitButton.Enabled = false;
        submitButton.Image = s3browser_win32.Properties.Resources.gj;
        submitButton.ImageAlign = ContentAlignment.MiddleRight;
        submitButton.Location = new Point(293, 396);
        submitButton.Margin = new Padding(4);
        submitButton.Name = StringTable.a(55624);
        submitButton.Size = new Size(131, 36);
        submitButton.TabIndex = 2;
        submitButton.Text = StringTable.a(55528);
        submitButton.TextAlign = ContentAlignment.MiddleLeft;
        submitButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        submitButton.UseVisualStyleBackColor = true;
        cancelButton.Anchor = ((AnchorStyles) ((AnchorStyles.Bottom | AnchorStyles.Right)));
        cancelButton.DialogResult = DialogResult.Cancel;
        cancelButton.Image = s3browser_win32.Properties.Resources.ao;
        cancelButton.Location = new Point(432, 396);
        cancelButton.Margin = new Padding(4);
        cancelButton.Name = StringTable.a(55756);
        cancelButton.Size = new Size(100, 36);
        cancelButton.TabIndex = 3;
        cancelButton.Text = StringTable.a(55363);
        cancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        cancelButton.UseVisualStyleBackColor = true;
        busyPictureBox.Anchor = ((AnchorStyles) ((AnchorStyles.Bottom | AnchorStyles.Right)));
        busyPictureBox.Image = s3browser_win32.Properties.Resources.ik;
        busyPictureBox.Location = new Point(261, 401);
        busyPictureBox.Name = StringTable.a(55600);
        busyPictureBox.Size = new Size(25, 25);
        busyPictureBox.TabIndex = 38;
        busyPictureBox.TabStop = false;
        busyPictureBox.Visible = false;
        statusStrip.Items.AddRange(new ToolStripItem[] {(ToolStripItem) statusLabel});
        statusStrip.Location = new Point(0, 441);
        statusStrip.Name = StringTable.a(55571);
        statusStrip.Size = new Size(544, 22);
        statusStrip.TabIndex = 41;
        statusStrip.Text = StringTable.a(55571);
        statusLabel.DisplayStyle = ToolStripItemDisplayStyle.Text;
        statusLabel.Name = StringTable.a(55598);
        statusLabel.Size = new Size(529, 17);
        statusLabel.Spring = true;
        statusLabel.TextAlign = ContentAlignment.MiddleLeft;
        separator.Anchor = ((AnchorStyles) (((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
        separator.Location = new Point(16, 81);
        separator.Name = StringTable.a(55364);
        separator.Size = new Size(518, 2);
        separator.TabIndex = 42;
        separator.TabStop = false;
        helpLink.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Right)));
        helpLink.AutoSize = true;
        helpLink.Location = new Point(464, 9);
        helpLink.Name = StringTable.a(55779);
        helpLink.RightToLeft = RightToLeft.No;
        helpLink.Size = new Size(73, 16);
        helpLink.TabIndex = 43;
        ((Label) (helpLink)).TabStop = true;
        helpLink.Text = StringTable.a(55332);
        inputLabel.AutoSize = true;
        inputLabel.Location = new Point(13, 97);
        inputLabel.Margin = new Padding(4, 0, 4, 0);
        inputLabel.Name = StringTable.a(55344);
        inputLabel.Size = new Size(320, 16);
        inputLabel.TabIndex = 46;
        inputLabel.Text = StringTable.a(55640);
        inputTextBox.Anchor = ((AnchorStyles) ((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
        inputTextBox.Location = new Point(16, 128);
        inputTextBox.Multiline = true;
        inputTextBox.Name = StringTable.a(55431);
        inputTextBox.ScrollBars = ScrollBars.Vertical;
        inputTextBox.Size = new Size(516, 250);
        inputTextBox.TabIndex = 57;
        hintLabel.Anchor = ((AnchorStyles) ((AnchorStyles.Bottom | AnchorStyles.Left)));
        hintLabel.AutoSize = true;
        hintLabel.ForeColor = SystemColors.ControlDark;
        hintLabel.Location = new Point(13, 381);
        hintLabel.Name = StringTable.a(55704);
        hintLabel.Size = new Size(184, 16);
        hintLabel.TabIndex = 82;
        hintLabel.Text = StringTable.a(55479);
        AutoScaleDimensions = new SizeF(8f, 16f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(544, 463);
        Controls.Add((Control) hintLabel);
        Controls.Add((Control) inputTextBox);
        Controls.Add((Control) inputLabel);
        Controls.Add((Control) helpLink);
        Controls.Add((Control) separator);
        Controls.Add((Control) statusStrip);
        Controls.Add((Control) busyPictureBox);
        Controls.Add((Control) submitButton);
        Controls.Add((Control) cancelButton);
        Controls.Add((Control) titleLabel);
        Controls.Add((Control) descriptionLabel);
        Controls.Add((Control) iconPictureBox);
        Font = new Font(StringTable.a(44661), 9.75f);
        HelpButton = true;
        Margin = new Padding(4);
        MaximizeBox = false;
        MinimizeBox = false;
        Name = StringTable.a(55381);
        StartPosition = FormStartPosition.Manual;
        Text = StringTable.a(55466);
        ((ISupportInitialize) (iconPictureBox)).EndInit();
        ((ISupportInitialize) (busyPictureBox)).EndInit();
        statusStrip.ResumeLayout(false);
        statusStrip.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    private void BulkSubmitForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        // The controller field is read directly. It is non-null here because this handler is only
        // subscribed inside the Controller getter, after construction.
        controller.g();
    }

    private static void HelpLink_Click(object sender, EventArgs e)
    {
        HelpLauncher.ShowHelp(Endpoints.TermsUrl);
    }

    private void SubmitButton_Click(object sender, EventArgs e)
    {
        string[] lines;
        int i;
        List<DocumentEntry> entries;

        // Every line becomes an entry, blank ones included. For the text "a", "", "b" three
        // entries are built.
        entries = new List<DocumentEntry>();
        lines = inputTextBox.Lines;
        for (i=0; i < lines.Length; i++)
        {
            var line = lines[i];
            entries.Add(new DocumentEntry(line));
        }

        Submit(target, entries.ToArray());
    }

    private void CancelButton_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    private void InputTextBox_TextChanged(object sender, EventArgs e)
    {
        // Any non-empty text enables Submit, even text that is only whitespace or newlines.
        submitButton.Enabled = !string.IsNullOrEmpty(inputTextBox.Text);
    }
}
