/*
 * A dialog that looks up one entry by key on a one-thread worker pool, then saves the typed value.
 * It saves as an update if the lookup succeeded and as an edit otherwise. Each request's Completed
 * handler re-posts itself to the UI thread through BeginInvoke, and SetBusy locks the inputs until
 * that handler runs. A completed save with State 7 closes the dialog with OK. Any other result
 * shows an error report and leaves the dialog open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class EntryEditDialog : LayoutForm
{
	/// <summary>
	/// Created on first use of Workers; OnDialogClosing reads this field directly, which works
	/// because its handler is attached only when the pool is built.
	/// </summary>
	private WorkerPool workerPool;
	/// <summary>
	/// Set only when the initial load completes with State 7, and read by OnSaveClick to choose
	/// between update and edit.
	/// </summary>
	private bool entryExists;
	private string entryKey;
	private IContainer components;
	private PictureBox iconPictureBox;
	private Label descriptionLabel;
	private Label titleLabel;
	private Button cancelButton;
	private Label keyLabel;
	private Label valueLabel;
	private Button saveButton;
	private TextBox keyTextBox;
	private TextBox valueTextBox;
	private SunkenBorderControl separator;
	private PictureBox progressPictureBox;
	private Label linkLabel;
	private StatusStrip statusStrip;
	private ToolStripStatusLabel statusLabel;
	private TextBox linkTextBox;
	private Button openLinkButton;

	/// <summary>
	/// Builds a one-worker pool on first access, so requests run one at a time, and hooks
	/// FormClosing in the same branch so the handler is added once.
	/// </summary>
	private WorkerPool Workers
	{
		get
		{
			if (workerPool == null)
			{
				workerPool = new WorkerPool(1);
				FormClosing += new FormClosingEventHandler(OnDialogClosing);
			}
			return workerPool;
		}
	}

	public EntryEditDialog(string key, string linkValue, Size size) : base(size)
	{
		InitializeComponent();
		RestoreSizeAndPosition();
		// entryKey keeps the key passed in for every request, while the read-only box only
		// displays it.
		entryKey = keyTextBox.Text = key;
		keyTextBox.TextChanged += new EventHandler(OnKeyTextChanged);
		valueTextBox.TextChanged += new EventHandler(OnValueTextChanged);
		keyTextBox.KeyPress += new KeyPressEventHandler(OnTextBoxKeyPress);
		valueTextBox.KeyPress += new KeyPressEventHandler(OnTextBoxKeyPress);
		UpdateSaveButton();
		// The handle comes first, so the first request's completion is posted to this thread.
		CreateHandle();
		StartLoad();
		linkTextBox.Text = string.Format(StringTable.a(21232), (object)linkValue);
		openLinkButton.Click += new EventHandler(OnOpenLinkClick);
	}

	private void StartLoad()
	{
		LabelRequest request = new LabelRequest(entryKey);
		request.Completed += new AsyncOperation.OperationHandler(OnLoadCompleted);
		Workers.Enqueue(request);
		SetBusy(true);
	}

	/// <summary>
	/// Completion can arrive on a worker thread, so the handler re-queues itself on the UI thread
	/// before it touches any control.
	/// </summary>
	private void OnLoadCompleted(AsyncOperation operation)
	{
		if (InvokeRequired)
		{
			BeginInvoke(new AsyncOperation.OperationHandler(OnLoadCompleted), operation);
			return;
		}
		SetStatus(operation.Status);
		SetBusy(false);
		// Called after SetBusy(false), because SetBusy enables Save whatever the value box holds.
		UpdateSaveButton();
		if (operation.State == 7)
		{
			entryExists = true;
			return;
		}
		// An error code equal to this table entry clears the status instead of showing a report,
		// and entryExists stays false, so Save sends an edit request.
		if (StringTable.a(21767) == operation.ErrorCode)
		{
			SetStatus(null);
			return;
		}
		ErrorReporter.ShowErrorReportWithStatus(operation, statusLabel);
	}

	private void StartUpdate()
	{
		UpdateRequest request = new UpdateRequest(entryKey, valueTextBox.Text);
		request.Completed += new AsyncOperation.OperationHandler(OnUpdateCompleted);
		Workers.Enqueue(request);
		SetBusy(true);
	}

	private void OnUpdateCompleted(AsyncOperation operation)
	{
		if (InvokeRequired)
		{
			BeginInvoke(new AsyncOperation.OperationHandler(OnUpdateCompleted), operation);
			return;
		}
		SetStatus(operation.Status);
		SetBusy(false);
		if (operation.State == 7)
		{
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
			return;
		}
		ErrorReporter.ShowErrorReportWithStatus(operation, statusLabel);
		// A failed save leaves the dialog open with no pending result, so the user can
		// correct the value and retry.
		DialogResult = System.Windows.Forms.DialogResult.None;
	}

	private void StartEdit()
	{
		EditRequest request = new EditRequest(entryKey, valueTextBox.Text);
		request.Completed += new AsyncOperation.OperationHandler(OnEditCompleted);
		Workers.Enqueue(request);
		SetBusy(true);
	}

	private void OnEditCompleted(AsyncOperation operation)
	{
		if (InvokeRequired)
		{
			BeginInvoke(new AsyncOperation.OperationHandler(OnEditCompleted), operation);
			return;
		}
		SetStatus(operation.Status);
		SetBusy(false);
		if (operation.State == 7)
		{
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
			return;
		}
		ErrorReporter.ShowErrorReportWithStatus(operation, statusLabel);
		DialogResult = System.Windows.Forms.DialogResult.None;
	}

	/// <summary>
	/// An empty value box disables Save, and any text enables it.
	/// </summary>
	private void UpdateSaveButton()
	{
		saveButton.Enabled = !string.IsNullOrEmpty(valueTextBox.Text);
	}

	/// <summary>
	/// Pressing Enter in either text box acts as a click on Save.
	/// </summary>
	private void OnTextBoxKeyPress(object sender, KeyPressEventArgs e)
	{
		if (e.KeyChar == '\r')
		{
			saveButton.PerformClick();
		}
	}

	private void SetStatus(string text)
	{
		statusLabel.Text = text;
	}

	/// <summary>
	/// busy = true disables the inputs and Save and shows the progress image, and false reverses
	/// both.
	/// </summary>
	private void SetBusy(bool busy)
	{
		keyTextBox.Enabled = !busy;
		valueTextBox.Enabled = !busy;
		saveButton.Enabled = !busy;
		keyLabel.Enabled = !busy;
		valueLabel.Enabled = !busy;
		progressPictureBox.Visible = busy;
	}

	private void OnCancelClick(object sender, EventArgs e)
	{
		Close();
		DialogResult = System.Windows.Forms.DialogResult.Cancel;
	}

	/// <summary>
	/// Both paths send the current value text under entryKey and differ only in request type and
	/// completion handler.
	/// </summary>
	private void OnSaveClick(object sender, EventArgs e)
	{
		if (entryExists)
		{
			StartUpdate();
		}
		else
		{
			StartEdit();
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// The anchors keep the buttons at the bottom right and stretch the text boxes when the dialog
	/// is resized.
	/// </summary>
	private void InitializeComponent()
	{
		ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(EntryEditDialog));
		iconPictureBox = new PictureBox();
		descriptionLabel = new Label();
		titleLabel = new Label();
		cancelButton = new Button();
		keyLabel = new Label();
		valueLabel = new Label();
		saveButton = new Button();
		keyTextBox = new TextBox();
		valueTextBox = new TextBox();
		separator = new SunkenBorderControl();
		progressPictureBox = new PictureBox();
		linkLabel = new Label();
		statusStrip = new StatusStrip();
		statusLabel = new ToolStripStatusLabel();
		linkTextBox = new TextBox();
		openLinkButton = new Button();
		((ISupportInitialize)iconPictureBox).BeginInit();
		((ISupportInitialize)progressPictureBox).BeginInit();
		statusStrip.SuspendLayout();
		SuspendLayout();
		iconPictureBox.Image = s3browser_win32.Properties.Resources.Image151;
		iconPictureBox.Location = new Point(16, 15);
		iconPictureBox.Margin = new Padding(4);
		iconPictureBox.Name = StringTable.a(55111);
		iconPictureBox.Size = new Size(48, 48);
		iconPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
		iconPictureBox.TabIndex = 0;
		iconPictureBox.TabStop = false;
		descriptionLabel.AutoSize = true;
		descriptionLabel.Location = new Point(79, 47);
		descriptionLabel.Margin = new Padding(4, 0, 4, 0);
		descriptionLabel.Name = StringTable.a(55160);
		descriptionLabel.Size = new Size(478, 16);
		descriptionLabel.TabIndex = 4;
		descriptionLabel.Text = StringTable.a(21964);
		titleLabel.AutoSize = true;
		titleLabel.Font = new Font(StringTable.a(43007), 9.75f, FontStyle.Bold, GraphicsUnit.Point, 204);
		titleLabel.Location = new Point(79, 15);
		titleLabel.Margin = new Padding(4, 0, 4, 0);
		titleLabel.Name = StringTable.a(53944);
		titleLabel.Size = new Size(198, 16);
		titleLabel.TabIndex = 14;
		titleLabel.Text = StringTable.a(21913);
		cancelButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
		cancelButton.Image = s3browser_win32.Properties.Resources.Image29;
		cancelButton.Location = new Point(464, 304);
		cancelButton.Margin = new Padding(4);
		cancelButton.Name = StringTable.a(54150);
		cancelButton.Size = new Size(100, 36);
		cancelButton.TabIndex = 3;
		cancelButton.Text = StringTable.a(54572);
		cancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
		cancelButton.UseVisualStyleBackColor = true;
		cancelButton.Click += new EventHandler(OnCancelClick);
		keyLabel.AutoSize = true;
		keyLabel.Location = new Point(13, 97);
		keyLabel.Margin = new Padding(4, 0, 4, 0);
		keyLabel.Name = StringTable.a(21815);
		keyLabel.Size = new Size(74, 16);
		keyLabel.TabIndex = 19;
		keyLabel.Text = StringTable.a(11111);
		valueLabel.AutoSize = true;
		valueLabel.Location = new Point(13, 166);
		valueLabel.Margin = new Padding(4, 0, 4, 0);
		valueLabel.Name = StringTable.a(21792);
		valueLabel.Size = new Size(71, 16);
		valueLabel.TabIndex = 21;
		valueLabel.Text = StringTable.a(3557);
		saveButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
		saveButton.Image = s3browser_win32.Properties.Resources.Image138;
		saveButton.Location = new Point(311, 304);
		saveButton.Margin = new Padding(4);
		saveButton.Name = StringTable.a(1388);
		saveButton.Size = new Size(136, 36);
		saveButton.TabIndex = 2;
		saveButton.Text = StringTable.a(54330);
		saveButton.TextImageRelation = TextImageRelation.ImageBeforeText;
		saveButton.UseVisualStyleBackColor = true;
		saveButton.Click += new EventHandler(OnSaveClick);
		keyTextBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
		keyTextBox.Location = new Point(34, 123);
		keyTextBox.Name = StringTable.a(58380);
		keyTextBox.ReadOnly = true;
		keyTextBox.Size = new Size(530, 22);
		keyTextBox.TabIndex = 0;
		valueTextBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
		valueTextBox.Location = new Point(34, 192);
		valueTextBox.Name = StringTable.a(21908);
		valueTextBox.Size = new Size(530, 22);
		valueTextBox.TabIndex = 1;
		separator.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
		separator.Location = new Point(16, 81);
		separator.Name = StringTable.a(53958);
		separator.Size = new Size(548, 2);
		separator.TabIndex = 35;
		separator.TabStop = false;
		progressPictureBox.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
		progressPictureBox.Image = s3browser_win32.Properties.Resources.Image189;
		progressPictureBox.Location = new Point(277, 309);
		progressPictureBox.Name = StringTable.a(54564);
		progressPictureBox.Size = new Size(25, 25);
		progressPictureBox.TabIndex = 39;
		progressPictureBox.TabStop = false;
		progressPictureBox.Visible = false;
		linkLabel.AutoSize = true;
		linkLabel.Location = new Point(13, 235);
		linkLabel.Margin = new Padding(4, 0, 4, 0);
		linkLabel.Name = StringTable.a(42850);
		linkLabel.Size = new Size(334, 16);
		linkLabel.TabIndex = 40;
		linkLabel.Text = StringTable.a(21949);
		statusStrip.Items.AddRange(new ToolStripItem[]
		{
			statusLabel
		});
		statusStrip.Location = new Point(0, 344);
		statusStrip.Name = StringTable.a(54222);
		statusStrip.Size = new Size(577, 22);
		statusStrip.TabIndex = 42;
		statusStrip.Text = StringTable.a(54222);
		statusLabel.Name = StringTable.a(53890);
		statusLabel.Size = new Size(562, 17);
		statusLabel.Spring = true;
		statusLabel.TextAlign = ContentAlignment.MiddleLeft;
		linkTextBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
		linkTextBox.Location = new Point(34, 261);
		linkTextBox.Name = StringTable.a(21861);
		linkTextBox.ReadOnly = true;
		linkTextBox.Size = new Size(473, 22);
		linkTextBox.TabIndex = 43;
		openLinkButton.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
		openLinkButton.Image = s3browser_win32.Properties.Resources.Image116;
		openLinkButton.Location = new Point(513, 259);
		openLinkButton.Name = StringTable.a(21841);
		openLinkButton.Size = new Size(51, 26);
		openLinkButton.TabIndex = 44;
		openLinkButton.Text = StringTable.a(21770);
		openLinkButton.TextImageRelation = TextImageRelation.ImageBeforeText;
		openLinkButton.UseVisualStyleBackColor = true;
		base.AutoScaleDimensions = new SizeF(8f, 16f);
		base.AutoScaleMode = AutoScaleMode.Font;
		base.ClientSize = new Size(577, 366);
		base.Controls.Add(openLinkButton);
		base.Controls.Add(linkTextBox);
		base.Controls.Add(statusStrip);
		base.Controls.Add(linkLabel);
		base.Controls.Add(progressPictureBox);
		base.Controls.Add(separator);
		base.Controls.Add(valueTextBox);
		base.Controls.Add(keyTextBox);
		base.Controls.Add(saveButton);
		base.Controls.Add(valueLabel);
		base.Controls.Add(keyLabel);
		base.Controls.Add(cancelButton);
		base.Controls.Add(titleLabel);
		base.Controls.Add(descriptionLabel);
		base.Controls.Add(iconPictureBox);
		Font = new Font(StringTable.a(43007), 9.75f);
		Margin = new Padding(4);
		Name = StringTable.a(21855);
		StartPosition = FormStartPosition.Manual;
		Text = StringTable.a(21835);
		((ISupportInitialize)iconPictureBox).EndInit();
		((ISupportInitialize)progressPictureBox).EndInit();
		statusStrip.ResumeLayout(false);
		statusStrip.PerformLayout();
		ResumeLayout(false);
		PerformLayout();
	}

	/// <summary>
	/// Stops the pool's queued and running work so no completion runs against a closed dialog.
	/// </summary>
	private void OnDialogClosing(object sender, FormClosingEventArgs e)
	{
		workerPool.StopAll();
	}

	private void OnKeyTextChanged(object sender, EventArgs e)
	{
		UpdateSaveButton();
	}

	private void OnValueTextChanged(object sender, EventArgs e)
	{
		UpdateSaveButton();
	}

	/// <summary>
	/// Uses the link box text, which the constructor built from linkValue.
	/// </summary>
	private void OnOpenLinkClick(object sender, EventArgs e)
	{
		HelpLauncher.ShowHelpTopic(linkTextBox.Text);
	}
}
