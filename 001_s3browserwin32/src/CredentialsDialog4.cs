/*
 * A Windows Forms dialog that collects a name and a key, then either creates a new account or
 * updates an existing one by queuing requests on a lazily built worker pool. In create mode, a
 * successful create queues a RecordLoader for the returned key. Only when that load succeeds does
 * the dialog switch to a completed view, fill both boxes from the loaded record and set Confirmed.
 * In edit mode, a successful update closes the dialog with OK. Completion callbacks re-post
 * themselves through BeginInvoke when off the UI thread, and the action button's Click target is
 * swapped between ActionButton_Click and NewAccountButton_Click as the view changes.
 */
using s3browser_win32;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
public class CredentialsDialog4 : LayoutForm
{
	/// <summary>
	/// Stays null until Workers is first read, so no pool exists if the user closes without acting.
	/// </summary>
	private WorkerPool workerPool;
	/// <summary>
	/// Set true only after a created account's record loads successfully; callers read it after the
	/// dialog closes.
	/// </summary>
	public bool Confirmed;
	private bool isEditMode;
	/// <summary>
	/// Name given at construction; UpdateAccount sends it to identify the record being changed, and
	/// the edit-mode name label shows it.
	/// </summary>
	private string originalName;
	private System.ComponentModel.IContainer components;
	private PictureBox iconPictureBox;
	private Label descriptionLabel;
	private Label titleLabel;
	private Button closeButton;
	private Label nameLabel;
	private Label keyLabel;
	private Button actionButton;
	private TextBox nameTextBox;
	private TextBox keyTextBox;
	private SunkenBorderControl separator;
	private Label errorLabel;
	private PictureBox progressPictureBox;
	private Button detailsButton;
	private Label infoLabel;
	/// <summary>
	/// The pool is built with an argument of 1, and the closing handler is attached inside the null
	/// check, so it is subscribed once per dialog.
	/// </summary>
	private WorkerPool Workers
	{
		get
		{
			if (this.workerPool == null)
			{
				this.workerPool = new WorkerPool(1);
				this.FormClosing += new FormClosingEventHandler(this.OnFormClosingStopWorkers);
			}
			return this.workerPool;
		}
	}
	/// <summary>
	/// Texts are set before the TextChanged handlers are attached. FillDefaults runs after and may
	/// fire them, and the explicit UpdateActionButton covers the case where nothing changed.
	/// SetupMode runs last because it reads originalName.
	/// </summary>
	public CredentialsDialog4(bool editMode, string name, string key, Size size) : base(size)
	{
		this.InitializeComponent();
		this.RestoreSizeAndPosition();
		this.isEditMode = editMode;
		this.nameTextBox.Text = (this.originalName = name);
		this.keyTextBox.Text = key;
		this.nameTextBox.TextChanged += new EventHandler(this.NameTextBox_TextChanged);
		this.keyTextBox.TextChanged += new EventHandler(this.KeyTextBox_TextChanged);
		this.nameTextBox.KeyPress += new KeyPressEventHandler(this.TextBox_KeyPress);
		this.keyTextBox.KeyPress += new KeyPressEventHandler(this.TextBox_KeyPress);
		this.FillDefaults();
		this.UpdateActionButton();
		this.SetupMode(editMode);
	}
	private void CreateAccount()
	{
		AccountCreateRequest request = new AccountCreateRequest(this.nameTextBox.Text, this.keyTextBox.Text);
		this.SetBusy(true);
		((AsyncOperation)request).Completed += new AsyncOperation.OperationHandler(this.OnAccountCreated);
		this.Workers.Enqueue(request);
	}
	private void OnAccountCreated(AsyncOperation operation)
	{
		if (base.InvokeRequired)
		{
			base.BeginInvoke(new AsyncOperation.OperationHandler(this.OnAccountCreated), new object[]
			{
				operation
			});
			return;
		}
		// Only state 7 takes the success path; the dialog stays busy because LoadRecord sets busy
		// again.
		if (7 == operation.State)
		{
			this.LoadRecord(((AccountCreateRequest)operation).Key);
			return;
		}
		this.SetBusy(false);
		// Clearing busy re-enables the inputs so the user can correct them and retry.
		this.ShowError(string.Format(StringTable.a(35983), operation.ErrorCode, operation.ErrorMessage));
	}
	private void LoadRecord(string name)
	{
		RecordLoader loader = new RecordLoader(name);
		this.SetBusy(true);
		((AsyncOperation)loader).Completed += new AsyncOperation.OperationHandler(this.OnRecordLoaded);
		this.Workers.Enqueue(loader);
	}
	private void OnRecordLoaded(AsyncOperation operation)
	{
		if (base.InvokeRequired)
		{
			base.BeginInvoke(new AsyncOperation.OperationHandler(this.OnRecordLoaded), new object[]
			{
				operation
			});
			return;
		}
		// Busy is cleared on both outcomes, before the branch.
		this.SetBusy(false);
		if (7 == operation.State)
		{
			this.ShowCompleted();
			// Passing null hides any error left from an earlier failed attempt.
			this.ShowError(null);
			// Assigning these fires TextChanged, so UpdateActionButton re-evaluates against the
			// loaded name.
			this.nameTextBox.Text = ((RecordLoader)operation).Record.Value;
			this.keyTextBox.Text = ((RecordLoader)operation).Record.Note;
			this.Confirmed = true;
			return;
		}
		this.ShowError(string.Format(StringTable.a(35983), operation.ErrorCode, operation.ErrorMessage));
	}
	private void UpdateAccount()
	{
		// Sends the name the dialog opened with alongside the current name and key, so a rename
		// can be expressed.
		QueryRequest request = new QueryRequest(this.originalName, this.nameTextBox.Text, this.keyTextBox.Text);
		this.SetBusy(true);
		request.Completed += new AsyncOperation.OperationHandler(this.OnAccountUpdated);
		this.Workers.Enqueue(request);
	}
	private void OnAccountUpdated(AsyncOperation operation)
	{
		if (base.InvokeRequired)
		{
			base.BeginInvoke(new AsyncOperation.OperationHandler(this.OnAccountUpdated), new object[]
			{
				operation
			});
			return;
		}
		this.SetBusy(false);
		if (7 == operation.State)
		{
			// DialogResult is set before Close so a ShowDialog caller sees OK.
			this.DialogResult = DialogResult.OK;
			this.Close();
			return;
		}
		this.ShowError(string.Format(StringTable.a(35983), operation.ErrorCode, operation.ErrorMessage));
	}
	private void FillDefaults()
	{
		// Only empty fields are filled; the name gets a prefix plus a fresh short id, so each call
		// can yield a different default.
		if (string.IsNullOrEmpty(this.nameTextBox.Text))
		{
			this.nameTextBox.Text = StringTable.a(58686) + IdGenerator.NewShortId();
		}
		if (string.IsNullOrEmpty(this.keyTextBox.Text))
		{
			this.keyTextBox.Text = StringTable.a(53262);
		}
	}
	private void SetupMode(bool editMode)
	{
		this.iconPictureBox.Image = ((!editMode) ? s3browser_win32.Properties.Resources.Image179 : s3browser_win32.Properties.Resources.Image184);
		// Must come before the description line, which appends the action button's text.
		this.actionButton.Text = ((!editMode) ? s3browser_win32.Properties.Resources.Text29 : s3browser_win32.Properties.Resources.Text31);
		base.Text = ((!editMode) ? s3browser_win32.Properties.Resources.Text32 : s3browser_win32.Properties.Resources.Text34);
		this.titleLabel.Text = ((!editMode) ? s3browser_win32.Properties.Resources.Text32 : s3browser_win32.Properties.Resources.Text34);
		this.descriptionLabel.Text = ((!editMode) ? s3browser_win32.Properties.Resources.Text41 : s3browser_win32.Properties.Resources.Text43) + this.actionButton.Text;
		this.nameLabel.Text = ((!editMode) ? s3browser_win32.Properties.Resources.Text38 : string.Format(s3browser_win32.Properties.Resources.Text40, this.originalName));
		this.keyLabel.Text = ((!editMode) ? s3browser_win32.Properties.Resources.Text35 : s3browser_win32.Properties.Resources.Text37);
		this.detailsButton.Visible = false;
		this.infoLabel.Visible = false;
		this.SetInputsEnabled(true);
		// Both handlers are removed before one is added, so exactly one stays attached however
		// often SetupMode or ShowCompleted ran; removing an unattached delegate does nothing.
		this.actionButton.Click -= new EventHandler(this.NewAccountButton_Click);
		this.actionButton.Click -= new EventHandler(this.ActionButton_Click);
		this.actionButton.Click += new EventHandler(this.ActionButton_Click);
	}
	private void ShowCompleted()
	{
		this.Text = s3browser_win32.Properties.Resources.Text33;
		this.titleLabel.Text = s3browser_win32.Properties.Resources.Text33;
		this.closeButton.Image = s3browser_win32.Properties.Resources.Image138;
		this.descriptionLabel.Text = s3browser_win32.Properties.Resources.Text42;
		this.nameLabel.Text = s3browser_win32.Properties.Resources.Text39;
		this.closeButton.Text = StringTable.a(55129);
		this.keyLabel.Text = s3browser_win32.Properties.Resources.Text36;
		this.actionButton.Text = s3browser_win32.Properties.Resources.Text30;
		this.actionButton.Click -= new EventHandler(this.ActionButton_Click);
		this.actionButton.Click -= new EventHandler(this.NewAccountButton_Click);
		this.actionButton.Click += new EventHandler(this.NewAccountButton_Click);
		this.detailsButton.Visible = true;
		this.infoLabel.Visible = true;
		// After success, the inputs stay editable only for a licensed copy.
		this.SetInputsEnabled(LicenseActivator.IsLicensed);
	}
	private void UpdateActionButton()
	{
		// Only the name is required; an empty key still allows the action.
		this.actionButton.Enabled = !string.IsNullOrEmpty(this.nameTextBox.Text);
	}
	private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
	{
		if (e.KeyChar == '\r')
		{
			// Enter in either text box acts as a click on the action button.
			this.actionButton.PerformClick();
		}
	}
	private void ShowError(string message)
	{
		// A null or empty message hides the label rather than showing it blank.
		this.errorLabel.Visible = !string.IsNullOrEmpty(message);
		this.errorLabel.Text = message;
	}
	private void SetInputsEnabled(bool enabled)
	{
		this.nameTextBox.Enabled = this.keyTextBox.Enabled = enabled;
	}
	/// <summary>
	/// Busy hides nothing on the close button, so the dialog can still be closed while a request
	/// runs.
	/// </summary>
	private void SetBusy(bool busy)
	{
		this.progressPictureBox.Visible = busy;
		this.nameLabel.Enabled = !busy;
		this.keyLabel.Enabled = !busy;
		this.nameTextBox.Enabled = !busy;
		this.keyTextBox.Enabled = !busy;
		this.actionButton.Enabled = !busy;
	}
	private void CloseButton_Click(object sender, EventArgs e)
	{
		base.Close();
	}
	private void ActionButton_Click(object sender, EventArgs e)
	{
		if (!this.isEditMode)
		{
			this.CreateAccount();
			return;
		}
		this.UpdateAccount();
	}
	private void NewAccountButton_Click(object sender, EventArgs e)
	{
		// Returns to the create layout, then restores the close button's initial image and text.
		// The boxes are cleared so FillDefaults generates fresh defaults.
		this.SetupMode(false);
		this.closeButton.Image = s3browser_win32.Properties.Resources.Image29;
		this.closeButton.Text = StringTable.a(54572);
		this.nameTextBox.Text = (this.keyTextBox.Text = null);
		this.FillDefaults();
	}
	private void DetailsButton_Click(object sender, EventArgs e)
	{
		// In a trial, answering Yes opens a help topic and No does nothing; otherwise the current
		// name and key are formatted and copied to the clipboard.
		DialogResult dialogResult = default(DialogResult);
		if (LicenseActivator.IsTrial)
		{
			dialogResult = MessageBox.Show(s3browser_win32.Properties.Resources.Text51 + StringTable.a(36193) + s3browser_win32.Properties.Resources.Text44, AppStrings.DetailsText, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
			if (DialogResult.Yes == dialogResult)
			{
				HelpLauncher.ShowHelpTopic(AppStrings.BuildLink(StringTable.a(19362)));
				return;
			}
		}
		else
		{
			ClipboardHelper.CopyToClipboard(string.Format(StringTable.a(19412), this.nameTextBox.Text, this.keyTextBox.Text));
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
	/// errorLabel and infoLabel share one position; the code toggles their visibility so only the
	/// relevant one appears.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(CredentialsDialog4));
		this.iconPictureBox = new PictureBox();
		this.descriptionLabel = new Label();
		this.titleLabel = new Label();
		this.closeButton = new Button();
		this.nameLabel = new Label();
		this.keyLabel = new Label();
		this.actionButton = new Button();
		this.nameTextBox = new TextBox();
		this.keyTextBox = new TextBox();
		this.separator = new SunkenBorderControl();
		this.errorLabel = new Label();
		this.progressPictureBox = new PictureBox();
		this.detailsButton = new Button();
		this.infoLabel = new Label();
		((System.ComponentModel.ISupportInitialize)this.iconPictureBox).BeginInit();
		((System.ComponentModel.ISupportInitialize)this.progressPictureBox).BeginInit();
		base.SuspendLayout();
		this.iconPictureBox.Location = new Point(16, 15);
		this.iconPictureBox.Margin = new Padding(4);
		this.iconPictureBox.Name = StringTable.a(55111);
		this.iconPictureBox.Size = new Size(48, 48);
		this.iconPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
		this.iconPictureBox.TabIndex = 0;
		this.iconPictureBox.TabStop = false;
		this.descriptionLabel.AutoSize = true;
		this.descriptionLabel.Location = new Point(79, 47);
		this.descriptionLabel.Margin = new Padding(4, 0, 4, 0);
		this.descriptionLabel.Name = StringTable.a(55160);
		this.descriptionLabel.Size = new Size(167, 16);
		this.descriptionLabel.TabIndex = 4;
		this.descriptionLabel.Text = StringTable.a(19356);
		this.titleLabel.AutoSize = true;
		this.titleLabel.Font = new Font(StringTable.a(43007), 9.75f, FontStyle.Bold, GraphicsUnit.Point, 204);
		this.titleLabel.Location = new Point(79, 15);
		this.titleLabel.Margin = new Padding(4, 0, 4, 0);
		this.titleLabel.Name = StringTable.a(53944);
		this.titleLabel.Size = new Size(166, 16);
		this.titleLabel.TabIndex = 14;
		this.titleLabel.Text = StringTable.a(18650);
		this.closeButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
		this.closeButton.Image = s3browser_win32.Properties.Resources.Image29;
		this.closeButton.Location = new Point(464, 257);
		this.closeButton.Margin = new Padding(4);
		this.closeButton.Name = StringTable.a(54150);
		this.closeButton.Size = new Size(100, 36);
		this.closeButton.TabIndex = 3;
		this.closeButton.Text = StringTable.a(54572);
		this.closeButton.TextImageRelation = TextImageRelation.ImageBeforeText;
		this.closeButton.UseVisualStyleBackColor = true;
		this.closeButton.Click += new EventHandler(this.CloseButton_Click);
		this.nameLabel.AutoSize = true;
		this.nameLabel.Location = new Point(13, 97);
		this.nameLabel.Margin = new Padding(4, 0, 4, 0);
		this.nameLabel.Name = StringTable.a(21815);
		this.nameLabel.Size = new Size(161, 16);
		this.nameLabel.TabIndex = 19;
		this.nameLabel.Text = StringTable.a(19246);
		this.keyLabel.AutoSize = true;
		this.keyLabel.Location = new Point(13, 166);
		this.keyLabel.Margin = new Padding(4, 0, 4, 0);
		this.keyLabel.Name = StringTable.a(21792);
		this.keyLabel.Size = new Size(127, 16);
		this.keyLabel.TabIndex = 21;
		this.keyLabel.Text = StringTable.a(18662);
		this.actionButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
		this.actionButton.Image = s3browser_win32.Properties.Resources.Image138;
		this.actionButton.Location = new Point(271, 257);
		this.actionButton.Margin = new Padding(4);
		this.actionButton.Name = StringTable.a(1388);
		this.actionButton.Size = new Size(176, 36);
		this.actionButton.TabIndex = 2;
		this.actionButton.Text = StringTable.a(19383);
		this.actionButton.TextImageRelation = TextImageRelation.ImageBeforeText;
		this.actionButton.UseVisualStyleBackColor = true;
		this.actionButton.Click += new EventHandler(this.ActionButton_Click);
		this.nameTextBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
		this.nameTextBox.Location = new Point(34, 123);
		this.nameTextBox.Name = StringTable.a(58380);
		this.nameTextBox.Size = new Size(530, 22);
		this.nameTextBox.TabIndex = 0;
		this.keyTextBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
		this.keyTextBox.Location = new Point(34, 192);
		this.keyTextBox.Name = StringTable.a(18967);
		this.keyTextBox.Size = new Size(530, 22);
		this.keyTextBox.TabIndex = 1;
		this.separator.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
		this.separator.Location = new Point(16, 81);
		this.separator.Name = StringTable.a(53958);
		this.separator.Size = new Size(548, 2);
		this.separator.TabIndex = 35;
		this.separator.TabStop = false;
		this.errorLabel.AutoSize = true;
		this.errorLabel.ForeColor = Color.Red;
		this.errorLabel.Location = new Point(13, 228);
		this.errorLabel.Margin = new Padding(4, 0, 4, 0);
		this.errorLabel.Name = StringTable.a(1410);
		this.errorLabel.Size = new Size(129, 16);
		this.errorLabel.TabIndex = 36;
		this.errorLabel.Text = StringTable.a(19296);
		this.errorLabel.Visible = false;
		this.progressPictureBox.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
		this.progressPictureBox.Image = s3browser_win32.Properties.Resources.Image189;
		this.progressPictureBox.Location = new Point(239, 261);
		this.progressPictureBox.Name = StringTable.a(54564);
		this.progressPictureBox.Size = new Size(25, 25);
		this.progressPictureBox.TabIndex = 39;
		this.progressPictureBox.TabStop = false;
		this.progressPictureBox.Visible = false;
		this.detailsButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
		this.detailsButton.Image = s3browser_win32.Properties.Resources.Image64;
		this.detailsButton.Location = new Point(13, 257);
		this.detailsButton.Margin = new Padding(4);
		this.detailsButton.Name = StringTable.a(19449);
		this.detailsButton.Size = new Size(129, 36);
		this.detailsButton.TabIndex = 40;
		this.detailsButton.Text = StringTable.a(19437);
		this.detailsButton.TextImageRelation = TextImageRelation.ImageBeforeText;
		this.detailsButton.UseVisualStyleBackColor = true;
		this.detailsButton.Visible = false;
		this.detailsButton.Click += new EventHandler(this.DetailsButton_Click);
		this.infoLabel.AutoSize = true;
		this.infoLabel.Location = new Point(13, 228);
		this.infoLabel.Margin = new Padding(4, 0, 4, 0);
		this.infoLabel.Name = StringTable.a(19057);
		this.infoLabel.Size = new Size(550, 16);
		this.infoLabel.TabIndex = 41;
		this.infoLabel.Text = StringTable.a(18972);
		this.infoLabel.Visible = false;
		base.AutoScaleDimensions = new SizeF(8f, 16f);
		base.AutoScaleMode = AutoScaleMode.Font;
		base.ClientSize = new Size(577, 306);
		base.Controls.Add(this.detailsButton);
		base.Controls.Add(this.progressPictureBox);
		base.Controls.Add(this.separator);
		base.Controls.Add(this.keyTextBox);
		base.Controls.Add(this.nameTextBox);
		base.Controls.Add(this.actionButton);
		base.Controls.Add(this.keyLabel);
		base.Controls.Add(this.nameLabel);
		base.Controls.Add(this.closeButton);
		base.Controls.Add(this.titleLabel);
		base.Controls.Add(this.descriptionLabel);
		base.Controls.Add(this.iconPictureBox);
		base.Controls.Add(this.infoLabel);
		base.Controls.Add(this.errorLabel);
		this.Font = new Font(StringTable.a(43007), 9.75f);
		this.Margin = new Padding(4);
		this.Name = StringTable.a(19067);
		this.StartPosition = FormStartPosition.Manual;
		this.Text = StringTable.a(18650);
		((System.ComponentModel.ISupportInitialize)this.iconPictureBox).EndInit();
		((System.ComponentModel.ISupportInitialize)this.progressPictureBox).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();
	}
	private void OnFormClosingStopWorkers(object sender, FormClosingEventArgs e)
	{
		// Only subscribed once the pool exists, so workerPool is non-null here; outstanding work
		// is stopped as the dialog closes.
		this.workerPool.StopAll();
	}
	private void NameTextBox_TextChanged(object sender, EventArgs e)
	{
		this.UpdateActionButton();
	}
	/// <summary>
	/// Both boxes re-check the button, though only the name affects the result.
	/// </summary>
	private void KeyTextBox_TextChanged(object sender, EventArgs e)
	{
		this.UpdateActionButton();
	}
}
