/*
 * A dialog that takes a name and a location and validates the name with HostnameValidator. On
 * success it queues an UploadJob on the base form's Processor. The job's completion callback
 * closes the dialog with OK, or shows the error in the status bar and leaves it open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class ServerAddressDialog : BackgroundTaskForm
{
	public string InputText
	{
		get { return this.tbBucketName.Text; }
	}

	public ServerAddressDialog() : base(new Size(545, 385))
	{
		this.InitializeComponent();
		this.InitGuiControls();
		this.RestoreSizeAndPosition();
		this.BindToGuiEvents();
	}

	private void StartCreateTask(string bucketName, string region)
	{
		global::UploadJob job = new global::UploadJob(bucketName, region);
		// The handler is attached before h receives the job, so it is in place however soon the
		// job finishes.
		job.a += new global::AsyncOperation.OperationHandler(this.OnTaskFinished);
		base.Processor.h(job);
	}

	private void OnTaskFinished(global::AsyncOperation task)
	{
		// The job can finish off the UI thread, so the handler re-posts itself with BeginInvoke
		// before it touches any controls.
		if (this.InvokeRequired)
		{
			this.BeginInvoke(new global::AsyncOperation.OperationHandler(this.OnTaskFinished), new object[]
			{
				task
			});
			return;
		}
		// Any state other than Completed is reported in the status label, and the dialog stays
		// open for another try.
		if (task.State == global::AsyncOperation.qo.Completed)
		{
			global::FileOperations.c();
			this.DialogResult = DialogResult.OK;
			this.Close();
			return;
		}
		global::TransferErrorReporter.ShowTransferErrorInLabel(task, this.tsStatusLabel);
	}

	protected override void InitGuiControls()
	{
		// The default name is a table prefix plus a fresh short id, selected so that typing
		// replaces it.
		this.tbBucketName.Text = global::StringTable.a(701) + global::IdGenerator.NewShortId();
		this.tbBucketName.Focus();
		this.tbBucketName.SelectAll();
		this.cbBucketLocation.Items.AddRange(global::AccountStore.SelectedProvider.l);
		this.cbBucketLocation.Text = global::AccountStore.SelectedProvider.f(global::AppSettings.hc_.at.a);
	}

	protected override void BindToGuiEvents()
	{
		this.lblHelp.Click += delegate(object sender, EventArgs e)
		{
			global::HelpLauncher.ShowHelp(global::Endpoints.ResetPasswordUrl);
		};
		this.btnSelect.Click += new EventHandler(this.OnSelectClick);
		this.btnCancel.Click += new EventHandler(this.OnCancelClick);
		this.tbBucketName.TextChanged += new EventHandler(this.OnNameTextChanged);
		this.tbBucketName.KeyPress += new KeyPressEventHandler(this.OnNameKeyPress);
	}

	protected override void UpdateStatusBar(string text)
	{
		this.tsStatusLabel.Text = text;
	}

	/// <summary>
	/// This is called with true while a job runs: it shows the spinner and locks the inputs, but
	/// leaves Cancel enabled.
	/// </summary>
	protected override void EnableGuiControlsAndShowAnimation(bool animate)
	{
		this.pbLoading.Visible = animate;
		this.cbBucketLocation.Enabled = !animate;
		this.lblBucketName.Enabled = !animate;
		this.lblBucketLocation.Enabled = !animate;
		this.tbBucketName.Enabled = !animate;
		this.btnSelect.Enabled = !animate;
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
		this.pictureBoxTitleIcon = new PictureBox();
		this.labelTitle = new Label();
		this.lblCompatible = new Label();
		this.lblExample = new Label();
		this.lblBucketName = new Label();
		this.cbBucketLocation = new ComboBox();
		this.lblBucketLocation = new Label();
		this.lblLocationExample = new Label();
		this.tbBucketName = new TextBox();
		this.btnSelect = new Button();
		this.btnCancel = new Button();
		this.pbLoading = new PictureBox();
		this.statusStrip = new StatusStrip();
		this.tsStatusLabel = new ToolStripStatusLabel();
		this.panel = new BorderedUserControl();
		this.lblHelp = new HoverLinkLabel();
		this.lblCharacterInfo = new Label();
		((ISupportInitialize)this.pictureBoxTitleIcon).BeginInit();
		((ISupportInitialize)this.pbLoading).BeginInit();
		this.statusStrip.SuspendLayout();
		base.SuspendLayout();
		this.pictureBoxTitleIcon.Image = global::s3browser_win32.Properties.Resources.v;
		this.pictureBoxTitleIcon.Location = new Point(16, 15);
		this.pictureBoxTitleIcon.Margin = new Padding(4);
		this.pictureBoxTitleIcon.Name = "pictureBoxTitleIcon";
		this.pictureBoxTitleIcon.Size = new Size(48, 48);
		this.pictureBoxTitleIcon.SizeMode = PictureBoxSizeMode.AutoSize;
		this.pictureBoxTitleIcon.TabIndex = 0;
		this.pictureBoxTitleIcon.TabStop = false;
		this.labelTitle.AutoSize = true;
		this.labelTitle.Location = new Point(79, 47);
		this.labelTitle.Margin = new Padding(4, 0, 4, 0);
		this.labelTitle.Name = "labelTitle";
		this.labelTitle.Size = new Size(451, 16);
		this.labelTitle.TabIndex = 4;
		this.labelTitle.Text = global::StringTable.a(625);
		this.lblCompatible.AutoSize = true;
		this.lblCompatible.Font = new Font(global::StringTable.a(44661), 9.75f, FontStyle.Bold, GraphicsUnit.Point, 204);
		this.lblCompatible.Location = new Point(79, 15);
		this.lblCompatible.Margin = new Padding(4, 0, 4, 0);
		this.lblCompatible.Name = "lblCompatible";
		this.lblCompatible.Size = new Size(139, 16);
		this.lblCompatible.TabIndex = 14;
		this.lblCompatible.Text = global::StringTable.a(533);
		this.lblExample.AutoSize = true;
		this.lblExample.ForeColor = SystemColors.ControlDarkDark;
		this.lblExample.Location = new Point(31, 157);
		this.lblExample.Name = "lblExample";
		this.lblExample.Size = new Size(441, 16);
		this.lblExample.TabIndex = 19;
		this.lblExample.Text = global::StringTable.a(457);
		this.lblBucketName.AutoSize = true;
		this.lblBucketName.Location = new Point(13, 97);
		this.lblBucketName.Name = "lblBucketName";
		this.lblBucketName.Size = new Size(89, 16);
		this.lblBucketName.TabIndex = 20;
		this.lblBucketName.Text = global::StringTable.a(63142);
		this.cbBucketLocation.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
		this.cbBucketLocation.DropDownStyle = ComboBoxStyle.DropDownList;
		this.cbBucketLocation.FormattingEnabled = true;
		this.cbBucketLocation.Location = new Point(34, 219);
		this.cbBucketLocation.Name = global::StringTable.a(512);
		this.cbBucketLocation.Size = new Size(492, 24);
		this.cbBucketLocation.TabIndex = 1;
		this.lblBucketLocation.AutoSize = true;
		this.lblBucketLocation.Location = new Point(13, 193);
		this.lblBucketLocation.Name = "lblBucketLocation";
		this.lblBucketLocation.Size = new Size(93, 16);
		this.lblBucketLocation.TabIndex = 23;
		this.lblBucketLocation.Text = global::StringTable.a(733);
		this.lblLocationExample.AutoSize = true;
		this.lblLocationExample.ForeColor = SystemColors.ControlDarkDark;
		this.lblLocationExample.Location = new Point(31, 255);
		this.lblLocationExample.Name = "lblExample";
		this.lblLocationExample.Size = new Size(453, 16);
		this.lblLocationExample.TabIndex = 22;
		this.lblLocationExample.Text = global::StringTable.a(571);
		this.tbBucketName.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
		this.tbBucketName.Location = new Point(34, 123);
		this.tbBucketName.Name = "tbBucketName";
		this.tbBucketName.Size = new Size(492, 22);
		this.tbBucketName.TabIndex = 0;
		this.btnSelect.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
		this.btnSelect.Image = global::s3browser_win32.Properties.Resources.gj;
		this.btnSelect.ImageAlign = ContentAlignment.MiddleRight;
		this.btnSelect.Location = new Point(242, 294);
		this.btnSelect.Margin = new Padding(4);
		this.btnSelect.Name = "btnSelect";
		this.btnSelect.Size = new Size(176, 36);
		this.btnSelect.TabIndex = 2;
		this.btnSelect.Text = global::StringTable.a(754);
		this.btnSelect.TextAlign = ContentAlignment.MiddleLeft;
		this.btnSelect.TextImageRelation = TextImageRelation.ImageBeforeText;
		this.btnSelect.UseVisualStyleBackColor = true;
		this.btnCancel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
		this.btnCancel.DialogResult = DialogResult.Cancel;
		this.btnCancel.Image = global::s3browser_win32.Properties.Resources.ao;
		this.btnCancel.Location = new Point(426, 294);
		this.btnCancel.Margin = new Padding(4);
		this.btnCancel.Name = "btnCancel";
		this.btnCancel.Size = new Size(100, 36);
		this.btnCancel.TabIndex = 3;
		this.btnCancel.Text = global::StringTable.a(55363);
		this.btnCancel.TextImageRelation = TextImageRelation.ImageBeforeText;
		this.btnCancel.UseVisualStyleBackColor = true;
		this.pbLoading.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
		this.pbLoading.Image = global::s3browser_win32.Properties.Resources.ik;
		this.pbLoading.Location = new Point(210, 299);
		this.pbLoading.Name = "pbLoading";
		this.pbLoading.Size = new Size(25, 25);
		this.pbLoading.TabIndex = 38;
		this.pbLoading.TabStop = false;
		this.pbLoading.Visible = false;
		this.statusStrip.Items.AddRange(new ToolStripItem[]
		{
			this.tsStatusLabel
		});
		this.statusStrip.Location = new Point(0, 334);
		this.statusStrip.Name = "statusStrip";
		this.statusStrip.Size = new Size(537, 22);
		this.statusStrip.TabIndex = 41;
		this.statusStrip.Text = global::StringTable.a(55571);
		this.tsStatusLabel.Name = "tsStatusLabel";
		this.tsStatusLabel.Size = new Size(522, 17);
		this.tsStatusLabel.Spring = true;
		this.tsStatusLabel.TextAlign = ContentAlignment.MiddleLeft;
		this.panel.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
		this.panel.Location = new Point(16, 81);
		this.panel.Name = "panel";
		this.panel.Size = new Size(511, 2);
		this.panel.TabIndex = 42;
		this.panel.TabStop = false;
		this.lblHelp.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
		this.lblHelp.AutoSize = true;
		this.lblHelp.Location = new Point(457, 9);
		this.lblHelp.Name = "lblHelp";
		this.lblHelp.RightToLeft = RightToLeft.No;
		this.lblHelp.Size = new Size(73, 16);
		this.lblHelp.TabIndex = 43;
		this.lblHelp.TabStop = true;
		this.lblHelp.Text = global::StringTable.a(55332);
		this.lblCharacterInfo.AutoSize = true;
		this.lblCharacterInfo.ForeColor = Color.Red;
		this.lblCharacterInfo.Location = new Point(108, 97);
		this.lblCharacterInfo.Name = "lblCharacterInfo";
		this.lblCharacterInfo.Size = new Size(125, 16);
		this.lblCharacterInfo.TabIndex = 44;
		this.lblCharacterInfo.Text = global::StringTable.a(63173);
		this.lblCharacterInfo.Visible = false;
		base.AutoScaleDimensions = new SizeF(8f, 16f);
		base.AutoScaleMode = AutoScaleMode.Font;
		base.ClientSize = new Size(537, 356);
		base.Controls.Add(this.lblCharacterInfo);
		base.Controls.Add(this.lblHelp);
		base.Controls.Add(this.panel);
		base.Controls.Add(this.statusStrip);
		base.Controls.Add(this.pbLoading);
		base.Controls.Add(this.btnSelect);
		base.Controls.Add(this.btnCancel);
		base.Controls.Add(this.tbBucketName);
		base.Controls.Add(this.lblBucketLocation);
		base.Controls.Add(this.lblLocationExample);
		base.Controls.Add(this.cbBucketLocation);
		base.Controls.Add(this.lblBucketName);
		base.Controls.Add(this.lblExample);
		base.Controls.Add(this.lblCompatible);
		base.Controls.Add(this.labelTitle);
		base.Controls.Add(this.pictureBoxTitleIcon);
		base.Font = new Font(global::StringTable.a(44661), 9.75f);
		base.Margin = new Padding(4);
		base.Name = "FormCreateBucket";
		base.StartPosition = FormStartPosition.Manual;
		this.Text = global::StringTable.a(533);
		((ISupportInitialize)this.pictureBoxTitleIcon).EndInit();
		((ISupportInitialize)this.pbLoading).EndInit();
		this.statusStrip.ResumeLayout(false);
		this.statusStrip.PerformLayout();
		base.ResumeLayout(false);
		base.PerformLayout();
	}

	private void OnNameTextChanged(object sender, EventArgs e)
	{
		// An empty name keeps Select disabled.
		this.btnSelect.Enabled = !string.IsNullOrEmpty(this.tbBucketName.Text);
	}

	/// <summary>
	/// Any keypress hides the previous validation message, and Enter acts as a Select click.
	/// </summary>
	private void OnNameKeyPress(object sender, KeyPressEventArgs e)
	{
		this.lblCharacterInfo.Visible = false;
		if (e.KeyChar == '\r')
		{
			this.btnSelect.PerformClick();
		}
	}

	private void OnSelectClick(object sender, EventArgs e)
	{
		// The provider's qi converts the shown location text into the region value that both
		// validation and the job use.
		string region = global::AccountStore.SelectedProvider.qi(this.cbBucketLocation.Text);
		int result = global::HostnameValidator.ValidateHostname(this.tbBucketName.Text, region);
		if (result != 0)
		{
			// A nonzero code puts the matching resource text into the red label, and no job
			// starts.
			this.lblCharacterInfo.Text = global::HostnameValidator.GetStatusIcon(result);
			this.lblCharacterInfo.Visible = true;
			return;
		}
		this.StartCreateTask(this.tbBucketName.Text, region);
	}

	private void OnCancelClick(object sender, EventArgs e)
	{
		base.DialogResult = DialogResult.Cancel;
		this.Close();
	}

	private IContainer components;

	private PictureBox pictureBoxTitleIcon;

	private Label labelTitle;

	private Label lblCompatible;

	private Label lblExample;

	private Label lblBucketName;

	private ComboBox cbBucketLocation;

	private Label lblBucketLocation;

	private Label lblLocationExample;

	private TextBox tbBucketName;

	private Button btnSelect;

	private Button btnCancel;

	private PictureBox pbLoading;

	private StatusStrip statusStrip;

	private ToolStripStatusLabel tsStatusLabel;

	private BorderedUserControl panel;

	private HoverLinkLabel lblHelp;

	private Label lblCharacterInfo;
}
