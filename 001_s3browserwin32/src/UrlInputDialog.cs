/*
 * Collects a name from a text box and a region from a drop-down, checks them with
 * HostnameValidator, and queues a PostRequestTask on the base form's task processor. The task's
 * Completed event comes back to OnRequestFinished, which moves itself onto the UI thread before
 * acting. On state 7 the dialog closes with OK; on any other state it shows the error in the
 * status strip and stays open so the user can retry. The constructor binds events before filling
 * controls, so the default text already passes through the TextChanged handler.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

public class UrlInputDialog : BaseTaskForm
{
    #region Windows Form Designer generated code

    private IContainer components;
    private PictureBox pictureBox1;
    private Label label1;
    private Label label2;
    private Label label3;
    private Label label4;
    private ComboBox acl;
    private Label label5;
    private Label label6;
    private TextBox localPath;
    private Button browse;
    private Button browseLocal;
    private PictureBox progressImage;
    private StatusStrip statusStrip1;
    private ToolStripStatusLabel toolStripStatusLabel1;
    private SunkenBorderControl horizontalLine3;
    private HoverLinkLabel advancedImportCopyOptions;
    private Label errorLable;

    private void InitializeComponent()
    {
        pictureBox1 = new PictureBox();
        label1 = new Label();
        label2 = new Label();
        label3 = new Label();
        label4 = new Label();
        label5 = new Label();
        label6 = new Label();
        localPath = new TextBox();
        progressImage = new PictureBox();
        statusStrip1 = new StatusStrip();
        toolStripStatusLabel1 = new ToolStripStatusLabel();
        acl = new ComboBox();
        browse = new Button();
        browseLocal = new Button();
        advancedImportCopyOptions = new HoverLinkLabel();
        horizontalLine3 = new SunkenBorderControl();
        errorLable = new System.Windows.Forms.Label();
        ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.progressImage).BeginInit();
        this.statusStrip1.SuspendLayout();
        this.SuspendLayout();
        // 
        // pictureBox1
        // 
        pictureBox1.Image = s3browser_win32.Properties.Resources.Image19;
        pictureBox1.Location = new System.Drawing.Point(16, 15);
        pictureBox1.Margin = new System.Windows.Forms.Padding(4);
        pictureBox1.Name = "pictureBox1";
        pictureBox1.Size = new Size(48, 48);
        pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
        pictureBox1.TabIndex = 0;
        pictureBox1.TabStop = false;
        // 
        // label1
        // 
        label1.AutoSize = true;
        label1.Location = new System.Drawing.Point(79, 15);
        label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        label1.Name = "label1";
        label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        label1.Size = new Size(139, 16);
        label1.TabIndex = 14;
        label1.Text = "Import folder into S3";
        // 
        // label2
        // 
        label2.AutoSize = true;
        label2.Location = new System.Drawing.Point(79, 47);
        label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        label2.Name = "label2";
        label2.Size = new Size(451, 16);
        label2.TabIndex = 4;
        label2.Text = "Import your local folder contents into Amazon S3 preserving folder structure.";
        // 
        // label3
        // 
        label3.AutoSize = true;
        label3.Location = new System.Drawing.Point(13, 97);
        label3.Name = "label3";
        label3.Size = new Size(89, 16);
        label3.TabIndex = 20;
        label3.Text = "Local folder *:";
        // 
        // label4
        // 
        label4.AutoSize = true;
        label4.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        label4.Location = new System.Drawing.Point(31, 157);
        label4.Name = "label4";
        label4.Size = new Size(441, 16);
        label4.TabIndex = 19;
        label4.Text = "For example \'my-bucket\' or \'my-bucket/my-s3-sub-folder1/sub-folder2\'";
        // 
        // label5
        // 
        label5.AutoSize = true;
        label5.Location = new System.Drawing.Point(13, 193);
        label5.Name = "label5";
        label5.Size = new Size(93, 16);
        label5.TabIndex = 23;
        label5.Text = "Import path *:";
        // 
        // label6
        // 
        label6.AutoSize = true;
        label6.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        label6.Location = new System.Drawing.Point(31, 255);
        label6.Name = "label6";
        label6.Size = new Size(453, 16);
        label6.TabIndex = 22;
        label6.Text = "Public files on Amazon S3 are accessible to anyone with the URL. Private files wi" +
"ll be available to you.";
        // 
        // localPath
        // 
        localPath.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
        | AnchorStyles.Right)));
        localPath.Location = new System.Drawing.Point(34, 123);
        localPath.Name = "localPath";
        localPath.Size = new Size(492, 22);
        localPath.TabIndex = 0;
        // 
        // progressImage
        // 
        progressImage.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
        progressImage.Image = s3browser_win32.Properties.Resources.Image189;
        progressImage.Location = new System.Drawing.Point(210, 299);
        progressImage.Name = "progressImage";
        progressImage.Size = new Size(25, 25);
        progressImage.TabIndex = 38;
        progressImage.TabStop = false;
        progressImage.Visible = false;
        // 
        // statusStrip1
        // 
        statusStrip1.Items.AddRange(new ToolStripItem[] {
        this.toolStripStatusLabel1});
        this.statusStrip1.Location = new System.Drawing.Point(0, 334);
        this.statusStrip1.Name = "statusStrip1";
        this.statusStrip1.Size = new Size(537, 22);
        this.statusStrip1.TabIndex = 41;
        this.statusStrip1.Text = "statusStrip1";
        // 
        // toolStripStatusLabel1
        // 
        toolStripStatusLabel1.Name = "toolStripStatusLabel1";
        toolStripStatusLabel1.Size = new Size(522, 17);
        toolStripStatusLabel1.Spring = true;
        toolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // acl
        // 
        acl.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
        | AnchorStyles.Right)));
        acl.DropDownStyle = ComboBoxStyle.DropDownList;
        acl.FormattingEnabled = true;
        acl.Location = new System.Drawing.Point(34, 219);
        acl.Name = "acl";
        acl.Size = new Size(492, 24);
        acl.TabIndex = 1;
        // 
        // browse
        // 
        browse.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
        browse.Image = s3browser_win32.Properties.Resources.Image138;
        browse.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
        browse.Location = new System.Drawing.Point(242, 294);
        browse.Margin = new System.Windows.Forms.Padding(4);
        browse.Name = "browse";
        browse.Size = new Size(176, 36);
        browse.TabIndex = 2;
        browse.Text = "Upload";
        browse.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        browse.TextImageRelation = TextImageRelation.ImageBeforeText;
        browse.UseVisualStyleBackColor = true;
        // 
        // browseLocal
        // 
        browseLocal.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
        browseLocal.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        browseLocal.Image = s3browser_win32.Properties.Resources.Image29;
        browseLocal.Location = new System.Drawing.Point(426, 294);
        browseLocal.Margin = new System.Windows.Forms.Padding(4);
        browseLocal.Name = "browseLocal";
        browseLocal.Size = new Size(100, 36);
        browseLocal.TabIndex = 3;
        browseLocal.Text = "Cancel";
        browseLocal.TextImageRelation = TextImageRelation.ImageBeforeText;
        browseLocal.UseVisualStyleBackColor = true;
        // 
        // advancedImportCopyOptions
        // 
        advancedImportCopyOptions.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
        advancedImportCopyOptions.AutoSize = true;
        advancedImportCopyOptions.Location = new System.Drawing.Point(457, 9);
        advancedImportCopyOptions.Name = "advancedImportCopyOptions";
        advancedImportCopyOptions.RightToLeft = RightToLeft.No;
        advancedImportCopyOptions.Size = new Size(73, 16);
        advancedImportCopyOptions.TabIndex = 43;
        advancedImportCopyOptions.TabStop = true;
        advancedImportCopyOptions.Text = "Options >>";
        // 
        // horizontalLine3
        // 
        horizontalLine3.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
        | AnchorStyles.Right)));
        horizontalLine3.Location = new System.Drawing.Point(16, 81);
        horizontalLine3.Name = "horizontalLine3";
        horizontalLine3.Size = new Size(511, 2);
        horizontalLine3.TabIndex = 42;
        horizontalLine3.TabStop = false;
        // 
        // errorLable
        // 
        errorLable.AutoSize = true;
        errorLable.ForeColor = System.Drawing.Color.Red;
        errorLable.Location = new System.Drawing.Point(108, 97);
        errorLable.Name = "errorLable";
        errorLable.Size = new Size(125, 16);
        errorLable.TabIndex = 44;
        errorLable.Text = "Folder not found !";
        errorLable.Visible = false;
        // 
        // UrlInputDialog
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new Size(537, 356);
        this.Controls.Add(this.errorLable);
        this.Controls.Add(this.advancedImportCopyOptions);
        this.Controls.Add(this.horizontalLine3);
        this.Controls.Add(this.statusStrip1);
        this.Controls.Add(this.progressImage);
        this.Controls.Add(browse);
        this.Controls.Add(browseLocal);
        this.Controls.Add(localPath);
        this.Controls.Add(label5);
        this.Controls.Add(label6);
        this.Controls.Add(acl);
        this.Controls.Add(label3);
        this.Controls.Add(label4);
        this.Controls.Add(label1);
        this.Controls.Add(label2);
        this.Controls.Add(pictureBox1);
        this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = "PutFolder";
        this.StartPosition = FormStartPosition.Manual;
        this.Text = "Import folder into S3";
        ((System.ComponentModel.ISupportInitialize)(pictureBox1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.progressImage)).EndInit();
        this.statusStrip1.ResumeLayout(false);
        this.statusStrip1.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion

    /// <summary>
    /// Returns the text box contents as typed, with no validation.
    /// </summary>
    public string Url
    {
        get
        {
            return this.localPath.Text;
        }
    }

    public UrlInputDialog()
        : base(new Size(545, 385))
    {
        InitializeComponent();
        // Must run before InitGuiControls: setting localPath.Text there fires TextChanged, which
        // enables the Upload button.
        BindToGuiEvents();
        InitGuiControls();
        RestoreSizeAndPosition();
    }

    protected override void InitGuiControls()
    {
        // The generated default is never empty, so Upload starts enabled.
        this.localPath.Text = ("name-" + IdGenerator.NewShortId());
        acl.Items.AddRange(AccountManager.SelectedAccount.RegionNameList);
        acl.Text = AccountManager.SelectedAccount.GetRegionName(AppSettings.Instance.Alias.Value);
        this.localPath.Focus();
        // Selecting all lets the first keystroke replace the default name.
        this.localPath.SelectAll();
    }

    protected override void BindToGuiEvents()
    {
        advancedImportCopyOptions.Click += (delegate
        {
            HelpLauncher.ShowHelpTopic(AppStrings.Message08);
        });

        this.localPath.TextChanged += (delegate
        {
            // An empty name disables Upload, and Enter then has no effect either.
            this.browse.Enabled = !String.IsNullOrEmpty(localPath.Text);
        });

        this.localPath.KeyPress += (delegate(object o, KeyPressEventArgs e)
        {
            // Any keystroke hides a previous validation error; character 13 (Enter) submits the
            // dialog like a click on Upload.
            this.errorLable.Visible = false;
            if (e.KeyChar == 13)
                browse.PerformClick();
        });

        this.browse.Click += (delegate
        {
            string regionCode = AccountManager.SelectedAccount.GetRegionCodeByName(this.acl.Text);
            int error = HostnameValidator.ValidateHostname(this.localPath.Text, regionCode);
            // A nonzero code means the input was rejected. Its message is shown and no request is
            // sent.
            if (error != 0)
            {
                this.errorLable.Text = HostnameValidator.GetErrorMessage(error);
                this.errorLable.Visible = true;
                return;
            }
            SendRequest(this.localPath.Text, regionCode);
        });

        this.browseLocal.Click += (delegate
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        });
    }

    private void SendRequest(string url, string regionCode)
    {
        PostRequestTask request = new PostRequestTask(url, regionCode);
        request.Completed += new AsyncOperation.OperationHandler(this.OnRequestFinished);
        base.TaskProcessor.Enqueue(request);
    }

    private void OnRequestFinished(AsyncOperation operation)
    {
        // Completed may fire on a worker thread. BeginInvoke re-posts this same call to the UI
        // thread, and the return keeps the body from running twice.
        if (this.InvokeRequired)
        {
            this.BeginInvoke(new AsyncOperation.OperationHandler(this.OnRequestFinished), new object[] { operation });
            return;
        }

        // Only state 7 closes the dialog. Every other state leaves it open with the error in the
        // status strip.
        if (operation.State == 7)
        {
            AppController.RaiseChanged();
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }
        else
        {
            ErrorReporter.ShowErrorReportWithStatus(operation, this.toolStripStatusLabel1);
        }
    }

    protected override void UpdateStatusBar(string text)
    {
        toolStripStatusLabel1.Text = text;
    }

    protected override void EnableGuiControlsAndShowAnimation(bool animate)
    {
        // While a request runs, the spinner is shown and every input is disabled to block a second
        // submit.
        this.progressImage.Visible = animate;
        this.browse.Enabled = !animate;
        localPath.Enabled = !animate;
        this.acl.Enabled = !animate;
        label3.Enabled = !animate;
        label5.Enabled = !animate;
    }

    protected override void Dispose(bool disposing)
    {
        // components is never assigned by InitializeComponent, so the null check is needed.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
}
