/*
 * A Windows Forms dialog that edits a bucket's public-access deny setting through requests queued
 * on Processor, each finishing in a callback that returns to the UI thread. The dialog can load
 * the current setting into its checkbox, combo box and text box, and it keeps that loaded value
 * for comparison. On OK it builds a new value from the controls and either closes without sending
 * anything, sends a put request, or sends a delete request. Any request whose State is not
 * StateCompleted leaves the dialog open and shows the error in the status bar. BackgroundTaskForm
 * calls the overrides here to set up controls, wire events and toggle the busy state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using s3browser_win32.Properties;

public class AccountDialog : BackgroundTaskForm
{
    /// <summary>
    /// The State value that every callback below treats as success; any other value is reported in
    /// the status label.
    /// </summary>
    private const int StateCompleted = 7;

    /// <summary>
    /// The setting from the last successful load; OnOK compares against it to decide whether a
    /// request is needed at all.
    /// </summary>
    private ValueCodes strConfigPublicAccess;
    /// <summary>
    /// Bucket that every request targets; InitGuiControls also uses it as the default text of three
    /// controls.
    /// </summary>
    private string strBucketName;
    private System.ComponentModel.IContainer components;
    private PictureBox mPictureBoxLogo;
    private Label mLabelAboutPublicAccess;
    private Label labelTitle;
    private CheckBox mCheckBoxDenyPublicAccess;
    private Label mLabelDenyPublicAccess;
    private Label labelActionDenyAccess;
    private Label labelAction;
    private Label labelDenyConditions;
    private ComboBox mComboBoxActionDenyAccess;
    private Label labelObject;
    private Label labelAmazonHint;
    private TextBox mTextBoxBucketName;
    private Button mButtonOK;
    private Button mButtonCancel;
    private PictureBox mPictureBoxAnimation;
    private StatusStrip statusStrip1;
    private ToolStripStatusLabel mStatusLabel;
    private HoverLinkLabel mLinkLabelPictureCenter;
    private BorderedUserControl separatorLine;

    private void LoadConfigAsync(string bucketName)
    {
        OpenRequest request = new OpenRequest(bucketName);
        request.Finished += new AsyncOperation.OperationHandler(this.OnConfigLoaded);
        Processor.Enqueue(request);
    }

    private void OnConfigLoaded(AsyncOperation task)
    {
        // Finished may be raised off the UI thread, so the handler re-posts itself with
        // BeginInvoke and touches controls only on the UI thread.
        if (this.InvokeRequired)
        {
            this.BeginInvoke(new AsyncOperation.OperationHandler(this.OnConfigLoaded), new object[] { task });
            return;
        }
        if (task.State != StateCompleted)
        {
            TransferErrorReporter.ShowTransferErrorInLabel(task, this.mStatusLabel);
            return;
        }
        OpenRequest request = (OpenRequest)task;
        // Action and resource are copied only when denial is on; otherwise the defaults from
        // InitGuiControls stay in place.
        if (request.Config.denyAccess)
        {
            this.mComboBoxActionDenyAccess.Text = request.Config.action;
            this.mTextBoxBucketName.Text = request.Config.resource;
        }
        this.mCheckBoxDenyPublicAccess.Checked = request.Config.denyAccess;
        strConfigPublicAccess = request.Config;
    }

    private void DenyAccessAsync(string bucketName)
    {
        DeleteConfigRequest request = new DeleteConfigRequest(bucketName);
        request.Finished += new AsyncOperation.OperationHandler(this.OnAccessDenied);
        Processor.Enqueue(request);
    }

    private void OnAccessDenied(AsyncOperation task)
    {
        if (this.InvokeRequired)
        {
            this.BeginInvoke(new AsyncOperation.OperationHandler(this.OnAccessDenied), new object[] { task });
            return;
        }
        if (task.State != StateCompleted)
        {
            TransferErrorReporter.ShowTransferErrorInLabel(task, this.mStatusLabel);
            return;
        }
        this.DialogResult = DialogResult.OK;
        this.Close();
    }

    private void UpdateConfigAsync(string bucketName, ValueCodes config)
    {
        PutConfigRequest request = new PutConfigRequest(bucketName, config);
        request.Finished += new AsyncOperation.OperationHandler(this.OnConfigUpdated);
        Processor.Enqueue(request);
    }

    private void OnConfigUpdated(AsyncOperation task)
    {
        if (this.InvokeRequired)
        {
            this.BeginInvoke(new AsyncOperation.OperationHandler(this.OnConfigUpdated), new object[] { task });
            return;
        }
        if (task.State != StateCompleted)
        {
            TransferErrorReporter.ShowTransferErrorInLabel(task, this.mStatusLabel);
            return;
        }
        // A put that reports NeedsRefresh refreshes all views before the dialog closes.
        if (((PutConfigRequest)task).NeedsRefresh)
            FileOperations.RefreshAll();
        this.DialogResult = DialogResult.OK;
        this.Close();
    }

    protected override void InitGuiControls()
    {
        mComboBoxActionDenyAccess.Items.AddRange(LinkHelper.pendingLinks.ToArray());
        // Places the bold label 2 pixels inside the checkbox's right edge so the two read as one
        // caption.
        mLabelDenyPublicAccess.Left = mCheckBoxDenyPublicAccess.Left + mCheckBoxDenyPublicAccess.Width - 2;
        mTextBoxBucketName.Text = string.Format("http://{0}.s3.amazonaws.com", (object)strBucketName);
        mComboBoxActionDenyAccess.Text = strBucketName;
        mLabelDenyPublicAccess.Text = strBucketName;
    }

    protected override void BindToGuiEvents()
    {
        this.mLinkLabelPictureCenter.Click += new EventHandler(OnHelpLinkClicked);
        this.mCheckBoxDenyPublicAccess.CheckedChanged += new EventHandler(this.OnCheckBoxDenyPublicAccessCheckedChanged);
        this.mLabelDenyPublicAccess.Click += new EventHandler(this.OnLabelDenyPublicAccessClicked);
        this.mComboBoxActionDenyAccess.KeyUp += new KeyEventHandler(this.OnKeyUpInComboBox);
        this.mTextBoxBucketName.KeyUp += new KeyEventHandler(this.OnKeyUpInTextBoxBucketName);
        this.mButtonOK.Click += new EventHandler(this.OnButtonOK);
        this.mButtonCancel.Click += new EventHandler(this.OnButtonCancel);
    }

    protected override void UpdateStatusBar(string text)
    {
        mStatusLabel.Text = text;
    }

    protected override void EnableGuiControlsAndShowAnimation(bool animate)
    {
        mPictureBoxAnimation.Visible = animate;
        mButtonOK.Enabled = !animate;
        mCheckBoxDenyPublicAccess.Enabled = !animate;
        mLabelDenyPublicAccess.Enabled = !animate;
        // Passing !animate means the deny fields unlock after a request only if the checkbox is
        // also checked.
        EnableControlForDenyAccess(!animate);
    }

    private void EnableControlForDenyAccess(bool enable)
    {
        // Both conditions must hold: the form is not busy and denial is checked.
        bool enable1 = enable & this.mCheckBoxDenyPublicAccess.Checked;
        this.labelDenyConditions.Enabled = enable1;
        this.mComboBoxActionDenyAccess.Enabled = enable1;
        this.labelObject.Enabled = enable1;
        this.mTextBoxBucketName.Enabled = enable1;
    }

    /// <summary>
    /// Only Return is acted on, and it goes through the OK button so the keyboard and mouse take
    /// the same path.
    /// </summary>
    private void SendKey(Keys keyCode)
    {
        if (keyCode != Keys.Return)
            return;
        this.mButtonOK.PerformClick();
    }

    private void OnOK()
    {
        ValueCodes publicAccessConfig = new ValueCodes(this.mCheckBoxDenyPublicAccess.Checked, this.mComboBoxActionDenyAccess.Text, this.mTextBoxBucketName.Text);
        // Settings equal to the loaded ones close the dialog without a request; otherwise checked
        // denial sends a put and unchecked sends a delete.
        if (strConfigPublicAccess == publicAccessConfig)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        else if (publicAccessConfig.denyAccess)
            UpdateConfigAsync(strBucketName, publicAccessConfig);
        else
            DenyAccessAsync(strBucketName);
    }

    /// <summary>
    /// components may be null because InitializeComponent never creates it.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
            this.components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout; OK starts disabled and is enabled only through
    /// EnableGuiControlsAndShowAnimation(false), while Cancel also carries DialogResult.Cancel.
    /// </summary>
    private void InitializeComponent()
    {
        this.mPictureBoxLogo = new System.Windows.Forms.PictureBox();
        this.mLabelAboutPublicAccess = new System.Windows.Forms.Label();
        this.labelTitle = new System.Windows.Forms.Label();
        this.mCheckBoxDenyPublicAccess = new System.Windows.Forms.CheckBox();
        this.mLabelDenyPublicAccess = new System.Windows.Forms.Label();
        this.labelActionDenyAccess = new System.Windows.Forms.Label();
        this.labelAction = new System.Windows.Forms.Label();
        this.labelDenyConditions = new System.Windows.Forms.Label();
        this.mComboBoxActionDenyAccess = new System.Windows.Forms.ComboBox();
        this.labelObject = new System.Windows.Forms.Label();
        this.labelAmazonHint = new System.Windows.Forms.Label();
        this.mTextBoxBucketName = new System.Windows.Forms.TextBox();
        this.mButtonOK = new System.Windows.Forms.Button();
        this.mButtonCancel = new System.Windows.Forms.Button();
        this.mPictureBoxAnimation = new System.Windows.Forms.PictureBox();
        this.statusStrip1 = new System.Windows.Forms.StatusStrip();
        this.mStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
        this.mLinkLabelPictureCenter = new HoverLinkLabel();
        this.separatorLine = new BorderedUserControl();
        ((System.ComponentModel.ISupportInitialize)this.mPictureBoxLogo).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.mPictureBoxAnimation).BeginInit();
        this.statusStrip1.SuspendLayout();
        this.SuspendLayout();
        this.mPictureBoxLogo.Image = Resources.fp;
        this.mPictureBoxLogo.Location = new Point(16, 15);
        this.mPictureBoxLogo.Margin = new Padding(4);
        this.mPictureBoxLogo.Name = "picturePublicAccess";
        this.mPictureBoxLogo.Size = new Size(48, 48);
        this.mPictureBoxLogo.SizeMode = PictureBoxSizeMode.AutoSize;
        this.mPictureBoxLogo.TabIndex = 0;
        this.mPictureBoxLogo.TabStop = false;
        this.mLabelAboutPublicAccess.AutoSize = true;
        this.mLabelAboutPublicAccess.Location = new Point(79, 47);
        this.mLabelAboutPublicAccess.Margin = new Padding(4, 0, 4, 0);
        this.mLabelAboutPublicAccess.Name = "mLinkLabelAboutPublicAccess";
        this.mLabelAboutPublicAccess.Size = new Size(309, 16);
        this.mLabelAboutPublicAccess.TabIndex = 4;
        this.mLabelAboutPublicAccess.Text = "About S3 Block Public Access feature";
        this.labelTitle.AutoSize = true;
        this.labelTitle.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)204);
        this.labelTitle.Location = new Point(79, 15);
        this.labelTitle.Margin = new Padding(4, 0, 4, 0);
        this.labelTitle.Name = "labelTitle";
        this.labelTitle.Size = new Size(175, 16);
        this.labelTitle.TabIndex = 14;
        this.labelTitle.Text = "Block Public Access";
        this.mCheckBoxDenyPublicAccess.AutoSize = true;
        this.mCheckBoxDenyPublicAccess.Location = new Point(16, 97);
        this.mCheckBoxDenyPublicAccess.Name = "mCheckBoxDenyPublicAccess";
        this.mCheckBoxDenyPublicAccess.Size = new Size(179, 20);
        this.mCheckBoxDenyPublicAccess.TabIndex = 15;
        this.mCheckBoxDenyPublicAccess.Text = "Deny public access for";
        this.mCheckBoxDenyPublicAccess.UseVisualStyleBackColor = true;
        this.mLabelDenyPublicAccess.AutoSize = true;
        this.mLabelDenyPublicAccess.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold);
        this.mLabelDenyPublicAccess.Location = new Point(201, 98);
        this.mLabelDenyPublicAccess.Name = "mLabelDenyPublicAccess";
        this.mLabelDenyPublicAccess.Size = new Size(207, 16);
        this.mLabelDenyPublicAccess.TabIndex = 16;
        this.mLabelDenyPublicAccess.Text = "Deny public access of selected bucket";
        this.labelActionDenyAccess.AutoSize = true;
        this.labelActionDenyAccess.ForeColor = SystemColors.ControlDarkDark;
        this.labelActionDenyAccess.Location = new Point(30, 121);
        this.labelActionDenyAccess.Name = "labelActionDenyAccess";
        this.labelActionDenyAccess.Size = new Size(462, 16);
        this.labelActionDenyAccess.TabIndex = 18;
        this.labelActionDenyAccess.Text = "Select S3 Operation for Deny Public Access rule";
        this.labelAction.AutoSize = true;
        this.labelAction.ForeColor = SystemColors.ControlDarkDark;
        this.labelAction.Location = new Point(30, 210);
        this.labelAction.Name = "labelAction";
        this.labelAction.Size = new Size(498, 16);
        this.labelAction.TabIndex = 19;
        this.labelAction.Text = "Select the operation to deny";
        this.labelDenyConditions.AutoSize = true;
        this.labelDenyConditions.Location = new Point(13, 154);
        this.labelDenyConditions.Name = "labelDenyConditions";
        this.labelDenyConditions.Size = new Size(95, 16);
        this.labelDenyConditions.TabIndex = 20;
        this.labelDenyConditions.Text = "Condition in deny:";
        this.mComboBoxActionDenyAccess.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.mComboBoxActionDenyAccess.FormattingEnabled = true;
        this.mComboBoxActionDenyAccess.Location = new Point(33, 180);
        this.mComboBoxActionDenyAccess.Name = "mComboBoxActionDenyAccess";
        this.mComboBoxActionDenyAccess.Size = new Size(505, 24);
        this.mComboBoxActionDenyAccess.TabIndex = 21;
        this.labelObject.AutoSize = true;
        this.labelObject.Location = new Point(13, 244);
        this.labelObject.Name = "labelObject";
        this.labelObject.Size = new Size(87, 16);
        this.labelObject.TabIndex = 23;
        this.labelObject.Text = "Object:";
        this.labelAmazonHint.AutoSize = true;
        this.labelAmazonHint.ForeColor = SystemColors.ControlDarkDark;
        this.labelAmazonHint.Location = new Point(30, 300);
        this.labelAmazonHint.Name = "labelAmazonHint";
        this.labelAmazonHint.Size = new Size(445, 16);
        this.labelAmazonHint.TabIndex = 22;
        this.labelAmazonHint.Text = "Bucket name";
        this.mTextBoxBucketName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.mTextBoxBucketName.Location = new Point(33, 270);
        this.mTextBoxBucketName.Name = "mTextBoxBucketName";
        this.mTextBoxBucketName.Size = new Size(505, 22);
        this.mTextBoxBucketName.TabIndex = 24;
        this.mButtonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.mButtonOK.Enabled = false;
        this.mButtonOK.Image = Resources.gj;
        this.mButtonOK.Location = new Point(330, 335);
        this.mButtonOK.Margin = new Padding(4);
        this.mButtonOK.Name = "mButtonOK";
        this.mButtonOK.Size = new Size(100, 36);
        this.mButtonOK.TabIndex = 25;
        this.mButtonOK.Text = "OK";
        this.mButtonOK.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.mButtonOK.UseVisualStyleBackColor = true;
        this.mButtonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.mButtonCancel.DialogResult = DialogResult.Cancel;
        this.mButtonCancel.Image = Resources.ao;
        this.mButtonCancel.Location = new Point(438, 335);
        this.mButtonCancel.Margin = new Padding(4);
        this.mButtonCancel.Name = "button5";
        this.mButtonCancel.Size = new Size(100, 36);
        this.mButtonCancel.TabIndex = 26;
        this.mButtonCancel.Text = "Cancel";
        this.mButtonCancel.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.mButtonCancel.UseVisualStyleBackColor = true;
        this.mPictureBoxAnimation.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.mPictureBoxAnimation.Image = Resources.ik;
        this.mPictureBoxAnimation.Location = new Point(298, 341);
        this.mPictureBoxAnimation.Name = "pictureBoxAnimation";
        this.mPictureBoxAnimation.Size = new Size(25, 25);
        this.mPictureBoxAnimation.TabIndex = 38;
        this.mPictureBoxAnimation.TabStop = false;
        this.mPictureBoxAnimation.Visible = false;
        this.statusStrip1.Items.AddRange(new ToolStripItem[1]
        {
            this.mStatusLabel
        });
        this.statusStrip1.Location = new Point(0, 375);
        this.statusStrip1.Name = "statusStrip1";
        this.statusStrip1.Size = new Size(549, 22);
        this.statusStrip1.TabIndex = 41;
        this.statusStrip1.Text = "statusStrip1";
        this.mStatusLabel.Name = "mStatusLabel";
        this.mStatusLabel.Size = new Size(534, 17);
        this.mStatusLabel.Spring = true;
        this.mStatusLabel.TextAlign = ContentAlignment.MiddleLeft;
        this.mLinkLabelPictureCenter.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.mLinkLabelPictureCenter.AutoSize = true;
        this.mLinkLabelPictureCenter.Location = new Point(465, 9);
        this.mLinkLabelPictureCenter.Name = "mLinkLabelPictureCenter";
        this.mLinkLabelPictureCenter.RightToLeft = RightToLeft.No;
        this.mLinkLabelPictureCenter.Size = new Size(73, 16);
        this.mLinkLabelPictureCenter.TabIndex = 42;
        ((Label)this.mLinkLabelPictureCenter).TabStop = true;
        this.mLinkLabelPictureCenter.Text = "Picture Book";
        this.separatorLine.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.separatorLine.Location = new Point(16, 81);
        this.separatorLine.Name = "label2";
        this.separatorLine.Size = new Size(522, 2);
        this.separatorLine.TabIndex = 44;
        this.separatorLine.TabStop = false;
        this.AutoScaleDimensions = new SizeF(8f, 16f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(549, 397);
        this.Controls.Add(this.separatorLine);
        this.Controls.Add(this.mLinkLabelPictureCenter);
        this.Controls.Add(this.statusStrip1);
        this.Controls.Add(this.mPictureBoxAnimation);
        this.Controls.Add(this.mButtonOK);
        this.Controls.Add(this.mButtonCancel);
        this.Controls.Add(this.mTextBoxBucketName);
        this.Controls.Add(this.labelObject);
        this.Controls.Add(this.labelAmazonHint);
        this.Controls.Add(this.mComboBoxActionDenyAccess);
        this.Controls.Add(this.labelDenyConditions);
        this.Controls.Add(this.labelAction);
        this.Controls.Add(this.labelActionDenyAccess);
        this.Controls.Add(this.mLabelDenyPublicAccess);
        this.Controls.Add(this.mCheckBoxDenyPublicAccess);
        this.Controls.Add(this.labelTitle);
        this.Controls.Add(this.mLabelAboutPublicAccess);
        this.Controls.Add(this.mPictureBoxLogo);
        this.Font = new Font("Microsoft Sans Serif", 9.75f);
        this.Margin = new Padding(4);
        this.Name = "PublicAccessDialog";
        this.StartPosition = FormStartPosition.Manual;
        this.Text = "Block Public Access";
        ((System.ComponentModel.ISupportInitialize)this.mPictureBoxLogo).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.mPictureBoxAnimation).EndInit();
        this.statusStrip1.ResumeLayout(false);
        this.statusStrip1.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    /// <summary>
    /// Opens help at Endpoints.UploadUrl; it is static because it uses no dialog state.
    /// </summary>
    private static void OnHelpLinkClicked(object sender, EventArgs e)
    {
        HelpLauncher.ShowHelp(Endpoints.UploadUrl);
    }

    private void OnCheckBoxDenyPublicAccessCheckedChanged(object sender, EventArgs e)
    {
        // Passes true so that the checkbox alone decides; the checkbox itself is disabled while
        // the form is busy.
        this.EnableControlForDenyAccess(true);
    }

    private void OnLabelDenyPublicAccessClicked(object sender, EventArgs e)
    {
        CheckBox checkBox = this.mCheckBoxDenyPublicAccess;
        // Toggling Checked raises CheckedChanged, so clicking the label also updates which fields
        // are enabled.
        checkBox.Checked = !checkBox.Checked;
    }

    private void OnKeyUpInTextBoxBucketName(object sender, KeyEventArgs e)
    {
        this.SendKey(e.KeyCode);
    }

    private void OnKeyUpInComboBox(object sender, KeyEventArgs e)
    {
        this.SendKey(e.KeyCode);
    }

    private void OnButtonOK(object sender, EventArgs e)
    {
        this.OnOK();
    }

    private void OnButtonCancel(object sender, EventArgs e)
    {
        this.DialogResult = DialogResult.Cancel;
        this.Close();
    }
}
