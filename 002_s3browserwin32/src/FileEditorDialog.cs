/*
 * A dialog that loads a remote text item, lets the user edit it, and writes it back, with each
 * network step run as a queued background task. Loading starts when the form is first shown. On
 * Save, text in the box is sent with a save request, and an empty box starts a probe task instead.
 * The completion handlers switch to the UI thread, then either show the error in the status label
 * or, after a save or probe, close the dialog with OK. The hasExistingContent flag lets Save stay
 * enabled after the user clears an item that had content.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class FileEditorDialog : BackgroundTaskForm
{
    /// <summary>
    /// Path of the item being edited; every task this dialog enqueues targets it.
    /// </summary>
    private string itemPath;
    /// <summary>
    /// True when the loaded content was non-empty, so clearing the box still leaves Save usable.
    /// </summary>
    private bool hasExistingContent;
    private IContainer components;
    /// <summary>
    /// InitializeComponent must run before InitGuiControls, which writes into promptLabel; loading
    /// waits for Shown so the form is visible while it runs.
    /// </summary>
    public FileEditorDialog(string itemPath) : base(new Size(610, 500))
    {
        this.InitializeComponent();
        this.RestoreSizeAndPosition();
        this.itemPath = itemPath;
        this.InitGuiControls();
        this.BindToGuiEvents();
        this.Shown += this.OnShown;
    }

    private void LoadContent(string path)
    {
        DownloadTextTask task = new DownloadTextTask(path);
        task.Finished += new AsyncOperation.OperationHandler(this.OnContentLoaded);
        Processor.Enqueue(task);
    }

    /// <summary>
    /// Finished can be raised off the UI thread, so the handler re-posts itself with BeginInvoke;
    /// any State other than 7 goes to the error label.
    /// </summary>
    private void OnContentLoaded(AsyncOperation task)
    {
        if (base.InvokeRequired)
        {
            BeginInvoke(new AsyncOperation.OperationHandler(this.OnContentLoaded), new object[] { task });
        }
        else if (task.State != 7)
        {
            TransferErrorReporter.ShowTransferErrorInLabel(task, this.statusLabel);
        }
        else
        {
            this.UpdateSaveButton();
            String content = (task as DownloadTextTask).Content;
            // Assigning Text below raises TextChanged, which recomputes Save with this flag;
            // loading "" keeps Save off until the user types.
            this.hasExistingContent = !String.IsNullOrEmpty(content);
            this.contentTextBox.Text = content;
        }
    }

    private void SaveContent(string path, string content)
    {
        SaveRequest request = new SaveRequest(path, content);
        request.Finished += new AsyncOperation.OperationHandler(this.OnContentSaved);
        Processor.Enqueue(request);
    }

    /// <summary>
    /// The dialog closes with OK only once the save task reports State 7; on failure it stays open
    /// with the error shown.
    /// </summary>
    private void OnContentSaved(AsyncOperation task)
    {
        if (base.InvokeRequired)
        {
            BeginInvoke(new AsyncOperation.OperationHandler(this.OnContentSaved), new object[] { task });
        }
        else if (task.State != 7)
        {
            TransferErrorReporter.ShowTransferErrorInLabel(task, this.statusLabel);
        }
        else
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }

    private void StartProbe(string path)
    {
        ProbeTask task = new ProbeTask(path);
        task.Finished += new AsyncOperation.OperationHandler(this.OnProbeFinished);
        Processor.Enqueue(task);
    }

    /// <summary>
    /// Same marshalling as the other handlers; on success the flag is cleared before closing with
    /// OK.
    /// </summary>
    private void OnProbeFinished(AsyncOperation task)
    {
        if (base.InvokeRequired)
        {
            BeginInvoke(new AsyncOperation.OperationHandler(this.OnProbeFinished), new object[] { task });
        }
        else if (task.State != 7)
        {
            TransferErrorReporter.ShowTransferErrorInLabel(task, this.statusLabel);
        }
        else
        {
            this.hasExistingContent = false;
            this.UpdateSaveButton();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }

    protected override void InitGuiControls()
    {
        // The item path fills the first placeholder of the prompt format string.
        this.promptLabel.Text = string.Format(StringTable.Get(64449), this.itemPath);
    }

    protected override void BindToGuiEvents()
    {
        this.contentTextBox.TextChanged += this.OnContentTextChanged;
        this.moreInfoLink.Click += FileEditorDialog.OnMoreInfoLinkClick;
        this.helpLink.Click += FileEditorDialog.OnHelpLinkClick;
        this.saveButton.Click += this.OnSaveClick;
        this.closeButton.Click += this.OnCloseClick;
    }

    protected override void UpdateStatusBar(string text)
    {
        this.statusLabel.Text = text;
    }

    /// <summary>
    /// True disables the text box and Save and shows the progress image; false reverses all three.
    /// </summary>
    protected override void EnableGuiControlsAndShowAnimation(bool animate)
    {
        this.contentTextBox.Enabled = !animate;
        this.progressPictureBox.Visible = animate;
        this.saveButton.Enabled = (!animate);
    }

    /// <summary>
    /// For example, loaded "abc" then cleared gives empty text but hasExistingContent true, so Save
    /// stays enabled and leads to the probe path.
    /// </summary>
    private void UpdateSaveButton()
    {
        this.saveButton.Enabled = ((!string.IsNullOrEmpty(this.contentTextBox.Text)) || (this.hasExistingContent));
    }

    protected override void Dispose(bool disposing)
    {
        if ((disposing) && (this.components != null))
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Generated Code
    private PictureBox iconPictureBox;
    private Label titleLabel;
    private Label promptLabel;
    private Button saveButton;
    private Button closeButton;
    private HoverLinkLabel helpLink;
    private Label hintLabel;
    private PictureBox progressPictureBox;
    private StatusStrip statusStrip;
    private ToolStripStatusLabel statusLabel;
    private BorderedUserControl separatorPanel;
    private XmlFormattingTextBox contentTextBox;
    private TextBox descriptionTextBox;
    private HoverLinkLabel moreInfoLink;
    private void InitializeComponent()
    {
        this.iconPictureBox = new PictureBox();
        this.titleLabel = new Label();
        this.contentTextBox = new XmlFormattingTextBox();
        this.promptLabel = new Label();
        this.saveButton = new Button();
        this.closeButton = new Button();
        this.helpLink = new HoverLinkLabel();
        this.hintLabel = new Label();
        this.progressPictureBox = new PictureBox();
        this.statusStrip = new StatusStrip();
        this.statusLabel = new ToolStripStatusLabel();
        this.separatorPanel = new BorderedUserControl();
        this.descriptionTextBox = new TextBox();
        this.moreInfoLink = new HoverLinkLabel();
        ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.progressPictureBox)).BeginInit();
        this.statusStrip.SuspendLayout();
        this.SuspendLayout();
        this.iconPictureBox.Image = global::s3browser_win32.Properties.Resources.x;
        this.iconPictureBox.Location = new System.Drawing.Point(16, 15);
        this.iconPictureBox.Margin = new System.Windows.Forms.Padding(4);
        this.iconPictureBox.Name = StringTable.Get(55516);
        this.iconPictureBox.Size = new System.Drawing.Size(48, 48);
        this.iconPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.iconPictureBox.TabIndex = 0;
        this.iconPictureBox.TabStop = false;
        this.titleLabel.AutoSize = true;
        this.titleLabel.Font = new System.Drawing.Font(StringTable.Get(44661), 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point,
                                              ((byte)(204)));
        this.titleLabel.Location = new System.Drawing.Point(79, 15);
        this.titleLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.titleLabel.Name = StringTable.Get(55453);
        this.titleLabel.Size = new System.Drawing.Size(190, 16);
        this.titleLabel.TabIndex = 14;
        this.titleLabel.Text = StringTable.Get(64511);
        this.contentTextBox.Anchor =
            ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) |
                                                System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
        this.contentTextBox.Font = new System.Drawing.Font(StringTable.Get(64261), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                                              ((byte)(204)));
        this.contentTextBox.Location = new System.Drawing.Point(16, 125);
        this.contentTextBox.Multiline = true;
        this.contentTextBox.Name = StringTable.Get(64054);
        this.contentTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
        this.contentTextBox.Size = new System.Drawing.Size(565, 240);
        this.contentTextBox.TabIndex = 30;
        this.promptLabel.AutoSize = true;
        this.promptLabel.Location = new System.Drawing.Point(13, 97);
        this.promptLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.promptLabel.Name = StringTable.Get(64350);
        this.promptLabel.Size = new System.Drawing.Size(94, 16);
        this.promptLabel.TabIndex = 31;
        this.promptLabel.Text = StringTable.Get(64376);
        this.saveButton.Anchor =
            ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.saveButton.Enabled = false;
        this.saveButton.Image = global::s3browser_win32.Properties.Resources.gj;
        this.saveButton.Location = new System.Drawing.Point(373, 400);
        this.saveButton.Margin = new System.Windows.Forms.Padding(4);
        this.saveButton.Name = StringTable.Get(64089);
        this.saveButton.Size = new System.Drawing.Size(100, 36);
        this.saveButton.TabIndex = 34;
        this.saveButton.Text = StringTable.Get(64138);
        this.saveButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.saveButton.UseVisualStyleBackColor = true;
        this.closeButton.Anchor =
            ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.closeButton.Image = global::s3browser_win32.Properties.Resources.ao;
        this.closeButton.Location = new System.Drawing.Point(481, 400);
        this.closeButton.Margin = new System.Windows.Forms.Padding(4);
        this.closeButton.Name = StringTable.Get(55756);
        this.closeButton.Size = new System.Drawing.Size(100, 36);
        this.closeButton.TabIndex = 33;
        this.closeButton.Text = StringTable.Get(55363);
        this.closeButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.closeButton.UseVisualStyleBackColor = true;
        this.helpLink.Anchor =
            ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.helpLink.AutoSize = true;
        this.helpLink.Font = new System.Drawing.Font(StringTable.Get(44661), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                                              ((byte)(204)));
        this.helpLink.Location = new System.Drawing.Point(437, 100);
        this.helpLink.Name = StringTable.Get(64186);
        this.helpLink.Size = new System.Drawing.Size(145, 13);
        this.helpLink.TabIndex = 36;
        this.helpLink.TabStop = true;
        this.helpLink.Text = StringTable.Get(64157);
        this.hintLabel.AutoSize = true;
        this.hintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.hintLabel.Location = new System.Drawing.Point(13, 368);
        this.hintLabel.Name = StringTable.Get(53872);
        this.hintLabel.Size = new System.Drawing.Size(341, 16);
        this.hintLabel.Anchor =
            ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
        this.hintLabel.TabIndex = 32;
        this.hintLabel.Text = StringTable.Get(64273);
        this.progressPictureBox.Anchor =
            ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.progressPictureBox.Image = global::s3browser_win32.Properties.Resources.ik;
        this.progressPictureBox.Location = new System.Drawing.Point(341, 405);
        this.progressPictureBox.Name = StringTable.Get(55600);
        this.progressPictureBox.Size = new System.Drawing.Size(25, 25);
        this.progressPictureBox.TabIndex = 37;
        this.progressPictureBox.TabStop = false;
        this.progressPictureBox.Visible = false;
        this.statusStrip.Location = new System.Drawing.Point(0, 440);
        this.statusStrip.Name = StringTable.Get(55571);
        this.statusStrip.Size = new System.Drawing.Size(594, 22);
        this.statusStrip.TabIndex = 42;
        this.statusStrip.Text = StringTable.Get(55571);
        this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.statusLabel });
        this.statusLabel.Name = StringTable.Get(55598);
        this.statusLabel.Size = new System.Drawing.Size(579, 17);
        this.statusLabel.Spring = true;
        this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.separatorPanel.Anchor =
            (((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) |
                                                    System.Windows.Forms.AnchorStyles.Right))));
        this.separatorPanel.Location = new System.Drawing.Point(16, 81);
        this.separatorPanel.Name = StringTable.Get(55364);
        this.separatorPanel.Size = new System.Drawing.Size(565, 2);
        this.separatorPanel.TabIndex = 45;
        this.separatorPanel.TabStop = false;
        this.descriptionTextBox.TabIndex = 94;
        this.descriptionTextBox.Text = StringTable.Get(64200);
        this.descriptionTextBox.Anchor =
            ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) |
                                                  System.Windows.Forms.AnchorStyles.Right))));
        this.descriptionTextBox.BackColor = System.Drawing.SystemColors.Control;
        this.descriptionTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.descriptionTextBox.ForeColor = System.Drawing.SystemColors.ControlText;
        this.descriptionTextBox.Location = new System.Drawing.Point(84, 39);
        this.descriptionTextBox.Multiline = true;
        this.descriptionTextBox.Name = StringTable.Get(55525);
        this.descriptionTextBox.ReadOnly = true;
        this.descriptionTextBox.Size = new System.Drawing.Size(498, 36);
        this.moreInfoLink.Anchor =
            ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.moreInfoLink.AutoSize = true;
        this.moreInfoLink.Location = new System.Drawing.Point(509, 9);
        this.moreInfoLink.Name = StringTable.Get(55779);
        this.moreInfoLink.TabStop = true;
        this.moreInfoLink.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.moreInfoLink.Size = new System.Drawing.Size(73, 16);
        this.moreInfoLink.TabIndex = 95;
        this.moreInfoLink.Text = StringTable.Get(55332);
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(594, 462);
        this.Controls.Add(this.moreInfoLink);
        this.Controls.Add(this.descriptionTextBox);
        this.Controls.Add(this.separatorPanel);
        this.Controls.Add(this.statusStrip);
        this.Controls.Add(this.progressPictureBox);
        this.Controls.Add(this.helpLink);
        this.Controls.Add(this.saveButton);
        this.Controls.Add(this.closeButton);
        this.Controls.Add(this.hintLabel);
        this.Controls.Add(this.promptLabel);
        this.Controls.Add(this.contentTextBox);
        this.Controls.Add(this.titleLabel);
        this.Controls.Add(this.iconPictureBox);
        this.Font = new System.Drawing.Font(StringTable.Get(44661), 9.75F);
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = StringTable.Get(64140);
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = StringTable.Get(64511);
        ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.progressPictureBox)).EndInit();
        this.statusStrip.ResumeLayout(false);
        this.statusStrip.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    private void OnShown(object sender, EventArgs e)
    {
        this.LoadContent(this.itemPath);
    }

    private void OnContentTextChanged(object sender, EventArgs e)
    {
        this.UpdateSaveButton();
    }

    private static void OnMoreInfoLinkClick(object sender, EventArgs e)
    {
        HelpLauncher.ShowHelp(Endpoints.EventsUrl);
    }

    private static void OnHelpLinkClick(object sender, EventArgs e)
    {
        HelpLauncher.ShowHelp(Endpoints.EventsUrlNamed);
    }

    /// <summary>
    /// An empty box takes the probe path instead of saving an empty body; otherwise the box text is
    /// saved as it is.
    /// </summary>
    private void OnSaveClick(object sender, EventArgs e)
    {
        if (string.IsNullOrEmpty(this.contentTextBox.Text))
        {
            this.StartProbe(this.itemPath);
        }
        else
        {
            this.SaveContent(this.itemPath, this.contentTextBox.Text);
        }
    }

    /// <summary>
    /// Closes with Cancel and does not touch tasks already enqueued.
    /// </summary>
    private void OnCloseClick(object sender, EventArgs e)
    {
        this.DialogResult = DialogResult.Cancel;
        this.Close();
    }

    #endregion Generated Code
}
