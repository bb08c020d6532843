/*
 * Loads the text body of one resource path, lets the user edit it, and saves it through queued
 * asynchronous tasks. Once the dialog is shown it enqueues a fetch, whose completion fills the XML
 * text box and records whether content already existed. Save posts the text when the box is
 * non-empty, or enqueues a probe of the path when it is empty, and either success closes with OK.
 * Each completion handler first moves to the UI thread, and it shows any state other than 7 in the
 * status bar without closing.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

public class AuthenticationDialog : BaseTaskForm
{
    private string resourcePath;
    /// <summary>
    /// Set from the fetch result, it keeps Save enabled for an empty box when content already
    /// existed, so an emptied box can still be submitted.
    /// </summary>
    private bool hasExistingContent;
    private System.ComponentModel.IContainer components;
    private PictureBox iconPictureBox;
    private Label titleLabel;
    private Label pathLabel;
    private Button saveButton;
    private Button cancelButton;
    private HoverLinkLabel contentHelpLink;
    private Label hintLabel;
    private PictureBox progressPictureBox;
    private StatusStrip statusStrip;
    private ToolStripStatusLabel statusLabel;
    private SunkenBorderControl separator;
    private XmlFormatTextBox contentTextBox;
    private TextBox descriptionTextBox;
    private HoverLinkLabel helpLink;

    /// <summary>
    /// InitializeComponent must run first because InitGuiControls writes into pathLabel, and
    /// resourcePath must be assigned before InitGuiControls formats it into that label.
    /// </summary>
    public AuthenticationDialog(string resourcePath)
        : base(new Size(610, 500))
    {
        InitializeComponent();
        RestoreSizeAndPosition();
        this.resourcePath = resourcePath;
        InitGuiControls();
        BindToGuiEvents();
        // Fetching waits for Shown, so the request begins only after the window is displayed.
        Shown += new EventHandler(this.onDialogShown);
    }

    private void fetchContent(string path)
    {
        ContentFetchTask fetchTask = new ContentFetchTask(path);
        ((AsyncOperation)fetchTask).Completed += new AsyncOperation.OperationHandler(this.onContentFetchEvent);
        TaskProcessor.Enqueue(fetchTask);
    }

    private void onContentFetchEvent(AsyncOperation operation)
    {
        // Task completion may be raised off the UI thread, so the call is re-posted to the form's
        // thread with the same operation and this invocation returns.
        if (InvokeRequired)
        {
            AsyncOperation.OperationHandler handler = new AsyncOperation.OperationHandler(this.onContentFetchEvent);
            object[] args = new object[1];
            args[0] = operation;
            BeginInvoke(handler, args);
            return;
        }
        // Any state other than 7 is reported as an error and leaves the dialog open for another
        // try.
        if (operation.State != 7)
        {
            ErrorReporter.ShowErrorReportWithStatus(operation, statusLabel);
            return;
        }
        // This call comes before hasExistingContent is updated, but assigning Text below raises
        // TextChanged when the text differs, which calls updateSaveButton again with the new flag.
        updateSaveButton();
        string content = (operation as ContentFetchTask).Content;
        // A null or empty fetched body counts as no existing content.
        hasExistingContent = !String.IsNullOrEmpty(content);
        contentTextBox.Text = content;
    }

    private void postContent(string path, string content)
    {
        ContentPostTask postTask = new ContentPostTask(path, content);
        postTask.Completed += new AsyncOperation.OperationHandler(this.onContentPostEvent);
        TaskProcessor.Enqueue(postTask);
    }

    private void onContentPostEvent(AsyncOperation operation)
    {
        if (InvokeRequired)
        {
            AsyncOperation.OperationHandler handler = new AsyncOperation.OperationHandler(this.onContentPostEvent);
            object[] args = new object[1];
            args[0] = operation;
            BeginInvoke(handler, args);
            return;
        }
        if (operation.State != 7)
        {
            ErrorReporter.ShowErrorReportWithStatus(operation, statusLabel);
            return;
        }
        // Only a successful post closes the dialog with OK.
        DialogResult = DialogResult.OK;
        Close();
    }

    private void probeResource(string path)
    {
        ResourceProbeTask probeTask = new ResourceProbeTask(path);
        probeTask.Completed += new AsyncOperation.OperationHandler(this.onResourceProbeEvent);
        TaskProcessor.Enqueue(probeTask);
    }

    private void onResourceProbeEvent(AsyncOperation operation)
    {
        if (InvokeRequired)
        {
            AsyncOperation.OperationHandler handler = new AsyncOperation.OperationHandler(this.onResourceProbeEvent);
            object[] args = new object[1];
            args[0] = operation;
            BeginInvoke(handler, args);
            return;
        }
        if (operation.State != 7)
        {
            ErrorReporter.ShowErrorReportWithStatus(operation, statusLabel);
            return;
        }
        hasExistingContent = false;
        updateSaveButton();
        DialogResult = DialogResult.OK;
        Close();
    }

    protected override void InitGuiControls()
    {
        pathLabel.Text = string.Format(StringTable.a(61848), resourcePath);
    }

    protected override void BindToGuiEvents()
    {
        contentTextBox.TextChanged += new System.EventHandler(this.onText);
        helpLink.Click += new EventHandler(AuthenticationDialog.onHelpLinkClick);
        contentHelpLink.Click += new EventHandler(AuthenticationDialog.onContentHelpLinkClick);
        saveButton.Click += new System.EventHandler(this.onCreateButton);
        cancelButton.Click += new System.EventHandler(this.onCancelButton);
    }

    protected override void UpdateStatusBar(string text)
    {
        statusLabel.Text = text;
    }

    /// <summary>
    /// Passing true locks the editor and Save and shows the progress image, and false sets both
    /// enabled directly rather than through updateSaveButton.
    /// </summary>
    protected override void EnableGuiControlsAndShowAnimation(bool animate)
    {
        contentTextBox.Enabled = !animate;
        saveButton.Enabled = !animate;
        progressPictureBox.Visible = animate;
    }

    /// <summary>
    /// For example, text "a" enables Save, while empty text enables it only when the fetch found
    /// content, so an empty box on a resource without content keeps Save disabled.
    /// </summary>
    private void updateSaveButton()
    {
        bool isEmpty = String.IsNullOrEmpty(contentTextBox.Text);
        bool enabled = isEmpty ? hasExistingContent : true;
        saveButton.Enabled = enabled;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        iconPictureBox = new PictureBox();
        titleLabel = new Label();
        contentTextBox = new XmlFormatTextBox();
        pathLabel = new Label();
        saveButton = new Button();
        cancelButton = new Button();
        contentHelpLink = new HoverLinkLabel();
        hintLabel = new Label();
        progressPictureBox = new PictureBox();
        statusStrip = new StatusStrip();
        statusLabel = new ToolStripStatusLabel();
        separator = new SunkenBorderControl();
        this.descriptionTextBox = new TextBox();
        this.helpLink = new HoverLinkLabel();
        ((System.ComponentModel.ISupportInitialize)(iconPictureBox)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(progressPictureBox)).BeginInit();
        statusStrip.SuspendLayout();
        this.SuspendLayout();
        iconPictureBox.Image = global::s3browser_win32.Properties.Resources.Image21;
        iconPictureBox.Location = new System.Drawing.Point(16, 15);
        iconPictureBox.Margin = new System.Windows.Forms.Padding(4);
        iconPictureBox.Name = StringTable.a(54548);
        iconPictureBox.Size = new System.Drawing.Size(48, 48);
        iconPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        iconPictureBox.TabIndex = 0;
        iconPictureBox.TabStop = false;
        titleLabel.AutoSize = true;
        titleLabel.Font = new Font(StringTable.a(43007), 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(204)));
        titleLabel.Location = new Point(79, 15);
        titleLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        titleLabel.Name = StringTable.a(53944);
        titleLabel.Size = new System.Drawing.Size(190, 16);
        titleLabel.TabIndex = 14;
        titleLabel.Text = StringTable.a(61536);
        contentTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((((System.Windows.Forms.AnchorStyles.Top | 
            System.Windows.Forms.AnchorStyles.Bottom) 
                    | System.Windows.Forms.AnchorStyles.Left) 
                    | System.Windows.Forms.AnchorStyles.Right))));
        contentTextBox.Font = new Font(StringTable.a(61594), 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(204)));
        contentTextBox.Location = new Point(16, 125);
        contentTextBox.Multiline = true;
        contentTextBox.Name = StringTable.a(62217);
        contentTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
        contentTextBox.Size = new System.Drawing.Size(565, 240);
        contentTextBox.TabIndex = 30;
        pathLabel.AutoSize = true;
        pathLabel.Location = new System.Drawing.Point(13, 97);
        pathLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        pathLabel.Name = StringTable.a(61858);
        pathLabel.Size = new System.Drawing.Size(94, 16);
        pathLabel.TabIndex = 31;
        pathLabel.Text = StringTable.a(61888);
        saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))));
        saveButton.Enabled = false;
        saveButton.Image = global::s3browser_win32.Properties.Resources.Image138;
        saveButton.Location = new System.Drawing.Point(373, 400);
        saveButton.Margin = new System.Windows.Forms.Padding(4);
        saveButton.Name = StringTable.a(61582);
        saveButton.Size = new System.Drawing.Size(100, 36);
        saveButton.TabIndex = 34;
        saveButton.Text = StringTable.a(61512);
        saveButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        saveButton.UseVisualStyleBackColor = true;
        cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))));
        cancelButton.Image = global::s3browser_win32.Properties.Resources.Image29;
        cancelButton.Location = new System.Drawing.Point(481, 400);
        cancelButton.Margin = new System.Windows.Forms.Padding(4);
        cancelButton.Name = StringTable.a(54150);
        cancelButton.Size = new System.Drawing.Size(100, 36);
        cancelButton.TabIndex = 33;
        cancelButton.Text = StringTable.a(54572);
        cancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        cancelButton.UseVisualStyleBackColor = true;
        contentHelpLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        contentHelpLink.AutoSize = true;
        contentHelpLink.Font = new Font(StringTable.a(43007), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(204)));
        contentHelpLink.Location = new System.Drawing.Point(437, 100);
        contentHelpLink.Name = StringTable.a(61558);
        contentHelpLink.Size = new System.Drawing.Size(145, 13);
        contentHelpLink.TabIndex = 36;
        contentHelpLink.TabStop = true;
        contentHelpLink.Text = StringTable.a(61602);
        hintLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))));
        hintLabel.AutoSize = true;
        hintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        hintLabel.Location = new System.Drawing.Point(13, 368);
        hintLabel.Name = StringTable.a(55730);
        hintLabel.Size = new System.Drawing.Size(341, 16);
        hintLabel.TabIndex = 32;
        hintLabel.Text = StringTable.a(61639);
        progressPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))));
        progressPictureBox.Image = global::s3browser_win32.Properties.Resources.Image189;
        progressPictureBox.Location = new System.Drawing.Point(341, 405);
        progressPictureBox.Name = StringTable.a(54564);
        progressPictureBox.Size = new System.Drawing.Size(25, 25);
        progressPictureBox.TabIndex = 37;
        progressPictureBox.TabStop = false;
        progressPictureBox.Visible = false;
        statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            statusLabel});
        statusStrip.Location = new System.Drawing.Point(0, 440);
        statusStrip.Name = StringTable.a(54222);
        statusStrip.Size = new System.Drawing.Size(594, 22);
        statusStrip.TabIndex = 42;
        statusStrip.Text = StringTable.a(54222);
        statusLabel.Name = StringTable.a(53890);
        statusLabel.Size = new System.Drawing.Size(579, 17);
        statusLabel.Spring = true;
        statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        separator.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right))));
        separator.Location = new System.Drawing.Point(16, 81);
        separator.Name = StringTable.a(53958);
        separator.Size = new System.Drawing.Size(565, 2);
        separator.TabIndex = 45;
        separator.TabStop = false;
        this.descriptionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right))));
        this.descriptionTextBox.BackColor = System.Drawing.SystemColors.Control;
        this.descriptionTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.descriptionTextBox.ForeColor = System.Drawing.SystemColors.ControlText;
        this.descriptionTextBox.Location = new System.Drawing.Point(84, 39);
        this.descriptionTextBox.Multiline = true;
        this.descriptionTextBox.Name = StringTable.a(54269);
        this.descriptionTextBox.ReadOnly = true;
        this.descriptionTextBox.Size = new System.Drawing.Size(498, 36);
        this.descriptionTextBox.TabIndex = 94;
        this.descriptionTextBox.Text = StringTable.a(61942);
        this.helpLink.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
        this.helpLink.AutoSize = true;
        this.helpLink.Location = new System.Drawing.Point(509, 9);
        this.helpLink.Name = StringTable.a(54206);
        this.helpLink.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.helpLink.Size = new System.Drawing.Size(73, 16);
        this.helpLink.TabIndex = 95;
        this.helpLink.TabStop = true;
        this.helpLink.Text = StringTable.a(54552);
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(594, 462);
        this.Controls.Add(this.helpLink);
        this.Controls.Add(this.descriptionTextBox);
        this.Controls.Add(separator);
        this.Controls.Add(statusStrip);
        this.Controls.Add(progressPictureBox);
        this.Controls.Add(contentHelpLink);
        this.Controls.Add(saveButton);
        this.Controls.Add(cancelButton);
        this.Controls.Add(hintLabel);
        this.Controls.Add(pathLabel);
        this.Controls.Add(contentTextBox);
        this.Controls.Add(titleLabel);
        this.Controls.Add(iconPictureBox);
        this.Font = new Font(StringTable.a(43007), 9.75F);
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = StringTable.a(62232);
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = StringTable.a(61536);
        ((System.ComponentModel.ISupportInitialize)(iconPictureBox)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(progressPictureBox)).EndInit();
        statusStrip.ResumeLayout(false);
        statusStrip.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    private void onDialogShown(object sender, EventArgs e)
    {
        this.fetchContent(resourcePath);
    }

    private void onText(object sender, EventArgs e)
    {
        this.updateSaveButton();
    }

    private static void onHelpLinkClick(object sender, EventArgs e)
    {
        HelpLauncher.ShowHelpTopic(AppStrings.Message28);
    }

    private static void onContentHelpLinkClick(object sender, EventArgs e)
    {
        HelpLauncher.ShowHelpTopic(AppStrings.Message29);
    }

    /// <summary>
    /// Non-empty text is posted as the new content, and empty text sends a probe of the path
    /// instead of a post.
    /// </summary>
    private void onCreateButton(object sender, EventArgs e)
    {
        if (String.IsNullOrEmpty(contentTextBox.Text) == false)
        {
            this.postContent(resourcePath, contentTextBox.Text);
            return;
        }
        this.probeResource(resourcePath);
    }

    private void onCancelButton(object sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }
}
