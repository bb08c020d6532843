/*
 * Shows a new-version notice: the constructor builds the designer controls, puts the product name
 * and the caller's message into the captions, restores size and position, and then wires the click
 * handlers. The Download button only closes the form. The three link labels each open a help topic
 * or link through HelpLauncher.
 */
using System;
using System.Windows.Forms;
using s3browser_win32;
using Properties = s3browser_win32.Properties;
public class AboutForm : LayoutForm
{
    private System.ComponentModel.IContainer components;

    private PictureBox pictureBox;

    private Label lblNewVersionIsAvailable;

    private Button btnDownload;

    private Label lblReleaseNotes;

    private HoverLinkLabel lblReleaseNotesBugFix;

    private HoverLinkLabel lblReleaseNotesNewFeatures;

    private HoverLinkLabel lblViewMore;

    public AboutForm(string message)
        : base(new System.Drawing.Size(650, 235))
    {
        this.InitializeComponent();
        // Must run after InitializeComponent, which creates the controls and sets the caption
        // templates this step fills in.
        this.InitializeControls(message);
        this.RestoreSizeAndPosition();
        this.BindEvents();
    }

    private void InitializeControls(string message)
    {
        this.pictureBox.Image = Properties.Resources.Image153;
        // The designer caption "{0} - a new version is available!" gets the product name in place
        // of {0}.
        this.Text = string.Format(this.Text, AppStrings.ProductName);
        this.lblNewVersionIsAvailable.Text = message;
        this.lblReleaseNotesBugFix.Text = string.Format(this.lblReleaseNotesBugFix.Text, AppStrings.ProductName);
    }

    private void BindEvents()
    {
        this.btnDownload.Click += new EventHandler(this.btnDownload_Click);
        // These handlers are static because they use no form state.
        this.lblReleaseNotesBugFix.Click += new EventHandler(AboutForm.lblReleaseNotesBugFix_Click);
        this.lblReleaseNotesNewFeatures.Click += new EventHandler(AboutForm.lblReleaseNotesNewFeatures_Click);
        this.lblViewMore.Click += new EventHandler(AboutForm.lblViewMore_Click);
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
        int num;
        // num is 0 only when disposing is true, meaning managed resources may be released.
        if (disposing)
        {
            num = 0;
        }
        else
        {
            num = 1;
        }
        if (num == 0)
        {
            int noComponents;
            // Components are disposed only when disposing and the container exists; base.Dispose
            // runs in every case.
            if (this.components != null)
            {
                noComponents = 0;
            }
            else
            {
                noComponents = 1;
            }
            if (noComponents == 0)
            {
                this.components.Dispose();
            }
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for designer support.
    /// </summary>
    private void InitializeComponent()
    {
        this.pictureBox = new PictureBox();
        this.lblNewVersionIsAvailable = new Label();
        this.btnDownload = new Button();
        this.lblReleaseNotes = new Label();
        this.lblReleaseNotesBugFix = new HoverLinkLabel();
        this.lblReleaseNotesNewFeatures = new HoverLinkLabel();
        this.lblViewMore = new HoverLinkLabel();
        ((System.ComponentModel.ISupportInitialize)this.pictureBox).BeginInit();
        base.SuspendLayout();
        this.pictureBox.Image = Properties.Resources.Image153;
        this.pictureBox.Location = new System.Drawing.Point(16, 15);
        this.pictureBox.Margin = new System.Windows.Forms.Padding(4);
        this.pictureBox.Name = "pictureBox1";
        this.pictureBox.Size = new System.Drawing.Size(128, 128);
        this.pictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
        this.pictureBox.TabIndex = 0;
        this.pictureBox.TabStop = false;
        this.lblNewVersionIsAvailable.AutoSize = true;
        this.lblNewVersionIsAvailable.Font = new System.Drawing.Font("Segoe UI", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
        this.lblNewVersionIsAvailable.Location = new System.Drawing.Point(176, 15);
        this.lblNewVersionIsAvailable.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.lblNewVersionIsAvailable.Name = "lblNewVersionIsAvailable";
        this.lblNewVersionIsAvailable.Size = new System.Drawing.Size(61, 16);
        this.lblNewVersionIsAvailable.TabIndex = 1;
        this.lblNewVersionIsAvailable.Text = "label1";
        this.btnDownload.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.btnDownload.Image = Properties.Resources.Image138;
        this.btnDownload.Location = new System.Drawing.Point(471, 143);
        this.btnDownload.Margin = new System.Windows.Forms.Padding(4);
        this.btnDownload.Name = "btnDownload";
        this.btnDownload.Size = new System.Drawing.Size(100, 36);
        this.btnDownload.TabIndex = 3;
        this.btnDownload.Text = "Download";
        this.btnDownload.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.btnDownload.UseVisualStyleBackColor = true;
        this.lblReleaseNotes.AutoSize = true;
        this.lblReleaseNotes.Location = new System.Drawing.Point(176, 47);
        this.lblReleaseNotes.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.lblReleaseNotes.Name = "label2";
        this.lblReleaseNotes.Size = new System.Drawing.Size(397, 16);
        this.lblReleaseNotes.TabIndex = 4;
        this.lblReleaseNotes.Text = "Release notes: this version fixes bugs and adds new features.";
        this.lblReleaseNotesBugFix.AutoSize = true;
        this.lblReleaseNotesBugFix.Location = new System.Drawing.Point(176, 92);
        this.lblReleaseNotesBugFix.Name = "lblReleaseNotesBugFix";
        this.lblReleaseNotesBugFix.RightToLeft = RightToLeft.No;
        this.lblReleaseNotesBugFix.Size = new System.Drawing.Size(101, 16);
        this.lblReleaseNotesBugFix.TabIndex = 11;
        this.lblReleaseNotesBugFix.TabStop = true;
        this.lblReleaseNotesBugFix.Text = "$linkBugFix$";
        this.lblReleaseNotesNewFeatures.AutoSize = true;
        this.lblReleaseNotesNewFeatures.Location = new System.Drawing.Point(176, 123);
        this.lblReleaseNotesNewFeatures.Name = "lblReleaseNotesNewFeatures";
        this.lblReleaseNotesNewFeatures.RightToLeft = RightToLeft.No;
        this.lblReleaseNotesNewFeatures.Size = new System.Drawing.Size(105, 16);
        this.lblReleaseNotesNewFeatures.TabIndex = 12;
        this.lblReleaseNotesNewFeatures.TabStop = true;
        this.lblReleaseNotesNewFeatures.Text = "linkNewFeatures";
        this.lblViewMore.AutoSize = true;
        this.lblViewMore.Location = new System.Drawing.Point(176, 156);
        this.lblViewMore.Name = "lblViewMore";
        this.lblViewMore.RightToLeft = RightToLeft.No;
        this.lblViewMore.Size = new System.Drawing.Size(70, 16);
        this.lblViewMore.TabIndex = 13;
        this.lblViewMore.TabStop = true;
        this.lblViewMore.Text = "$linkViewMore$";
        this.Controls.Add(this.btnDownload);
        this.Controls.Add(this.lblNewVersionIsAvailable);
        this.Controls.Add(this.pictureBox);
        this.Font = new System.Drawing.Font("Segoe UI", 9.75f);
        this.Controls.Add(this.lblViewMore);
        this.Controls.Add(this.lblReleaseNotesNewFeatures);
        this.Controls.Add(this.lblReleaseNotesBugFix);
        this.Controls.Add(this.lblReleaseNotes);
        this.AutoScaleDimensions = new System.Drawing.SizeF(8f, 16f);
        this.AutoScaleMode = AutoScaleMode.Font;
        base.ClientSize = new System.Drawing.Size(584, 192);
        this.Margin = new System.Windows.Forms.Padding(4);
        base.Name = "NewVersionAvailableForm";
        base.StartPosition = FormStartPosition.Manual;
        this.Text = "{0} - a new version is available!";
        ((System.ComponentModel.ISupportInitialize)this.pictureBox).EndInit();
        base.ResumeLayout(false);
        this.PerformLayout();
    }

    /// <summary>
    /// Event handlers
    /// </summary>
    private void btnDownload_Click(object sender, EventArgs e)
    {
        // Closing is the whole action here; no download is started in this form.
        base.Close();
    }

    private static void lblReleaseNotesBugFix_Click(object sender, EventArgs e)
    {
        HelpLauncher.ShowHelpTopic(AppStrings.Message46);
    }

    private static void lblReleaseNotesNewFeatures_Click(object sender, EventArgs e)
    {
        HelpLauncher.ShowHelpTopic(AppStrings.BuildLink("https://vendor.example/releasenotes.aspx#5.4.9"));
    }

    private static void lblViewMore_Click(object sender, EventArgs e)
    {
        HelpLauncher.ShowHelpTopic(AppStrings.Message45);
    }
}
