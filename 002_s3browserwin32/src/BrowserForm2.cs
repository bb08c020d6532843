/*
 * Shows the entries of one bucket in a two-column list (name, kind) and lets the user create, open
 * and delete them. Each action builds an operation, subscribes a completion handler to its `a`
 * event, passes it to the controller through `h`, and turns on the busy state. Each completion
 * handler first re-posts itself to the UI thread with BeginInvoke, then updates the status label.
 * On success it refreshes or edits the list; any other state shows the error through
 * TransferErrorReporter. The bucket name and the lazily created controller are the state shared by
 * all actions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

public class BrowserForm2 : BaseForm
{
    /// <summary>
    /// Always read through RSPThreadRunner, which creates it on first use.
    /// </summary>
    private AccountController controller;
    /// <summary>
    /// Set once in the constructor and passed to every operation.
    /// </summary>
    private string bucket;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.PictureBox pictureBoxIcon;
    private System.Windows.Forms.Label labelDescription;
    private System.Windows.Forms.Label labelTitle;
    private System.Windows.Forms.Button buttonClose;
    private System.Windows.Forms.Label labelBucket;
    private BorderedUserControl separatorLine;
    private System.Windows.Forms.PictureBox pictureBoxBusy;
    private System.Windows.Forms.StatusStrip statusStrip;
    private System.Windows.Forms.ToolStripStatusLabel statusLabel;
    private System.Windows.Forms.ListView listViewItems;
    private System.Windows.Forms.ColumnHeader columnName;
    private System.Windows.Forms.ColumnHeader columnKind;
    private System.Windows.Forms.Button buttonCreate;
    private System.Windows.Forms.Button buttonOpen;
    private System.Windows.Forms.Button buttonDelete;

	/// <summary>
	/// Creates the controller on first access and hooks FormClosing at that moment, so
	/// controller_FormClosing only runs once a controller exists.
	/// </summary>
	private AccountController RSPThreadRunner
	{
		get
		{
			if (controller == null)
			{
				controller = new AccountController(1);
				FormClosing += new FormClosingEventHandler(controller_FormClosing);
			}
			return controller;
		}
	}

	private bool ItemActive
	{
		get
		{
			return listViewItems.SelectedItems != null && listViewItems.SelectedItems.Count > 0;
		}
	}

	private bool SingleItemActive
	{
		get
		{
			return ItemActive && listViewItems.SelectedItems.Count == 1;
		}
	}

	/// <summary>
	/// Compares the Kind column with the same string that OnListCompleted uses to choose a row's
	/// colour.
	/// </summary>
	private bool FolderActive
	{
		get
		{
			return SingleItemActive && StringTable.a(24405) == listViewItems.SelectedItems[0].SubItems[1].Text;
		}
	}

	/// <summary>
	/// Returns the Name column text, or null unless exactly one row is selected.
	/// </summary>
	private string SelectedKey
	{
		get
		{
			if (!SingleItemActive)
			{
				return null;
			}
			return listViewItems.SelectedItems[0].SubItems[0].Text;
		}
	}

	private List<string> SelectedKeys
	{
		get
		{
			// Returns null rather than an empty list, so callers must check ItemActive first.
			if (!ItemActive)
			{
				return null;
			}

            List<string> result = new List<string>();
            foreach(System.Windows.Forms.ListViewItem lvi in listViewItems.SelectedItems)
            {
                result.Add(lvi.SubItems[0].Text);
            }

            return result;
		}
	}

	public BrowserForm2(string bucketName, System.Drawing.Size size) : base(size)
	{
		InitializeComponent();
		RestoreSizeAndPosition();
		bucket = bucketName;
		// The designer text is used as a format string, so any {0} in it receives the bucket name.
		labelBucket.Text = string.Format(labelBucket.Text, bucket);
		AddHandlers();
		// Runs after AddHandlers so the first load uses fully wired controls.
		RefreshFilesList();
	}

	private void AddHandlers()
	{
		listViewItems.SelectedIndexChanged += listViewItems_SelectedIndexChanged;
		buttonCreate.Click += buttonCreate_Click;
		buttonOpen.Click += buttonOpen_Click;
		buttonDelete.Click += buttonDelete_Click;
	}

	private void RefreshFilesList()
	{
		JobListTask task = new JobListTask(bucket);
		((AsyncOperation)task).a += new AsyncOperation.OperationHandler(OnListCompleted);
		RSPThreadRunner.h(task);
		SetStatusLabelText(task.Status);
		SetWorkingState(true);
	}

	private void OnListCompleted(AsyncOperation task)
	{
		if (InvokeRequired)
		{
			BeginInvoke(new AsyncOperation.OperationHandler(OnListCompleted), new object[1] { task });
			return;
		}
		SetStatusLabelText(task.Status);
		SetWorkingState(false);
		// Any state other than 7 leaves the current rows untouched and only reports the error.
		if (7 != task.State)
		{
			TransferErrorReporter.ShowTransferErrorInLabel(task, statusLabel);
			return;
		}
		JobListTask listTask = task as JobListTask;
		listViewItems.Items.Clear();
		// Called after Clear, so no row is selected and Open and Delete end up disabled.
		SetToolbarState();
		ResourceEntry[] jobs = listTask.Jobs;
		for (int num = 0; num < jobs.Length; num++)
		{
			ListViewItem listViewItem = new ListViewItem(jobs[num].Name);
			listViewItem.SubItems.Add(jobs[num].Kind);
			// Rows whose kind matches the compared string are drawn normally; all others are grey.
			listViewItem.ForeColor = (StringTable.a(24405) == jobs[num].Kind) ? SystemColors.WindowText : SystemColors.GrayText;
			listViewItems.Items.Add(listViewItem);
		}
	}

	private void OpenSelectedItem()
	{
		DownloadOperation operation = new DownloadOperation(new ResourceEntry(bucket, SelectedKey, !FolderActive));
		operation.a += new AsyncOperation.OperationHandler(OnOpenCompleted);
		RSPThreadRunner.h(operation);
		SetWorkingState(true);
	}

	private void OnOpenCompleted(AsyncOperation task)
	{
		if (InvokeRequired)
		{
			BeginInvoke(new AsyncOperation.OperationHandler(OnOpenCompleted), new object[1] { task });
			return;
		}
		SetStatusLabelText(task.Status);
		// Busy state is cleared only on failure; on success the refresh keeps it on until the list
		// arrives.
		if (7 != task.State)
		{
			SetWorkingState(false);
			TransferErrorReporter.ShowTransferErrorInLabel(task, statusLabel);
			return;
		}
		RefreshFilesList();
	}

	private void CreateJob()
	{
		JobTask task = new JobTask(bucket);
		((AsyncOperation)task).a += new AsyncOperation.OperationHandler(OnCreateCompleted);
		RSPThreadRunner.h(task);
		SetWorkingState(true);
	}

	private void OnCreateCompleted(AsyncOperation task)
	{
		if (InvokeRequired)
		{
			BeginInvoke(new AsyncOperation.OperationHandler(OnCreateCompleted), new object[1] { task });
			return;
		}
		SetStatusLabelText(task.Status);
		// On success a modal dialog shows the job's name and Extra, and the list is refreshed only
		// after it closes.
		if (7 == task.State)
		{
			JobTask jobTask = task as JobTask;
			new SizePersistingDialog(jobTask.Job.Name, jobTask.Job.Extra).ShowDialog();
			RefreshFilesList();
			return;
		}
		SetWorkingState(false);
		TransferErrorReporter.ShowTransferErrorInLabel(task, statusLabel);
	}

	private void DeleteSelectedItems()
	{
		// This guard keeps the loop below from iterating the null that SelectedKeys returns when
		// nothing is selected.
		if (!ItemActive)
		{
			return;
		}
		string sQuestion = StringTable.a(24430);
		if (DialogResult.Yes != MessageBox.Show(sQuestion, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
		{
			return;
		}
        foreach(string key in SelectedKeys)
        {
            // Each selected key gets its own DeleteOperation and its own completion callback.
            DeleteSelectedItem(key);
        }
	}

	private void DeleteSelectedItem(string key)
	{
		DeleteOperation operation = new DeleteOperation(new ResourceEntry(bucket, key, true));
		((AsyncOperation)operation).a += new AsyncOperation.OperationHandler(OnDeleteCompleted);
		RSPThreadRunner.h(operation);
		SetStatusLabelText(operation.Status);
		SetWorkingState(true);
	}

	private void OnDeleteCompleted(AsyncOperation task)
	{
		if (InvokeRequired)
		{
			BeginInvoke(new AsyncOperation.OperationHandler(OnDeleteCompleted), new object[1] { task });
			return;
		}
		SetStatusLabelText(task.Status);
		SetWorkingState(false);
		if (7 == task.State)
		{
			// Only the row that BaseForm.h returns for the entry name is removed; a null result
			// leaves the list unchanged, and no full reload happens.
			ListViewItem item = BaseForm.h((task as DeleteOperation).a.Name, listViewItems, 0);
			if (item != null)
			{
				listViewItems.Items.Remove(item);
			}
			return;
		}
		TransferErrorReporter.ShowTransferErrorInLabel(task, statusLabel);
	}

	private void SetStatusLabelText(string text)
	{
		statusLabel.Text = text;
	}

	private void SetWorkingState(bool value)
	{
		pictureBoxBusy.Visible = value;
		buttonDelete.Enabled = !value;
		labelBucket.Enabled = !value;
		buttonCreate.Enabled = !value;
		buttonOpen.Enabled = !value;
		// Enabling everything would be too broad, so SetToolbarState then narrows Open and Delete
		// to the selection. For example, with two rows selected, Open is disabled and Delete
		// enabled.
		if (!value)
		{
			SetToolbarState();
		}
	}

	private void SetToolbarState()
	{
		buttonOpen.Enabled = SingleItemActive;
		buttonDelete.Enabled = ItemActive;
		// The Open button's caption switches between two strings depending on whether the single
		// selected row is of the compared kind.
		buttonOpen.Text = ((!FolderActive) ? StringTable.a(53055) : StringTable.a(24221));
	}

	private void btn_Cancel_Click(object sender, EventArgs e)
	{
		// Sets the result before closing so a caller using ShowDialog receives Cancel.
		DialogResult = DialogResult.Cancel;
		Close();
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
	/// Builds and positions the controls; the busy picture starts hidden and is shown only by
	/// SetWorkingState.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrowserForm2));
		pictureBoxIcon = new System.Windows.Forms.PictureBox();
		labelDescription = new System.Windows.Forms.Label();
		labelTitle = new System.Windows.Forms.Label();
		buttonClose = new System.Windows.Forms.Button();
		labelBucket = new System.Windows.Forms.Label();
		separatorLine = new BorderedUserControl();
		pictureBoxBusy = new System.Windows.Forms.PictureBox();
		statusStrip = new System.Windows.Forms.StatusStrip();
		statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
		listViewItems = new System.Windows.Forms.ListView();
		columnName = new System.Windows.Forms.ColumnHeader();
		columnKind = new System.Windows.Forms.ColumnHeader();
		buttonCreate = new System.Windows.Forms.Button();
		buttonOpen = new System.Windows.Forms.Button();
		buttonDelete = new System.Windows.Forms.Button();
		((System.ComponentModel.ISupportInitialize)pictureBoxIcon).BeginInit();
		((System.ComponentModel.ISupportInitialize)pictureBoxBusy).BeginInit();
		statusStrip.SuspendLayout();
		SuspendLayout();
		pictureBoxIcon.Image = s3browser_win32.Properties.Resources.fn;
		pictureBoxIcon.Location = new System.Drawing.Point(16, 15);
		pictureBoxIcon.Margin = new System.Windows.Forms.Padding(4);
		pictureBoxIcon.Name = StringTable.a(56788);
		pictureBoxIcon.Size = new System.Drawing.Size(48, 48);
		pictureBoxIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
		pictureBoxIcon.TabIndex = 0;
		pictureBoxIcon.TabStop = false;
		labelDescription.AutoSize = true;
		labelDescription.Location = new System.Drawing.Point(79, 47);
		labelDescription.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		labelDescription.Name = StringTable.a(56864);
		labelDescription.Size = new System.Drawing.Size(411, 16);
		labelDescription.TabIndex = 4;
		labelDescription.Text = StringTable.a(24234);
		labelTitle.AutoSize = true;
		labelTitle.Font = new System.Drawing.Font(StringTable.a(44661), 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
		labelTitle.Location = new System.Drawing.Point(79, 15);
		labelTitle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		labelTitle.Name = StringTable.a(55453);
		labelTitle.Size = new System.Drawing.Size(162, 16);
		labelTitle.TabIndex = 14;
		labelTitle.Text = StringTable.a(24132);
		buttonClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		buttonClose.Image = s3browser_win32.Properties.Resources.gj;
		buttonClose.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
		buttonClose.Location = new System.Drawing.Point(411, 300);
		buttonClose.Margin = new System.Windows.Forms.Padding(4);
		buttonClose.Name = StringTable.a(55756);
		buttonClose.Size = new System.Drawing.Size(153, 36);
		buttonClose.TabIndex = 3;
		buttonClose.Text = StringTable.a(56671);
		buttonClose.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		buttonClose.UseVisualStyleBackColor = true;
		buttonClose.Click += new System.EventHandler(btn_Cancel_Click);
		labelBucket.AutoSize = true;
		labelBucket.Location = new System.Drawing.Point(13, 97);
		labelBucket.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		labelBucket.Name = StringTable.a(24108);
		labelBucket.Size = new System.Drawing.Size(155, 16);
		labelBucket.TabIndex = 19;
		labelBucket.Text = StringTable.a(24126);
		separatorLine.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		separatorLine.Location = new System.Drawing.Point(16, 81);
		separatorLine.Name = StringTable.a(55364);
		separatorLine.Size = new System.Drawing.Size(548, 2);
		separatorLine.TabIndex = 35;
		separatorLine.TabStop = false;
		pictureBoxBusy.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		pictureBoxBusy.Image = s3browser_win32.Properties.Resources.ik;
		pictureBoxBusy.Location = new System.Drawing.Point(16, 127);
		pictureBoxBusy.Name = StringTable.a(55600);
		pictureBoxBusy.Size = new System.Drawing.Size(25, 25);
		pictureBoxBusy.TabIndex = 39;
		pictureBoxBusy.TabStop = false;
		pictureBoxBusy.Visible = false;
		statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[1] { statusLabel });
		statusStrip.Location = new System.Drawing.Point(0, 349);
		statusStrip.Name = StringTable.a(55571);
		statusStrip.Size = new System.Drawing.Size(577, 22);
		statusStrip.TabIndex = 42;
		statusStrip.Text = StringTable.a(55571);
		statusLabel.Name = StringTable.a(55598);
		statusLabel.Size = new System.Drawing.Size(562, 17);
		statusLabel.Spring = true;
		statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		listViewItems.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		listViewItems.FullRowSelect = true;
		listViewItems.GridLines = true;
		listViewItems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
		listViewItems.HideSelection = false;
		listViewItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[2] { columnName, columnKind });
		listViewItems.Location = new System.Drawing.Point(16, 127);
		listViewItems.Name = StringTable.a(24168);
		listViewItems.ShowItemToolTips = true;
		listViewItems.Size = new System.Drawing.Size(379, 209);
		listViewItems.TabIndex = 43;
		listViewItems.UseCompatibleStateImageBehavior = false;
		listViewItems.View = System.Windows.Forms.View.Details;
		columnName.Name = StringTable.a(24186);
		columnName.Text = StringTable.a(23947);
		columnName.Width = 190;
		columnKind.Name = StringTable.a(56859);
		columnKind.Text = StringTable.a(56849);
		columnKind.Width = 98;
		buttonCreate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		buttonCreate.Image = s3browser_win32.Properties.Resources.h;
		buttonCreate.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
		buttonCreate.Location = new System.Drawing.Point(411, 127);
		buttonCreate.Margin = new System.Windows.Forms.Padding(4);
		buttonCreate.Name = StringTable.a(23981);
		buttonCreate.Size = new System.Drawing.Size(153, 36);
		buttonCreate.TabIndex = 44;
		buttonCreate.Text = StringTable.a(24302);
		buttonCreate.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		buttonCreate.UseVisualStyleBackColor = true;
		buttonOpen.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		buttonOpen.Image = s3browser_win32.Properties.Resources.cx;
		buttonOpen.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
		buttonOpen.Location = new System.Drawing.Point(411, 171);
		buttonOpen.Margin = new System.Windows.Forms.Padding(4);
		buttonOpen.Name = StringTable.a(24318);
		buttonOpen.Size = new System.Drawing.Size(153, 36);
		buttonOpen.TabIndex = 45;
		buttonOpen.Text = StringTable.a(24310);
		buttonOpen.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		buttonOpen.UseVisualStyleBackColor = true;
		buttonDelete.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		buttonDelete.Image = s3browser_win32.Properties.Resources.co;
		buttonDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
		buttonDelete.Location = new System.Drawing.Point(411, 215);
		buttonDelete.Margin = new System.Windows.Forms.Padding(4);
		buttonDelete.Name = StringTable.a(24086);
		buttonDelete.Size = new System.Drawing.Size(153, 36);
		buttonDelete.TabIndex = 46;
		buttonDelete.Text = StringTable.a(24090);
		buttonDelete.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		buttonDelete.UseVisualStyleBackColor = true;
		AutoScaleDimensions = new System.Drawing.SizeF(8f, 16f);
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		ClientSize = new System.Drawing.Size(577, 371);
		Controls.Add(buttonDelete);
		Controls.Add(buttonOpen);
		Controls.Add(buttonCreate);
		Controls.Add(listViewItems);
		Controls.Add(statusStrip);
		Controls.Add(pictureBoxBusy);
		Controls.Add(separatorLine);
		Controls.Add(labelBucket);
		Controls.Add(buttonClose);
		Controls.Add(labelTitle);
		Controls.Add(labelDescription);
		Controls.Add(pictureBoxIcon);
		Font = new System.Drawing.Font(StringTable.a(44661), 9.75f);
		Margin = new System.Windows.Forms.Padding(4);
		Name = StringTable.a(23941);
		StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		Text = StringTable.a(24132);
		((System.ComponentModel.ISupportInitialize)pictureBoxIcon).EndInit();
		((System.ComponentModel.ISupportInitialize)pictureBoxBusy).EndInit();
		statusStrip.ResumeLayout(false);
		statusStrip.PerformLayout();
		ResumeLayout(false);
		PerformLayout();
	}

	private void controller_FormClosing(object sender, FormClosingEventArgs e)
	{
		controller.g();
	}

	private void listViewItems_SelectedIndexChanged(object sender, EventArgs e)
	{
		// Re-evaluates which buttons apply each time the selection changes.
		SetToolbarState();
	}

	private void buttonCreate_Click(object sender, EventArgs e)
	{
		CreateJob();
	}

	private void buttonOpen_Click(object sender, EventArgs e)
	{
		OpenSelectedItem();
	}

	private void buttonDelete_Click(object sender, EventArgs e)
	{
		DeleteSelectedItems();
	}
}
