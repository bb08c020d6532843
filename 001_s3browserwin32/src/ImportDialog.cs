/// <summary>
/// A dialog where the user types one item per line and imports them into the target given to the
/// constructor. Import turns each line into a FileItem and queues a single BatchSubmitCommand on a
/// two-worker WorkerPool. Pool and operation callbacks may arrive off the UI thread, so each
/// handler re-posts itself with BeginInvoke before touching controls. While work runs, the status
/// label shows the operation's status and input is disabled. When the pool goes idle, input is
/// enabled again. A completed command in state 7 closes the dialog with OK. Any other state shows
/// an error report in the status strip and leaves the dialog open.
/// </summary>
public class ImportDialog : LayoutForm
{
	private WorkerPool workers;

	private string target;

	private System.ComponentModel.IContainer components;

	private System.Windows.Forms.PictureBox iconPictureBox;

	private System.Windows.Forms.Label descriptionLabel;

	private System.Windows.Forms.Label titleLabel;

	private System.Windows.Forms.Button importButton;

	private System.Windows.Forms.Button cancelButton;

	private System.Windows.Forms.PictureBox progressPictureBox;

	private System.Windows.Forms.StatusStrip statusStrip;

	private System.Windows.Forms.ToolStripStatusLabel statusLabel;

	private SunkenBorderControl separator;

	private HoverLinkLabel helpLink;

	private System.Windows.Forms.Label promptLabel;

	private System.Windows.Forms.HelpProvider helpProvider;

	private System.Windows.Forms.TextBox itemsTextBox;

	private System.Windows.Forms.Label hintLabel;

	/// <summary>
	/// The pool is created on first use, and its events and FormClosing are hooked only then, so
	/// the dialog subscribes to them once.
	/// </summary>
	private WorkerPool Workers
	{
		get
		{
			if (workers == null)
			{
				workers = new WorkerPool(2);
				workers.ItemStarted += OnItemStarted;
				workers.Idle += OnWorkersIdle;
				FormClosing += OnFormClosing;
			}
			return workers;
		}
	}

	/// <summary>
	/// Hooks OnItemProgress to the started operation's Completed event, so the status text is
	/// refreshed again when that operation finishes.
	/// </summary>
	private void OnItemStarted(AsyncOperation operation)
	{
		if (InvokeRequired)
		{
			BeginInvoke(new WorkerPool.TaskCallback(OnItemStarted), operation);
			return;
		}
		lock (operation)
		{
			operation.Completed += OnItemProgress;
			SetStatus(operation.Status);
			SetBusy(true);
		}
	}

	private void OnItemProgress(AsyncOperation operation)
	{
		if (InvokeRequired)
		{
			BeginInvoke(new WorkerPool.TaskCallback(OnItemProgress), operation);
			return;
		}
		lock (operation)
		{
			SetStatus(operation.Status);
		}
	}

	private void OnWorkersIdle()
	{
		if (InvokeRequired)
		{
			BeginInvoke(new WorkerPool.IdleCallback(OnWorkersIdle));
		}
		else
		{
			SetBusy(false);
		}
	}

	public ImportDialog(string target)
		: base(new System.Drawing.Size(640, 480))
	{
		this.target = target;
		InitializeComponent();
		RestoreSizeAndPosition();
		HookEvents();
	}

	private void SubmitItems(string target, FileItem[] items)
	{
		BatchSubmitCommand command = new BatchSubmitCommand(target, items);
		command.Completed += OnCommandCompleted;
		Workers.Enqueue(command);
	}

	private void OnCommandCompleted(AsyncOperation operation)
	{
		if (InvokeRequired)
		{
			BeginInvoke(new AsyncOperation.OperationHandler(OnCommandCompleted), operation);
		}
		else if (7 != operation.State)
		{
			ErrorReporter.ShowErrorReportWithStatus(operation, statusLabel);
		}
		else
		{
			base.DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}

	private void HookEvents()
	{
		helpLink.Click += OnHelpLinkClick;
		importButton.Click += OnImportClick;
		cancelButton.Click += OnCancelClick;
		itemsTextBox.TextChanged += OnTextChanged;
	}

	private void SetStatus(string text)
	{
		statusLabel.Text = text;
	}

	/// <summary>
	/// OnWorkersIdle calls this with false, which enables the Import button whether or not the text
	/// box is empty.
	/// </summary>
	private void SetBusy(bool busy)
	{
		progressPictureBox.Visible = busy;
		itemsTextBox.Enabled = !busy;
		importButton.Enabled = !busy;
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
		System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(ImportDialog));
		iconPictureBox = new System.Windows.Forms.PictureBox();
		descriptionLabel = new System.Windows.Forms.Label();
		titleLabel = new System.Windows.Forms.Label();
		importButton = new System.Windows.Forms.Button();
		cancelButton = new System.Windows.Forms.Button();
		progressPictureBox = new System.Windows.Forms.PictureBox();
		statusStrip = new System.Windows.Forms.StatusStrip();
		statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
		separator = new SunkenBorderControl();
		helpLink = new HoverLinkLabel();
		promptLabel = new System.Windows.Forms.Label();
		helpProvider = new System.Windows.Forms.HelpProvider();
		itemsTextBox = new System.Windows.Forms.TextBox();
		hintLabel = new System.Windows.Forms.Label();
		((System.ComponentModel.ISupportInitialize)iconPictureBox).BeginInit();
		((System.ComponentModel.ISupportInitialize)progressPictureBox).BeginInit();
		statusStrip.SuspendLayout();
		SuspendLayout();
		iconPictureBox.Image = s3browser_win32.Properties.Resources.Image41;
		iconPictureBox.Location = new System.Drawing.Point(16, 15);
		iconPictureBox.Margin = new System.Windows.Forms.Padding(4);
		iconPictureBox.Name = StringTable.a(54548);
		iconPictureBox.Size = new System.Drawing.Size(48, 48);
		iconPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
		iconPictureBox.TabIndex = 0;
		iconPictureBox.TabStop = false;
		descriptionLabel.AutoSize = true;
		descriptionLabel.Location = new System.Drawing.Point(79, 47);
		descriptionLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		descriptionLabel.Name = StringTable.a(54269);
		descriptionLabel.Size = new System.Drawing.Size(272, 16);
		descriptionLabel.TabIndex = 4;
		descriptionLabel.Text = StringTable.a(54253);
		titleLabel.AutoSize = true;
		titleLabel.Font = new System.Drawing.Font(StringTable.a(43007), 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
		titleLabel.Location = new System.Drawing.Point(79, 15);
		titleLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		titleLabel.Name = StringTable.a(53944);
		titleLabel.Size = new System.Drawing.Size(188, 16);
		titleLabel.TabIndex = 14;
		titleLabel.Text = StringTable.a(53933);
		importButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		importButton.Enabled = false;
		importButton.Image = s3browser_win32.Properties.Resources.Image138;
		importButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
		importButton.Location = new System.Drawing.Point(293, 396);
		importButton.Margin = new System.Windows.Forms.Padding(4);
		importButton.Name = StringTable.a(53820);
		importButton.Size = new System.Drawing.Size(131, 36);
		importButton.TabIndex = 2;
		importButton.Text = StringTable.a(54579);
		importButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		importButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		importButton.UseVisualStyleBackColor = true;
		cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		cancelButton.Image = s3browser_win32.Properties.Resources.Image29;
		cancelButton.Location = new System.Drawing.Point(432, 396);
		cancelButton.Margin = new System.Windows.Forms.Padding(4);
		cancelButton.Name = StringTable.a(54150);
		cancelButton.Size = new System.Drawing.Size(100, 36);
		cancelButton.TabIndex = 3;
		cancelButton.Text = StringTable.a(54572);
		cancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		cancelButton.UseVisualStyleBackColor = true;
		progressPictureBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		progressPictureBox.Image = s3browser_win32.Properties.Resources.Image189;
		progressPictureBox.Location = new System.Drawing.Point(261, 401);
		progressPictureBox.Name = StringTable.a(54564);
		progressPictureBox.Size = new System.Drawing.Size(25, 25);
		progressPictureBox.TabIndex = 38;
		progressPictureBox.TabStop = false;
		progressPictureBox.Visible = false;
		statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[1] { statusLabel });
		statusStrip.Location = new System.Drawing.Point(0, 441);
		statusStrip.Name = StringTable.a(54222);
		statusStrip.Size = new System.Drawing.Size(544, 22);
		statusStrip.TabIndex = 41;
		statusStrip.Text = StringTable.a(54222);
		statusLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
		statusLabel.Name = StringTable.a(53890);
		statusLabel.Size = new System.Drawing.Size(529, 17);
		statusLabel.Spring = true;
		statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		separator.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		separator.Location = new System.Drawing.Point(16, 81);
		separator.Name = StringTable.a(53958);
		separator.Size = new System.Drawing.Size(518, 2);
		separator.TabIndex = 42;
		separator.TabStop = false;
		helpLink.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		helpLink.AutoSize = true;
		helpLink.Location = new System.Drawing.Point(464, 9);
		helpLink.Name = StringTable.a(54206);
		helpLink.RightToLeft = System.Windows.Forms.RightToLeft.No;
		helpLink.Size = new System.Drawing.Size(73, 16);
		helpLink.TabIndex = 43;
		helpLink.TabStop = true;
		helpLink.Text = StringTable.a(54552);
		promptLabel.AutoSize = true;
		promptLabel.Location = new System.Drawing.Point(13, 97);
		promptLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		promptLabel.Name = StringTable.a(54540);
		promptLabel.Size = new System.Drawing.Size(320, 16);
		promptLabel.TabIndex = 46;
		promptLabel.Text = StringTable.a(53825);
		itemsTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		itemsTextBox.Location = new System.Drawing.Point(16, 128);
		itemsTextBox.Multiline = true;
		itemsTextBox.Name = StringTable.a(53912);
		itemsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
		itemsTextBox.Size = new System.Drawing.Size(516, 250);
		itemsTextBox.TabIndex = 57;
		hintLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		hintLabel.AutoSize = true;
		hintLabel.ForeColor = System.Drawing.SystemColors.ControlDark;
		hintLabel.Location = new System.Drawing.Point(13, 381);
		hintLabel.Name = StringTable.a(53442);
		hintLabel.Size = new System.Drawing.Size(184, 16);
		hintLabel.TabIndex = 82;
		hintLabel.Text = StringTable.a(53804);
		base.AutoScaleDimensions = new System.Drawing.SizeF(8f, 16f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.ClientSize = new System.Drawing.Size(544, 463);
		base.Controls.Add(hintLabel);
		base.Controls.Add(itemsTextBox);
		base.Controls.Add(promptLabel);
		base.Controls.Add(helpLink);
		base.Controls.Add(separator);
		base.Controls.Add(statusStrip);
		base.Controls.Add(progressPictureBox);
		base.Controls.Add(importButton);
		base.Controls.Add(cancelButton);
		base.Controls.Add(titleLabel);
		base.Controls.Add(descriptionLabel);
		base.Controls.Add(iconPictureBox);
		base.Font = new System.Drawing.Font(StringTable.a(43007), 9.75f);
		HelpButton = true;
		base.Margin = new System.Windows.Forms.Padding(4);
		MaximizeBox = false;
		MinimizeBox = false;
		base.Name = StringTable.a(54007);
		StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		Text = StringTable.a(53933);
		((System.ComponentModel.ISupportInitialize)iconPictureBox).EndInit();
		((System.ComponentModel.ISupportInitialize)progressPictureBox).EndInit();
		statusStrip.ResumeLayout(false);
		statusStrip.PerformLayout();
		ResumeLayout(false);
		PerformLayout();
	}

	/// <summary>
	/// This handler is registered only by the Workers getter, so workers already exists when it
	/// runs.
	/// </summary>
	private void OnFormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
	{
		workers.StopAll();
	}

	private static void OnHelpLinkClick(object sender, System.EventArgs e)
	{
		HelpLauncher.ShowHelpTopic(AppStrings.Message30);
	}

	/// <summary>
	/// Every line becomes an item, blank ones included: text "a", "", "b" gives three FileItems.
	/// </summary>
	private void OnImportClick(object sender, System.EventArgs e)
	{
		System.Collections.Generic.List<FileItem> list = new System.Collections.Generic.List<FileItem>();
		foreach (string line in itemsTextBox.Lines)
		{
			list.Add(new FileItem(line));
		}
		SubmitItems(target, list.ToArray());
	}

	private void OnCancelClick(object sender, System.EventArgs e)
	{
		base.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		Close();
	}

	/// <summary>
	/// Only an empty box disables Import; text that is only whitespace still enables it.
	/// </summary>
	private void OnTextChanged(object sender, System.EventArgs e)
	{
		importButton.Enabled = !string.IsNullOrEmpty(itemsTextBox.Text);
	}
}
